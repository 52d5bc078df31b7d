/*
 * Base for mail-style publishes that adds helpers for remapping parent references and for choosing
 * items the current user may publish. FixDocParentIDs rewrites each live DocParents row through an
 * old-to-new id map and removes rows whose parent is not in the map. IsDocForAMDPublish accepts
 * non-meeting items whose primary doc came from the current user.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SelraNia.Client.API;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Client.Logic;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;
using SelraNia.Common.Validation;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Logic.Helpers;
using SelraNia.Shared.Resources;

namespace SelraNia.Document.Logic.Publish {
	public abstract class BaseActionMailPublish : BasePublish {

		public BaseActionMailPublish( DocumentLogic documentLogic ) : base( documentLogic ) {
		}

		protected void FixDocParentIDs( CDocDataSet doc, Dictionary<long, long> idMapping ) {
			// Rows.Count is read on each pass because removed rows shrink the collection while the
			// loop runs.
			for ( int i = 0; i < doc.DocParents.Rows.Count; i++ ) {
				if ( doc.DocParents.Rows[i].RowState == DataRowState.Deleted ) {
					continue;
				}

				CDocDataSet.DocParentsRow parentItem = ( CDocDataSet.DocParentsRow )doc.DocParents.Rows[i];

				// With the map {-5 → 120}, a row with ParentID -5 becomes 120, while a row with
				// ParentID 77 is removed.
				if ( idMapping.ContainsKey( parentItem.ParentID ) ) {
					parentItem.ParentID = idMapping[parentItem.ParentID];
				} else {
					// Logic below necessary to keep RowState unmodified when deleting a detached row
					bool wasUnmodified = parentItem.RowState != DataRowState.Added;

					parentItem.Delete();

					// Restore the RowState if it was unmodified and has been changed.
					if ( wasUnmodified ) {
						parentItem.AcceptChanges();
					}

					// Both paths take the row out of Rows (an added row on Delete, any other row
					// on AcceptChanges), so the index steps back to visit the row that moved into
					// this slot.
					i--;
				}
			}
		}

		protected bool IsDocForAMDPublish( DocumentItem doc ) {
			return doc.ItemType != DocTypeEnum.Meeting && doc.Datasource.PrimaryDoc.FromUser == _docLogic.UserID;
		}

		/// <summary>
		/// Returns exactly what the base check returns.
		/// </summary>
		public override bool RunValidations( DocSendActionEnum sendAction ) {
			if ( !base.RunValidations( sendAction ) ) {
				return false;
			}

			return true;
		}
	}
}
