// Stands in for the application-wide objects of the Microsoft Office Core PIA (office.dll) that the SelraNia code
// reaches through a host application: its COM add-ins, its language settings, its file dialogs and a document's
// custom properties. Host stand-ins (Word, Excel, Outlook) create and hand them out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Office.Core
{
    /// <summary>A COM add-in registered with the host. Object is what the add-in exposes to other code.</summary>
    public class COMAddIn
    {
        public COMAddIn(string progId)
        {
            ProgId = progId;
        }

        public string ProgId { get; private set; }

        public bool Connect { get; set; }

        public object Object { get; set; }
    }

    /// <summary>The COM add-ins registered with the host.</summary>
    public class COMAddIns : IEnumerable
    {
        private readonly List<COMAddIn> _addIns;

        public COMAddIns(params COMAddIn[] addIns)
        {
            _addIns = new List<COMAddIn>(addIns);
        }

        /// <summary>An add-in by its 1-based index or its ProgId; an unknown one throws, as in Office.</summary>
        public COMAddIn Item(ref object Index)
        {
            string progId = Index as string;
            if (progId == null)
            {
                return _addIns[Convert.ToInt32(Index) - 1];
            }
            foreach (COMAddIn addIn in _addIns)
            {
                if (string.Equals(addIn.ProgId, progId, StringComparison.OrdinalIgnoreCase))
                {
                    return addIn;
                }
            }
            throw new ArgumentException("No COM add-in '" + progId + "'.");
        }

        public IEnumerator GetEnumerator()
        {
            return _addIns.GetEnumerator();
        }
    }

    /// <summary>The host's language settings: Office language ids are Windows locale ids, and the user interface
    /// language is that of the current UI culture.</summary>
    public class LanguageSettings
    {
        public int get_LanguageID(MsoAppLanguageID Id)
        {
            return CultureInfo.CurrentUICulture.LCID;
        }

        /// <summary>The indexed property form, LanguageID[MsoAppLanguageID].</summary>
        public LanguageIDs LanguageID
        {
            get { return new LanguageIDs(this); }
        }

        public class LanguageIDs
        {
            private readonly LanguageSettings _settings;

            internal LanguageIDs(LanguageSettings settings)
            {
                _settings = settings;
            }

            public int this[MsoAppLanguageID Id]
            {
                get { return _settings.get_LanguageID(Id); }
            }
        }
    }

    /// <summary>A host file dialog. With no user to answer it, Show accepts the proposed InitialFileName (the
    /// action button, -1) when there is one and cancels (0) otherwise; Execute then does the host's action (for a
    /// Save As dialog, saving under that name).</summary>
    public class FileDialog
    {
        private readonly Action<FileDialog> _execute;
        private bool _accepted;

        public FileDialog(MsoFileDialogType type, Action<FileDialog> execute)
        {
            DialogType = type;
            _execute = execute;
        }

        public MsoFileDialogType DialogType { get; private set; }

        public string InitialFileName { get; set; }

        public int Show()
        {
            _accepted = !string.IsNullOrEmpty(InitialFileName);
            return _accepted ? -1 : 0;
        }

        public void Execute()
        {
            if (_accepted && _execute != null)
            {
                _execute(this);
            }
        }
    }

    /// <summary>A document property.</summary>
    public class DocumentProperty
    {
        private readonly DocumentProperties _owner;

        internal DocumentProperty(DocumentProperties owner, string name, object value)
        {
            _owner = owner;
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; set; }

        public void Delete()
        {
            _owner.Remove(this);
        }
    }

    /// <summary>A document's custom properties, 1-based as in Office.</summary>
    public class DocumentProperties
    {
        private readonly List<DocumentProperty> _properties = new List<DocumentProperty>();

        public int Count
        {
            get { return _properties.Count; }
        }

        /// <summary>A property by its 1-based index or by its name.</summary>
        public DocumentProperty this[object Index]
        {
            get
            {
                string name = Index as string;
                if (name == null)
                {
                    return _properties[Convert.ToInt32(Index) - 1];
                }
                DocumentProperty found = _properties.Find(p => p.Name == name);
                if (found == null)
                {
                    throw new ArgumentException("No document property '" + name + "'.");
                }
                return found;
            }
        }

        public DocumentProperty Add(string Name, bool LinkToContent, object Type = null, object Value = null, object LinkSource = null)
        {
            DocumentProperty property = new DocumentProperty(this, Name, Value);
            _properties.Add(property);
            return property;
        }

        internal void Remove(DocumentProperty property)
        {
            _properties.Remove(property);
        }
    }
}
