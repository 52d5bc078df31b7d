namespace SelraNia.Document.Common.Enums
{
	/// <summary>
  /// Possible Addin load status
	/// </summary>
	public enum AddInLoadStatus
	{
    /// <summary>
    /// Loaded succesfully
    /// </summary>
		Loaded,    
    /// <summary>
    /// Not loaded
    /// </summary>
    NotLoaded,
    /// <summary>
    /// Error
    /// </summary>
    Error,
    /// <summary>
    /// No permission to display
    /// </summary>
    NoPermission,
	}

  public enum DocumentKind
  {
    NotSpecified,
    Letter,
    Email
  }

  /// <summary>
  /// Interface languages the add-in supports; any other language falls back to English.
  /// </summary>
  public enum Language
  {
    English,
    Hebrew,
    German
  }
}
