/*
 * Shows a document's attachments as an icon list and turns menu, keyboard and drag-and-drop
 * actions into the attach, open, save, remove and permission operations of BaseAttachmentsView.
 * SetListItems rebuilds the list from Data.Attachments. It keeps rows that are not deleted and
 * that the current user may see, puts description-type rows first and orders the rest by attach
 * time, and gives each item an image at the same index. A drop can carry attachment rows from
 * another view, text drag data passed to OutlookHelper, or existing files. A right-button drag
 * waits for a second menu choice, with fields carrying the files across the two events. The
 * permission setters keep the menu items enabled in step, and progress events are marshalled onto
 * the control's thread.
 */
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Common.View;
using SelraNia.Client.Presenters.Controls;
using SelraNia.Client.UI;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Utils;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities.Attachments;
using Janus.Windows.Ribbon;
using SelraNia.Client.View.CommonControls;
using SelraNia.Client.View.Helpers;
using SelraNia.Client.View.Properties;

namespace SelraNia.Client.View.Controls
{
	public class AttachmentsView : BaseAttachmentsView, IEndEditable
	{
		/// <summary>
		/// Signature of the one-argument UpdateProgress, so the two-argument override can pass it
		/// to Invoke.
		/// </summary>
		public delegate void UpdateProgressDelegate( SelraNia.Common.SoapExtension.ProgressNotifierEventArgs progressArgs );

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Size _listImageSize = new Size( 16, 16 );
		
		/// <summary>
		/// Set in HandleDragEnter and read and cleared in AttachDraggedFiles, because the button
		/// state is only checked when the drag enters.
		/// </summary>
		protected bool _draggedWithRightMouseButton;
		/// <summary>
		/// Files held between a right-button drop and the user's choice in dragDropContextMenu;
		/// HandleDragDropClick takes them and sets this back to null.
		/// </summary>
		protected string[] _droppedFiles;
		/// <summary>
		/// When false, SetListItems leaves out rows of type -1, DOCUMENT_EMBEDDED and
		/// DOCUMENT_LINK.
		/// </summary>
		private bool _showDocumentAttachments = true;

		private System.ComponentModel.IContainer components;
		private Janus.Windows.Ribbon.RibbonContextMenu contextMenu;
		private Janus.Windows.Ribbon.DropDownCommand menuAttach;
		private Janus.Windows.Ribbon.DropDownCommand menuLink;
		private Janus.Windows.Ribbon.DropDownCommand menuDelete;
		private Janus.Windows.Ribbon.DropDownCommand menuOpen;
		private Janus.Windows.Ribbon.DropDownCommand menuSave;
		private System.Windows.Forms.ColumnHeader colIcon;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ImageList listImages;
		protected SelraNia.Client.View.CommonControls.AutoSizeListBox listView1;
		private Janus.Windows.Ribbon.RibbonContextMenu dragDropContextMenu;
		private Janus.Windows.Ribbon.DropDownCommand dragDropAttach;
		private Janus.Windows.Ribbon.DropDownCommand dragDropLink;
		private Janus.Windows.Ribbon.DropDownCommand manuAddDescription;
		private Janus.Windows.Ribbon.DropDownCommand menuDescriptionText;
		private Janus.Windows.Ribbon.DropDownCommand menuEdit;
		private Janus.Windows.Ribbon.DropDownCommand menuPermissions;

		/// <summary>
		/// Sorts the rows shown in the list. Rows of type -1, DOCUMENT_EMBEDDED or DOCUMENT_LINK
		/// come before all other rows. Two other rows that both have AttachedOn are ordered by it,
		/// oldest first. Every other pair compares equal. For example, a description row and files
		/// attached at 10:00 and 09:00 come out as description, 09:00, 10:00.
		/// </summary>
		private class AttachmentsRowComparer : IComparer<CDocDataSet.AttachmentsRow>
		{
			private static AttachmentsRowComparer _comparer;

			public int Compare( CDocDataSet.AttachmentsRow x, CDocDataSet.AttachmentsRow y )
			{
				bool isXDescription = ( x.AttachType == -1 || x.AttachType == (int) AttachmentTypeEnum.DOCUMENT_EMBEDDED ||
				                        x.AttachType == (int) AttachmentTypeEnum.DOCUMENT_LINK );
				bool isYDescription = ( y.AttachType == -1 || y.AttachType == (int) AttachmentTypeEnum.DOCUMENT_EMBEDDED ||
				                        y.AttachType == (int) AttachmentTypeEnum.DOCUMENT_LINK );
				if ( isXDescription && !isYDescription )
				{
					return -1;
				}
				else if ( !isXDescription && isYDescription )
				{
					return 1;
				}
				else if ( !isXDescription && !isYDescription && 
					!x.IsAttachedOnNull() && !y.IsAttachedOnNull() )
				{
					return x.AttachedOn.CompareTo( y.AttachedOn );
				}
				else
				{
					// Two description rows, or a row with no AttachedOn, give 0; List.Sort is not
					// stable, so the order among such rows is not kept.
					return 0;
				}
			}

			/// <summary>
			/// Created on first access and reused for every later sort.
			/// </summary>
			public static AttachmentsRowComparer Comparer
			{
				get
				{
					if ( _comparer == null )
					{
						_comparer = new AttachmentsRowComparer();
					}
					return _comparer;
				}
			}
		}

		/// <summary>
		/// A list item that keeps its source row, so SelectedAttachments can map the selection back
		/// to data rows.
		/// </summary>
		private class AttachmentListViewItem : ListViewItem
		{
			[DebuggerBrowsable( DebuggerBrowsableState.Never )]
			private CDocDataSet.AttachmentsRow _row;
			public CDocDataSet.AttachmentsRow AttachmentRow
			{
				[DebuggerNonUserCode]
				get
				{
					return _row;
				}
			}

