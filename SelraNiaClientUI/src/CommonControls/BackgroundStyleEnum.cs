namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// Enum representing borderstyle of DetailsHeader.
    /// </summary>
    public enum BackgroundBorderStyleEnum
    {
        /// <summary>
        /// No border
        /// </summary>
        None,

        /// <summary>
        /// Border with an underline only
        /// </summary>
        Underline,

        /// <summary>
        /// Border with a single line
        /// </summary>
        Single,

        /// <summary>
        /// Border with a double line
        /// </summary>
        Double
    }

    /// <summary>
    /// Enum representing backgroundstyle of the DetailsHeader
    /// </summary>
    public enum BackgroundStyleEnum
    {
        /// <summary>
        /// Solid backgroound color
        /// </summary>
        SolidColor,

        /// <summary>
        /// Gradient backround from how top to bottom.
        /// </summary>
        Gradient
    }
}
