// Stands in for the enums of the Microsoft Office Core PIA (office.dll) that the SelraNia code names.
// Values are those of the Office type library.
namespace Microsoft.Office.Core
{
    public enum MsoControlType
    {
        msoControlButton = 1,
        msoControlComboBox = 4,
        msoControlPopup = 10
    }

    public enum MsoButtonStyle
    {
        msoButtonIcon = 1,
        msoButtonCaption = 2,
        msoButtonIconAndCaption = 3
    }

    public enum MsoButtonState
    {
        msoButtonUp = 0,
        msoButtonDown = -1
    }

    public enum MsoBarPosition
    {
        msoBarTop = 1
    }

    public enum MsoAppLanguageID
    {
        msoLanguageIDUI = 2
    }

    /// <summary>Office language ids are Windows locale ids (LCIDs).</summary>
    public enum MsoLanguageID
    {
        msoLanguageIDGerman = 1031,
        msoLanguageIDEnglishUS = 1033,
        msoLanguageIDHebrew = 1037,
        msoLanguageIDGermanSwiss = 2055,
        msoLanguageIDEnglishUK = 2057,
        msoLanguageIDGermanAustria = 3079,
        msoLanguageIDEnglishAUS = 3081,
        msoLanguageIDGermanLuxembourg = 4103,
        msoLanguageIDEnglishCanadian = 4105,
        msoLanguageIDGermanLichtenstein = 5127,
        msoLanguageIDEnglishNewZealand = 5129,
        msoLanguageIDEnglishIreland = 6153,
        msoLanguageIDEnglishSouthAfrica = 7177,
        msoLanguageIDEnglishJamaica = 8201,
        msoLanguageIDEnglishCaribbean = 9225,
        msoLanguageIDEnglishBelize = 10249,
        msoLanguageIDEnglishTrinidad = 11273,
        msoLanguageIDEnglishZimbabwe = 12297,
        msoLanguageIDEnglishPhilippines = 13321
    }

    public enum MsoEncoding
    {
        msoEncodingAutoDetect = 50001
    }

    public enum MsoFileDialogType
    {
        msoFileDialogSaveAs = 2
    }

    public enum RibbonControlSize
    {
        RibbonControlSizeRegular = 0,
        RibbonControlSizeLarge = 1
    }
}
