/*
 * Contract for a process item shown in a view: identity, subject, owner, status, due date, link,
 * accessibility and its place in a hierarchy.
 */
namespace SelraNia.Common.Types
{
    using System;
    using System.Collections.Generic;

    // Methods that binding view will call
    public interface IProcessItem
    {
        long ID { get; set; }
        string Subject { get; set; }
        string OwnerName { get; set; }
        ProcessItemStatus Status { get; set; }
        DateTime DueDate { get; set; }
        string Link { get; set; }

        bool Accessible { get; set; }

        /// <summary>
        /// Parent and child items are held as lists of IDs, not as item objects.
        /// </summary>
        List<long> Parents { get; set; }
        List<long> Children { get; set; }

        int Level { get; set; }
        bool Selected { get; set; }
        string Recipients { get; set; }
    }
}
