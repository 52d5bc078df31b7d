using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2007
{
	public partial class HostExtender
	{
        #region Word Events

        /// <summary>
        /// Word raises DocumentChange whenever another document becomes the active one (a new,
        /// opened, activated or closed document), and each change is handed to ChangeDocument.
        /// </summary>
        private void RegisterEvents()
        {
            ((ApplicationEvents4_Event)_application).DocumentChange += WordApplication_DocumentChange;
        }

        #endregion
	}
}
