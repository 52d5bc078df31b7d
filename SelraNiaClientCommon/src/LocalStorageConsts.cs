/*
 * Groups string constants in nested classes: layout, size and location keys for each form family,
 * keys written as dotted paths, and document options. The form families reuse member names such as
 * FormLayout and FormSize but prefix their values, so the strings stay distinct. Being const, each
 * value is compiled into the code that uses it, so another assembly sees a changed value only
 * after it is rebuilt.
 */
namespace SelraNia.Client.Common
{
    public static class LocalStorageConsts
    {
        /// <summary>
        /// A nested static class used only to group keys; it cannot be instantiated.
        /// </summary>
        public static class UserSettingsConsts
        {
            public const string EntityFormLayout = "EntityFormLayout";
            /// <summary>
            /// Each layout key has a twin, a separate string ending in RTL for the right-to-left
            /// variant of the same form.
            /// </summary>
            public const string EntityFormLayoutRTL = "EntityFormLayoutRTL"; 
            public const string EntityFormRecurrenceLayout = "EntityFormRecurrenceLayout";
            public const string EntityFormRecurrenceLayoutRTL = "EntityFormRecurrenceLayoutRTL";
            public const string DocumentFormLayoutRTL = "DocumentFormLayoutRTL";
            public const string DocumentFormLayout = "DocumentFormLayout";
            public const string DoNotShowGettingStartedForm = "DoNotShowGettingStartedForm";
            public const string EntityFormSize = "EntityFormSize";
            public const string EntityFormLocation = "EntityFormLocation";
            /// <summary>
            /// Constant names and values differ in spelling here: this value reads Recurrence,
            /// while the next value reads Recuurence; lookups use the values exactly as written.
            /// </summary>
            public const string EntityFormRecuurenceSize = "EntityFormRecurrenceSize";
            public const string EntityFormRecuurenceLocation = "EntityFormRecuurenceLocation";
            public const string DocumentEntityFormSize = "DocumentEntityFormSize";
            public const string DocumentEntityFormLocation = "DocumentEntityFormLocation";
            /// <summary>
            /// From here the values are dotted paths rather than short names; they are still plain
            /// strings compared exactly.
            /// </summary>
            public const string AttachmentDelete = "Presenters.Controls.AttachmentsViewPresenter.RemoveAttachments";
            public const string SubActionDelete = "Presenters.Controls.SubItemsViewPresenter.RemoveSubItem";
            public const string PastDueDate = "SelraNia.Client.View.Forms.Validate.PastDate";
            public const string NoAccessToType = "SelraNia.Client.View.BaseForm.Activate.NoAccessToType";
            public const string StartWorkingOnItem = "SelraNia.Client.View.EntityForm.EndEditAndPublish";
            public const string CompleteValidation = "SelraNia.Client.View.EntityForm.CompleteActionClick";
            public const string DeclineValidation = "SelraNia.Client.View.EntityForm.DeclineActionClick";
            public const string SubItemActionUnauthorizedType = "SelraNia.Client.View.Contols.BaseSubItemsView.AddSubActionMail";
            public const string ChangesAffect = "SelraNia.Client.View.EditUpdatesForm.FormClosed";
            public const string SelectSelraNiaOnlyGAL = "SelectSelraNiaOnlyGAL";

            /// <summary>
            /// A non-static nested class holding only constants; its members are reached as
            /// UserSettingsConsts.QADE.FormLayout and so on.
            /// </summary>
            public class QADE
            {
                public const string SubItemGridColWidths = "QADESubItemGridColWidths";
                public const string FormLayout = "QADEFormLayout";
                public const string FormLayoutRTL = "QADEFormLayoutRTL";
                public const string FormSize = "QADEFormSize";
                public const string FormLocation = "QADEFormLocation";
                /// <summary>
                /// Distinct from UserSettingsConsts.SubActionDelete, whose value is a dotted path;
                /// the member name is the same, but the key is different.
                /// </summary>
                public const string SubActionDelete = "QADESubActionDelete";
                public const string AutoAddMessage = "SelraNia.Client.View.QADE.AutoAddMessage";
            }

            public class EMAIL
            {
                /// <summary>
                /// The member names repeat the QADE set, but the Email prefix keeps the values
                /// apart; for example, EMAIL.FormLayout is EmailFormLayout while QADE.FormLayout is
                /// QADEFormLayout.
                /// </summary>
                public const string FormLayout = "EmailFormLayout";
                public const string FormLayoutRTL = "EmailFormLayoutRTL";
                public const string FormSize = "EmailFormSize";
                public const string FormLocation = "EmailFormLocation";
            }

            public class RECURRENT_TASK
            {
                public const string FormLayout = "RecurrentTaskFormLayout";
                public const string FormLayoutRTL = "RecurrentTaskFormLayoutRTL";
                public const string FormSize = "RecurrentTaskFormSize";
                public const string FormLocation = "RecurrentTaskFormLocation";
            }
        }

        /// <summary>
        /// Document option keys: the first five carry a Document prefix, and the last two are
        /// dotted paths.
        /// </summary>
        public static class DocumentConsts
        {
            public const string ShowCustomFields = "DocumentShowCustomFields";
            public const string UseScratchPad = "DocumentUseScratchPad";
            public const string UserLayoutVertical = "DocumentUserLayoutVertical";
            public const string ActionMailFormat = "DocumentActionMailFormat";
            public const string ActionDocFormat = "DocumentActionDocFormat";
            public const string SaveChangedDocumentRefresh = "View.Forms.DocumentEntityForm.OnRefresh";
            public const string SaveAsDoc = "DocumentLogic.HandleSaveAsDoc";
        }
    }
}
