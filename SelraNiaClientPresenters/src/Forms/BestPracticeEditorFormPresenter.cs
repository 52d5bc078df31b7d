/*
 * Presenter for a best-practice editor view that works on a template dataset and one practice id.
 * When a view is given, the constructor hooks its insert-action and cleanup events once and sets
 * insert permission from the template's edit flag. Inserting an action runs a modal action dialog
 * and hands the resulting link back to the view. The cleanup event strips stale practice data and
 * restores a default name.
 */
namespace SelraNia.Client.Presenters.Forms
{
    #region Namespaces

    using System;
    using System.Windows.Forms;
    using SelraNia.Common.BestPractice;
    using SelraNia.Common.BestPractice.Regex;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Client.Common.View;

    #endregion

    public class BestPracticeEditorFormPresenter : GenericPresenter
    {
        private long m_practiceID;
        private CTemplateDataset.TemplateBestPracticeRow m_bestPractice;
        private CTemplateDataset m_template;
        private IBestPracticeEditor view;
        private bool isRegistered;

        public CTemplateDataset Data
        {
            get { return m_template; }
            set { m_template = value; }
        }
        
        public BestPracticeEditorFormPresenter(long userID,
                                               long practiceID,
                                               CTemplateDataset.TemplateBestPracticeRow bestPractice,
                                               CTemplateDataset template,
                                               IBestPracticeEditor view)
            : base(userID)
        {
            m_template = template;
            m_practiceID = practiceID;
            m_bestPractice = bestPractice;
            
            this.view = view;
            // With a null view the presenter still holds the data, but no events are hooked and
            // CanInsert is never set.
            if (view != null)
            {
                RegisterEvents();
                ToggleCommands();
            }
        }

        protected override CDocDataSet GetExitPointData()
        {
            // The editor has no exit-point dataset, so any request for one throws.
            throw new NotSupportedException();
        }

        private void ToggleCommands()
        {
            // Reads the first Template row, so the template must hold at least one row before a
            // view is attached; CanEdit true enables inserting.
            view.CanInsert = m_template.Template[0].CanEdit;
        }

        private void RegisterEvents()
        {
            // The flag makes repeated calls harmless, so each handler is attached only once and
            // fires once per view event.
            if (isRegistered)
            {
                return;
            }

            view.InsertAction += new InsertActionEventHandler(view_InsertAction);
            view.RemoveDeletedPracticeData += new EventHandler(view_RemoveDeletedPracticeData);

            isRegistered = true;
        }

        #region View event handlers

        private void OnRemoveDeletedPracticeData()
        {
            PracticeRegexHelper.Parser.CleanDirtyData(m_practiceID, m_template);
            // Cleanup runs first. Afterwards the first best-practice row, which must exist, gets a
            // default name if its name is null or empty.
            if (string.IsNullOrEmpty(m_template.TemplateBestPractice[0].Name))
            {
                m_template.TemplateBestPractice[0].Name = "Process Best Practice";
            }
        }

        private void view_RemoveDeletedPracticeData(object sender, EventArgs e)
        {
            OnRemoveDeletedPracticeData();
        }

        private string view_InsertAction(object sender, 
            IBestPracticeActionEditor actionEditorDailog, 
            string actionText, string actionGuid, 
            BestPracticeActionType actionType, string actionTooltip)
        {
            actionEditorDailog.DataBind(UserID,
                m_template,
                m_practiceID,
                actionText,
                actionGuid,
                actionType,
                actionTooltip);

            // Any result other than Cancel returns the dialog's ActionLink to the view; Cancel
            // returns null.
            if (actionEditorDailog.ShowDialog() == DialogResult.Cancel)
            {
                return null;
            }
            return actionEditorDailog.ActionLink;
        }

        #endregion

    }
}
