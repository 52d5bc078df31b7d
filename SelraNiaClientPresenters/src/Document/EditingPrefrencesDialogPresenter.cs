/*
 * Moves document editing preferences between the dialog view and two stores. Four display settings
 * live in client local storage under fixed keys, and the validate-on-save flag lives on the
 * DocumentData passed in. LoadData must run before SaveData, because SaveData writes back whatever
 * the dialog currently holds and only updates the document data that LoadData captured.
 */
using System;
using System.Collections.Generic;

using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;

using SelraNia.Client.Common.View;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.Presenters.Document
{
    public class EditingPrefrencesDialogPresenter
    {
        private IEditingPrefrencesDialog _dialog;
        private DocumentData _docData;

        public EditingPrefrencesDialogPresenter(IEditingPrefrencesDialog dialog)
        {
            ExceptionHelper.ThrowIfArgumentNull(dialog, "dialog");

            _dialog = dialog;
        }

        public void LoadData(List<KeyValuePair<string, string>> availableFormats, DocumentData docData)
        {
            _docData = docData;

            _dialog.AvailableFormats = availableFormats;
            _dialog.ShowCustomFields = ClientProxy.Instance.LocalStorageAPI.Read("DocumentShowCustomFields", true  );  
            _dialog.UseScratchPad    = ClientProxy.Instance.LocalStorageAPI.Read("DocumentUseScratchPad"   , false );
            // availableFormats needs at least one entry, since the first entry's key is the
            // fallback format when no value is stored.
            _dialog.SelectedFormat   = ClientProxy.Instance.LocalStorageAPI.Read("DocumentActionMailFormat", availableFormats[0].Key);
            _dialog.IsUserListVertical = ClientProxy.Instance.LocalStorageAPI.Read("DocumentUserLayoutVertical", false);
            // With no document data the validate-on-save box starts checked; otherwise it mirrors
            // the document's flag.
            _dialog.ValidateItemsOnSave = _docData == null || _docData.ValidateItemsOnSave;
            // Cleared after every value is assigned, so the dialog starts out unmodified.
            _dialog.ChangesMade = false;
        }

        public void SaveData(out bool docDataModified)
        {
            docDataModified = false;
            // If any local-storage write throws, the error is logged, the document data is left
            // untouched and docDataModified stays false.
            try
            {
                ClientProxy.Instance.LocalStorageAPI.Write("DocumentShowCustomFields", _dialog.ShowCustomFields  );                
                ClientProxy.Instance.LocalStorageAPI.Write("DocumentUseScratchPad"   , _dialog.UseScratchPad     );
                ClientProxy.Instance.LocalStorageAPI.Write("DocumentActionMailFormat", _dialog.SelectedFormat    );
                ClientProxy.Instance.LocalStorageAPI.Write("DocumentUserLayoutVertical", _dialog.IsUserListVertical);

                if (_docData != null)
                {
                    _docData.ValidateItemsOnSave = _dialog.ValidateItemsOnSave;
                    // This reports true whenever document data exists, even when the flag keeps
                    // its old value.
                    docDataModified = true;
                }
            }
            catch(Exception e)
            {
                Log.ClientLog.Error("Failed to save Document options", e);
            }
        }
    }
}
