/*
 * Adapts a Word 2003 Application COM object to the BaseHostExtender contract. The constructor
 * validates the object, stores it, registers this instance in Globals.WordExtender and then calls
 * RegisterEvents. Toolbar-based UI objects are created separately by CreateUIExtensionObjects, and
 * CommandBar, UIExtension and BuiltInControlManager return what that method assigns.
 * ChangeDocument rebuilds the active-document wrapper, raises the change event and then runs every
 * loaded document-change exit-point module. CreateDocumentExtender sets IgnoreNewDocument around
 * Documents.Add, so ChangeDocument returns early while the new document is being created.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using SelraNia.Common.ExitPoints;
using Microsoft.Office.Interop.Word;
using SelraNia.Office.Common;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.Toolbar;
using SelraNia.Document.Common;
using SelraNia.Document.Common.Enums;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Client.Common.ExitPoints;
using WordApp = Microsoft.Office.Interop.Word;
using SelraNia.Document.Office.Word.V2003.Helpers;
using SelraNia.Common.Logging;

namespace SelraNia.Document.Office.Word.V2003
{
    public partial class HostExtender : BaseHostExtender
    {
        #region ---------------------------------------------- Data Members ----------------------------------------------

        private readonly Microsoft.Office.Interop.Word.Application _application;
        private ToolbarUIExtension _uiExtension;
        private Toolbar _toolbar ;


        #endregion

        #region ---------------------------------------------- Properties ----------------------------------------------
        /// <summary>
        /// Gets object which contains an information regarding office extension add-in capabilities.
        /// </summary>
        public override IUIExtension UIExtension
        {
            get { return _uiExtension; }
        }

		public override ICommandBar CommandBar
		{
			get { return _toolbar; }
		}

        public override IBuiltInControlManager BuiltInControlManager
        {
            // Requires CreateUIExtensionObjects to have run, because _toolbar is assigned only
            // there.
            get { return _toolbar.BuiltInControlsManager; }
        }

        /// <summary>
        /// Gets host application command bars.
        /// </summary>
        public override object ApplicationCommandBars
        {
            get { return _application.CommandBars; }
        }

        /// <summary>
        /// Word 2003 has no ribbon, so there are no callbacks to dispatch: late-bound calls see a
        /// plain object.
        /// </summary>
        public override System.Reflection.IReflect ReflectionInvoker
        {
            get { return typeof(object); }
        }

		/// <summary>
		/// Gets current application user interface language.
		/// </summary>
		public override SelraNia.Document.Common.Enums.Language InterfaceLanguage
		{
			get
			{
				try
				{
					// Word returns the UI language as an int. It is cast to MsoLanguageID and
					// mapped by GetLanguage. Any failure is logged at Info level and falls back to
					// English.
					return GetLanguage((Microsoft.Office.Core.MsoLanguageID)_application.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI));
				}
				catch (Exception ex)
				{
					Log.ClientLog.Info("Couldn't retrieve user interface language.", ex);
					return SelraNia.Document.Common.Enums.Language.English;
				}
			}
		}

        public override int WindowHeight
        {
            get
            {
                return _application.ActiveWindow.Height;
            }
        }

        public override int WindowWidth
        {
            get
            {
                return _application.ActiveWindow.Width;
            }
        }

        internal WordApp.Application WordApplication
        {
            get { return _application; }
        }

        internal bool ActiveDocumentExist
        {
            get
            {
                // Callers test this before touching ActiveDocument, which Word raises an error for
                // when no document is open.
                return (WordApplication.Documents.Count > 0);
            }
        }

        public override bool PrintHiddenText
        {
            get { return _application.Options.PrintHiddenText; }
            set { _application.Options.PrintHiddenText = value; }
        }

        /// <summary>
        /// Gets/sets information - whether host application allow to update its screen during writing.
        /// </summary>
        protected override bool ScreenUpdating
        {
            get { return _application.ScreenUpdating; }
            set { _application.ScreenUpdating = value; }
        }
        #endregion


        #region ---------------------------------------------- Construction ----------------------------------------------

        public HostExtender(object applicationObject)
        {
            Log.ClientLog.Debug(Environment.CommandLine);
            
            // Validating first guarantees that the "as" cast below never produces null.
            ValidateApplicationObject(applicationObject);
            this._application = applicationObject as WordApp.Application;
            // From this point Globals.WordExtender and Globals.WordApplication resolve to this
            // instance, before any events are registered.
            Globals.WordExtender = this;
            this.RegisterEvents();
        }

        public override void CreateUIExtensionObjects(string toolbarLabel)
        {
            _uiExtension = new ToolbarUIExtension(this.WordCapabilities);
            _toolbar = new Toolbar(toolbarLabel, _application.CommandBars);
        }
        #endregion

        public override void ChangeDocument()
        {
            // Set only while CreateDocumentExtender is adding a document, so that the add is not
            // reported as a document change.
            if (ApplicationControlFlags.IgnoreNewDocument) return;

            // The short-circuit keeps ActiveDocument from being read when Documents is empty.
            if (!ActiveDocumentExist || !DocumentExtender.IsSelraNiaReady(WordApplication.ActiveDocument))
            {
                // Documents that are not ready for SelraNia leave the active document null, and
                // subscribers are notified with null.
                _activeDocument = null;
            }
            else
            {
                _activeDocument = new DocumentExtender(WordApplication.ActiveDocument);
            }

            this.RaiseDocumentChange(_activeDocument);

            Stopwatch stopwatch = new Stopwatch();
            // The modules are loaded before the stopwatch starts, so the measured time covers only
            // the module calls.
            IList<IExitPointModule<IWordDocumentChangeCommand>> modules = ExitPointsManager.Instance.LoadModules<IWordDocumentChangeCommand>();
            stopwatch.Start();

            foreach (IExitPointModule<IWordDocumentChangeCommand> module in modules)
            {
                try
                {
                    IExitPointResult<Boolean> result;

                    SelraNia.Common.ClientDataSets.CDocDataSet[] underlyingDataSets = null;
                    // When _activeDocument is null the module is notified with a null document and
                    // no data sets.
                    if (_activeDocument != null && _activeDocument.IsSelraNiaDocument)
                        underlyingDataSets = _activeDocument.DocVariableFacade.DocData.getUnderlyingDataSets();
                    // A null active document is passed as null together with null data sets. Data
                    // sets are read only for a SelraNia document.
                    result = module.Instance.onDocumentChange(_activeDocument != null ? _activeDocument.getDocumentCOMObject() : null, underlyingDataSets);
                    ExitPointsAssistant.TraceExitPointResult(module, result);
                    if (result != null && result.Value)
                        continue;
                }
                catch (Exception ex)
                {
                    // Each module's exception is handled on its own, so one failing module does
                    // not stop the rest of the loop.
                    ExitPointsAssistant.HadleExitPointError(module, ex);
                    continue;
                }                
            }          

            stopwatch.Stop();
            // Reports one total for all modules together, not a time per module.
            ExitPointsAssistant.TraceExitPointTiming(modules, stopwatch.ElapsedMilliseconds);
        }

        #region ---------------------------------------------- Overridden ----------------------------------------------

        public override Version GetApplicationVersion()
        {
            // Parses Word's version string. For example, "11.0" gives Major 11 and Minor 0. A
            // string without a minor part makes the Version constructor throw.
            return new Version(_application.Version);
        }

        public override void ActivateRibbonTab()
        {
            //WORD don't need
        }

        public override List<IEditAreaTemplate> GetTemplates(string directoryPath, bool isHeaderTEmplateFolder)
        {
            return EditAreaTemplateHelper.GetTemplates(directoryPath, isHeaderTEmplateFolder);
        }

        public override IDocumentExtender CreateDocumentExtender()
        {
            return CreateDocumentExtender(null);
        }

        /// <summary>
        /// Creates new document.
        /// </summary>
        public override IDocumentExtender CreateDocumentExtender(string templatePath)
        {
            // Suppresses ChangeDocument while the new document is added. The flag is reset even
            // if Add throws.
            ApplicationControlFlags.IgnoreNewDocument = true;
            try
            {
                // Missing makes Documents.Add use Word's default template. A non-null path is
                // passed as the template instead.
                object opath = Globals.Missing;
                if (templatePath != null)
                    opath = templatePath;
                // Creating the wrapper stays inside the try, so the flag is cleared whether Add or
                // the wrapper constructor throws.
                DocumentExtender document = new DocumentExtender(Globals.WordApplication.Documents.Add(ref opath, ref Globals.Missing, ref Globals.Missing, ref Globals.Missing));

                return document;
            }
            finally
            {
                ApplicationControlFlags.IgnoreNewDocument = false;
            }
        }

        /// <summary>
        /// Retrieves object, which wraps active document of host application.
        /// </summary>
        public override IDocumentExtender GetDocumentExtenderOfCurrentDocument()
        {
            // Replaces the cached _activeDocument with a fresh wrapper. Unlike ChangeDocument, it
            // does not check whether the document is SelraNia-ready.
            _activeDocument = new DocumentExtender(Globals.WordApplication.ActiveDocument);
            return _activeDocument;
        }

        public override void PrepareForSelraNia()
        {
            // Setting Saved to true marks Normal.dot unchanged, so Word does not prompt to save
            // it.
            Globals.WordApplication.NormalTemplate.Saved = true;
        }

        public override void ReleaseSelraNiaResources()
        {
            Globals.WordApplication.NormalTemplate.Saved = true;
        }

        public override string GetDefaultExtension()
        {
            // Returned without a leading dot.
            return "doc";
        }

        public override void Open(string filePath)
        {
            object ofilePath = filePath;

            // Only FileName is supplied. The remaining fifteen optional parameters of
            // Documents.Open get Missing, so Word's defaults apply.
            WordApplication.Documents.Open(ref ofilePath, ref Globals.Missing, ref Globals.Missing, ref Globals.Missing,
            ref Globals.Missing, ref Globals.Missing, ref Globals.Missing, ref Globals.Missing, ref Globals.Missing,
            ref Globals.Missing, ref Globals.Missing, ref Globals.Missing, ref Globals.Missing, ref Globals.Missing,
            ref Globals.Missing, ref Globals.Missing);
        }

        public override void MarkNormalTemplateSaved()
        {
            Globals.WordApplication.NormalTemplate.Saved = true;
        }
        #endregion

        #region ---------------------------------------------- Private methods ----------------------------------------------
        private static void ValidateApplicationObject(object applicationObject)
        {
            if (!(applicationObject is WordApp.Application))
            {
                // Any object that is not a Word Application, including null, is rejected.
                throw new NotSupportedException();
            }
        }
                #endregion
    }
}
