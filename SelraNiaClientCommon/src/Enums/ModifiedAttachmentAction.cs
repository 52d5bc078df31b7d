namespace SelraNia.Client.Common.Enums
{
    //note: these are translated at editViewToolBar_ScriptInvoking, so if they are ever changed, change them there as well...
    public enum ModifiedAttachmentAction
    {
        /// <summary>
        /// The existing note ties these names to a translation made elsewhere, so renaming or
        /// reordering any value must be matched there.
        /// </summary>
        Ignore,
        Replace,
        AddAsNew
    }
}
