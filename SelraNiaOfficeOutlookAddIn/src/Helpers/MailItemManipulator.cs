/*
 * Reads and writes properties of Outlook mail items, and moves, finds and deletes them, through
 * one shared singleton. Named properties go through a Redemption MAPIUtils object cached per
 * managed thread. Each is addressed by the fixed GUID plus a name, and typed by a low 16-bit
 * suffix chosen from the .NET type. User properties go through the Outlook UserProperties
 * collection instead. The typed getters and setters all build on the SetMAPIPropertyValue and
 * GetMAPIPropertyValue pair, which convert values to and from double, int, bool, string and UTC
 * dates. Deletion runs directly only on permitted threads; otherwise it goes through the
 * processing queue, which calls back into HardDelete with the entry and store IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Reflection;

using SelraNia.Common;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Client.API;
using SelraNia.Client.Common.Unmanaged;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.ABObjects;
using Microsoft.Office.Interop.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;
using Redemption = Interop.Redemption;
using ClientDataSets = SelraNia.Common.ClientDataSets;
using MAPIUtils = Interop.Redemption.MAPIUtils;
using MAPIUtilsClass = Interop.Redemption.MAPIUtilsClass;
using Exception = System.Exception;
using CultureInfo = System.Globalization.CultureInfo;
using System.Windows.Forms;


namespace SelraNia.Office.OutlookAddIn.Helpers
{
    /// <summary>
    /// Process-wide singleton reached through Instance. The UnmanagedResourceHandler base calls the
    /// ReleaseUnmanagedResources override, which cleans up and releases every per-thread MAPIUtils
    /// object still cached.
    /// </summary>
    internal class MailItemManipulator : UnmanagedResourceHandler
    {
        /// <summary>
        /// This GUID value was obtained by debugging om OOM NamedProperty when SelraNia AddIn was set to be compatible with Outlook 2000.
        /// Allthough there is a better way to obtain (by calling AttachPSTToProfileNoUI method with passing target/arget argument, the AttachPST method didn't let us able to do so.
        /// At this point we retrieve a tripple suffix as it is.
        /// </summary>
        private const string someGUID = "{00020329-0000-0000-C000-000000000046}";

        /// <summary>
        /// Outlook has the nasty bug of held off rpc connection until the process ends 
        /// http://support.microsoft.com/default.aspx?scid=KB%3BEN-US%3BQ401201
        /// Although this bug affect only during runtime when firing an event it has later consequences that directly affects the Outlook process.
        /// </summary>
        private const int RPC_CONNECTION_LIMIT = 130;
        /// <summary>
        /// Used by the direct HardDelete path for its Redemption session and by MailItemMove to
        /// redirect targets. SetFolderManager has to assign it before either runs.
        /// </summary>
        private OutlookFolderManager m_outlookFolderManager;
        /// <summary>
        /// Static and shared by every caller. It counts AddOpenRpcConnection calls since the last
        /// time it reached RPC_CONNECTION_LIMIT and was reset.
        /// </summary>
        private static int m_rpcConnectionCount = 0;
        /// <summary>
        /// Built when the type is initialised. Instance field initializers such as the dictionary
        /// and safeMailItem run before the private constructor body whatever their position in the
        /// class, so they already exist when Instance first returns this object.
        /// </summary>
        private static readonly MailItemManipulator MailItemManipulatorInstance = new MailItemManipulator();

        /// <summary>
        /// Returns the MAPIUtils object owned by the calling managed thread, creating and caching
        /// it on that thread's first access. Every named-property read and write goes through this
        /// getter.
        /// </summary>
        internal MAPIUtils MAPIUtils
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Locks the dictionary because any thread may add, read or remove entries.
                // RemoveThreadMapiUtilsObject takes the same lock.
                lock (m_mapiUtilsByThreadID)
                {

                    // Keyed by ManagedThreadId, so each thread gets its own object. A thread whose
                    // entry was removed after a failure gets a new one on its next access.
                    int threadId = Thread.CurrentThread.ManagedThreadId;
                    if (m_mapiUtilsByThreadID.ContainsKey(threadId) == false)
                    {
                        MAPIUtils utlis = new MAPIUtilsClass();
                        try
                        {
                            // Binds the object to the MAPI object of the Outlook application
                            // session.
                            utlis.MAPIOBJECT = AddInManager.Instance.GetOLApplicationMAPIObject();
                        }
                        catch
                        {
                            // If binding throws, a fresh unbound MAPIUtilsClass is cached instead.
                            // That thread keeps using it until its entry is removed.
                            utlis = new MAPIUtilsClass();
                        }
                        m_mapiUtilsByThreadID.Add(threadId, utlis);
                    }
                    return m_mapiUtilsByThreadID[threadId];
                }
            }
        }
        /// <summary>
        /// One Redemption SafeMailItem shared by all threads. Its Item is reassigned on every use,
        /// so callers lock on it around the assign-then-read pair to keep another thread from
        /// swapping the item in between.
        /// </summary>
        private Redemption.SafeMailItem safeMailItem = new Redemption.SafeMailItemClass();

        /// <summary>
        /// Per-thread MAPIUtils cache, filled by the MAPIUtils getter. Entries are dropped by
        /// RemoveThreadMapiUtilsObject and released in bulk by ReleaseUnmanagedResources.
        /// </summary>
        private Dictionary<int, MAPIUtils> m_mapiUtilsByThreadID = new Dictionary<int, MAPIUtils>();

        /// <summary>
        /// Drops and releases the cached MAPIUtils of one thread. The property read and write
        /// methods call it after any failure, so that thread's next access builds a new object. An
        /// unknown thread ID does nothing.
        /// </summary>
        private void RemoveThreadMapiUtilsObject(int threadID)
        {
            lock (m_mapiUtilsByThreadID)
            {
                if (m_mapiUtilsByThreadID.ContainsKey(threadID))
                {
                    try
                    {
                        MAPIUtils utilsObj = m_mapiUtilsByThreadID[threadID];
                        // The entry is removed before the release call, so even if
                        // ReleaseComObject throws, the thread will not be handed the old object
                        // again.
                        m_mapiUtilsByThreadID.Remove(threadID);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(utilsObj);
                    }
                    catch (Exception e)
                    {
                        Log.ClientLog.Error("Error occured on 'RemoveThreadMapiUtilsObject'", e);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the folder manager that HardDelete and MailItemMove dereference. Calling it again
        /// replaces the previous one.
        /// </summary>
        internal void SetFolderManager(OutlookFolderManager outlookFolderManager)
        {
            m_outlookFolderManager = outlookFolderManager;
        }

        /// <summary>
        /// Counts one more open connection. When the count reaches RPC_CONNECTION_LIMIT it resets
        /// to zero and raises TooManyRpcConnections. For example, with the limit of 130 the event
        /// fires on the 130th, 260th and 390th calls, and on no others.
        /// </summary>
        internal void AddOpenRpcConnection()
        {
            m_rpcConnectionCount++;
            if (m_rpcConnectionCount == RPC_CONNECTION_LIMIT)
            {
                m_rpcConnectionCount = 0;
                if (TooManyRpcConnections != null)
                {
                    TooManyRpcConnections(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Static event raised by AddOpenRpcConnection with a null sender and EventArgs.Empty. With
        /// no subscribers, the counter still resets.
        /// </summary>
        public static event EventHandler TooManyRpcConnections;

        /// <summary>
        /// Private so that the static MailItemManipulatorInstance is the only instance.
        /// </summary>
        private MailItemManipulator()
        {
        }
        public static MailItemManipulator Instance
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return MailItemManipulatorInstance;
            }
        }

        /// <summary>
        /// Tries the Outlook object model's HTMLBody first. If that throws, it logs the error and
        /// reads the same body through the shared Redemption SafeMailItem. An exception from that
        /// second read reaches the caller.
        /// </summary>
        internal string GetHTMLBodySafe(MailItem mailItem)
        {
            try
            {
                return mailItem.HTMLBody;
            }
            catch (Exception e)
            {
                Log.ClientLog.Error("Failed getting html body from outlook item, transfering to a safe method...", e);
                // Lock held so another thread cannot reassign safeMailItem.Item between the
                // assignment and the read.
                lock (safeMailItem)
                {
                    safeMailItem.Item = mailItem;
                    return safeMailItem.HTMLBody;
                }
            }
        }

        /// <summary>
        /// Reports whether the HTML body contains the fixed marker string, using a plain
        /// case-sensitive substring search. A null body counts as no marker and returns false.
        /// </summary>
        internal bool IsRefreshDelegateMail(MailItem mailItem)
        {
            string body = GetHTMLBodySafe(mailItem);
            if (body == null)
            {
                return false;
            }
            return body.Contains("{961E6F6D-B442-4f6d-8455-F19F40CB1DLG}");
        }

        #region User Properties

        /// <summary>
        /// Writes the integer 0 to a fixed MAPI property tag on the item, through the calling
        /// thread's MAPIUtils. The wrapper around MAPIOBJECT is disposed when the using block ends.
        /// </summary>
        internal void MakeItemAppearSent(MailItem mailItem)
        {
            using (COMObjectWrapper MAPIObjectWrapper = new COMObjectWrapper(mailItem.MAPIOBJECT))
            {
                MAPIUtils.HrSetOneProp(MAPIObjectWrapper.Object, 0x0E070003, 0, true);
            }
        }

        /// <summary>
        /// Declares a fixed set of field names on the dummy item with null values, grouped by
        /// Outlook type: the first list as olNumber, the date list as olDateTime and the last list
        /// as olText. Each one goes through the private add-or-find overload.
        /// </summary>
        internal void FeedDummyItem(MailItem dummyItem)
        {
            // The collection is taken once and shared by all three loops.
            UserProperties ups = dummyItem.UserProperties;
            string[] rgssTextFields = new string[] { "ID", "UserID", "TypeValue", "UserStatusValue", "UserStatusValue" };
            foreach (string field in rgssTextFields)
            {
                SetUserProperty(ups, field, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olNumber, null);
            }

            string[] rgssDateFields = new string[] {
                "CreatedOn","PublishedDate","StartDate","ModifiedOn"

                ,"DeletionDate","StatusDate","DueDate","OriginalDueDate"
                
                ,"DecidedOn","EndDate"
                };
            foreach (string field in rgssDateFields)
            {
                SetUserProperty(ups, field, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olDateTime, null);
            }

            string[] rgssOneStringFields = new string[] {
                "Recipients","FromUser","ModifiedBy"
                ,"CreatedBy"
                ,"CreateByDelegate","AppearsIn"
                ,"Reference"
                ,"CustomTemplateName"
                ,"TypeCaption"
                ,"StatusCaption","UserStatusCaption"
                ,"Recipients","Viewers"
                
                ,"DecidedBy"
                
                ,"Participants"

                ,"Absents","Agenda","ScratchPad","MinutedBy"
                };
            foreach (string field in rgssOneStringFields)
            {
                SetUserProperty(ups, field, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText, null);
            }
        }


        /// <summary>
        /// Public entry for writing one user property: takes the item's UserProperties, delegates
        /// to SetUserProperty2, then releases the collection.
        /// </summary>
        internal void SetUserProperty(Outlook.MailItem mailItem, string fieldName, Type type, string fieldValue)
        {
            UserProperties ups = mailItem.UserProperties;
            SetUserProperty2(ups, fieldName, type, fieldValue);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(ups); ups = null;
        }
        /// <summary>
        /// Adds the named user property, typed through getOutlookPropertyType, or finds it if
        /// adding throws a COMException. Then it assigns fieldValue and releases the property
        /// object. If neither Add nor Find yields a property, nothing is written.
        /// </summary>
        private void SetUserProperty2(UserProperties ups, string fieldName, Type type, string fieldValue)
        {
            UserProperty prop = null;
            try
            {
                // '.' should be added to field 'ID' coz 'id' is a reserved word for diff collation system
                if (fieldName.Equals("ID")) //@ can't use FMS for field names - outlook can't find fields if they are lowercase. and lowers them even if you try to add with lower. messy
                {
                    // For example, "ID" is stored as "ID."; every other name is used unchanged.
                    fieldName = fieldName + ".";
                }

                // The third argument, true, also adds the field to the folder's fields.
                prop = ups.Add(fieldName, getOutlookPropertyType(type), true, Type.Missing);
            }
            catch (COMException)
            {
                try
                {
                    // Fallback used when Add fails with a COMException, typically when a property
                    // of that name already exists.
                    prop = ups.Find(fieldName, Type.Missing);
                }
                catch (COMException exe)
                {
                    Log.ClientLog.Debug(string.Format("#2 try  failed. Adding user defined field failed (last try will be performed). Field name = {0}, field value = {1} ", fieldName, fieldValue), exe);
                    if (prop != null)
                    {
                        try
                        {
                            prop.Delete();
                        }
                        catch
                        {
                        }
                        prop = ups.Add(fieldName, getOutlookPropertyType(type), true, Type.Missing);
                    }
                }
            }
            // The value is written only when a property object was obtained. The object is
            // released immediately after the write.
            if (prop != null)
            {
                prop.Value = fieldValue;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(prop);
                prop = null;
            }
        }
        /// <summary>
        /// Same add-then-find sequence as SetUserProperty2, but it takes an Outlook property type
        /// directly, keeps the name as given (no "ID." rewrite) and does not release the property
        /// object.
        /// </summary>
        private void SetUserProperty(UserProperties ups, string fieldName, Microsoft.Office.Interop.Outlook.OlUserPropertyType type, string fieldValue)
        {
            UserProperty prop = null;
            try
            {
                prop = ups.Add(fieldName, type, true, Type.Missing);
            }
            catch (COMException)
            {
                try
                {
                    prop = ups.Find(fieldName, Type.Missing);
                }
                catch (COMException exe)
                {
                    Log.ClientLog.Debug(string.Format("#2 try  failed. Adding field failed (last try will be performed). Field name = {0}, field value = {1} ", fieldName, fieldValue), exe);
                    if (prop != null)
                    {
                        try
                        {
                            prop.Delete();
                        }
                        catch
                        {
                        }
                        prop = ups.Add(fieldName, type, true, Type.Missing);
                    }
                }
            }
            if (prop != null)
            {
                prop.Value = fieldValue;
            }
        }
        

        #endregion

        /// <summary>
        /// Chooses the storage path for the generic property methods. NamedProperty reads and
        /// writes through MAPIUtils under the fixed GUID; UserProperty uses the item's
        /// UserProperties collection.
        /// </summary>
        internal enum MAPIPropertyType
        {
            NamedProperty,
            UserProperty
        }

        /// <summary>
        /// Maps High and Low to the matching Outlook importance. Every other priority value,
        /// including any future enum member, becomes olImportanceNormal.
        /// </summary>
        internal Microsoft.Office.Interop.Outlook.OlImportance ConvertPriorityEnumToOLImportanceEnum(PriorityEnum priorityEnum)
        {
            switch (priorityEnum)
            {
                case PriorityEnum.High:
                    return Microsoft.Office.Interop.Outlook.OlImportance.olImportanceHigh;
                case PriorityEnum.Low:
                    return Microsoft.Office.Interop.Outlook.OlImportance.olImportanceLow;
                default:
                    return Microsoft.Office.Interop.Outlook.OlImportance.olImportanceNormal;
            }
        }
        /// <summary>
        /// Inverse of ConvertPriorityEnumToOLImportanceEnum: High and Low map across, anything else
        /// becomes Normal. A round trip therefore keeps High, Low and Normal.
        /// </summary>
        internal SelraNia.Common.Types.PriorityEnum ConvertOLImportanceEnumToPriorityEnum(Microsoft.Office.Interop.Outlook.OlImportance olImportance)
        {
            switch (olImportance)
            {
                case Microsoft.Office.Interop.Outlook.OlImportance.olImportanceHigh:
                    return SelraNia.Common.Types.PriorityEnum.High;
                case Microsoft.Office.Interop.Outlook.OlImportance.olImportanceLow:
                    return SelraNia.Common.Types.PriorityEnum.Low;
                default:
                    return SelraNia.Common.Types.PriorityEnum.Normal;
            }
        }


        /// <summary>
        /// Wraps the item's MAPIOBJECT and UserProperties, so both wrappers are disposed after the
        /// write. Returns whether the value was confirmed written.
        /// </summary>
        internal bool SetMAPIPropertyValue(Outlook.MailItem mailItem, string propertyName, MAPIPropertyType propType, Type type, object Value)
        {
            using (COMObjectWrapper MAPIObjectWrapper = new COMObjectWrapper(mailItem.MAPIOBJECT))
            using (COMObjectWrapper UserPropertiesObjectWrapper = new COMObjectWrapper(mailItem.UserProperties))
            {
                return setMAPIPropertyValue((UserProperties)UserPropertiesObjectWrapper.Object, MAPIObjectWrapper.Object, propertyName, propType, type, Value);
            }
        }
        /// <summary>
        /// Writes one property and reports success. For UserProperty, success means the assignment
        /// did not throw. For NamedProperty, the value is read back and compared. Any exception is
        /// logged, the thread's MAPIUtils is discarded, and false is returned.
        /// </summary>
        private bool setMAPIPropertyValue(UserProperties ups, object MAPIObject, string propertyName, MAPIPropertyType propType, Type type, object Value)
        {
            bool descired = false;
            try
            {
                switch (propType)
                {
                    case MAPIPropertyType.UserProperty:
                        // The property is found or, if absent, added with the Outlook type that
                        // matches the .NET type. The value is then assigned directly.
                        Outlook.UserProperty up = ups.Find(propertyName, Type.Missing);
                        if (up == null)
                        {

                            up = ups.Add(propertyName, getOutlookPropertyType(type), true, Type.Missing);
                        }
                        up.Value = Value;
                        descired = true;
                        break;
                    case MAPIPropertyType.NamedProperty:
                        
                        MAPIUtils mapiUtils = MAPIUtils;
                        // Resolves the name under the fixed GUID to a property tag.
                        int someBaseKey = mapiUtils.GetIDsFromNames(MAPIObject, someGUID, propertyName, true);

                        // If the returned tag already has low 16 bits set, it is used as is.
                        // Otherwise the type suffix is added. For example, a hypothetical
                        // 0x80120000 for a string becomes 0x8012001F (31). A long gets suffix 0,
                        // so its tag stays untyped.
                        int prefixedKey = someBaseKey + ((someBaseKey & 65535) > 0 ? 0 : (getMAPISuffixfromPropertyType(type)));
                        
                        //  31 = PT_TSTRING
                        //  64 = PT_SYSTIME
                        //  11 = PT_BOOLEAN
                        //   5 = PT_DOUBLE
                        //   3 = PT_LONG
                        //   2 = PT_SHORT
                        if (type == typeof(DateTime) && Value != Type.Missing)
                        {
                            DateTime val = (DateTime)Value;
                            
                            // DateTime.MinValue is treated as "no date" and passed as
                            // Type.Missing. Any other date is stored in UTC, and
                            // GetMAPIPropertyValue converts it back to local time.
                            if (val == DateTime.MinValue)
                            {
                                Value = Type.Missing;
                            }
                            else
                            {
                                Value = val.ToUniversalTime();
                            }
                        }
                        else if (type == typeof(string) && string.IsNullOrEmpty(Value as string))
                        {
                            Value = Type.Missing;
                        }
                        
                        // The write is followed by a read of the same tag, which the check below
                        // uses to confirm the write.
                        mapiUtils.HrSetOneProp(MAPIObject, prefixedKey, Value, true);
                        object D = mapiUtils.HrGetOneProp(MAPIObject, prefixedKey);
                        
                        // Success requires either a Missing value reading back as null, or the
                        // read-back value equalling the written one by object.Equals. For example,
                        // a written double 5.0 must read back as a boxed 5.0. Otherwise the method
                        // returns false without throwing.
                        if ((Value == Type.Missing && D == null) || object.Equals(D, Value))
                        {
                            descired = true;
                        }
                        break;
                }
            }
            catch (Exception E)
            {
                Log.ClientLog.Error(string.Format("Error writing MAPI property named '{0}' Type: {1}."
                    , propertyName
                    , type)
                    , E);
                Log.ClientLog.Debug("Last exception was thrown from ThreadName:" + (Thread.CurrentThread.Name ?? "[NONAME]"));

                // Drops this thread's MAPIUtils so the next named-property call on the thread
                // starts with a newly created object.
                RemoveThreadMapiUtilsObject(Thread.CurrentThread.ManagedThreadId);
            }
            return descired;
        }
        /// <summary>
        /// Maps .NET types to Outlook user property types. All four numeric types become olNumber.
        /// string and any unlisted type become olText.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.OlUserPropertyType getOutlookPropertyType(Type type)
        {
            if (type == typeof(bool))
            {
                return Microsoft.Office.Interop.Outlook.OlUserPropertyType.olYesNo;
            }
            else if (type == typeof(double))
            {
                return Microsoft.Office.Interop.Outlook.OlUserPropertyType.olNumber;
            }
            else if (type == typeof(long))
            {
                return Microsoft.Office.Interop.Outlook.OlUserPropertyType.olNumber;
            }
            else if (type == typeof(int))
            {
                return Microsoft.Office.Interop.Outlook.OlUserPropertyType.olNumber;
            }
            else if (type == typeof(short))
            {
                return Microsoft.Office.Interop.Outlook.OlUserPropertyType.olNumber;
            }
            else if (type == typeof(string))
            {
                return Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText;
            }
            else if (type == typeof(DateTime))
            {
                return Microsoft.Office.Interop.Outlook.OlUserPropertyType.olDateTime;
            }
            else
            {
                return Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText;
            }
        }
        /// <summary>
        /// Returns the low 16-bit type suffix for a named property tag, per the list in
        /// setMAPIPropertyValue: bool 11, double 5, int 3, short 2, string 31, DateTime 64. long
        /// and any other type give 0, which leaves the tag untyped.
        /// </summary>
        private int getMAPISuffixfromPropertyType(Type type)
        {
            if (type == typeof(bool))
            {
                return 11;
            }
            else if (type == typeof(double))
            {
                return 5;
            }
            else if (type == typeof(int))
            {
                return 3;
            }
            else if (type == typeof(short))
            {
                return 2;
            }
            else if (type == typeof(string))
            {
                return 31;
            }
            else if (type == typeof(DateTime))
            {
                return 64;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads a property and converts it to the requested type. Absent values and failed parses
        /// return nullValue, except that a null mailItem returns null itself. Conversion goes
        /// through ToString and TryParse, so stored doubles can be read as int or long.
        /// </summary>
        internal object GetMAPIPropertyValue(Outlook.MailItem mailItem, string propertyName, MAPIPropertyType propType, Type type, object nullValue)
        {
            if (mailItem == null)
            {
                return null;
            }
            object objValue = null;
            switch (propType)
            {
                case MAPIPropertyType.NamedProperty:
                    objValue = getMAPIPropertyValue(mailItem, propertyName, type);
                    break;
                case MAPIPropertyType.UserProperty:
                    // A missing user property leaves objValue null, which becomes nullValue below.
                    Outlook.UserProperty up = mailItem.UserProperties.Find(propertyName, Type.Missing);
                    if (up != null)
                    {
                        objValue = up.Value;
                    }
                    break;
            }

            // Covers both a missing property and a failed named-property read, because
            // getMAPIPropertyValue returns null on error.
            if (objValue == null)
            {
                return nullValue;
            }
            else if (type == typeof(long))
            {
                long lVal;
                // For example, a stored double 42.0 prints as "42" and parses to 42L. A value such
                // as 42.5 fails to parse and yields nullValue.
                if (!long.TryParse(objValue.ToString(), out lVal))
                {
                    return nullValue;
                }
                return lVal;
            }
            else if (type == typeof(int))
            {
                int iVal;
                if (!int.TryParse(objValue.ToString(), out iVal))
                {
                    return nullValue;
                }
                return iVal;
            }
            else if (type == typeof(DateTime))
            {
                DateTime dVal;
                if (!DateTime.TryParse(objValue.ToString(), out dVal))
                {
                    return nullValue;
                }
                // Named dates are stored in UTC by setMAPIPropertyValue, so the parsed value is
                // marked UTC and moved to local time. For example, 10:00 UTC read in a UTC+2 zone
                // returns 12:00. User-property dates are returned as parsed.
                if (propType == MAPIPropertyType.NamedProperty)
                {
                    return DateTime.SpecifyKind(dVal, DateTimeKind.Utc).ToLocalTime();
                }
                return dVal;
            }
            else if (type == typeof(bool))
            {
                bool bVal;
                if (!bool.TryParse(objValue.ToString(), out bVal))
                {
                    return nullValue;
                }
                return bVal;
            }
            // double, string and any other requested type are returned exactly as read, with no
            // conversion. Callers casting to double rely on the stored value already being a
            // double.
            return objValue;
        }

        /// <summary>
        /// Reports whether a property exists. A named property counts as present when it reads back
        /// non-null, and a failed read counts as absent. A null item gives false.
        /// </summary>
        internal bool HasMAPIProperty(Outlook.MailItem mailItem, string propertyName, MAPIPropertyType propType, Type type)
        {
            if (mailItem == null)
            {
                return false;
            }
            switch (propType)
            {
                case MAPIPropertyType.NamedProperty:
                    return (getMAPIPropertyValue(mailItem, propertyName, type) != null);
                case MAPIPropertyType.UserProperty:
                    return (mailItem.UserProperties.Find(propertyName, Type.Missing) != null);
            }
            return false;
        }
        /// <summary>
        /// Resolves the name under the fixed GUID and ORs in the type suffix. For example, a
        /// hypothetical 0x80120000 with int gives 0x80120003.
        /// </summary>
        internal int GetMAPIPropertyPropID(object MAPIOBJECT, string propertyName, Type type)
        {
            return MAPIUtils.GetIDsFromNames(MAPIOBJECT, someGUID, propertyName, true) | getMAPISuffixfromPropertyType(type);
        }
        /// <summary>
        /// Reads a named property, first under the tag exactly as resolved and, if that is null,
        /// under the tag with the type suffix added. Exceptions are logged at debug level, the
        /// thread's MAPIUtils is dropped, and null is returned.
        /// </summary>
        private object getMAPIPropertyValue(Outlook.MailItem mailItem, string propertyName, Type type)
        {
            object lpPropValue = null;
            try
            {
                MAPIUtils mapiUtils = MAPIUtils;
                using (COMObjectWrapper MAPIObjectWrapper = new COMObjectWrapper(mailItem.MAPIOBJECT))
                {
                    int baseKey = mapiUtils.GetIDsFromNames(MAPIObjectWrapper.Object, someGUID, propertyName, true);
                    // The raw tag is tried first, so a value written under it is found regardless
                    // of the type argument.
                    lpPropValue = mapiUtils.HrGetOneProp(MAPIObjectWrapper.Object, baseKey);
                    if (lpPropValue != null) return lpPropValue;
                    // Same suffix rule as the setter: the suffix is added only when the resolved
                    // tag's low 16 bits are zero.
                    int prefixedKey = baseKey + ((baseKey & 65535) > 0 ? 0 : (getMAPISuffixfromPropertyType(type)));
                    lpPropValue = mapiUtils.HrGetOneProp(MAPIObjectWrapper.Object, prefixedKey);
                }
            }
            catch (Exception e)
            {
                Log.ClientLog.Debug(string.Format("Error getting MAPI property named '{0}' Type: {1}.\n{2}"
                    , propertyName
                    , type
                    , e.StackTrace)
                    , e);
                Log.ClientLog.Debug("Last exception was thrown from ThreadName:" + (Thread.CurrentThread.Name ?? "[NONAME]"));
                RemoveThreadMapiUtilsObject(Thread.CurrentThread.ManagedThreadId);
            }
            return lpPropValue;
        }

        /// <summary>
        /// Writes an icon value to a fixed MAPI tag, chosen from the mail type. MTD gets 0x0001.
        /// Template gets the inline "template icon" value when isQuickDoc is true and the "document
        /// icon" value when it is false. Every other type leaves icon at 0, so nothing is written.
        /// </summary>
        internal void SetMAPIPropertyIcon(MailItem mailItem, ABMailType docType, bool isQuickDoc)
        {
            int icon = 0;
            switch (docType)
            {
                //@this is dealt by Outlook.. but since we also want to use this attribute for ourselves we will take control
                case ABMailType.MTD:
                    {
                        icon = 0x0001;
                        break;
                    }
                case ABMailType.Template:
                    {
                        if (isQuickDoc)
                        {
                            icon = 0x060C/*template icon*/;
                        }
                        else
                        {
                            icon = 0x060D/*document icon*/;
                        }
                        break;
                    }
                case ABMailType.Meeting:
                    {
                        break;
                    }
                case ABMailType.RemindersLocalStorage:
                    {
                        break;
                    }
                case ABMailType.Task:
                    {
                        break;
                    }
                case ABMailType.DeleteMTD:
                    {
                        break;
                    }
                case ABMailType.DeleteTemplate:
                    {
                        break;
                    }
                case ABMailType.NonAB:
                    {
                        // Dont delete this!! Used by Exchange addin!!
                        break;
                    }
            }

            // Only a positive icon value triggers the write; for other mail types the item's
            // existing value stays.
            if (icon > 0)
            {
                using (COMObjectWrapper MAPIObjectWrapper = new COMObjectWrapper(mailItem.MAPIOBJECT))
                {
                    MAPIUtils.HrSetOneProp(MAPIObjectWrapper.Object, 0x10800003, icon, true);
                }
            }
        }
        internal void SetMAPIPropertyShowItemOnToDoBar(ABMailItem abItem, DateTime startDate, DateTime dueDate, int show)
        {
        }

        /// <summary>
        /// Writes the name as a string to a fixed MAPI tag through the calling thread's MAPIUtils.
        /// </summary>
        internal void SetMAPIPropertyFrom(MailItem mailItem, string fromUserName)
        {
            using (COMObjectWrapper MAPIObjectWrapper = new COMObjectWrapper(mailItem.MAPIOBJECT))
            {
                MAPIUtils.HrSetOneProp(MAPIObjectWrapper.Object, 0x0042001E, fromUserName, true);
            }
        }
        /// <summary>
        /// Writes the Outlook sensitivity as an int to a fixed MAPI tag.
        /// </summary>
        internal void SetMAPIPropertySensitivity(MailItem mailItem, Microsoft.Office.Interop.Outlook.OlSensitivity olSensitivity)
        {
            using (COMObjectWrapper MAPIObjectWrapper = new COMObjectWrapper(mailItem.MAPIOBJECT))
            {
                MAPIUtils.HrSetOneProp(MAPIObjectWrapper.Object, 0x00360003, (int)olSensitivity, true);
            }
        }
        /// <summary>
        /// Writes the subject to a fixed tag whose low word, 0x001F, is the PT_TSTRING suffix used
        /// elsewhere in this class.
        /// </summary>
        internal void SetMAPIPropertySubject(MailItem mailItem, string subjectLine)
        {
            using (COMObjectWrapper MAPIObjectWrapper = new COMObjectWrapper(mailItem.MAPIOBJECT))
            {
                MAPIUtils.HrSetOneProp(MAPIObjectWrapper.Object, 0x0037001F, subjectLine, true);
            }
        }
        /// <summary>
        /// Writes the Outlook flag status as an int to a fixed MAPI tag.
        /// </summary>
        internal void SetMAPIPropertyFlagStatus(Outlook.MailItem mailItem, Microsoft.Office.Interop.Outlook.OlFlagStatus olFlagStatus)
        {
            using (COMObjectWrapper MAPIObjectWrapper = new COMObjectWrapper(mailItem.MAPIOBJECT))
            {
                MAPIUtils.HrSetOneProp(MAPIObjectWrapper.Object, 0x10900003, (int)olFlagStatus, true);
            }
        }

        /// <summary>
        /// Writes the value to the tag named in the inline comment, then mirrors it into the
        /// "TempReplyTime" named property. A failure in the mirror step is logged as a warning and
        /// does not undo the first write.
        /// </summary>
        internal void SetMAPIPropertyReplayTime(Outlook.MailItem mailItem, object value)
        {
            using (COMObjectWrapper MAPIObjectWrapper = new COMObjectWrapper(mailItem.MAPIOBJECT))
            {
                MAPIUtils.HrSetOneProp(MAPIObjectWrapper.Object, 0x00300040/*MAPIMail.PR_REPLY_TIME*/, value, true);
                try
                {
                    SetMAPIPropertyValue(mailItem, "TempReplyTime", MAPIPropertyType.NamedProperty, typeof(DateTime), value);
                }
                catch (Exception e)
                {
                    Log.ClientLog.WarnFormat(string.Format("Failed to set reply time to '{0}'.", value), e);
                }
            }
        }

        /// <summary>
        /// Returns DateTime.MaxValue when "TempReplyTime" is missing or unparseable. Any stored
        /// date comes back in local time.
        /// </summary>
        internal DateTime GetMPAIPropertyTempReplyTime(Outlook.MailItem mailItem)
        {
            return (DateTime)GetMAPIPropertyValue(mailItem, "TempReplyTime", MAPIPropertyType.NamedProperty, typeof(DateTime), DateTime.MaxValue);
        }

        /// <summary>
        /// The mail type is stored as a double. For example, an enum value of 3 is written as 3.0
        /// and read back by GetMAPIPropertyABMailType as int 3.
        /// </summary>
        internal void SetMAPIPropertyABMailType(MailItem mailItem, ABMailType itemType)
        {
            SetMAPIPropertyValue(mailItem, "ABTYPE", MAPIPropertyType.NamedProperty, typeof(double), Convert.ToDouble((int)itemType));
        }
        internal void SetMAPIPropertyABIsQuickDoc(MailItem mailItem, bool isQuickDoc)
        {
            SetMAPIPropertyValue(mailItem, "IsQuickDoc", MAPIPropertyType.NamedProperty, typeof(bool), isQuickDoc);
        }
        /// <summary>
        /// IDs are stored as doubles under "ABMID"; GetMAPIPropertyEntityID converts them back to
        /// long.
        /// </summary>
        internal void SetMAPIPropertyEntityID(MailItem mailItem, long entityID)
        {
            SetMAPIPropertyValue(mailItem, "ABMID", MAPIPropertyType.NamedProperty, typeof(double), Convert.ToDouble(entityID));
        }
        /// <summary>
        /// Stored as a double under "UserID", read back by GetMAPIPropertyUserID.
        /// </summary>
        internal void SetMAPIPropertyUserID(MailItem mailItem, long userID)
        {
            SetMAPIPropertyValue(mailItem, "UserID", MAPIPropertyType.NamedProperty, typeof(double), Convert.ToDouble(userID));

        }
        /// <summary>
        /// The action flags are converted to an int and stored as a double under "ABACTIONS".
        /// </summary>
        internal void SetMAPIPropertyABActions(MailItem mailItem, ABActions actions)
        {
            SetMAPIPropertyValue(mailItem, "ABACTIONS", MAPIPropertyType.NamedProperty, typeof(double), Convert.ToDouble(actions.ToInt()));
        }
        /// <summary>
        /// The version is stored as its string form under "ABVERSION". A null version throws before
        /// anything is written.
        /// </summary>
        internal void SetMAPIPropertyABVersion(MailItem mailItem, Version version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            SetMAPIPropertyValue(mailItem, "ABVERSION", MAPIPropertyType.NamedProperty, typeof(string), version.ToString());
        }
        /// <summary>
        /// Stored as a double, although GetMAPIPropertyTimeStamp reads it back as int through
        /// TryParse.
        /// </summary>
        internal void SetMAPIPropertyTimeStamp(MailItem mailItem, int timeStamp)
        {
            SetMAPIPropertyValue(mailItem, "TimeStamp", MAPIPropertyType.NamedProperty, typeof(double), Convert.ToDouble(timeStamp));
        }
        /// <summary>
        /// Stored under "UserStatusValue" with the int suffix; GetMAPIPropertyDocStatus reads it
        /// back.
        /// </summary>
        internal void SetMAPIPropertyDocStatus(MailItem mailItem, int status)
        {
            SetMAPIPropertyValue(mailItem, "UserStatusValue", MAPIPropertyType.NamedProperty, typeof(int), status);
        }
        internal void SetMAPIPropertyDocStatus(MailItem mailItem, StatusEnum status)
        {
            SetMAPIPropertyDocStatus(mailItem, (int)status);
        }
        /// <summary>
        /// The "set" flag is always written. The time is written only when present, so clearing the
        /// reminder leaves any earlier time stored but unused.
        /// </summary>
        internal void SetMAPIPropertySelraNiaReminder(MailItem mailItem, DateTime? reminderTime)
        {
            SetMAPIPropertyValue(mailItem, "SelraNiaReminderSet", MAPIPropertyType.NamedProperty, typeof(bool), reminderTime.HasValue);
            if (reminderTime.HasValue)
            {
                SetMAPIPropertyValue(mailItem, "SelraNiaReminderTime", MAPIPropertyType.NamedProperty, typeof(DateTime), reminderTime.Value);
            }
        }
        /// <summary>
        /// Writes entity ID, time stamp and mail type in that order. The dsXML argument is not
        /// stored.
        /// </summary>
        internal void SetCoreSelraNiaMAPIProperties(MailItem mailItem, long entityID, int timsStamp, ABMailType itemType, string dsXML)
        {
            SetMAPIPropertyEntityID(mailItem, entityID);
            SetMAPIPropertyTimeStamp(mailItem, timsStamp);
            SetMAPIPropertyABMailType(mailItem, itemType);
        }
        /// <summary>
        /// Extends the shorter overload with the user ID and the quick-doc flag. The dsXML argument
        /// is not stored here either.
        /// </summary>
        internal void SetCoreSelraNiaMAPIProperties(MailItem mailItem, long entityID, long userID, int timsStamp, ABMailType itemType, bool isQuickDoc, string dsXML)
        {
            SetMAPIPropertyEntityID(mailItem, entityID);
            SetMAPIPropertyUserID(mailItem, userID);
            SetMAPIPropertyTimeStamp(mailItem, timsStamp);
            SetMAPIPropertyABMailType(mailItem, itemType);
            SetMAPIPropertyABIsQuickDoc(mailItem, isQuickDoc);
        }

        /// <summary>
        /// A null item or a missing "UserID" gives 0.
        /// </summary>
        internal long GetMAPIPropertyUserID(Outlook.MailItem mailItem)
        {
            if (mailItem == null)
            {
                return 0;
            }
            return Convert.ToInt64((double)GetMAPIPropertyValue(mailItem, "UserID", MAPIPropertyType.NamedProperty, typeof(double), 0d));
        }
        /// <summary>
        /// A missing "ABMID" gives -1, and a null item gives 0.
        /// </summary>
        internal long GetMAPIPropertyEntityID(Outlook.MailItem mailItem)
        {
            if (mailItem == null)
            {
                return 0;
            }
            return Convert.ToInt64((double)GetMAPIPropertyValue(mailItem, "ABMID", MAPIPropertyType.NamedProperty, typeof(double), -1d));
        }
        /// <summary>
        /// Read as int with default 0, so a missing type maps to the enum member whose value is 0.
        /// </summary>
        internal ABMailType GetMAPIPropertyABMailType(MailItem mailItem)
        {
            return (ABMailType)GetMAPIPropertyValue(mailItem, "ABTYPE", MAPIPropertyType.NamedProperty, typeof(int), 0);
        }
        internal bool GetMAPIPropertyABIsQuickDoc(Outlook.MailItem mailItem)
        {
            return (bool)GetMAPIPropertyValue(mailItem, "IsQuickDoc", MAPIPropertyType.NamedProperty, typeof(bool), false);
        }
        /// <summary>
        /// The -1 default marks a missing property and produces null rather than an ABActions
        /// object.
        /// </summary>
        internal ABActions GetMAPIPropertyABActions(Outlook.MailItem mailItem)
        {
            int actionInt = (int)GetMAPIPropertyValue(mailItem, "ABACTIONS", MAPIPropertyType.NamedProperty, typeof(int), -1);
            if (actionInt == -1)
            {
                return null;
            }
            return new ABActions(actionInt);
        }
        /// <summary>
        /// Calls the private reader directly, without the nullValue handling. A missing or empty
        /// value gives new Version(), which is 0.0.
        /// </summary>
        internal Version GetMAPIPropertyABVersion(MailItem mailItem)
        {
            string strValue = (string)getMAPIPropertyValue(mailItem, "ABVERSION", typeof(string));

            if (!string.IsNullOrEmpty(strValue))
            {
                return new Version(strValue);
            }
            return new Version();
        }
        /// <summary>
        /// A missing or non-integral stored value gives 0.
        /// </summary>
        internal int GetMAPIPropertyTimeStamp(MailItem mailItem)
        {
            return (int)GetMAPIPropertyValue(mailItem, "TimeStamp", MAPIPropertyType.NamedProperty, typeof(int), 0);
        }
        /// <summary>
        /// A missing value gives string.Empty; otherwise the stored object is cast to string.
        /// </summary>
        internal string GetMPAIPropertyCustomFields(Outlook.MailItem mailItem)
        {
            return (string)GetMAPIPropertyValue(mailItem, "CustomFields", MAPIPropertyType.NamedProperty, typeof(string), string.Empty);
        }
        /// <summary>
        /// A missing or unparseable value gives the StatusEnum member with value 0.
        /// </summary>
        internal StatusEnum GetMAPIPropertyDocStatus(MailItem mailItem)
        {
            return (StatusEnum)((int)GetMAPIPropertyValue(mailItem, "UserStatusValue", MAPIPropertyType.NamedProperty, typeof(int), 0));
        }
        /// <summary>
        /// Returns null when the "set" flag is false or missing. When the flag is true but no time
        /// is stored, DateTime.Now is returned.
        /// </summary>
        internal DateTime? GetMAPIPropertySelraNiaReminder(MailItem mailItem)
        {
            bool reminderSet = (bool)GetMAPIPropertyValue(mailItem, "SelraNiaReminderSet", MAPIPropertyType.NamedProperty, typeof(bool), false);
            if (reminderSet)
            {
                DateTime reminderTime = (DateTime)GetMAPIPropertyValue(mailItem
                    , "SelraNiaReminderTime"
                    , MAPIPropertyType.NamedProperty, typeof(DateTime), DateTime.Now);
                return reminderTime;
            }
            return null;
        }

        /// <summary>
        /// Treats an item as the add-in's own only when both the "ABMID" and "TimeStamp" named
        /// properties read back non-null. Despite the method name, no user properties are
        /// consulted.
        /// </summary>
        internal bool IsSelraNiaItemAccordingToUserProperties(MailItem mailItem)
        {
            bool great1 = HasMAPIProperty(mailItem, "ABMID", MAPIPropertyType.NamedProperty, typeof(double));
            bool great2 = HasMAPIProperty(mailItem, "TimeStamp", MAPIPropertyType.NamedProperty, typeof(double));
            return great1 && great2;
        }

        internal bool IsSelraNiaDeleteOrder(MailItem mailItem)
        {
            return isSelraNiaDeleteOrder(mailItem);
        }
        /// <summary>
        /// True only for DeleteMTD and DeleteTemplate types read from the item. A null item gives
        /// false.
        /// </summary>
        internal bool isSelraNiaDeleteOrder(MailItem mailItem)
        {
            if (mailItem == null)
            {
                return false;
            }
            ABMailType abMailType = GetMAPIPropertyABMailType(mailItem);
            if (abMailType == ABMailType.DeleteMTD || abMailType == ABMailType.DeleteTemplate)
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// Same test as above, applied to a type the caller already has.
        /// </summary>
        internal bool isSelraNiaDeleteOrder(ABMailType type)
        {
            if (type == ABMailType.DeleteMTD || type == ABMailType.DeleteTemplate)
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// Like the single-argument check, but also returns the entity ID of a delete order.
        /// entityID stays -1 for a null item or any non-delete type.
        /// </summary>
        internal bool IsSelraNiaDeleteOrder(MailItem mailItem, out long entityID)
        {
            entityID = -1;
            if (mailItem == null)
            {
                return false;
            }
            ABMailType abMailType = GetMAPIPropertyABMailType(mailItem);
            if (abMailType == ABMailType.DeleteMTD || abMailType == ABMailType.DeleteTemplate)
            {
                entityID = GetMAPIPropertyEntityID(mailItem);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Null, empty or "NO_DATASET" input gives null. Otherwise the XML is loaded into an empty
        /// typed dataset picked by DataSetType, with a plain dataset for any other type. Parse
        /// failures are logged as warnings and also give null.
        /// </summary>
        internal System.Data.DataSet CreateDataSetFromXML(string xmlData, Type DataSetType)
        {
            if (string.IsNullOrEmpty(xmlData) || xmlData == "NO_DATASET")
            {
                return null;
            }
            try
            {
                System.Data.DataSet retVal;
                if (DataSetType == typeof(ClientDataSets.CDocDataSet))
                {
                    retVal = TypedDataSets.GetEmptyCDocDataSet();
                }
                else if (DataSetType == typeof(ClientDataSets.CTemplateDataset))
                {
                    retVal = TypedDataSets.GetEmptyCTemplateDataset();
                }
                else
                {
                    retVal = TypedDataSets.GetEmptyDataSet();
                }

                // Leading and trailing whitespace is trimmed before parsing.
                retVal.ReadXml(new System.IO.StringReader(xmlData.Trim()));
                // Marks the loaded rows as unchanged, so the dataset starts with no pending
                // changes.
                retVal.AcceptChanges();
                return retVal;
            }
            catch (Exception E)
            {
                Log.ClientLog.Warn("There has been an error parsing the data: \n", E);
            }
            return null;
        }
        /// <summary>
        /// Matches the dataset by its DataSetName against the typed class names. A null or
        /// unrecognised dataset gives 0, and a template dataset throws ArgumentException.
        /// </summary>
        internal int GetTimeStampFromABDataSet(System.Data.DataSet dataset)
        {
            int timeStamp = 0;
            if (dataset != null)
            {
                if (dataset.DataSetName == typeof(ClientDataSets.CDocDataSet).Name)
                {
                    // Reads the "TStamp" column from the first row of "Docs". An unparseable value
                    // leaves timeStamp at 0.
                    int.TryParse(dataset.Tables["Docs"].Rows[0]["TStamp"].ToString(), out timeStamp);
                }
                else if (dataset.DataSetName == typeof(ClientDataSets.CTemplateDataset).Name)
                {
                    throw new ArgumentException("Outlook host no longer stores templates");
                }
            }
            return timeStamp;
        }
        /// <summary>
        /// Reads "DocID" from the first row of "Docs" for document datasets. An empty table or any
        /// error leaves 0, and template datasets throw ArgumentException.
        /// </summary>
        internal long GetEntityIDFromABDataSet(System.Data.DataSet dataset)
        {
            long entityID = 0;
            if (dataset.DataSetName == typeof(ClientDataSets.CDocDataSet).Name)
            {
                try
                {
                    if (dataset.Tables["Docs"].Rows.Count > 0)
                    {
                        long.TryParse(dataset.Tables["Docs"].Rows[0]["DocID"].ToString(), out entityID);
                    }
                }
                catch
                {
                }
            }
            else if (dataset.DataSetName == typeof(ClientDataSets.CTemplateDataset).Name)
            {
                throw new ArgumentException("Outlook host no longer stores templates");
            }
            return entityID;
        }
        /// <summary>
        /// Callback used by the processing queue. It expects exactly an entry ID and a store ID as
        /// strings and deletes with enqueueRequest false, so the direct path is taken when the
        /// thread allows it.
        /// </summary>
        internal void HardDelete(object[] args)
        {
            if (MailItemProcessQueueHelper.ArgsValidation(args, new[] { typeof(string), typeof(string) }) == false)
            {
                Log.ClientLog.Debug("The previous validation failed before HardDelete");
                return;
            }
            HardDelete((string)args[0], (string)args[1], false);
        }
        /// <summary>
        /// Passes enqueueRequest true, which always skips the direct branch, so the item is queued
        /// and deleted later through HardDelete(object[]).
        /// </summary>
        internal void HardDelete(Outlook.MailItem mailItem)
        {
            HardDelete(mailItem, true);
        }


        /// <summary>
        /// Resolves the item from its IDs through the Outlook session. If the lookup throws, the
        /// error is logged and nothing is deleted.
        /// </summary>
        internal void HardDelete(string entryID, string storeID, bool enqueueRequest)
        {
            Outlook.MailItem mailItem = null;
            try
            {
                mailItem = MailItemGet(AddInManager.Instance.OutlookApplication, entryID, storeID);
            }
            catch (Exception err)
            {
                Log.ClientLog.Error("Getting mail item failed (mailItem point to null object) - Probably is already deleted or moved. EntryID = " + entryID + " StoreID = " + storeID, err);
                mailItem = null;
            }
            if (mailItem != null)
            {
                HardDelete(mailItem, enqueueRequest);
            }

        }
        /// <summary>
        /// Deletes immediately only when enqueueRequest is false and the thread is the main thread
        /// or the queue thread named "OL_REQUEST_Q", or the item is the dummy. In every other case
        /// the deletion is queued. COM errors are sorted by message text.
        /// </summary>
        internal void HardDelete(MailItem mailItem, bool enqueueRequest)
        {

            if (mailItem == null)
            {
                {
                    Log.ClientLog.Debug("MailItem is null");
                    return;
                }

            }
            try
            {
                if (AddInManager.IsMainThread() || IsDummy(mailItem) || Thread.CurrentThread.Name.Equals("OL_REQUEST_Q"))
                {
                    if (enqueueRequest == false)
                    {
                        // Reminder and unread state are cleared before deletion.
                        mailItem.ReminderSet = false;
                        mailItem.UnRead = false;
                        Redemption.RDOMail RDO = null;
                        try
                        {
                            try
                            {
                                // Redemption deletion is tried first, by entry ID and the parent
                                // folder's store ID. Any failure is swallowed and the item falls
                                // through to the Outlook object model delete.
                                RDO = m_outlookFolderManager.RdoSession.GetMessageFromID(mailItem.EntryID, (mailItem.Parent as Microsoft.Office.Interop.Outlook.MAPIFolder).StoreID, Type.Missing);
                                Log.ClientLog.Debug("MailItem is deleted by rdo delete: " + RDO.Subject);
                                RDO.Delete(0);
                                // Nulling the local marks the Redemption delete as successful, so
                                // the OOM Delete below is skipped.
                                mailItem = null;

                            }
                            catch
                            { }
                        }
                        finally
                        {
                            if (RDO != null && System.Runtime.InteropServices.Marshal.IsComObject(RDO))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(RDO);
                                RDO = null;
                            }
                        }
                        if (mailItem != null)
                        {
                            Log.ClientLog.Debug("MailItem is deleted by oom delete: " + mailItem.Subject);
                            mailItem.Delete();
                        }
                        return;
                    }
                }
                // Reached when direct deletion is not allowed on this thread, or when queuing was
                // requested.
                if (enqueueRequest == false)
                {
                    Log.ClientLog.Debug(string.Format("Thread '{0}' trying to delete item. Action aborted", Thread.CurrentThread.Name ?? "[NONAME]"));
                }
                // Queues the entry ID and parent store ID. MailItemGetParentStoreID returns an
                // empty string if the parent cannot be read.
                EnqueueHardDelete(MailItemGetEntryID(mailItem), MailItemGetParentStoreID(mailItem));
            }
            catch (COMException cex)
            {
                Log.ClientLog.Error("Error (COMException) occured on 'HardDelete'", cex);
                string subject = "<SUBJECT UNAVAILABLE>";
                try
                {
                    subject = MailItemGetSubject(mailItem);
                }
                catch
                { }

                // The branch is chosen by matching Outlook's English error message text.
                if (cex.Message.Contains("The item has been moved or deleted."))
                {
                    Log.ClientLog.Error(string.Format("Deletion of item with subject:[{0}] failed. No action will be taken.", subject), cex);
                }
                else if (cex.Message.Contains("Outlook cannot delete this item."))
                {
                    Log.ClientLog.Info(string.Format("Deletion of item with subject:[{0}] failed. Outlook cannot delete this item. Reason: 'Probably ABItem's modal dialog is open.' Retrying in a few seconds", subject));
                    // Queues another attempt, then blocks the current thread for 5 seconds. Each
                    // attempt that hits the same message queues one more.
                    EnqueueHardDelete(MailItemGetEntryID(mailItem), MailItemGetParentStoreID(mailItem));
                    Thread.Sleep(5000);
                }
                else
                {
                    Log.ClientLog.Error(string.Format("Deletion of item with subject:[{0}] failed. No action will be taken.", subject), cex);
                }
            }
            catch (Exception e)
            {
                string subject = "<SUBJECT UNAVAILABLE>";
                try
                {
                    subject = MailItemGetSubject(mailItem);
                }
                catch
                { }

                // Any non-COM failure is logged and the deletion is handed to the queue.
                Log.ClientLog.Error(string.Format("Deletion of item with subject:[{0}] failed. Trying from a background thread.", subject), e);
                EnqueueHardDelete(MailItemGetEntryID(mailItem), MailItemGetParentStoreID(mailItem));
            }


        }

        /// <summary>
        /// Queues a request whose argument array holds the two IDs in the order
        /// HardDelete(object[]) reads them: entry ID first, store ID second.
        /// </summary>
        private void EnqueueHardDelete(string mailItemEntryID, string folderEntryID)
        {
            AddInManager.Instance.ProcessingQueueManager.ProcessQueue.Enqueue(
                new MailItemProcessQueueManager.ProcessRequestEntry(
                    this
                    , new object[] { mailItemEntryID, folderEntryID }
                    , null
                    , HardDelete));
        }
        
        /// <summary>
        /// Tri-state result: null when the "HardDelete" named property is missing or unparseable,
        /// otherwise its stored boolean.
        /// </summary>
        internal bool? ShouldMailItemBeHardDeleted(MailItem mailItem)
        {
            return (bool?)GetMAPIPropertyValue(mailItem, "HardDelete", MAPIPropertyType.NamedProperty, typeof(bool), null);
        }

        /// <summary>
        /// Builds an Items.Find filter of the form [property]='value', with single quotes doubled.
        /// For example, O'Brien becomes [Name]='O''Brien'. A null value searches for an empty
        /// string, and a match that is not a MailItem gives null.
        /// </summary>
        internal MailItem FindMailItemByProperty(MAPIFolder folder, string property, string value)
        {
            if (folder == null)
            {
                return null;
            }
            return folder.Items.Find("[" + property + "]='" + (value ?? string.Empty).Replace("'", "''") + "'") as MailItem;
        }
        /// <summary>
        /// Searches the "ID" field using the long's ToString form.
        /// </summary>
        private MailItem FindMailItemByID(MAPIFolder folder, long id)
        {
            return FindMailItemByProperty(folder, "ID", id.ToString());
        }
        /// <summary>
        /// Depth-first search: the folder itself first, then each subfolder in collection order.
        /// The first match found is returned.
        /// </summary>
        internal MailItem FindMailItemByIDRecursive(MAPIFolder folder, long id)
        {
            MailItem mi = FindMailItemByID(folder, id);
            if (mi != null)
            {
                return mi;
            }
            foreach (MAPIFolder subFolder in folder.Folders)
            {
                mi = FindMailItemByIDRecursive(subFolder, id);
                if (mi != null)
                {
                    return mi;
                }
            }
            return null;
        }
        /// <summary>
        /// Disables every enabled action on the item. The Outlook Actions collection is 1-based,
        /// hence j runs from 1 to Count.
        /// </summary>
        internal void DisableAllRegularMailItemActions(MailItem mailItem)
        {
            Microsoft.Office.Interop.Outlook.Actions mailAction = mailItem.Actions;
            for (int j = 1; j <= mailAction.Count; j++)
            {
                if (mailAction[j].Enabled)
                {
                    mailAction[j].Enabled = false;
                }
            }
        }
        /// <summary>
        /// Any failure, including a parent that is not a MAPIFolder, gives an empty string.
        /// </summary>
        internal string GetMailItemFolderPath(MailItem mailItem)
        {
            string retVal = string.Empty;
            try
            {
                retVal = (mailItem.Parent as MAPIFolder).FolderPath;
            }
            catch (Exception)
            {
                retVal = string.Empty;
            }
            return retVal;
        }
        /// <summary>
        /// Moves the item and returns the moved copy, because Move yields a new item object. A null
        /// item is logged and returned unchanged.
        /// </summary>
        internal MailItem MailItemMove(MailItem mailItem, MAPIFolder targetFolder)
        {
            try
            {
                Log.ClientLog.Debug("moving item " + mailItem.Subject + "to target folder " + targetFolder.Name + " Stack trace " + System.Environment.StackTrace);
            }
            catch (Exception)
            {
                Log.ClientLog.Debug("moving item " + mailItem.Subject + "to target folder " + targetFolder.Name);
            }
            // When folder support is off, any target that is not an action box or delegate folder
            // is replaced by the one the folder manager returns for it.
            if (((SelraNia.Client.Common.Interfaces.ClientProxy.IClientAPI)AddInManager.Instance.Proxy).ABSettings.Data.EnableFoldersSupport == false && m_outlookFolderManager.IsActionBoxOrDelegateFolder(targetFolder) == false)
            {
                targetFolder = m_outlookFolderManager.GetActionBoxOrDelegateFolder(targetFolder);
            }

            if (mailItem != null)
            {
                // Tracing the loop: attempts run with i = 0, 1 and 2. A failure at i = 2 is
                // rethrown, so there are at most three attempts, 100 ms apart.
                for (int i = 0; i < 4; i++)
                {
                    try
                    {
                        // The flag is cleared on each attempt, before the move.
                        mailItem.FlagStatus = OlFlagStatus.olNoFlag;
                        mailItem = mailItem.Move(targetFolder) as MailItem;
                    }
                    catch (Exception er)
                    {
                        Log.ClientLog.Debug("Error moving item to target folder " + targetFolder.Name + ". Retry#:" + (i + 1), er);
                        // give thread time to breath
                        if (i == 2)
                            throw;
                        Thread.Sleep(100);
                        continue;
                    }
                    break;
                }
            }
            else
            {
                Log.ClientLog.Error("Can't move item. MailItem is null)");
            }
            return mailItem;
        }
        /// <summary>
        /// Clears the unread and reminder state, deletes the item, then releases its COM object, so
        /// the caller must not use the item afterwards.
        /// </summary>
        internal void MailItemDelete(MailItem mailItem)
        {
            mailItem.UnRead = false;
            mailItem.ReminderSet = false;
            Log.ClientLog.Debug("MailItem is deleted by MailItemDelete delete: " + mailItem.Subject);
            mailItem.Delete();
            if (mailItem != null && System.Runtime.InteropServices.Marshal.IsComObject(mailItem))
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(mailItem);
                mailItem = null;
            }
        }
        internal void MailItemSave(MailItem mailItem)
        {
            mailItem.Save();
        }
        internal void MailItemAddDelegate(MailItem mailItem, string newDelegate)
        {
            MailItemAddRecipient(mailItem, newDelegate);
        }
        internal void MailItemAddRecipient(MailItem mailItem, string recipient)
        {
            mailItem.Recipients.Add(recipient);
        }
        internal void MailItemAddCC(MailItem mailItem, string CC)
        {
            mailItem.CC = (CC == null ? string.Empty : CC);
        }
        internal void MailItemAddTo(MailItem mailItem, string to)
        {
            mailItem.To = (to == null ? string.Empty : to);
        }

        /// <summary>
        /// Sets the HTML body. For Outlook major versions below 11, the characters 1488 through
        /// 1514 are first converted to numeric entities.
        /// </summary>
        internal void MailItemSetHtmlBody(MailItem mailItem, string htmlBody)
        {
            // special Hebrew char support - move the hebrew chars to &#nnnn string 10 (1488) - int 14 (1514)
            Version ver = new Version(mailItem.Application.Version);
            // The version string from Outlook is parsed by System.Version. For example, a string
            // whose major part is 10 takes the conversion path.
            if (ver.Major < 11)
            {
                StringBuilder sb = new StringBuilder(htmlBody);
                string fmt = @"&#{0};";
                // For Outlook major versions below 11, every character from 1488 to 1514 is
                // replaced with a numeric HTML entity. For example, the character with code 1488
                // becomes "&#1488;".
                for (int i = 1488; i <= 1514; i++) // 1488 - 1514 are all the hebrew chars
                {
                    string repl = string.Format(fmt, i);
                    sb.Replace(((char)i).ToString(), repl);
                }
                htmlBody = sb.ToString();
            }

            mailItem.HTMLBody = htmlBody;
        }
        internal void MailItemSetSubject(MailItem mailItem, string subject)
        {
            mailItem.Subject = subject;
        }
        /// <summary>
        /// With the Startup_MarkItemsAsBold setting off, items are always marked read, whatever
        /// unRead says.
        /// </summary>
        internal void MailItemSetUnRead(MailItem mailItem, bool unRead)
        {
            if (AddInManager.Instance.Startup_MarkItemsAsBold)
            {
                mailItem.UnRead = unRead;
            }
            else
            {
                mailItem.UnRead = false;
            }
        }
        internal void MailItemSetBodyFormat(MailItem mailItem, Microsoft.Office.Interop.Outlook.OlBodyFormat bodyFormat)
        {
            mailItem.BodyFormat = bodyFormat;
        }
        [Obsolete("not in use, due to new reminder's implementation", true)]
        internal void MailItemSetReminder(MailItem mailItem, bool reminder)
        {
            mailItem.ReminderSet = reminder;
        }
        [Obsolete("not in use, due to new reminder's implementation", true)]
        internal void MailItemSetReminderTime(MailItem mailItem, DateTime time)
        {
            mailItem.ReminderTime = time;
        }
        [Obsolete("not in use, due to new reminder's implementation", true)]
        internal void MailItemSetIgnoreReminderUpdate(Outlook.MailItem mailItem, bool ignore)
        {
            SetMAPIPropertyValue(mailItem, "IgnoreReminderUpdate", MAPIPropertyType.NamedProperty, typeof(bool), ignore);
        }
        internal void MailItemSetFlagDueBy(MailItem mailItem, DateTime time)
        {
            mailItem.FlagDueBy = time;
        }

        /// <summary>
        /// Adds a user property with the given type and returns it, without the fallback to Find
        /// that SetUserProperty uses.
        /// </summary>
        internal Microsoft.Office.Interop.Outlook.UserProperty MailItemUserPropertyAdd(MailItem mailItem
            , string propName
            , Microsoft.Office.Interop.Outlook.OlUserPropertyType pType
            , bool addToFolderFields)
        {
            return mailItem.UserProperties.Add(propName, pType, addToFolderFields,
                Type.Missing);
        }

        internal void MailItemSetImportance(MailItem mailItem, Microsoft.Office.Interop.Outlook.OlImportance importance)
        {
            mailItem.Importance = importance;
        }
        /// <summary>
        /// Maps the priority through ConvertPriorityEnumToOLImportanceEnum, so any value other than
        /// High or Low sets normal importance.
        /// </summary>
        internal void MailItemSetImportance(MailItem mailItem, PriorityEnum priorityEnum)
        {
            MailItemSetImportance(mailItem, mailItem.Importance = ConvertPriorityEnumToOLImportanceEnum(priorityEnum));
        }


        internal string MailItemGetEntryID(MailItem mailItem)
        {
            return mailItem.EntryID;
        }
        /// <summary>
        /// Always reads the plain body through the shared SafeMailItem, under the same lock as
        /// GetHTMLBodySafe.
        /// </summary>
        internal string MailItemGetBody(MailItem mailItem)
        {
            lock (safeMailItem)
            {
                safeMailItem.Item = mailItem;
                return safeMailItem.Body;
            }
        }
        internal string MailItemGetSubject(MailItem mailItem)
        {
            return mailItem.Subject;
        }
        internal Microsoft.Office.Interop.Outlook.Attachments MailItemGetAttachments(MailItem mailItem)
        {
            return mailItem.Attachments;
        }
        internal Microsoft.Office.Interop.Outlook.OlImportance MailItemGetImportance(MailItem mailItem)
        {
            return mailItem.Importance;
        }
        /// <summary>
        /// A null item, or a failure reading Parent, gives null; the failure is logged with the
        /// item's subject.
        /// </summary>
        internal MAPIFolder MailItemGetParent(MailItem mailItem)
        {

            if (mailItem == null)
            {
                return null;
            }

            try
            {
                return mailItem.Parent as MAPIFolder;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to retrieve mail item parent MAPI folder for item with subject: " + mailItem.Subject, ex);
                return null;
            }
        }
        internal string MailItemGetParentEntryID(MailItem mailItem)
        {
            return (mailItem.Parent as MAPIFolder).EntryID;
        }
        /// <summary>
        /// Swallows any failure and returns an empty string, which is what EnqueueHardDelete
        /// receives for an item whose parent cannot be read.
        /// </summary>
        internal string MailItemGetParentStoreID(MailItem mailItem)
        {
            try
            {
                return (mailItem.Parent as MAPIFolder).StoreID;
            }
            catch
            {
                return string.Empty;
            }
        }
        internal bool MailItemGetUnRead(MailItem mailItem)
        {
            return mailItem.UnRead;
        }
        internal Microsoft.Office.Interop.Outlook.UserProperty MailItemGetUserProperty(MailItem mailItem, string propName)
        {
            return mailItem.UserProperties.Find(propName, Type.Missing);
        }
        [Obsolete("not in use, due to new reminder's implementation", true)]
        internal bool MailItemGetReminder(MailItem mailItem)
        {
            return mailItem.ReminderSet;
        }
        [Obsolete("not in use, due to new reminder's implementation", true)]
        internal DateTime MailItemGetReminderTime(MailItem mailItem)
        {
            return mailItem.ReminderTime;
        }
        [Obsolete("not in use, due to new reminder's implementation", true)]
        internal bool MailItemGetIgnoreReminderUpdate(MailItem mailItem)
        {
            return (bool)GetMAPIPropertyValue(mailItem, "IgnoreReminderUpdate", MAPIPropertyType.NamedProperty, typeof(bool), false);
        }

        /// <summary>
        /// An item counts as the dummy when its subject equals Consts.DUMMY_MAILITEM_SUBJECT
        /// exactly.
        /// </summary>
        internal bool IsDummy(MailItem mailItem)
        {
            return (MailItemGetSubject(mailItem) == Consts.DUMMY_MAILITEM_SUBJECT);
        }
        /// <summary>
        /// Looks the item up through the application session. An item that is not a MailItem gives
        /// null.
        /// </summary>
        internal MailItem MailItemGet(Microsoft.Office.Interop.Outlook.Application app, string mailItemEntryID, string storeID)
        {
            return app.Session.GetItemFromID(mailItemEntryID, storeID) as MailItem;
        }
        /// <summary>
        /// To unregister later, the caller must pass the same delegate to
        /// MailItemOpenEventUnRegister.
        /// </summary>
        internal void MailItemOpenEventRegister(MailItem mailItem, Microsoft.Office.Interop.Outlook.ItemEvents_10_OpenEventHandler eventHandler)
        {
            mailItem.Open += eventHandler;
        }
        internal void MailItemOpenEventUnRegister(MailItem mailItem, Microsoft.Office.Interop.Outlook.ItemEvents_10_OpenEventHandler eventHandler)
        {
            mailItem.Open -= eventHandler;
        }
        /// <summary>
        /// Reads the user and entity IDs from the item's named properties, which default to 0 and
        /// -1 when absent, and fetches the cached dataset for that pair. Cache failures are
        /// rethrown as ApplicationException carrying both IDs.
        /// </summary>
        internal ClientDataSets.CDocDataSet GetCDocDataSetFromCache(MailItem item)
        {
            long userID = GetMAPIPropertyUserID(item);
            long entityID = GetMAPIPropertyEntityID(item);

            try
            {
                return ((SelraNia.Client.Common.Interfaces.ClientProxy.IClientAPI)AddInManager.Instance.Proxy).CacheAPI.GetObject<ClientDataSets.CDocDataSet>(userID, entityID);
            }
            catch (Exception e)
            {
                throw new ApplicationException(string.Format("Error while trying to get CDocDataSet from the cache for item {0} user {1}.", entityID, userID), e);
            }
        }

        /// <summary>
        /// Cleans up and fully releases every cached per-thread MAPIUtils. A failing Cleanup is
        /// ignored, and a failing release is logged. Either way the loop moves on to the next
        /// object.
        /// </summary>
        protected override void ReleaseUnmanagedResources()
        {
            if (m_mapiUtilsByThreadID != null && m_mapiUtilsByThreadID.Count > 0)
            {
                foreach (MAPIUtils utilsObject in m_mapiUtilsByThreadID.Values)
                {
                    try
                    {
                        try
                        {
                            utilsObject.Cleanup();
                        }
                        catch { }
                        base.FinalReleaseComObject(utilsObject);
                    }
                    catch (Exception e)
                    {
                        Log.ClientLog.Error("Error occured while nytrying to release RDO.MapiUtils obejcts", e);
                    }
                }
            }
        }
    }
}
