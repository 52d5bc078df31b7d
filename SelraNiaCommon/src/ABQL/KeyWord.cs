/*
 * Defines the query language's object keywords, the child objects each may be followed by, and the
 * tables whose columns each may name. The static constructor builds a global set of column words
 * from DBTables and lowercased lists of object and special-field names, then registers one KeyWord
 * per object in a shared table. GetKeyWord fetches the entry for an object. That entry's
 * ParseChild classifies the next word as a special field, a child object or a column, checks it
 * against the entry's rules and returns the matching enum value, throwing ABQLException otherwise.
 */
namespace SelraNia.Common.ABQL
{
	using System;
	using System.Collections;
	using System.Diagnostics;

	
	public class KeyWord
	{
		public ReservedWords.Objects Keyword;
		
		/// <summary>
		/// Objects allowed to follow this one; ParseChild rejects any other object word.
		/// </summary>
		public ReservedWords.Objects[] SupportedChilds;
		
		/// <summary>
		/// Searched in order for a column word, and the first table whose enum has the name
		/// supplies the result.
		/// </summary>
		public DBTables.Names[] SupportedTables;
		
		/// <summary>
		/// Whether special fields from ReservedWords.Fields are accepted; only F is registered with
		/// false.
		/// </summary>
		public bool SupportsID;

		private static readonly Hashtable keywords;
		/// <summary>
		/// Used only as a set of lowercased column names. The stored value does not matter, hence
		/// the fixed PLACE_HOLDER.
		/// </summary>
		private static readonly Hashtable columns;

		/// <summary>
		/// Lowercased copies of the enum names, so they match the lowercased input in ParseChild.
		/// </summary>
		private static readonly String[] objectNames;
		private static readonly String[] specialFields;

		private const string PLACE_HOLDER = "X";

		/// <summary>
		/// Shared empty arrays for keywords with no children or no tables; loops over them simply
		/// do nothing.
		/// </summary>
		private static readonly ReservedWords.Objects[] NO_CHILDREN;
		private static readonly DBTables.Names[] NO_TABLES;

		public static Hashtable Keywords
		{
			get{return keywords;}
		}
		
		public static Hashtable Columns
		{
			get{return columns;}
		}

