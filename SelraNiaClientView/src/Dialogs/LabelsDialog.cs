/*
 * Shows a modal dialog that lists a user's folders as labels with full slash-joined paths, lets
 * the user pick one to move the given documents into, and lets them create, edit and delete
 * labels. The constructor loads folders through ClientProxy and keeps those owned by the user in
 * _userLabels. PopulateList turns _userLabels into paths in labelsList, copies them sorted into
 * visibleLabelsList, and fills the list box in the same order. Every handler then reads the list
 * box index as an index into visibleLabelsList. SelectedFolder follows the selection and is what
 * callers read through GetLabel after the dialog closes.
 */
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SelraNia.Client.View.Dialogs
{
    public class LabelsDialog : Form
    {
        /// <summary>
        /// Owner of the labels shown; used to filter loaded folders by PrincipalID and passed to
        /// every FolderAPI call and to CreateLabelDialog.
        /// </summary>
        private long _userID;
        /// <summary>
        /// Current user folderID
        /// </summary>
        private long _folderID;
        /// <summary>
        /// Documents IDs of the selected documents
        /// </summary>
        private List<long> _docIDs;
        /// <summary>
        /// List containing user labels
        /// </summary>
        private List<IDValue> labelsList;
        /// <summary>
        /// List containing only the labels matched by the Search Box Filter
        /// </summary>
        private List<IDValue> visibleLabelsList;
        /// <summary>
        /// List containing user custom labels
        /// </summary>
        private List<FolderItem> _userLabels;

        /// <summary>
        /// Designer container; the search box is created with it, and Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Janus.Windows.EditControls.UIButton btnOK;
        private Janus.Windows.EditControls.UIButton btnCancel;
        private System.Windows.Forms.Label labelLabels;
        private System.Windows.Forms.ListBox listLabels;
        private ABTextBox searchBox;
        private IconLabel searchIcon;
        private System.Windows.Forms.Button btnCreateNew;
        private System.Windows.Forms.Button btnDeleteLabel;
        private System.Windows.Forms.Button btnMoveToActionBox;
        private System.Windows.Forms.Button buttonEditLabel;

        /// <summary>
        /// Starts as _folderID, follows list selection, is restored on cancel and is set to 100
        /// after a delete or a move-to-action-box click.
        /// </summary>
        public long SelectedFolder { set; get; }

        /// <summary>
        /// Only chooses which error message a failed delete shows.
        /// </summary>
        private bool _isIPC = true;

        public LabelsDialog(long userID, long folderID, List<long> docIDs, bool isIPC = true)
        {
            // ConvertAll is called on docIDs here, so a null list throws before the form is built.
            Log.ClientLog.Debug($"Opening LabelDialog, userID: {userID} folderID: {folderID} docIDs: [{string.Join(",", docIDs.ConvertAll(d => d.ToString()).ToArray())}]");

            // Setting form controls and variables
            InitializeComponent();
            _userID = userID;
            _folderID = folderID;
            SelectedFolder = _folderID;
            _docIDs = docIDs;
            _isIPC = isIPC;

            labelsList = new List<IDValue>();
            visibleLabelsList = new List<IDValue>();

            // Runs before labels are loaded, so any filter pass this triggers works on an empty
            // labelsList; PopulateList below fills the list afterwards.
            this.searchBox.Text = String.Empty;


            // Getting User labels from DB
            List<FolderItem> allFolders = ClientProxy.Instance.FolderAPI.GetUserFolders(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, false);
            // Only folders whose PrincipalID equals _userID are kept; these FolderItem objects are
            // the source every later rebuild of the lists starts from.
            _userLabels = allFolders.Where(l => l.PrincipalID == _userID).ToList();

            PopulateList();
        }

        /// <summary>
        /// Rebuilds both label lists from _userLabels and ignores any text in the search box.
        /// Selecting the current folder fires SelectedIndexChanged, which sets SelectedFolder.
        /// </summary>
        private void PopulateList()
        {
            // Populate List of FolderItems visible in the view
            labelsList = (GetLabelsListFromFolderItemsList(_userLabels));

            // Setting the visible list, with all of the labels of the user, sortered by alphabetical order
            visibleLabelsList = labelsList.ConvertAll(label => label).OrderBy(l => l.Value).ToList();

            // Suspending redraw of the list and removing all of its elements
            listLabels.BeginUpdate();
            // Items are cleared and re-added in visibleLabelsList order so list index i always
            // names visibleLabelsList[i].
            listLabels.Items.Clear();

            // Finding the index of the current label
            int indexOfCurrentLabel = -1;

            // Population of the elements in the view from the list containig all of the visible folders
            for (int i = 0; i < visibleLabelsList.Count; i++)
            {
                var label = visibleLabelsList[i];

                listLabels.Items.Add(label.Value);

                if (label.ID == _folderID)
                {
                    indexOfCurrentLabel = i;
                }
            }

            listLabels.EndUpdate();

            // If _folderID is not one of the user's labels, nothing is selected and SelectedFolder
            // keeps its starting value.
            if (indexOfCurrentLabel > -1)
            {
                this.listLabels.SetSelected(indexOfCurrentLabel, true);
            }
        }

        /// <summary>
        /// Builds an IDValue for each reachable folder, with its path made from ancestor names. For
        /// input [B(id 7, parent 5), A(id 5, parent 100)], pass one skips B and adds "A", and pass
        /// two adds "A/B". Output follows the order of adding, not the input order.
        /// </summary>
        private List<IDValue> GetLabelsListFromFolderItemsList(List<FolderItem> folders)
        {
            List<IDValue> folderList = new List<IDValue>();
            Dictionary<long, string> folderIDVsPath = new Dictionary<long, string>();
            Log.GetLog().Debug("Building Folders Hierarchy");
            // Repeats full passes until every folder has a path, so a child listed before its
            // parent is picked up on a later pass. If a folder's parent is neither 100 nor in the
            // list, the count never catches up, so a pass that adds nothing ends the loop and such
            // folders are left out.
            while (folderList.Count < folders.Count)
            {
                int countBeforePass = folderList.Count;
                foreach (var folder in folders)
                {
                    // Already placed folders are skipped. A duplicate FolderID in the input is
                    // never added, so the count cannot reach folders.Count and the empty-pass
                    // break ends the loop.
                    if (!folderIDVsPath.ContainsKey(folder.FolderID))
                    {
                        if (folder.ParentFolderID == 100)
                        {
                            folderIDVsPath.Add(folder.FolderID, folder.Name);
                            folderList.Add(new IDValue(folder.FolderID, folder.Name));
                        }
                        else if (folderIDVsPath.ContainsKey(folder.ParentFolderID))
                        {
                            // The parent's stored path is reused, so paths of any depth build one
                            // level per pass.
                            var currentFolderPath = $"{folderIDVsPath[folder.ParentFolderID]}/{folder.Name}";
                            folderIDVsPath.Add(folder.FolderID, currentFolderPath);
                            folderList.Add(new IDValue(folder.FolderID, currentFolderPath));
                        }
                    }
                }
                if (folderList.Count == countBeforePass)
                {
                    break;
                }
            }
            return folderList;
        }

        /// <summary>
        /// Meant to be read after the dialog closes; returns the starting folder after cancel.
        /// </summary>
        public long GetLabel()
        {
            return SelectedFolder;
        }

        #region Events

        /// <summary>
        /// OK button clicked. Move documents from current folder to new selected folder.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Positive IDs are moved now, and negative IDs count as pending. An ID of zero falls
            // in neither list and is ignored.
            List<long> docIDs = _docIDs.Where(docID => docID > 0).ToList();
            List<long> pendingDocIDs = _docIDs.Where(docID => docID < 0).ToList();

            if (docIDs.Count > 0)
            {
                // No server call is made when the chosen folder is the one the documents are
                // already in.
                if (SelectedFolder != _folderID)
                {
                    ClientProxy.Instance.FolderAPI.MoveToFolder(_userID, docIDs, SelectedFolder, _folderID);
                }
            }

            if (pendingDocIDs.Count > 0)
            {
                // One notice is shown however many pending documents there are; they are not
                // moved.
                LocalizedMessageBox.Show(Messages.Information.LabelChangeAfterPublish, "", MessageBoxExButtons.OK, MessageBoxIcon.Information);
            }

            // btnOK's DialogResult is OK, so the caller sees OK after this Close.
            Close();
        }

        /// <summary>
        /// Cancel button clicked. Closes form without changes. 
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Undoes any selection made in the list so GetLabel returns the starting folder.
            SelectedFolder = _folderID;
            Close();
        }

        /// <summary>
        /// Create new label button clicked. Opens CreateLabelDialog with the existing labels.
        /// </summary>
        private void btnCreateLabel_Click(object sender, EventArgs e)
        {
            // Gets every label path, not only those matching the search filter.
            CreateLabelDialog createLabelDialog = new CreateLabelDialog(_userID, labelsList);

            if (createLabelDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FolderItem newLabel = createLabelDialog.GetNewLabel();
                // Adding the new FolderItem here keeps later PopulateList, edit and delete calls
                // aware of it.
                _userLabels.Add(newLabel);

                IDValue newLabelIDValue = new IDValue(newLabel.FolderID, newLabel.Name);
                // The path is built from the parent's path in labelsList; if no parent is found
                // there, the bare name is shown.
                if (newLabel.ParentFolderID != 100)
                {
                    List<IDValue> possibleParentLabels = labelsList.Where(l => l.ID == newLabel.ParentFolderID).ToList();
                    if (possibleParentLabels.Count > 0)
                    {
                        newLabelIDValue.Value = possibleParentLabels[0].Value + "/" + newLabelIDValue.Value;
                    }
                }

                labelsList.Add(newLabelIDValue);
                // Appended unsorted to both lists and to the list box so indexes stay aligned. It
                // is added even if it does not match the current filter; the next full rebuild
                // sorts it.
                visibleLabelsList.Add(newLabelIDValue);

                listLabels.BeginUpdate();
                listLabels.Items.Add(newLabelIDValue.Value);
                listLabels.EndUpdate();
            }
        }

        /// <summary>
        /// Recursively drops every descendant of folderID and keeps folderID itself. For [A(5,100),
        /// B(7,5), C(9,7), D(11,100)] and folderID 5, B is removed, the recursion on 7 removes C,
        /// and [A, D] is returned.
        /// </summary>
        private List<FolderItem> RemoveSubLabels(List<FolderItem> possibleParentLabels, long folderID)
        {
            List<FolderItem> CFolderLabels = possibleParentLabels.Where(l => l.ParentFolderID == folderID).ToList();
            possibleParentLabels = possibleParentLabels.Where(l => !(l.ParentFolderID == folderID)).ToList();
            foreach (var folder in CFolderLabels)
            {
                possibleParentLabels = RemoveSubLabels(possibleParentLabels, folder.FolderID);
            }
            return possibleParentLabels;
        }

        private void buttonEditLabel_Click(object sender, EventArgs e)
        {
            int selectedFolderIndex = this.listLabels.SelectedIndex;
            if (selectedFolderIndex < 0)
            {
                return;
            }

            // The list box index maps straight into visibleLabelsList, which holds the filtered,
            // displayed order.
            IDValue selectedLabel = visibleLabelsList[selectedFolderIndex];

            List<FolderItem> selectedLabelFolderItemList = _userLabels.Where(l => l.FolderID == selectedLabel.ID).ToList();

            // Used as the parent when the selected label is not in _userLabels.
            long selectedLabelParentID = 100;

            // Checking that the selected folder exists in the folder tree
            if (selectedLabelFolderItemList.Count > 0)
            {
                selectedLabelParentID = selectedLabelFolderItemList[0].ParentFolderID;
            }

            // The label itself and all its descendants are excluded, so the edit dialog cannot
            // offer a move under itself or under one of its children.
            List<FolderItem> possibleParentLabels = RemoveSubLabels(_userLabels.Where(l => !(l.FolderID == selectedLabel.ID)).ToList(), selectedLabel.ID);
            List<IDValue> possibleParentLabelsIDValueList = GetLabelsListFromFolderItemsList(possibleParentLabels);

            CreateLabelDialog createLabelDialog = new CreateLabelDialog(_userID, possibleParentLabelsIDValueList, selectedLabel.ID, selectedLabelFolderItemList[0].Name, selectedLabelParentID);

            if (createLabelDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FolderItem editedLabel = createLabelDialog.GetNewLabel();

                // Updating _userLabels with the new values
                foreach (FolderItem label in _userLabels)
                {
                    if (label.FolderID == editedLabel.FolderID)
                    {
                        label.Name = editedLabel.Name;
                        label.ParentFolderID = editedLabel.ParentFolderID;
                        break;
                    }
                }

                // Re-populate List of FolderItems visible in the view
                PopulateList();
            }
        }


        private void btnDeleteLabel_Click(object sender, EventArgs e)
        {
            var selectedFolderIndex = this.listLabels.SelectedIndex;
            if (selectedFolderIndex < 0)
            {
                return;
            }

            var selectedFolder = visibleLabelsList[selectedFolderIndex];
            var folderPath = selectedFolder.Value;

            // The confirmation shows the full path of the label.
            var dlgResult = LocalizedMessageBox.Show(string.Format(Messages.Confirmations.DeleteFolder, folderPath), "", MessageBoxExButtons.YesNo);
            if (dlgResult == DialogResultEx.Yes)
            {
                try
                {
                    // A false result leaves all local lists untouched and shows no message.
                    bool ret = ClientProxy.Instance.FolderAPI.DeleteFolder(_userID, selectedFolder.ID);

                    if (ret)
                    {
                        // Remove the label from the list in view
                        visibleLabelsList.RemoveAt(selectedFolderIndex);
                        // Removal is by ID only. visibleLabelsList keeps its current filter and
                        // order, and the list box is refilled from it so indexes stay aligned.
                        _userLabels.RemoveAll(l => l.FolderID == selectedFolder.ID);
                        // Remove the labels from the general label list
                        labelsList = labelsList.Where(label => label.ID != selectedFolder.ID).OrderBy(l => l.Value).ToList();

                        // Refresh the view
                        listLabels.BeginUpdate();
                        listLabels.Items.Clear();

                        foreach (var label in visibleLabelsList)
                        {
                            listLabels.Items.Add(label.Value);
                        }

                        listLabels.EndUpdate();

                        // Refilling the list clears the selection, so SelectedFolder is set to 100
                        // rather than left on the deleted ID.
                        SelectedFolder = 100;
                    }
                }
                catch (LogicException lex)
                {
                    Log.ClientLog.Error(@"Error in deleting label", lex);
                    if (_isIPC == true)
                    {
                        LocalizedMessageBox.Show(lex.Message, Messages.Errors.ErrorsEncounteredTitle, MessageBoxExButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        string otherFormsErrorMessage = Messages.Errors.CouldNotPerformActionOpenItemTryAgain;

                        // A non-empty HelpLink on the exception replaces the default text as the
                        // message shown.
                        if (lex != null && !String.IsNullOrEmpty(lex.HelpLink))
                        {
                            otherFormsErrorMessage = lex.HelpLink;
                        }

                        LocalizedMessageBox.Show(otherFormsErrorMessage, Messages.Errors.ErrorOccured, MessageBoxExButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the OK path with 100 as the target, so positive document IDs are moved there unless
        /// _folderID is already 100.
        /// </summary>
        private void btnMoveToActionBox_Click(object sender, EventArgs e)
        {
            this.SelectedFolder = 100;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK_Click(sender, e);
        }

        #endregion

        private void searchIcon_Click(object sender, EventArgs e)
        {
            // Reruns the filter with the current search text.
            searchBox_TextChanged(sender, e);
        }

        private void searchBox_TextChanged(object sender, EventArgs e)
        {
            string filter = this.searchBox.Text;

            // Matching is a case-insensitive substring test on the full path, so "tax" matches
            // "Work/Tax", and empty text matches every label.
            visibleLabelsList = labelsList.Where(label => label.Value.ToLower().Contains(filter.ToLower())).OrderBy(l => l.Value).ToList();

            listLabels.BeginUpdate();
            listLabels.Items.Clear();

            foreach (var label in visibleLabelsList)
            {
                listLabels.Items.Add(label.Value);
            }

            listLabels.EndUpdate();
        }

        private void listLabels_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing or refilling the list can fire this with index -1; returning then leaves
            // SelectedFolder unchanged.
            int selectedFolderIndex = this.listLabels.SelectedIndex;
            if (selectedFolderIndex < 0)
            {
                return;
            }
            var selectedLabel = visibleLabelsList[selectedFolderIndex];
            SelectedFolder = selectedLabel.ID;
        }

        /// <summary>
        /// Releases the designer container when disposing managed resources, then lets the base
        /// form dispose itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, applies their localized resources and wires each click, text-change
        /// and selection handler used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelsDialog));
            this.btnOK = new Janus.Windows.EditControls.UIButton();
            this.btnCancel = new Janus.Windows.EditControls.UIButton();
            this.labelLabels = new System.Windows.Forms.Label();
            this.listLabels = new System.Windows.Forms.ListBox();
            this.searchIcon = new SelraNia.Client.UI.CommonControls.IconLabel();
            this.searchBox = new SelraNia.Client.UI.CommonControls.ABTextBox(this.components);
            this.btnCreateNew = new System.Windows.Forms.Button();
            this.btnDeleteLabel = new System.Windows.Forms.Button();
            this.btnMoveToActionBox = new System.Windows.Forms.Button();
            this.buttonEditLabel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labelLabels
            // 
            resources.ApplyResources(this.labelLabels, "labelLabels");
            this.labelLabels.Name = "labelLabels";
            // 
            // listLabels
            // 
            resources.ApplyResources(this.listLabels, "listLabels");
            this.listLabels.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(237)))), ((int)(((byte)(253)))));
            this.listLabels.FormattingEnabled = true;
            this.listLabels.Name = "listLabels";
            this.listLabels.SelectedIndexChanged += new System.EventHandler(this.listLabels_SelectedIndexChanged);
            // 
            // searchIcon
            // 
            this.searchIcon.BackColor = System.Drawing.Color.White;
            this.searchIcon.BackgroundBorderStyle = SelraNia.Client.UI.CommonControls.BackgroundBorderStyleEnum.None;
            this.searchIcon.BackGroundStyle = SelraNia.Client.UI.CommonControls.BackgroundStyleEnum.SolidColor;
            this.searchIcon.DistanceFromImage = 2;
            this.searchIcon.ForeColor = System.Drawing.Color.Transparent;
            this.searchIcon.FullHeightBackground = false;
            resources.ApplyResources(this.searchIcon, "searchIcon");
            this.searchIcon.HoverBackColor = System.Drawing.Color.Transparent;
            this.searchIcon.HoverChangeColor = false;
            this.searchIcon.HoverTextColor = System.Drawing.Color.Transparent;
            this.searchIcon.Image = global::SelraNia.Client.View.Properties.Resources.view;
            this.searchIcon.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.searchIcon.LineColor = System.Drawing.Color.Transparent;
            this.searchIcon.Name = "searchIcon";
            this.searchIcon.TextBackColor = System.Drawing.Color.Transparent;
            this.searchIcon.TextColor = System.Drawing.Color.Transparent;
            this.searchIcon.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.searchIcon.Click += new System.EventHandler(this.searchIcon_Click);
            // 
            // searchBox
            // 
            resources.ApplyResources(this.searchBox, "searchBox");
            this.searchBox.Name = "searchBox";
            this.searchBox.TextChanged += new System.EventHandler(this.searchBox_TextChanged);
            // 
            // btnCreateNew
            // 
            resources.ApplyResources(this.btnCreateNew, "btnCreateNew");
            this.btnCreateNew.Name = "btnCreateNew";
            this.btnCreateNew.UseVisualStyleBackColor = true;
            this.btnCreateNew.Click += new System.EventHandler(this.btnCreateLabel_Click);
            // 
            // btnDeleteLabel
            // 
            resources.ApplyResources(this.btnDeleteLabel, "btnDeleteLabel");
            this.btnDeleteLabel.Name = "btnDeleteLabel";
            this.btnDeleteLabel.UseVisualStyleBackColor = true;
            this.btnDeleteLabel.Click += new System.EventHandler(this.btnDeleteLabel_Click);
            // 
            // btnMoveToActionBox
            // 
            resources.ApplyResources(this.btnMoveToActionBox, "btnMoveToActionBox");
            this.btnMoveToActionBox.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(237)))), ((int)(((byte)(253)))));
            this.btnMoveToActionBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnMoveToActionBox.Name = "btnMoveToActionBox";
            this.btnMoveToActionBox.UseVisualStyleBackColor = true;
            this.btnMoveToActionBox.Click += new System.EventHandler(this.btnMoveToActionBox_Click);
            // 
            // buttonEditLabel
            // 
            resources.ApplyResources(this.buttonEditLabel, "buttonEditLabel");
            this.buttonEditLabel.Name = "buttonEditLabel";
            this.buttonEditLabel.UseVisualStyleBackColor = true;
            this.buttonEditLabel.Click += new System.EventHandler(this.buttonEditLabel_Click);
            // 
            // LabelsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(237)))), ((int)(((byte)(253)))));
            this.ControlBox = false;
            this.Controls.Add(this.buttonEditLabel);
            this.Controls.Add(this.btnMoveToActionBox);
            this.Controls.Add(this.btnDeleteLabel);
            this.Controls.Add(this.btnCreateNew);
            this.Controls.Add(this.searchIcon);
            this.Controls.Add(this.searchBox);
            this.Controls.Add(this.listLabels);
            this.Controls.Add(this.labelLabels);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LabelsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
