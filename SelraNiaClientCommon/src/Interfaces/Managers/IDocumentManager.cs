/*
 * Declares the document-manager contract on top of IManager: a SendMail event, an options call for
 * a document, and paged fetching of the newest document versions.
 */
using System;
using System.Collections.Generic;

using SelraNia.Common.Types;
using SelraNia.Common.DataSets;
using SelraNia.Common.ClientDataSets;



namespace SelraNia.Client.Common.Interfaces.Managers
{
    public enum MailDistribution { Everyone, Initiator, FromDatabase }

    /// <summary>
    /// Paged callback: receives the total, the current position and the CDocDataSet page just
    /// fetched, and returns a bool.
    /// </summary>
    public delegate bool ProcessCDocPage(int total, int current, CDocDataSet[] results);

    public interface IDocumentManager : IManager
    {
       //Event
        event EventHandler<DataSetEventArgs> SendMail;
       //methods

        void OptionsDocument(long userID, CDocDataSet doc);

        //methods - no refresh interface required
        List<long> GetNewestVersionsMTDsThick(long userID, EntityIDDataSet exisitingItemsAndTimeStamps, ProcessCDocPage progressCallBack);
    }
}
