using System.ComponentModel;
using System.Diagnostics;
using Janus.Windows.Ribbon;
using SelraNia.Client.Common.View;

namespace SelraNia.Client.View.CommonControls.TinyMCEEditor
{
    /// <summary>
    /// The TinyMCE editor with its own Format ribbon, which the host form merges into its main
    /// ribbon while AllowMergeRibbon is true.
    /// </summary>
    public class RibbonTinyMCEEditor : TinyMCEEditor, IRibbonContainer
    {
        protected Ribbon ribbon1;
        protected RibbonTab ribbonTab1;
        private RibbonGroup grpFont;
        private RibbonGroup grpParagraph;
        private bool allowMergeRibbon;

        public RibbonTinyMCEEditor()
        {
            InitializeRibbon();
        }

        #region IRibbonContainer Members

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Ribbon Ribbon
        {
            [DebuggerNonUserCode]
            get { return ribbon1; }
        }

        [DefaultValue(false)]
        public bool AllowMergeRibbon
        {
            [DebuggerNonUserCode]
            get { return allowMergeRibbon; }
            [DebuggerNonUserCode]
            set { allowMergeRibbon = value; }
        }

        #endregion

        private ButtonCommand CreateCommand(string key, string text, CommandEventHandler handler)
        {
            var command = new ButtonCommand { Key = key, Name = key, Text = text };
            command.Click += handler;
            return command;
        }

        /// <summary>
        /// The ribbon is never shown on the editor itself; only its tab is merged into the host's.
        /// </summary>
        private void InitializeRibbon()
        {
            ribbon1 = new Ribbon();
            ribbonTab1 = new RibbonTab { Key = "tabFormat", Text = "Format" };
            grpFont = new RibbonGroup { Key = "grpFont", Text = "Font" };
            grpParagraph = new RibbonGroup { Key = "grpParagraph", Text = "Paragraph" };

            grpFont.Commands.AddRange(new CommandBase[] {
                CreateCommand("cmdBold", "Bold", delegate { EditorBold(); }),
                CreateCommand("cmdItalic", "Italic", delegate { EditorItalic(); }),
                CreateCommand("cmdUnderline", "Underline", delegate { EditorUnderline(); }),
                CreateCommand("cmdFont", "Font...", delegate { EditorFont(); }) });
            grpParagraph.Commands.AddRange(new CommandBase[] {
                CreateCommand("cmdBullets", "Bullets", delegate { EditorBullets(); }),
                CreateCommand("cmdNumbering", "Numbering", delegate { EditorNumbering(); }),
                CreateCommand("cmdAlignLeft", "Align left", delegate { EditorAlignLeft(); }),
                CreateCommand("cmdAlignCenter", "Center", delegate { EditorAlignCenter(); }),
                CreateCommand("cmdAlignRight", "Align right", delegate { EditorAlignRight(); }) });
            ribbonTab1.Groups.AddRange(new RibbonGroup[] { grpFont, grpParagraph });
            ribbon1.Tabs.Add(ribbonTab1);
            ribbon1.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ribbon1 != null)
            {
                ribbon1.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
