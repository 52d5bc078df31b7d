/*
 * Wraps a ribbon HTML editor as the description field of a document dataset. DataBind stores the
 * user id and dataset and pushes the stored HTML into the editor. The editor may not be loaded
 * yet, so the ediorIsReady flag, set by LoadComplete, gates RefreshData, and LoadComplete repeats
 * the push once the editor is ready. EndEdit copies the edited text and HTML back into PrimaryDoc
 * and resets the editor's baseline, which IsDirty is measured against. UpdateValues takes a pushed
 * description under key -1, runs it through a helper with the first parent's cached dataset, then
 * reloads the editor.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using SelraNia.Common;
using SelraNia.Common.DocPreview;
using SelraNia.Common.Logging;
using SelraNia.Common.ClientDataSets;

using SelraNia.Client.Common;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.Cache;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.Logic;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Document;
using SelraNia.Client.View.CommonControls.TinyMCEEditor;
using SelraNia.Client.UI.CommonControls.TinyMCEEditor;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// Description editor built on a ribbon HTML editor. It writes its text and HTML back into the
    /// bound data on EndEdit and hides the editor when rules mark "Description" hidden.
    /// </summary>
    public class DescriptionEditPanel : BaseControl,
                                                ICDocBindable,
                                                ISpellCheckable,
                                                IComparable,
                                                IEndEditable,
                                                IChangeable,
                                                Iinfluencable
    {
        /// <summary>
        /// Matched with List.Contains against the hidden-field list, so the rule's field name must
        /// match this exactly, including case.
        /// </summary>
        private const string HIDEN = "Description";
        /// <summary>
        /// Key in UpdateValues' dictionary that carries values for this item.
        /// </summary>
        private const long NEW_VIEW = -1;

        /// <summary>
        /// Set by DataBind and used for the hidden-field lookup; UpdateValues uses its own userID
        /// argument instead.
        /// </summary>
        private long m_userId;
        private CDocDataSet m_dataSource;
        /// <summary>
        /// Set only by LoadComplete and never cleared; until then RefreshData skips loading
        /// content.
        /// </summary>
        private bool ediorIsReady;
        private bool allowSpellCheck  = true;

        private IContainer components;
        private RibbonTinyMCEEditor ribbonHtmlEditor1;

        #region Properties

        public bool AllowMergeRibbon
        {
            get { return ribbonHtmlEditor1.AllowMergeRibbon; }
            set { ribbonHtmlEditor1.AllowMergeRibbon = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            // Reads and writes the editor's plain-text ControlText, not HtmlContent.
            get { return ribbonHtmlEditor1.ControlText; }
            set { ribbonHtmlEditor1.ControlText = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowSpellCheck
        {
            get { return allowSpellCheck; }
            set { allowSpellCheck = value; }
        }

        #endregion

        #region ISpellCheckable Members

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ISpellCheck> SpellCheckables
        {
            get
            {
                // A new list is built on every read.
                return new List<ISpellCheck>()
                {
                    ribbonHtmlEditor1
                };
            }
        }

        #endregion

        public bool RtlOnStartUp
        {
            set { ribbonHtmlEditor1.RtlOnStartUp = value; }
        }

        public event KeyEventHandler EditorExternalShortcut
        {
            // Subscribers attach directly to the inner editor's event, so they receive whatever
            // sender and arguments the editor raises.
            add { ribbonHtmlEditor1.EditorExternalShortcut += value; }
            remove { ribbonHtmlEditor1.EditorExternalShortcut -= value; }
        }

        public ITinyMCE HtmlEditor
        {
            get { return ribbonHtmlEditor1; }
        }
        
        #region IChangeable Members

        public bool IsDirty
        {
            get
            {
                // The dirty state lives in the editor; RefreshData and EndEdit call
                // SetContentAsInitial to make the current content the baseline.
                return ribbonHtmlEditor1.IsDirty;
            }
        }

        public void InitializeDirtyFlag()
        {
            // Sets the editor's flag directly without calling SetContentAsInitial.
            ribbonHtmlEditor1.IsDirty = false;
        }

        #endregion

        public DescriptionEditPanel()
        {
            InitializeComponent();
            ribbonHtmlEditor1.AllowMergeRibbon = true;
            // Subscribed here, before any DataBind, so data bound before the editor finishes
            // loading is still shown once it is ready.
            ribbonHtmlEditor1.LoadComplete += new EventHandler(ribbonHtmlEditor1_LoadComplete);
            ribbonHtmlEditor1.LoosingFocus += new EditorLooseFocusEventHandler(ribbonHtmlEditor1_LoosingFocus);
        }

        public event EditorLooseFocusEventHandler EditorLoosingFocus;
        public event EventHandler HtmlEditorLoadComplete
        {
            add { ribbonHtmlEditor1.LoadComplete += value; }
            remove { ribbonHtmlEditor1.LoadComplete -= value; }
        }

        private void ribbonHtmlEditor1_LoosingFocus(bool selectForward)
        {
            // Relays the editor's focus loss and its direction flag; nothing happens when no one
            // has subscribed.
            if (EditorLoosingFocus != null)
            {
                EditorLoosingFocus(selectForward);
            }
        }

        /// <summary>
        /// Content can only be loaded once the editor reports ready. Data bound earlier is pushed
        /// here.
        /// </summary>
        private void ribbonHtmlEditor1_LoadComplete(object sender, EventArgs e)
        {
            try
            {
                // The flag must be set before RefreshData, or the call would skip loading. Any
                // exception is only logged, so a failed load leaves the flag set and the editor
                // unfilled.
                ediorIsReady = true;
                RefreshData();
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("Failed to update the editor of description with the data ", exc);
            }
        }

        private void DescriptionEditPanel_Enter(object sender, EventArgs e)
        {
            // Entering the panel moves focus straight into the editor.
            ribbonHtmlEditor1.FocusOnEditor();
        }

        #region ICDocBindable Members

       
        /// <summary>
        /// RefreshData is a no-op if the editor is not ready yet. LoadComplete loads the content
        /// later.
        /// </summary>
        public void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            m_userId = userID;
            m_dataSource = data;
            RefreshData();

            // Runs after RefreshData. ApplyRules reads m_dataSource.PrimaryDoc without a null
            // check, so a null dataset passes RefreshData but fails here.
            ApplyRules(template);
        }

        /// <summary>
        /// Applies the rules on editor
        /// </summary>
        private void ApplyRules(CTemplateDataset template)
        {
            // initialize hidden fields
            string editMode = m_dataSource.PrimaryDoc.DocID > 0 ? "Edit" : "Create";
            // A DocID of 0 or below gives "Create", for example a new item with DocID -1; a
            // positive id gives "Edit".
            List<string> hiddenFields = DocumentRuleHelper.Instance.GetHiddenFields(m_userId, editMode, m_dataSource, template);

            if (hiddenFields != null && hiddenFields.Count > 0 && hiddenFields.Contains(HIDEN))
            {
                // Hidden only. Nothing shown here makes the editor visible again, even on a later
                // bind.
                ribbonHtmlEditor1.Visible = false;
            }
        }

        public void UndoDataBind()
        {
            ((IRibbonContainer)ribbonHtmlEditor1).Ribbon.UnmergeRibbon();
        }

        #endregion

        #region Public Methods

        public void RefreshData()
        {
            if (m_dataSource != null)
            {
                // An empty description clears the editor. The loaded content becomes the
                // baseline for change tracking.
                if (ediorIsReady)
                {
                    ribbonHtmlEditor1.HtmlContent = m_dataSource.PrimaryDoc.DescriptionHTML ?? string.Empty;
                    ribbonHtmlEditor1.SetContentAsInitial();
                }
            }
        }

        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Every object compares equal, so sorting these panels yields no meaningful order.
            return 0; //just to make the interface satisfied
        }

        #endregion

        #region IEndEditable Members

        /// <summary>
        /// Only Run commits, and the baseline is reset afterwards. When the editor text is null,
        /// the text is cleared and the HTML is saved only if the stored text was not already empty.
        /// </summary>
        public void EndEdit(EndEditMode mode, bool cancelable)
        {
            // Any other mode writes nothing and keeps the baseline, so IsDirty keeps its value.
            if (mode == EndEditMode.SaveChanges)
            {
                if (ribbonHtmlEditor1.ControlText != null)
                {
                    // Text is trimmed, so "  fix login \n" is stored as "fix login"; the HTML goes
                    // through FixRichHTML untrimmed.
                    m_dataSource.PrimaryDoc.DescriptionText = ribbonHtmlEditor1.ControlText.Trim();
                    m_dataSource.PrimaryDoc.DescriptionHTML = CDocPreview.FixRichHTML(ribbonHtmlEditor1.HtmlContent);
                }
                else if (m_dataSource.PrimaryDoc.DescriptionText != string.Empty)
                {
                    // A stored null text compares unequal to string.Empty and is overwritten; a
                    // stored empty text leaves both fields unchanged even if the HTML differs.
                    m_dataSource.PrimaryDoc.DescriptionText = string.Empty;
                    m_dataSource.PrimaryDoc.DescriptionHTML = CDocPreview.FixRichHTML(ribbonHtmlEditor1.HtmlContent);
                }

                // Runs on every SaveChanges, including when neither branch wrote anything.
                ribbonHtmlEditor1.SetContentAsInitial();
            }
        }

        #endregion

        #region IChangeable Members

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Resolve()
        {
        }

        #endregion

        #region Iinfluencable Members

        /// <summary>
        /// Only the first "description" key (any case) is applied, and then the method returns. The
        /// parent is read from the cache only when the first parent id is positive. Otherwise the
        /// refresh runs with a null parent.
        /// </summary>
        public void UpdateValues(long userID, Dictionary<long, List<KeyValuePair<string, string>>> fieldsValues)
        {
            // Only entries under key -1 are read; lists under other ids are ignored. A null
            // dictionary throws here.
            if (fieldsValues.ContainsKey(NEW_VIEW))
            {
                List<KeyValuePair<string, string>> valueInUserID = fieldsValues[NEW_VIEW];
                if (valueInUserID != null && valueInUserID.Count > 0)
                {
                    foreach (KeyValuePair<string, string> valuePair in valueInUserID)
                    {
                        // ToLower makes any casing match, such as "DESCRIPTION".
                        if (valuePair.Key.ToLower() == "description")
                        {
                            // Written before the helper call, which receives this same HTML and
                            // dataset.
                            m_dataSource.PrimaryDoc.DescriptionHTML = valuePair.Value;
                            CDocDataSet parentDataSet = null;
                            if (m_dataSource.DocParents != null && m_dataSource.DocParents.Count > 0)
                            {
                                if (m_dataSource.DocParents[0].ParentID <= 0)
                                {
                                    Log.ClientLog.Error("Can't refresh description from parent item with negetive id");
                                }
                                else
                                {
                                    // Only the first parent row is consulted; any further parents
                                    // are ignored.
                                    parentDataSet =
                                        CacheAccessor.GetEntity<CDocDataSet>(userID,
                                                                             m_dataSource.DocParents[0].ParentID, false);
                                }
                            }

                            // RefreshData then reloads the editor from PrimaryDoc.DescriptionHTML
                            // and resets the baseline, so the pushed value does not count as a
                            // user edit. If the editor is not ready yet, LoadComplete loads it
                            // later.
                            EntityFormActionsHelper.Instance.RefreshDescription(m_dataSource.PrimaryDoc.DescriptionHTML, m_dataSource, null, parentDataSet);
                            RefreshData();
                            // Returns after the first match, so later "description" pairs in the
                            // same list are not applied.
                            return;
                        }
                    }
                }
            }

        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The editor is a child control, so base.Dispose disposes it along with the panel.
            base.Dispose(disposing);
        }

        /// <summary>
        /// The editor fills the panel. The Enter handler is wired here rather than in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ribbonHtmlEditor1 = new RibbonTinyMCEEditor();
            this.SuspendLayout();
            // 
            // ribbonHtmlEditor1
            // 
            this.ribbonHtmlEditor1.ControlText = null;
            this.ribbonHtmlEditor1.Dock = DockStyle.Fill;
            this.ribbonHtmlEditor1.Location = new System.Drawing.Point(0, 0);
            this.ribbonHtmlEditor1.Name = "ribbonHtmlEditor1";
            this.ribbonHtmlEditor1.Size = new System.Drawing.Size(323, 223);
            this.ribbonHtmlEditor1.TabIndex = 0;
            // 
            // DescriptionEditPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ribbonHtmlEditor1);
            this.Name = "DescriptionEditPanel";
            this.Size = new System.Drawing.Size(323, 223);
            this.Enter += new EventHandler(this.DescriptionEditPanel_Enter);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
