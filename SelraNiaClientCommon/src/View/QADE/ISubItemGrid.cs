/*
 * Grid of document sub-items addressed by reference number string: the caller updates, selects,
 * removes and marks rows as moved, while the grid raises add, open, remove, duplicate and move
 * commands, the move one carrying a reference number and an int.
 */
using System;
using SelraNia.Common.Meeting;

namespace SelraNia.Client.Common.View.QADE
{
    public interface ISubItemGrid
    {
        void UpdateGridRow(DocumentItem item);
        void SelectGridRow(string refNum);
        void RemoveGridRow(string refNum);
        void ChangeDefaultType(long typeId, string typeName);
        event AddSubItemEventHandler AddSubItemCommand;
        event EventHandler<EventArgs<string>> OpenSubItemCommand;
        event EventHandler<EventArgs<string>> RemoveSubItemCommand;
        event EventHandler<EventArgs<string>> DuplicateSubItemCommand;
        event EventHandler<EventArgs<string, int>> MoveSubItemCommand;
        void ItemMoved(string refNum);
    }
}
