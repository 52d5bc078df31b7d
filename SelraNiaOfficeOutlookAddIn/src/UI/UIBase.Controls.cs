using System;
using System.Collections.Generic;
using SelraNia.Common.Types;
using SelraNia.Office.OutlookAddIn.UI.Resx;
using SelraNia.Office.OutlookAddIn.UICommands;

namespace SelraNia.Office.OutlookAddIn.UI
{
    using Office = Microsoft.Office.Core;

    /// <summary>
    /// The controls half of OutlookGUIControl: the control collection each bar shows, and the
    /// entries of the template (type) popups.
    /// </summary>
    internal partial class OutlookGUIControl
    {
        /// <summary>
        /// The controls of the bar or menu; the template popups are placed at fixed positions in it.
        /// A control without its own controls has none (null).
        /// </summary>
        internal virtual Office.CommandBarControls ControlsOnGUI
        {
            get { return null; }
        }

        /// <summary>
        /// Adds a template entry to a template popup. Its Parameter holds the template (type) id,
        /// so clicking it creates an item of that type; id 0 is the "no type" entry.
        /// </summary>
        internal void AddTemplate(long userID, long templateID, string templateName, Office.CommandBarPopup templateSelectionPopup, DocTypeEnum docType, ShortCuts sc)
        {
            if (templateSelectionPopup == null)
            {
                return;
            }

            string caption = templateName ?? String.Empty;
            if (caption.Length > Consts.MAX_TEMPLATE_DISPLAY_NAME)
            {
                caption = caption.Substring(0, Consts.MAX_TEMPLATE_DISPLAY_NAME - 1) + Consts.ELLIPSYS;
            }

            bool isTask = docType == DocTypeEnum.Task;
            Office.CommandBarButton btn = createButton(templateSelectionPopup, caption, true,
                isTask ? CmdType.CreateNewItem : CmdType.CreateNewDoc,
                isTask ? new Office._CommandBarButtonEvents_ClickEventHandler(CreateTaskEventHandler) : CreateDocEventHandler);
            btn.Parameter = templateID.ToString();
            btn.TooltipText = templateName;

            if (!_typeButtonList.ContainsKey(templateSelectionPopup))
            {
                Dictionary<long, Office.CommandBarButton> dict = new Dictionary<long, Office.CommandBarButton>();
                _buttonList.Add(dict);
                _typeButtonList.Add(templateSelectionPopup, dict);
            }
            _typeButtonList[templateSelectionPopup][templateID] = btn;
        }

        /// <summary>
        /// Adds the last entry of a template popup, which opens the templates (types) manager.
        /// </summary>
        internal void AddOpenTemplateManagerEntry(long userID, Office.CommandBarPopup templateSelectionPopup, DocTypeEnum docType)
        {
            if (templateSelectionPopup == null)
            {
                return;
            }

            Office.CommandBarButton btn = createButton(templateSelectionPopup, MiscResx.OPEN_MORE_TEMPLATES, true, CmdType.OpenTypeWindow, CommandEventHandler);
            btn.BeginGroup = true;
        }
    }
}
