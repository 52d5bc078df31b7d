/*
 * Builds the per-type (From, To, CC) data behind the attachment permission grid for one attachment
 * of a document. SetAttachmentPermissionsDic collects the principal IDs stored for this
 * attachment, and SetUsersDocsPermissions, in the designer part, maps each type to the principals
 * the document's rights allow. DataBinding then turns both into grid rows of names and
 * comma-joined IDs. The ID -1 stands for everyone. CDoc and Attachment must be set before either
 * dictionary is built.
 */
using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.Types;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using System.Windows.Forms;
using SelraNia.Common;
using Janus.Windows.UI.Tab;
using System.Data.Common;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.ClientDataSets;
using SelraNia.Shared.Resources;
using SelraNia.Client.UI;
using System.Data;
using SelraNia.Client.UI.CommonControls;
using Enums = SelraNia.Shared.Resources.Enums;

namespace SelraNia.Client.UI.Templates.Dialogs
{
    public partial class AttachmentPermissions : BaseOkCancelDialog
    {

        /// <summary>
        /// Principal IDs shown in the grid for each of the three types. A type with no stored rows
        /// holds only -1.
        /// </summary>
        Dictionary<AttachmentPermissionEnum, List<long>> dicDataPermissions;
        /// <summary>
        /// the data source of the permission grid
        /// </summary>
        DataTable dataSorce;
        /// <summary>
        /// check com box -> in the fFromToCcBcc Property column
        /// </summary>
        CheckedComboBox checkedComboBox;
        Janus.Windows.GridEX.GridEXLayout checkedComboBox_DesignTimeLayout;

        /// <summary>
        /// all the users and DLs that can participate in the mail (according to their rights)
        /// </summary>
        Dictionary<AttachmentPermissionEnum, Dictionary<long, string>> dicDocPermission;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The dictionaries are built before InitializeComponent creates the grid, and DataBinding
        /// runs last because it reads both dictionaries and fills the grid.
        /// </summary>
        public AttachmentPermissions(CDocDataSet data, CDocDataSet.AttachmentsRow attachment)
            : this()
        {
            this.CDoc = data;
            Attachment = attachment;
            SetAttachmentPermissionsDic();
            SetUsersDocsPermissions();

            InitializeComponent();
            base.OKButtonEnabled = true;
            base.ShowDelegateBar = false;
            this.DataBinding();
        }

        public AttachmentPermissions():base()
        {
        }
        /// <summary>
        /// The document CDoc
        /// </summary>
        public CDocDataSet CDoc { get; set; }
        /// <summary>
        /// the selected attachment
        /// </summary>
        public CDocDataSet.AttachmentsRow Attachment { get; set; }
        /// <summary>
        /// return the prinicipal names according to the given permissions ids
        /// including 'everyone'
        /// </summary>
        /// <param name="type"></param>
        /// <param name="listIDs"></param>
        /// <returns></returns>
        private string GetPrinciplasNamesByPermissionType(AttachmentPermissionEnum type, List<long> listIDs)
        {
            // Throws if type is not one of the three keys added by SetUsersDocsPermissions.
            Dictionary<long, string> dicUsers = dicDocPermission[type];
            List<string> principalNames = new List<string>();
            // IDs missing from the rights lookup are dropped, except -1. For example, [5, -1, 9]
            // with only 5 known gives the name for 5, then the Everyone caption.
            foreach (long id in listIDs)
            {
                if (dicUsers.ContainsKey(id))
                {
                    principalNames.Add(dicUsers[id]);
                }
                else if (id == -1)
                {
                    principalNames.Add(Enums.TemplateFieldType.Everyone);
                }
            }
            return string.Join(",", principalNames.ToArray());
        }
        /// <summary>
        /// create all the permssions dictionary according to info we have in the attachment searlized in CDoc.AttachmentPermissions
        /// </summary>
        private void SetAttachmentPermissionsDic()
        {
            Dictionary<AttachmentPermissionEnum, List<long>> dicPermissions = new Dictionary<AttachmentPermissionEnum, List<long>>();
            dicPermissions.Add(AttachmentPermissionEnum.CC, new List<long>());
            dicPermissions.Add(AttachmentPermissionEnum.To, new List<long>());
            dicPermissions.Add(AttachmentPermissionEnum.From, new List<long>());

            if (CDoc.AttachmentPermissions != null)
            {
                foreach (CDocDataSet.AttachmentPermissionsRow permissionRow in CDoc.AttachmentPermissions)
                {
                    // Only rows of the selected attachment count, matched by AttachID.
                    if (permissionRow.AttachID == Attachment.AttachID)
                    {
                        AttachmentPermissionEnum permissionType = (AttachmentPermissionEnum)permissionRow.PermissionType;
                        // Permission types other than From, To and CC are ignored.
                        if (dicPermissions.ContainsKey(permissionType))
                        {
                            dicPermissions[permissionType].Add(permissionRow.PrincipalID);
                        }
                    }
                }
            }

            dicDataPermissions = new Dictionary<AttachmentPermissionEnum, List<long>>();
            foreach (var key in dicPermissions.Keys)
            {
                dicDataPermissions.Add(key, new List<long>());
                // An empty type turns into everyone. Otherwise zero IDs are removed, since
                // GetAttachmentPermissionRows stores 0 for an emptied To or CC row. So [] becomes
                // [-1], [0] becomes [], and [4, 0] becomes [4].
                if (dicPermissions[key].Count == 0)
                {
                    dicDataPermissions[key].Add(-1);
                }
                else
                {
                    // This filtered list replaces the empty list added just above.
                    dicDataPermissions[key] = dicPermissions[key].FindAll(f => f != 0);
                }
            }



        }

        /// <summary>
        /// Path of the help page opened for this dialog.
        /// </summary>
        protected override string HelpTopic
        {
            get { return "working_with_selrania_in_outlook/entity_types.html"; }
        }
    }
}
