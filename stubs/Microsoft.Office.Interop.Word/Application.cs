// Stand-in for Word's Application (Microsoft.Office.Interop.Word): the open documents, the active one and its
// selection, options, the Normal template, a clipboard shared by all documents of the process, and the Office
// objects (command bars, COM add-ins, language settings, file dialogs) from the office stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public partial class _Application
    {
        internal static string Clipboard;

        private readonly List<Document> _documents = new List<Document>();
        private readonly Dictionary<Document, Selection> _selections = new Dictionary<Document, Selection>();
        private Document _active;

        /// <summary>How many documents this Word made; it names each new one after the count, as Document1.</summary>
        internal int Made;

        internal _Application()
        {
            this.Visible = true;
            this.ScreenUpdating = true;
            this.DisplayAlerts = WdAlertLevel.wdAlertsAll;
            this.Options = new Options();
            this.NormalTemplate = new Template(Path.Combine(Path.GetTempPath(), "Normal.dotm"));
            this.CommandBars = new CommandBars();
            this.COMAddIns = new COMAddIns();
            this.LanguageSettings = new LanguageSettings();
            this.DefaultSaveFormat = string.Empty;
        }

        public string Version { get { return "12.0"; } }
        public bool Visible { get; set; }
        public bool ScreenUpdating { get; set; }
        public WdAlertLevel DisplayAlerts { get; set; }
        public string DefaultSaveFormat { get; set; }
        public Options Options { get; private set; }
        public Template NormalTemplate { get; private set; }
        public CommandBars CommandBars { get; private set; }
        public COMAddIns COMAddIns { get; private set; }
        public LanguageSettings LanguageSettings { get; private set; }
        public Documents Documents { get { return new Documents((Application)this, this._documents); } }

        /// <summary>The document last activated; Word refuses when no document is open.</summary>
        public Document ActiveDocument
        {
            get
            {
                if (this._active == null)
                {
                    throw new COMException("This command is not available because no document is open.");
                }

                return this._active;
            }

            internal set { this.ChangeActive(value); }
        }

        public Window ActiveWindow { get { return this.ActiveDocument.ActiveWindow; } }
        public Selection Selection { get { return this.SelectionOf(this.ActiveDocument); } }

        /// <summary>A Save As dialog saves the active document under the name given to it.</summary>
        public FileDialog get_FileDialog(MsoFileDialogType FileDialogType)
        {
            return new FileDialog(FileDialogType, d =>
            {
                object name = d.InitialFileName, missing = Type.Missing;
                this.ActiveDocument.SaveAs(ref name, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
            });
        }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            foreach (Document document in this._documents.ToList())
            {
                document.Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
            }
        }

        internal Selection SelectionOf(Document document)
        {
            Selection selection;
            if (!this._selections.TryGetValue(document, out selection))
            {
                selection = new Selection(document);
                this._selections[document] = selection;
            }

            return selection;
        }

        internal Document Open(string path)
        {
            Document document = this.Create();
            document.Load(path);
            return document;
        }

        internal Document Create()
        {
            Document document = new Document((Application)this);
            this._documents.Add(document);
            this.ChangeActive(document);
            return document;
        }

        internal void Close(Document document)
        {
            this._documents.Remove(document);
            this._selections.Remove(document);
            if (this._active == document)
            {
                this.ChangeActive(this._documents.LastOrDefault());
            }
        }
    }

    public class Application : _Application, ApplicationEvents4_Event
    {
    }

    public class Documents : WordList<Document>
    {
        private readonly Application _application;

        internal Documents(Application application, List<Document> documents)
            : base(documents.ToList())
        {
            this._application = application;
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]

        public Document this[object Index]
        {
            get
            {
                string name = Index as string;
                return name == null ? base[Convert.ToInt32(Index)]
                    : this.Items.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(d.FullName, name, StringComparison.OrdinalIgnoreCase))
                      ?? throw new COMException("The requested member of the collection does not exist.");
            }
        }

        /// <summary>A new document, holding the template's content when a template file is named.</summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            string template = Template as string;
            Document document = this._application.Create();
            if (!string.IsNullOrEmpty(template) && File.Exists(template))
            {
                Fragment.InsertFile(document, 0, template, true);
                document.Saved = true;
            }

            return document;
        }

        public Document Add()
        {
            object missing = Type.Missing;
            return this.Add(ref missing, ref missing, ref missing, ref missing);
        }

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            Document document = this._application.Open((string)FileName);
            document.ReadOnly = ReadOnly is bool && (bool)ReadOnly;
            return document;
        }
    }

    public class Options
    {
        public bool SuggestSpellingCorrections { get; set; }
        public bool CheckSpellingAsYouType { get; set; }
        public bool CheckGrammarAsYouType { get; set; }
        public bool SmartCutPaste { get; set; }
        public bool AllowDragAndDrop { get; set; }
        public bool ReplaceSelection { get; set; }
        public bool PrintHiddenText { get; set; }
        public int SaveInterval { get; set; }
    }

    public class Template
    {
        internal Template(string fullName)
        {
            this.FullName = fullName;
            this.Saved = true;
        }

        public string FullName { get; private set; }
        public string Name { get { return System.IO.Path.GetFileName(this.FullName); } }
        public string Path { get { return System.IO.Path.GetDirectoryName(this.FullName); } }
        public bool Saved { get; set; }

        public void Save()
        {
            this.Saved = true;
        }
    }
}
