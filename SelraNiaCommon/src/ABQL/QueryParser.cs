/*
 * Converts a query written in a small query language into SQL Server SELECT text over the
 * documents table, which is aliased T0. The constructor first turns each supplied (search id,
 * query) pair into SQL with a nested sub-query parser. Parse then reads the input word by word
 * through nextWord, which copies whitespace, comments and string literals straight into whatever
 * builder curSB points at. InternalParse hands each word to a handler that either appends to curSB
 * or records joins, aggregates, placeholders and directive state in fields, and CreateFinalSql
 * stitches these builders together. For a top-level query, each SEARCHID marker left in the result
 * is then replaced by the matching sub-query SQL.
 */
using SelraNia.Common.Config;
using SelraNia.Common.Logging;
using SelraNia.Common.Search;
using SelraNia.Common.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using SelraNia.Common.Entities;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.ABQL
{
	public class QueryParser 
	{
		#region Static Fields

		/// <summary>
		/// Day-first pattern for every date literal written into the SQL. Top-level queries start
		/// with the SET Dateformat DMY statement below, so the server reads the first number as the
		/// day. Injected sub-query SQL inherits that setting because it ends up inside the same
		/// statement text.
		/// </summary>
		public const string SQL_DATE_FORMAT = "dd/MM/yyyy";
		private const string SQL_SET_DATE_FORMAT = "SET Dateformat DMY";

		private const string ENTITY_ID = "EntityID";

		private const string INLINE_COMMENT_START = "/*";
		private const string INLINE_COMMENT_END = "*/";

		private const string LINE_COMMENT_START = "--";

		private const string SQL_APOSTROPHE = "''";
		private const string SQL_UNICODE_STRING_START = "N'";

		/// <summary>
		/// Every character here ends a word, and nextWord then returns the separator as a
		/// one-character word of its own. So "&lt;=" arrives as "&lt;" and "=", and "1.5" as "1",
		/// "." and "5". Underscore is absent, which keeps names such as sql_variant whole.
		/// </summary>
		private const string WORD_SEPERATORS = " \r\n\t-=+<>*/&()!.,'{}[]?#";
		
		/// <summary>
		/// Added only to top-level queries, after any HAVING clause; its leading line break
		/// separates it from the text before it.
		/// </summary>
		private static readonly string ORDER_BY_ID = "\r\nORDER BY " + ENTITY_ID + " DESC";
		private static readonly CultureInfo culture = new CultureInfo(1033);

		private const string OBJECT_SEPERATOR = ".";
		private const string HAVING = "having";
		private enum DateConstStart { This = 0, Next = 1, Last = 2 }
		
		/// <summary>
		/// The first thirteen members, GT to Or, are positions in SQL_OPERATORS and are cast to and
		/// from those indexes. None means no operator. The five members after it are combined forms
		/// made by lookahead or context, and their text comes only from getOperatorString.
		/// </summary>
		private enum SQLOprIndex
		{
			GT = 0, LT, Equals, LTEquals, GTEquals, NotEquals1, NotEquals2, Between, Not, Is, And, In, Or, None,
			BetweenAnd, NotBetween, IsNot, NotIn
		}

		/// <summary>
		/// The order must stay in step with SQLOprIndex, because indexes are cast straight to
		/// members. Two-character symbols are listed so that parseOperator can re-join the single
		/// characters the tokenizer splits apart.
		/// </summary>
		private static readonly string[] SQL_OPERATORS = new string[] { 
			">", "<", "=" , "<=", ">=", "!=", "<>", "between", "not", "is", "and", "in", "or"
		};
		
		/// <summary>
		/// Lower-cased so lookups can compare against word.ToLower(); handleAggregate also uses a
		/// name's position in this array as its enum value.
		/// </summary>
		private static readonly string[] AVAIL_AGGREGATES = getLowerNames(typeof(ReservedWords.Aggregates));

		private static readonly string[] AVAIL_DATE_CONSTS = getLowerNames(typeof(ReservedWords.DateConstants));

		private static readonly string[] AVAIL_FUNCTIONS = getLowerNames(typeof(ReservedWords.Functions));
		/// <summary>
		/// IsRelational searches the raw query text for these exact, case-sensitive substrings. A
		/// hit switches the Folders directive to a left join, with its filter moved into WHERE.
		/// </summary>
		private static readonly string[] relations = new string[] { 
			"Doc.Parent.ID", "Doc.Parent.Subject", "Doc.Parent.DescriptionText",
			"Doc.Child.ID", "Doc.Child.Subject", "Doc.Child.DescriptionText",
			"Doc.Ancestor.ID", "Doc.Ancestor.Subject", "Doc.Ancestor.DescriptionText",
			"Doc.Descendant.ID", "Doc.Descendant.Subject", "Doc.Descendant.DescriptionText" 
		};
		
		public const string RightsViewAlias = "R";
		public const string ManagerEmployeeTableAlias = "ME";
		public const string ManagerEmployeeRightsJoinAlias = "MER";
		public const string DelegateRightsViewAlias = "DR";

		/// <summary>
		/// A word made of this prefix followed by digits, such as SEARCHID42, passes handleNumbers
		/// unchanged and is later replaced with the SQL of sub-query 42. The prefix match is
		/// case-sensitive.
		/// </summary>
		public const string SearchIdPrefix = "SEARCHID";
		
		/// <summary>
		/// Words found here, compared in lower case, are copied to the SQL with the user's
		/// spelling. Duplicates are harmless because only Contains is called. A word that is in no
		/// list and isn't a number falls through to handleNumbers and is rejected there.
		/// </summary>
		private static readonly List<string> SUPPORTED_SQL_KEYWORDS = new List<string>
		{
			"ablike", "abs",  "acos", "ascii", "as", "asin",
			"atan", "atn2",  "bigint", "binary", "bit", "case",
			"cast", "ceiling", "char", "char", "charindex", "coalesce",
			"containswholeword", "convert", "cos", "cot", "datalength", "dateadd",
			"datediff", "datename", "datepart", "datetime", "day", "dbo",
			"decimal", "degrees", "difference", "else", "end", "exists",
			"exp", "float", "floor", "getansinull", "getdatabaseid", "getdate",
			"getshortid", "getutcdate", "image", "int", "isdate", "isnull",
			"isnumeric", "left", "len", "like", "likematchcase", "log",
			"log10",  "lower", "ltrim",  "max",  "money",  "month", "nchar",
			"nchar", "ntext", "nullif", "numeric", "nvarchar", "patindex",
			"patindex", "pi", "power", "quotename", "radians", "rand",
			"real", "replace", "replicate", "reverse", "right", "round",
			"rtrim", "sign", "sin", "smalldatetime", "smallint", "smallmoney",
			"soundex", "space", "sql_variant", "sqrt", "square", "str",
			"stuff", "substring", "tan", "text", "timestamp", "tinyint",
			"unicode", "upper", "varbinary", "varchar", "when", "year"
		};

		/// <summary>
		/// Enum.GetNames lists names ordered by their underlying value, so index i holds the i-th
		/// smallest member.
		/// </summary>
		private static string[] getLowerNames(Type enumType)
		{
			string[] names = Enum.GetNames(enumType);
			string[] lowered = new string[names.Length];
			for (int i = 0; i < names.Length; i++)
				lowered[i] = names[i].ToLower();
			return lowered;
		}

		#endregion

		#region Instance Fields

		/// <summary>
		/// Same as the full constructor with an empty sub-query list. A top-level query built
		/// through it therefore fails in Parse on any SEARCHID marker, because no sub-query is
		/// known.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", 
			"CA2214:DoNotCallOverridableMethodsInConstructors")]
		public QueryParser(string abql, CrossDataSearch crossData, 
			QueryParserOptions options) : 
			this(abql, crossData, options, new List<KeyValuePair<long, string>>())
		{
		}
		public QueryParser(string abql, CrossDataSearch crossData, 
			QueryParserOptions options, List<KeyValuePair<long, string>> subAbqlList)
		{
			ExceptionHelper.ThrowIfArgumentNull(subAbqlList, "subAbqlList");
			ExceptionHelper.ThrowIfArgumentNull(options, "options");
			// A delegate search must carry a positive DelegateId, which the User directive later
			// writes into the delegate-rights join.
			if (options.IsDelegate && options.DelegateId <= 0)
				throw new Exception("Delegate ID isn't specified.");

			this.abql = abql;
			this.crossData = crossData;
			this.subAbqlList = subAbqlList;
			this.options = options;

			// Parsing starts in WHERE mode: everything copied or appended goes to whereClause
			// until having or an aggregate switches curSB.
			curSB = whereClause;
			// Decided from the raw text before any parsing, so the Folders directive knows which
			// join form to use wherever it appears in the query.
			relational = IsRelational();

			// Runs last because it reads the subAbqlList and options fields set just above.
			// Sub-query errors therefore surface from the constructor, not from Parse.
			GenerateSubSql();
		}
		/// <summary>
		/// Set by CreateFinalSql and rewritten by InjectSubSql; the SQL property returns null until
		/// Parse has built it.
		/// </summary>
		private string finalSql;

		/// <summary>
		/// Sub-query SQL keyed by search id, filled in list order by GenerateSubSql.
		/// </summary>
		private readonly Dictionary<long, string> subSqlList = new Dictionary<long, string>();

		private readonly SelraNia.Common.Search.CrossDataSearch crossData;
		private readonly List<KeyValuePair<long, string>> subAbqlList;
		private readonly QueryParserOptions options;
		
		// raw user query
		private string abql;
		// pointer to current character being interpreted
		private int position;
		// if true - request for search comes from client, false - from server
		private bool clientSide;

		/// <summary>
		/// Every parsed directive is added here in order of appearance, repeated ones included.
		/// </summary>
		private readonly List<ReservedWords.Directives> directives = new
			List<ReservedWords.Directives>();
		/// <summary>
		/// Filled by the Employees directive; CreateFinalSql demands at least one entry for a
		/// SpecificEmployees search.
		/// </summary>
		private readonly List<long> employeeIDs = new List<long>();
		/// <summary>
		/// Set by the User, UserEmail and DeletedState directives. 0 means none was given: the
		/// Folders directive rejects that, and user-specific columns and the cross-organization
		/// filter write it as 0.
		/// </summary>
		private long userID;

		/// <summary>
		/// Last word read by InternalParse. nextWord and copyStrings also read it, to give a
		/// literal that follows the word like special treatment.
		/// </summary>
		private string word;
		#endregion

		#region Parsing Fields
		/// <summary>
		/// The builder that receives output. It points at whereClause, at havingClause, at a
		/// temporary aggregate builder, or at a scratch builder during previews, placeholder
		/// arguments and directives. Whitespace, comments and literals copied by nextWord land in
		/// whichever builder is current.
		/// </summary>
		private StringBuilder curSB;
		/// <summary>
		/// Depth of open "(" in the main stream. Aggregate and AllRecipients sections end when a
		/// ")" brings the depth back to the value they recorded.
		/// </summary>
		private int bracketCount;
		/// <summary>
		/// Root Doc object, made on the first Doc and reused for every later one.
		/// </summary>
		private QLObject docObject;
		/// <summary>
		/// Object at the tip of the dotted path being read; any word that isn't part of the path
		/// resets it to null.
		/// </summary>
		private QLObject curObject;
		/// <summary>
		/// True after an object that needs a child, so the next word must be "." or parsing stops
		/// with a child-expected error.
		/// </summary>
		private bool expectChild;
		/// <summary>
		/// True right after ".", so the next word is resolved as a child of curObject. While it is
		/// set, nextWord doesn't copy string literals.
		/// </summary>
		private bool inObjectConnection;
		/// <summary>
		/// Last column read, or an object's ID column; a following {value} is looked up as an enum
		/// value of this column.
		/// </summary>
		private object lastColumn;

		// counter for naming new db tables used for custom fields joins
		private int nextTableCounter;

		// used for parsing aggregate functions
		private StringBuilder aggregates = new StringBuilder();

		// used for creating sql joins
		private StringBuilder joins = new StringBuilder();

		// used for creating the sql where clause to be diverted at a having
		// part
		private StringBuilder whereClause = new StringBuilder();
		/// <summary>
		/// Receives everything after the word having, and also gets a copy of each finished
		/// aggregate.
		/// </summary>
		private StringBuilder havingClause = new StringBuilder();
		/// <summary>
		/// This field and the next hold the bracket depth at which an aggregate or an AllRecipients
		/// section opened, or -1 when none is open.
		/// </summary>
		private int aggregateBracketCount = -1;
		private int allRecipsBracketCount = -1;

		// used for parsing date constants
		private SQLOprIndex lastOperator = SQLOprIndex.None;
		/// <summary>
		/// lastOprStart and lastOprEnd bound the text of the last operator appended to curSB, so
		/// handleDateFunction can overwrite = with Between in place. They are offsets into
		/// whichever builder was current when the operator was appended.
		/// </summary>
		private int lastOprStart;
		private int lastOprEnd;

		
		// arraylist for placeholder arguments
		private ArrayList placeholders = new ArrayList();

		// counter for indicating which placeholder argument is to be used
		// next
		private int placeholderIndex;

		// event for supplying values
		public event PlaceHolderQuerier QueryPlaceHolder;

		private readonly bool relational;

		/// <summary>
		/// Built by a relational Folders directive and appended to WHERE by CreateFinalSql; a
		/// condition in the ON clause of a left join would not remove any documents.
		/// </summary>
		private string folderFilter;

		/// <summary>
		/// When true, copyStrings appends ")" after the next string literal and resets this flag to
		/// false.
		/// </summary>
		private bool closeParse;
		#endregion

		#region Instance Methods

		/// <summary>
		/// Runs the whole translation: words to builders, builders to SQL, then sub-query markers
		/// to SQL. An ABQLException gets Character set to the input offset where reading stopped. A
		/// LogicException passes through unchanged. Any other exception is wrapped as an internal
		/// error carrying its full text.
		/// </summary>
		public string Parse()
		{
			try
			{
				InternalParse();
				CreateFinalSql();

				// Sub-query parsers skip this step. A marker inside a sub-query's SQL therefore
				// survives until that SQL is injected here, and is then resolved from this
				// parser's own list.
				if (!IsSubQuery)
					ParseSubQueries();
				
				return SQL;
			}
			catch (ABQLException e)
			{
				e.Character = position;
				throw;
			}
			catch (Exception e)
			{
				if (e is LogicException)
					throw;
				throw new ABQLException(ABQLErrors.AbqlInternalError, e.ToString());
			}
		}

		private void InternalParse()
		{
			// The order of checks is a priority order. Path dots and children come first, then
			// brackets, enums, placeholders, directives, operators, separators, having, date
			// constants, Doc, keywords, aggregates and date functions. Numbers come last, and that
			// handler throws on anything left over.
			while((word = nextWord()) != null)
			{
				// A "." links objects only when a path is open; otherwise it falls through and is
				// copied as a plain separator.
				if (curObject != null && word.Equals(OBJECT_SEPERATOR))
				{
					inObjectConnection = true;
					expectChild = false;
					continue;
				}

				if (curObject != null && expectChild)
					throw new ABQLException(ABQLErrors.AbqlChildExpected, word, 
						curObject.FullPath);

				if (inObjectConnection)
				{
					inObjectConnection = false;
					handleChild(word);
					continue;
				}

				// Any word that gets this far ends the open path.
				curObject = null;
				if (word.Equals("("))
				{
					bracketCount++;
					curSB.Append(word);
					continue;
				}

				// The ")" is appended before the checks, so it lands inside the aggregate or Not
				// Exists text it closes. Example: for having Sum(...) at depth 0, Sum records 0,
				// "(" raises the depth to 1, and this ")" lowers it to 0 again, which ends the
				// aggregate.
				if (word.Equals(")"))
				{
					if (--bracketCount < 0)
						throw new ABQLException(ABQLErrors.AbqlExtraBracket);
					curSB.Append(word);

					if (bracketCount == aggregateBracketCount)
						handleAggregateEnd();
					else if (bracketCount == allRecipsBracketCount)
						allRecipsBracketCount = -1;

					continue;
				}

				// {value} after a column is replaced by what EnumFields.GetValue returns for
				// lastColumn. The value must be a single word followed directly by "}".
				if (word.Equals("{"))
				{
					parseEnum(nextWord());
					if (!"}".Equals(nextWord()))
						throw new ABQLException(ABQLErrors.AbqlUnterminatedEnum);
					continue;
				}

				if (word.Equals("?"))
				{
					handlePlaceholder();
					continue;
				}

				// #Name(args) adds nothing to the current clause, because parseDirective reads the
				// directive into a scratch builder.
				if (word.Equals("#"))
				{
					parseDirective(nextWord());
					continue;
				}

				// Inside AllRecipients(...) the condition sits in a Not Exists subquery, so each
				// operator is written reversed: = becomes <>, and < becomes >=.
				if(parseOperator(word))
				{
					if (allRecipsBracketCount != -1)
						reverseOperator();
					else
						appendOperator(lastOperator, true);
					continue;
				}

				// Remaining single separators such as ",", "*" or "+" are copied as they are.
				// Comparison symbols never reach this point, because parseOperator takes them
				// first.
				if (word.Length == 1 && WORD_SEPERATORS.IndexOf(word) != -1)
				{
					curSB.Append(word);
					continue;
				}

				// having is matched in any case and switches curSB to havingClause for the rest of
				// the query.
				if (word.ToLower().Equals(HAVING))
				{
					handleHaving();
					continue;
				}
				string dateConstant = parseDateConstant(word);
				if (dateConstant != null)
				{
					curSB.Append(dateConstant);
					continue;
				}


				if (curObject == null)
				{
					if(word.ToLower().Equals(ReservedWords.Objects.Doc.ToString().ToLower()))
					{
						createDocObject();
						continue;
					}
				}

				// Keywords win over aggregates, and aggregates over date functions, because the
				// first handler that claims a word ends the chain.
				if (handleSQLKeyword(word)
					|| handleAggregate(word)
					|| parseFunction(word))
					continue;

				// A word no handler claimed must be a number or a SEARCHID marker.
				handleNumbers(word);
			}

			// An unclosed "(" is found only at the end; an extra ")" is caught as soon as it
			// appears.
			if (bracketCount > 0)
				throw new ABQLException(ABQLErrors.AbqlMissingBracket);
		}
		

		/// <summary>
		/// Builds finalSql in this order. A top-level query starts with SET Dateformat DMY and the
		/// isolation-level line. Then come SELECT, FROM ABDocs T0, the joins, WHERE, GROUP BY when
		/// aggregates exist, and HAVING. A top-level query ends with ORDER BY. A sub-query selects
		/// only the document id column.
		/// </summary>
		private void CreateFinalSql()
		{
			var sb = new StringBuilder();
			if (!IsSubQuery)
				sb.Append("SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED\r\n");
			// Without aggregates, Distinct removes rows repeated by joins. With aggregates, the
			// GROUP BY below already yields one row per document, and the aggregate texts join the
			// select list.
			if (IsSubQuery)
				sb.Append("SELECT Distinct T0." + DBTables.ABDocs.DocID + " AS " + ENTITY_ID + "\r\n");
			else if (aggregates.Length == 0)
				sb.Append("SELECT Distinct T0." + DBTables.ABDocs.DocID + " AS " + ENTITY_ID + ", T0." + DBTables.ABDocs.TStamp + "\r\n");
			else
				sb.Append("SELECT T0." + DBTables.ABDocs.DocID + " AS " + ENTITY_ID + ", T0." + DBTables.ABDocs.TStamp + ", " + aggregates + "\r\n");
			sb.Append("FROM " + DBTables.Names.ABDocs + " T0 WITH (NOLOCK)\r\n");

			// Manager searches add two joins. MER keeps rights rows of viewer, recipient or
			// administrator type. ME links each row's principal to the direct or all-employees
			// relation table, chosen by crossData.
			if ((crossData == CrossDataSearch.MyDirectEmployees || crossData == CrossDataSearch.SpecificEmployees))
			{
				string dRJoin = string.Format(
						"INNER JOIN {0} {1} WITH (NOLOCK) ON {2}.{3} = {1}.{4} AND {1}.{5} IN ({6},{7},{8})\r\n",
						DBTables.Names.ABDocRights, ManagerEmployeeRightsJoinAlias, 
						"T0", DBTables.ABDocs.DocID, DBTables.ABDocRights.DocID,
						DBTables.ABDocRights.AccessRight, (int)DocRightsEnum.VIEWER,
						(int)DocRightsEnum.RECIPIENT, (int)DocRightsEnum.ADMINISTRATOR);

				string mERJoin = string.Format(
						"INNER JOIN {0} {1} WITH (NOLOCK) ON {2}.{3} = {4}.{5}\r\n",
						crossData == CrossDataSearch.MyDirectEmployees
							? DBTables.Names.ABManagerEmployeeRelations
							: DBTables.Names.ABManagerAllEmployeeRelations,
						ManagerEmployeeTableAlias,
						ManagerEmployeeRightsJoinAlias, DBTables.ABDocRights.PrincipalID,
						ManagerEmployeeTableAlias, DBTables.ABManagerEmployeeRelations.EmployeeID);

				// Inserted at the front of joins, with MER ahead of ME because ME's ON clause
				// refers to MER. Both end up ahead of every join added by directives or objects
				// during parsing.
				joins.Insert(0, dRJoin + mERJoin);
			}

			if (joins.Length > 0)
				sb.Append(joins);

			// Cross-data searches always append conditions that start with AND, so an empty WHERE
			// gets "1 = 1" for them to attach to.
			if (whereClause.ToString().Trim().Length == 0 && (crossData == CrossDataSearch.CrossOrganization
				|| crossData == CrossDataSearch.MyDirectEmployees || crossData == CrossDataSearch.SpecificEmployees))
				whereClause.Append("1 = 1");

			// Empty or blank where text produces no WHERE at all, and then none of the conditions
			// below is added.
			if (whereClause.Length > 0 && whereClause.ToString().Trim().Length > 0)
			{
				if (Relational && !string.IsNullOrEmpty(folderFilter))
					whereClause.Append(" AND ").Append(folderFilter);

				// Excludes documents whose FromUser differs from userID and whose Status is draft,
				// saved or waiting to publish. Without a User directive, userID is 0 here.
				if (crossData == CrossDataSearch.CrossOrganization)
					whereClause.AppendFormat(
						" AND T0.DocID NOT IN (SELECT DocID FROM ABDocs WHERE FromUser <> {0} AND Status IN ({1}, {2}, {3}))",
						userID, (int)StatusEnum.Draft, (int)StatusEnum.Saved, 
						(int)StatusEnum.WaitingToPublish );
				// For example, UserID 12 with employees 7 and 9 gives " AND ME.ManagerID = 12 And
				// ME.EmployeeID In (7,9)".
				if (crossData == CrossDataSearch.MyDirectEmployees || crossData == CrossDataSearch.SpecificEmployees)
				{
					whereClause.AppendFormat(" AND {0}.{1} = {2}", ManagerEmployeeTableAlias,
						DBTables.ABManagerEmployeeRelations.ManagerID, UserID);

					if (crossData == CrossDataSearch.SpecificEmployees)
					{
						if (employeeIDs.Count == 0)
							throw new ABQLException(ABQLErrors.AbqlInvalidDirective, 
								"Expected one or more employees defined.");

						whereClause.AppendFormat(" And {0}.{1} In ({2})",
							ManagerEmployeeTableAlias, DBTables.ABManagerEmployeeRelations.EmployeeID,
							string.Join(",", employeeIDs.ConvertAll(x => x.ToString()).ToArray()));
					}
				}
				// Only leading and trailing CR and LF are trimmed, so line breaks copied from the
				// query don't open or close the WHERE text; spaces and inner line breaks stay.
				sb.Append("WHERE " + whereClause.ToString().Trim(new[]{ '\r', '\n' }));
			}
			// Grouping by id and timestamp covers the two plain columns in the aggregate SELECT.
			if (aggregates.Length > 0)
				sb.Append("GROUP BY T0.DocID, T0.TStamp\r\n");

			// first check if found having in query, then check if a having clause
			// word was entered but no condition exists
			if (havingClause.Length > 0)
			{
				// havingClause begins with the whitespace copied after the word having. Text that
				// is only whitespace therefore counts as no condition, and that same whitespace
				// separates HAVING from the condition.
				if (havingClause.ToString().Trim().Length == 0)
					throw new ABQLException(ABQLErrors.AbqlNoDataInHavingClause);
				else
					sb.Append("HAVING" + havingClause);
			}
			// user wrote "having" but there is nothing after it
			else if (curSB == havingClause)
				throw new ABQLException(ABQLErrors.AbqlNoDataInHavingClause);
			// Sub-queries get neither the SET line nor ORDER BY; the SET line of the query they
			// are injected into precedes them.
			if(!IsSubQuery)
			{
				sb.Insert(0, SQL_SET_DATE_FORMAT + "\r\n");
				sb.Append(ORDER_BY_ID);
			}
			
			finalSql = sb.ToString();
		}

		/// <summary>
		/// Allows only one having per query, and only at bracket depth 0. After it, all output goes
		/// to havingClause and never switches back to WHERE.
		/// </summary>
		private void handleHaving()
		{
			// having clause already exists, so error.
			if (havingClause.Length > 0)
				throw new ABQLException(ABQLErrors.AbqlMoreThanOneHaving);

			// having clause must not exist inside brackets
			if (bracketCount > 0)
				throw new ABQLException(ABQLErrors.AbqlHavingNotTopLevel);

			curSB = havingClause;
		}

		/// <summary>
		/// Matches the word against the aggregate names. Inside having, it opens a fresh builder
		/// holding the aggregate name, so the bracketed argument that follows is collected
		/// separately until handleAggregateEnd. That argument may include object paths, which
		/// handleChild refuses directly in HAVING.
		/// </summary>
		private bool handleAggregate(string word)
		{
			string strippedWord = word.ToLower();
			for (int i = 0; i < AVAIL_AGGREGATES.Length; i++)
			{
				// found aggregate function
				if (AVAIL_AGGREGATES[i].Equals(strippedWord))
				{
					// but currently aren't in have mode, so error
					if (curSB != havingClause && strippedWord != "max")
						throw new ABQLException(ABQLErrors.AbqlAggregateOutOfHaving, word);

					// Position i is turned back into a member with Enum.ToObject, which names the
					// matched member only while the enum's values run 0, 1, 2 in order.
					ReservedWords.Aggregates aggregate = (ReservedWords.Aggregates)Enum.ToObject(
						typeof(ReservedWords.Aggregates), i);

					// open a new string builder for future handling of aggregates
					curSB = new StringBuilder();
					// Appends the member's declared name, not the user's spelling.
					curSB.Append(aggregate);

					// The depth before the "(", e.g. 0 at top level; the ")" that returns the
					// depth to this value ends the aggregate.
					aggregateBracketCount = bracketCount;

					return true;

				}
			}

			return false;
		}

		/// <summary>
		/// Copies the finished aggregate text into both the SELECT list and the HAVING clause. It
		/// then returns output to havingClause, so a following comparison such as &gt; 2 is written
		/// after it. For example, having Count(...) &gt; 2 puts Count(...) in SELECT and Count(...)
		/// &gt; 2 in HAVING.
		/// </summary>
		private void handleAggregateEnd()
		{
			// Several aggregates are separated by ", " in the SELECT list.
			if (aggregates.Length > 0)
				aggregates.Append(", ");

			aggregates.Append(curSB);
			havingClause.Append(curSB);

			// special handling - make havingClause the curSB and put the
			// aggregate in its place
			curSB = havingClause;

			aggregateBracketCount = -1;
		}

		/// <summary>
		/// Turns a date constant into a date literal or range through handleDateFunction. Today and
		/// the This names use count 0 with LastX. Yesterday and the Last names use count 1 with
		/// LastX. Tomorrow and the Next names use count 1 with NextX. Previous and Following read
		/// their count from the next word. Any other word returns null, so InternalParse tries the
		/// next handler.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", 
			"CA1302:DoNotHardcodeLocaleSpecificStrings")]
		private string parseDateConstant(string word) 
		{
			string strippedWord = word.ToLower();
			bool found = false;
			for (int i = 0; i < AVAIL_DATE_CONSTS.Length && !found; i++)
				found = AVAIL_DATE_CONSTS[i].Equals(strippedWord);

			if (!found)
				return null;

			// ReSharper disable RedundantEmptySwitchSection
			ReservedWords.DateConstants dateConst = 
				(ReservedWords.DateConstants)Enum.Parse(typeof(ReservedWords.DateConstants),
				word, true);

			// These defaults serve Previous and Following, which keep the Days unit because the
			// unit switch below has no case for them.
			ReservedWords.Functions function = ReservedWords.Functions.LastX;
			ReservedWords.DateUnits unit = ReservedWords.DateUnits.Days;
			int val = 0;
			// handle different cases - difference between todays, nexts, and
			// lasts is their starting date - today for todays, today + val for
			// nexts, and today - val for lasts.
			// in all cases the ending date is start date + val and + a function
			// indicator depending on the date keyword (this -> lastX, next -> 
			// nextX, last -> lastX)
			// ReSharper disable RedundantEmptySwitchSection
			switch(dateConst)
			{
				case ReservedWords.DateConstants.Today:
				case ReservedWords.DateConstants.ThisWeek:
				case ReservedWords.DateConstants.ThisMonth:
				case ReservedWords.DateConstants.ThisQuarter:
				case ReservedWords.DateConstants.ThisYear:
					val = 0;
					function = ReservedWords.Functions.LastX;
					break;

				case ReservedWords.DateConstants.Yesterday:
				case ReservedWords.DateConstants.LastWeek:
				case ReservedWords.DateConstants.LastMonth:
				case ReservedWords.DateConstants.LastQuarter:
				case ReservedWords.DateConstants.LastYear:
					val = 1;
					function = ReservedWords.Functions.LastX;
					break;

				case ReservedWords.DateConstants.Tomorrow:
				case ReservedWords.DateConstants.NextWeek:
				case ReservedWords.DateConstants.NextMonth:
				case ReservedWords.DateConstants.NextQuarter:
				case ReservedWords.DateConstants.NextYear:
					val = 1;
					function = ReservedWords.Functions.NextX;
					break;

				case ReservedWords.DateConstants.Following:
					function = ReservedWords.Functions.NextX;
					break;

				case ReservedWords.DateConstants.Previous:
					function = ReservedWords.Functions.LastX;
					break;
				default:
					// never here
					break;
			}	// ReSharper restore RedundantEmptySwitchSection

			// parse val from next word
			if (dateConst == ReservedWords.DateConstants.Previous 
				|| dateConst == ReservedWords.DateConstants.Following) 
			{
				try 
				{
					// The count word is consumed and never copied to the SQL; a non-numeric word
					// raises AbqlDateFuncValueNan, naming that word.
					val = int.Parse(word = nextWord());
				}
				catch (FormatException) 
				{
					throw new ABQLException(ABQLErrors.AbqlDateFuncValueNan, 
						word, dateConst.ToString());
				}
			}

			// parse unit from the date constant
			// ReSharper disable RedundantEmptySwitchSection
			switch(dateConst)
			{
				// The unit follows the period named in the constant; Today, Yesterday and Tomorrow
				// use days.
				case ReservedWords.DateConstants.Today:
				case ReservedWords.DateConstants.Yesterday:
				case ReservedWords.DateConstants.Tomorrow:
					unit = ReservedWords.DateUnits.Days;
					break;
				case ReservedWords.DateConstants.ThisWeek:
				case ReservedWords.DateConstants.LastWeek:
				case ReservedWords.DateConstants.NextWeek:
					unit = ReservedWords.DateUnits.Weeks;
					break;
				case ReservedWords.DateConstants.ThisMonth:
				case ReservedWords.DateConstants.LastMonth:
				case ReservedWords.DateConstants.NextMonth:
					unit = ReservedWords.DateUnits.Months;
					break;
				case ReservedWords.DateConstants.ThisQuarter:
				case ReservedWords.DateConstants.LastQuarter:
				case ReservedWords.DateConstants.NextQuarter:
					unit = ReservedWords.DateUnits.Quarters;
					break;
				case ReservedWords.DateConstants.ThisYear:
				case ReservedWords.DateConstants.LastYear:
				case ReservedWords.DateConstants.NextYear:
					unit = ReservedWords.DateUnits.Years;
					break;
			}	// ReSharper restore RedundantEmptySwitchSection
			// ReSharper restore RedundantEmptySwitchSection
			return handleDateFunction(val, function, unit);
		}

		/// <summary>
		/// Needs a preceding column that EnumFields treats as an enum. The value word is looked up
		/// for that column and the result appended; an unknown value is reported together with the
		/// column.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", 
			"CA1302:DoNotHardcodeLocaleSpecificStrings")]
		private void parseEnum(string word) 
		{
			if (lastColumn == null)
				throw new ABQLException(ABQLErrors.AbqlNoColumnInContext, word);

			if (!EnumFields.IsEnumField(lastColumn))
				throw new ABQLException(ABQLErrors.AbqlColumnNotEnum,
					lastColumn.GetType().Name + "." + lastColumn);

			try 
			{
				curSB.Append(EnumFields.GetValue(lastColumn, word));
			}
			catch (ArgumentException) 
			{
				throw new ABQLException(ABQLErrors.AbqlEnumValueNotFound,
					word, lastColumn.ToString());
			}

		}

		/// <summary>
		/// Parses a date function call such as LastX(3, Weeks), checking each piece in order: "(",
		/// an integer count, ",", a DateUnits name in any case, and ")". The whole call is replaced
		/// by a date literal or range. Returns false without consuming input when the word isn't a
		/// function name.
		/// </summary>
		private bool parseFunction(string word)
		{
			string strippedWord = word.ToLower();
			bool found = false;
			ReservedWords.Functions function = ReservedWords.Functions.LastX;

			for (int i = 0; i < AVAIL_FUNCTIONS.Length && !found; i++)
			{
				if (AVAIL_FUNCTIONS[i].Equals(strippedWord))
				{
					function = (ReservedWords.Functions)Enum.Parse(typeof(ReservedWords.Functions),
						word, true);
					found = true;
				}
			}

			if (!found)
				return false;

			if (!nextWord().Equals("("))
				throw new ABQLException(ABQLErrors.AbqlNoBracketAfterFunction, function.ToString());

			int val;
			ReservedWords.DateUnits unit;
			try 
			{
				// word is reassigned at each step, so every error message names the word actually
				// found.
				val = int.Parse(word = nextWord());
			}
			catch (FormatException) 
			{
				throw new ABQLException(ABQLErrors.AbqlDateFuncValueNan, word, 
					function.ToString());
			}

			if (!",".Equals(word = nextWord()))
				throw new ABQLException(ABQLErrors.AbqlDateFuncMissingUnit,
					function.ToString(), word);

			try 
			{
				unit = (ReservedWords.DateUnits)Enum.Parse(typeof(ReservedWords.DateUnits),
					word = nextWord(), true);
			}
			catch (ArgumentException) 
			{
				throw new ABQLException(ABQLErrors.AbqlDateFuncInvalidUnit,
					word, function.ToString());
			}

			if (!")".Equals(word = nextWord()))
				throw new ABQLException(ABQLErrors.AbqlMissingFuncCloseBracket,
					function.ToString(), word);

			curSB.Append(handleDateFunction(val, function, unit));

			return true;
		}

		/// <summary>
		/// Computes a start date1 and an end date2 from today, then uses lastOperator to choose
		/// what to write: the full range for = and !=, one end otherwise. Days with a count above 1
		/// give a span from today. Weeks, months, quarters and years always give one whole calendar
		/// period that many units away, so LastX(3, Weeks) is a single week three weeks back.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", 
			"CA1302:DoNotHardcodeLocaleSpecificStrings")]
		private string handleDateFunction(int val, ReservedWords.Functions func, ReservedWords.DateUnits unit) 
		{
			// LastX moves backward; every other function moves forward.
			int mult = (func == ReservedWords.Functions.LastX ? -1 : 1);

			// The time of day is dropped later, because getSQLDate writes only the date followed
			// by 00:00 or 23:59.
			DateTime date1 = DateTime.Now;
			DateTime date2 = date1;

			switch(unit)
			{
				case ReservedWords.DateUnits.Days:
					// Count 0 leaves both dates on today.
					if (val == 0)
						break;

					// Count 1 means a single day: Yesterday and Tomorrow set date1 = date2 to one
					// day away.
					if (val == 1)
					{
						date1 = date2 = date1.AddDays(val * mult);
						break;
					}

					// Larger counts span from today: Previous 7 gives today minus 7 to today, and
					// Following 3 gives today to today plus 3.
					switch(func)
					{
						case ReservedWords.Functions.LastX:
							date1 = date1.AddDays(val * mult);
							break;
						case ReservedWords.Functions.NextX:
							date2 = date1.AddDays(val * mult);
							break;
					}
					break;
				case ReservedWords.DateUnits.Weeks:
					// DayOfWeek counts Sunday as 0, so this lands on a Sunday. On a Wednesday (3)
					// with LastWeek, the offset is -3 + 1 * -1 * 7 = -10 days, the Sunday of the
					// previous week, and date2 is the Saturday six days later.
					date1 = date1.AddDays(-(int)date1.DayOfWeek + val * mult * 7);
					date2 = date1.AddDays(6);
					break;
				case ReservedWords.DateUnits.Months:
					// Moves by the count in months, then back to day 1; date2 is that month's last
					// day, e.g. day 1 + 30 - 1 = day 30 for a 30-day month.
					date1 = date1.AddMonths(val * mult);
					date1 = date1.AddDays(-(date1.Day) + 1);
					date2 = date1.AddDays(DateTime.DaysInMonth(date1.Year, date1.Month) - 1);
					break;
				// In month 8 with NextQuarter, (8 - 1) % 3 = 1 moves back to month 7, and + 1 * 1
				// * 3 reaches month 10. date1 is day 1 of month 10, and date2 is the last day of
				// month 12.
				case ReservedWords.DateUnits.Quarters:
					// move start date to the first month of its quarter, then
					// move by val quarters
					date1 = date1.AddMonths(-((date1.Month - 1) % 3) + mult * val * 3);
					// move to beginning of quarter
					date1 = date1.AddDays(-(date1.Day) + 1);
					// end date is now ahead by 2 months
					date2 = date1.AddMonths(2);
					// move to end of quarter
					date2 = date2.AddDays(DateTime.DaysInMonth(date2.Year, date2.Month) - 1);
					break;
				// Moves by the count in years, then to the first day via DayOfYear; date2 adds 364
				// or 365 days, reaching the last day of that year.
				case ReservedWords.DateUnits.Years:
					date1 = date1.AddYears(val * mult);
					date1 = date1.AddDays(-(date1.DayOfYear) + 1);
					date2 = date1.AddDays((DateTime.IsLeapYear(date1.Year) ? 366 : 365) - 1);
					break;
			}

			// select "between x and y" operator if "equals x",
			// or "not between" if "not equals x".
			//
			SQLOprIndex newLastOperator = lastOperator;
			string sqlDateStr;
			// For = the operator becomes Between and both ends are written; for != it becomes Not
			// Between. So X = ThisMonth turns into X Between '<first day> 00:00' And '<last day>
			// 23:59'.
			switch(lastOperator) 
			{
				case SQLOprIndex.Equals:
					newLastOperator = SQLOprIndex.Between;
					sqlDateStr = getSQLDate(date1, false) + " And " + getSQLDate(date2, true);
					break;
				case SQLOprIndex.NotEquals1:
				case SQLOprIndex.NotEquals2:
					newLastOperator = SQLOprIndex.NotBetween;
					sqlDateStr = getSQLDate(date1, false) + " And " + getSQLDate(date2, true);
					break;
					// end date of this week is compared
				case SQLOprIndex.GT:					
				// > and <= compare with the range end at 23:59, so > ThisMonth means after the
				// month and <= ThisMonth includes all of it. The second value of a between pair
				// also uses the end.
				case SQLOprIndex.LTEquals:
				case SQLOprIndex.BetweenAnd:
					sqlDateStr = getSQLDate(date2, true);
					break;
					// start date of this week is compared
				case SQLOprIndex.LT:	
				// Everything else, including < and >= and the first value after between, compares
				// with the start at 00:00.
				case SQLOprIndex.GTEquals:
				case SQLOprIndex.Between:
				case SQLOprIndex.Is:
				case SQLOprIndex.And:
				case SQLOprIndex.In:
				case SQLOprIndex.Or:
				case SQLOprIndex.None:
				case SQLOprIndex.NotBetween:
				default:
					sqlDateStr = getSQLDate(date1, false);
					break;
			}

			// special handling for equals, not equals, between, etc.
			if (newLastOperator != lastOperator) 
			{
				// Rewrites the operator already sitting in curSB: the text before lastOprStart,
				// then the new operator text, then whatever followed lastOprEnd. For example, "X =
				// " becomes "X  Between ", and the caller then appends the range.
				StringBuilder old = curSB;

				curSB = new StringBuilder(" ");
				appendOperator(newLastOperator, false);

				string prefix = old.ToString();
				string newStr = prefix.Substring(0, lastOprStart) 
					+ curSB + (prefix.Length > lastOprEnd 
					? prefix.Substring(lastOprEnd) : string.Empty);

				curSB = old;
				// The same builder object is cleared and refilled rather than replaced, because
				// fields such as whereClause may point at it.
				old.Length = 0;
				old.Append(newStr);
			}

			// Between and NotBetween are kept, so the coming and is read as BetweenAnd; any other
			// operator is used up by one date.
			if (lastOperator != SQLOprIndex.Between && lastOperator != SQLOprIndex.NotBetween)
				lastOperator = SQLOprIndex.None;

			return sqlDateStr;
		}

		/// <summary>
		/// Quoted date with 00:00 for a range start or 23:59 for a range end.
		/// </summary>
		private string getSQLDate(DateTime date, bool dayEnd) 
		{
			return "'" + (date.ToString(SQL_DATE_FORMAT)) + 
				(dayEnd ? " 23:59'" : " 00:00'");
		}

		/// <summary>
		/// Quoted date without a time, used for unquoted DateTime placeholders.
		/// </summary>
		private string getSQLDate(DateTime date) 
		{
			return "'" + (date.ToString(SQL_DATE_FORMAT)) + "'";
		}

		private bool handleSQLKeyword(string word)
		{
			bool found = false;
			
			// ReSharper disable once PossibleNullReferenceException
			if (SUPPORTED_SQL_KEYWORDS.Contains(word.ToLower()))
			{
				curSB.Append(word);
				found = true;
			}

			return found;
		}

		/// <summary>
		/// The last handler in the chain. It logs the whole query and the word at info level on
		/// every call, and swallows any logging failure so it can't abort parsing. It accepts
		/// SEARCHID followed by a 64-bit integer, or a plain 64-bit integer; anything else is a
		/// syntax error naming the word.
		/// </summary>
		private void handleNumbers(string word)
		{
			long num;
			try
			{
				Log.GetLog().Info("handleNumbers abql: " + abql);
				Log.GetLog().Info("handleNumbers recieved word " + word);
			}
			catch (Exception){}
			// A minus sign is a separator, so -5 arrives here as 5, after the "-" has already been
			// copied.
			if(word.StartsWith(SearchIdPrefix) && long.TryParse(word.Substring(SearchIdPrefix.Length), out num))
			{
				curSB.Append(word);
			}
			else if(long.TryParse(word, out num))
			{
				curSB.Append(word);
			}
			else
			{
				try
				{
					Log.GetLog().Error("handleNumbers failed on word " + word);
				}
				catch (Exception){}
				throw new ABQLException(ABQLErrors.AbqlSyntaxError, word);
			}
		}

		/// <summary>
		/// Each Doc starts a new path from the same root instance, which is created on first use
		/// with this parser and no parent.
		/// </summary>
		private void createDocObject()
		{
			// first object, hasn't been created yet.
			if (docObject == null)
				docObject = curObject = new QLObject(this, null, "Doc");
			// if doc root has been created, not current object
			else
				curObject = docObject;
		}


		/// <summary>
		/// Resolves one path step through the keyword rules of the current object's type. A column
		/// is written as alias.column, a special field as the object's ID column, and an object
		/// becomes the new tip of the path; any other result writes nothing. Paths are refused
		/// directly in HAVING but allowed inside an aggregate, whose argument goes to a temporary
		/// builder.
		/// </summary>
		private void handleChild(string word)
		{
			// object handling is disabled in having clause, only accepts aggregates
			if (curSB == havingClause)
				throw new ABQLException(ABQLErrors.AbqlNonAggregateInHaving,
					curObject.FullPath + "." + word);
			
			string suffix;

			object objType;
			ObjectType queriedObjType =
				KeyWord.GetKeyWord(curObject.ObjType).ParseChild(word, out objType, out suffix);
			// ReSharper disable RedundantEmptySwitchSection
			switch (queriedObjType)
			{
				case ObjectType.Column :
					handleColumn(objType);
					break;
				case ObjectType.SpecialField :
					handleField((ReservedWords.Fields)objType);
					break;
				case ObjectType.Object :
					handleObject(word, (ReservedWords.Objects)objType, suffix);
					break;
			}	// ReSharper restore RedundantEmptySwitchSection
		}

		/// <summary>
		/// The enum type name of the column value must also be a DBTables.Names member; a value of
		/// DBTables.ABDocs, for instance, maps to table ABDocs, whose alias comes from the current
		/// object. The value is kept in lastColumn for a following {enum} value.
		/// </summary>
		private void handleColumn(object column)
		{
			DBTables.Names tableName = (DBTables.Names)
				Enum.Parse(typeof(DBTables.Names), column.GetType().Name, false);

			string alias = curObject.GetTableAlias(tableName, crossData);
			string dbColumn;
			switch (column.ToString())
			{
				// EndDate is written as the DueDate column.
				case "EndDate":
					dbColumn = "DueDate";
					break;
				// Produces "<alias>.AccountID = <UserID> And <alias>.ScheduledTo", so the
				// following operator applies to ScheduledTo while rows are limited to the current
				// user. A User directive must come earlier in the query, or UserID is 0.
				case "ScheduledTo":
					dbColumn = string.Format("AccountID = {0} And {1}.{2}", UserID, alias, column);
					break;
				// Same user restriction, comparing the Description column.
				case "DescriptionSpecialHandling":
					{
						dbColumn = string.Format("AccountID = {0} And {1}.{2}", UserID, alias, "Description");
						break;
					}
				default:
					dbColumn = column.ToString();
					break;
			}
			curSB.Append(alias + "." + dbColumn);
			lastColumn = column;
		}

		/// <summary>
		/// Writes the current object's ID column, qualified by its main alias, and records it for
		/// {enum} lookups.
		/// </summary>
		private void handleField(ReservedWords.Fields field)
		{
			string prefix = curObject.MainTableAlias + ".";
			
			string column = prefix + curObject.IDColumn;

			// handle special case of TemplateID because it can be 0, therefore
			// we need to compare with an ISNULL to avoid equals an empty JOIN column
			// for example:
			// RepeatingInfo.TemplateID=0 is really 
			// RepeatingInfo.TemplateID=0 and RepeatingInfo.ABTemplates.TemplateID=0
			if (curObject.MainTable.ToString() == DBTables.Names.ABTemplates.ToString() && 
				curObject.IDColumn.ToString() == DBTables.ABTemplates.TemplateID.ToString() &&
				lastOperator == SQLOprIndex.And)
			{
				// Applies only to ABTemplates.TemplateID right after an And, giving
				// ISNULL(<alias>.TemplateID,0).
				column = string.Format("ISNULL({0},0)",column);
			}
			
			curSB.Append(column);
			lastColumn = curObject.IDColumn;
		}

		/// <summary>
		/// Moves the path to the named child object. Then it opens an AllRecipients section, writes
		/// a custom-field value column, or waits for a further child.
		/// </summary>
		private void handleObject(string name, ReservedWords.Objects obj, string suffix)
		{
			curObject = curObject.GetChild(name, obj, suffix);
			// ReSharper disable RedundantEmptySwitchSection
			switch (obj)
			{
				case ReservedWords.Objects.AllRecipients:
					handleAllRecipients();
					break;
				
				case ReservedWords.Objects.F:
					handleCustomField();
					break;

				default:
					expectChild = true;
					break;
			}// ReSharper restore RedundantEmptySwitchSection
		}

		/// <summary>
		/// The object's suffix must parse as a 64-bit field id. Client-side searches always use the
		/// string value column. Server-side searches look the field up in FieldCache and pick the
		/// column by data type: BOOL and LOOKUP use IntValue, FLOAT uses FloatValue, DATE uses
		/// DateValue, and others use StringValue.
		/// </summary>
		private void handleCustomField()
		{
			long fieldID;

			// parse the field id
			try
			{
				fieldID = long.Parse(curObject.Suffix);
			}
			catch (FormatException)
			{
				throw new ABQLException(ABQLErrors.AbqlCustomFieldIdNan,
					curObject.Suffix);
			}

			DBTables.ABCustomFields type;

			// handle sql requests form clients
			if (clientSide)
			{
				type = DBTables.ABCustomFields.StringValue;
			}
				// if request from server side - we need to distinguish the value types
				// of the custom field
			else
			{
				// get custom field metadata
				SelraNia.Common.Entities.Field field = FieldCache.GetField(fieldID);

				// custom field not found
				if (field == null)
					throw new ABQLException(ABQLErrors.AbqlCustomFieldNotFound,
						curObject.Suffix);

				switch (field.DataType)
				{
					case FieldDataTypeEnum.BOOL:
						type = DBTables.ABCustomFields.IntValue;
						break;
					case FieldDataTypeEnum.FLOAT:
						type = DBTables.ABCustomFields.FloatValue;
						break;
					case FieldDataTypeEnum.DATE:
						type = DBTables.ABCustomFields.DateValue;
						break;
					case FieldDataTypeEnum.LOOKUP:
						type = DBTables.ABCustomFields.IntValue;
						break;
					default:
						type = DBTables.ABCustomFields.StringValue;
						break;
				}
			}

			// append the appropriate column name from the custom fields
			// table
			curSB.Append(curObject.MainTableAlias + "." + type);
		}

		/// <summary>
		/// Turns AllRecipients(condition) into Not Exists (Select alias.id Where condition),
		/// writing the condition with its operators reversed, so = 2 inside becomes &lt;&gt; 2 and
		/// no row may fail the comparison. Outside WHERE mode it writes and consumes nothing.
		/// </summary>
		private void handleAllRecipients()
		{
			// we need to place 'where not exists' subquery inside the where
			//  clause so we make sure there isn't inside having
			if (curSB != whereClause)
				return;
			// The "(" right after the object is consumed here and not copied, because the Not
			// Exists text below already opens a bracket.
			if (!nextWord().Equals("("))
				throw new ABQLException(ABQLErrors.AbqlAllRecipsNoBracket);
			// Records the depth before this bracket, then counts the bracket. The ")" that brings
			// the depth back ends the section and resets the marker.
			allRecipsBracketCount = bracketCount++;
			curSB.Append(string.Format("Not Exists (Select {0}.{1} Where ",
				curObject.MainTableAlias, curObject.IDColumn) );
			// The next word is read as a child of the object, with no "." needed.
			inObjectConnection = true;
		}

		/// <summary>
		/// Recognises an operator, stores it in lastOperator and returns true; the caller writes
		/// its text. Symbols split by the tokenizer and two-word forms are included, and position
		/// is advanced past any extra character or word absorbed.
		/// </summary>
		private bool parseOperator(string word)
		{
			word = word.ToLower();

			int oldPosition = position - word.Length;

			// parse 2 character operators
			SQLOprIndex oprIndex = SQLOprIndex.None;
			// Only symbols can combine here: the word must be the first character of a longer
			// operator, and the next input character must be its second. So "<" followed by ">"
			// becomes <>, and the ">" is consumed. For word operators the second letter would
			// already be part of the same word.
			for (
				int i = 0;
				i < SQL_OPERATORS.Length;
				i++)
			{
				if (
					!SQL_OPERATORS[i].Equals(word) && SQL_OPERATORS[i].StartsWith(word) &&
						abql[position] == SQL_OPERATORS[i][1])
				{
					oprIndex = (SQLOprIndex)Enum.ToObject(typeof(SQLOprIndex), i);
					position++;
					break;
				}
			}

			// look for first word operator
			if (oprIndex == SQLOprIndex.None)
			{
				// Exact match of a one-word operator such as and or in.
				for (int i = 0; i < SQL_OPERATORS.Length; i++)
				{
					if (SQL_OPERATORS[i].Equals(word))
					{
						oprIndex = (SQLOprIndex)Enum.ToObject(typeof(SQLOprIndex), i);
						break;
					}
				}
			}

			// special case handling - preview one word ahead to combine
			// "is not" or "not between", or "not in"
			string nextWord;
			int endPos;
			// Two-word forms are not between, not in and is not. previewWord reads ahead without
			// copying. On a match, position jumps past the second word, dropping the whitespace
			// between the two words, and getOperatorString supplies its own space.
			switch (oprIndex)
			{
				case SQLOprIndex.Not :
					nextWord = previewWord(true, out endPos);
					if (nextWord.Equals(SQL_OPERATORS[(int)SQLOprIndex.Between]))
					{
						oprIndex = SQLOprIndex.NotBetween;
						position = endPos;
					}
					else if (nextWord.Equals(SQL_OPERATORS[(int)SQLOprIndex.In]))
					{
						oprIndex = SQLOprIndex.NotIn;
						position = endPos;
					}
					break;
				case SQLOprIndex.Is :
					nextWord = previewWord(true, out endPos);
					if (nextWord.Equals(SQL_OPERATORS[(int)SQLOprIndex.Not]))
					{
						oprIndex = SQLOprIndex.IsNot;
						position = endPos;
					}
					break;
			}

			// In x between 1 and 5 the and belongs to the between, so it becomes BetweenAnd. It is
			// written as And, is never reversed, and tells date constants to use the range end.
			if (oprIndex == SQLOprIndex.And && (lastOperator == SQLOprIndex.Between || lastOperator == SQLOprIndex.NotBetween))
				oprIndex = SQLOprIndex.BetweenAnd;

			// if found a new operator, save it
			if (oprIndex != SQLOprIndex.None)
				lastOperator = oprIndex;

			return (oprIndex != SQLOprIndex.None);
		}

		/// <summary>
		/// Changes the last operator to its reverse (! to ==, < to >, etc.)
		/// </summary>
		private void reverseOperator()
		{
			// replace the last operator with its reverse index (! to =, < to >=, etc.)
			lastOperator = reverseOperator(lastOperator);

			// Operators without a reverse write nothing.
			if (lastOperator != SQLOprIndex.None)
				appendOperator(lastOperator, true);
		}

		/// <summary>
		/// Reverses an operator string (! to =, < to >=, etc.)
		/// </summary>
		public static string ReverseOperator(string opr)
		{
			// Unknown text maps to None and yields an empty string. Otherwise "<" gives ">=",
			// "between" gives "Not Between", and "=" gives "<>".
			string temp = opr.ToLower();

			SQLOprIndex oprIndex = SQLOprIndex.None;
			for (int i = 0; i < SQL_OPERATORS.Length && oprIndex == SQLOprIndex.None ; i++)
			{
				if(SQL_OPERATORS[i].Equals(temp))
				{
					oprIndex = (SQLOprIndex)i;
				}
			}

			// create temporary index for the last operator, replace by its reverse
			// or self-index (for example is stays 'is')
			return getOperatorString(reverseOperator(oprIndex));
		}

		/// <summary>
		/// Reverese an operator index to the reverse operator (! to =, < to >=, etc.)
		/// </summary>
		private static SQLOprIndex reverseOperator(SQLOprIndex opr)
		{
			// ReSharper disable RedundantEmptySwitchSection
			switch (opr)
			{
				// Each reverse is the logical negation: > pairs with <=, < with >=, and = with <>;
				// not has no reverse.
				case SQLOprIndex.Between :
					return SQLOprIndex.NotBetween;
				case SQLOprIndex.Equals :
					return SQLOprIndex.NotEquals2;
				case SQLOprIndex.GT :
					return SQLOprIndex.LTEquals;
				case SQLOprIndex.GTEquals :
					return SQLOprIndex.LT;
				case SQLOprIndex.Is :
					return SQLOprIndex.IsNot;
				case SQLOprIndex.IsNot :
					return SQLOprIndex.Is;
				case SQLOprIndex.LT :
					return SQLOprIndex.GTEquals;
				case SQLOprIndex.LTEquals :
					return SQLOprIndex.GT;
				case SQLOprIndex.Not :
					return SQLOprIndex.None;
				case SQLOprIndex.NotBetween :
					return SQLOprIndex.Between;
				case SQLOprIndex.NotEquals1 :
				case SQLOprIndex.NotEquals2 :
					return SQLOprIndex.Equals;
				// BetweenAnd stays itself, so the And inside a reversed between is kept.
				case SQLOprIndex.BetweenAnd :
					return opr;
				case SQLOprIndex.In :
					return SQLOprIndex.NotIn;
				case SQLOprIndex.NotIn :
					return SQLOprIndex.In;
				default:
					return SQLOprIndex.None;
			}	// ReSharper restore RedundantEmptySwitchSection
		}

		/// <summary>
		/// Writes the operator text. When asked, it also records where that text starts and ends in
		/// curSB, for a later in-place rewrite.
		/// </summary>
		private void appendOperator(SQLOprIndex opr, bool modifyOprPositions) 
		{
			if (modifyOprPositions)
				lastOprStart = curSB.Length;

			curSB.Append(getOperatorString(opr));

			if (modifyOprPositions)
				lastOprEnd = curSB.Length;
		}

		private static string getOperatorString(SQLOprIndex opr) 
		{
			// Combined forms have fixed text. The others are title-cased from SQL_OPERATORS, so
			// between becomes Between and and becomes And, while symbols stay unchanged. None
			// writes nothing.
			switch (opr) 
			{
				case SQLOprIndex.IsNot :
					return "Is Not";
				case SQLOprIndex.NotBetween :
					return "Not Between";
				case SQLOprIndex.NotIn :
					return "Not In";
				case SQLOprIndex.BetweenAnd :
					return "And";
				case SQLOprIndex.None :
					return string.Empty;
				default :
					return culture.TextInfo.ToTitleCase(SQL_OPERATORS[(int)opr]);
			}
		}

		/// <summary>
		/// skips to the start of the next word and returns the word, moving the
		/// pointer to the end of the word
		/// </summary>
		private string nextWord() 
		{
			// skip whitespace
			copyWhitespace();

			// skip over comments
			copyComments();

			// skip over string literals
			if (!inObjectConnection) 
			{
				// When the previous word was like, an N is written after the copied whitespace, so
				// like 'abc' becomes like N'abc'.
				if ("like".Equals(word))
					curSB.Append("N");

				// Literals are copied whole into curSB and never returned as words; while a path
				// step is awaited they stay in the input.
				copyStrings();
			}

			// no more words
			if (position >= abql.Length)
				return null;

			// keeps the chars of the word
			string token = string.Empty;

			// keep the chars so long as they aren't word separators
			char ch = '\0';
			// Collects characters up to the next separator; a separator met first is itself the
			// word. Returns null only at the end of input.
			while(position < abql.Length && WORD_SEPERATORS.IndexOf(ch = abql[position]) == -1)
			{
				position++;
				token += ch.ToString();
			}

			// if no word but we stumbled upon a word seperator, the word is
			// the seperator, and continue from next spot (as word == string.Empty)
			if (token.Equals(string.Empty) && ch != '\0') 
			{
				position++;
				return ch.ToString();
			}
			
			return token;
		}

		/// <summary>
		/// preview a word ahead, advancing the pointer a few steps and move it back afterwards
		/// </summary>
		private string previewWord(bool lowercase, out int endPos) 
		{
			// Reads the next word into a scratch builder, so whitespace, comments or literals met
			// on the way aren't written twice, then restores position and curSB. endPos lets the
			// caller consume the word by assigning it to position.
			int oldPos = position;
			StringBuilder oldSB = curSB;
			curSB = new StringBuilder();
			string previewed = nextWord();
			endPos = position;
			curSB = oldSB;
			position = oldPos;
			return (lowercase ? previewed.ToLower() : previewed);
		}

		/// <summary>
		/// Copies space, CR, LF and tab to curSB, stopping at any other character or at the end.
		/// </summary>
		private void copyWhitespace() 
		{
			while (position < abql.Length) 
			{
				char ch = abql[position];
				if (ch != ' ' && ch != '\r' && ch != '\n' && ch != '\t')
					break;

				curSB.Append(ch);
				position++;
			}
		}

		private void copyComments() 
		{
			string twoChars = previewString(2);
			// -2 means no comment starts here.
			int end = -2;
			if (twoChars.Equals(INLINE_COMMENT_START)) 
			{
				end = abql.IndexOf(INLINE_COMMENT_END, position + 2);
				// unterminated comment
				if (end == -1) 
				{
					throw new ABQLException(ABQLErrors.AbqlUnterminatedComment);
				} 
				
				end += 2;
			} 
			else if (twoChars.Equals(LINE_COMMENT_START)) 
			{
				// if we don't find a newline, we are in the last line
				end = abql.IndexOf('\n', position + 2);
				// For "-- x\nA" it copies "-- x\n" and stops at A; without a line feed, the rest
				// of the input is taken.
				end = (end == -1 ? abql.Length : end + 1);
			}

			if(end > -1)
			{
				curSB.Append(abql.Substring(position, end - position));
				position = end;
			}

			copyWhitespace();
		}

		/// <summary>
		/// Copies a literal that starts with ' or N' through its closing quote, keeping doubled
		/// quotes inside it. Recursion then copies any following comment and any next literal.
		/// </summary>
		private void copyStrings() 
		{
			if (position >= abql.Length)
				return;

			if (abql[position] != '\'' && !SQL_UNICODE_STRING_START.Equals(previewString(2)))
				return;

			// The search starts after the opening quote, one character in for ' and two for N'.
			int end = position + (abql[position] == '\'' ? 1 : 2);
			bool endFound = false;


			while (!endFound) 
			{
				end = abql.IndexOf('\'', end);
				if (end == -1) 
				{
					throw new ABQLException(ABQLErrors.AbqlUnterminatedString);
				} 
				
				// For 'it''s', the search from index 1 finds the quote at 3, which is followed by
				// another quote. The search resumes at 5, stops at 6, and all 7 characters are
				// copied.
				if (previewString(end, 2).Equals(SQL_APOSTROPHE)) 
				{
					end += 2;
				} 
				else 
				{
					string str = abql.Substring(position, end - position + 1);
					
					// The following statement, fixes searches that include patterns that contains the
					// [ and ] characters.
					// ReSharper disable UseIndexedProperty
					if ("like".Equals(word))
						str = str.Replace("[", "[[]");
					// ReSharper restore UseIndexedProperty
					
					curSB.Append(str);

					if (closeParse) 
					{
						curSB.Append(")");
						closeParse = false;
					}

					endFound = true;
					position = end + 1;
				}
			}

			// continue handling comments
			copyComments();
			copyStrings();
		}

		private string previewString(int len) 
		{
			return previewString(position, len);
		}

		/// <summary>
		/// Returns up to len characters from startIndex, or fewer or none near the end of input, so
		/// two-character checks there simply fail instead of throwing.
		/// </summary>
		private string previewString(int startIndex, int len) 
		{
			if (startIndex > abql.Length)
				return string.Empty;

			if (startIndex + len > abql.Length)
				return abql.Substring(startIndex);
			
			return abql.Substring(startIndex, len);
		}

		/// <summary>
		/// Handles ? with an optional {text} right after it; the words and copied whitespace inside
		/// the braces form customValue for the event. With a QueryPlaceHolder handler, the value
		/// the handler sets is stored and written. Without a handler, the value must already be in
		/// placeholders from Params or an earlier #Param directive.
		/// </summary>
		private void handlePlaceholder()
		{
			int endPos;
			string customValue = null;
			if ("{".Equals(previewWord(false, out endPos)))
			{
				StringBuilder old = curSB;
				curSB = new StringBuilder();
				position = endPos;
				string word;
				// Reads up to "}", writing into a scratch builder; reaching the end of input first
				// is an unterminated-arguments error.
				while ((word = nextWord()) != null && !word.Equals("}"))
					curSB.Append(word);

				if (word == null)
				{
					throw new ABQLException(ABQLErrors.AbqlUnterminatedPlaceholderArgs);
				}

				customValue = curSB.ToString();
				curSB = old;
			}

			PlaceHolderEventArgs phArgs = new PlaceHolderEventArgs(customValue);

			// if event is delegated, fire event to gather info on how to handle
			// placeholders
			if (QueryPlaceHolder != null)
			{
				// fire event
				QueryPlaceHolder(this, phArgs);
				// Stored so that Params afterwards returns the values that were supplied.
				placeholders.Add(phArgs.Value);
				appendPlaceHolder(phArgs.Quote);
			}
			else
			{
				if (placeholderIndex >= placeholders.Count)
					throw new ABQLException(ABQLErrors.AbqlMissingPlaceholderParam,
						placeholderIndex.ToString());

				// else use the event-set values, or default to no quotes.
				appendPlaceHolder(phArgs.Quote);
			}

			// Advances in both branches, so the next ? takes the next stored value.
			placeholderIndex++;
		}

		/// <summary>
		/// Writes the value at placeholderIndex; a null value is an error. Quoted values are
		/// wrapped in single quotes, a DateTime as dd/MM/yyyy and a string with each ' doubled, so
		/// it's becomes 'it''s'. Unquoted, a DateTime gets getSQLDate's own quotes and anything
		/// else its ToString text.
		/// </summary>
		private void appendPlaceHolder(bool quote)
		{
			object value = placeholders[placeholderIndex];
			if (value == null)
				throw new ABQLException(ABQLErrors.AbqlPlaceholderValueNotSupplied,
					placeholderIndex.ToString());

			if (quote)
				curSB.Append('\'');
			if (value is DateTime)
				curSB.Append(quote ? ((DateTime)value).ToString(SQL_DATE_FORMAT) : getSQLDate((DateTime)value));
			else if (quote && value is string)
				curSB.Append(((string)value).Replace("'", "''"));
			else
				curSB.Append(value);
			if (quote)
				curSB.Append('\'');
		}

		/// <summary>
		/// Reads #Name(...) with the name in any case. The bracket content, with balanced inner
		/// brackets and copied whitespace, is collected in a scratch builder and passed to
		/// handleDirective, so none of it reaches the current clause. For example, #Folders(5,7)
		/// passes 5,7.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", 
			"CA1302:DoNotHardcodeLocaleSpecificStrings")]
		private void parseDirective(string word) 
		{
			ReservedWords.Directives directive;

			// get directive, throw exception for invalid
			try 
			{
				directive = (ReservedWords.Directives)
					Enum.Parse(typeof(ReservedWords.Directives), word, true);
			}
			catch (ArgumentException) 
			{
				throw new ABQLException(ABQLErrors.AbqlInvalidDirective, word);
			}

			StringBuilder inCurrSB = curSB;
			curSB = new StringBuilder();

			if (!"(".Equals(nextWord()))
				throw new ABQLException(ABQLErrors.AbqlExpectedDirectiveBracket);

			int innerBrackets = 0;
			while (!")".Equals(word = nextWord()) || innerBrackets > 0) 
			{
				if (word == null)
					throw new ABQLException(ABQLErrors.AbqlMissingBracket);

				if (word.Equals("("))
					innerBrackets++;
				else if (word.Equals(")"))
					innerBrackets--;
					
				curSB.Append(word);
			}

			directives.Add(directive);
			handleDirective(directive, curSB.ToString());
			curSB = inCurrSB;
		}

		/// <summary>
		/// Most directives add joins or set userID, and later directives and CreateFinalSql read
		/// both. Order in the query therefore matters: #User must come before #Folders.
		/// </summary>
		private void handleDirective(ReservedWords.Directives directive, string data) 
		{
			// ReSharper disable RedundantEmptySwitchSection
			switch (directive)
			{
				// Param values are stored as text and used by later ? marks in order.
				case ReservedWords.Directives.Param :
					placeholders.Add(data);
					break;
				case ReservedWords.Directives.User :
					try
					{
						// Whitespace is trimmed, so #User( 12 ) sets userID to 12.
						userID = long.Parse(data.Trim());
					}
					catch (FormatException)
					{
						throw new ABQLException(ABQLErrors.AbqlUserIdNan, data);
					}
					
					// rights are checked unless searching across the organization
					if (crossData != CrossDataSearch.CrossOrganization)
					{
						// With userID 12 this adds "Inner Join V_ImplicitDocRights R With (Nolock)
						// On T0.DocID = R.DocID And R.PrincipalID = 12".
						joins.Append(string.Format(
							"Inner Join {0} {1} With (Nolock) On {2}.{3} = {1}.{4} And {1}.{5} = {6}\r\n",
							DBTables.Names.V_ImplicitDocRights,
							RightsViewAlias,
							"T0",
							DBTables.ABDocs.DocID,
							DBTables.V_ImplicitDocRights.DocID,
							DBTables.V_ImplicitDocRights.PrincipalID,
							userID
							));

						// restrict to documents the delegate may see
						if(options.IsDelegate)
						{
							// Delegate searches also join the delegate rights view, keyed by
							// options.DelegateId, so both views need a row for the document.
							joins.Append(string.Format(
							"Inner Join {0} {1} With (Nolock) On {2}.{3} = {1}.{4} And {1}.{5} = {6}\r\n",
							DBTables.Names.V_DelegateDocRights,
							DelegateRightsViewAlias,
							"T0",
							DBTables.ABDocs.DocID,
							DBTables.V_DelegateDocRights.DocID,
							DBTables.V_DelegateDocRights.PrincipalID,
							options.DelegateId
							));
						}
					}
					break;
				case ReservedWords.Directives.UserEmail :
					if(!clientSide) // Don't look for specific user on client search despite that directive can be used
					{
						// The email must match exactly one principal, whose id is then handled as
						// a #User directive.
						List<Principal> principals = Config.GlobalSettings.Logic.UserLogic.PrincipalsByEmail(new string[] { data }, false);
						if(principals.Count == 0) { throw new ABQLException(ABQLErrors.AbqlUserEmailNotFound, new[] { data }); }
						if(principals.Count > 1) { throw new ABQLException(ABQLErrors.AbqlMoreThanOneEmailFound, new[] { data }); }
						handleDirective(ReservedWords.Directives.User, principals[0].EntityID.ToString());
					}
					break;
				// Ignored in manager searches. It needs userID from an earlier #User, #UserEmail
				// or #DeletedState directive.
				case ReservedWords.Directives.Folders :
					if (crossData == CrossDataSearch.MyDirectEmployees || crossData == CrossDataSearch.SpecificEmployees)
						break;
					// check for user directive being set before folders
					if (userID == 0)
						throw new ABQLException(ABQLErrors.AbqlNoUserForFolderDirective);

					// parse folder id
					string[] folders = data.Split(',');
					// Catches empty content, since "".Split(',') gives one empty piece.
					if (
						folders.Length == 0 ||
							(folders.Length == 1 && (folders[0] == null || folders[0].Equals(string.Empty))))
						throw new ABQLException(ABQLErrors.AbqlNoValuesForFolders);
					StringBuilder folderIDList = new StringBuilder();

					for (int i = 0; i < folders.Length; i++)
					{
						try
						{
							// Each id must parse as an int after trimming. The list is built as
							// "5,7," and the trailing comma is cut below.
							folderIDList.Append(int.Parse(folders[i].Trim()) + ",");
						}
						catch (FormatException)
						{
							throw new ABQLException(ABQLErrors.AbqlFolderIdNan,
								folders[i]);
						}
					}

					// remove last comma
					folderIDList.Length--;

					// the root folder stands for every folder: if the trash folder is
					// requested too any folder matches, otherwise the trash folder is
					// excluded; without the root folder only the requested folders match
					string fIdCond = null;
					// 5,7 gives "In (5,7)", 100 alone gives "!= 101", and 100,101 gives "> -1".
					if (Array.IndexOf(folders, "100") < 0)
						fIdCond = "In (" + folderIDList + ")";
					else if (Array.IndexOf(folders, "101") > -1)
						fIdCond = "> -1";
					else
						fIdCond = "!= 101";

					// Relational mode uses a left join plus a WHERE filter such as
					// "Isnull(F.FolderID, 100) In (5,7)", so a document with no matching row
					// counts as folder 100. Otherwise the condition sits in an inner join's ON
					// clause, and such documents drop out.
					if (Relational) 
					{
						if (crossData == CrossDataSearch.CrossOrganization)
						{
							// Cross-organization searches join every principal row of the
							// document, not only the user's.
							joins.Append(string.Format(
								"Left Join {0} {1} With (Nolock) On {2}.{3} = {1}.{4}\r\n",
								DBTables.Names.ABDocPrincipals, "F", "T0", 
								DBTables.ABDocs.DocID, DBTables.ABDocPrincipals.DocID
								));
						}
						else
						{
							joins.Append(string.Format(
								"Left Join {0} {1} With (Nolock) On {2}.{3} = {1}.{4} And {1}.{5} = {6}\r\n",
								DBTables.Names.ABDocPrincipals, "F", "T0", 
								DBTables.ABDocs.DocID, DBTables.ABDocPrincipals.DocID, 
								DBTables.ABDocPrincipals.PrincipalID, userID
								));
						}
						folderFilter = string.Format("Isnull({0}.{1}, {2}) {3}", 
							"F", DBTables.ABDocPrincipals.FolderID, 
							100, fIdCond);
					}
					else
					{
						if (crossData == CrossDataSearch.CrossOrganization)
						{
							joins.Append(string.Format(
								"Inner Join {0} {1} With (Nolock) On {2}.{3} = {1}.{4} And {1}.{5} {6}\r\n",
								DBTables.Names.ABDocPrincipals, "F", "T0", 
								DBTables.ABDocs.DocID, DBTables.ABDocPrincipals.DocID, 
								DBTables.ABDocPrincipals.FolderID, fIdCond
								));
						}
						else
						{
							joins.Append(string.Format(
								"Inner Join {0} {1} With (Nolock) On {2}.{3} = {1}.{4} And {1}.{5} = {6} And {1}.{7} {8}\r\n",
								DBTables.Names.ABDocPrincipals, "F", "T0",
								DBTables.ABDocs.DocID, DBTables.ABDocPrincipals.DocID, 
								DBTables.ABDocPrincipals.PrincipalID, userID, 
								DBTables.ABDocPrincipals.FolderID, fIdCond
								));
						}
					}
					break;
				// Takes "userId,state", sets userID, and joins the user's principal row:
				// UserDeletionDate must be set for Deleted and unset for any other state. A
				// non-numeric user id is reported as AbqlDeletedStateNan.
				case ReservedWords.Directives.DeletedState :

					SearchDeletedDocsStateFieldEnum delState;

					try
					{
						string[] directivePrms = data.Split(',');
						userID = long.Parse(directivePrms[0].Trim());
						delState = (SearchDeletedDocsStateFieldEnum)Enum.Parse(
							typeof(SearchDeletedDocsStateFieldEnum), directivePrms[1], true);
					}
					catch(FormatException)
					{
						throw new ABQLException(ABQLErrors.AbqlDeletedStateNan,
							data);
					}

					// if in deleted state, make sure the user deleted it.
					// if in undeleted state, make sure the user didn't delete it
					if (delState == SearchDeletedDocsStateFieldEnum.Deleted)
					{
						joins.Append(string.Format(
							"Inner Join {0} {1} With (Nolock) On {2}.{3} = {1}.{4} And {1}.{5} = {6} And {1}.{7} is not NULL\r\n",
							DBTables.Names.ABDocPrincipals, "S", "T0",
							DBTables.ABDocs.DocID, DBTables.ABDocPrincipals.DocID, 
							DBTables.ABDocPrincipals.PrincipalID, userID,
							DBTables.ABDocPrincipals.UserDeletionDate));
					}
					else
					{
						joins.Append(string.Format(
							"Inner Join {0} {1} With (Nolock) On {2}.{3} = {1}.{4} And {1}.{5} = {6} And {1}.{7} is NULL\r\n",
							DBTables.Names.ABDocPrincipals, "S", "T0",
							DBTables.ABDocs.DocID, DBTables.ABDocPrincipals.DocID, 
							DBTables.ABDocPrincipals.PrincipalID, userID,
							DBTables.ABDocPrincipals.UserDeletionDate));
					}
					break;
				// Allowed only in SpecificEmployees searches. Each comma-separated item that
				// contains @ is resolved to a principal id by email; every other item must be a
				// 64-bit integer. Repeated directives add to the list.
				case ReservedWords.Directives.Employees:
					if (crossData != CrossDataSearch.SpecificEmployees)
						throw new ABQLException(ABQLErrors.AbqlNotAllowedInThisContext,
							string.Format("'{0}' isn't allowed in '{1}' cross data search.",
								directive, crossData));

					employeeIDs.AddRange(Array.ConvertAll(data.Split(','), x => x.Contains("@") ?
						Config.GlobalSettings.Logic.PrincipalLogic.PrincipalByEmail(x, false).EntityID : long.Parse(x.Trim())));
					break;
				default:
					throw new NotSupportedException(string.Format("Directive '{0}' isn't implemented.",
						directive));
			}   // ReSharper restore RedundantEmptySwitchSection
		}

		/// <summary>
		/// A null or empty query is non-relational. Matches count anywhere in the text, including
		/// inside comments and literals.
		/// </summary>
		private bool IsRelational()
		{
			if(string.IsNullOrEmpty(abql))
				return false;

			for (int i = 0; i < relations.Length; i++)
			{
				if (abql.Contains(relations[i]))
					return true;
			}

			return false;
		}
		
		/// <summary>
		/// Each sub-query is parsed by its own parser as a cross-organization search with the same
		/// options and no sub-query list. It is marked IsSubQuery before Parse, so it yields only
		/// the id column and leaves its own markers for this parser. Entries are processed in list
		/// order.
		/// </summary>
		private void GenerateSubSql()
		{
			foreach (KeyValuePair<long, string> pair in subAbqlList)
			{
				// A search id listed twice ends construction with the circular-reference
				// LogicException.
				if (subSqlList.ContainsKey(pair.Key))
				{
					throw new SelraNia.Common.Logging.LogicException(Messages.Errors.CircularSearchReference,
						ServerErrorCodes.CIRCULAR_DEPENDENCIES);
				}
				QueryParser qp = new QueryParser(pair.Value, SelraNia.Common.Search.CrossDataSearch.CrossOrganization, options);
				qp.IsSubQuery = true;

				subSqlList.Add(pair.Key, qp.Parse());
			}
		}

		private void ParseSubQueries()
		{
			long searchId;

			// Each pass replaces every occurrence of the first remaining marker. Markers inside
			// injected SQL are found on later passes and resolved from the same list.
			while(ReadSearchID(out searchId))
				InjectSubSql(searchId);
		}

		/// <summary>
		/// Finds the first SEARCHID in the current SQL and reads the digits after it, so In
		/// (SEARCHID42) gives 42. Returns false when no marker is left.
		/// </summary>
		private bool ReadSearchID(out long searchID)
		{
			StringBuilder sb = new StringBuilder();
			
			int index = SQL.IndexOf(SearchIdPrefix);
			
			// no ID constant found
			if (index == -1)
			{
				searchID = 0;
				return false;
			}

			for (int i = index + SearchIdPrefix.Length; char.IsDigit(SQL[i]); i++)
				sb.Append(SQL[i]);

			searchID = long.Parse(sb.ToString());
			return true;
		}

		/// <summary>
		/// An id with no sub-query raises a LogicException, which Parse rethrows as it is;
		/// otherwise every occurrence of the marker text is replaced by that sub-query's SQL.
		/// </summary>
		private void InjectSubSql(long searchID)
		{
			// get sub sql
			if (!subSqlList.ContainsKey(searchID))
				throw new SelraNia.Common.Logging.LogicException(Messages.Errors.ReferencedSearchNotFound,
					ServerErrorCodes.SEARCH_DOESNT_EXIST);

			// substitute SQL
			finalSql = finalSql.Replace(SearchIdPrefix + searchID, subSqlList[searchID]);
		}

		#endregion

		#region Instance Properties

		/// <summary>
		/// Null until Parse has run.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		[System.Diagnostics.DebuggerNonUserCode()]
		public string SQL
		{
			get { return finalSql; }
		}
		/// <summary>
		/// Setting replaces all placeholder values, which ? marks take in order; it must be done
		/// before Parse. Reading returns a new array that also holds values added by #Param and by
		/// the event.
		/// </summary>
		public object[] Params
		{
			set
			{
				placeholders = new ArrayList(value);
			}
			get
			{
				return placeholders.ToArray();
			}
		}
		/// <summary>
		/// Must be set before Parse: it chooses the custom-field value columns and whether
		/// #UserEmail is resolved.
		/// </summary>
		public bool ClientSide
		{
			get { return clientSide; }
			set { clientSide = value; }
		}

		/// <summary>
		/// Fixed at construction from the raw query text.
		/// </summary>
		public bool Relational
		{
			get { return relational; }
		}

		/// <summary>
		/// The word last read by the parser; it keeps its value after a failure.
		/// </summary>
		public string CurrentWord
		{
			get { return word; }
		}

		/// <summary>
		/// 0 until a directive sets it.
		/// </summary>
		public long UserID
		{
			get { return userID; }
		}

		/// <summary>
		/// Must be set before Parse. When true, the SELECT returns only the id column, and the SET
		/// line, ORDER BY and marker resolution are skipped.
		/// </summary>
		public bool IsSubQuery { get; set; }
		#endregion


		/// <summary>
		/// Appends the join and moves to the next table by case of situation
		/// </summary>
		/// <param name="join"></param>
		internal void AppendJoin(string join)
		{
			// Adds a join after those already collected. CreateFinalSql still puts the manager
			// joins in front of all of them.
			joins.Append(join);
		}

		/// <summary>
		/// Returns the next available alias for SQL tables
		/// </summary>
		internal string NextTableAlias
		{
			// Post-increment: the first read returns T0, the same alias CreateFinalSql uses for
			// ABDocs, followed by T1, T2 and so on.
			get { return "T" + (nextTableCounter++); }
		}
	}
}
