// Stand-in for the object-model interfaces of the Outlook primary interop assembly, shaped as Outlook's
// (an X interface joins _X and X's events; collections are 1-based). Only the members the SelraNia code
// uses are declared; the in-memory implementations are in Session.cs, Folders.cs, Items.cs, Item.cs and Windows.cs.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _Application
    {
        _Application Application { get; }
        NameSpace Session { get; }
        string Version { get; }
        Explorers Explorers { get; }
        Inspectors Inspectors { get; }
        NameSpace GetNamespace(string Type);
        Explorer ActiveExplorer();
        object CreateItem(OlItemType ItemType);
        void Quit();
    }

    /// <summary>A new Application attaches to the running Outlook, starting one when none runs.</summary>
    [ComImport, Guid("00063001-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application, ApplicationEvents_11_Event
    {
    }

    public interface NameSpace
    {
        _Application Application { get; }
        NameSpace Session { get; }
        object Parent { get; }
        object MAPIOBJECT { get; }
        Recipient CurrentUser { get; }
        string CurrentProfileName { get; }
        OlExchangeConnectionMode ExchangeConnectionMode { get; }
        Folders Folders { get; }
        Store DefaultStore { get; }
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
        MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null);
        object GetItemFromID(string EntryIDItem, object EntryIDStore = null);
        MAPIFolder PickFolder();
    }

    public interface Store
    {
        string DisplayName { get; }
        string StoreID { get; }
        MAPIFolder GetRootFolder();
    }

    public interface MAPIFolder
    {
        _Application Application { get; }
        NameSpace Session { get; }
        object Parent { get; }
        string Name { get; set; }
        string EntryID { get; }
        string StoreID { get; }
        string FolderPath { get; }
        string FullFolderPath { get; }
        Folders Folders { get; }
        Items Items { get; }
        Views Views { get; }
        View CurrentView { get; }
        string WebViewURL { get; set; }
        bool WebViewOn { get; set; }
        bool InAppFolderSyncObject { get; set; }
        object MAPIOBJECT { get; }
        void Delete();
        void MoveTo(MAPIFolder DestinationFolder);
        void Display();
    }

    public interface Folder : MAPIFolder, MAPIFolderEvents_12_Event
    {
    }

    public interface Folders : IEnumerable, FoldersEvents_Event
    {
        object Parent { get; }
        int Count { get; }
        MAPIFolder this[object Index] { get; }
        MAPIFolder Add(string Name, object Type = null);
        void Remove(int Index);
    }

    public interface Items : IEnumerable, ItemsEvents_Event
    {
        object Parent { get; }
        int Count { get; }
        object this[object Index] { get; }
        object Add(object Type = null);
        object Find(string Filter);
        Items Restrict(string Filter);
        void Remove(int Index);
    }

    public interface Selection : IEnumerable
    {
        object Parent { get; }
        int Count { get; }
        object this[object Index] { get; }
    }

    public interface _Explorer
    {
        _Application Application { get; }
        NameSpace Session { get; }
        MAPIFolder CurrentFolder { get; set; }
        object CurrentView { get; set; }
        Selection Selection { get; }
        string Caption { get; }
        Microsoft.Office.Core.CommandBars CommandBars { get; }
        OlWindowState WindowState { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        int Top { get; set; }
        int Left { get; set; }
        void Activate();
        void Close();
        void Display();
        void SelectFolder(MAPIFolder Folder);
        void AddToSelection(object Item);
        void ClearSelection();
    }

    public interface Explorer : _Explorer, ExplorerEvents_10_Event
    {
    }

    public interface Explorers : IEnumerable, ExplorersEvents_Event
    {
        int Count { get; }
        Explorer this[object Index] { get; }
        Explorer Add(object Folder, OlFolderDisplayMode DisplayMode = OlFolderDisplayMode.olFolderDisplayNormal);
    }

    public interface _Inspector
    {
        _Application Application { get; }
        object CurrentItem { get; }
        string Caption { get; }
        Microsoft.Office.Core.CommandBars CommandBars { get; }
        OlWindowState WindowState { get; set; }
        void Activate();
        void Close(OlInspectorClose SaveMode);
        void Display(object Modal = null);
    }

    public interface Inspector : _Inspector, InspectorEvents_10_Event
    {
    }

    public interface Inspectors : IEnumerable, InspectorsEvents_Event
    {
        int Count { get; }
        Inspector this[object Index] { get; }
        Inspector Add(object Item);
    }

    public interface View
    {
        object Parent { get; }
        string Name { get; set; }
        string XML { get; set; }
        bool Standard { get; }
        void Apply();
        void Save();
        void Reset();
        void Delete();
        View Copy(string Name, OlViewSaveOption SaveOption);
    }

    public interface Views : IEnumerable
    {
        object Parent { get; }
        int Count { get; }
        View this[object Index] { get; }
        View Add(string Name, OlViewType ViewType, OlViewSaveOption SaveOption = OlViewSaveOption.olViewSaveOptionThisFolderEveryone);
        void Remove(object Index);
    }

    public interface UserProperty
    {
        string Name { get; }
        OlUserPropertyType Type { get; }
        object Value { get; set; }
        void Delete();
    }

    public interface UserProperties : IEnumerable
    {
        int Count { get; }
        UserProperty this[object Index] { get; }
        UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null);
        UserProperty Find(string Name, object Custom = null);
        void Remove(int Index);
    }

    public interface ItemProperty
    {
        string Name { get; }
        object Value { get; set; }
    }

    public interface ItemProperties : IEnumerable
    {
        int Count { get; }
        ItemProperty this[object Index] { get; }
    }

    public interface AddressEntry
    {
        string Name { get; }
        string Address { get; }
        string Type { get; }
    }

    public interface Recipient
    {
        string Name { get; }
        string Address { get; }
        int Type { get; set; }
        AddressEntry AddressEntry { get; }
        bool Resolve();
        void Delete();
    }

    public interface Recipients : IEnumerable
    {
        int Count { get; }
        Recipient this[object Index] { get; }
        Recipient Add(string Name);
        void Remove(int Index);
        bool ResolveAll();
    }

    public interface Attachment
    {
        string FileName { get; }
        string DisplayName { get; set; }
        int Size { get; }
        void SaveAsFile(string Path);
        void Delete();
    }

    public interface Attachments : IEnumerable
    {
        int Count { get; }
        Attachment this[object Index] { get; }
        Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null);
        void Remove(int Index);
    }

    public interface Action
    {
        string Name { get; }
        bool Enabled { get; set; }
    }

    public interface Actions : IEnumerable
    {
        int Count { get; }
        Action this[object Index] { get; }
    }

    /// <summary>The members every Outlook item has.</summary>
    public interface _OutlookItem
    {
        _Application Application { get; }
        NameSpace Session { get; }
        object Parent { get; }
        string EntryID { get; }
        string Subject { get; set; }
        string Body { get; set; }
        OlImportance Importance { get; set; }
        bool UnRead { get; set; }
        bool Saved { get; }
        string Categories { get; set; }
        string BillingInformation { get; set; }
        UserProperties UserProperties { get; }
        ItemProperties ItemProperties { get; }
        Attachments Attachments { get; }
        Actions Actions { get; }
        object MAPIOBJECT { get; }
        void Save();
        void Delete();
        object Move(MAPIFolder DestFldr);
        object Copy();
        void Display(object Modal = null);
        void Close(OlInspectorClose SaveMode);
        void SaveAs(string Path, object Type = null);
    }

    public interface _MailItem : _OutlookItem
    {
        OlBodyFormat BodyFormat { get; set; }
        string HTMLBody { get; set; }
        string To { get; set; }
        string CC { get; set; }
        string BCC { get; set; }
        Recipients Recipients { get; }
        OlFlagStatus FlagStatus { get; set; }
        OlFlagIcon FlagIcon { get; set; }
        DateTime FlagDueBy { get; set; }
        bool ReminderSet { get; set; }
        DateTime ReminderTime { get; set; }
        void Send();
    }

    public interface MailItem : _MailItem, ItemEvents_10_Event
    {
    }

    public interface _AppointmentItem : _OutlookItem
    {
        DateTime Start { get; set; }
        DateTime End { get; set; }
        string Location { get; set; }
        string GlobalAppointmentID { get; }
        Recipients Recipients { get; }
        bool ReminderSet { get; set; }
        void Send();
    }

    public interface AppointmentItem : _AppointmentItem, ItemEvents_10_Event
    {
    }

    public interface TaskItem : _OutlookItem, ItemEvents_10_Event { }
    public interface ContactItem : _OutlookItem, ItemEvents_10_Event { }
    public interface JournalItem : _OutlookItem, ItemEvents_10_Event { }
    public interface NoteItem : _OutlookItem, ItemEvents_10_Event { }
    public interface PostItem : _OutlookItem, ItemEvents_10_Event { }
    public interface DistListItem : _OutlookItem, ItemEvents_10_Event { }

    /// <summary>Items Outlook makes itself (meeting requests, receipts, files): the stand-in never makes them.</summary>
    public interface MeetingItem : _OutlookItem, ItemEvents_10_Event { }
    public interface DocumentItem : _OutlookItem, ItemEvents_10_Event { }
    public interface RemoteItem : _OutlookItem, ItemEvents_10_Event { }
    public interface ReportItem : _OutlookItem, ItemEvents_10_Event { }
}