		static KeyWord()
		{
			
				// Both tables must exist before the registrations below, because the private
				// constructor writes into keywords.
				keywords = new Hashtable();
			
				columns = new Hashtable();
			

			
			NO_CHILDREN = new ReservedWords.Objects[0];
			
			NO_TABLES = new DBTables.Names[0];

			Type[] dbColumns = typeof(DBTables).GetNestedTypes();
			foreach(Type t in dbColumns)
			{
				// Names lists tables, not columns, so it is skipped. Names from all other nested
				// enums share one lowercase set; for example, DocID from ABDocs and from
				// ABDocRights become the single key docid.
				if(!t.Equals(typeof(DBTables.Names))==true)
				{
					string[] names = Enum.GetNames(t);
					foreach(string name in names)
					{
						columns[name.ToLower()] = PLACE_HOLDER;
					}
				}
			}
			string[] objectNames = Enum.GetNames(typeof(ReservedWords.Objects));
			KeyWord.objectNames = new String[objectNames.Length];
			for(int i=0;i<objectNames.Length;i++)
			{
				KeyWord.objectNames[i] = objectNames[i].ToLower();
			}
			
			string[] specialFields = Enum.GetNames(typeof(ReservedWords.Fields));
			KeyWord.specialFields = new String[specialFields.Length];
			for(int i=0;i<specialFields.Length;i++)
			{
				KeyWord.specialFields[i] = specialFields[i].ToLower();
			}

			// Doc is the only keyword whose children include Ancestor, Descendant, Child and
			// Parent. Those four in turn allow Creator but no further relatives.
			new KeyWord(ReservedWords.Objects.Doc,
				new ReservedWords.Objects[] 
				{
					ReservedWords.Objects.Activity,
					ReservedWords.Objects.AllRecipients,
					ReservedWords.Objects.Ancestor,
					ReservedWords.Objects.Attachment,
					ReservedWords.Objects.Child,
					ReservedWords.Objects.Descendant,
					ReservedWords.Objects.F,
					ReservedWords.Objects.Parent,
					ReservedWords.Objects.Recipient,
					ReservedWords.Objects.Template
				},
				new DBTables.Names[]
				{
					DBTables.Names.ABDocs,
					DBTables.Names.ABDecisions,
					DBTables.Names.ABMeetings,
					DBTables.Names.ABTasks,
					DBTables.Names.ABDocPrincipals,
					DBTables.Names.ABDocSettings
				},
				true);

			new KeyWord(ReservedWords.Objects.Ancestor,
				new ReservedWords.Objects[] 
				{
					ReservedWords.Objects.Activity,
					ReservedWords.Objects.AllRecipients,
					ReservedWords.Objects.Attachment,
					ReservedWords.Objects.Creator,
					ReservedWords.Objects.F,
					ReservedWords.Objects.Recipient,
					ReservedWords.Objects.Template
				},
				new DBTables.Names[]
				{
					DBTables.Names.ABDocs,
					DBTables.Names.ABDecisions,
					DBTables.Names.ABMeetings,
					DBTables.Names.ABTasks
				},
				true);

			new KeyWord(ReservedWords.Objects.Descendant,
				new ReservedWords.Objects[] 
				{
					ReservedWords.Objects.Activity,
					ReservedWords.Objects.AllRecipients,
					ReservedWords.Objects.Attachment,
					ReservedWords.Objects.Creator,
					ReservedWords.Objects.F,
					ReservedWords.Objects.Recipient,
					ReservedWords.Objects.Template
				},
				new DBTables.Names[]
				{
					DBTables.Names.ABDocs,
					DBTables.Names.ABDecisions,
					DBTables.Names.ABMeetings,
					DBTables.Names.ABTasks
				},
				true);

			new KeyWord(ReservedWords.Objects.Child,
				new ReservedWords.Objects[] 
				{
					ReservedWords.Objects.Activity,
					ReservedWords.Objects.AllRecipients,
					ReservedWords.Objects.Attachment,
					ReservedWords.Objects.Creator,
					ReservedWords.Objects.F,
					ReservedWords.Objects.Recipient,
					ReservedWords.Objects.Template
				},
				new DBTables.Names[]
				{
					DBTables.Names.ABDocs,
					DBTables.Names.ABDecisions,
					DBTables.Names.ABMeetings,
					DBTables.Names.ABTasks
				},
				true);

			new KeyWord(ReservedWords.Objects.Parent,
				new ReservedWords.Objects[] 
				{
					ReservedWords.Objects.Activity,
					ReservedWords.Objects.AllRecipients,
					ReservedWords.Objects.Attachment,
					ReservedWords.Objects.Creator,
					ReservedWords.Objects.F,
					ReservedWords.Objects.Recipient,
					ReservedWords.Objects.Template
				},
				new DBTables.Names[]
				{
					DBTables.Names.ABDocs,
					DBTables.Names.ABDecisions,
					DBTables.Names.ABMeetings,
					DBTables.Names.ABTasks
				},
				true);

			new KeyWord(ReservedWords.Objects.Activity,
				new ReservedWords.Objects[]
				{
					ReservedWords.Objects.Creator
				},
				new DBTables.Names[]
				{
					DBTables.Names.ABActivities
				},
				true);

			
			new KeyWord(ReservedWords.Objects.Attachment,
				new ReservedWords.Objects[]
				{
					ReservedWords.Objects.Creator
				},
				new DBTables.Names[]
				{
					DBTables.Names.ABAttachments
				},
				true);

			
			new KeyWord(ReservedWords.Objects.Template,
				new ReservedWords.Objects[]
				{
					ReservedWords.Objects.Creator
				},
				new DBTables.Names[]
				{
					DBTables.Names.ABTemplates
				},
				true);

			
			// Creator, like Folder below, lists itself as a child, so the word may repeat in a
			// chain.
			new KeyWord(ReservedWords.Objects.Creator,
				new ReservedWords.Objects[]
				{
					ReservedWords.Objects.Creator,
					ReservedWords.Objects.Group
				},
				new DBTables.Names[]
				{
					DBTables.Names.ABPrincipals,
					DBTables.Names.ABUsers,
					DBTables.Names.ABEmails
				},
				true);

			
			new KeyWord(ReservedWords.Objects.Recipient,
				new ReservedWords.Objects[]
				{
					ReservedWords.Objects.Creator,
					ReservedWords.Objects.Group,
					ReservedWords.Objects.F,
					ReservedWords.Objects.Folder
				},
				new DBTables.Names[]
				{
					DBTables.Names.ABDocPrincipals,
					DBTables.Names.ABDocRights,
					DBTables.Names.ABPrincipals,
					DBTables.Names.ABUsers,
					DBTables.Names.ABEmails
				},
				true);

			
			new KeyWord(ReservedWords.Objects.AllRecipients,
				new ReservedWords.Objects[]
				{
					ReservedWords.Objects.F
				},
				new DBTables.Names[]
				{
					DBTables.Names.ABDocPrincipals
				},
				true);

			new KeyWord(ReservedWords.Objects.Group,
				NO_CHILDREN,
				new DBTables.Names[]
				{
					DBTables.Names.ABPrincipals
				},
				true);



			new KeyWord(ReservedWords.Objects.Folder,
				new ReservedWords.Objects[]
				{
					ReservedWords.Objects.Folder
				},
				new DBTables.Names[]
				{
					DBTables.Names.ABFolders
				},
				true);


			// F accepts no children and no columns, and SupportsID false rules out special fields,
			// so every ParseChild call on it throws.
			new KeyWord(ReservedWords.Objects.F,
				NO_CHILDREN,
				NO_TABLES,
				false);


		}

