/*
 * Exposes the client's image and icon resources as static read-only properties, grouped into
 * nested classes by where they appear: forms, tabs, templates, toolbars, the tray, the Office
 * ribbons, grid cells and pictures. Each getter reads a named member of
 * Resources.Binaries.Resx.Images on every access; nothing is stored in a field or cached, so no
 * initialization or call order is needed. Some properties forward to properties in other nested
 * classes, mostly grid columns and ribbon groups borrowing toolbar, template and ribbon entries,
 * so changing the resource behind a forwarded property also changes what every forward to it
 * returns. Two OutlookRibbon entries turn icon resources into bitmaps with Icon.ToBitmap, because
 * their declared type is Image and an Icon is not one.
 */
using System;
using System.Drawing;
using SelraNia.Client.Resources.Binaries;

namespace SelraNia.Client.Resources.Graphics
{
    /// <summary>
    /// Helper functions for files located in the binaries project
    /// </summary>
    public abstract class ImagesByContext
    {
        #region ----------------------- Native -----------------------
        /// <summary>
        /// Private to ImagesByContext, so only this class and its nested classes can read it, since
        /// nested types can reach the private members of the type that contains them. It returns
        /// the Bomb resource as an Image.
        /// </summary>
        private static Image UnAssignedImage
        {
            get
            {
                // Read straight from the resource class on each get. No backing field exists, so
                // there is no state for any caller to share through this property.
                return Resources.Binaries.Resx.Images.Bomb;
            }
        }
        /// <summary>
        /// Icon-typed twin of UnAssignedImage that reads iconBomb. System.Drawing.Icon does not
        /// derive from Image, so the two cannot stand in for each other without a conversion such
        /// as ToBitmap.
        /// </summary>
        private static Icon UnAssignedIcon
        {
            get
            {
                return Resources.Binaries.Resx.Images.iconBomb;
            }
        }
        #endregion

        #region ----------------------- Form's Icons -----------------------

