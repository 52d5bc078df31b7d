namespace SelraNia.Client.Presenters.Forms
{
    #region Namespaces

    using SelraNia.Common.ClientDataSets;
    using SelraNia.Client.Common.View;

    #endregion

    public partial class EditUpdatesFormPresenter
    {
        /// <summary>
        /// Exit points work on the item whose updates are edited, as the view holds it.
        /// </summary>
        protected override CDocDataSet GetExitPointData()
        {
            return View.ItemData;
        }

        /// <summary>
        /// Runs the exit point command chosen in the view through the shared handler.
        /// </summary>
        private void View_OnExitPointCommand(object sender, ExitPointCommandArgs e)
        {
            OnExitPointCommand(sender, e);
        }
    }
}
