// Stand-in for the Wd* enumerations of the Word primary interop assembly (values as in Word).
namespace Microsoft.Office.Interop.Word
{
    public enum WdAlertLevel { wdAlertsAll = -1, wdAlertsMessageBox = -2, wdAlertsNone = 0 }

    public enum WdDocumentKind { wdDocumentNotSpecified = 0, wdDocumentLetter = 1, wdDocumentEmail = 2 }

    public enum WdEditorType { wdEditorEveryone = -1, wdEditorOwners = -4, wdEditorEditors = -5, wdEditorCurrent = -6 }

    public enum WdInformation { wdActiveEndPageNumber = 3, wdWithInTable = 12, wdStartOfRangeRowNumber = 13, wdStartOfRangeColumnNumber = 16 }

    public enum WdLanguageID { wdGerman = 1031, wdEnglishUS = 1033, wdHebrew = 1037 }

    public enum WdLineSpacing
    {
        wdLineSpaceSingle = 0, wdLineSpace1pt5 = 1, wdLineSpaceDouble = 2, wdLineSpaceAtLeast = 3, wdLineSpaceExactly = 4,
        wdLineSpaceMultiple = 5
    }

    public enum WdParagraphAlignment { wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1, wdAlignParagraphRight = 2, wdAlignParagraphJustify = 3 }

    public enum WdProtectionType
    {
        wdNoProtection = -1, wdAllowOnlyRevisions = 0, wdAllowOnlyComments = 1, wdAllowOnlyFormFields = 2, wdAllowOnlyReading = 3
    }

    public enum WdReadingOrder { wdReadingOrderRtl = 0, wdReadingOrderLtr = 1 }

    public enum WdRelocate { wdRelocateUp = 0, wdRelocateDown = 1 }

    public enum WdSaveFormat
    {
        wdFormatDocument = 0, wdFormatTemplate = 1, wdFormatText = 2, wdFormatRTF = 6, wdFormatHTML = 8,
        wdFormatFilteredHTML = 10, wdFormatXML = 11, wdFormatDocumentDefault = 16, wdFormatPDF = 17
    }

    public enum WdSaveOptions { wdDoNotSaveChanges = 0, wdSaveChanges = -1, wdPromptToSaveChanges = -2 }

    public enum WdTableDirection { wdTableDirectionRtl = 0, wdTableDirectionLtr = 1 }
}
