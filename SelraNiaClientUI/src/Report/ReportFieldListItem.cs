/*
 * Wraps a report field with custom and response flags and a changeable count, and gives the
 * field's caption as its string form. Two items are equal when their field IDs and custom flags
 * match. A static helper reads the current user's top-displayed-activities setting through the
 * client proxy.
 */
using System;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Logging;
using SelraNia.Common.ReportService;

namespace SelraNia.Client.UI.Report
{
    public class ReportFieldListItem
    {

        public const int MinItemCount = 0;
        public const int MaxItemCount = 2147483647;
        public const int MultiFieldIdOffset = 100;

        private readonly ReportField _field;
        private int _count;
        private bool _isCustom;
        private readonly bool _isResponse;

        /// <summary>
        /// The explicit cast throws InvalidCastException for a non-null argument that is not a
        /// ReportField.
        /// </summary>
        public ReportFieldListItem(object field, bool isCustom, bool isResponse, int count)
            : this((ReportField)field, isCustom, isResponse, count) { }

        public ReportFieldListItem(ReportField field, bool isCustom, bool isResponse, int count)
        {
            _field = field;
            _isCustom = isCustom;
            _isResponse = isResponse;
            _count = count;
        }

        public ReportField Field { get { return _field; } }
        public bool IsCustom { get { return _isCustom; } }
        public bool IsResponse { get { return _isResponse; } }
        public int Count { get { return _count; } set { _count = value; } }

        public override string ToString()
        {
            return _field.Caption;
        }

        public override bool Equals(object obj)
        {
            if (obj is ReportFieldListItem)
            {
                var other = (ReportFieldListItem)obj;
                // IsResponse and Count are ignored, so items differing only in those compare
                // equal; any non-item argument falls back to reference equality.
                return other.Field.ID == _field.ID && other.IsCustom == IsCustom;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static int GetActivityCount()
        {
            // Starting at MaxItemCount means a failed proxy call is logged and the caller gets
            // 2147483647.
            int subject_count = MaxItemCount;
            try
            {
                long ln_UserID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                subject_count = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(ln_UserID).TopDisplayedActivities;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to get top displayed activities.", ex);
            }

            // A setting of -1 maps to MinItemCount (0); any other value, including other
            // negatives, is returned unchanged.
            if (subject_count != -1)
                return (subject_count);
            else
                return (MinItemCount);
        }

    }
}
