using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;
using SelraNia.Shared.Resources;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.MessageBoxExLib;
using Enums = SelraNia.Shared.Resources.Enums;

namespace SelraNia.Client.UI.Templates.Dialogs
{
    partial class AttachmentPermissions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private SelraNia.Client.UI.CommonControls.ABJanusGrid abGridPermissions;
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttachmentPermissions));
            Janus.Windows.GridEX.GridEXLayout abGridPermissions_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            this.abGridPermissions = new SelraNia.Client.UI.CommonControls.ABJanusGrid();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.abGridPermissions)).BeginInit();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.abGridPermissions);
            // 
            // chkBoxPublic
            // 
            resources.ApplyResources(this.chkBoxPublic, "chkBoxPublic");
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // abGridPermissions
            // 
            resources.ApplyResources(this.abGridPermissions, "abGridPermissions");
            this.abGridPermissions.AutomaticSort = false;
            this.abGridPermissions.ColumnAutoResize = true;
            resources.ApplyResources(abGridPermissions_DesignTimeLayout, "abGridPermissions_DesignTimeLayout");
            this.abGridPermissions.DesignTimeLayout = abGridPermissions_DesignTimeLayout;
            this.abGridPermissions.GroupByBoxVisible = false;
            this.abGridPermissions.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
            this.abGridPermissions.Name = "abGridPermissions";
            this.abGridPermissions.SelectedDataRows = ((System.Collections.Generic.List<object>)(resources.GetObject("abGridPermissions.SelectedDataRows")));
            this.abGridPermissions.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.abGridPermissions.CellValueChanged += new Janus.Windows.GridEX.ColumnActionEventHandler(this.gridPermissions_CellChange);
            this.abGridPermissions.CellEdited += new Janus.Windows.GridEX.ColumnActionEventHandler(this.gridPermissions_CellEdited);
            this.abGridPermissions.InitCustomEdit += new Janus.Windows.GridEX.InitCustomEditEventHandler(this.gridPermissions_InitCustomEdit);
            // 
            // AttachmentPermissions
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "AttachmentPermissions";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AttachmentPermissions_FormClosing);
            this.mainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.abGridPermissions)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private void gridPermissions_CellChange(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
        {
            CloseCell();
            if (e.Column.Key == "PermissionType")
            {
                ABJanusGrid grid = (ABJanusGrid)sender;
                DataRow row = grid.SelectedDataSourceRow;
                grid.SetValue("UsersNames", Enums.TemplateFieldType.Everyone);
                row["UsersIDs"] = "-1";
            }

        }
        private void gridPermissions_InitCustomEdit(object sender, InitCustomEditEventArgs e)
        {
            AttachmentPermissionEnum perType;
            DataRow dr = ((ABJanusGrid)sender).SelectedDataSourceRow;

            string perminssion = dr["PermissionType"].ToString();
            perType = (AttachmentPermissionEnum)Enum.Parse(typeof(AttachmentPermissionEnum), perminssion);

            checkedComboBox = new CheckedComboBox();
            checkedComboBox_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();

            checkedComboBox_DesignTimeLayout.LayoutString = "<GridEXLayoutData><RootTable><Columns Collection=\"true\" ElementName=\"Column\"><Column0 ID=\"checkedComboBox_selector\"><BoundMode>UnboundFetch</BoundMode><ColumnType>CheckBox</ColumnType><Key>checkedComboBox_selector</Key><Position>0</Position><Width>20</Width><ActAsSelector>True</ActAsSelector></Column0><Column1 ID=\"Key\"><Caption>Key</Caption><DataMember>Key</DataMember><Key>Key</Key><Position>1</Position><Visible>False</Visible><Width>50</Width></Column1><Column2 ID=\"Value\"><Caption>Value</Caption><DataMember>Value</DataMember><Key>Value</Key><Position>2</Position><Width>60</Width><AutoSizeMode>AllCellsAndHeader</AutoSizeMode></Column2></Columns><GroupCondition /></RootTable><RowWithErrorsFormatStyle><PredefinedStyle>RowWithErrorsFormatStyle</PredefinedStyle></RowWithErrorsFormatStyle><LinkFormatStyle><PredefinedStyle>LinkFormatStyle</PredefinedStyle></LinkFormatStyle><CardCaptionFormatStyle><PredefinedStyle>CardCaptionFormatStyle</PredefinedStyle></CardCaptionFormatStyle><GroupByBoxFormatStyle><PredefinedStyle>GroupByBoxFormatStyle</PredefinedStyle></GroupByBoxFormatStyle><GroupByBoxInfoFormatStyle><PredefinedStyle>GroupByBoxInfoFormatStyle</PredefinedStyle></GroupByBoxInfoFormatStyle><GroupRowFormatStyle><PredefinedStyle>GroupRowFormatStyle</PredefinedStyle></GroupRowFormatStyle><HeaderFormatStyle><PredefinedStyle>HeaderFormatStyle</PredefinedStyle></HeaderFormatStyle><PreviewRowFormatStyle><PredefinedStyle>PreviewRowFormatStyle</PredefinedStyle></PreviewRowFormatStyle><RowFormatStyle><PredefinedStyle>RowFormatStyle</PredefinedStyle></RowFormatStyle><SelectedFormatStyle><PredefinedStyle>SelectedFormatStyle</PredefinedStyle></SelectedFormatStyle><SelectedInactiveFormatStyle><PredefinedStyle>SelectedInactiveFormatStyle</PredefinedStyle></SelectedInactiveFormatStyle><WatermarkImage /><GridLineStyle>Solid</GridLineStyle><VisualStyle>Office2007</VisualStyle><AllowColumnDrag>False</AllowColumnDrag><AllowEdit>False</AllowEdit><ColumnHeaders>False</ColumnHeaders><ExpandableGroups>False</ExpandableGroups><GridLines>None</GridLines><GroupByBoxVisible>False</GroupByBoxVisible><HideSelection>Highlight</HideSelection><DisplayMember>Value</DisplayMember><ValueMember>Key</ValueMember></GridEXLayoutData>";
            checkedComboBox.DesignTimeLayout = checkedComboBox_DesignTimeLayout;
            checkedComboBox.ComboStyle = ComboStyle.DropDownList;
            checkedComboBox.DropDownButtonsVisible = false;
            checkedComboBox.DropDownDisplayMember = "Value";
            checkedComboBox.DropDownValueMember = "Key";
            checkedComboBox.Name = "checkedComboBox";
            checkedComboBox.SaveSettings = false;
            checkedComboBox.UseCompatibleTextRendering = false;
            checkedComboBox.ValueItemDataMember = "Value";
            checkedComboBox.ValuesDataMember = null;
            checkedComboBox.VisualStyle = VisualStyle.Office2010;
            checkedComboBox.DropDown += new EventHandler(checkedComboBox_DropDown); 

            checkedComboBox.DropDownDisplayMember = "Value";
            checkedComboBox.DropDownDataSource = UpdateLookupValueUsers(perType);

            e.EditControl = checkedComboBox;
            SetDropDownValues(perType, dr);
        }

        private long GetLastPermissionID()
        {
            long permissionID = -10;
            foreach (CDocDataSet.AttachmentPermissionsRow row in CDoc.AttachmentPermissions)
            {
                if (row.PermissionID <= permissionID)
                {
                    permissionID = row.PermissionID - 1;
                }
            }
            return permissionID;
        }
        public void SaveAttachmentPermission(CDocDataSet.AttachmentPermissionsDataTable attachmentPermissions)
        {
            //add the permissions from other attachments
            foreach (CDocDataSet.AttachmentPermissionsRow row in CDoc.AttachmentPermissions)
            {
                if (row.AttachID != Attachment.AttachID)
                {
                    attachmentPermissions.Rows.Add(new object[] { row.PermissionID, row.AttachID, row.PermissionType, row.PrincipalID });
                }
            }

            CDoc.AttachmentPermissions.Clear();
            foreach (CDocDataSet.AttachmentPermissionsRow row in attachmentPermissions)
            {
                CDoc.AttachmentPermissions.Rows.Add(new object[] { row.PermissionID, row.AttachID, row.PermissionType, row.PrincipalID });
            }
        }
        public bool GetAttachmentPermissionRows(CDocDataSet.AttachmentPermissionsDataTable attachmentPermissions)
        {
            long permissionID = GetLastPermissionID();
            foreach (DataRow dr in ((DataTable)this.abGridPermissions.DataSource).Rows)
            {
                string permission = dr["PermissionType"].ToString();
                AttachmentPermissionEnum perType = (AttachmentPermissionEnum)Enum.Parse(typeof(AttachmentPermissionEnum), permission);

                string userIDs = dr["UsersIDs"].ToString();
                List<long> iDs = new List<long>();

                if (userIDs != null)
                {
                    foreach (string id in userIDs.Split(','))
                    {
                        long userID = 0;
                        if (long.TryParse(id, out userID))
                        {
                            iDs.Add(userID);
                        }

                    }
                }
                if (iDs.Count == 0)
                {
                    if (perType == AttachmentPermissionEnum.From)
                    {//have to select from users
                        LocalizedMessageBox.Show(null, SelraNia.Shared.Resources.Captions.AttachmentPermissionFromCanNotBeEmpty, SelraNia.Shared.Resources.Captions.SelraNia);
                        return false;
                    }
                    else
                    { attachmentPermissions.Rows.Add(new object[] { permissionID, Attachment.AttachID, (int)perType, 0 }); }
                    permissionID--;
                }
                else if (iDs.FindIndex(x => x == -1) == -1)
                {
                    foreach (long id in iDs)
                    {
                        attachmentPermissions.Rows.Add(new object[] { permissionID, Attachment.AttachID, (int)perType, id });
                        permissionID--;
                    }
                }

            }
            return true;
        }

        private void CloseCell()
        {
            abGridPermissions.AllowEdit = InheritableBoolean.False;
            abGridPermissions.AllowEdit = InheritableBoolean.True;
        }
        private void gridPermissions_CellEdited(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
        {
            if (e.Column.DataMember != "UsersNames")
            {
                return;
            }

            ABJanusGrid grid = (ABJanusGrid)sender;
            List<string> ids = new List<string>();
            if (checkedComboBox != null && checkedComboBox.Text != null)
            {
                grid.SetValue("UsersNames", checkedComboBox.Text);
                if (checkedComboBox.CheckedItems != null)
                {
                    foreach (object selected in checkedComboBox.CheckedValues)
                    {
                        long id = 0;
                        if (long.TryParse(selected.ToString(), out id))
                        {
                            ids.Add(id + "");
                        }
                    }
                }
                grid.SelectedDataSourceRow["UsersIDs"] = string.Join(",", ids.ToArray());
            }




        }
        private void SetDropDownValues(AttachmentPermissionEnum permissionType, DataRow row)
        {
            List<object> selectedValues = new List<object>();
            List<string> names = new List<string>();
            string userIds = row["UsersIDs"].ToString();
            List<long> ids = new List<long>();
            foreach (string idString in userIds.Split(','))
            {
                long userID = 0;
                if (long.TryParse(idString, out userID))
                {
                    ids.Add(userID);
                }
            }

            if (dicDataPermissions.ContainsKey(permissionType))
            {
                Dictionary<long, string> dicUsers = dicDocPermission[permissionType];
                Dictionary<long, string> dicNew = new Dictionary<long, string>();


                foreach (var item in dicUsers)
                {
                    
                    if (!dicNew.ContainsKey(item.Key))
                    {
                        long threadID = item.Key;

                        dicNew.Add(threadID, item.Value);
                    }
                }



                if (dicUsers != null)
                {
                    foreach (long userID in ids)
                    {
                        if (dicUsers.ContainsKey(userID))
                        {
                            selectedValues.Add(userID);
                            names.Add(dicUsers[userID]);
                        }
                        else if (userID == -1)//everyone
                        {
                            selectedValues.Add(-1);
                            names.Add(Enums.TemplateFieldType.Everyone);
                        }
                    }

                }

            }
            checkedComboBox.CheckedValues = selectedValues.ToArray();
            checkedComboBox.Text = string.Join(",", names.ToArray());
        }

        void checkedComboBox_DropDown(object sender, EventArgs e)
        {
            ((CheckedComboBox)sender).DropDownList.AutoSizeColumns();

        }

        /// <summary>
        /// create the dictionary by permissiontype
        /// for each type there is a dictionary[prinipalID, principalname]
        /// </summary>
        private void SetUsersDocsPermissions()
        {
            dicDocPermission = new Dictionary<AttachmentPermissionEnum, Dictionary<long, string>>();
            dicDocPermission.Add(AttachmentPermissionEnum.From, new Dictionary<long, string>());
            dicDocPermission.Add(AttachmentPermissionEnum.To, new Dictionary<long, string>());
            dicDocPermission.Add(AttachmentPermissionEnum.CC, new Dictionary<long, string>());

            foreach (CDocDataSet.RightsRow row in CDoc.Rights)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    long ID = row.PrincipalID;
                    string principalName = null;
                    if (row.UsersRow != null)
                    {
                        principalName = row.UsersRow.PrincipalName;
                    }
                    if (dicDocPermission.ContainsKey((AttachmentPermissionEnum)row.Right))
                    {
                        AttachmentPermissionEnum perType = (AttachmentPermissionEnum)row.Right;
                        if (!dicDocPermission[perType].ContainsKey(ID))
                        {
                            dicDocPermission[(AttachmentPermissionEnum)row.Right].Add(ID, principalName);
                        }
                    }
                }

            }
        }
        private List<KeyValuePair<long, string>> UpdateLookupValueUsers(AttachmentPermissionEnum permissionType)
        {
            List<KeyValuePair<long, string>> users = new List<KeyValuePair<long, string>>();
            users.Add(new KeyValuePair<long, string>(-1, Enums.TemplateFieldType.Everyone)); //everyone have a right which is don't saved in the db
            Dictionary<long, string> dicUsers = dicDocPermission[permissionType];
            if (dicUsers != null)
            {
                foreach (var key in dicUsers)
                {

                    users.Add(new KeyValuePair<long, string>(key.Key, key.Value));
                }
            }
            return users;
        }
        /// <summary>
        /// attach data to the form
        /// </summary>
        private void DataBinding()
        {
            dataSorce = new DataTable();
            dataSorce.Columns.Add("PermissionType", typeof(string));
            dataSorce.Columns.Add("UsersNames", typeof(string));
            dataSorce.Columns.Add("UsersIDs", typeof(string));

            foreach (var key in dicDataPermissions.Keys)//the permission type
            {
                List<long> ids = new List<long>();
                foreach (long id in dicDataPermissions[key])
                {
                    ids.Add(id);

                }
                var strId = ids.ConvertAll<string>(f => f.ToString()).ToArray();
                dataSorce.Rows.Add(new object[] { (int)key, GetPrinciplasNamesByPermissionType(key, ids), string.Join(",", strId) });
            }
            this.abGridPermissions.DataSource = dataSorce;
            RefreshDisplay();

        }

        public void RefreshDisplay()
        {
            List<object> lsPermission = new List<object>();
            lsPermission.Add(new { Key = (int)AttachmentPermissionEnum.From, Value = Enums.TemplateFieldType.From });
            lsPermission.Add(new { Key = (int)AttachmentPermissionEnum.To, Value = Enums.TemplateFieldType.To });
            lsPermission.Add(new { Key = (int)AttachmentPermissionEnum.CC, Value = Enums.TemplateFieldType.CC });
            this.Text = SelraNia.Client.View.Properties.Resources.Permissions;
            this.abGridPermissions.RootTable.Columns["UsersNames"].Caption = SelraNia.Client.View.Properties.Resources.Name;
            this.abGridPermissions.RootTable.Columns["PermissionType"].Caption = SelraNia.Client.View.Properties.Resources.Permission;
            this.abGridPermissions.RootTable.Columns["PermissionType"].SortIndicator = Janus.Windows.GridEX.SortIndicator.Ascending;
            this.abGridPermissions.RootTable.Columns["PermissionType"].AllowSort = false;
            this.abGridPermissions.RootTable.Columns["PermissionType"].HasValueList = true;
            this.abGridPermissions.RootTable.Columns["PermissionType"].ValueList.PopulateValueList(lsPermission, "Key", "Value");
            this.abGridPermissions.Refetch();

        }


        private void AttachmentPermissions_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                CDocDataSet.AttachmentPermissionsDataTable attachmentPermissions = new CDocDataSet.AttachmentPermissionsDataTable();
                if (GetAttachmentPermissionRows(attachmentPermissions))
                {
                    SaveAttachmentPermission(attachmentPermissions);
                }
                else
                {
                    e.Cancel = true;

                }
            }

        }
    }
}
