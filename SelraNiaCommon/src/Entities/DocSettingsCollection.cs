/*
 * Caches DocSetting wrappers for one Doc, keyed by the string "userID:accountID" in a
 * HybridDictionary. The indexer looks in the cache first, then finds the row in the DataSet's
 * ABDocSettings table by (doc.EntityID, userID, accountID), and caches it only if the row exists.
 * The Require members throw LogicException when there is no row, and the CurrentUser members take
 * the user and account from the thread's CommonSessionInfo. Enumeration first calls createAll,
 * which fills the cache from the doc row's child settings rows.
 */
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using SelraNia.Common.Types;

namespace SelraNia.Common.Entities
{
    public class DocSettingsCollection : IEnumerable
    {
        DocDataSet.ABDocsRow docRow;
        Doc doc;
        HybridDictionary settings = new HybridDictionary();

        internal DocSettingsCollection(Doc parent)
        {
            this.doc = parent;
            this.docRow = (DocDataSet.ABDocsRow)parent.row;
        }

        /// <summary>
        /// Use this instead of the indexer when a missing setting is an error and not a normal
        /// case; the exception carries ILLEGAL_ACCOUNT_DELEGATE_STATE.
        /// </summary>
        public DocSetting RequireDocSettings(long userID, long accountID)
        {
            DocSetting docSetting = this[userID, accountID];
            if (docSetting == null)
            {
                throw new LogicException(String.Format("Required DocSetting not found for DocID = {0}, UserID = {1}, AccountID = {2}",
                    doc.EntityID, userID, accountID), ServerErrorCodes.ILLEGAL_ACCOUNT_DELEGATE_STATE);
            }
            return docSetting;
        }

        /// <summary>
        /// Get DocSetting by userID and accountID
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="accountID"></param>
        /// <returns></returns>
        public DocSetting this[long userID, long accountID]
        {
            get
            {                
                // For example, user 5 with account 7 gives the key "5:7".
                string key = getKey(userID, accountID);           
                
                // get setting from list

                DocSetting docSetting = (DocSetting)settings[key];               

                // create docSetting object if not exist in list but exist in database                 

                if (docSetting == null)
                {
                    // A miss is not cached, so a row added to the table later is found on the next
                    // call.
                    DocDataSet.ABDocSettingsRow row = 
                        ((DocDataSet)docRow.Table.DataSet).ABDocSettings.FindByDocIDUserIDAccountID(doc.EntityID, userID, accountID);        

                    if (row != null)
                        settings[key] = docSetting = new DocSetting(row);
                }

                return docSetting;
            }
        }



        /// <summary>
        /// Scans every row of the whole ABDocSettings table, not just this doc's child rows, and
        /// returns the ScheduledTo of the first row, in table order, that has the given account and
        /// a non-null date. If no row matches, it returns NULL_DATE.
        /// </summary>
        public DateTime GetDocSettingScheduledToDate(long accountID)
        {
            DateTime schedualedToDate = Entity.NULL_DATE;
            DataRowCollection rows = ((DocDataSet)docRow.Table.DataSet).ABDocSettings.Rows;
            foreach (DocDataSet.ABDocSettingsRow row in rows)
            {
                if (row.AccountID == accountID && !row.IsScheduledToNull())
                {
                    schedualedToDate = row.ScheduledTo;
                    break;
                }
            }

            return schedualedToDate;
        }


        /// <summary>
        /// Get DocSetting of a thread user
        /// </summary>
        /// <example>
        ///   DocSetting docSetting = docDoc.DocSettings.CurrentUserSettings;
        /// </example>
        public DocSetting CurrentUserSettings
        {
            get
            {
                // Depends on a session having been set for the current thread.
                CommonSessionInfo session = CommonSessionInfo.GetThreadSession();
                return this[session.UserID, session.AccountID];
            }
        }


        /// <summary>
        /// Get DocSetting of a thread user. Throw exceptino if not exist.
        /// </summary>
        public DocSetting RequireCurrentUserSettings
        {
            get
            {
                CommonSessionInfo session = CommonSessionInfo.GetThreadSession();
                return RequireDocSettings(session.UserID, session.AccountID);
            }
        }


        private void createAll()
        {
            // create all rows for existing rows in database
            DocDataSet.ABDocSettingsRow[] rows = docRow.GetABDocSettingsRows();
            // Skips the work when the cache already holds as many entries as there are child rows;
            // for example, 3 rows with 3 cached entries returns at once.
            if ((rows == null) || (rows.Length == settings.Count))
                return;

            string key;
            for (int i = 0; i < rows.Length; i++)
            {
                key = getKey(rows[i].UserID, rows[i].AccountID);
                // Entries that are already cached are kept, so DocSetting objects handed out
                // earlier stay the same instances.
                if (!settings.Contains(key))
                {
                    settings[key] = new DocSetting(rows[i]);
                }
            }
        }

        /// <summary>
        /// Get key for userID and accountID
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="accountID"></param>
        /// <returns></returns>
        private string getKey(long userID, long accountID)
        {
            return String.Format("{0}:{1}", userID, accountID);
        }


        public IEnumerator GetEnumerator()
        {
            // Fills the cache first so that the enumeration covers every settings row of this doc.
            // The order follows the HybridDictionary, not the row order.
            createAll();
            return settings.Values.GetEnumerator();
        }


    }
}