			public AttachmentListViewItem( CDocDataSet.AttachmentsRow row ) : base()
			{
				_row = row;
				// Every type except URL is cut to its file-name part, so "C:\docs\plan.pdf" shows
				// as "plan.pdf".
				string displayName = row.Name;
				if ( row.AttachType != (int) AttachmentTypeEnum.URL )
				{
					displayName = System.IO.Path.GetFileName( displayName );
				}
				// For URL, LINK and DOCUMENT_LINK rows, a non-empty DisplayText replaces the name
				// worked out above.
				if ( row.AttachType == (int) AttachmentTypeEnum.URL||
					row.AttachType == (int) AttachmentTypeEnum.LINK ||
					row.AttachType == (int) AttachmentTypeEnum.DOCUMENT_LINK )
				{
                    if ( !row.IsDisplayTextNull() && !string.IsNullOrEmpty(row.DisplayText))
                    {
                        displayName = row.DisplayText;
                    }
				}

				// The item's own text stays empty and the name goes in as the first subitem, which
				// fills the second column (colName) after the icon column.
				SubItems.Add( displayName );

				// The tooltip is set only when AttachedBy is present and that principal is found
				// in the same data set's Users table; otherwise the item has no tooltip.
				if( row.IsAttachedByNull() ) return;
				CDocDataSet.UsersRow userRow = ( (CDocDataSet) row.Table.DataSet ).Users.FindByPrincipalID( row.AttachedBy );

				if( userRow != null )
				{
					ToolTipText = string.Format( "{0}\r\n{1}{2}{3}", row.AttachedOn, row.Name, Environment.NewLine, userRow.PrincipalName );
				}
			}
		}

		public Size ListImageSize
		{
			[DebuggerNonUserCode]
			get
			{
				return _listImageSize;
			}
			[DebuggerNonUserCode]
			set
			{
				_listImageSize = value;
			}
		}

		/// <summary>
		/// Each Can* override below stores the flag in the base and enables or disables the
		/// matching context-menu command, so the menu follows the permission.
		/// </summary>
		[Browsable( false )]
		public override bool CanAttach
		{
			[DebuggerNonUserCode]
			get
			{
				return base.CanAttach;
			}
			set
			{
				base.CanAttach = value;
				// One flag controls both the embed and the link commands.
				menuAttach.Enabled = menuLink.Enabled = value;
			}
		}

		[Browsable( false )]
		public override bool CanOpen
		{
			[DebuggerNonUserCode]
			get
			{
				return base.CanOpen;
			}
			set
			{
				base.CanOpen = value;
				menuOpen.Enabled = value;
			}
		}

		[Browsable( false )]
		public override bool CanRemove
		{
			[DebuggerNonUserCode]
			get
			{
				return base.CanRemove;
			}
			set
			{
				base.CanRemove = value;
				menuDelete.Enabled = value;
			}
		}

        [Browsable(false)]
        public override bool CanPermission
        {
            [DebuggerNonUserCode]
            get
            {
                return base.CanPermission;
            }
            set
            {
                base.CanPermission = value;
                menuPermissions.Enabled = value;
            }
        }

		[Browsable( false )]
		public override bool CanSave
		{
			[DebuggerNonUserCode]
			get
			{
				return base.CanSave;
			}
			set
			{
				base.CanSave = value;
				menuSave.Enabled = value;
			}
		}

		[Browsable( false )]
		public override bool CanEdit
		{
			[DebuggerNonUserCode]
			get
			{
				return base.CanEdit;
			}
			set
			{
				base.CanEdit = value;
				menuEdit.Enabled = value;
			}
		}

		[Browsable( false )]
		public override bool CanAddDescription
		{
			[DebuggerNonUserCode]
			get
			{
				return base.CanAddDescription;
			}
			set
			{
				base.CanAddDescription = value;
				manuAddDescription.Enabled = value;
			}
		}


		[Browsable(false)]
		public override bool CanAddDisplayText
		{
			[DebuggerNonUserCode]
			get
			{
				return base.CanAddDisplayText;
			}
			set
			{
				base.CanAddDisplayText = value;
				menuDescriptionText.Enabled = value;
			}
		}


		/// <summary>
		/// Counts the listed items, not the data rows; deleted, hidden and filtered-out rows and
		/// rows that failed to load are not counted.
		/// </summary>
		[Browsable( false )]
		public int AttachmentsCount
		{
			get
			{
				return listView1.Items.Count;
			}
		}

