/*
 * Builds ribbon drop-down menus for creating sub items of a given DocTypeEnum. The public
 * AddTypeCommands overloads read the user's favorite templates and default type id from the server
 * once, then fill each drop-down with an optional "no type" button followed by one button per
 * template, sorted by name. The default type id and name are passed by ref through every
 * drop-down, so a default picked while filling the first one is also used for the rest. All
 * buttons come from CreateButtonCommand and differ only in text, tag, image and tooltip.
 */
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Types;
using Janus.Windows.Ribbon;
using System;
using SelraNia.Common.ClientDataSets;
using System.Drawing;
using SelraNia.Shared.Resources;
using SelraNia.Client.Resources.Binaries.Resx;
using System.Data;

namespace SelraNia.Client.View.Controls
{
    internal static class SubItemViewHelper
    {
        #region Methods

        public static void SetDefaultType(long userId, long typeId, DocTypeEnum docType)
        {
            ClientProxy.Instance.TypesAPI.SetDefaultType(userId, typeId, docType);
        }

        public static string GetButtonText(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                throw new ArgumentNullException("typeName");

            return string.Format(Properties.Resources.NewSubCaption, typeName);
        }

        /// <summary>
        /// Each drop-down gets its own new button, with an optional separator placed before it; all
        /// of them share one handler, text and tag.
        /// </summary>
        public static void AddNewCommand(DropDownCommand[] dropDowns, bool withSeparator, string text,
            long tag, CommandEventHandler eventHandler, string toolTip, string toolTipHeader, Bitmap image)
        {
            foreach (DropDownCommand dropDown in dropDowns)
            {
                if (withSeparator)
                {
                    dropDown.Commands.Add(new SeparatorCommand());
                }

                ButtonCommand button = CreateButtonCommand(text, tag, eventHandler);
                button.Image = image;
                button.SuperTipSettings.Text = toolTip;
                button.SuperTipSettings.HeaderText = toolTipHeader;
                dropDown.Commands.Add(button);
            }
        }

        public static void AddTypeCommands(long userId, DocTypeEnum docType, DropDownCommand[] dropDowns,
            CommandEventHandler clickHandler)
        {
            long defaultTypeId;
            string defaultTypeName;
            // Passes getDefaults as false, so the default name is looked up only when the inner
            // method has to pick the first template itself.
            AddTypeCommands(userId, docType, dropDowns, clickHandler, out defaultTypeId, out defaultTypeName, false);
        }


        public static void AddTypeCommands(long userId, DocTypeEnum docType, DropDownCommand[] dropDowns,
            CommandEventHandler clickHandler, out long defaultTypeId, out string defaultTypeName)
        {
            AddTypeCommands(userId, docType, dropDowns, clickHandler, out defaultTypeId, out defaultTypeName, true);
        }

        private static void AddTypeCommands(long userId, DocTypeEnum docType, DropDownCommand[] dropDowns,
            CommandEventHandler clickHandler, out long defaultTypeId, out string defaultTypeName, bool getDefaults)
        {
            defaultTypeId = 0;
            defaultTypeName = null;

            // Read once here and shared by every drop-down, so all menus list the same templates.
            CSettingsDataSet.FavoriteTemplatesDataTable types =
               ClientProxy.Instance.DelegateAgentAPI.GetFavoriteTemplatesTableFromSettings(userId, docType);
            defaultTypeId = ClientProxy.Instance.TypesAPI.GetDefaultType(userId, docType);
            #region Set the defaults if required

            if (getDefaults)
            {
                // If more than one row has the default id, the last row read supplies the name; if
                // none does, the name stays null.
                foreach (CSettingsDataSet.FavoriteTemplatesRow row in types.Rows)
                {
                    if (row.TemplateID == defaultTypeId)
                        defaultTypeName = row.Name;
                }
            }

            #endregion
            foreach (DropDownCommand dropDown in dropDowns)
            {
                AddTypeCommands(userId, docType, dropDown, types, ref defaultTypeId, ref defaultTypeName, clickHandler);
            }
        }


        private static void AddTypeCommands(long userID, DocTypeEnum docType,
            DropDownCommand target, CSettingsDataSet.FavoriteTemplatesDataTable types,
            ref long defaultType, ref string defaultTypeName,
            CommandEventHandler clickHandler)
        {
            // Asked for again for each drop-down, so with several drop-downs the setting is read
            // from the service several times.
            bool allowNonTypeItems =
                ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(userID, false).AllowNonTypeItems;

            // add the no type item
            if (allowNonTypeItems)
            {
                // Tag 0 marks the no-type choice. GetNoTypeLabel throws for any type other than
                // Task, Meeting or Decision, so only those types may reach here while non-type
                // items are allowed.
                ButtonCommand button = CreateButtonCommand(GetNoTypeLabel(docType),
                    0, clickHandler);

                #region Set no type icon

                // Decision gets no icon for its no-type button.
                if (docType == DocTypeEnum.Task)
                {
                    button.Image = Resources.Binaries.Resx.Images.icon16_actionmail;
                }
                else if (docType == DocTypeEnum.Meeting)
                {
                    button.Image = Resources.Binaries.Resx.Images.QuickDoc16;
                }

                #endregion

                target.Commands.Add(button);
                target.Commands.Add(new SeparatorCommand());
            }

            // add all the others ai types;
            System.Data.DataView view = new
                DataView(types, string.Empty, types.NameColumn.ColumnName + " ASC", DataViewRowState.CurrentRows);
            if (view != null && view.Count > 0)
            {
                // select the first and update the caption
                if (!allowNonTypeItems && defaultType == 0)
                {
                    defaultType = (long)view[0].Row[types.TemplateIDColumn.ColumnName];
                    defaultTypeName = (string)view[0].Row[types.NameColumn.ColumnName];
                }

                foreach (DataRowView dataRowView in view)
                {
                    string name = (string)dataRowView[types.NameColumn.ColumnName];
                    long Id = (long)dataRowView[types.TemplateIDColumn.ColumnName];

                    target.Commands.Add(CreateButtonCommand(name, Id, clickHandler));

                    // if this is the default type, set the button caption as well
                    if (Id == defaultType)
                    {
                        // GetButtonText throws when the name is null or empty, so the default
                        // template needs a non-empty name.
                        target.Text = GetButtonText(name);
                        target.Tag = defaultType;
                    }
                }
            }
        }

        /// <summary>
        /// Any DocTypeEnum value outside Task, Meeting and Decision throws NotImplementedException.
        /// </summary>
        public static string GetNoTypeLabel(DocTypeEnum docType)
        {
            string text;
            //Get the button label per the type we are set to create
            switch (docType)
            {
                case DocTypeEnum.Task:
                    {
                        text = Captions.NoTypeActionItem;
                        break;
                    }
                case DocTypeEnum.Meeting:
                    {
                        text = Captions.NoTypeDocument;
                        break;
                    }
                case DocTypeEnum.Decision:
                    {
                        text = Captions.NoTypeDecision;
                        break;
                    }
                default:
                    {
                        throw new NotImplementedException(string.Format("Doc type '{0}' is not implemented", docType));
                    }
            }
            return text;
        }





        private static ButtonCommand CreateButtonCommand(string text, long tag, CommandEventHandler handler)
        {
            ButtonCommand button = new ButtonCommand();
            // Every button gets the same key and name; only Text and Tag tell the buttons apart.
            button.Key = "cmdType";
            button.Name = "cmdType";

            button.Text = text;
            button.Tag = tag;
            button.Click += handler;
            return button;
        }
        #endregion
    }
}
