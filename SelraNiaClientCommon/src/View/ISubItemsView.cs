/*
 * Sub-items view over CDoc data: it raises open, remove, selection, paste and add-action events,
 * gates them with Can* flags, and exposes the selected DocsRow items; AddSubActionDoc and
 * AddSubActionMail take a type ID.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.View
{
    public interface ISubItemsView : ICDocBindable, IOfflineView
    {
        event EventHandler Remove;
        event EventHandler Open;
        event EventHandler SelectionChanged;
        event EventHandler<AddEventsArgs> AddActionMail;
        event EventHandler<AddEventsArgs> AddActionDoc;
        event EventHandler<PasteEventArgs> Paste;

        bool CanOpen { get; set; }
        bool CanRemove { get; set; }
        bool CanAddActionMail { get; set; }
        bool CanAddActionDoc { get; set; }

        /// <summary>
        /// SelectedSubItems lists all selected rows, while SelectedSubItem gives a single row.
        /// </summary>
        List<CDocDataSet.DocsRow> SelectedSubItems { get; }
        CDocDataSet.DocsRow SelectedSubItem { get; }

        void RefreshData();
        void AddSubActionDoc(Int64 typeID);
        void AddSubActionMail(Int64 typeID);



    }
}