        /// <summary>
        /// Every property here returns System.Drawing.Icon, the type a Windows Forms Form.Icon
        /// property accepts, rather than Image as most other nested classes do. The getters read
        /// the icon-prefixed resources, which are separate members from the same-named bitmaps used
        /// elsewhere.
        /// </summary>
        public static class FormIcons
        {
            /// <summary>
            /// Reads iconRefresh. It is unrelated to the Image-typed Refresh properties in
            /// ToolbarIcons16x16, OutlookRibbon and the mask classes, which read other resources.
            /// </summary>
            public static Icon Refresh 
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconRefresh;
                }
            }
            /// <summary>
            /// Users2 reads iconUsers2, while Group further down reads iconUsers. These are two
            /// distinct resources, so changing one leaves the other as it is.
            /// </summary>
            public static Icon Users2
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconUsers2;
                }
            }
            /// <summary>
            /// The property name and the resource name differ here: Exception returns the
            /// iconWarning resource.
            /// </summary>
            public static Icon Exception { get { return Resources.Binaries.Resx.Images.iconWarning; } }

            /// <summary>
            /// the image used for item permissions
            /// </summary>
            public static Icon Permissions
            {
                // Reads iconPermissions. ToolbarIcons16x16.Permissions reads the separate
                // Permissions bitmap resource, so the two do not share artwork.
                get
                {
                    return Resources.Binaries.Resx.Images.iconPermissions;
                }
            }
            /// <summary>
            /// the image used for view searches
            /// </summary>
            public static Icon Search
            {
                // Reads iconSearch. OutlookRibbon.MyViews turns this same icon resource into a
                // bitmap with ToBitmap.
                get
                {
                    return Resources.Binaries.Resx.Images.iconSearch;
                }
            }
            /// <summary>
            /// the image used for templates manager
            /// </summary>
            public static Icon Template
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconTemplates;
                }
            }
            /// <summary>
            /// the image used for reminders manager
            /// </summary>
            public static Icon Reminder
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconReminder;
                }
            }
            /// <summary>
            /// the image used for activity dialog (follow up item)
            /// </summary>
            public static Icon Activity
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconActivity;
                }
            }
            /// <summary>
            /// the image used for viewing group memebrs
            /// </summary>
            public static Icon Group
            {
                get
                {
                    // Returns iconUsers, not iconUsers2, which Users2 above reads.
                    return Resources.Binaries.Resx.Images.iconUsers;
                }
            }
            public static Icon Attachment
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconAttachment;
                }
            }
            /// <summary>
            /// the icon used for filtering views or for printing options
            /// </summary>
            public static Icon Options
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconOptions;
                }
            }
            public static Icon Complete
            {
                get
                {
                    // Reads iconComplete, an icon resource distinct from the Complete bitmap that
                    // ToolbarIcons16x16 and several grid status images read.
                    return Resources.Binaries.Resx.Images.iconComplete;
                }
            }
            public static Icon Forward
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconForward;
                }
            }
            public static Icon Freeze
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconFrozen;
                }
            }
            public static Icon Meeting
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconMeeting;
                }
            }
            public static Icon Publish
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconPublish;
                }
            }
            public static Icon Reject
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconReject;
                }
            }
            public static Icon Reopen
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconReopen;
                }
            }
            public static Icon Url
            {
                get
                {
                    // Url reads iconPublish, the same resource Publish reads. Each getter names
                    // the resource itself, so redirecting one of them leaves the other unchanged.
                    return Resources.Binaries.Resx.Images.iconPublish;
                }
            }
            public static Icon Decision
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconDecision;
                }
            }
            public static Icon Task
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconTask;
                }
            }
            /// <summary>
            /// These field-type icons mirror the Image-typed entries in TemplateIcons16x16, but
            /// they read separate resources, for example iconFieldBoolean here and FieldBoolean
            /// there. Replacing the artwork on one side does not change the other.
            /// </summary>
            public static Icon FieldBoolean
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconFieldBoolean;
                }
            }
            public static Icon FieldLookup
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconFieldLookup;
                }
            }
            public static Icon FieldDate
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconFieldDate;
                }
            }
            /// <summary>
            /// FieldBase has no same-named entry in TemplateIcons16x16 or GridIcons16x16.FieldType.
            /// It is reachable only as an Icon through this class.
            /// </summary>
            public static Icon FieldBase
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconFieldBase;
                }
            }
            public static Icon FieldNumeric
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconFieldNumeric;
                }
            }
            public static Icon FieldText
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconFieldText;
                }
            }
            public static Icon Report
            {
                get
                {
                    // Reads iconReport. OutlookRibbon.Reports converts this same resource to a
                    // bitmap, so both places change if the resource is replaced.
                    return Resources.Binaries.Resx.Images.iconReport;
                }
            }
            public static Icon TaskAdd
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconTaskAdd;
                }
            }
            public static Icon Skipped
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconSkipped;
                }
            }
            public static Icon Mail
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconMail;
                }
            }
            public static Icon Edit
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconEdit;
                }
            }
            public static Icon Cancel
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconCancel;
                }
            }
            /// <summary>
            /// AttachmentDelete and AttachmentAdd read their own icon resources.
            /// ToolbarIcons16x16.AttachmentAdd, by contrast, reuses the plain Attach16 bitmap.
            /// </summary>
            public static Icon AttachmentDelete
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconAttachmentDelete;
                }
            }
            public static Icon AttachmentAdd
            {
                get
                {
                    return Resources.Binaries.Resx.Images.iconAttachmentAdd;
                }
            }
        }
        #endregion

        #region ----------------------- Outlook Refresh -----------------------
        /// <summary>
        /// Six refresh-state images. Each property has exactly the same name as the resource it
        /// reads, so a rename on either side has to be made in both places for the code to compile.
        /// </summary>
        public static class OutlookRefresh48x48
        {
            public static Image OutlookRefreshComplete { get { return Resources.Binaries.Resx.Images.OutlookRefreshComplete; } }
            public static Image OutlookRefreshSearches { get { return Resources.Binaries.Resx.Images.OutlookRefreshSearches; } }
            public static Image OutlookRefreshStart { get { return Resources.Binaries.Resx.Images.OutlookRefreshStart; } }
            public static Image OutlookRefreshUpdate { get { return Resources.Binaries.Resx.Images.OutlookRefreshUpdate; } }
            /// <summary>
            /// OutlookRefreshUpdate2 is a separate resource from OutlookRefreshUpdate, and each has
            /// its own getter.
            /// </summary>
            public static Image OutlookRefreshUpdate2 { get { return Resources.Binaries.Resx.Images.OutlookRefreshUpdate2; } }
            public static Image OutlookRefreshError { get { return Resources.Binaries.Resx.Images.OutlookRefreshError; } }
        }
        #endregion

        #region ----------------------- TabIcons16x16 -----------------------
        /// <summary>
        /// Image-typed icons for tabs. Several entries read the same resources as toolbar entries,
        /// but they read them directly rather than forwarding, so they do not follow later changes
        /// to the toolbar properties.
        /// </summary>
        public static class TabIcons16x16
        {
            /// <summary>
            /// tab icons: users
            /// </summary>
            public static Image Users
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Users;
                }
            }
            /// <summary>
            /// tab icons: general
            /// </summary>
            public static Image General
            {
                get
                {
                    // General returns the Document resource, the same one
                    // ToolbarIcons16x16.Document reads.
                    return Resources.Binaries.Resx.Images.Document;
                }
            }
            /// <summary>
            /// tab icons: activities
            /// </summary>
            public static Image Activities
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Activities;
                }
            }
            /// <summary>
            /// tab icons: updates
            /// </summary>
            public static Image Updates
            {
                // Updates reads the Updates resource, which no other property in this file names.
                get
                {
                    return Resources.Binaries.Resx.Images.Updates;
                }
            }
            /// <summary>
            /// tab icons: response fields
            /// </summary>
            public static Image ResponseFields
            {
                get
                {
                    // ResponseFields reads DocumentEdit, so the tab name and the resource name
                    // differ.
                    return Resources.Binaries.Resx.Images.DocumentEdit;
                }
            }
            /// <summary>
            /// tab icons: attachments
            /// </summary>
            public static Image Attachments
            {
                get
                {
                    // Attach16 is also read directly by the toolbar Attachment, Embedded and
                    // AttachmentAdd properties and by the grid AttachAdded and AttachDeleted
                    // images.
                    return Resources.Binaries.Resx.Images.Attach16;
                }
            }
            public static Image RelatedItems
            {
                get
                {
                    // RelatedItems reads newsubmail68_16. The same resource is behind
                    // ToolbarIcons16x16.SubActionMailNew and many GridIcons16x16.ActivityType
                    // entries.
                    return Resources.Binaries.Resx.Images.newsubmail68_16;
                }
            }
        }
        #endregion

        #region ----------------------- Templates16x16 -----------------------
        /// <summary>
        /// suggested icon size:16x16
        /// </summary>
        public static class TemplateIcons16x16
        {
            /// <summary>
            /// suggested icon size:16x16
            /// </summary>
            public static Image NoTemplate
            {
                get
                {
                    // NoTemplate returns the Empty resource, the same one read by the toolbar
                    // Empty and Disabled properties and by several grid "none" states.
                    return Resources.Binaries.Resx.Images.Empty;
                }
            }
            /// <summary>
            /// suggested icon size:16x16
            /// </summary>
            public static Image TemplateManager
            {
                get
                {
                    // TemplateManager and Template both read the Templates resource. They are
                    // independent getters, so changing one does not change the other.
                    return Resources.Binaries.Resx.Images.Templates;
                }
            }
            /// <summary>
            /// suggested icon size:16x16
            /// </summary>
            public static Image Template
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Templates;
                }
            }
            /// <summary>
            /// mark item as read
            /// </summary>
            public static Image MarkAsRead
            {
                get
                {
                    // MarkAsRead returns the MailOpen resource, which is not the mailOpenOL
                    // resource that GridIcons16x16.DocumentType.Task reads.
                    return Resources.Binaries.Resx.Images.MailOpen;
                }
            }
            public static Image FieldText
            {
                get
                {
                    // FieldText and the six field entries after it, apart from FieldOpen, are
                    // forwarded by GridIcons16x16.FieldType. Redirecting one of these getters also
                    // changes the matching grid column image.
                    return Resources.Binaries.Resx.Images.FieldText;
                }
            }
            public static Image FieldNumeric
            {
                get
                {
                    return Resources.Binaries.Resx.Images.FieldNumeric;
                }
            }
            public static Image FieldDate
            {
                get
                {
                    return Resources.Binaries.Resx.Images.FieldDate;
                }
            }
            public static Image FieldBoolean
            {
                get
                {
                    return Resources.Binaries.Resx.Images.FieldBoolean;
                }
            }
            public static Image FieldLookup
            {
                get
                {
                    return Resources.Binaries.Resx.Images.FieldLookup;
                }
            }
            public static Image FieldMulti
            {
                get
                {
                    // FieldMulti reads the FieldMultiLookup resource, so the property name is
                    // shorter than the resource name.
                    return Resources.Binaries.Resx.Images.FieldMultiLookup;
                }
            }
            /// <summary>
            /// FieldOpen has no counterpart in GridIcons16x16.FieldType or FormIcons. Only this
            /// class exposes it.
            /// </summary>
            public static Image FieldOpen
            {
                get
                {
                    return Resources.Binaries.Resx.Images.FieldOpen;
                }
            }
            public static Image FieldUser
            {
                get
                {
                    return Resources.Binaries.Resx.Images.FieldUser;
                }
            }
        }
        #endregion

        #region ----------------------- ToolbarIcons16x16 -----------------------
        /// <summary>
        /// suggested icon size:16x16
        /// </summary>
        public static class ToolbarIcons16x16
        {
            public static Image Excel
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Excel;
                }
            }
            /// <summary>
            /// RestoreFromRecycleBin reads the lowercase recycle resource. The getter must use the
            /// resource member's exact casing, because C# identifiers are case-sensitive.
            /// </summary>
            public static Image RestoreFromRecycleBin { get { return Resources.Binaries.Resx.Images.recycle; } }
            public static Image NavigatePrevious { get { return Resources.Binaries.Resx.Images.NavigatePrevious; } }
            public static Image NavigateNext { get { return Resources.Binaries.Resx.Images.NavigateNext; } }
            public static Image NavigateLast { get { return Resources.Binaries.Resx.Images.NavigateLast; } }
            public static Image NavigateFirst { get { return Resources.Binaries.Resx.Images.NavigateFirst; } }
            public static Image CheckNames { get { return Resources.Binaries.Resx.Images.CheckNames; } }
            public static Image Home { get { return Resources.Binaries.Resx.Images.Home; } }
            public static Image UserDelegate { get { return Resources.Binaries.Resx.Images.UserDelegate; } }
            public static Image Complete { get { return Resources.Binaries.Resx.Images.Complete; } }
            /// <summary>
            /// SubActionMailNew, SubActionDocNew and SubItems read resources with numeric and size
            /// suffixes in their names. SubActionMailNew shares newsubmail68_16 with
            /// TabIcons16x16.RelatedItems.
            /// </summary>
            public static Image SubActionMailNew { get { return Resources.Binaries.Resx.Images.newsubmail68_16; } }
            public static Image SubActionDocNew { get { return Resources.Binaries.Resx.Images.newsubdoc21_16; } }
            public static Image SubItems { get { return Resources.Binaries.Resx.Images.parent74_16; } }
            
            public static Image View
            {
                get
                {
                    // View reads the lowercase view resource, which differs from the icon32_view
                    // that OutlookRibbon.Search reads.
                    return Resources.Binaries.Resx.Images.view;
                }
            }
            public static Image ReportPreview
            {
                get
                {
                    return Resources.Binaries.Resx.Images.ReportPreview;
                }
            }
            public static Image GroubBy
            {
                get
                {
                    // GroubBy reads the Group resource. The Group property further down reads
                    // Users instead, so these two similarly named entries return different images.
                    return Resources.Binaries.Resx.Images.Group;
                }
            }
            public static Image Filter
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Filter;
                }
            }
            public static Image ArrowRight
            {
                get
                {
                    return Resources.Binaries.Resx.Images.ArrowRight;
                }
            }
            public static Image ArrowLeft
            {
                get
                {
                    return Resources.Binaries.Resx.Images.ArrowLeft;
                }
            }
            public static Image Myself
            {
                get
                {
                    // Myself returns the UserMe resource, which is different from the User
                    // resource read by the User property.
                    return Resources.Binaries.Resx.Images.UserMe;
                }
            }
            public static Image AddressBook
            {
                get
                {
                    return Resources.Binaries.Resx.Images.AddressBook;
                }
            }
            public static Image New
            {
                get
                {
                    // New reads DocumentPlainNew, while Publish below reads DocumentNew.
                    // GridIcons16x16.DocumentStatus.Published and New read DocumentNew directly.
                    return Resources.Binaries.Resx.Images.DocumentPlainNew;
                }
            }
            public static Image NewActivity
            {
                get
                {
                    return Resources.Binaries.Resx.Images.ActivityNew;
                }
            }
            public static Image Open
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Open;
                }
            }
            public static Image Save
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Save;
                }
            }
            public static Image Edit
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Edit;
                }
            }
            public static Image Send
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Send;
                }
            }
            public static Image Publish
            {
                get
                {
                    return Resources.Binaries.Resx.Images.DocumentNew;
                }
            }
            public static Image Add
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Add;
                }
            }
            public static Image Delete
            {
                get
                {
                    // Delete reads Delete16, a different resource from the icon16_delete and
                    // icon32_delete used by the Outlook classes.
                    return Resources.Binaries.Resx.Images.Delete16;
                }
            }
            public static Image Remove
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Remove;
                }
            }
            public static Image Activity
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Activity;
                }
            }
            public static Image Response
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Respond;
                }
            }
            public static Image Task
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Task;
                }
            }
            public static Image Meeting
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Meeting;
                }
            }
            public static Image Decision
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Decision;
                }
            }
            public static Image Document
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Document;
                }
            }
            public static Image Close
            {
                get
                {
                    // Close reads the Complete resource, just as Complete above does. Grid
                    // StatusDone and DocumentStatus.Completed read it directly as well, so all
                    // four show the same image.
                    return Resources.Binaries.Resx.Images.Complete;
                }
            }
            public static Image Forward
            {
                get
                {
                    // Forward, Reject, Reopen and Freeze read suffixed 16-pixel resources. Grid
                    // activity and status entries read these same resources directly rather than
                    // through these properties.
                    return Resources.Binaries.Resx.Images.forward12_16;
                }
            }
            public static Image Reject
            {
                get
                {
                    return Resources.Binaries.Resx.Images.decline0244_16;
                }
            }
            public static Image Reopen
            {
                get
                {
                    return Resources.Binaries.Resx.Images.reopen28_16;
                }
            }
            public static Image Freeze
            {
                get
                {
                    return Resources.Binaries.Resx.Images.freeze40_16;
                }
            }
            public static Image Attachment
            {
                get
                {
                    // GridIcons16x16.Attachments.Full and GridIcons16x16.Headers.Attachments
                    // forward to this property. Pointing it at another resource changes those grid
                    // images as well.
                    return Resources.Binaries.Resx.Images.Attach16;
                }
            }
            public static Image PriorityHigh
            {
                get
                {
                    // PriorityHigh is forwarded by GridIcons16x16.Priority.High and by the grid
                    // Headers.Priority column header, so both follow any change made here.
                    return Resources.Binaries.Resx.Images.PriorityHigh;
                }
            }
            public static Image PriorityLow
            {
                get
                {
                    return Resources.Binaries.Resx.Images.PriorityLow;
                }
            }
            public static Image Embedded
            {
                get
                {
                    // Embedded reads Attach16, the same resource as Attachment and AttachmentAdd.
                    // Each reads it on its own, so they can be separated without affecting one
                    // another.
                    return Resources.Binaries.Resx.Images.Attach16;
                }
            }
            public static Image Link
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Link16;
                }
            }
            public static Image Url
            {
                get
                {
                    // Url reads Link16, the same resource as Link.
                    return Resources.Binaries.Resx.Images.Link16;
                }
            }
            public static Image Empty
            {
                get
                {
                    // Empty is forwarded by GridIcons16x16.Active.IsNotActive and
                    // GridIcons16x16.Favorite.IsNotFavorite. Those two follow this getter, while
                    // Disabled and other grid "none" entries read the resource directly.
                    return Resources.Binaries.Resx.Images.Empty;
                }
            }
            public static Image Options
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Options;
                }
            }
            public static Image Refresh
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Refresh;
                }
            }
            public static Image Duplicate
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Copy;
                }
            }
            public static Image Label
            {
                get
                {
                    return Resources.Binaries.Resx.Images.bookmark;
                }
            }
            /// <summary>
            /// ExportToWord reads WordExport and WordReport reads WordReport; the two are distinct
            /// resources.
            /// </summary>
            public static Image ExportToWord { get { return Resources.Binaries.Resx.Images.WordExport; } }
            public static Image WordReport { get { return Resources.Binaries.Resx.Images.WordReport; } }
            public static Image Print
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Print;
                }
            }
            public static Image PrintOptions
            {
                get
                {
                    // PrintOptions reads the same Print resource as Print.
                    return Resources.Binaries.Resx.Images.Print;
                }
            }
            public static Image Help
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Help;
                }
            }
            public static Image Reminder
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Reminder;
                }
            }
            public static Image Note
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Note;
                }
            }
            public static Image Activate
            {
                get
                {
                    // Activate reads the Active resource. GridIcons16x16.Active.IsActive forwards
                    // here, so that grid cell shows whatever this property returns.
                    return Resources.Binaries.Resx.Images.Active;
                }
            }
            public static Image Disabled
            {
                get
                {
                    // Disabled reads Empty directly and does not forward to the Empty property.
                    // Redirecting Empty leaves Disabled unchanged.
                    return Resources.Binaries.Resx.Images.Empty;
                }
            }
            public static Image Favorite
            {
                get
                {
                    // Favorite is forwarded by GridIcons16x16.Favorite.IsFavorite and by the grid
                    // Headers.Favorite column header.
                    return Resources.Binaries.Resx.Images.Favorite;
                }
            }
            public static Image Permissions
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Permissions;
                }
            }
            public static Image ArrowUp
            {
                get
                {
                    return Resources.Binaries.Resx.Images.ArrowUp;
                }
            }
            public static Image ArrowDown
            {
                get
                {
                    return Resources.Binaries.Resx.Images.ArrowDown;
                }
            }
            public static Image User
            {
                get
                {
                    return Resources.Binaries.Resx.Images.User;
                }
            }
            public static Image Group
            {
                get
                {
                    // Group reads the Users resource, the same one TabIcons16x16.Users reads.
                    return Resources.Binaries.Resx.Images.Users;
                }
            }
            public static Image Search
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Search;
                }
            }
            public static Image Report
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Report;
                }
            }
            public static Image ReportTabular
            {
                get
                {
                    // ReportTabular reads the Table resource, while Report reads Report.
                    return Resources.Binaries.Resx.Images.Table;
                }
            }
            public static Image Form
            {
                get
                {
                    return Resources.Binaries.Resx.Images.Form;
                }
            }
            public static Image FieldNew
            {
                get
                {
                    return Resources.Binaries.Resx.Images.FieldNew;
                }
            }
            public static Image AttachmentAdd
            {
                get
                {
                    // AttachmentAdd reuses Attach16 rather than a dedicated add image, unlike
                    // FormIcons.AttachmentAdd, which reads iconAttachmentAdd.
                    return Resources.Binaries.Resx.Images.Attach16;
                }
            }
            public static Image NewSearch { get { return Resources.Binaries.Resx.Images.NewSearch; } }
        }
        #endregion

        #region ----------------------- TrayIcons -----------------------
        /// <summary>
        /// tray icons
        /// </summary>
        public static class TrayIcons
        {
            /// <summary>
            /// tray icon
            /// </summary>
            public static Icon TrayIcon1
            {
                // Returns an Icon rather than an Image, the type that a Windows Forms
                // NotifyIcon.Icon property takes.
                get
                {
                    return Resources.Binaries.Resx.Images.iconTray;
                }
            }
        }
        #endregion

        #region ----------------------- Excel Ribbon -----------------------
        /// <summary>
        /// WordWorkingAsDelegate, ActionTableRow, ActionTableRows and SelraNiaLogo read the same
        /// resources as the identically named WordPublish48x48 entries. Each is a separate getter,
        /// so the two ribbons can be changed on their own.
        /// </summary>
        public static class ExcelRibbon
        {
            public static Image WordWorkingAsDelegate { get { return Resources.Binaries.Resx.Images.icon32_workingas; } }
            public static Image ActionTableRow { get { return Resources.Binaries.Resx.Images.ActionTableRow32; } }
            public static Image ActionTableRows { get { return Resources.Binaries.Resx.Images.ActionTableRows32; } }
            public static Image SelraNiaLogo { get { return Resources.Binaries.Resx.Images.SelraNiaLogo; } }
            /// <summary>
            /// SelectMultiLookup reads Preferences, and SelectUsers reads recipients26_32, not the
            /// icon32_recipients that WordPublish48x48.WordRecipients uses.
            /// </summary>
            public static Image SelectMultiLookup { get { return Resources.Binaries.Resx.Images.Preferences; } }
            public static Image SelectUsers { get { return Resources.Binaries.Resx.Images.recipients26_32; } }
            /// <summary>
            /// RefreshExcel reads Refresh32, the same resource as OutlookRibbon.Refresh.
            /// </summary>
            public static Image RefreshExcel { get { return Resources.Binaries.Resx.Images.Refresh32; } }

        
        }
        #endregion
        
        #region ----------------------- Word Ribbon -----------------------
        /// <summary>
        /// word ribbon 48x48
        /// </summary>
        public static class WordPublish48x48
        {
            /// <summary>
            /// Nothing here scales an image. Each getter returns the resource as stored, and the
            /// names it reads carry 16, 32 and 48 size suffixes even though the class name says
            /// 48x48.
            /// </summary>
            public static Image WordPrepareForPublish { get { return Resources.Binaries.Resx.Images.WordPrepareForPublish; } }
            public static Image WordPublishError { get { return Resources.Binaries.Resx.Images.WordPublishError; } }
            /// <summary>
            /// WordPublishing reads icon32_sendactiondoc; the state name and the resource name
            /// differ.
            /// </summary>
            public static Image WordPublishing { get { return Resources.Binaries.Resx.Images.icon32_sendactiondoc; } }
            public static Image WordPublishSuccessfully { get { return Resources.Binaries.Resx.Images.WordPublishSuccessfully; } }
            public static Image WordSaveLayout { get { return Resources.Binaries.Resx.Images.WordSaveLayout; } }
            public static Image WordUpdateData { get { return Resources.Binaries.Resx.Images.WordUpdateData; } }
            public static Image WordValidate { get { return Resources.Binaries.Resx.Images.WordValidate; } }
            public static Image WordSaveDraft { get { return Resources.Binaries.Resx.Images.Save32; } }
            public static Image RefreshAllItems { get { return Resources.Binaries.Resx.Images.icon32_refresh; } }
            public static Image WordActionDocProperties { get { return Resources.Binaries.Resx.Images.ActionDocProperties32; } }
            public static Image WordOptions { get { return Resources.Binaries.Resx.Images.icon32_adocoptions; } }

            /// <summary>
            /// WordNewAMail reads SubActionMail32, also behind OutlookRibbon.CreateNewItem and
            /// OutlookRibbon.Groups.Process.
            /// </summary>
            public static Image WordNewAMail { get { return Resources.Binaries.Resx.Images.SubActionMail32; } }
            /// <summary>
            /// AddActionMail reads icon16_actionmailadd. Its counterpart in WordMaskIcons reads
            /// icon16_actionmailadd_mask, with a lowercase suffix that must be written exactly as
            /// the resource member is named.
            /// </summary>
            public static Image AddActionMail { get { return Resources.Binaries.Resx.Images.icon16_actionmailadd; } }
            public static Image WordClone { get { return Resources.Binaries.Resx.Images.icon32_duplicate; } }
            public static Image WordScratchpad { get { return Resources.Binaries.Resx.Images.ScratchPad32; } }
            public static Image WordProgressReport { get { return Resources.Binaries.Resx.Images.icon32_progressreport; } }
            public static Image WordWorkingAsDelegate { get { return Resources.Binaries.Resx.Images.icon32_workingas; } }
            public static Image WordOpenFromOL { get { return Resources.Binaries.Resx.Images.icon32_openinoutlook; } }
            public static Image WordRecipients { get { return Resources.Binaries.Resx.Images.icon32_recipients; } }
            /// <summary>
            /// WordRlations reads icon32_parent, while WordMaskIcons.Parent reads
            /// icon16_parent_Mask, whose stem carries a different size.
            /// </summary>
            public static Image WordRlations { get { return Resources.Binaries.Resx.Images.icon32_parent; } }
            public static Image WordCarryForward { get { return Resources.Binaries.Resx.Images.CarryForward32; } }
            /// <summary>
            /// WordAnalyzeRepair reads repair75_16, and WordMaskIcons has no repair entry.
            /// </summary>
            public static Image WordAnalyzeRepair { get { return Resources.Binaries.Resx.Images.repair75_16; } }
            public static Image WordSendAsAttachment { get { return Resources.Binaries.Resx.Images.sendactiondoc_attch77_32; } }
            public static Image WordSendAsLink { get { return Resources.Binaries.Resx.Images.sendactiondoc_link78_32; } }
            public static Image WordNewActionDoc { get { return Resources.Binaries.Resx.Images.SubActionDoc32; } }
            public static Image SelraNiaLogo { get { return Resources.Binaries.Resx.Images.SelraNiaLogo; } }
            /// <summary>
            /// WordUser reads the User resource, the same one ToolbarIcons16x16.User reads.
            /// </summary>
            public static Image WordUser { get { return Resources.Binaries.Resx.Images.User; } }
            public static Image Word { get { return Resources.Binaries.Resx.Images.Word_48; } }
            public static Image ActionTable { get { return Resources.Binaries.Resx.Images.ActionTable32; } }
            public static Image ActionTableRow { get { return Resources.Binaries.Resx.Images.ActionTableRow32; } }
            public static Image ActionTableRows { get { return Resources.Binaries.Resx.Images.ActionTableRows32; } }
        }
        /// <summary>
        /// word mask ribbon icons 16x16 - 32x32
        /// </summary>
        public static class WordMaskIcons
        {
            /// <summary>
            /// Most entries read the _Mask-suffixed variant of a resource that WordPublish48x48
            /// reads without the suffix, for example icon32_duplicate_Mask here and
            /// icon32_duplicate for WordClone. The pairing exists only through resource names, so
            /// adding or renaming an image on one side leaves the other untouched.
            /// </summary>
            public static Image Parent { get { return Resources.Binaries.Resx.Images.icon16_parent_Mask; } }
            /// <summary>
            /// Recipients reads icon16_recipients_Mask, while WordPublish48x48.WordRecipients reads
            /// icon32_recipients. The size in the two stems differs.
            /// </summary>
            public static Image Recipients { get { return Resources.Binaries.Resx.Images.icon16_recipients_Mask; } }
            public static Image Scratchpad { get { return Resources.Binaries.Resx.Images.ScratchPad32_Mask; } }
            public static Image NewActionMail { get { return Resources.Binaries.Resx.Images.SubActionMail32_Mask; } }
            public static Image AddActionMail { get { return Resources.Binaries.Resx.Images.icon16_actionmailadd_mask; } }
            /// <summary>
            /// StatusReport reads icon16_progressreport_Mask, which pairs by stem with the
            /// icon32_progressreport that WordProgressReport reads.
            /// </summary>
            public static Image StatusReport { get { return Resources.Binaries.Resx.Images.icon16_progressreport_Mask; } }
            public static Image Refresh { get { return Resources.Binaries.Resx.Images.icon32_refresh_Mask; } }
            public static Image SendActionDoc { get { return Resources.Binaries.Resx.Images.icon16_sendactiondoc_Mask; } }
            public static Image SaveActionDoc { get { return Resources.Binaries.Resx.Images.icon16_saveactiondoc_Mask; } }
            public static Image Clone { get { return Resources.Binaries.Resx.Images.icon32_duplicate_Mask; } }
            public static Image ActionDocProperties { get { return Resources.Binaries.Resx.Images.ActionDocProperties32_Mask; } }
            public static Image WorkingAsDelegate { get { return Resources.Binaries.Resx.Images.icon32_workingas_Mask; } }
            public static Image Options { get { return Resources.Binaries.Resx.Images.icon32_adocoptions_Mask; } }
            public static Image SendAsAttachment { get { return Resources.Binaries.Resx.Images.sendactiondoc_attch77_32_Mask; } }
            public static Image SendAsLink { get { return Resources.Binaries.Resx.Images.sendactiondoc_link78_32_Mask; } }
            public static Image AddNewActionDoc { get { return Resources.Binaries.Resx.Images.SubActionDoc32_Mask; } }
            public static Image Word { get { return Resources.Binaries.Resx.Images.Word_48_Mask; } }
            public static Image CarryForward { get { return Resources.Binaries.Resx.Images.CarryForward32_Mask; } }
            public static Image ActionTable { get { return Resources.Binaries.Resx.Images.ActionTable32_Mask; } }
            public static Image ActionTableRow { get { return Resources.Binaries.Resx.Images.ActionTableRow32_Mask; } }
            public static Image ActionTableRows { get { return Resources.Binaries.Resx.Images.ActionTableRows32_Mask; } }

        }
        #endregion
        #region ----------------------- Outlook Ribbon -----------------------
        /// <summary>
        /// outlook icons 16x16
        /// </summary>
        public static class Outlook16x16Icons
        {
            /// <summary>
            /// Outlook16x16Icons and Outlook16x16IconsMask expose the same thirteen property names.
            /// Each mask getter reads its image's resource name with a mask suffix added.
            /// </summary>
            public static Image NewActionMail { get { return Resources.Binaries.Resx.Images.icon16_actionmail; } }
            public static Image Refresh { get { return Resources.Binaries.Resx.Images.icon16_refresh; } }
            public static Image ImOnIt { get { return Resources.Binaries.Resx.Images.icon16_imonit; } }
            public static Image Complete { get { return Resources.Binaries.Resx.Images.icon16_complete; } }
            public static Image Forward { get { return Resources.Binaries.Resx.Images.icon16_forward; } }
            public static Image Decline { get { return Resources.Binaries.Resx.Images.icon16_decline; } }
            public static Image Reopen { get { return Resources.Binaries.Resx.Images.icon16_reopen; } }
            public static Image Cancel { get { return Resources.Binaries.Resx.Images.icon16_cancel; } }
            public static Image Freeze { get { return Resources.Binaries.Resx.Images.icon16_freeze; } }
            public static Image Delete { get { return Resources.Binaries.Resx.Images.icon16_delete; } }
            public static Image Duplicate { get { return Resources.Binaries.Resx.Images.icon16_duplicate; } }
            public static Image DownloadAllActiveItems { get { return Resources.Binaries.Resx.Images.icon16_downloadAllActiveItems; } }
            public static Image Archive { get { return Resources.Binaries.Resx.Images.icon16_archive; } }

        }
        /// <summary>
        /// mask mask icons 16x16
        /// </summary>
        public static class Outlook16x16IconsMask
        {
            public static Image NewActionMail { get { return Resources.Binaries.Resx.Images.icon16_actionmail_Mask; } }
            public static Image Refresh { get { return Resources.Binaries.Resx.Images.icon16_refresh_Mask; } }
            public static Image ImOnIt { get { return Resources.Binaries.Resx.Images.icon16_imonit_Mask; } }
            public static Image Complete { get { return Resources.Binaries.Resx.Images.icon16_complete_Mask; } }
            public static Image Forward { get { return Resources.Binaries.Resx.Images.icon16_forward_Mask; } }
            public static Image Decline { get { return Resources.Binaries.Resx.Images.icon16_decline_Mask; } }
            public static Image Reopen { get { return Resources.Binaries.Resx.Images.icon16_reopen_Mask; } }
            public static Image Cancel { get { return Resources.Binaries.Resx.Images.icon16_cancel_Mask; } }
            public static Image Freeze { get { return Resources.Binaries.Resx.Images.icon16_freeze_Mask; } }
            public static Image Delete { get { return Resources.Binaries.Resx.Images.icon16_delete_Mask; } }
            public static Image Duplicate { get { return Resources.Binaries.Resx.Images.icon16_duplicate_Mask; } }
            public static Image DownloadAllActiveItems { get { return Resources.Binaries.Resx.Images.icon16_downloadAllActiveItems_Mask; } }
            /// <summary>
            /// Archive reads icon16_archive_mask with a lowercase suffix, while its twelve siblings
            /// use _Mask. The getter must match the member's exact casing.
            /// </summary>
            public static Image Archive { get { return Resources.Binaries.Resx.Images.icon16_archive_mask; } }
        }
        /// <summary>
        /// Mostly 32-pixel ribbon images, plus a few 16-pixel ones such as ActionMail16,
        /// QuickDoc16, ActionDoc16 and Cancel16. The nested Groups class forwards several of its
        /// entries back to these properties.
        /// </summary>
        public static class OutlookRibbon
        {
            public static Image CreateNewItem { get { return Resources.Binaries.Resx.Images.SubActionMail32; } }
            public static Image CreateNewDoc { get { return Resources.Binaries.Resx.Images.QuickDoc_New_32; } }
            public static Image Duplicate { get { return Resources.Binaries.Resx.Images.icon32_duplicate; } }
            public static Image Label { get { return Resources.Binaries.Resx.Images.bookmark; } }
            public static Image Decline { get { return Resources.Binaries.Resx.Images.icon32_decline; } }
            public static Image Delete { get { return Resources.Binaries.Resx.Images.icon32_delete; } }
            /// <summary>
            /// Accept reads icon32_imonit. OutlookRibbon.Groups.Accept forwards here, so both
            /// change together.
            /// </summary>
            public static Image Accept { get { return Resources.Binaries.Resx.Images.icon32_imonit; } }
            public static Image Forward { get { return Resources.Binaries.Resx.Images.icon32_forward; } }
            public static Image Freeze { get { return Resources.Binaries.Resx.Images.icon32_freeze; } }
            /// <summary>
            /// Respond is forwarded by Groups.Actions, so the Actions group image follows this
            /// getter.
            /// </summary>
            public static Image Respond { get { return Resources.Binaries.Resx.Images.Respond32; } }
            public static Image Complete { get { return Resources.Binaries.Resx.Images.icon32_complete; } }
            public static Image Archive { get { return Resources.Binaries.Resx.Images.icon32_archive; } }
            public static Image Reopen { get { return Resources.Binaries.Resx.Images.icon32_reopen; } }
            public static Image Refresh { get { return Resources.Binaries.Resx.Images.Refresh32; } }
            /// <summary>
            /// Search reads icon32_view. Groups.Options forwards here, so the Options group image
            /// is this view image too.
            /// </summary>
            public static Image Search { get { return Resources.Binaries.Resx.Images.icon32_view; } }
            public static Image Print { get { return Resources.Binaries.Resx.Images.icon32_print; } }
            /// <summary>
            /// ServerSync reads the ServerToClient resource.
            /// </summary>
            public static Image ServerSync { get { return Resources.Binaries.Resx.Images.ServerToClient; } }
            /// <summary>
            /// About reuses the product logo, the same resource as the SelraNiaLogo entries in both
            /// ribbon classes.
            /// </summary>
            public static Image About { get { return Resources.Binaries.Resx.Images.SelraNiaLogo; } }
            public static Image Debug { get { return Resources.Binaries.Resx.Images.Debug; } }
            /// <summary>
            /// Help reads Help32 and is forwarded by Groups.Help. ToolbarIcons16x16.Help reads the
            /// separate Help resource.
            /// </summary>
            public static Image Help { get { return Resources.Binaries.Resx.Images.Help32; } }
            /// <summary>
            /// Icon does not derive from Image, so ToBitmap converts the iconSearch icon into a
            /// Bitmap. That conversion runs again on every read, and each call hands back a new
            /// Bitmap.
            /// </summary>
            public static Image MyViews { get { return Resources.Binaries.Resx.Images.iconSearch.ToBitmap(); } }
            /// <summary>
            /// Same conversion applied to iconReport, the icon that FormIcons.Report returns
            /// unconverted.
            /// </summary>
            public static Image Reports { get { return Resources.Binaries.Resx.Images.iconReport.ToBitmap(); } }
            public static Image Settings { get { return Resources.Binaries.Resx.Images.GearsPreferences; } }
            public static Image Types { get { return Resources.Binaries.Resx.Images.Templates32; } }
            public static Image ActionMail16 { get { return Resources.Binaries.Resx.Images.icon16_actionmail; } }
            public static Image QuickDoc16 { get { return Resources.Binaries.Resx.Images.QuickDoc16; } }
            public static Image ActionDoc16 { get { return Resources.Binaries.Resx.Images.icon16_actiondoc; } }
            /// <summary>
            /// Cancel reads cancel7_32 and Cancel16 reads cancel8_16. The latter is also read
            /// directly by the grid StatusCancel, CancelDecision and DocumentStatus.Cancelled
            /// entries.
            /// </summary>
            public static Image Cancel { get { return Resources.Binaries.Resx.Images.cancel7_32; } }
            public static Image Cancel16 { get { return Resources.Binaries.Resx.Images.cancel8_16; } }
            public static Image RecurrentTasks { get { return Resources.Binaries.Resx.Images.RecurrentTasks32; } }
            /// <summary>
            /// suggested size 32x32
            /// </summary>
            public static class Groups
            {
                /// <summary>
                /// Process and Filters read resources directly, and Tools reads the Tools resource.
                /// Accept, Actions, Options and Help forward to OutlookRibbon properties instead.
                /// </summary>
                public static Image Process { get { return Resources.Binaries.Resx.Images.SubActionMail32; } }
                public static Image Filters { get { return Resources.Binaries.Resx.Images.Filter32; } }
                /// <summary>
                /// Qualified with ImagesByContext.OutlookRibbon because, inside Groups, the bare
                /// name Accept binds to this same property. The getter would then call itself until
                /// the stack overflows.
                /// </summary>
                public static Image Accept { get { return ImagesByContext.OutlookRibbon.Accept; } }
                public static Image Actions { get { return ImagesByContext.OutlookRibbon.Respond; } }
                /// <summary>
                /// Traced: Options goes to OutlookRibbon.Search, which reads icon32_view, so the
                /// Options group shows the view image.
                /// </summary>
                public static Image Options { get { return ImagesByContext.OutlookRibbon.Search; } }
                public static Image Tools { get { return Resources.Binaries.Resx.Images.Tools; } }
                public static Image Help { get { return ImagesByContext.OutlookRibbon.Help; } }
            }
        }
        #endregion

        #region ----------------------- Pictures -----------------------
        public static class Pictures
        {
            public static Image Splash { get { return Resources.Binaries.Resx.Images.Splash; } }
            /// <summary>
            /// Loader reads the lowercase loader resource, and Splash reads Splash.
            /// </summary>
            public static Image Loader { get { return Resources.Binaries.Resx.Images.loader; } }
        }
        #endregion
        #region ----------------------- Grid Icons 16x16 -----------------------
        /// <summary>
        /// Each nested class covers one grid column's states. Some entries forward to
        /// ToolbarIcons16x16 or TemplateIcons16x16, and others read resources directly, so only the
        /// forwarded ones follow changes made in those classes.
        /// </summary>
        public static class GridIcons16x16
        {
            public static class Active
            {
                /// <summary>
                /// Traced: IsActive goes to ToolbarIcons16x16.Activate, which reads the Active
                /// resource. IsNotActive goes to ToolbarIcons16x16.Empty, which reads Empty.
                /// </summary>
                public static Image IsActive { get { return ImagesByContext.ToolbarIcons16x16.Activate; } }
                public static Image IsNotActive { get { return ImagesByContext.ToolbarIcons16x16.Empty; } }
            }
            public static class ActivityType
            {
                /// <summary>
                /// User reads the Respond resource directly, the same resource as
                /// ToolbarIcons16x16.Response, but it does not forward to that property.
                /// </summary>
                public static Image User { get { return Resources.Binaries.Resx.Images.Respond; } }
                public static Image Forward { get { return Resources.Binaries.Resx.Images.forward12_16; } }
                /// <summary>
                /// StatusDone reads Complete, StatusCancel reads cancel8_16, and Rejected and
                /// Reopen read the same suffixed resources as the toolbar Reject and Reopen.
                /// </summary>
                public static Image StatusDone { get { return Resources.Binaries.Resx.Images.Complete; } }
                public static Image StatusCancel { get { return Resources.Binaries.Resx.Images.cancel8_16; } }
                public static Image Rejected { get { return Resources.Binaries.Resx.Images.decline0244_16; } }
                public static Image Reopen { get { return Resources.Binaries.Resx.Images.reopen28_16; } }
                public static Image Skipped { get { return Resources.Binaries.Resx.Images.Skipped; } }
                /// <summary>
                /// ValuesChanged and ChangeCreatorOfTask both read Edit, as do AddTextToMeeting,
                /// TextDeleted and TextChanged below, so these five states return the same
                /// resource.
                /// </summary>
                public static Image ValuesChanged { get { return Resources.Binaries.Resx.Images.Edit; } }
                public static Image ChangeCreatorOfTask { get { return Resources.Binaries.Resx.Images.Edit; } }
                /// <summary>
                /// TaskAddToParent, Remove, TaskRemovedFromParent, DocumentRemovedFromParent,
                /// DocumentAddedToParent, DecisionAddToParent and DecisionRemovedFromParent all
                /// read newsubmail68_16.
                /// </summary>
                public static Image TaskAddToParent { get { return Resources.Binaries.Resx.Images.newsubmail68_16; } }
                public static Image Remove { get { return Resources.Binaries.Resx.Images.newsubmail68_16; } }
                public static Image TaskRemovedFromParent { get { return Resources.Binaries.Resx.Images.newsubmail68_16; } }
                public static Image DocumentRemovedFromParent { get { return Resources.Binaries.Resx.Images.newsubmail68_16; } }
                public static Image DocumentAddedToParent { get { return Resources.Binaries.Resx.Images.newsubmail68_16; } }
                /// <summary>
                /// PublishMeeting and PublishDecision read ActionDocSend_16, while PublishTask
                /// reads ActionMailSend_16.
                /// </summary>
                public static Image PublishMeeting { get { return Resources.Binaries.Resx.Images.ActionDocSend_16; } }
                public static Image DecisionAddToParent { get { return Resources.Binaries.Resx.Images.newsubmail68_16; } }
                public static Image DecisionRemovedFromParent { get { return Resources.Binaries.Resx.Images.newsubmail68_16; } }
                public static Image Add { get { return Resources.Binaries.Resx.Images.Add; } }
                public static Image CancelDecision { get { return Resources.Binaries.Resx.Images.cancel8_16; } }
                public static Image PublishDecision { get { return Resources.Binaries.Resx.Images.ActionDocSend_16; } }
                public static Image DecisionReopen { get { return Resources.Binaries.Resx.Images.reopen28_16; } }
                public static Image AddTextToMeeting { get { return Resources.Binaries.Resx.Images.Edit; } }
                public static Image TextDeleted { get { return Resources.Binaries.Resx.Images.Edit; } }
                public static Image TextChanged { get { return Resources.Binaries.Resx.Images.Edit; } }
              
              
                /// <summary>
                /// AttachAdded and AttachDeleted both read Attach16 directly, rather than through
                /// ToolbarIcons16x16.Attachment.
                /// </summary>
                public static Image AttachAdded { get { return Resources.Binaries.Resx.Images.Attach16; } }
                public static Image AttachDeleted { get { return Resources.Binaries.Resx.Images.Attach16; } }
                /// <summary>
                /// B2BClash reads the Warning bitmap resource, not FormIcons' iconWarning.
                /// </summary>
                public static Image B2BClash { get { return Resources.Binaries.Resx.Images.Warning; } }
                public static Image TaskMail { get { return Resources.Binaries.Resx.Images.Mail; } }
                public static Image PublishTask { get { return Resources.Binaries.Resx.Images.ActionMailSend_16; } }
                public static Image Frozen { get { return Resources.Binaries.Resx.Images.freeze40_16; } }
             

            }
            public static class Attachments
            {
                /// <summary>
                /// Empty reads the resource directly, while Full forwards to
                /// ToolbarIcons16x16.Attachment. Only Full changes if the toolbar property is
                /// redirected.
                /// </summary>
                public static Image Empty { get { return Resources.Binaries.Resx.Images.Empty; } }
                public static Image Full { get { return ImagesByContext.ToolbarIcons16x16.Attachment; } }

            }
            public static class DocumentStatus
            {
                /// <summary>
                /// Each status reads a resource directly. Published and New both read DocumentNew,
                /// and NoStatus reads Empty.
                /// </summary>
                public static Image Cancelled { get { return Resources.Binaries.Resx.Images.cancel8_16; } }
                public static Image Draft { get { return Resources.Binaries.Resx.Images.draft_16; } }
                public static Image Published { get { return Resources.Binaries.Resx.Images.DocumentNew; } }
               
                public static Image NoStatus { get { return Resources.Binaries.Resx.Images.Empty; } }
                public static Image Completed { get { return Resources.Binaries.Resx.Images.Complete; } }
                public static Image Frozen { get { return Resources.Binaries.Resx.Images.freeze40_16; } }
                /// <summary>
                /// InProgress reads imonit19_16, which is separate from the icon16_imonit and
                /// icon32_imonit used by the Outlook classes.
                /// </summary>
                public static Image InProgress { get { return Resources.Binaries.Resx.Images.imonit19_16; } }
                public static Image New { get { return Resources.Binaries.Resx.Images.DocumentNew; } }
                /// <summary>
                /// NotReceived reads the resource member NotRecieved, spelled as it is declared in
                /// the resource class, because the getter must match that identifier exactly.
                /// </summary>
                public static Image NotReceived { get { return Resources.Binaries.Resx.Images.NotRecieved; } }
                public static Image PendingApproval { get { return Resources.Binaries.Resx.Images.Pending; } }
                public static Image Rejected { get { return Resources.Binaries.Resx.Images.decline0244_16; } }
                public static Image Started { get { return Resources.Binaries.Resx.Images.Started; } }
                public static Image Sent { get { return Resources.Binaries.Resx.Images.ItemSent16; } }
            }
            public static class DocumentType
            {
                /// <summary>
                /// Task reads mailOpenOL, Multi reads Documents, and None reads Empty.
                /// </summary>
                public static Image Task { get { return Resources.Binaries.Resx.Images.mailOpenOL; } }
                public static Image Decision { get { return Resources.Binaries.Resx.Images.Decision; } }
                public static Image QuickDoc { get { return Resources.Binaries.Resx.Images.QuickDoc16; } }
                public static Image Meeting { get { return Resources.Binaries.Resx.Images.Meeting; } }
                public static Image None { get { return Resources.Binaries.Resx.Images.Empty; } }
                public static Image Multi { get { return Resources.Binaries.Resx.Images.Documents; } }
            }
            public static class Favorite
            {
                /// <summary>
                /// Traced: IsFavorite goes to ToolbarIcons16x16.Favorite, which reads the Favorite
                /// resource, and IsNotFavorite goes to ToolbarIcons16x16.Empty, which reads Empty.
                /// </summary>
                public static Image IsFavorite { get { return ImagesByContext.ToolbarIcons16x16.Favorite; } }
                public static Image IsNotFavorite { get { return ImagesByContext.ToolbarIcons16x16.Empty; } }
            }
            public static class FieldType
            {
                /// <summary>
                /// All seven forward to the same-named TemplateIcons16x16 properties, except
                /// FieldMulti, which in turn reads FieldMultiLookup. The FieldOpen state has no
                /// entry here.
                /// </summary>
                public static Image FieldText { get { return ImagesByContext.TemplateIcons16x16.FieldText; } }
                public static Image FieldNumeric { get { return ImagesByContext.TemplateIcons16x16.FieldNumeric; } }
                public static Image FieldDate { get { return ImagesByContext.TemplateIcons16x16.FieldDate; } }
                public static Image FieldBoolean { get { return ImagesByContext.TemplateIcons16x16.FieldBoolean; } }
                public static Image FieldLookup { get { return ImagesByContext.TemplateIcons16x16.FieldLookup; } }
                public static Image FieldMulti { get { return ImagesByContext.TemplateIcons16x16.FieldMulti; } }
                public static Image FieldUser { get { return ImagesByContext.TemplateIcons16x16.FieldUser; } }
            }
            public static class Headers
            {
                /// <summary>
                /// Priority forwards to ToolbarIcons16x16.PriorityHigh, so this header shows the
                /// same image as the Priority.High cell.
                /// </summary>
                public static Image Priority { get { return ImagesByContext.ToolbarIcons16x16.PriorityHigh; } }
                /// <summary>
                /// Dirty, DocumentStatus and DocumentType read the Dirty, Status and DocumentType
                /// resources directly. Attachments and Favorite forward to toolbar properties.
                /// </summary>
                public static Image Dirty { get { return Resources.Binaries.Resx.Images.Dirty; } }
                public static Image DocumentStatus { get { return Resources.Binaries.Resx.Images.Status; } }
                public static Image Attachments { get { return ImagesByContext.ToolbarIcons16x16.Attachment; } }
                public static Image DocumentType { get { return Resources.Binaries.Resx.Images.DocumentType; } }
                public static Image Favorite { get { return ImagesByContext.ToolbarIcons16x16.Favorite; } }
            }
            public static class Priority
            {
                /// <summary>
                /// High and Low forward to ToolbarIcons16x16.PriorityHigh and PriorityLow, which
                /// read the PriorityHigh and PriorityLow resources.
                /// </summary>
                public static Image High { get { return ImagesByContext.ToolbarIcons16x16.PriorityHigh; } }
                public static Image Low { get { return ImagesByContext.ToolbarIcons16x16.PriorityLow; } }
            }
        }
        #endregion
    }
}
