/*
 * Serializable holder for a folder's ID, name, parent folder ID and principal ID. It has no
 * behaviour beyond its getters and setters.
 */
using System;
using System.Web.UI;

namespace SelraNia.Common.Entities
{
    [Serializable]
    public class FolderItem
    {
        public long FolderID
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public long ParentFolderID
        {
            get;
            set;
        }
        public long PrincipalID
        {
            get;
            set;
        }
    }
}
