namespace SelraNia.Common.Types
{
    /// <summary>
    /// How a folder change is applied: to the items only, or to the folder with its sub folders.
    /// </summary>
    [System.Serializable]
    public enum UpdateFolderOptions
    {
        None = 0,
        MoveFolderAndSubFolder = 1
    }
}
