using System;
using System.Windows.Forms;
using SelraNia.Common.LocalDatabase;
using System.IO;
using SelraNia.Common.Logging;

namespace SelraNia.Client.UI.MessageBoxExLib
{
    /// <summary>
    /// This bundles what the caller needs after a dismissable box closes: the clicked result,
    /// whether to remember it, and whether the button allows remembering.
    /// </summary>
    public class DialogResultAndCheck
    {
        AdditionalData data;

        bool m_save;

        /// <summary>
        /// Gets or sets the MSG box result.
        /// </summary>
        /// <value>The MSG box result.</value>
        public DialogResultEx MsgBoxResult
        {
            // The result is kept in the inner AdditionalData instance, which is created in the
            // constructor and so is never null here.
            get { return data.MsgBoxResult; }
            set { data.MsgBoxResult = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DialogResultAndCheck"/> is save.
        /// </summary>
        /// <value><c>true</c> if save; otherwise, <c>false</c>.</value>
        public bool Save
        {
            get { return m_save; }
            set { m_save = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dismissible button.
        /// </summary>
        /// <value><c>true</c> if this instance is dismissible button; otherwise, <c>false</c>.</value>
        public bool IsDismissibleButton
        {
            get { return data.IsDismissibleButton; }
            set { data.IsDismissibleButton = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogResultAndCheck"/> class.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="save">if set to <c>true</c> [save].</param>
        /// <param name="isDismissibleButton">if set to <c>true</c> [is dismissible button].</param>
        public DialogResultAndCheck(DialogResultEx result, bool save, bool isDismissibleButton)
        {
            data = new AdditionalData(result, isDismissibleButton);
            m_save = save;
        }
    }
    
    /// <summary>
    /// This holds the clicked result together with the flag saying whether that button's answer may
    /// be remembered.
    /// </summary>
    public class AdditionalData
    {
        DialogResultEx m_dialogResult;

        bool m_isDismissibleButton;

        /// <summary>
        /// Gets or sets the MSG box result.
        /// </summary>
        /// <value>The MSG box result.</value>
        public DialogResultEx MsgBoxResult
        {
            get { return m_dialogResult; }
            set { m_dialogResult = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dismissible button.
        /// </summary>
        /// <value><c>true</c> if this instance is dismissible button; otherwise, <c>false</c>.</value>
        public bool IsDismissibleButton
        {
            get { return m_isDismissibleButton; }
            set { m_isDismissibleButton = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalData"/> class.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="isDismissibleButton">if set to <c>true</c> [is dismissible button].</param>
        public AdditionalData(DialogResultEx result, bool isDismissibleButton)
        {
            m_dialogResult = result;
            m_isDismissibleButton = isDismissibleButton;
        }

    }

    /// <summary>
    /// Manager for serialization of dissmissables messageBox.
    /// </summary>
    public class SerializationManager
    {
        /// <summary>
        /// This is the per-user application data folder. It is fixed when the manager is created,
        /// and the shown code never reads it.
        /// </summary>
        readonly string m_resultsPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), @"\SelraNia\DissmissableMsgBoxXML.xml");

        /// <summary>
        /// The serialization helper
        /// </summary>
        SerializationHelper serializationHelper = new SerializationHelper();

        /// <summary>
        /// Checks the MSG box result.
        /// </summary>
        /// <param name="msgName">Name of the MSG.</param>
        /// <param name="constantResult">The constant result.</param>
        /// <returns></returns>
        public virtual bool CheckMsgBoxResult(string msgName, out DialogResultEx constantResult)
        {
            // Not finding an answer is reported as false, with None as the out value.
            bool found = false;
            constantResult = DialogResultEx.None;

            // GetResults returns None both when the name has no entry and when reading fails, so
            // both cases count as "not found".
            constantResult = serializationHelper.GetResults(msgName);
            if (constantResult != DialogResultEx.None)
            {
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Saves the dissmissable messageboxes.
        /// </summary>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <param name="dialogResult">The dialog result.</param>
        public virtual void SaveThisMessageBoxAsDissmissed(string msgBoxName, DialogResultEx dialogResult)
        {
            // None is never saved, because CheckMsgBoxResult treats a stored None as "not found".
            if (dialogResult == DialogResultEx.None)
                return;
            try
            {
                serializationHelper.SetResults(msgBoxName, dialogResult);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to save msg box result to file", ex);
            }
        }

    }

    public class SerializationHelper
    {

        /// <summary>
        /// Gets the results from db.
        /// </summary>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public virtual DialogResultEx GetResults(string msgBoxName)
        {
            DialogResultEx dialogResult = DialogResultEx.None;
            try
            {
                // None is the fallback for a missing key, so a name that was never saved parses to
                // None.
                string key = ClientDatabase.Config.Read<string>(msgBoxName, DialogResultEx.None.ToString());
                // Enum.Parse throws on a value that is not a member name. The catch below then
                // logs it and the result stays None.
                dialogResult = (DialogResultEx)Enum.Parse(typeof(DialogResultEx), key);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to get message box: " + msgBoxName + " result from db.", ex);
            }

            return dialogResult;
        }

        /// <summary>
        /// Sets the results into db.
        /// </summary>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <param name="result">The result.</param>
        public virtual void SetResults(string msgBoxName, DialogResultEx result)
        {
            try
            {
                // A failed write is logged here and not rethrown, so the catch in
                // SaveThisMessageBoxAsDissmissed does not receive it.
                ClientDatabase.Config.Write(msgBoxName, result);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to write message box: " + msgBoxName + " result: " + result + " to db.", ex);
            }
        }
    }
}
