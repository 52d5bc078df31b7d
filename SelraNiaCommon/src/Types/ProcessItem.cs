/*
 * Describes one item of a process, with its ID, subject, owner name, status, due date, link,
 * accessible and selected flags, level and recipients text. It records its place among other items
 * as lists of parent and child IDs. Every property is a plain read/write wrapper over a private
 * field with no checks or side effects. The constructor gives Parents and Children empty lists so
 * callers can add IDs at once, but the setters accept any list, null included.
 */
using System;
using System.Collections.Generic;

namespace SelraNia.Common.Types
{
    public class ProcessItem : IProcessItem
    {
        public ProcessItem()
        {
            parents = new List<Int64>();
            children = new List<Int64>();
        }

        public Int64 ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        public String Subject
        {
            get
            {
                return subject;
            }
            set
            {
                subject = value;
            }
        }
        public String OwnerName
        {
            get
            {
                return ownerName;
            }
            set
            {
                ownerName = value;
            }
        }
        public ProcessItemStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }
        public DateTime DueDate
        {
            get
            {
                return dueDate;
            }
            set
            {
                dueDate = value;
            }
        }
        public String Link
        {
            get
            {
                return link;
            }
            set
            {
                link = value;
            }
        }
        public Boolean Accessible
        {
            get
            {
                return accessible;
            }
            set
            {
                accessible = value;
            }
        }
        /// <summary>
        /// Holds item IDs, not item objects. The getter hands out the stored list itself, so a
        /// caller's changes apply to this item.
        /// </summary>
        public List<Int64> Parents
        {
            get
            {
                return parents;
            }
            set
            {
                parents = value;
            }
        }
        /// <summary>
        /// Same rule as Parents: the stored list itself is returned, and the setter replaces it,
        /// including with null.
        /// </summary>
        public List<Int64> Children
        {
            get
            {
                return children;
            }
            set
            {
                children = value;
            }
        }
        public Int32 Level
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
            }
        }
        /// <summary>
        /// Selected reads and writes the field named root, and no other member uses that field.
        /// </summary>
        public Boolean Selected
        {
            get
            {
                return root;
            }
            set
            {
                root = value;
            }
        }
        public String Recipients
        {
            get
            {
                return recipients;
            }
            set
            {
                recipients = value;
            }
        }

        private Int64 id;
        private String subject;
        private String ownerName;
        private ProcessItemStatus status;
        private DateTime dueDate;
        private String link;
        private Boolean accessible;
        private List<Int64> parents;
        private List<Int64> children;
        private Int32 level;
        private Boolean root;
        private String recipients;
    }
}
