namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// This interface should be applied for UI objects that is able to disable due to it's containing response is completed.
    /// </summary>
    public interface IDocumentDisabled
    {
        /// <summary>
        /// Disables the UI once the containing response is completed.
        /// </summary>
        void DocumentDisable();
    }
}
