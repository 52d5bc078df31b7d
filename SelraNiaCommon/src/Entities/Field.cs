/*
 * Exposes one row of a field-definition table as typed properties that tolerate nulls. It also
 * decides whether a principal holds a given field access right. Column references are looked up
 * once in the constructor. The property bag and the rights collection are built on first use and
 * then cached for the object's lifetime. SetProperty changes the cached bag and writes its
 * serialized form back into the row, so the row always holds the current bag.
 */
using System;
using System.Data;

using SelraNia.Common.Types;
using SelraNia.Common.Config;
using SelraNia.Common.DataSets;

namespace SelraNia.Common.Entities
{
    public class Field : StandAlone
    {
        DataColumn colName;
        DataColumn colDescription;
        DataColumn colOwnerID;
        DataColumn colProperties;
        DataColumn colDataType;
        DataColumn colInheritsFrom;
        DataColumn colIsPrivate;
        DataColumn colLookupParentID;
        DataColumn colIsReadOnly;
        DataColumn colIsNumerator;
        DataColumn colExtra;
        DataColumn colFormat;

        SettingsCollection properties;
        FieldRightCollection rights;

        /// <summary>
        /// Caches column references so the getters index by DataColumn. If a column is missing from
        /// the table, its field stays null.
        /// </summary>
        protected internal Field(DataRow row)
            : base(row)
        {
            DataColumnCollection cols = row.Table.Columns;
            // Fills the base class's shared column fields so CreatedOn, CreatedBy and Timestamp
            // work for fields. The created-by-delegate column is left unset.
            colCreatedOnField = cols["CreatedOn"];
            colCreatedByField = cols["CreatedBy"];
            colTimestampField = cols["TStamp"];

            colName = cols["Name"];
            colDescription = cols["Description"];
            colOwnerID = cols["OwnerID"];
            colProperties = cols["Properties"];
            colDataType = cols["DataType"];
            colInheritsFrom = cols["InheritsFrom"];
            colIsPrivate = cols["IsPrivate"];
            colLookupParentID = cols["LookupParentID"];
            colIsReadOnly = cols["IsReadOnly"];
            colIsNumerator = cols["IsNumerator"];
            colExtra = cols["Extra"];
            colFormat = cols["Format"];
        }

        public string Name
        {
            get
            {
                // Name, OwnerID and DataType are cast with no null check, so those columns must
                // hold values.
                return (string)row[colName];
            }
        }

        public long OwnerID
        {
            get
            {
                return (long)row[colOwnerID];
            }
        }

        public string Description
        {
            get
            {
                // The row must be the typed field row; otherwise this cast throws before the null
                // check runs.
                var r = (FieldDataSet.ABFieldsRow) row;
                if (!r.IsDescriptionNull())
                    return (string) row[colDescription];
                return null;
            }
        }

        public SettingsCollection Properties
        {
            get
            {
                // Uses double-checked locking on the instance, so the bag is parsed once and
                // shared by later calls. A null or empty Properties cell gives an empty
                // collection. Any other value goes to the constructor that parses a string.
                if (properties == null)
                {
                    lock (this)
                    {
                        if (properties == null)
                        {
                            object value = row[colProperties];
                            if (value == DBNull.Value || value.ToString().Equals(String.Empty))
                                properties = new SettingsCollection();
                            else
                                properties = new SettingsCollection((string)value);
                        }
                    }
                }
                return properties;
            }
        }

        public FieldDataTypeEnum DataType
        {
            get
            { 
                return (FieldDataTypeEnum) row[colDataType]; 
            }
        }

        public long InheritsFrom
        {
            get
            { 
                // A null reference reads as 0, here and in LookupParentID.
                if (row[colInheritsFrom] != DBNull.Value)
                    return (long)row[colInheritsFrom];
                return 0; 
            }
        }

        public bool IsPrivate
        {
            get
            {
                // A null flag reads as false, here and in IsReadOnly and IsNumerator.
                return row[colIsPrivate] != DBNull.Value && (bool) row[colIsPrivate];
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return row[colIsReadOnly] != DBNull.Value && (bool) row[colIsReadOnly];
            }
        }

        public bool IsNumerator
        {
            get
            {
                return row[colIsNumerator] != DBNull.Value && (bool) row[colIsNumerator];
            }
        }