		private KeyWord(
			ReservedWords.Objects keyword,
			ReservedWords.Objects[] supportedChilds,
			DBTables.Names[] supportedTables,
			bool supportsID)
		{
			Keyword = keyword;
			SupportedChilds = supportedChilds;
			SupportedTables = supportedTables;
			SupportsID = supportsID;
			keywords[keyword] = this;
		}

		/// <summary>
		/// Returns null for an object with no registered entry, as Hashtable does for a missing
		/// key.
		/// </summary>
		internal static KeyWord GetKeyWord(ReservedWords.Objects name)
		{
			return (KeyWord)keywords[name];
		}
		
		/// <summary>
		/// The word is lowercased for classification, but the suffix is cut from the original text.
		/// </summary>
		internal ObjectType ParseChild(string child, out Object result,out string suffix)
		{
			string objectName;
			
			string fieldLookup = child.ToLower();

			ObjectType type = getObjectType(fieldLookup,out objectName);

			bool found = false;
			result = null;
			
			suffix = null;
			switch (type)
			{
				case ObjectType.SpecialField:
					if(SupportsID == false)
					{
						throw new ABQLException(
							ABQLErrors.AbqlColumnNotSupported, 
							new string[] {child,Keyword.ToString()});
					}
					result = Enum.Parse(typeof(ReservedWords.Fields),objectName,true);
					break;
				case ObjectType.Object:
					result = Enum.Parse(typeof(ReservedWords.Objects),objectName,true);
					foreach(ReservedWords.Objects o in SupportedChilds)
					{
						if(o.Equals(result)==true)
						{
							found = true;
							break;
						}
					}
					if(found == false)
					{
						throw new ABQLException(
							ABQLErrors.AbqlNotAllowedInThisContext, 
							new string[] {child,Keyword.ToString()});
					}
					// Example: on Doc, "F12" is classified as object f, gives result Objects.F and
					// suffix "12". An exact name match gives an empty suffix, while special fields
					// and columns leave the suffix null.
					suffix = objectName.Length == child.Length ? string.Empty : child.Substring(objectName.Length);
					break;
				case ObjectType.Column:
					// Stops after the first supported table that contains the column. Within that
					// table the match uses the exact-cased enum name, so principalid on Recipient
					// yields ABDocPrincipals.PrincipalID.
					for(int i=0;i<SupportedTables.Length && found == false;i++)
					{
						Type tableColumn = typeof(DBTables).GetNestedType(SupportedTables[i].ToString());
						string[] names = Enum.GetNames(tableColumn);
						foreach(string name in names)
						{
							if(name.ToLower().Equals(fieldLookup)==true)
							{
								found = true;
								result = Enum.Parse(tableColumn,name, false);
							}
						}
					}
					if(found == false)
					{
						throw new ABQLException(
							ABQLErrors.AbqlColumnNotSupported, 
							new string[] {child,Keyword.ToString()});
					}
					break;
			}
			return type;
		}
		
		/// <summary>
		/// Checks special fields first, then the global column set, then object-name prefixes, so a
		/// word that is both a special field and a column is always treated as a special field.
		/// Column membership here says nothing about the current keyword; ParseChild checks that.
		/// </summary>
		private static ObjectType getObjectType(string child,out string result)
		{
			result = child;
			foreach(string s in specialFields)
			{
				if(s.Equals(child))
				{
					return ObjectType.SpecialField;
				}
			}

			if(columns.ContainsKey(child) == true)
			{
				return  ObjectType.Column;
			}

			foreach(String oName in objectNames)
			{
				if(child.StartsWith(oName))
				{
					// F only counts when the rest of the word parses as an integer; the Integer
					// style also allows a sign and surrounding white space. Otherwise the loop
					// goes on, so a word beginning with f can still match a longer object name.
					if(oName.Equals("f"))
					{
						double x;
						
						if(double.TryParse(
							child.Substring(1),
							System.Globalization.NumberStyles.Integer,
							System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat,
							out x)==true)
						{
							result = oName;
							return ObjectType.Object;
						}
					}
					else
					{
						result = oName;
						return ObjectType.Object;
					}
				}
			}
			
			// No rule matched. This includes the empty string, which no name equals or starts
			// with.
			throw new ABQLException(
				ABQLErrors.AbqlSyntaxError,
				new string[] {child});
		}
	}
}