		[Browsable( true )]
		[DefaultValue( true )]
		[Localizable( false )]
		[Description( "Specifies if the control will show attachments raled to Document" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public bool ShowDocumentAttachments
		{
			get
			{
				return _showDocumentAttachments;
			}
			set
			{
				_showDocumentAttachments = value;
			}
		}

		public AttachmentsView()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Works out a whole percentage, for example 512 of 2048 bytes processed gives 25. It is
        /// sent to the progress dialog only while that dialog exists and is not disposed.
        /// </summary>
        public void UpdateProgress(SelraNia.Common.SoapExtension.ProgressNotifierEventArgs progressArgs)
        {
            int progress = (int)((double)progressArgs.ProcessedSize / (double)progressArgs.TotalSize * 100);

            if (_progressDialog != null && !_progressDialog.IsDisposed )
            {
                _progressDialog.SetProgress( progress );
            }
        }


        /// <summary>
        /// Control.Invoke runs the one-argument overload on the thread that owns the control and
        /// waits for it to finish. Any exception, including one from the control being disposed
        /// after the check, is logged and not passed on.
        /// </summary>
        public override void UpdateProgress( object sender, SelraNia.Common.SoapExtension.ProgressNotifierEventArgs progressArgs )
		{
            try
            {
				if( !this.IsDisposed )
                {
                    this.Invoke(new UpdateProgressDelegate(UpdateProgress), new object[] { progressArgs });
                }
            }
            catch (Exception e)
            {
                Log.ClientLog.Error("Error occured on 'UpdateProgress'", e);
			}
		}
        
        /// <summary>
        /// Handlers are attached straight to the list's SelectedIndexChanged, so they receive
        /// listView1 as sender.
        /// </summary>
        public override event EventHandler SelectionChanged
		{
			add
			{
				listView1.SelectedIndexChanged += value;
			}
			remove
			{
				listView1.SelectedIndexChanged -= value;
			}
		}

		/// <summary>
		/// Builds a new list on every call, in SelectedItems order. The cast in the loop holds
		/// because SetListItems adds only AttachmentListViewItem objects.
		/// </summary>
		public override List<CDocDataSet.AttachmentsRow> SelectedAttachments
		{
			get
			{
				List<CDocDataSet.AttachmentsRow> list = new List<CDocDataSet.AttachmentsRow>();
				foreach( AttachmentListViewItem item in listView1.SelectedItems )
				{
					list.Add( item.AttachmentRow );
				}

				return list;
			}
		}

		/// <summary>
		/// Rebuilds the list first so that ToggleCommands works from the new items and selection.
		/// </summary>
		public override void RefreshData()
		{
			SetListItems();
			Presenter.ToggleCommands();
		}

		#region Private Methods

		#region Event Handlers

		#region Add-Save-Delete-Open-Links

		/// <summary>
		/// Each command handler below passes any exception to UIExceptionHandler, so a failure
		/// shows to the user instead of escaping into the menu's click dispatch.
		/// </summary>
		private void Command_Attach( object sender, CommandEventArgs e )
		{
			try
			{
				AddAttachments( AttachmentTypeEnum.EMBEDDED );
			}
			catch( Exception exc )
			{
				UIExceptionHandler.HandleException( exc );
			}
		}

		private void Command_Link( object sender, CommandEventArgs e )
		{
			try
			{
				AddAttachments( AttachmentTypeEnum.LINK );
			}
			catch( Exception exc )
			{
				UIExceptionHandler.HandleException( exc );
			}
		}

        /// <summary>
        /// Save, Open and Edit all go through DownloadSelectedAttachment: Save passes Save, Edit
        /// passes SaveAndOpen, and Open passes no method.
        /// </summary>
        private void Command_Save(object sender, CommandEventArgs e)
        {
            try
            {
                DownloadSelectedAttachment(AttachmentDownloadMethod.Save);
            }
            catch (Exception exc)
            {
                UIExceptionHandler.HandleException(exc);
            }
        }

        private void Command_Permissions(object sender, CommandEventArgs e)
        {
            try
            {
                this.OnEditPermissions();
            }
            catch (Exception exc)
            {
				UIExceptionHandler.HandleException(exc);
            }
        }

		private void Command_Remove( object sender, CommandEventArgs e )
		{
			try
			{
				OnRemove();
			}
			catch( Exception exc )
			{
				UIExceptionHandler.HandleException( exc );
			}
		}

		private void Command_Open( object sender, CommandEventArgs e )
		{
			try
			{
				DownloadSelectedAttachment();
			}
			catch( Exception exc )
			{
				UIExceptionHandler.HandleException( exc );
			}
		}

		private void Command_Edit( object sender, CommandEventArgs e )
		{
			try
			{
				DownloadSelectedAttachment(AttachmentDownloadMethod.SaveAndOpen);
			}
			catch( Exception exc )
			{
				UIExceptionHandler.HandleException( exc );
			}
		}

		#endregion

		#region Descriptions

		private void Command_AddDescription( object sender, CommandEventArgs e )
		{
			try
			{
				OnAddDescription();
			}
			catch( Exception exc )
			{
				UIExceptionHandler.HandleException( exc );
			}
		}

		#endregion Descriptions

        private void Command_AddDisplayText(object sender, CommandEventArgs e)
        {
            try
            {
                OnAddDisplayText();
            }
            catch (Exception exc)
            {
                UIExceptionHandler.HandleException(exc, "Failed to update attachment display text.");
            }
        }

        #region ListView Interaction

        private void Command_MouseDoubleClick( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			try
			{
				DownloadSelectedAttachment();
			}
			catch( Exception exc )
			{
				UIExceptionHandler.HandleException( exc );
			}
		}




		#endregion
		


		#endregion

        #region Custom Event Handlers

        #region Drag And Drop Stuff

        private void listView1_DragEnter( object sender, DragEventArgs e )
        {
            try
            {
                HandleDragEnter( e );
            }
            catch (Exception exc)
            {
                UIExceptionHandler.HandleException(exc);
            }
        }

        private void listView1_DragDrop( object sender, DragEventArgs e )
        {
            try
            {
                HandleDragDrop( e );
            }
            catch (Exception exc)
            {
                UIExceptionHandler.HandleException(exc);
            }
        }

        #endregion

        #region Hot Keys

        private void listView1_KeyDown( object sender, KeyEventArgs e )
        {
            try
            {
                HandleKeyDown( e );
            }
            catch (Exception exc)
            {
                UIExceptionHandler.HandleException(exc);
            }
        }

        #endregion

        #region Drag Drop Menu

        private void dragDropAttach_Click( object sender, CommandEventArgs e )
        {
            try
            {
                HandleDragDropClick( AttachmentTypeEnum.EMBEDDED );
            }
            catch (Exception exc)
            {
                UIExceptionHandler.HandleException(exc);
            }
        }

        private void dragDropLink_Click( object sender, CommandEventArgs e )
        {
            try
            {
                HandleDragDropClick( AttachmentTypeEnum.LINK );
            }
            catch (Exception exc)
            {
                UIExceptionHandler.HandleException(exc);
            }
        }

        #endregion Drag Drop Menu

        #region Context Menu

        private void listView1_MouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
        {
            try
            {
                // The containing form gets focus before the menu is shown; the menu only opens for
                // the right button.
                if( e.Button == MouseButtons.Right )
                {
                    this.FindForm().Focus();
                    contextMenu.Show();
                }
            }
            catch (Exception exc)
            {
                UIExceptionHandler.HandleException(exc);
            }
        }

        #endregion Context Menu

        #endregion Custom Event Handlers

		#region Utilities

        /// <summary>
        /// Replaces the context menu with attach, delete and open only. The other commands stay
        /// alive, and their Can* setters still change them, but the menu no longer shows them.
        /// </summary>
        protected void SetReducedContextMenu()
        {
            contextMenu.Commands.Clear();
            contextMenu.Commands.AddRange(new CommandBase[] { menuAttach, menuDelete, menuOpen });
        }

        /// <summary>
        /// Grants access when the user holds the given document right and the attachment is either
        /// unrestricted for that right or lists the user. The attachment is unrestricted when it
        /// has no AttachmentPermissions row of this type. For example, user 7 has VIEWER and
        /// attachment 42 has VIEWER rows for principals 3 and 7, so the result is true; with a row
        /// for 3 only, it is false.
        /// </summary>
        private bool IsAttachmentPermissionByType( DocRightsEnum permissionType, CDocDataSet.AttachmentsRow attachmentRow )
        {
            CDocDataSet.RightsRow[] rights = this.Data.Rights.GetRowsByRight(permissionType);
            bool isParticipant = false;
            bool isLimited = false;
            bool isAllowed = false;

            foreach (CDocDataSet.RightsRow rightRow in rights)
            {
                if (rightRow.PrincipalID == this.UserID)
                {
                    isParticipant = true;

                    foreach (CDocDataSet.AttachmentPermissionsRow attPermissionRow in Data.AttachmentPermissions)
                    {
                        if (attPermissionRow.AttachID == attachmentRow.AttachID && 
                            attPermissionRow.PermissionType == (int)permissionType)
                        {
                            isLimited = true;

                            if (attPermissionRow.PrincipalID == this.UserID)
                            {
                                isAllowed = true;
                            }
                        }
                    }

                    // Only the first rights row for this user is checked; one match is enough to
                    // settle the participant, limited and allowed flags.
                    break;
                }
            }

            if (isParticipant)
            {
                if (!isLimited || isLimited & isAllowed) 
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsAttachmentPermission(CDocDataSet.AttachmentsRow attachmentRow)
        {
            // The document creator always sees every attachment. Anyone else needs the administrator,
            // recipient or viewer access to this attachment by the per-attachment rules.
            if (Data.PrimaryDoc.CreatedBy == UserID || // Owner
                IsAttachmentPermissionByType(DocRightsEnum.ADMINISTRATOR, attachmentRow) ||
                IsAttachmentPermissionByType(DocRightsEnum.RECIPIENT, attachmentRow) ||
                IsAttachmentPermissionByType(DocRightsEnum.VIEWER, attachmentRow))
            {
                return true;
            }

            return false;
        }

		/// <summary>
		/// Clears items and images together so that image indexes start again at 0 and the running
		/// index matches each image's position.
		/// </summary>
		protected virtual void SetListItems()
		{
			listView1.Items.Clear();
			listImages.Images.Clear();
            int index = 0;

            // The size is set after clearing and before any image is added, because every image in
            // the list must have this size.
            listImages.ImageSize = ListImageSize;
			
            List<CDocDataSet.AttachmentsRow> attachments = new List<CDocDataSet.AttachmentsRow>();
            foreach (CDocDataSet.AttachmentsRow attachmentRow in Data.Attachments)
            {
                // Deleted rows are skipped before their fields are read, since reading fields of a
                // deleted DataRow throws.
                if (attachmentRow.RowState != DataRowState.Deleted && IsAttachmentPermission(attachmentRow))
                {
                    attachments.Add(attachmentRow);
                }
            }
            attachments.Sort(AttachmentsRowComparer.Comparer);
			foreach( CDocDataSet.AttachmentsRow row in attachments)
			{
				try
				{
					// This filter runs after sorting. A skipped row never reaches the image step,
					// so it takes no index.
					if( ! _showDocumentAttachments )
					{
						if( row.AttachType == -1 || row.AttachType == (int) AttachmentTypeEnum.DOCUMENT_EMBEDDED || 
							row.AttachType == (int) AttachmentTypeEnum.DOCUMENT_LINK )
						{
							continue;
						}
					}

					AttachmentListViewItem lvitem = new AttachmentListViewItem( row );
					bool isLink = row.AttachType == (int)AttachmentTypeEnum.LINK ||
					              row.AttachType == (int) AttachmentTypeEnum.DOCUMENT_LINK;
					bool isUrl = row.AttachType == (int)AttachmentTypeEnum.URL;
                    bool isDescription = row.AttachType == -1 || row.AttachType == (int)AttachmentTypeEnum.DOCUMENT_EMBEDDED ||
                                         row.AttachType == (int) AttachmentTypeEnum.DOCUMENT_LINK;
					Icon icon = null;

                    // URLs use a fixed icon. Other types get the shell icon for the name; if that
                    // fails, links fall back to the URL icon at list size and embedded files keep
                    // a null icon.
                    if (isUrl)
                    {
                        icon = ImageAssociation.GetUrlIcon();
                    }
					else
					{
						try
						{
							LoggingTimer timer = new LoggingTimer();
							icon = ImageAssociation.ExtractAssociatedIcon( lvitem.AttachmentRow.Name, _listImageSize, isLink );
							Log.ClientLog.Debug( timer.End( "======= AttachmentsView.SetListItems()==== getting icon for file finished" ) );
						}
						catch( Exception )
						{
							if( isLink )
							{
								icon = ImageAssociation.GetUrlIconBySize( _listImageSize );
							}
						}
					}

                    // Description-type rows are shown in bold as well as being sorted to the top.
                    if (isDescription)
                    {
                        lvitem.Font = new Font( lvitem.Font, FontStyle.Bold );
                    }
                    // An image is added for every listed item, a blank one standing in for a null
                    // icon, so the running index stays equal to the image's position in listImages.
                    if( icon != null )
                    {
                        listImages.Images.Add( icon );
                    }
                    else
                    {
                        listImages.Images.Add( new Bitmap( _listImageSize.Width, _listImageSize.Height ) );
                    }
					lvitem.ImageIndex = index++;
                    listView1.Items.Add(lvitem);
				}
				catch( Exception ex )
				{
                    // A failure on one row is logged and the loop goes on, so one bad row does not
                    // empty the list.
                    Log.ClientLog.Error("Failed add attchment: " + row.AttachID + " to a list", ex);
				}
			}

			// Raised after every rebuild, even when the count is the same as before.
			OnAttachmentsCountChanged();
		}

		/// <summary>
		/// Tests a bit mask. In DragEventArgs.KeyState, 2 is the right mouse button and 8 is the
		/// Ctrl key, so a KeyState of 10 tested against 8 gives true.
		/// </summary>
		protected virtual bool IsKeyPressed( int keyState, int key )
		{
			return ( keyState & key ) == key;
		}

		protected virtual void SelectAll()
		{
			foreach( ListViewItem item in listView1.Items )
			{
				item.Selected = true;
			}
		}

		/// <summary>
		/// Picks the drop effect in this order: permission gate, source must allow Copy, non-empty
		/// text data, a non-empty attachment-row list, then file paths. Text and rows always get
		/// Copy. Files get Link for a Ctrl or right-button drag and Copy otherwise.
		/// </summary>
		protected virtual void HandleDragEnter( DragEventArgs e )
		{
			if( ! CanAttach || ! CanAddAttachments )
			{
				e.Effect = DragDropEffects.None;
				return;
			}

			// If the source does not offer Copy, the method returns without touching Effect.
			if( ( e.AllowedEffect & DragDropEffects.Copy ) == 0 )
			{
				return;
			}


			try
			{
				string dragData = (string) e.Data.GetData( DataFormats.StringFormat );
				if( ! String.IsNullOrEmpty( dragData ) )
				{
					e.Effect = DragDropEffects.Copy;
					return;
				}
			}
			catch( InvalidCastException )
			{
				//gets thrown if the dragged element is not a message we handle
			}

			string[] files;
			try
			{
				List<CDocDataSet.AttachmentsRow> draggedAttachments = e.Data.GetData( typeof( List<CDocDataSet.AttachmentsRow>) ) as List<CDocDataSet.AttachmentsRow>;
				if( draggedAttachments != null && draggedAttachments.Count > 0 )
				{
                    e.Effect = DragDropEffects.Copy;
					return; 
				}
            }
			catch( InvalidCastException )
			{
				//gets thrown if the dragged element is not a file we handle
			}
			files = (string[]) e.Data.GetData( DataFormats.FileDrop );

			if( files == null || files.Length == 0 )
			{
				return;
			}

			// One path that is not an existing file, a folder for example, since File.Exists is
			// false for directories, stops the whole drop from being accepted.
			foreach( string file in files )
			{
				if( ! File.Exists( file ) )
				{
					return;
				}
			}

			// Stored because the drop handler decides on the follow-up menu from this flag, not
			// from the key state at drop time.
			_draggedWithRightMouseButton = IsKeyPressed( e.KeyState, 2 );

			if( IsKeyPressed( e.KeyState, 8 ) || _draggedWithRightMouseButton )
			{
				e.Effect = DragDropEffects.Link;
			}
			else
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// Tries the formats in this order: attachment rows, then text, then files; the first that
		/// has data is handled. If none match, the user gets the not-valid message. Any other
		/// exception is logged and its message shown.
		/// </summary>
		protected virtual void HandleDragDrop( DragEventArgs e )
		{
			try
			{
				if( !CanAttach || !CanAddAttachments )
				{
					return;
				}

				if (e.Data == null)
				{
					return;
				}

				// if the user dragged and dropped another attachment, attach this attachment to the document, too
				try
				{
                    List<CDocDataSet.AttachmentsRow> draggedAttachments = e.Data.GetData(typeof(List<CDocDataSet.AttachmentsRow>)) as List<CDocDataSet.AttachmentsRow>;
					
					if ( draggedAttachments != null && draggedAttachments.Count > 0 )
					{
                        AttachDraggedAttachments(draggedAttachments);
						return;
					}
				}
				catch (InvalidCastException)
				{
					//we don't handle this data
				}

				// if the user dragged outlook messages into the attachments panel, try to 
				// add them as attachments
				try
				{
					string data = (string)e.Data.GetData(DataFormats.StringFormat);
					if ( data != null && data.Trim() != string.Empty )
					{
						AttachDraggedOutlookMessages(data);
						return;
					}
				}
				catch (InvalidCastException)
				{
					//we don't handle this data
				}

				// if the user dragged files into the attachments panel, try to 
                // add them as attachments
				try
				{
					string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
					if (files != null && files.Length > 0)
					{
						AttachDraggedFiles(e, files);
						return;
					}
				}
				catch (InvalidCastException)
				{
					//we don't handle this data
				}

				LocalizedMessageBox.Show(Properties.Resources.AttachmentNotValid);

			}
			catch (Exception exc)
			{
				Log.ClientLog.Error("Error on drag-drop into the attachments panel.", exc);
				LocalizedMessageBox.Show(exc.Message, "", MessageBoxExButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// A right-button drag defers the choice: the files are stored, the flag is reset so the
		/// next drop starts clean, and the drop menu is shown. A Ctrl drop links the files; a plain
		/// drop embeds them.
		/// </summary>
		private void AttachDraggedFiles(DragEventArgs e, string[] files)
		{
			if (_draggedWithRightMouseButton)
			{
				_draggedWithRightMouseButton = false;
				_droppedFiles = files;
				this.FindForm().Focus();
				
				dragDropContextMenu.Show();
			}
			else if (IsKeyPressed(e.KeyState, 8))
			{
				OnAttach(AttachmentTypeEnum.LINK, files, null);
			}
			else
			{
				OnAttach(AttachmentTypeEnum.EMBEDDED, files, null);
			}
		}

		/// <summary>
		/// OutlookHelper turns the text drag data into file paths, and these are always embedded.
		/// </summary>
		private void AttachDraggedOutlookMessages(string data)
		{
			List<string> msgFiles = OutlookHelper.GetDraggedAndDroppedMessages(data);
			OnAttach(AttachmentTypeEnum.EMBEDDED, msgFiles.ToArray(), null);
		}

		/// <summary>
		/// Re-attaches rows dragged from an attachment list. Rows with Locale context are skipped,
		/// and so are rows whose AttachID already has a current row in this document, so dropping a
		/// view's items on itself adds nothing.
		/// </summary>
		private void AttachDraggedAttachments(List<CDocDataSet.AttachmentsRow> draggedAttachments)
		{
			CDocAttachmentAppender attachmentAppender = new CDocAttachmentAppender(Data, UserID);

			foreach (CDocDataSet.AttachmentsRow attachmentRow in draggedAttachments)
			{
                if (attachmentRow.Context != AttachmentContextEnum.Locale)
                {
                    // With AttachID 42 the filter is "AttachID=42". DataTable.Select with only a
                    // filter returns current rows, so a deleted row with that ID does not block
                    // the attach.
                    string select = string.Format("AttachID={0}", attachmentRow.AttachID);
                    DataRow[] dRows = Data.Attachments.Select(select);
                    if (dRows == null || dRows.Length == 0)
                    {
                        OnAttachRow(attachmentRow);
                    }
                }
			}
		}

		/// <summary>
		/// Delete and Enter are checked against CanRemove and CanOpen. Ctrl+V, Ctrl+A and Insert
		/// have no Can* check in this method. Ctrl+Insert links and a plain Insert embeds.
		/// </summary>
		protected virtual void HandleKeyDown( KeyEventArgs e )
		{
			if( e.KeyCode == Keys.Delete )
			{
				if( CanRemove )
				{
					OnRemove();
				}
			}
			else if( e.KeyCode == Keys.Return )
			{
				if( CanOpen )
				{
					DownloadSelectedAttachment();
				}
			}
			else if( e.KeyCode == Keys.V && e.Control )
			{
				Paste();
			}
			else if( e.KeyCode == Keys.A && e.Control )
			{
				SelectAll();
			}
			else if( e.KeyCode == Keys.Insert )
			{
				if( e.Control )
				{
					AddAttachments( AttachmentTypeEnum.LINK );
				}
				else
				{
					AddAttachments( AttachmentTypeEnum.EMBEDDED );
				}
			}
		}

		/// <summary>
		/// Takes the stored files and clears the field before attaching, so a later click cannot
		/// attach the same drop twice.
		/// </summary>
		protected virtual void HandleDragDropClick( AttachmentTypeEnum attachmentTypeEnum )
		{
			string[] files = _droppedFiles;
			_droppedFiles = null;
			OnAttach( attachmentTypeEnum, files, null );
		}

        /// <summary>
        /// Does nothing when neither opening nor saving is allowed; this check applies to Open,
        /// Save, Edit, double-click and Enter alike.
        /// </summary>
        protected override void DownloadSelectedAttachment(AttachmentDownloadMethod? method)
        {
            if( ! CanOpen && ! CanSave )
            {
                return;
            }
            base.DownloadSelectedAttachment(method);
        }

		#endregion

		#endregion

		#region Public

		#region SubscriptionPropertiesPanel Events

		public event EventHandler AttachmentsCountChanged;

		/// <summary>
		/// Called at the end of every SetListItems, so listeners can read AttachmentsCount after
		/// each rebuild.
		/// </summary>
		protected virtual void OnAttachmentsCountChanged()
		{
			if( AttachmentsCountChanged != null )
			{
				AttachmentsCountChanged( this, EventArgs.Empty );
			}
		}

		#endregion

		#region Data Binding

		/// <summary>
		/// Both data-binding overrides only pass the call to the base.
		/// </summary>
		public override void DataBind( long userID, CDocDataSet data, CTemplateDataset template )
		{
			base.DataBind( userID, data, template );
		}


        public override void UndoDataBind()
		{
			base.UndoDataBind();
		}


		#endregion Data Binding

		#region SOAP Extension Handling

		/// <summary>
		/// After the base changes mode, ToggleCommands brings the menu commands into line with the
		/// new mode.
		/// </summary>
		public override void ToOfflineMode()
		{
			base.ToOfflineMode();
			Presenter.ToggleCommands();
		}

		public override void DisableOfflineMode()
		{
			base.DisableOfflineMode();
			Presenter.ToggleCommands();
		}

		

		/// <summary>
		/// Starts a Copy drag whose data is a new list of the selected rows, the type
		/// HandleDragEnter and HandleDragDrop look for, so items can be dragged into another
		/// attachments view. An empty selection gives an empty list, which those handlers do not
		/// accept as rows.
		/// </summary>
		private void listView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (listView1.SelectedItems != null)
            {
                List<SelraNia.Common.ClientDataSets.CDocDataSet.AttachmentsRow> data =
                    new List<SelraNia.Common.ClientDataSets.CDocDataSet.AttachmentsRow>();

                data.AddRange(SelectedAttachments);
                DoDragDrop(data, DragDropEffects.Copy);
            }
        }


		#endregion SOAP Extension Handling


		#region IEndEditable Implementation
		/// <summary>
		/// Both the mode and the cancel flag are ignored; every EndEdit calls
		/// UpdateAttachmentsData.
		/// </summary>
		void IEndEditable.EndEdit(EndEditMode mode, bool cancelable)
		{
			UpdateAttachmentsData();
		}

        #region IResolveable Members

        /// <summary>
        /// Body is empty; calling it has no effect.
        /// </summary>
        public void Resolve()
        {
           
        }

        #endregion


        #endregion IEndEditable

		#endregion

		#region Designer Code

		/// <summary>
		/// components owns both context menus and the image list, since they were created with it,
		/// so disposing it frees them as well.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the menus and the list and connects their events to the handlers above.
		/// menuDelete, menuOpen and menuSave start disabled until their Can* setters run. AllowDrop
		/// on listView1 is needed for the drag events to fire. Both image lists point at
		/// listImages, so the index set in SetListItems works in every view mode.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttachmentsView));
			this.contextMenu = new Janus.Windows.Ribbon.RibbonContextMenu(this.components);
			this.menuAttach = new Janus.Windows.Ribbon.DropDownCommand();
			this.menuLink = new Janus.Windows.Ribbon.DropDownCommand();
			this.manuAddDescription = new Janus.Windows.Ribbon.DropDownCommand();
			this.menuDescriptionText = new Janus.Windows.Ribbon.DropDownCommand();
			this.menuDelete = new Janus.Windows.Ribbon.DropDownCommand();
			this.menuOpen = new Janus.Windows.Ribbon.DropDownCommand();
			this.menuEdit = new Janus.Windows.Ribbon.DropDownCommand();
			this.menuSave = new Janus.Windows.Ribbon.DropDownCommand();
			this.menuPermissions = new Janus.Windows.Ribbon.DropDownCommand();
			this.listView1 = new SelraNia.Client.View.CommonControls.AutoSizeListBox();
			this.colIcon = new System.Windows.Forms.ColumnHeader();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.listImages = new System.Windows.Forms.ImageList(this.components);
			this.dragDropContextMenu = new Janus.Windows.Ribbon.RibbonContextMenu(this.components);
			this.dragDropAttach = new Janus.Windows.Ribbon.DropDownCommand();
			this.dragDropLink = new Janus.Windows.Ribbon.DropDownCommand();
			this.SuspendLayout();
			// 
			// contextMenu
			// 
			this.contextMenu.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.menuAttach,
            this.menuLink,
            this.manuAddDescription,
            this.menuDescriptionText,
            this.menuDelete,
            this.menuOpen,
            this.menuEdit,
            this.menuSave,
            this.menuPermissions});
			this.contextMenu.Name = "contextMenu";
			// 
			// menuAttach
			// 
			resources.ApplyResources(this.menuAttach, "menuAttach");
			this.menuAttach.Key = "menuAttach";
			this.menuAttach.Name = "menuAttach";
			this.menuAttach.SuperTipSettings.FooterText = null;
			this.menuAttach.SuperTipSettings.HeaderText = null;
			this.menuAttach.SuperTipSettings.ImageListProvider = this.menuAttach;
			this.menuAttach.SuperTipSettings.Text = null;
			this.menuAttach.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_Attach);
			// 
			// menuLink
			// 
			resources.ApplyResources(this.menuLink, "menuLink");
			this.menuLink.Key = "menuLink";
			this.menuLink.Name = "menuLink";
			this.menuLink.SuperTipSettings.FooterText = null;
			this.menuLink.SuperTipSettings.HeaderText = null;
			this.menuLink.SuperTipSettings.ImageListProvider = this.menuLink;
			this.menuLink.SuperTipSettings.Text = null;
			this.menuLink.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_Link);
			// 
			// manuAddDescription
			// 
			resources.ApplyResources(this.manuAddDescription, "manuAddDescription");
			this.manuAddDescription.Key = "manuAddDescription";
			this.manuAddDescription.Name = "manuAddDescription";
			this.manuAddDescription.SuperTipSettings.FooterText = null;
			this.manuAddDescription.SuperTipSettings.HeaderText = null;
			this.manuAddDescription.SuperTipSettings.ImageListProvider = this.manuAddDescription;
			this.manuAddDescription.SuperTipSettings.Text = null;
			this.manuAddDescription.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_AddDescription);
			// 
			// menuDescriptionText
			// 
			resources.ApplyResources(this.menuDescriptionText, "menuDescriptionText");
			this.menuDescriptionText.Key = "dropDownCommand1";
			this.menuDescriptionText.Name = "menuDescriptionText";
			this.menuDescriptionText.SuperTipSettings.FooterText = null;
			this.menuDescriptionText.SuperTipSettings.HeaderText = null;
			this.menuDescriptionText.SuperTipSettings.ImageListProvider = this.menuDescriptionText;
			this.menuDescriptionText.SuperTipSettings.Text = null;
			this.menuDescriptionText.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_AddDisplayText);
			// 
			// menuDelete
			// 
			this.menuDelete.Enabled = false;
			resources.ApplyResources(this.menuDelete, "menuDelete");
			this.menuDelete.Key = "menuDelete";
			this.menuDelete.Name = "menuDelete";
			this.menuDelete.SuperTipSettings.FooterText = null;
			this.menuDelete.SuperTipSettings.HeaderText = null;
			this.menuDelete.SuperTipSettings.ImageListProvider = this.menuDelete;
			this.menuDelete.SuperTipSettings.Text = null;
			this.menuDelete.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_Remove);
			// 
			// menuOpen
			// 
			this.menuOpen.Enabled = false;
			resources.ApplyResources(this.menuOpen, "menuOpen");
			this.menuOpen.Key = "menuOpen";
			this.menuOpen.Name = "menuOpen";
			this.menuOpen.SuperTipSettings.FooterText = null;
			this.menuOpen.SuperTipSettings.HeaderText = null;
			this.menuOpen.SuperTipSettings.ImageListProvider = this.menuOpen;
			this.menuOpen.SuperTipSettings.Text = null;
			this.menuOpen.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_Open);
			// 
			// menuEdit
			// 
			resources.ApplyResources(this.menuEdit, "menuEdit");
			this.menuEdit.Key = "menuEdit";
			this.menuEdit.Name = "menuEdit";
			this.menuEdit.SuperTipSettings.FooterText = null;
			this.menuEdit.SuperTipSettings.HeaderText = null;
			this.menuEdit.SuperTipSettings.ImageListProvider = this.menuEdit;
			this.menuEdit.SuperTipSettings.Text = null;
			this.menuEdit.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_Edit);
			// 
			// menuSave
			// 
			this.menuSave.Enabled = false;
			resources.ApplyResources(this.menuSave, "menuSave");
			this.menuSave.Key = "menuSave";
			this.menuSave.Name = "menuSave";
			this.menuSave.SuperTipSettings.FooterText = null;
			this.menuSave.SuperTipSettings.HeaderText = null;
			this.menuSave.SuperTipSettings.ImageListProvider = this.menuSave;
			this.menuSave.SuperTipSettings.Text = null;
			this.menuSave.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_Save);
			// 
			// menuPermissions
			// 
			resources.ApplyResources(this.menuPermissions, "menuPermissions");
			this.menuPermissions.Key = "menuPermissions";
			this.menuPermissions.Name = "menuPermissions";
			this.menuPermissions.SuperTipSettings.ImageListProvider = this.menuPermissions;
			this.menuPermissions.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_Permissions);
			// 
			// listView1
			// 
			this.listView1.AllowDrop = true;
			this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colIcon,
            this.colName});
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView1.LargeImageList = this.listImages;
			this.listView1.Name = "listView1";
			this.listView1.ShowItemToolTips = true;
			this.listView1.SmallImageList = this.listImages;
			this.listView1.TileSize = new System.Drawing.Size(184, 20);
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Command_MouseDoubleClick);
			this.listView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseUp);
			this.listView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView1_DragDrop);
			this.listView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView1_DragEnter);
			this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
			this.listView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView1_ItemDrag);
			// 
			// colIcon
			// 
			resources.ApplyResources(this.colIcon, "colIcon");
			// 
			// colName
			// 
			resources.ApplyResources(this.colName, "colName");
			// 
			// listImages
			// 
			this.listImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.listImages, "listImages");
			this.listImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// dragDropContextMenu
			// 
			this.dragDropContextMenu.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.dragDropAttach,
            this.dragDropLink});
			this.dragDropContextMenu.Name = "dragDropContextMenu";
			// 
			// dragDropAttach
			// 
			resources.ApplyResources(this.dragDropAttach, "dragDropAttach");
			this.dragDropAttach.Key = "dragDropAttach";
			this.dragDropAttach.Name = "dragDropAttach";
			this.dragDropAttach.SuperTipSettings.FooterText = null;
			this.dragDropAttach.SuperTipSettings.HeaderText = null;
			this.dragDropAttach.SuperTipSettings.ImageListProvider = this.dragDropAttach;
			this.dragDropAttach.SuperTipSettings.Text = null;
			this.dragDropAttach.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.dragDropAttach_Click);
			// 
			// dragDropLink
			// 
			resources.ApplyResources(this.dragDropLink, "dragDropLink");
			this.dragDropLink.Key = "dragDropLink";
			this.dragDropLink.Name = "dragDropLink";
			this.dragDropLink.SuperTipSettings.FooterText = null;
			this.dragDropLink.SuperTipSettings.HeaderText = null;
			this.dragDropLink.SuperTipSettings.ImageListProvider = this.dragDropLink;
			this.dragDropLink.SuperTipSettings.Text = null;
			this.dragDropLink.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.dragDropLink_Click);
			// 
			// AttachmentsView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.listView1);
			this.Name = "AttachmentsView";

			this.ResumeLayout(false);

		}
		#endregion
	}
}
