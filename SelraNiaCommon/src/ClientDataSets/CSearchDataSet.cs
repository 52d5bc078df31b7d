using System;
using System.Globalization;
using System.Xml.Serialization;
using SelraNia.Common.Logging;
using SelraNia.Common.Search;

namespace SelraNia.Common.ClientDataSets
{
    public partial class CSearchDataSet
    {
        const string featureCodeKeyName = "FeatureCode";
        const string featureDetailsKeyName = "FeatureDetails";

        /// <summary>
        /// The feature a search runs for (e.g. a report), sent with the search for usage logging.
        /// </summary>
        [XmlIgnoreAttribute()]
        public FeatureCode FeatureCode
        {
            get
            {
                if (!this.ExtendedProperties.Contains(featureCodeKeyName))
                {
                    return FeatureCode.None;
                }
                return (FeatureCode)Convert.ToInt32(this.ExtendedProperties[featureCodeKeyName], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[featureCodeKeyName] = (int)value;
            }
        }

        /// <summary>
        /// The entity the feature runs for, e.g. the report ID; 0 when never set.
        /// </summary>
        [XmlIgnoreAttribute()]
        public long FeatureDetails
        {
            get
            {
                if (!this.ExtendedProperties.Contains(featureDetailsKeyName))
                {
                    return 0;
                }
                return Convert.ToInt64(this.ExtendedProperties[featureDetailsKeyName], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[featureDetailsKeyName] = value;
            }
        }

        /// <summary>
        /// The cross data of the search, None when there is no search row or no value.
        /// </summary>
        [XmlIgnoreAttribute()]
        public CrossDataSearch SafeCrossData
        {
            get
            {
                if (Search.Count == 0 || Search[0].IsCrossDataNull())
                {
                    return CrossDataSearch.None;
                }
                return (CrossDataSearch)Search[0].CrossData;
            }
        }
    }
}
