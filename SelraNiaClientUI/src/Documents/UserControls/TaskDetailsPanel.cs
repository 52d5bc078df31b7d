/*
 * Hosts a TaskDetailsInfoPane in the base panel's details area and ties it to the task document.
 * Bind loads the first document row's start and due dates into the pane and derives the duration.
 * Only then does it attach the pane's date handlers, once per panel. SetDetailsInDataSource copies
 * the two dates back to that row. Day shifts from the pane are raised again as
 * TaskDurationChanged, with this panel as sender.
 */
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.UI.HtmlEditor;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.UI.Documents.UserControls
{
    ///<summary>Defines the details panel for Task documents</summary>
    public class TaskDetailsPanel : BaseDocDetailsPanel
    {
        private System.ComponentModel.IContainer components = null;
        private TaskDetailsInfoPane infoPane;
        /// <summary>
        /// Guards RegisterDateEvents so repeated Bind calls attach the pane's handlers only once.
        /// </summary>
        private bool dateEventsRegistered;

        public TaskDetailsPanel(EditorType editingType)
			: base(editingType)
        {
			InitializeComponent();
            infoPane = new TaskDetailsInfoPane();
            infoPane.Dock = DockStyle.Fill;
            DetailsPane.Controls.Add(infoPane);
            SplitterDistance = 220;
            infoPane.Dock = DockStyle.Fill;
            // The base panel then works with the template fields table shown in the pane's
            // right-hand area.
            FieldsTableLayoutPanel = infoPane.tableLayoutPanel1;
            // Gives the pane the panel's binding context, so bindings on its controls use the same
            // currency managers.
            infoPane.BindingContext = this.BindingContext;
            RegisterEvents();
        }

        [Browsable(false)]
        public bool ShowTemplateFieldsPanel
        {
            set {
                infoPane.ShowTemplateFieldsPanel = value;
            }
        }

        [Browsable(false)]
        public bool ShowTemplateFieldsPanelTitle
        {
            set {
                infoPane.ShowTemplateFieldsPanelTitle = value;
            }
        }

        private void RegisterEvents()
        {
            infoPane.DueDateChanged += new DetailInfoPaneChangedEventHandler(infoPane_DurationChanged);
        }

        private void infoPane_DurationChanged(object sender, DetailInfoPaneChangedEventArgs e)
		{
            onInfoPaneDurationChanged(e);
        }

        ///<displayname>Task Duration Changed</displayname>
		///<summary>Invokes all registered event handlers</summary>
        private void onInfoPaneDurationChanged(DetailInfoPaneChangedEventArgs e)
		{
            // Re-wraps the pane's day count in TaskDetailInfoPaneChangedEventArgs; with no
            // subscribers the field is null and nothing is raised.
            if(m_taskDurationChanged != null)
                m_taskDurationChanged(this, new TaskDetailInfoPaneChangedEventArgs(e.DaysDuration));
        }

        private TaskDetailInfoPaneChangedEventHandler m_taskDurationChanged;
        public event TaskDetailInfoPaneChangedEventHandler TaskDurationChanged
        {
            add
            {
                m_taskDurationChanged += value;
            }

            remove
            {
                m_taskDurationChanged -= value;
            }
        }

		#region design   
        public override bool SetDetailsInDataSource(CDocDataSet dataSet)
        {
            // The base result is returned unchanged; the dates go to Docs[0], so the data set must
            // hold at least one document row.
            bool resp = base.SetDetailsInDataSource(dataSet);

            dataSet.Docs[0].StartDate = infoPane.DateFrom;
            dataSet.Docs[0].DueDate = infoPane.DateTo;

            return resp;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        public override void Bind(CDocDataSet dataSet)
        {
            base.Bind(dataSet);
            // With a null data set only the base binding runs and the pane keeps its current
            // values.
            if (dataSet != null && DetailsPane != null)
            {
                // The due-date minimum is set from the start date before both dates are loaded;
                // UpdateDuration then derives the day count and seeds the pane's previous
                // duration.
                infoPane.MinToDate = dataSet.Docs[0].StartDate;                
                infoPane.DateFrom = dataSet.Docs[0].StartDate;                
                infoPane.DateTo = dataSet.Docs[0].DueDate;                
                infoPane.UpdateDuration();
               
                // Handlers are attached only now, so loading the values raises no DueDateChanged.
                // The handlers are added on the first Bind only.
                if (!dateEventsRegistered)
                {
                    infoPane.RegisterDateEvents();
                    dateEventsRegistered = true;
                }
            }
        }

        public override void ClearBinding()
        {
            base.ClearBinding();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskDetailsPanel));
            this.SuspendLayout();
            // 
            // TaskDetailsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "TaskDetailsPanel";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ResumeLayout(false);

        }

        #endregion

    }
}
