/*
 * Adapts a running Word Application to the shared host-extender base. The constructor checks and
 * stores the application, registers itself in Globals and hooks events. After that,
 * CreateUIExtensionObjects builds the ribbon tab and, where Word supports it, a backstage tab.
 * ChangeDocument rewraps the active document, raises the change event and then notifies each
 * loaded exit-point module, timing the loop. CreateDocumentExtender sets
 * ApplicationControlFlags.IgnoreNewDocument while it adds a document, which makes ChangeDocument
 * return early. Most other members read straight through to the Word object model.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;

using SelraNia.Client.Common;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Resources.Binaries.Resx;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Logging;
using SelraNia.Document.Common.Enums;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Office.Common;
using SelraNia.Office.Common.Backstage;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.Ribbon;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Application=Microsoft.Office.Interop.Word.Application;
using SelraNia.Office.Common.Ribbon.Backstage;
				

namespace SelraNia.Document.Office.Word.V2007
{
	public partial class HostExtender : BaseHostExtender
	{
        #region Fields

        /// <summary>
        /// Set once in the constructor after the type check; every Word call in this class goes
        /// through it.
        /// </summary>
        private readonly Application _application;

        #region Ribbon/Backstage	
        private RibbonTab _ribbonTab;

        private IBackstage _backstage;

        private IBackstageTab _backstageTab;

        /// <summary>
        /// Created in CreateUIExtensionObjects; until then it is null, and so is UIExtension.
        /// </summary>
        private RibbonUIExtension _ribbonUIExt;

        #endregion
        #endregion

        #region Properties

        #region Extenders/Controls
	    public override IUIExtension UIExtension
	    {
            get { return _ribbonUIExt; }
	    }

        public override ICommandBar CommandBar
        {
            // The ribbon tab doubles as the command bar, so this is null until
            // CreateUIExtensionObjects has run.
            get { return RibbonTab; }
        }

        public override IBuiltInControlManager BuiltInControlManager
        {
            get { return null; }
        }

	    #endregion

        public override object ApplicationCommandBars
        {
            get { return _application.CommandBars; }
        }

        public override System.Reflection.IReflect ReflectionInvoker
        {
            // Goes through the ribbon tab, so it throws NullReferenceException if the tab has not
            // been created yet.
            get { return RibbonTab.RibbonUIExtension.RibbonExtension; }
        }

        public override SelraNia.Document.Common.Enums.Language InterfaceLanguage
        {
            get
            {
                try
                {
                    // The UI language id is cast to MsoLanguageID and mapped by the base class;
                    // any COM or mapping failure is logged and falls back to English.
                    MsoLanguageID msoLanguageID = (MsoLanguageID)WordApplication.LanguageSettings.LanguageID[MsoAppLanguageID.msoLanguageIDUI];
                    return base.GetLanguage(msoLanguageID);
                }
                catch (Exception e)
                {
                    Log.ClientLog.Info("Couldn't retrieve user interface language.", e);
                    return Language.English;
                }
            }
        }

        public override int WindowHeight
        {
            // Size is taken from Word's active window, not from the application frame.
            get { return this._application.ActiveWindow.Height; }
        }

        public override int WindowWidth
        {
            get { return this._application.ActiveWindow.Width; }
        }
        #endregion

        #region Internal Properties

        internal Application WordApplication
		{
			get { return _application; }
		}

		internal RibbonTab RibbonTab
		{
			get { return _ribbonTab; }
		}

        internal bool ActiveDocumentExist
        {
            get
            {
                // ChangeDocument checks this before it touches ActiveDocument, which Word cannot
                // supply while no document is open.
                return WordApplication.Documents.Count > 0;
            }
        }

        #endregion

		#region Interface

        public override bool PrintHiddenText
        {
            get { return this._application.Options.PrintHiddenText; }
            set { this._application.Options.PrintHiddenText = value; }
        }

        protected override bool ScreenUpdating
        {
            get
            {
                return this._application.ScreenUpdating;
            }

            set
            {
                this._application.ScreenUpdating = value;
            }
        }
		#endregion

        #region Constructor

        public HostExtender(object applicationObject)
        {
            // Logs the process command line at debug level when the extender starts up.
            Log.ClientLog.Debug(Environment.CommandLine);

            // Check Application is valid
            ValidateApplicationObject(applicationObject);

            // The check above rejects null and non-Application objects, so this cast always yields
            // a non-null application.
            _application = applicationObject as Application;
#pragma warning disable 0618
            // Registered before RegisterEvents, so code reached from the hooked events can already
            // use Globals.WordExtender.
            Globals.WordExtender = this;
#pragma warning restore 0618
            RegisterEvents();
        }

        #endregion
	    #region Public Methods

        /// <summary>
        /// Call after construction; each call replaces any earlier ribbon objects. The tab is
        /// registered under the key "Main". The backstage is built only when WordCapabilities
        /// reports support; otherwise _backstage and _backstageTab stay null.
        /// </summary>
        public override void CreateUIExtensionObjects(string ribbonTabLabel)
        {
            //Create Ribbon and add our Tabs into it
            this._ribbonUIExt = new RibbonUIExtension(this.WordCapabilities);
            this._ribbonTab = new RibbonTab(this._ribbonUIExt, ribbonTabLabel);
            this._ribbonUIExt.CommandBars.Add("Main", this._ribbonTab);

            if (WordCapabilities.RibbonBackstageSupport)
                CreateBackstage();
        }
        
        /// <summary>
        /// Takes the backstage from the ribbon extension and adds one tab, keyed "Main", then fills
        /// the tab's second column.
        /// </summary>
        private void CreateBackstage()
        {
            this._backstage = this._ribbonUIExt.Backstage;
            this._backstageTab = new BackstageTab(this._ribbonUIExt);
            this._backstageTab.Label = "SelraNia";

            this._backstage.Tabs.Add("Main", this._backstageTab);

            CreateBackstage_SecondColumn();
        }

        private void CreateBackstage_SecondColumn()
        {
            BackstageGroup aboutGroup = new BackstageGroup(this._ribbonUIExt);
            BackstageImage img = new BackstageImage(this._ribbonUIExt) { Image = Images.OfficeLogo };
            BackstageLabel lblVersion = new BackstageLabel(this._ribbonUIExt) { Label = "Version " + Assembly.GetExecutingAssembly().GetName().Version };
            BackstageHyperlink link = new BackstageHyperlink(this._ribbonUIExt) { Label = "http://www.product.example/", Target = "http://www.product.example/" };

            aboutGroup.TopItems.Add("ABImage", img);
            aboutGroup.TopItems.Add("lblVersion", lblVersion);
            aboutGroup.TopItems.Add("ABLink", link);

            _backstageTab.SecondColumn.Groups.Add("ABInfo", aboutGroup);
        }

		public override void ChangeDocument()
		{
            // Set by CreateDocumentExtender while it adds a document; in that case the cached
            // active document is kept and no module is notified.
            if (ApplicationControlFlags.IgnoreNewDocument)
            {
                return;
            }

            // A document is wrapped only when one is open and it passes IsSelraNiaReady. In every
            // other case the active document becomes null.
            if (this.ActiveDocumentExist && DocumentExtender.IsSelraNiaReady(this.WordApplication.ActiveDocument))
            {
                this._activeDocument = new DocumentExtender(this.WordApplication.ActiveDocument);
            }
            else
            {
                this._activeDocument = null;
            }

            base.RaiseDocumentChange(this._activeDocument);

            // The stopwatch starts after LoadModules, so the reported time covers only the
            // notification loop.
            Stopwatch stopWatch = new Stopwatch();
            IList<IExitPointModule<IWordDocumentChangeCommand>> moduleList = ExitPointsManager.Instance.LoadModules<IWordDocumentChangeCommand>();
            stopWatch.Start();
            foreach (IExitPointModule<IWordDocumentChangeCommand> extension in moduleList)
            {
                try
                {
                    IExitPointResult<bool> retResult;
                    // Data sets are passed only when the wrapped document is a SelraNia document;
                    // a wrapped document that is not one is sent with null data sets.
                    SelraNia.Common.ClientDataSets.CDocDataSet[] dataSets = null;

                    // If _activeDocument is null the module is notified with a null document and
                    // no data sets.
                    if (this._activeDocument != null && this._activeDocument.IsSelraNiaDocument)
                    {
                        dataSets = this._activeDocument.DocVariableFacade.DocData.getUnderlyingDataSets();
                    }
                    retResult = extension.Instance.onDocumentChange(this._activeDocument != null ? this._activeDocument.getDocumentCOMObject() : null, dataSets);
                    ExitPointsAssistant.TraceExitPointResult(extension, retResult);
                }
                catch (Exception e)
                {
                    // A failing module is reported here, and the loop carries on with the next
                    // module.
                    ExitPointsAssistant.HadleExitPointError(extension, e);
                }
            }
            stopWatch.Stop();
            ExitPointsAssistant.TraceExitPointTiming(moduleList, stopWatch.ElapsedMilliseconds);
		}

		public override System.Version GetApplicationVersion()
		{
			// Word's Version string is parsed, e.g. "12.0" gives major 12 and minor 0.
			return new System.Version(_application.Version);
		}

        public override void ActivateRibbonTab()
        {
            this._ribbonTab.Activate();
        }

		public override System.Collections.Generic.List<IEditAreaTemplate> GetTemplates(string directoryPath, bool isHeaderTEmplateFolder)
		{
			return Helpers.EditAreaTemplateHelper.GetTemplates(directoryPath, isHeaderTEmplateFolder);
		}

        public override IDocumentExtender CreateDocumentExtender()
        {
            return this.CreateDocumentExtender(null);
        }

        /// <param name="templatePath">If provided then this template will be used to open the new document</param>
        public override IDocumentExtender CreateDocumentExtender(string templatePath)
        {
            // The flag is raised before Documents.Add and cleared in finally, so ChangeDocument
            // ignores the switch this causes, and the flag is reset even if Add throws.
            ApplicationControlFlags.IgnoreNewDocument = true;
            try
            {
                // Missing lets Word choose its default template when no path is given.
                object template = SelraNia.Document.Office.Word.V2007.Globals.Missing;
                if (templatePath != null)
                {
                    template = templatePath;
                }
                DocumentExtender doc = new DocumentExtender(Globals.WordApplication.Documents.Add(
                    ref template,
                    ref SelraNia.Document.Office.Word.V2007.Globals.Missing,
                    ref SelraNia.Document.Office.Word.V2007.Globals.Missing,
                    ref SelraNia.Document.Office.Word.V2007.Globals.Missing));
                return doc;
            }
            finally
            {
                ApplicationControlFlags.IgnoreNewDocument = false;
            }
        }

        public override SelraNia.Document.Common.Interfaces.Host.IDocumentExtender GetDocumentExtenderOfCurrentDocument()
        {
            // Wraps the active document without the readiness check that ChangeDocument applies,
            // and replaces the cached active document.
            this._activeDocument = new DocumentExtender(Globals.WordApplication.ActiveDocument);
            return this._activeDocument;
        }

        public override void PrepareForSelraNia()
        {
        }

        public override void ReleaseSelraNiaResources()
        {
        }
        
        public override string GetDefaultExtension()
        {
            // Only doc or docx is accepted, compared trimmed and lower-cased. For example, " DOC "
            // is returned as read, while "rtf" or an empty value becomes "docx".
            string extension;
            try
            {
                extension = this._application.DefaultSaveFormat;
                Log.ClientLog.Debug("GetDefaultExtension " + extension);
                if (string.IsNullOrEmpty(extension))
                {
                    extension = "docx";
                }
                if (extension.Trim().ToLower() != "doc" && extension.Trim().ToLower() != "docx")
                {
                    extension = "docx";
                }
                return extension;
            }
            catch (Exception e)
            {
                // Any failure while reading the format also falls back to docx.
                Log.ClientLog.Info("Cannot get word default save extension. Using docx instead", e);
                extension = "docx";
            }
            return extension;
        }

		public override void Open(string filePath)
		{
			object strFilePath = filePath;
			// Only the path is given; every other Open argument is Missing, so Word's defaults
			// apply.
			WordApplication.Documents.Open(
				ref strFilePath, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing, 
				ref Globals.Missing
				);
		}

        public override void MarkNormalTemplateSaved()
        {
            // Marks the Normal template as unchanged, so Word does not treat it as needing a save.
            Globals.WordApplication.NormalTemplate.Saved = true;
        }

		#endregion

        #region Private Methods

        private static void ValidateApplicationObject(object applicationObject)
        {
            // A null argument also fails the is test, so null throws NotSupportedException as
            // well.
            if (!(applicationObject is Application))
            {
                throw new NotSupportedException();
            }
        }

        #endregion
	}
}
