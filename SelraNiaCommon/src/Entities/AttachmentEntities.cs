/*
 * Wraps DataSet rows as entity objects. Attachment reads attachment columns from its row, and
 * EntitiesBase with its subclasses turns a named primary table into a collection that builds
 * entities lazily. Each subclass names its table and picks which Entity type to build for a row;
 * for some subclasses the table name depends on GlobalSettings.IsServer. Built entities are cached
 * in a Hashtable keyed by the long ID in column 0 of the primary table. The indexer fills that
 * cache one row at a time, while GetByID, enumeration and data binding fill it all at once. Merge
 * and Select copy DataSet rows, not entities.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelraNia.Common.Config;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Entities
{
	public class Attachment : Dependent
	{
		#region Fields and Constructors

		private DataColumn colDocID;
		private DataColumn colAttachType;
		private DataColumn colName;
		private DataColumn colNotes;
		private DataColumn colDisplayText;

		/// <summary>
		/// Starts true and is read only by CanEdit, so while it holds, CanEdit returns true for any
		/// account regardless of who attached the item.
		/// </summary>
		private bool v6BusinessLogicEveryoneCanEdit = true;

		protected internal Attachment(DataRow row) : base(row)
		{
			DataColumnCollection cols = row.Table.Columns;
			
			colDocID			= cols["DocID"];
			// The inherited creation fields are pointed at this table's AttachedOn, AttachedBy,
			// AttachedByDelegate and TStamp columns, so the inherited CreatedBy reads who attached
			// the item.
			colCreatedOnField	= cols["AttachedOn"];
			colCreatedByField	= cols["AttachedBy"];
			colCreatedByDelegateField	= cols["AttachedByDelegate"];
			colTimestampField	= cols["TStamp"];
			colAttachType 		= cols["AttachType"];
			colName 			= cols["Name"];
			colNotes 			= cols["Notes"];
			colDisplayText 		= cols["DisplayText"];
		}

		#endregion
		#region Direct Properties

		public long DocID
		{
			// Casts without a null check, so the column must hold a non-null 64-bit value.
			get { return (long)row[colDocID]; }
		}

		public AttachmentTypeEnum AttachType
		{
			get 
			{
				// A database null is treated as an embedded attachment.
				if(row.IsNull(colAttachType)) return AttachmentTypeEnum.EMBEDDED;
				return (AttachmentTypeEnum)row[colAttachType];
			}
		}
		public string Name
		{
			get { return (string)row[colName]; }
			// A null value is stored as DBNull.
			set { row[colName] = value == null? DBNull.Value : (object) value; }
		}
		public string Notes
		{
			get 
			{ 
				// DBNull reads back as null, mirroring the setter, which writes DBNull for null.
				if(row.IsNull(colNotes)) return null;
				return (string)row[colNotes]; 
			}
			set { row[colNotes] = value == null? DBNull.Value : (object) value; }
		}
		public string DisplayText
		{
			get 
			{ 
				if(row.IsNull(colDisplayText)) return null;
				return (string)row[colDisplayText]; 
			}
			set { row[colDisplayText] = value == null? DBNull.Value : (object) value; }
		}

		/// <summary>
		/// Only the user who added an attachment can delete it
		/// </summary>
		public bool CanDelete
		{
			get 
			{
				// Compares the current account from Entity.AccountID with CreatedBy, which the
				// constructor mapped to the AttachedBy column.
				return Entity.AccountID == CreatedBy; 
			}
		}

		public bool CanEdit
		{
			get
			{
				return v6BusinessLogicEveryoneCanEdit || Entity.AccountID == CreatedBy;
			}
		}

		#endregion
	}

	/// <summary>
	/// Pairs attachment content with a hash; the properties hand out and store the array references
	/// themselves, so callers share the same arrays.
	/// </summary>
	public struct AttachmentData
	{
		private byte[] data;
		private byte[] hash;

		public byte[] Data
		{
			get { return data; }
			set { data = value; }
		}

		public byte[] Hash
		{
			get { return hash; }
			set { hash = value; }
		}
	}

	#region Collections

	[Obsolete("Use generic list of entities.", true)]	
	public class Activities : EntitiesBase
	{
		public Activities(ActivityDataSet ds): base(ds, "ABActivities") {}
		protected internal override Entity GetEntityForRow(DataRow row)
		{
			return new Activity(row);
		}
	}

	[Obsolete("Use generic list of entities.", true)]
	public class Attachments : EntitiesBase
	{
		public Attachments(AttachmentDataSet ds): base(ds, "ABAttachments") {}
		protected internal override Entity GetEntityForRow(DataRow row)
		{
			return new Attachment(row);
		}
	}
	#endregion

	[Obsolete("Use generic list of entities.", true)]	
	public class Docs : EntitiesBase
	{
		/// <summary>
		/// The table is ABDocs when GlobalSettings.IsServer is true and Docs otherwise; Reports,
		/// Searches and Templates switch their table names the same way.
		/// </summary>
		public Docs(DataSet ds) : base(ds, GlobalSettings.IsServer ? "ABDocs" : "Docs") { }

		protected internal override Entity GetEntityForRow(DataRow row)
		{
			// Rows of this table must implement IEntityDataRow, or the cast throws. The entity is
			// created on the row the first time and reused afterwards, so repeated calls return
			// the same instance.
			IEntityDataRow additionalDataRow =  (IEntityDataRow)row;
		
			if(additionalDataRow.InnerEntity == null) additionalDataRow.EncapsulateEntity();
			return additionalDataRow.InnerEntity;
		}
	}

	[Obsolete("Use generic list of entities.", true)]	
	public abstract class EntitiesBase : System.Collections.IEnumerable, System.ComponentModel.IListSource
	{
		//.NET Monitor holder
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private object locker = new object();
		/// <summary>
		/// Created on the first GetList call and refilled after Merge; it stays null until data
		/// binding asks for it.
		/// </summary>
		private System.Collections.ArrayList boundList = null;

		protected internal DataTable primaryTable;
		protected internal DataSet ds;

		/// <summary>
		/// Cache of built entities keyed by the long ID in column 0 of each primary row; it can
		/// hold fewer entries than the table has rows.
		/// </summary>
		System.Collections.Hashtable entities;

		protected internal EntitiesBase(DataSet ds, string primaryTableName) : this(ds, ds.Tables[primaryTableName]) { }

		protected internal EntitiesBase(DataSet ds, DataTable primaryTable) 
		{
			this.ds = ds;
			this.primaryTable = primaryTable;

			entities = new System.Collections.Hashtable();
		}
			
		public Entity this[int index]
		{ 
			get 
			{
				// Builds and caches the entity for this row if needed, then fetches it by ID; an
				// index outside the table's row range throws from Rows.
				CreateEntity(index);
				return (Entity) entities[EntityIDForRow(index)]; 
			} 
		}

		
		public int Count { get { return primaryTable.Rows.Count; } }

		
		public long[] EntityIDs
		{
			get
			{
				long[] ret = new long[primaryTable.Rows.Count];
				for(int i = 0; i < primaryTable.Rows.Count; i++)
				{
					// Column 0 of the primary table is taken as the entity ID and must hold a
					// long.
					ret[i] = (long) primaryTable.Rows[i][0];
				}
				return ret;
			}
		}

		protected internal abstract Entity GetEntityForRow(DataRow row);

		public Entity GetByID(long id)
		{
			// A missing ID triggers building all entities; if the ID is still not in the table,
			// the Hashtable lookup returns null.
			if(! entities.ContainsKey(id))
			{
				// see if it is a new ID, we don't know that we can start paging
				Log.ServerLog.Debug("ID " + id + " does not exist in the entity collection");
				CreateAllEntities();
			}
			return (Entity) entities[id]; 
		}

		public void Merge(EntitiesBase otherCollection)
		{
			if(otherCollection == this) return;	// don't merge with itself
			Type thisType = this.GetType();
			Type otherType = otherCollection.GetType();

			if(otherType != thisType) 
			{
				throw new Exception("Cannot merge different type of entities." + "\n" + thisType + " != " + otherType);
			}
			// Only the DataSet is merged. Cached entities stay as they are, and entities for new
			// rows are built later, for example by GetByID or enumeration. An existing bound list
			// is refilled so bound controls see the new rows.
			ds.Merge(otherCollection.ds);	// does not keep RowState
			if(boundList != null) populateBoundList();

		}

		public DataSet Select(long[] ids)
		{
			// dataset in A6 processes a child relation for all childs instead of the
			// ones that reference the (filtered) parent - use clone/import instead

			DataSet newSet = ds.Clone();
			DataTable newPrimary = newSet.Tables[primaryTable.TableName];

			foreach(long entity in ids)
			{
				// Find relies on the primary table's primary key; IDs with no matching row are
				// skipped.
				DataRow row = primaryTable.Rows.Find(entity);
				if(row != null)
				{
					newPrimary.ImportRow(row);

					// import child rows
					foreach(DataRelation childRelation in primaryTable.ChildRelations)
					{
						// Only direct child rows of each selected parent are copied, one relation
						// level deep.
						DataRow[] childs = row.GetChildRows(childRelation);
						DataTable newChild = newSet.Tables[childRelation.ChildTable.TableName];
						foreach(DataRow child in childs)
						{
							newChild.ImportRow(child);
						}
					}
				}
			}
			return newSet;
		}

		public DataSet GetDataSet() { return ds; }

		protected long EntityIDForRow(DataRow row)
		{
			return (long) row[0];
		}

		protected long EntityIDForRow(int index)
		{
			return EntityIDForRow(primaryTable.Rows[index]);
		}

		private void CreateAllEntities()
		{
			Log.ServerLog.Debug("CreateAllEntities called.");
			
			// A count match is taken to mean everything is built. Example: a merge adds 2 rows to
			// 3 cached entities, giving 3 != 5, so the loop builds the 2 missing entities and
			// skips the existing IDs.
			if(entities.Count == primaryTable.Rows.Count) 
			{
				Log.ServerLog.Debug("No entities added.");
				return; // assume that the entities collection has been filled
			}

			lock(locker)
			{
				for(int i = 0; i < primaryTable.Rows.Count; i++)
				{
					Log.ServerLog.Debug("Adding entity " + i);
					CreateEntity(i);
				}
			}
		}

		private void CreateEntity(int index)
		{
			long eid = EntityIDForRow(index);
			if(!entities.ContainsKey(eid))
			{
				entities[eid] = GetEntityForRow(primaryTable.Rows[index]);
			}
		}

		protected Entity EntityFromRow(DataRow row)
		{
			return (Entity) entities[EntityIDForRow(row)]; 
		}

		#region Implementation of IEnumerable
		public System.Collections.IEnumerator GetEnumerator()
		{
			System.Collections.IEnumerator collection;
			// Fills the cache first so the enumerator covers every row; CreateAllEntities takes
			// the same lock, which Monitor allows because its locks are reentrant on one thread.
			// Order follows the Hashtable, not the table rows.
			lock(locker)
			{
				CreateAllEntities();
				collection = entities.Values.GetEnumerator();
			}

			return collection;
		}
		#endregion

		#region Implementation of IListSource
		public System.Collections.IList GetList()
		{
			if(boundList == null)
			{
				// The only reason we create an ArrayList is that we cannot use Hashtables as data sources.
				boundList = new System.Collections.ArrayList();
				populateBoundList();
			}
			return boundList;
		}

		private void populateBoundList()
		{
			boundList.Clear();
			// Enumerating this collection goes through GetEnumerator, which builds any missing
			// entities before the list is refilled.
			foreach(Entity entity in this)
			{
				boundList.Add(entity);
			}
		}

		/// <summary>
		/// The list holds entities, not nested lists.
		/// </summary>
		public bool ContainsListCollection { get { return false; } }
		#endregion
	}

	#region Stuff that isn't ready

	[Obsolete("Use generic list of entities.", true)]
	public class Fields : EntitiesBase
	{
		public Fields(DataSet ds) : base(ds,"ABFields") {}
		protected internal override Entity GetEntityForRow(DataRow row)
		{
			return new Field(row);
		}
	}

	[Obsolete("Use generic list of entities.", true)]
	public class Folders : EntitiesBase
	{
		public Folders(FolderDataSet ds) : base(ds,ds.ABFolders.TableName) {}
		protected internal override Entity GetEntityForRow(DataRow row)
		{
			return new Folder(row);
		}

		public Folders Children(long folderID)
		{
			FolderDataSet ds = new FolderDataSet();
			// Filters the in-memory ABFolders table with a DataTable.Select expression on
			// ParentFolderID; the result is a separate FolderDataSet, so changes to it do not
			// reach this collection's DataSet.
			DataRow[] rows = ((FolderDataSet)base.ds).ABFolders.Select("ParentFolderID=" + folderID);

			foreach(DataRow row in rows)
			{
				ds.ABFolders.ImportRow(row);
			}
			// Marks the imported rows as unchanged in the new set.
			ds.AcceptChanges();
			return new Folders(ds);
		}
	}

	[Obsolete("Use generic list of entities.", true)]
	public class LookupValues : EntitiesBase
	{
		public LookupValues(LookupValueDataSet ds) : base(ds,ds.ABLookupValues.TableName) {}
		protected internal override Entity GetEntityForRow(DataRow row)
		{
			return new LookupValue(row);
		}
	}

	[Obsolete("Use generic list of entities.", true)]
	public class Principals : EntitiesBase
	{
		public Principals(PrincipalDataSet ds) : base(ds,ds.ABPrincipals.TableName) {}
		protected internal override Entity GetEntityForRow(DataRow row)
		{
			// Chooses Group or User per row from the PrincipalType column, so one collection can
			// mix both types.
			if(Principal.IsGroup((PrincipalTypeEnum) row["PrincipalType"])) return new Group(row);
			return new User(row);
		}
	}

	[Obsolete("Use generic list of entities.", true)]
	public class Reports : EntitiesBase
	{
		public Reports(DataSet ds) : base(ds, GlobalSettings.IsServer? "ABReports" : "Reports") {}
		protected internal override Entity GetEntityForRow(DataRow row)
		{
			return new Report(row);
		}
	}

	[Obsolete("Use generic list of entities.", true)]
	public class Searches : EntitiesBase
	{
		public Searches(DataSet ds) : base(ds, GlobalSettings.IsServer? "ABSearches" : "Search") {}
		protected internal override Entity GetEntityForRow(DataRow row)
		{
			return new Search(row);
		}
	}

	[Obsolete("Use generic list of entities.", true)]
	public class Templates : EntitiesBase
	{
		public Templates(DataSet ds) : base(ds,GlobalSettings.IsServer? "ABTemplates" : "Template") {}
		protected internal override Entity GetEntityForRow(DataRow row)
		{
			return new Template(row);
		}
	}
	#endregion
}
