using System;
using System.Collections;
using System.Globalization;
using SelraNia.Common.Search;

namespace SelraNia.Common.ABQL
{
	/// <summary>
	/// Describes a database object.
	/// </summary>
	internal class QLObject
	{
		/// <summary>
		/// Holds a parent object instance.
		/// </summary>
		private readonly QLObject parent;

		/// <summary>
		/// Holds a parser instance.
		/// </summary>
		private readonly QueryParser parser;

		/// <summary>
		/// Holds a full path (in dot-notation) of the current object.
		/// I.e. doc.ancestor.child
		/// </summary>
		private readonly string fullPath;

		/// <summary>
		/// Holds a child objects collections (key - full path).
		/// </summary>
		private Hashtable childs = new Hashtable();

		/// <summary>
		/// Holds a tables collection (key - full path + full table name).
		/// </summary>
		private Hashtable tables = new Hashtable();

		/// <summary>
		/// Holds a main table to filter a query result.
		/// </summary>
		private DBTables.Names mainTable;

		/// <summary>
		/// Holds a mainTable alias.
		/// </summary>
		private string mainTableAlias;

		/// <summary>
		/// Holds a name of the current object.
		/// </summary>
		private readonly string name;

		/// <summary>
		/// Holds a suffix part of ABQL expression.
		/// I.e. doc.Subject, suffix is "Subject"
		/// </summary>
		private readonly string suffix;

		/// <summary>
		/// Holds a current object type.
		/// </summary>
		private readonly ReservedWords.Objects objType;

		/// <summary>
		/// Holds a "main" table column name.
		/// Different database objects may have different primary columns.
		/// </summary>
		private object mainColumn;

