namespace SelraNia.Document.Logic
{
    /// <summary>
    /// The "please wait" window shown while the document's items are refreshed or rendered on another thread.
    /// </summary>
    public class RefreshProgressDialog : ProgressDialog
    {
    }
}
