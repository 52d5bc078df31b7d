/*
 * Lists the parent documents of a bound document as links that open the chosen parent. DataBind
 * reads every DocParents row, works out the row count and rebuilds the links in a table whose
 * first cell holds a fixed label. A single parent is placed beside the label, while several
 * parents are stacked below it, one per row.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Common.ClientDataSets;
using Captions = SelraNia.Shared.Resources.Captions;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.UI;
using Enums = SelraNia.Shared.Resources.Enums;

namespace SelraNia.Client.View.Controls
{
    public partial class ParentItemsView : BaseControl, ICDocBindable
    {
        private CDocDataSet data;
        private long userID;
        /// <summary>
        /// Rows the table uses: the number of parents, plus one for the label row when there are
        /// two or more. For 3 parents it is 4, for 1 it is 1, for none it is 0.
        /// </summary>
        private int numOfRows;

        public int NumOfRows
        {
            get { return numOfRows; }
        }

        public bool HasParentItems
        {
            get
            {
                return numOfRows > 0;
            }
        }

        public ParentItemsView()
        {
            InitializeComponent();
        }

        public void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            this.data = data;
            this.userID = userID;
             
            // DataTable.Select() with no filter returns every row, cast here to the typed parent
            // rows.
            CDocDataSet.DocParentsRow[] relatedDocsToDoc = (CDocDataSet.DocParentsRow[])this.data.DocParents.Select();
            if (relatedDocsToDoc.Length > 1)
            {
                this.numOfRows = relatedDocsToDoc.Length + 1;
            }
            else 
            {
                this.numOfRows = relatedDocsToDoc.Length;
            }
            
            if (this.numOfRows > 0)
            {
                CreateLinksToParentItems(userID, relatedDocsToDoc);
            }
        }

        public void UndoDataBind()
        {
        }

        private void TryShowPanel()
        {
            if (this.numOfRows == 0)
            {
                this.Visible = false;
            }
            else
            {
                this.Visible = true;
            }
        }

        private void CreateLinksToParentItems(long userID, CDocDataSet.DocParentsRow[] parentRows)
        {
            // delete previous links
            int numOfControls = this.tableLayoutPanel1.Controls.Count;
            // The count is taken first and index 1 is removed each time, because every removal
            // shifts the rest down; this clears everything except the label at index 0. With 4
            // controls, three removals leave only the label.
            for (int i = 1; i < numOfControls; i ++)
            {
                this.tableLayoutPanel1.Controls.RemoveAt(1);
            }

            LinkLabel linkLabel;
            // A single parent goes in column 1 of row 0, next to the label.
            if (parentRows.Length == 1)
            {
                linkLabel = CreateParentItemLink(parentRows[0]);
                this.tableLayoutPanel1.Controls.Add(linkLabel, 1, 0);
                
                return;
            }

            // Several parents go in column 0 starting at row 1, with a new row style added for
            // each link.
            int rowNumber = 1;
            int columNumber = 0;
            foreach (CDocDataSet.DocParentsRow parent in parentRows)
            {
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle()); 

                linkLabel = CreateParentItemLink(parent);
                this.tableLayoutPanel1.Controls.Add(linkLabel, columNumber, rowNumber);
                rowNumber++;
            }
        }

        private LinkLabel CreateParentItemLink(CDocDataSet.DocParentsRow parentRow)
        {
            // Tag carries the parent ID for parentLink_Click. The text is the localized document
            // type name, looked up by the enum member's name, then the subject.
            LinkLabel linkLabel = new LinkLabel { AutoSize = true, Tag = parentRow.ParentID };
            linkLabel.Text = String.Format("{0} - {1}", Enums.DocTypeEnum.ResourceManager.GetString(((SelraNia.Common.Types.DocTypeEnum) parentRow.DocType).ToString()), parentRow.Subject);

            linkLabel.Click += parentLink_Click;
            // Parents the user cannot view get a disabled link, which does not raise Click.
            linkLabel.Enabled = parentRow.CanView;

            return linkLabel;
        }

        private void parentLink_Click(object sender, EventArgs e)
        {
            LinkLabel link = sender as LinkLabel;
            // Converts the boxed ID back to a long and opens the parent for the user passed to
            // DataBind.
            CDocManager.Instance.Open(this.userID, Convert.ToInt64(link.Tag));
        }
    }
}
