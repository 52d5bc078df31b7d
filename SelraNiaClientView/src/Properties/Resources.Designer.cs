namespace SelraNia.Client.View.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.Client.View.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static System.Drawing.Bitmap _24_1 {
            get {
                object obj = ResourceManager.GetObject("24-1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ActionDocPublished48 {
            get {
                object obj = ResourceManager.GetObject("ActionDocPublished48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AddFileError {
            get {
                return ResourceManager.GetString("AddFileError", resourceCulture);
            }
        }
        
        public static string AddValues {
            get {
                return ResourceManager.GetString("AddValues", resourceCulture);
            }
        }
        
        public static string AddValuesError {
            get {
                return ResourceManager.GetString("AddValuesError", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap AideSZ {
            get {
                object obj = ResourceManager.GetObject("AideSZ", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ajax_loader {
            get {
                object obj = ResourceManager.GetObject("ajax-loader", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AllFiles {
            get {
                return ResourceManager.GetString("AllFiles", resourceCulture);
            }
        }
        
        public static string AllValues {
            get {
                return ResourceManager.GetString("AllValues", resourceCulture);
            }
        }
        
        public static string AnalyzeFailed {
            get {
                return ResourceManager.GetString("AnalyzeFailed", resourceCulture);
            }
        }
        
        public static string AnalyzeFinished {
            get {
                return ResourceManager.GetString("AnalyzeFinished", resourceCulture);
            }
        }
        
        public static string AppointmentNotSaved {
            get {
                return ResourceManager.GetString("AppointmentNotSaved", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ArrowLeft {
            get {
                object obj = ResourceManager.GetObject("ArrowLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ArrowRight {
            get {
                object obj = ResourceManager.GetObject("ArrowRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static byte[] Aspose_Total {
            get {
                object obj = ResourceManager.GetObject("Aspose_Total", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string ATTACH_PROGRESS_DIALOG_SIMPLE_TITLE_CAPTION {
            get {
                return ResourceManager.GetString("ATTACH_PROGRESS_DIALOG_SIMPLE_TITLE_CAPTION", resourceCulture);
            }
        }
        
        public static string ATTACH_PROGRESS_DIALOG_TITLE_CAPTION {
            get {
                return ResourceManager.GetString("ATTACH_PROGRESS_DIALOG_TITLE_CAPTION", resourceCulture);
            }
        }
        
        public static string AttachmentName {
            get {
                return ResourceManager.GetString("AttachmentName", resourceCulture);
            }
        }
        
        public static string AttachmentNotValid {
            get {
                return ResourceManager.GetString("AttachmentNotValid", resourceCulture);
            }
        }
        
        public static string BackToNormalView {
            get {
                return ResourceManager.GetString("BackToNormalView", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap bell {
            get {
                object obj = ResourceManager.GetObject("bell", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string BestPracticeActionCannotComplete {
            get {
                return ResourceManager.GetString("BestPracticeActionCannotComplete", resourceCulture);
            }
        }
        
        public static string BestPracticeActionCannotDecline {
            get {
                return ResourceManager.GetString("BestPracticeActionCannotDecline", resourceCulture);
            }
        }
        
        public static string BestPracticeActionCannotForward {
            get {
                return ResourceManager.GetString("BestPracticeActionCannotForward", resourceCulture);
            }
        }
        
        public static string BestPracticeActionCompleteValidation {
            get {
                return ResourceManager.GetString("BestPracticeActionCompleteValidation", resourceCulture);
            }
        }
        
        public static string BestPracticeActionDeclineValidation {
            get {
                return ResourceManager.GetString("BestPracticeActionDeclineValidation", resourceCulture);
            }
        }
        
        public static string BestPracticeActionUnouthorizedSubADType {
            get {
                return ResourceManager.GetString("BestPracticeActionUnouthorizedSubADType", resourceCulture);
            }
        }
        
        public static string BestPracticeActionUnouthorizedSubAMType {
            get {
                return ResourceManager.GetString("BestPracticeActionUnouthorizedSubAMType", resourceCulture);
            }
        }
        
        public static string BestPracticeEditorLinkError {
            get {
                return ResourceManager.GetString("BestPracticeEditorLinkError", resourceCulture);
            }
        }
        
        public static string CannotAddSubActionDoc {
            get {
                return ResourceManager.GetString("CannotAddSubActionDoc", resourceCulture);
            }
        }
        
        public static string CannotAddSubActionMail {
            get {
                return ResourceManager.GetString("CannotAddSubActionMail", resourceCulture);
            }
        }
        
        public static string CarryForwardActionDoc {
            get {
                return ResourceManager.GetString("CarryForwardActionDoc", resourceCulture);
            }
        }
        
        public static string ChangeFromUserAddFailed {
            get {
                return ResourceManager.GetString("ChangeFromUserAddFailed", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap CheckNames {
            get {
                object obj = ResourceManager.GetObject("CheckNames", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CollapseDescription {
            get {
                return ResourceManager.GetString("CollapseDescription", resourceCulture);
            }
        }
        
        public static string CollapseHeader {
            get {
                return ResourceManager.GetString("CollapseHeader", resourceCulture);
            }
        }
        
        public static string ConnectToParentItems {
            get {
                return ResourceManager.GetString("ConnectToParentItems", resourceCulture);
            }
        }
        
        public static string CreateMeeting {
            get {
                return ResourceManager.GetString("CreateMeeting", resourceCulture);
            }
        }
        
        public static string DefaultValueRemove {
            get {
                return ResourceManager.GetString("DefaultValueRemove", resourceCulture);
            }
        }
        
        public static string DefaultValueSet {
            get {
                return ResourceManager.GetString("DefaultValueSet", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Delete {
            get {
                object obj = ResourceManager.GetObject("Delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DialogQuestion {
            get {
                object obj = ResourceManager.GetObject("DialogQuestion", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DocumentPublishWarning {
            get {
                return ResourceManager.GetString("DocumentPublishWarning", resourceCulture);
            }
        }
        
        public static string Duplicate {
            get {
                return ResourceManager.GetString("Duplicate", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap DwnArrow {
            get {
                object obj = ResourceManager.GetObject("DwnArrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string EditInWordMessage {
            get {
                return ResourceManager.GetString("EditInWordMessage", resourceCulture);
            }
        }
        
        public static string EditRespnsesSaveChanges {
            get {
                return ResourceManager.GetString("EditRespnsesSaveChanges", resourceCulture);
            }
        }
        
        public static string ExitPointsToolbarText {
            get {
                return ResourceManager.GetString("ExitPointsToolbarText", resourceCulture);
            }
        }
        
        public static string ExpandDescription {
            get {
                return ResourceManager.GetString("ExpandDescription", resourceCulture);
            }
        }
        
        public static string ExpandHeader {
            get {
                return ResourceManager.GetString("ExpandHeader", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap fileDownload32 {
            get {
                object obj = ResourceManager.GetObject("fileDownload32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap fileDownload321 {
            get {
                object obj = ResourceManager.GetObject("fileDownload321", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Format {
            get {
                return ResourceManager.GetString("Format", resourceCulture);
            }
        }
        
        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        public static string GalItemAddMeetingAbsents {
            get {
                return ResourceManager.GetString("GalItemAddMeetingAbsents", resourceCulture);
            }
        }
        
        public static string GalItemAddMeetingDistribution {
            get {
                return ResourceManager.GetString("GalItemAddMeetingDistribution", resourceCulture);
            }
        }
        
        public static string GalItemAddMeetingParticipants {
            get {
                return ResourceManager.GetString("GalItemAddMeetingParticipants", resourceCulture);
            }
        }
        
        public static string GalItemAddRecent {
            get {
                return ResourceManager.GetString("GalItemAddRecent", resourceCulture);
            }
        }
        
        public static string HasntBeenSent {
            get {
                return ResourceManager.GetString("HasntBeenSent", resourceCulture);
            }
        }
        
        public static string HideProgerss {
            get {
                return ResourceManager.GetString("HideProgerss", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Horizontal {
            get {
                object obj = ResourceManager.GetObject("Horizontal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap icon16_actionmail {
            get {
                object obj = ResourceManager.GetObject("icon16-actionmail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap icon16_actionmailadd {
            get {
                object obj = ResourceManager.GetObject("icon16_actionmailadd", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap information {
            get {
                object obj = ResourceManager.GetObject("information", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string InitiatedBy {
            get {
                return ResourceManager.GetString("InitiatedBy", resourceCulture);
            }
        }
        
        public static string ItemNoRecentUsers {
            get {
                return ResourceManager.GetString("ItemNoRecentUsers", resourceCulture);
            }
        }
        
        public static string ItemsXofY {
            get {
                return ResourceManager.GetString("ItemsXofY", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Link32 {
            get {
                object obj = ResourceManager.GetObject("Link32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string MandatoryResponseFields {
            get {
                return ResourceManager.GetString("MandatoryResponseFields", resourceCulture);
            }
        }
        
        public static string MoveDown {
            get {
                return ResourceManager.GetString("MoveDown", resourceCulture);
            }
        }
        
        public static string MoveToBeginning {
            get {
                return ResourceManager.GetString("MoveToBeginning", resourceCulture);
            }
        }
        
        public static string MoveToEnd {
            get {
                return ResourceManager.GetString("MoveToEnd", resourceCulture);
            }
        }
        
        public static string MoveUp {
            get {
                return ResourceManager.GetString("MoveUp", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap navigate_down2 {
            get {
                object obj = ResourceManager.GetObject("navigate_down2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap navigate_up2 {
            get {
                object obj = ResourceManager.GetObject("navigate_up2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string NewSubCaption {
            get {
                return ResourceManager.GetString("NewSubCaption", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoAccessToType {
            get {
                return ResourceManager.GetString("NoAccessToType", resourceCulture);
            }
        }
        
        public static string NoRelatedItems {
            get {
                return ResourceManager.GetString("NoRelatedItems", resourceCulture);
            }
        }
        
        public static string OnlySingleUserAllowed {
            get {
                return ResourceManager.GetString("OnlySingleUserAllowed", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Open {
            get {
                object obj = ResourceManager.GetObject("Open", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string OpenItems {
            get {
                return ResourceManager.GetString("OpenItems", resourceCulture);
            }
        }
        
        public static string PayAttention {
            get {
                return ResourceManager.GetString("PayAttention", resourceCulture);
            }
        }
        
        public static string Permission {
            get {
                return ResourceManager.GetString("Permission", resourceCulture);
            }
        }
        
        public static string Permissions {
            get {
                return ResourceManager.GetString("Permissions", resourceCulture);
            }
        }
        
        public static string PublishCompleteMode {
            get {
                return ResourceManager.GetString("PublishCompleteMode", resourceCulture);
            }
        }
        
        public static string PublishCompleteModeWithErrors {
            get {
                return ResourceManager.GetString("PublishCompleteModeWithErrors", resourceCulture);
            }
        }
        
        public static string Publishing {
            get {
                return ResourceManager.GetString("Publishing", resourceCulture);
            }
        }
        
        public static string PublishingCaption {
            get {
                return ResourceManager.GetString("PublishingCaption", resourceCulture);
            }
        }
        
        public static string PublishingItem {
            get {
                return ResourceManager.GetString("PublishingItem", resourceCulture);
            }
        }
        
        public static string QADEAutoAddMessage {
            get {
                return ResourceManager.GetString("QADEAutoAddMessage", resourceCulture);
            }
        }
        
        public static string RecurrenceWeekFirst {
            get {
                return ResourceManager.GetString("RecurrenceWeekFirst", resourceCulture);
            }
        }
        
        public static string RecurrenceWeekFourth {
            get {
                return ResourceManager.GetString("RecurrenceWeekFourth", resourceCulture);
            }
        }
        
        public static string RecurrenceWeekLast {
            get {
                return ResourceManager.GetString("RecurrenceWeekLast", resourceCulture);
            }
        }
        
        public static string RecurrenceWeekSecond {
            get {
                return ResourceManager.GetString("RecurrenceWeekSecond", resourceCulture);
            }
        }
        
        public static string RecurrenceWeekThird {
            get {
                return ResourceManager.GetString("RecurrenceWeekThird", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Refresh {
            get {
                object obj = ResourceManager.GetObject("Refresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Refresh2 {
            get {
                object obj = ResourceManager.GetObject("Refresh2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Refresh3 {
            get {
                object obj = ResourceManager.GetObject("Refresh3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RefreshDescription {
            get {
                return ResourceManager.GetString("RefreshDescription", resourceCulture);
            }
        }
        
        public static string ReminderForInitiator {
            get {
                return ResourceManager.GetString("ReminderForInitiator", resourceCulture);
            }
        }
        
        public static string ReminderForInitiatorNumeric {
            get {
                return ResourceManager.GetString("ReminderForInitiatorNumeric", resourceCulture);
            }
        }
        
        public static string ReminderForRecipients {
            get {
                return ResourceManager.GetString("ReminderForRecipients", resourceCulture);
            }
        }
        
        public static string ReminderForRecipientsNumeric {
            get {
                return ResourceManager.GetString("ReminderForRecipientsNumeric", resourceCulture);
            }
        }
        
        public static string RemindersDaysBefore {
            get {
                return ResourceManager.GetString("RemindersDaysBefore", resourceCulture);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string RepairFailed {
            get {
                return ResourceManager.GetString("RepairFailed", resourceCulture);
            }
        }
        
        public static string RepairFinished {
            get {
                return ResourceManager.GetString("RepairFinished", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Sample_4 {
            get {
                object obj = ResourceManager.GetObject("Sample 4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SaveCompleteMode {
            get {
                return ResourceManager.GetString("SaveCompleteMode", resourceCulture);
            }
        }
        
        public static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }
        
        public static string SavingCaption {
            get {
                return ResourceManager.GetString("SavingCaption", resourceCulture);
            }
        }
        
        public static string SavingItem {
            get {
                return ResourceManager.GetString("SavingItem", resourceCulture);
            }
        }
        
        public static string ScheduledWrongItem {
            get {
                return ResourceManager.GetString("ScheduledWrongItem", resourceCulture);
            }
        }
        
        public static string SelectionInDocument {
            get {
                return ResourceManager.GetString("SelectionInDocument", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap SendActiondocDialog {
            get {
                object obj = ResourceManager.GetObject("SendActiondocDialog", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SendActiondocDialog2 {
            get {
                object obj = ResourceManager.GetObject("SendActiondocDialog2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SendCompleteWithErrorsSecondaryMsg {
            get {
                return ResourceManager.GetString("SendCompleteWithErrorsSecondaryMsg", resourceCulture);
            }
        }
        
        public static string SentBy {
            get {
                return ResourceManager.GetString("SentBy", resourceCulture);
            }
        }
        
        public static string ShowSimilar {
            get {
                return ResourceManager.GetString("ShowSimilar", resourceCulture);
            }
        }
        
        public static string StartRefreshMainMsg {
            get {
                return ResourceManager.GetString("StartRefreshMainMsg", resourceCulture);
            }
        }
        
        public static string StartRefreshSecondaryMsg {
            get {
                return ResourceManager.GetString("StartRefreshSecondaryMsg", resourceCulture);
            }
        }
        
        public static string StartWorkingOnItem {
            get {
                return ResourceManager.GetString("StartWorkingOnItem", resourceCulture);
            }
        }
        
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        public static string TypeNoType {
            get {
                return ResourceManager.GetString("TypeNoType", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap up {
            get {
                object obj = ResourceManager.GetObject("up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap UpArrow {
            get {
                object obj = ResourceManager.GetObject("UpArrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap UserDelegate {
            get {
                object obj = ResourceManager.GetObject("UserDelegate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UserNotRelatedToActionMail {
            get {
                return ResourceManager.GetString("UserNotRelatedToActionMail", resourceCulture);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Vertical {
            get {
                object obj = ResourceManager.GetObject("Vertical", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap view {
            get {
                object obj = ResourceManager.GetObject("view", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ViewProgress {
            get {
                return ResourceManager.GetString("ViewProgress", resourceCulture);
            }
        }
        
        public static string ViewResponses {
            get {
                return ResourceManager.GetString("ViewResponses", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap WordBanner {
            get {
                object obj = ResourceManager.GetObject("WordBanner", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string WordDocuments {
            get {
                return ResourceManager.GetString("WordDocuments", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap WordOptions {
            get {
                object obj = ResourceManager.GetObject("WordOptions", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string WorkingAs {
            get {
                return ResourceManager.GetString("WorkingAs", resourceCulture);
            }
        }
        
        public static string WorkingAsDelegate {
            get {
                return ResourceManager.GetString("WorkingAsDelegate", resourceCulture);
            }
        }
        
        public static string XItemsHadErrors {
            get {
                return ResourceManager.GetString("XItemsHadErrors", resourceCulture);
            }
        }
        
        public static string XofYPublishedSuccessfully {
            get {
                return ResourceManager.GetString("XofYPublishedSuccessfully", resourceCulture);
            }
        }
        
        public static string XofYSavedSuccessfully {
            get {
                return ResourceManager.GetString("XofYSavedSuccessfully", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
