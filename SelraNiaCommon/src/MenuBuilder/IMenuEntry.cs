/*
 * Menu tree contracts: each entry has an ID, label, kind, group and sort index; folders add
 * string-keyed sub-entries and an editor string, and IMenuItem adds nothing.
 */
using System.Collections.Generic;

namespace SelraNia.Common.MenuBuilder
{
    public enum MenuEntryType
    {
        Folder,
        Item
    }

    public interface IMenuEntry
    {
        string ID
        {
            get;
        }

        string Label
        {
            get;
        }

        MenuEntryType EntryType
        {
            get;
        }

        /// <summary>
        /// The only settable member of IMenuEntry, so the group can be reassigned after
        /// construction.
        /// </summary>
        EntryGroup EntryGroup
        {
            get; set;
        }

        int SortIndex
        {
            get;
        }
    }

    public interface IMenuFolder : IMenuEntry
    {
        Dictionary<string, IMenuEntry> SubEntries
        {
            get;
        }

        string Editor
        {
            get; set;
        }
    }

    public interface IMenuItem : IMenuEntry
    {
    }
}
