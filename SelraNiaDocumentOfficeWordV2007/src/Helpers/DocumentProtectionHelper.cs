/*
 * Switches a Word document between read-only protection, with the text outside its edit areas left
 * open to everyone, and no protection at all. ProtectDocument locks the whole document first and
 * then adds an everyone-editor exception for each gap between edit areas. UnprotectDocument lifts
 * protection by trying known passwords and then drops those exceptions. CanEditRange reads the
 * same exceptions back to decide whether a range may be changed.
 */
using System;
using System.Collections.Generic;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Common.Meeting;

namespace SelraNia.Document.Office.Word.V2007.Helpers
{
    using Word = Microsoft.Office.Interop.Word;

    public static class DocumentProtectionHelper
    {
        #region Public methods

        public static void ProtectDocument(DocumentExtender document)
        {
            using (Globals.WordExtender.SuspendedLayout())
            {
                // Locks the whole document read-only first; the loop below then carves out
                // writable gaps, leaving the edit areas themselves locked.
                SetDocumentProtection(document, true);

                // Let everyone edit the ranges between the edit areas
                List<IEditArea> allEditAreas = document.GetAllEditAreas();
                int finalAreaEndIndex;
                int currRegionStart = 0;
                // Areas are consumed in list order, each opening the gap from the previous area's
                // end to its own start. For areas 10..20 and 30..40 in a document ending at 50,
                // this opens 0..10 and 20..30 here, and 40..50 after the loop.
                while (allEditAreas.Count > 0)
                {
                    finalAreaEndIndex = ((EditArea)allEditAreas[0]).Bookmark.Start;

                    // If this area starts before the previous one ended, the gap is clamped to
                    // zero length, so start never exceeds end and RemoveProtectionFromArea does
                    // not throw.
                    if (currRegionStart > finalAreaEndIndex)
                    {
                        finalAreaEndIndex = currRegionStart;
                    }

                    // A first area starting at position 0 leaves no gap before it, so nothing is
                    // opened.
                    if (finalAreaEndIndex > 0)
                    {
                        RemoveProtectionFromArea(document, currRegionStart, finalAreaEndIndex);
                    }

                    currRegionStart = ((EditArea)allEditAreas[0]).Bookmark.End;
                    allEditAreas.RemoveAt(0);
                }

                // Let everyone edit from the last edit area to the end
                if (currRegionStart < document.WordDocument.Content.End)
                {
                    // Covers text after the last area; with no edit areas at all this opens the
                    // whole document from position 0.
                    finalAreaEndIndex = document.WordDocument.Content.End;
                    RemoveProtectionFromArea(document, currRegionStart, finalAreaEndIndex);
                }
            }
        }

        /// <summary>
        /// Marks startIndex..endIndex as editable by everyone inside the protected document; the
        /// positions and editor type are boxed into objects because the interop Range and
        /// Editors.Add calls take ref object arguments.
        /// </summary>
        private static void RemoveProtectionFromArea(DocumentExtender document, int startIndex, int endIndex)
        {
            if (startIndex > endIndex)
            {
                throw new ArgumentOutOfRangeException("Start index can't be bigger than the end index [" + startIndex + "->" + endIndex + "]");
            }

            object oStartLocation = startIndex;
            object oEndLocation = endIndex;
            object allUsers = Word.WdEditorType.wdEditorEveryone;
            document.WordDocument.Range(ref oStartLocation, ref oEndLocation).Editors.Add(ref allUsers);
        }

        public static void UnprotectDocument(DocumentExtender document)
        {
            if (document.WordDocument.ProtectionType == Word.WdProtectionType.wdNoProtection)
            {
                return;
            }

            // Throws if none of the known passwords works, and in that case the editable ranges
            // are left in place.
            SetDocumentProtection(document, false);

            object allUsers = Word.WdEditorType.wdEditorEveryone;
            // Removes every everyone-editor exception, so a later ProtectDocument starts with only
            // the gaps it adds itself.
            document.WordDocument.DeleteAllEditableRanges(ref allUsers);
        }

        public static bool CanEditRange(DocumentExtender document, Word.Range range)
        {
            if (document.WordDocument.ProtectionType == Word.WdProtectionType.wdNoProtection)
            {
                return true;
            }

            // In a protected document a range is editable only if one of its editors has an ID
            // equal to the everyone editor type's name; the Editors collection is indexed from 1
            // and takes a boxed index.
            if (range.Editors.Count > 0)
            {
                for (int i = 1; i <= range.Editors.Count; i++)
                {
                    object j = i;
                    if (range.Editors.Item(ref j).ID == Word.WdEditorType.wdEditorEveryone.ToString())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// With protect true, applies read-only protection with fixed option flags. With protect
        /// false, tries each password from MeetingConstants.PossibleProtectionPasswords in turn and
        /// stops at the first Unprotect that does not throw.
        /// </summary>
        private static void SetDocumentProtection(DocumentExtender document, bool protect)
        {
            object missing = false;
            object missingPassword = "";

            if (protect)
            {
                document.WordDocument.Protect(Word.WdProtectionType.wdAllowOnlyReading, ref missing, ref missingPassword, ref missing, ref missing);
            }
            else
            {
                bool unprotectionSucceeded = false;
                foreach (string password in MeetingConstants.PossibleProtectionPasswords)
                {
                    try
                    {
                        missingPassword = password;
                        document.WordDocument.Unprotect(ref missingPassword);
                        unprotectionSucceeded = true;
                    }
                    catch
                    {
                        // A failed Unprotect throws and moves on to the next password; the break
                        // below is reached only after a success.
                        continue;
                    }
                    break;
                }

                // Also reached when the password list is empty.
                if (!unprotectionSucceeded)
                {
                    throw new Exception("Could not unprotect the document with all possible passwords at hand.");
                }
            }
        }

        #endregion Private methods
    }
}
