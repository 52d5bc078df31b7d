using System.Collections.Generic;

using SelraNia.Common.ClientDataSets;

using SelraNia.Client.Common.View;
using SelraNia.Client.Common.View.QADE;
using SelraNia.Client.Logic.Managers;

namespace SelraNia.Client.Presenters.Forms
{
    internal partial class RecurrentTasksFormPresenter
    {
        /// <summary>
        /// Entity forms opened from the grid; a save-and-close in one of them updates its grid row.
        /// </summary>
        private readonly List<IEntityFormView> _openedViews = new List<IEntityFormView>();

        /// <summary>
        /// The grid holds many items and none is current, so exit points receive no item data.
        /// </summary>
        protected override CDocDataSet GetExitPointData()
        {
            return null;
        }

        /// <summary>
        /// Opens the item in the entity form, which reads the recurrence and action that
        /// AddRecurrenceInformationToData stored on it. When the form is saved and closed the grid
        /// row is updated from the result.
        /// </summary>
        private void OpenRecurrentTask(CDocDataSet data)
        {
            IEntityView entityView;
            IQADEView qadeView;
            CDocManager.Instance.Open(UserID, data, false, out entityView, out qadeView);

            var formView = entityView as IEntityFormView;
            if (formView != null && !_openedViews.Contains(formView))
            {
                formView.SaveAndCloseEndedSuccessfully += _view.UpdateGridRow;
                _openedViews.Add(formView);
            }
        }

        /// <summary>
        /// Unhooks the grid from the forms it opened, so they do not keep the grid alive.
        /// </summary>
        public void Dispose()
        {
            foreach (var formView in _openedViews)
            {
                formView.SaveAndCloseEndedSuccessfully -= _view.UpdateGridRow;
            }
            _openedViews.Clear();
        }
    }
}
