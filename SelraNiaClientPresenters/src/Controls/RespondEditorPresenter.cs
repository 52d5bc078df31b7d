/*
 * Connects an IRespondEditor to a document dataset. The constructor saves and then sets the
 * editor's click-here format before subscribing to four editor events. Enter puts the editor into
 * input mode, and Leave clears it only when it holds no text. AddActivity stores the editor's
 * plain text and cleaned rich text as an activity through EntityFormActionsHelper. Send goes to
 * the virtual Send method, which does nothing here and can be overridden by a subclass.
 */
using System;
using SelraNia.Common;
using SelraNia.Common.Logging;
using SelraNia.Client.Common.View;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.DocPreview;

namespace SelraNia.Client.Presenters.Controls
{
    public class RespondEditorPresenter
    {
        #region Data Members
        private long userID;
        private CDocDataSet data;
        private IRespondEditor editor;
        protected Boolean isRegistered;
        #endregion

        public RespondEditorPresenter(long userID, IRespondEditor editor, CDocDataSet data)
        {
            this.userID = userID;
            this.data = data;
            this.editor = editor;
            this.editor.SaveClickHereFormat();
            this.editor.SetClickHereFormat();
            RegisterEvents();
        }

        /// <summary>
        /// isRegistered is protected so overrides can share the guard; UnregisterEvents leaves it
        /// true, so a later call here returns without subscribing again.
        /// </summary>
        protected virtual void RegisterEvents()
        {
            if (isRegistered)
            {
                return;
            }

            editor.Send += editor_Send;
            editor.Enter += editor_Enter;
            editor.Leave += editor_Leave;
            editor.AddActivity += editor_AddActivity;

            isRegistered = true;
        }

        protected virtual void Send()
        {
        }

        private void AddActivity()
        {
            try
            {
                Log.ClientLog.Debug("Adding activity : " + editor.Text);
                // The rich text goes through FixRichHTML before it is stored; the plain text is
                // passed unchanged alongside it.
                string richText = CDocPreview.FixRichHTML(editor.RichText);
                Logic.Helpers.EntityFormActionsHelper.Instance.AddActivity(userID, data, editor.Text, richText);

                Log.ClientLog.Debug("Clear editor after activity adition");
            }
            catch (Exception e)
            {
                // Failures are only logged with the user and document IDs, so the editor shows no
                // error and keeps its text.
                Log.ClientLog.Error("Failed to add activity. userID= " + userID + "DocId = " + data.PrimaryDoc.DocID, e);
            }
        }

        internal void UnregisterEvents()
        {
            editor.Send -= editor_Send;
            editor.Enter -= editor_Enter;
            editor.Leave -= editor_Leave;
            editor.AddActivity -= editor_AddActivity;
        }

        private void editor_Send(object sender, EventArgs e)
        {
            Send();
        }

        private void editor_Enter(object sender, EventArgs e)
        {
            editor.EnterInputMode();
        }

        private void editor_Leave(object sender, EventArgs e)
        {
            // Text typed by the user survives leaving the editor; Clear runs only when the text is
            // null or empty.
            if (string.IsNullOrEmpty(editor.Text))
            {
                editor.Clear();
            }
        }

        private void editor_AddActivity(object sender, EventArgs e)
        {
            AddActivity();
        }
    }
}
