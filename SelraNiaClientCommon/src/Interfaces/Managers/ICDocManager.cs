/*
 * Declares how document views are opened for a user in three modes, Open, Edit and Respond, plus
 * read-only offline opening and warm-up calls. Most overloads take either a document id or an
 * already loaded CDocDataSet, optionally with a modal flag, and return an IntPtr.
 */
using System;
using System.Windows.Forms;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.View.QADE;
using SelraNia.Client.Common.View;

namespace SelraNia.Client.Common.Interfaces.Managers
{
    public interface ICDocManager
    {

        #region Open Methods

        IntPtr Open(long userID, long docID);
        IntPtr Open(long userID, long docID, bool modal);
        IntPtr Open(long userID, CDocDataSet cdoc);
        IntPtr Open(long userID, CDocDataSet cdoc, bool modal);
        /// <summary>
        /// Same inputs as the modal overload above, and also hands back the created IEntityView and
        /// IQADEView through out parameters.
        /// </summary>
        IntPtr Open(long userID, CDocDataSet cdoc, bool modal, out IEntityView entityView, out IQADEView qadeView);

        #endregion Open Methods


        #region Edit Methods

        IntPtr Edit(long userID, long docID);
        IntPtr Edit(long userID, long docID, bool modal);
        IntPtr Edit(long userID, CDocDataSet cdoc);
        IntPtr Edit(long userID, CDocDataSet cdoc, ViewType viewType);
        IntPtr Edit(long userID, CDocDataSet cdoc, bool modal);
        IntPtr Edit(long userID, CDocDataSet cdoc, bool modal, ViewType viewType);
        /// <summary>
        /// Unlike the other Edit overloads, this one takes a parameter object with options and
        /// returns the IEntityView itself rather than an IntPtr.
        /// </summary>
        IEntityView Edit(DialogEditParams p, EntityViewOptions opt);

        #endregion Edit Methods

        #region Respond Methods

        IntPtr Respond(long userID, long docID);
        IntPtr Respond(long userID, long docID, bool modal);
        IntPtr Respond(long userID, CDocDataSet cdoc);
        IntPtr Respond(long userID, CDocDataSet cdoc, bool modal);

        #endregion Respond Methods

        /// <summary>
        /// this is a voidized version of warmUp
        /// </summary>
        /// <param name="userID"></param>
        void WarmUp(long userID);

        void WarmUpDocument(long userID);

        #region Offline Docs

        /// <summary>
        /// Read Only Open
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="cdoc"></param>
        /// <returns></returns>
        IntPtr OpenOffline(long userID, CDocDataSet cdoc);
        /// <summary>
        /// Adds the modal flag to the read-only offline open above.
        /// </summary>
        IntPtr OpenOffline(long userID, CDocDataSet cdoc, bool modal);

        #endregion Offline Docs

    }
}