		/// <summary>
		/// QLObject constructor.
		/// </summary>
		/// <param name="parser">Parser instance.</param>
		/// <param name="parent">Parent object instance.</param>
		/// <param name="name">Current object name.</param>
		/// <param name="objType">Current object type.</param>
		/// <param name="suffix">Suffix part of the ABQL expression.</param>
		private QLObject(QueryParser parser, QLObject parent, string name, ReservedWords.Objects objType, string suffix)
		{
			this.parser = parser;
			this.parent = parent;
			this.name = name;
			this.fullPath = parent == null ? name : parent.FullPath + "." + name;

			// A null suffix means the type must be inferred from the name. A non-null suffix, even
			// an empty one, means the caller has already fixed the type and the suffix.
			if (suffix == null)
			{
				// Get an object type.
				string[] objNames = Enum.GetNames(typeof(ReservedWords.Objects));
				string lowerName = name.ToLower();
				bool found = false;
				int matchLength = -1;
				for (int i = 0; i < objNames.Length; i ++)
				{
					// A type name is matched as a prefix of the name: "doc" matches "Doc", and
					// "f12" matches "F". The longest type name that prefixes the text wins, so
					// type names that share a prefix are told apart.
					if (lowerName.StartsWith(objNames[i].ToLower()) && objNames[i].Length > matchLength)
					{
						found = true;
						matchLength = objNames[i].Length;
						// The locals are copied to this.objType and this.suffix after this
						// branch. setMainTable and getFieldIdValue read those fields.
						objType = (ReservedWords.Objects)Enum.Parse(typeof(ReservedWords.Objects), objNames[i], false);
						// The suffix is whatever follows the type name's length; it is empty when
						// the name equals the type name exactly.
						suffix = name.Length == objNames[i].Length ? string.Empty : name.Substring(objNames[i].Length);
					}
				}
				if (!found) 
					throw new ABQLException(ABQLErrors.AbqlSyntaxError, new string[] {name});
			}
			this.objType = objType;
			this.suffix = suffix;

			// This order is required: appendObjectJoin reads the main table and alias that
			// setMainTable sets, and it also reads the parent's main table alias. The parent must
			// therefore already be fully built.
			setMainTable();
			appendObjectJoin();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parser"></param>
		/// <param name="parent"></param>
		/// <param name="name"></param>
		internal QLObject(QueryParser parser, QLObject parent, string name) : this(parser, parent, name, ReservedWords.Objects.Activity, null) {}

		internal QLObject GetChild(string name, ReservedWords.Objects childObjType, string childSuffix)
		{
			// Children are cached by name alone, so a later request with the same name returns the
			// first child. The type and suffix passed on that later request are ignored, and no
			// second join is emitted.
			QLObject child = (QLObject)this.childs[name];
			if (child == null)
				this.childs[name] = child = new QLObject(this.parser, this, name, childObjType, childSuffix);
			return child;
		}

		/// <summary>
		/// Full path getter
		/// </summary>
		internal string FullPath
		{
			get{return this.fullPath;}
		}

		/// <summary>
		/// Parent getter
		/// </summary>
		internal QLObject Parent
		{
			get{return this.parent;}
		}

		/// <summary>
		/// Name getter
		/// </summary>
		internal string Name
		{
			get{return this.name;}
		}

		/// <summary>
		/// Suffix getter
		/// </summary>
		internal string Suffix
		{
			get{return this.suffix;}
		}

		/// <summary>
		/// ObjType getter
		/// </summary>
		internal ReservedWords.Objects ObjType
		{
			get{return this.objType;}
		}

		/// <summary>
		/// MainTable getter
		/// </summary>
		internal DBTables.Names MainTable
		{
			get{return this.mainTable;}
		}

		/// <summary>
		/// MainTableAlias getter
		/// </summary>
		internal string MainTableAlias
		{
			get{return this.mainTableAlias;}
		}

		/// <summary>
		/// Holds a main table column.
		/// </summary>
		internal object IDColumn
		{
			get
			{
				switch(this.objType)
				{
					case ReservedWords.Objects.Activity:
						return DBTables.ABActivities.ActivityID;
					case ReservedWords.Objects.Attachment:
						return DBTables.ABAttachments.AttachID;
					default:
						return this.mainColumn;
				}
			}
		}

		/// <summary>
		/// Append an object join base on objType.
		/// </summary>
		private void appendObjectJoin()
		{
			// Doc is the root and has no parent. Every other type dereferences parent below, so a
			// non-Doc object with a null parent would throw.
			if (this.objType == ReservedWords.Objects.Doc)
				// No join, because Doc is top-level object.
				return;

			// These defaults join the primary keys of the parent and child main tables; the cases
			// below override one side or the other.
			object toColumn = getPrimaryColumn(this.mainTable);
			object fromColumn = getPrimaryColumn(this.parent.mainTable);
			bool joinOnTable = false;
			switch (this.objType)
			{
				case ReservedWords.Objects.Parent:
				case ReservedWords.Objects.Ancestor:
					toColumn = DBTables.ABDocChildren.ChildID;
					break;
				case ReservedWords.Objects.Child:
				case ReservedWords.Objects.Descendant:
					toColumn = DBTables.ABDocChildren.ParentID;
					break;
				case ReservedWords.Objects.Activity:
					// Activity and Template use a Left join, so documents without them are not
					// dropped. Every other default join here is Inner.
					joinOnTable = true;
					toColumn = DBTables.ABActivities.EntityID;
					break;
				case ReservedWords.Objects.Attachment:
					toColumn = DBTables.ABAttachments.DocID;
					break;
				case ReservedWords.Objects.Template:
					joinOnTable = true;
					fromColumn = DBTables.ABDocs.CustomTemplateID;
					break;
				case ReservedWords.Objects.Creator:
					fromColumn = DBTables.ABDocs.CreatedBy;
					break;
				case ReservedWords.Objects.Group:
					toColumn = DBTables.ABGroupMembersNested.MemberID;
					break;
				case ReservedWords.Objects.Folder:
					// For a parent type other than Recipient or Folder, the default
					// primary-to-primary join is kept.
					switch (this.parent.ObjType)
					{
						case ReservedWords.Objects.Recipient:
							fromColumn = DBTables.ABDocPrincipals.FolderID;
							break;
						case ReservedWords.Objects.Folder:
							fromColumn = DBTables.ABFolders.ParentFolderID;
							break;
					}
					break;
				// A custom field always uses a Left join and is filtered on a field id parsed from
				// the suffix. Under any other parent type no join is added at all.
				case ReservedWords.Objects.F:
					switch (this.parent.ObjType)
					{
						case ReservedWords.Objects.Doc:
							appendJoin(true, this.mainTable, this.mainTableAlias,
								new JoinDescriptor(this.parent.mainTableAlias, this.mainTableAlias, DBTables.ABDocs.DocID, DBTables.ABCustomFields.DocID),
								new JoinDescriptor(this.mainTableAlias, DBTables.ABCustomFields.FieldID, getFieldIdValue())
								);
							return;
						case ReservedWords.Objects.Recipient:
						case ReservedWords.Objects.AllRecipients:
							appendJoin(true, this.mainTable, this.mainTableAlias,
								new JoinDescriptor(this.parent.mainTableAlias, this.mainTableAlias, DBTables.ABDocs.DocID, DBTables.ABCustomFields.DocID),
								new JoinDescriptor(this.parent.mainTableAlias, this.mainTableAlias, DBTables.ABDocPrincipals.PrincipalID, DBTables.ABCustomFields.PrincipalID),
								new JoinDescriptor(this.mainTableAlias, DBTables.ABCustomFields.FieldID, getFieldIdValue())
								);
							return;
					}
					return;
			}
			appendJoin(joinOnTable, this.mainTable, this.mainTableAlias, 
				new JoinDescriptor(this.parent.mainTableAlias, this.mainTableAlias, fromColumn, toColumn)
				);
		}

		/// <summary>
		/// Get the custom field id (the suffix) as a numeric SQL literal.
		/// </summary>
		/// <returns></returns>
		private string getFieldIdValue()
		{
			long fieldId;
			// The suffix is parsed as a number so that only digits reach the SQL text. For
			// example, "F12" gives suffix "12" and produces "= 12", while a non-numeric suffix
			// raises a syntax error.
			if (!long.TryParse(this.suffix, NumberStyles.Integer, CultureInfo.InvariantCulture, out fieldId))
				throw new ABQLException(ABQLErrors.AbqlSyntaxError, new string[] {this.name});
			return fieldId.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Get main table and set the primary table column value for the calculated table.
		/// </summary>
		private void setMainTable()
		{
			switch (objType)
			{
				case ReservedWords.Objects.Doc:
					this.mainTable = DBTables.Names.ABDocs;
					break;
				case ReservedWords.Objects.Ancestor:
					this.mainTable = DBTables.Names.ABDocRelations;
					break;
				case ReservedWords.Objects.Descendant:
					this.mainTable = DBTables.Names.ABDocRelations;
					break;
				case ReservedWords.Objects.Parent:
					this.mainTable = DBTables.Names.ABDocChildren;
					break;
				case ReservedWords.Objects.Child:
					this.mainTable = DBTables.Names.ABDocChildren;
					break;
				case ReservedWords.Objects.Activity:
					this.mainTable = DBTables.Names.ABActivities;
					break;
				case ReservedWords.Objects.Attachment:
					this.mainTable = DBTables.Names.ABAttachments;
					break;
				case ReservedWords.Objects.Template:
					this.mainTable = DBTables.Names.ABTemplates;
					break;
				case ReservedWords.Objects.Creator:
					this.mainTable = DBTables.Names.ABPrincipals;
					break;
				case ReservedWords.Objects.Recipient:
					this.mainTable = DBTables.Names.ABDocRights;
					break;
				case ReservedWords.Objects.AllRecipients:
					this.mainTable = DBTables.Names.ABDocPrincipals;
					break;
				case ReservedWords.Objects.Group:
					this.mainTable = DBTables.Names.ABGroupMembersNested;
					break;
				case ReservedWords.Objects.Folder:
					this.mainTable = DBTables.Names.ABFolders;
					break;
				case ReservedWords.Objects.F:
					this.mainTable = DBTables.Names.ABCustomFields;
					break;
				default:
					throw new ABQLException(ABQLErrors.AbqlInternalError, new string[] {"Unsupported object type: " + this.objType});
			}

			bool added;
			this.mainTableAlias = getTableAlias(this.mainTable, out added);
			setMainColumn();
		}

		/// <summary>
		/// Set a primary column for the current object.
		/// </summary>
		private void setMainColumn()
		{
			switch (this.objType)
			{
				case ReservedWords.Objects.Ancestor:
				case ReservedWords.Objects.Parent:
					this.mainColumn = DBTables.ABDocChildren.ParentID;
					break;
				case ReservedWords.Objects.Descendant:
				case ReservedWords.Objects.Child:
					this.mainColumn = DBTables.ABDocChildren.ChildID;
					break;
				case ReservedWords.Objects.Recipient:
				case ReservedWords.Objects.AllRecipients:
					this.mainColumn = DBTables.ABDocRights.PrincipalID;
					break;
				case ReservedWords.Objects.Group:
					this.mainColumn = DBTables.ABGroupMembersNested.GroupID;
					break;
				default:
					this.mainColumn = getPrimaryColumn(this.mainTable);
					break;
			}
		}

		/// <summary>
		/// Get an alias and add a join if the table wasn't added yet.
		/// </summary>
		/// <param name="table"></param>
		/// <param name="crossData"></param>
		/// <returns></returns>
		internal string GetTableAlias(DBTables.Names table, CrossDataSearch crossData)
		{
			bool added;
			string alias = getTableAlias(table, out added);
			if (added)
			{
                // A Recipient's main table is ABDocRights, so ABDocPrincipals is matched on both
                // the document and the principal rather than on the main column alone.
                if (this.ObjType == ReservedWords.Objects.Recipient && table == DBTables.Names.ABDocPrincipals)
                {
                    appendJoin(false, table, alias, new JoinDescriptor(this.mainTableAlias, alias, DBTables.ABDocRights.DocID, DBTables.ABDocPrincipals.DocID),
                        new JoinDescriptor(this.mainTableAlias, alias, DBTables.ABDocRights.PrincipalID, DBTables.ABDocPrincipals.PrincipalID));
                }
                else
                {
                    // In case of ABDocPrincipals.UserStatus we change "select" query as well.
                    if (table == DBTables.Names.ABDocPrincipals && this.parser.UserID > 0 &&
                        this.parser.CurrentWord.Equals(DBTables.ABDocPrincipals.UserStatus.ToString()))
                    {
                        // If search type is CrossDataSearch.SpecificEmployees - don't change the query, 
                        // because it'll be changed later in Controller.SetAdditionalConditions
                        switch (crossData)
                        {
                            case CrossDataSearch.None:
                                appendJoin(false, table, alias,
                                    new JoinDescriptor(this.mainTableAlias, alias, this.mainColumn, getPrimaryColumn(table)),
                                    new JoinDescriptor("R", alias, DBTables.V_ImplicitDocRights.PrincipalID, DBTables.ABDocRights.PrincipalID));
                                break;
                            case CrossDataSearch.MyDirectEmployees:
                            case CrossDataSearch.SpecificEmployees:
                                appendJoin(false, table, alias,
                                    new JoinDescriptor(this.mainTableAlias, alias, this.mainColumn, getPrimaryColumn(table)),
                                    new JoinDescriptor("ME", alias, DBTables.ABManagerEmployee.EmployeeID, DBTables.ABDocPrincipals.PrincipalID));
                                break;
                            // A cross-organization search joins on the key alone, with no
                            // principal restriction.
                            case CrossDataSearch.CrossOrganization:
                                appendJoin(false, table, alias,
                                    new JoinDescriptor(this.mainTableAlias, alias, this.mainColumn, getPrimaryColumn(table)));
                                break;
                            default:
                                // Any new CrossDataSearch value must get a case here, or this
                                // UserStatus lookup will throw.
                                throw new NotImplementedException(string.Format("'{0}' isn't implemented.", crossData));
                        }
                    }
                    else
                    {
                        appendJoin(false, table, alias, new JoinDescriptor(this.mainTableAlias, alias, this.mainColumn, getPrimaryColumn(table)));
                    }
                }
			}
			return alias;
		}

		/// <summary>
		/// Get or create an alias (get from a hashtable if already exists).
		/// </summary>
		/// <param name="table"></param>
		/// <param name="added"></param>
		/// <returns></returns>
		private string getTableAlias(DBTables.Names table, out bool added)
		{
			// The key combines the full path and the table, so two objects at different paths that
			// use the same table get separate aliases and joins. A repeated request from the same
			// object reuses its alias.
			string key = this.FullPath + ":" + table;
			string alias = (string)this.tables[key];

			added = alias == null;
			// A fresh alias is drawn from the parser only on the first use of a key. The caller is
			// told through "added" so that it emits the join exactly once.
			if (added) this.tables[key] = alias = this.parser.NextTableAlias;

			return alias;
		}

		/// <summary>
		/// Holds a join expression descriptor.
		/// </summary>
		private struct JoinDescriptor
		{
			private string leftAlias;
			private string rightAlias;
			private object leftCol;
			private object rightCol;
			private string rightValue;

			/// <summary>
			/// Constructs a JoinDescriptor for a join expression with a column set as right part.
			/// </summary>
			/// <param name="leftAlias"></param>
			/// <param name="rightAlias"></param>
			/// <param name="leftCol"></param>
			/// <param name="rightCol"></param>
			internal JoinDescriptor(string leftAlias, string rightAlias, object leftCol, object rightCol)
			{
				this.leftAlias = leftAlias;
				this.rightAlias = rightAlias;
				this.leftCol = leftCol;
				this.rightCol = rightCol;
				this.rightValue = null;
			}

			/// <summary>
			/// Constructs a JoinDescriptor for a join expression with a value set as right part.
			/// </summary>
			/// <param name="leftAlias"></param>
			/// <param name="leftCol"></param>
			/// <param name="rightValue"></param>
			internal JoinDescriptor(string leftAlias, object leftCol, string rightValue)
			{
				this.leftAlias = leftAlias;
				this.leftCol = leftCol;
				this.rightValue = rightValue;

				this.rightAlias = null;
				this.rightCol = null;
			}

			/// <summary>
			/// Build an sql expression.
			/// </summary>
			/// <param name="first"></param>
			/// <returns></returns>
			internal string ToSQL(bool first)
			{
				// A non-null rightValue selects the literal form. The string is inserted into the
				// SQL as it stands, so callers pass only numeric text such as the output of
				// getFieldIdValue.
				if (this.rightValue != null)
					return string.Format(" {0} {1}.{2} = {3}", first ? "On" : "And", leftAlias, leftCol, rightValue);
				return string.Format(" {0} {1}.{2} = {3}.{4}", first ? "On" : "And", leftAlias, leftCol, rightAlias, rightCol);
			}
		}

		/// <summary>
		/// Append a join to a parser
		/// </summary>
		/// <param name="left"></param>
		/// <param name="onTable"></param>
		/// <param name="alias"></param>
		/// <param name="joins"></param>
		private void appendJoin(bool left, object onTable, string alias, params JoinDescriptor[] joins)
		{
            // Every join uses the Nolock table hint. Each entry ends with CRLF so the parser can
            // concatenate the entries directly.
            string join = string.Format("{0} Join {1} {2} With (Nolock)", left ? "Left" : "Inner", onTable, alias);
			for (int i = 0; i < joins.Length; i ++)
				join += joins[i].ToSQL(i == 0);
			join += "\r\n";

			this.parser.AppendJoin(join);
		}

		/// <summary>
		/// Get a primary table column by a table name.
		/// </summary>
		/// <param name="table"></param>
		/// <returns></returns>
		static private object getPrimaryColumn(DBTables.Names table)
		{
            // Each table in DBTables.Names needs a nested DBTables type of the same name; the
            // primary key is taken to be that type's enum member with value 0. A missing nested
            // type fails here, when Enum.ToObject gets a null type.
            Type nester = typeof(DBTables).GetNestedType(table.ToString());
			return Enum.ToObject(nester, 0);
		}
	}
}
