using System;
using System.Windows.Forms;
using System.ComponentModel;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Templates;
using SelraNia.Client.Common;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Logic.Controllers.Templates
{
    /// <summary>
    /// Lists the templates the user may start documents from and keeps the rows in step with server
    /// item-change broadcasts.
    /// </summary>
    internal class TemplateListViewController : BaseListViewController
    {
        /// <summary>
        /// Starts at Multi (the templates of every type, as the list dialog asks for them) and is
        /// replaced on every RefreshDataSource call, so later server downloads use the last
        /// requested type.
        /// </summary>
        protected DocTypeEnum currDocType = DocTypeEnum.Multi;
        public TemplateListViewController(long userID)
            :this(userID, new TemplateListView())
        { }

        /// <summary>
        /// Drives the given templates list, such as the type window (EditTemplates).
        /// </summary>
        public TemplateListViewController(long userID, TemplateListView view)
            :base(userID, view, TemplateManager.Instance)
        { }

        #region overrides
        /// <summary>
        /// Gets the data to display from the server.
        /// </summary>
        /// <returns>A <see cref="CEntityList"/> containing the items to display.</returns>
        protected override CEntityList DownloadDataFromServer(bool refreshResult)
        {
            // This list is returned as-is; refreshResult only decides whether the template
            // datasets behind it are also re-cached.
            CEntityList allTemplates = (Manager as TemplateManager).DownloadAllTemplatesFromServerWithoutRefresh(UserID, currDocType);

            //cache template updated templates
            if (refreshResult)
            {
                // One slot per row, filled in row order, so the array length always equals the row
                // count; an empty list passes an empty array.
                long[] templateIdList = new long[allTemplates.List.Rows.Count];
                int index = 0;
                foreach (CEntityList.ListRow row in allTemplates.List.Rows)
                {
                    templateIdList[index++] = row.EntityID;
                }
                // Forces the cache to re-fetch every listed template so later opens see the
                // server's current datasets.
                ClientProxy.Instance.CacheAPI.GetObjectForcefully<CTemplateDataset>(UserID, templateIdList);
            } 

            return allTemplates;
        }

        /// <summary>
        /// Sets the properties of the form.
        /// </summary>
        /// <param name="showOnlyFavorites">Whether the form should only show favorite items.</param>
        protected override void SetFormProperties(bool showOnlyFavorites)
        {
            base.SetFormProperties(showOnlyFavorites);
        }

        protected override void SetFormProperties(bool showOnlyFavorites, bool showProgress)
        {
            base.SetFormProperties(showOnlyFavorites, showProgress);
        }

        /// <summary>
        /// Register events.
        /// </summary>
        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            TemplateListView template = Form as TemplateListView;
            template.CreateNewDocument += new CreateDocEventHandler(CreateNewDocument);
            template.GridSelectionChanged += new EventHandler<DataRowEventArgs>(TemplateListViewController_GridSelectionChanged);
        }
        
        /// <summary>
        /// Enable and diable settings like New Document and set favorite when a record is selected
        /// </summary>
        /// <param name="sender">The related object.</param>
        /// <param name="e">The relevant event argument.</param>
        private void TemplateListViewController_GridSelectionChanged(object sender, DataRowEventArgs e)
        {
            TemplateListView view = Form as TemplateListView;
            CEntityList.ListRow templateRow = e.Row as CEntityList.ListRow;
            // New Document follows IsActive, while the favorite toggle follows CanUse, so a usable
            // but inactive template can still be toggled.
            view.EnableNewDocs = templateRow.IsActive;
            view.EnableToggleFavorite = templateRow.CanUse;
        }

        /// <summary>
        /// Refreshes the datasource with what is in the database.
        /// </summary>
        /// <param name="showProgress">Indicates whether the progress bar should be shown.</param>
        public override void RefreshDataSource(bool showProgress, DocTypeEnum templatesType)
        {
            //update curr docType
            currDocType = templatesType;
            
            //show progress
            Application.DoEvents();
            // Favorites are read off the UI thread; ThreadSafeRefreshDataSource is relied on to
            // marshal the rebind back to the form.
            var bg = new BackgroundWorker();
            bg.DoWork += (sender, e) =>
            {
                try
                {
                    CEntityList allTemplates = TemplateManager.Instance.GetFavoriteTemplatesFromSettings(UserID, templatesType);
                    // Any exception here is swallowed, so a failed refresh leaves the current list
                    // on screen without notice.
                    ThreadSafeRefreshDataSource(allTemplates);  
                }
                catch
                { }
            };
            bg.RunWorkerAsync();
        }

        /// <summary>
        /// Creates a new document using the selected template from data source.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments containing the id of the selected template.</param>
        private void CreateNewDocument(object sender, CreateDocumentEventArgs e)
        {
            // Favorite templates skip the connection check, so only non-favorites require the
            // client to be connected before a draft is created.
            if (!e.IsFavorite)
            {
                ConnectionHelper.EnsureClientConnected();
            }

            ABClient.CreateDraft(UserID, e.DocType, e.TemplateId, "");
        }

        /// <summary>
        /// Left empty on purpose, so the base close handling does not run for this list.
        /// </summary>
        protected override void Form_Closed(object sender, System.EventArgs e)
        {
            
        }

        /// <summary>
        /// Creates a new TemplateListView. Used to allow for implementing a test dataview.
        /// </summary>
        /// <returns>A new empty TemplateListView.</returns>
        protected override BaseListViewer CreateListView()
        {
            return new TemplateListView();
        }

        /// <summary>
        /// Recieves the updated template name.
        /// </summary>
        /// <param name="sender">The related object.</param>
        /// <param name="e">The relevant event argument.</param>
        protected override void Manager_Closed(object sender, DataSetEventArgs e)
        {
            // Assumes the closed dataset holds at least one template row; an empty Template table
            // throws here.
            CTemplateDataset dataSet = (CTemplateDataset)e.Data;
            UpdateSelectedRowName(dataSet.Template[0].Name, dataSet.Template[0].TemplateID);
        }

        /// <summary>
        /// Rebinds the list with the templates downloaded from the server.
        /// </summary>
        /// <param name="updatedValue">The updated template name.</param>
        /// <param name="entityID">The entity ID of the updated template.</param>
        public override void UpdateSelectedRowName(string updatedValue, long entityID)
        {
            (Form as TemplateListView).Bind(DownloadDataFromServer(false).List); 
            FilterView();
            
        }
        /// <summary>
        /// Only NewItem and Modified broadcasts carrying a template dataset change the list; other
        /// operations and datasets are ignored.
        /// </summary>
        protected override void ABClientAPI_ItemChange(object sender, DataSetEventArgs e)
        {
            try
            {
                if ((e.Operation == DataSetEventArgs.DataSetOperation.Created)
                    || (e.Operation == DataSetEventArgs.DataSetOperation.Modified))
                {
                    CTemplateDataset ds = e.Data as CTemplateDataset;
                    if (ds != null)
                    {
                        CEntityList.ListRow foundRow = EntityListDS.List.FindByEntityID(e.ItemID);

                        //If not in the list
                        if (foundRow == null)
                        {
                            // Negative IDs are not added to the list.
                            if (e.ItemID < 0)
                            {
                                return;
                            }
                            //add new row to the list
                            CEntityList.ListRow newRow = EntityListDS.List.NewListRow();
                            newRow.EntityID = e.ItemID;
                            newRow.IsActive = true;
                            // Without both a template row and a rights row the new row keeps only
                            // its ID, active and favorite flags.
                            newRow.IsFavorite = true; //if it is in the broadcast to me, it is in my views. not a group item (not folder) show it all in the list now
                            //if this was a broadcast, template can be shown in every folder with its actual rights
                            if (ds.Template.Count > 0 && ds.TemplateRights.Count > 0)
                            {
                                // CanEdit drives delete, edit and set-right together; there is no
                                // separate flag for each.
                                newRow.AccessRight = ds.TemplateRights[0].Right;
                                newRow.CanDelete = ds.Template[0].CanEdit;
                                newRow.CanEdit = ds.Template[0].CanEdit;
                                newRow.CanSetRight = ds.Template[0].CanEdit;
                                newRow.CanUse = ds.Template[0].CanUse;
                                newRow.Name = ds.Template[0].Name;
                                newRow.TStamp = ds.Template[0].TStamp;
                                newRow.EntitySubType = ds.Template[0].DocType;
                            }

                            EntityListDS.List.AddListRow(newRow);

                        }
                        else //update the row
                        {
                            // Compares the broadcast timestamp with the row's, but stores the
                            // dataset's own TStamp, so equal stamps mean the row is left
                            // unchanged.
                            int newTStamp = e.ItemTimeStamp;
                            int oldTStamp = foundRow.TStamp;
                            if (newTStamp != oldTStamp)
                            {
                                // Unlike the add branch, this does not check that the rights and
                                // template tables have rows.
                                foundRow.AccessRight = ds.TemplateRights[0].Right;
                                foundRow.CanDelete = ds.Template[0].CanEdit;
                                foundRow.CanEdit = ds.Template[0].CanEdit;
                                foundRow.CanSetRight = ds.Template[0].CanEdit;
                                foundRow.CanUse = ds.Template[0].CanUse;
                                foundRow.Name = ds.Template[0].Name;
                                foundRow.TStamp = ds.Template[0].TStamp;
                            }
                        }

                        // Rebinds for every handled template broadcast, even when nothing in the
                        // row changed.
                        BindData();
                    }
                }

            }
            catch (System.Exception exp)
            {
                Log.ClientLog.Error(exp.Message, exp);
            }
        }

        #endregion
    }
}
