using System.Text.RegularExpressions;

namespace SelraNia.Client.Common.Resolve {
	/// <summary>
	/// Getters never return null. Empty values fall back to another field or to string.Empty.
	/// </summary>
	public class ResolvedGALEntry : IResolvable {
		#region class variables 
		private string m_Address;
	    private string m_BasicName;
	    private string m_DisplayName;
	    private string m_ID;
	    private bool m_IsDistributionList;
	    private string m_JobTitle;
	    private string m_Name;
	    private string m_SMTPAddress;
	    private bool m_WasResolvedSuccesful;
		#endregion

        #region Properties

	    public string ID
        {
            get
            {
                if (!string.IsNullOrEmpty(m_ID))
                {
                    return m_ID;
                }
				return string.Empty;
            }
	        set { m_ID = value; }
	    }

		public string Address{
            get {
                if(!string.IsNullOrEmpty(m_Address)) {
                    return m_Address;
                }
                return string.Empty;
            }
            set {
                m_Address = value; 
            }
		}

		/// <summary>
		/// Falls back to Address when no SMTP address is set.
		/// </summary>
		public string SMTPAddress{
            get {
                if(!string.IsNullOrEmpty(m_SMTPAddress)) {
                    return m_SMTPAddress;
                }
                return Address;
            }
            set {
                m_SMTPAddress = value; 
            }
		}

        /// <summary>
        /// Falls back to BasicName, and then to string.Empty.
        /// </summary>
        public string Name
        {
            get
            {
                if(!string.IsNullOrEmpty(m_Name))
                {
                    return m_Name;
                }
                return BasicName;
            }
		    set { m_Name = value; }
		}

        public string BasicName
        {
            get
            {
                if(!string.IsNullOrEmpty(m_BasicName))
                {
                    return m_BasicName;
                }
				return string.Empty;
            }
		    set { m_BasicName = value; }
		}
        public string JobTitle
        {
            get
            {
                if(!string.IsNullOrEmpty(m_JobTitle))
                {
                    return m_JobTitle;
                }
				return string.Empty;
            }
		    set { m_JobTitle = value; }
		}

        public string DisplayName
        {
            get
            {
                if(!string.IsNullOrEmpty(m_DisplayName))
                {
                    return m_DisplayName;
                }
				return string.Empty;
            }
		    set { m_DisplayName = value; }
		}

        public bool ResolvedSuccessfully
        {
            get { return m_WasResolvedSuccesful; }
            set { m_WasResolvedSuccesful = value; }
        }

        public bool IsDistributionList
        {
            get { return m_IsDistributionList; }
            set { m_IsDistributionList = value; }
        }
		#endregion

		#region constructors / destructors
		/// <summary>
		/// IsEmail("") returns true, so a default entry is marked resolved and has empty address
		/// fields.
		/// </summary>
		public ResolvedGALEntry() : this("","","",false,false) {
		}

        /// <summary>
        /// The entry name is also used as the ID.
        /// </summary>
        public ResolvedGALEntry(string entryName) : this(entryName,entryName,"",false, false) {
        }

        public ResolvedGALEntry(string entryName, string id, string title, bool resolved, bool isGroup) {
			m_Name = m_DisplayName = entryName;
			ResolvedSuccessfully = resolved;
			IsDistributionList = isGroup;
            m_ID = id;
		    m_JobTitle = title;
			// An email-like name becomes both addresses and forces ResolvedSuccessfully to true,
			// whatever was passed as resolved.
			if(IsEmail(entryName)) {
				m_Address = m_SMTPAddress = entryName;
				ResolvedSuccessfully = true;
			}
   		}
        #endregion

        #region returns a bool if text is a valid email address
            /// <summary>
        /// Evaluates a string to determine if it is a valid email address
        /// </summary>
        /// <param name="str">The text to evaluate.</param>
        public static bool IsEmail(string str) {
            // Null or empty counts as a valid address here.
            if(string.IsNullOrEmpty(str)) {
                return true;
            }
            const string MatchEmailPattern = @"^(([A-Za-z0-9]+_+)|([A-Za-z0-9]+\-+)|([A-Za-z0-9]+\.+)|([A-Za-z0-9]+\++))*[A-Za-z0-9]+@((\w+\-+)|(\w+\.))*\w{1,63}\.[a-zA-Z]{2,6}$";
            return Regex.IsMatch(str, MatchEmailPattern, RegexOptions.IgnoreCase);
        }
        #endregion returns a bool if text is a valid email address
	} // class ResolvedGALEntry
    #region NestedClasses
    /// <summary>
    /// Sorts two Resolvable entries by name
    /// </summary>
    public class IResolvableComparer : System.Collections.Generic.IComparer<IResolvable> {
        /// <summary>
        /// Sorts two GALEntries by name
        /// </summary>
        public int Compare(IResolvable x, IResolvable y) {
            // Null entries sort before non-null ones, and two nulls are equal.
            if (x == null) {
                if (y == null) {
                    return 0;
                }
                return -1;
            }
            if (y == null) return 1;
            // string.Compare is culture-sensitive and case-sensitive here.
            return string.Compare(x.Name,y.Name);
        }
    }
    #endregion
}
