namespace SelraNia.Common.Utilities.Compressors
{
    /// <summary>
    /// 7-Zip exit codes; Unknown stands for any code not listed.
    /// </summary>
    public enum SevenZipError
    {
        Unknown = -1,
        Warning = 1,
        Fatal = 2,
        Syntax = 7,
        Memory = 8,
        User = 255
    }
}
