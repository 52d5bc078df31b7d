/*
 * Stores DataSet documents in the local SelraNia SQLite database as XML, keyed by user ID and
 * entity ID. Every operation takes its SQL text from an adapter chosen by the DataSet type T, so
 * the parameter arrays built here must match that adapter's placeholders in order. DataSets that
 * implement IPreviewDataSet keep their preview in a separate Preview column: it is lifted out
 * before serialising and set back on read. Constructing the cache first makes sure that column
 * exists, which also opens the shared LocalSelraNiaDB instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.LocalDatabase.Adapters;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.LocalDatabase
{
    public class DocumentCache : ICacheStorage
    {
        /// <summary>
        /// Probe query whose only job is to fail with a missing-column error when Preview is
        /// absent; the rows it would match are not used.
        /// </summary>
        const string SQL_PREVIEW_COL_TEST = "SELECT Preview FROM DocCache WHERE EntryID = 0";
        const string SQL_ADD_PREVIEW_COL = "ALTER TABLE DocCache ADD Preview TEXT NULL";
        const string PREVIEW_COL_ERROR = "no such column: Preview";

        public DocumentCache()
        {
            this.EnsurePreviewColumn();
        }

        /// <summary>
        /// The probe throws when Preview is missing, and only that error, matched
        /// case-insensitively by message text, leads to the ALTER TABLE. Any other SQLite error is
        /// logged and swallowed, so construction still succeeds, while non-SQLite exceptions
        /// propagate.
        /// </summary>
        private void EnsurePreviewColumn()
        {
            try
            {
                LocalSelraNiaDB.Instance.ExecuteNonQuery(SQL_PREVIEW_COL_TEST);
            }
            catch (SQLiteException ex)
            {
                if (ex.Message.ToLower().Contains(PREVIEW_COL_ERROR.ToLower()))
                {
                    LocalSelraNiaDB.Instance.ExecuteNonQuery(SQL_ADD_PREVIEW_COL);
                }
                else
                {
                    Log.ClientLog.Error("Error while checking for existence of the preview column in the DocCache local table.", ex);
                }
            }
        }

        /// <summary>
        /// Returns the row count the insert reports. Both IDs must be positive and data non-null,
        /// else the helpers throw before any SQL runs.
        /// </summary>
        public int Add<T>(long userID, long entityID, T data) where T : System.Data.DataSet
        {
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(entityID, "entityID");
            ExceptionHelper.ThrowIfArgumentNull(data, "data");

            string xmlData;
            object[] parameters;

            // The preview is taken out, the XML is written, and the preview is set back, so the
            // caller's DataSet still has it afterwards; the preview then goes in as the fourth
            // parameter.
            IPreviewDataSet previewDataSet = data as IPreviewDataSet;
            if (previewDataSet != null)
            {
                string preview = previewDataSet.GetPreview();

                // the preview is removed before serializing so it is not stored inside the data xml
                previewDataSet.RemovePreview();
                xmlData = DataSetHelper.GetXmlWithExtendedProperties(data);
                previewDataSet.SetPreview(preview);
                
                parameters = new object[] { userID, entityID, xmlData, preview };
            }
            else
            {
                xmlData = DataSetHelper.GetXmlWithExtendedProperties(data);
                parameters = new object[] { userID, entityID, xmlData };
            }

            // The adapter is chosen by the static type T, not by the runtime type of data.
            IDatabaseAdapter adapter = AdapterFactory.GetAdapter(typeof(T));
            int count = LocalSelraNiaDB.Instance.ExecuteNonQuery(adapter.InsertCommandText, parameters);
            return count;
        }

        /// <summary>
        /// Returns null when no row matches. Column 0 holds the XML and column 1 the preview, and
        /// only preview DataSets read column 1.
        /// </summary>
        public T Get<T>(long userID, long entityID) where T : System.Data.DataSet, new()
        {
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(entityID, "entityID");

            T retVal;

            IDatabaseAdapter adapter = AdapterFactory.GetAdapter(typeof(T));
            using (IDataReader reader = LocalSelraNiaDB.Instance.ExecuteReader(adapter.SelectCommandText,
                userID, entityID))
            if (reader.Read())
            {
                retVal = new T();
                // Constraints are switched off before loading so the stored XML is read even when
                // its rows would break the DataSet's keys or relations; they stay off on the
                // returned object.
                retVal.EnforceConstraints = false;
                string data = reader.GetString(0);
                DataSetHelper.ReadXmlWithExtendedProperties(retVal, data);


                IPreviewDataSet previewDataSet = retVal as IPreviewDataSet;
                if( previewDataSet != null )
                {
                    string preview = null;
                    // A NULL Preview column is passed on as a null preview.
                    if( ! reader.IsDBNull( 1 ) )
                    {
                        preview = reader.GetString( 1 );
                    }

                    previewDataSet.SetPreview( preview );
                }
                
            }
            else
            {
                retVal = null;
            }

            return retVal;
        }


        /// <summary>
        /// Reads every document of type T stored for userID in reader order, and returns null
        /// instead of an empty array when there are none.
        /// </summary>
        public T[] Get<T>(long userID) where T : System.Data.DataSet, new()
        {
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");

            T document;
            List<T> documents = new List<T>();
            IDatabaseAdapter adapter = AdapterFactory.GetAdapter(typeof(T));
            using (IDataReader reader = LocalSelraNiaDB.Instance.ExecuteReader(adapter.SelectAllCommandText,
                userID))
            while (reader.Read())
            {
                document = new T();
                document.EnforceConstraints = false;
                string data = reader.GetString(0);
                DataSetHelper.ReadXmlWithExtendedProperties(document, data);

                IPreviewDataSet previewDataSet = document as IPreviewDataSet;
                if (previewDataSet != null)
                {
                    string preview = null;
                    if (!reader.IsDBNull(1))
                    {
                        preview = reader.GetString(1);
                    }

                    previewDataSet.SetPreview(preview);
                }

                documents.Add(document);
            }

            if (documents.Count <= 0)
            {
                return null;
            }
            else
            {
                return documents.ToArray();
            }
        }

        /// <summary>
        /// Unlike Get&lt;T&gt;(userID), this returns an empty array when nothing matches. The WHERE
        /// clause is appended to the adapter's text, so that text must end where a WHERE can
        /// follow.
        /// </summary>
        public long[] GetEntitiyIds<T>(long userID)
        {
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");

            List<long> entityIDs = new List<long>();
            IDatabaseAdapter adapter = AdapterFactory.GetAdapter(typeof(T));
            // Only the entries stored for userID are read.
            using (IDataReader reader = LocalSelraNiaDB.Instance.ExecuteReader(adapter.SelectAllIdsCommandText + " WHERE UserID = @p0",
                userID))
            while (reader.Read())
            {
                entityIDs.Add(reader.GetInt64(0));
            }
            
            return entityIDs.ToArray();
        }

        // Update
        public int Update<T>(long userID, long entityID, T data) where T : System.Data.DataSet
        {
            // The parameter order here, XML and preview first and the IDs last, differs from Add
            // and must match the adapter's UpdateCommandText. The result is the row count the
            // database reports.
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(entityID, "entityID");
            ExceptionHelper.ThrowIfArgumentNull(data, "data");

            string xmlData;
            object[] parameters;
            string preview;
            IPreviewDataSet previewDataSet = data as IPreviewDataSet;
            if( previewDataSet != null )
            {
                preview = previewDataSet.GetPreview();
                previewDataSet.RemovePreview();

                xmlData = DataSetHelper.GetXmlWithExtendedProperties(data);
                previewDataSet.SetPreview(preview);

                parameters = new object[] { xmlData, preview, userID, entityID };
            }
            else
            {
                xmlData = DataSetHelper.GetXmlWithExtendedProperties(data);
                parameters = new object[] { xmlData, userID, entityID };
            }

            IDatabaseAdapter adapter = AdapterFactory.GetAdapter(typeof(T));
            int count = 0;

            count = LocalSelraNiaDB.Instance.ExecuteNonQuery(adapter.UpdateCommandText, parameters);

            return count;
        }

        // Delete
        public int Remove<T>(long userID, long entityID)
        {
            // Returns the count of rows the adapter's delete reports for this user and entity.
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(userID, "userID");
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(entityID, "entityID");

            IDatabaseAdapter adapter = AdapterFactory.GetAdapter(typeof(T));
            int count = LocalSelraNiaDB.Instance.ExecuteNonQuery(adapter.DeleteCommandText,
                userID, entityID);
            return count;
        }

        /// <summary>
        /// Clears the cache from all the documents of type T
        /// </summary>
        public void Clear<T>()
        {
            // Removes the entries of type T for all users; the affected count is not returned to
            // the caller.
            IDatabaseAdapter adapter = AdapterFactory.GetAdapter(typeof(T));
            int count = LocalSelraNiaDB.Instance.ExecuteNonQuery(adapter.DeleteAllCommandText);
        }
    }
}
