namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Represents the startup arguments passed to the document.
    /// </summary>
    public struct StartupArguments
    {
        private long _parentID;
        private long _userID;
        private long _typeID;
        private string _dataFilePath;
        private string _operationGuid;

        /// <summary>
        /// Gets or sets the parent ID
        /// </summary>
        public long ParentID
        {
            get { return _parentID; }
            set { _parentID = value; }
        }

        /// <summary>
        /// Gets or sets the user ID
        /// </summary>
        public long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        /// <summary>
        /// gets or sets the type ID
        /// </summary>
        public long TypeID
        {
            get { return _typeID; }
            set { _typeID = value; }
        }

        /// <summary>
        /// gets or sets the data file path
        /// </summary>
        public string DataFilePath
        {
            get { return _dataFilePath; }
            set { _dataFilePath = value; }
        }
        
        /// <summary>
        /// gets or sets the current operation guid
        /// </summary>
        public string OperationGuid
        {
            get { return _operationGuid; }
            set { _operationGuid = value; }
        }

        /// <summary>
        /// returns true if one of the arguments is not null/0
        /// </summary>
        public bool ArgumentsExist
        {
            get
            {
                // True if any field is set; Empty returns false here.
                return (ParentID != 0 ||
                        UserID != 0 ||
                        TypeID != 0 ||
                        !string.IsNullOrEmpty(DataFilePath) ||
                        !string.IsNullOrEmpty(OperationGuid));
            }
        }

      
        /// <summary>
        /// Gets an empty set of arguments
        /// </summary>
        public static StartupArguments Empty
        {
            get { return new StartupArguments();}
        }
    }
}
