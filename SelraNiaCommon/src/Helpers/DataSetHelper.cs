/*
 * Works on ADO.NET DataSets: finding the distinct values of a column, detecting changes on a
 * document row, XML round-tripping that carries ExtendedProperties as root attributes, reshaping a
 * document's activity list, and checking constraints with logged row errors.
 * GetXmlWithExtendedProperties and ReadXmlWithExtendedProperties mirror each other: one writes
 * each extended property as a root attribute, and the other reads every root attribute except
 * xmlns back as a property. NormalizeTransactions rebuilds the Activities table in place and
 * leaves a marker that makes a second call return at once. EnforceConstraints calls
 * LogDataSetErrors when switching constraints on fails.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Helpers
{
	/// <summary>
	/// DataSetHelper encapsulates helper functions for DataSets.
	/// </summary>
	public class DataSetHelper
	{
        /// <summary>
        /// Visiting rows sorted by columnName puts equal values next to each other, so comparing
        /// with the last kept value is enough: values 3, 1, 3 give rows 1 and 3. Each new row gets
        /// the value as its first item.
        /// </summary>
        public static DataTable SelectDistinct(DataTable sourceTable, string columnName)
        {
            DataTable distinctTable = sourceTable.Clone();
            object last = null;
            foreach (DataRow row in sourceTable.Select("", columnName))
            {
                if (last == null || !(AreColumnsEqual(last, row[columnName])))
                {
                    last = row[columnName];
                    distinctTable.Rows.Add(new object[] { last });
                }
            }
            return distinctTable;
        }

        /// <summary>
        /// DBNull equals only DBNull; other values compare with Equals, so a boxed int and a boxed
        /// long holding the same number count as different.
        /// </summary>
        private static bool AreColumnsEqual(object column1, object column2)
        {
            if (column1 == DBNull.Value && column2 == DBNull.Value)
                return true;
            if (column1 == DBNull.Value || column2 == DBNull.Value)
                return false;
            return (column1.Equals(column2));
        }

        #region Changed

        /// <summary>
        /// Returns true if column in row is different as original value.
        /// </summary>
        public static bool RowChanged(CDocDataSet.DocsDataTable dt, string colName)
        {
            bool ret = false;
            if (!dt[0].IsNull(colName))
            {
                if (!dt[0][colName, DataRowVersion.Current].Equals(dt[0][colName, DataRowVersion.Original]))
                    ret = true;
            }

            return ret;
        }

        public static string GetXmlWithExtendedProperties(DataSet ds)
        {
            return GetXmlWithExtendedProperties(ds, XmlWriteMode.IgnoreSchema);
        }

        /// <summary>
        /// Returns null for a null dataset. The data is written as UTF-16 into memory and read back
        /// as a string. If there are extended properties, the XML is parsed again and each key and
        /// value, both taken through ToString, becomes an attribute on the root element.
        /// </summary>
        public static string GetXmlWithExtendedProperties(DataSet ds, XmlWriteMode mode)
        {
            if (ds == null)
                return null;

            string xml;
            using (MemoryStream ms = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(ms, Encoding.Unicode);
                ds.WriteXml(writer, mode);
                // Rewinding makes the reader start at the beginning of what WriteXml wrote.
                ms.Position = 0;

                using (StreamReader streamReader = new StreamReader(ms))
                {
                    xml = streamReader.ReadToEnd();
                    streamReader.Close();
                }
                writer.Close();
                ms.Close();
            }

            if (ds.ExtendedProperties.Count > 0)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);

                foreach (DictionaryEntry item in ds.ExtendedProperties)
                {
                    XmlAttribute prop = doc.CreateAttribute(item.Key.ToString());
                    prop.Value = item.Value.ToString();

                    doc.DocumentElement.Attributes.Append(prop);
                }

                xml = doc.InnerXml;
            }

            return xml;
        }

        /// <summary>
        /// Loads the data into the given dataset, then copies every root attribute into
        /// ExtendedProperties as string values; a null dataset or empty XML does nothing.
        /// </summary>
        public static void ReadXmlWithExtendedProperties(DataSet ds, string xml)
        {
            if (ds == null || string.IsNullOrEmpty(xml))
            {
                return;
            }

            // With constraints off, ReadXml does not throw on constraint violations while loading;
            // they stay off after the call, and EnforceConstraints can switch them back on and log
            // what fails.
            ds.EnforceConstraints = false;

            using (TextReader txtReader = new StringReader(xml))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are ignored and no resolver is set, so the reader fetches no external
                // resources.
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                using (XmlReader xmlReader = XmlReader.Create(txtReader, settings))
                {
                    ds.ReadXml(xmlReader);
                }

                txtReader.Close();
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            // Removing xmlns keeps the default namespace declaration from becoming a property. A
            // name already present in ExtendedProperties makes Add throw.
            doc.DocumentElement.RemoveAttribute("xmlns");
            foreach (XmlAttribute attribute in doc.DocumentElement.Attributes)
            {
                ds.ExtendedProperties.Add(attribute.Name, attribute.Value);
            }
        }

        #endregion

        #region Document Activities

        public static void NormalizeTransactions(CDocDataSet data)
        {
            // int.MaxValue as the limit keeps every transaction group.
            NormalizeTransactions(data, int.MaxValue);
        }

        /// <summary>
        /// Remove unused activities. Fill TStamp values for documents.
        /// Sorts activities by activity ID.
        /// </summary>
        public static void NormalizeTransactions(CDocDataSet data, int limit)
        {
            // Returns at once when there is nothing to do, or when a TStamp of -1 is found,
            // because every group written below starts with -1.
            if (data == null || data.Activities.Rows.Count == 0)
                return;
            if (0 != data.Activities.Select(string.Format("TStamp = {0}", -1)).Length) //already normalized
                return;

            // The loop reads from a sorted copy while the live table is emptied and refilled.
            // Activities whose type is in ActivityTypeList.Exclude are dropped; the sort uses
            // Activity's ordering, and two activities that compare equal make SortedList.Add
            // throw.
            CDocDataSet.ActivitiesDataTable activities = (CDocDataSet.ActivitiesDataTable)data.Activities.Copy();

            SortedList<Activity, CDocDataSet.ActivitiesRow> sortedActivities = new SortedList<Activity, CDocDataSet.ActivitiesRow>();

            foreach (CDocDataSet.ActivitiesRow activity in activities.Rows)
                if (!ActivityTypeList.Exclude.Contains((ActivityTypeEnum)activity.ActivityType))
                    sortedActivities.Add(new Activity(activity), activity);

            // AcceptChanges after Clear leaves no pending deletions, so afterwards the table holds
            // only the rows added below.
            data.Activities.Clear();
            data.Activities.AcceptChanges();

            int i = 0;
            long lastTransID = 0, syntheticTransID = 0;
            // The Activities column named like Docs.DocID; Columns returns null when no such
            // column exists, and then the copy step below is skipped.
            DataColumn colSrcData = data.Activities.Columns[data.Docs.DocIDColumn.ColumnName];
            // Walks the sorted list from its end. A zero TransactionID gets a fresh negative
            // synthetic ID, so each such activity forms its own group. The first activity of each
            // group gets TStamp -1, and later ones keep their own TStamp, or -1 if it is null. The
            // counter counts groups and the loop stops once it passes limit: with limit 2 and IDs
            // 10, 10, 0, 20 in walking order, the three rows for 10, 10 and 0 are kept.
            for (int j = sortedActivities.Count - 1; j >= 0; j--)
            {
                long transID = sortedActivities.Values[j].TransactionID != 0 ? sortedActivities.Values[j].TransactionID : --syntheticTransID;
                int tstamp = -1;
                if (!sortedActivities.Values[j].IsTStampNull())
                    tstamp = sortedActivities.Values[j].TStamp;
                if (transID != lastTransID)
                {
                    tstamp = -1;
                    lastTransID = transID;
                    i++;
                }
                if (i > limit)
                    break;

                CDocDataSet.ActivitiesRow act = data.Activities.NewActivitiesRow();
                act.ActivityID = sortedActivities.Values[j].ActivityID;
                act.TStamp = tstamp;
                act.CreatedBy = sortedActivities.Values[j].CreatedBy;
                // A null delegate falls back to the creator.
                act.CreatedByDelegate = sortedActivities.Values[j].IsCreatedByDelegateNull() ? sortedActivities.Values[j].CreatedBy : sortedActivities.Values[j].CreatedByDelegate;
                act.CreatedOn = sortedActivities.Values[j].CreatedOn;
                act.ActivityType = sortedActivities.Values[j].ActivityType;
                act.Description = sortedActivities.Values[j].Description;
                act.RichDescription = sortedActivities.Values[j].RichDescription;
                act.SysText = sortedActivities.Values[j].SysText;
                act.CanEdit = sortedActivities.Values[j].CanEdit;
                act.CanDelete = sortedActivities.Values[j].CanDelete;
                // The original TransactionID is stored, so synthetic IDs never reach the table.
                act.TransactionID = sortedActivities.Values[j].TransactionID;

                if (colSrcData != null)
                    act[colSrcData] = activities.FindByActivityID(act.ActivityID)[colSrcData.ColumnName];

                data.Activities.AddActivitiesRow(act);
            }
            // Leaves every rebuilt row in the Unchanged state.
            data.Activities.AcceptChanges();
        }

        #endregion

        #region Debug

        /// <summary>
        /// A null dataset throws ArgumentNullException, but a constraint violation is only logged,
        /// with row errors when the dataset has them, and is not rethrown, so the call returns
        /// normally either way.
        /// </summary>
        public static void EnforceConstraints(DataSet ds)
        {
            if (ds == null)
            {
                throw new ArgumentNullException("ds");
            }

            try
            {
                // This sets EnforceConstraints to true, which validates the constraints.
                ds.EnforceConstraints = true;
                return;
            }
            catch(Exception ex)
            {
                Log.GetLog().Error(string.Format("Failed to enforce constraints in '{0}' dataset.", ds.GetType().Name), ex);

                if(ds.HasErrors)
                {
                    try
                    {
                        LogDataSetErrors(ds);
                    }
                    catch
                    {
                        // let it go
                    }
                }
            }
        }

        /// <summary>
        /// Logs one Info header for each table that has errors, then one line per row in error
        /// listing each column in error with its value.
        /// </summary>
        public static void LogDataSetErrors(DataSet ds)
        {
            if (ds == null)
            {
                throw new ArgumentNullException("ds");
            }

            foreach (DataTable table in ds.Tables)
            {
                if (table.HasErrors)
                {
                    Log.GetLog().Info(string.Format("Error columns and values in '{0}' table:", table.TableName));
                    foreach (DataRow dataRow in table.GetErrors())
                    {
                        StringBuilder builder = new StringBuilder();
                        foreach (DataColumn column in dataRow.GetColumnsInError())
                        {
                            // Every entry ends with a tab, and the final one is trimmed: two
                            // columns give \t[A] = '1'\t\t[B] = '2'. A row with no columns in
                            // error builds nothing, so nothing is logged for it.
                            builder.AppendFormat("\t[{0}] = '{1}'{2}", column, dataRow[column], "\t");
                        }
                        if (builder.Length > 0)
                        {
                            builder.Length -= "\t".Length; // remove last tab
                            Log.GetLog().Info(builder.ToString());
                        }
                    }
                }
            }
        }
        #endregion
	}
}
