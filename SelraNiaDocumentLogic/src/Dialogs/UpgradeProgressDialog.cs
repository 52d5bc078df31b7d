namespace SelraNia.Document.Logic
{
    /// <summary>
    /// The "please wait" window shown while an old document is migrated to the current format.
    /// </summary>
    public class UpgradeProgressDialog : ProgressDialog
    {
        public UpgradeProgressDialog()
        {
            this.Text = Properties.Resources.DocumentMigrationCaption;
            this.SetText(Properties.Resources.WaitWhileDocumentCreated);
        }
    }
}