        public long LookupParentID
        {
            get
            {
                if (row[colLookupParentID] != DBNull.Value)
                    return (long) row[colLookupParentID];
                return 0;
            }
        }

        public string Extra
        {
            get
            {
                // A null Extra or Format reads as an empty string, not null.
                if (row[colExtra] != DBNull.Value)
                    return (string)row[colExtra];
                return string.Empty;
            }
        }

        public string Format
        {
            get
            {
                if (row[colFormat] != DBNull.Value)
                    return (string)row[colFormat];
                return string.Empty;
            }
        }

        public FieldRightCollection AccessRights
        {
            get
            {
                // Built on first use from this field, under the same double-checked lock as
                // Properties.
                if (rights == null)
                {
                    lock (this)
                    {
                        if (rights == null)
                            rights = new FieldRightCollection(this);
                    }
                }
                return rights;
            }
        }

        /// <summary>
        /// A principal that can impersonate passes at once. Otherwise a right counts when its bits
        /// overlap the requested mask and it is granted to one of these: the principal itself, the
        /// all-users group, or any group returned by GetContainingGroups (checked in a second
        /// pass). If nothing matches, the result is false.
        /// </summary>
        public bool HasRight(Principal principal, FieldAccessRightsEnum right)
        {
            if (principal.CanImpersonate)
                return true;

            foreach(FieldRight nextRight in AccessRights)
            {
                // Overlap test: a request for a combined mask succeeds if any one of its bits is
                // granted.
                if ((nextRight.AccessRight & right) != 0)
                {
                    if (nextRight.PrincipalID == principal.EntityID || nextRight.PrincipalID == Group.AllGroupID)
                        return true;
                }
            }
            foreach (long nextGroupID in principal.GetContainingGroups(true, false))
            {
                foreach (FieldRight r in AccessRights)
                {
                    if ((r.AccessRight & right) != 0 && r.PrincipalID == nextGroupID)
                        return true;
                }
            }
            return false;
        }

        public bool HasRight(long principalID, FieldAccessRightsEnum right)
        {
            return (HasRight(PrincipalCache.GetPrincipal(principalID), right));
        }

        public bool HasRight(FieldAccessRightsEnum right)
        {
            // Checks the current session's AccountID, not its UserID.
            return HasRight(AccountID, right);
        }

        public bool HasAnyRight
        {
            get
            {
                // With the overlap test, this is true when any granted right shares a bit with
                // ALL.
                return HasRight(FieldAccessRightsEnum.ALL);
            }
        }

        /// <summary>
        /// Returns the right from the first entry for exactly this ID. It applies no group or
        /// impersonation checks and returns NONE when no entry matches.
        /// </summary>
        public FieldAccessRightsEnum GetRight(long principalID)
        {
            foreach (FieldRight nextRight in AccessRights)
            {
                if (nextRight.PrincipalID == principalID)
                    return nextRight.AccessRight;
            }
            return FieldAccessRightsEnum.NONE;
        }

        public string GetProperty(string section, string key)
        {
            // Returns null when the key is absent. The typed overloads below return the supplied
            // default instead.
            if (Properties[section].ContainsKey(key))
                return Properties[section][key];
            return null;
        }

        public string GetProperty(string section, string key, string defaultValue)
        {
            return Properties[section].AsString(key, defaultValue);
        }

        public int GetProperty(string section, string key, int defaultValue)
        {
            return Properties[section].AsInt(key, defaultValue);
        }

        public long GetProperty(string section, string key, long defaultValue)
        {
            return Properties[section].AsLong(key, defaultValue);
        }

        public float GetProperty(string section, string key, float defaultValue)
        {
            return Properties[section].AsFloat(key, defaultValue);
        }

        public bool GetProperty(string section, string key, bool defaultValue)
        {
            return Properties[section].AsBool(key, defaultValue);
        }

        public DateTime GetProperty(string section, string key, DateTime defaultValue)
        {
            return Properties[section].AsDate(key, defaultValue);
        }

        public void SetProperty(string section, string key, object value)
        {
            // The getter ensures the cached bag exists, so the next line can use the field
            // directly. The bag's ToXml output replaces the row's Properties value, which changes
            // the row's state to Modified.
            Properties[section].Set(key, value);
            row[colProperties] = properties.ToXml();
        }
    }
}
