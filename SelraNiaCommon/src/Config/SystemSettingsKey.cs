/*
 * Holds one system setting: a fixed section, name, caption, description and allowed-value map,
 * plus a current value that the setter checks against the map and tracks for changes. An empty map
 * makes the setting free text; otherwise values must be keys of the map, whose entries give the
 * text shown by DisplayValue.
 */
using System;
using System.Collections.Generic;

namespace SelraNia.Common.Config
{
    public class SystemSettingsKey
    {
        private readonly string section;
        private readonly string name;
        private readonly string caption;
        private readonly string description;
        /// <summary>
        /// Must not be null, since IsFreeText reads its Count; keys are the storable values and
        /// entries their display text.
        /// </summary>
        private readonly Dictionary<string, string> allowedValues;
        private string value;
        private bool isSet;
        private bool isDirty;

        public SystemSettingsKey(string section, string name, string caption, string description, Dictionary<string, string> allowedValues)
        {
            this.section = section;
            this.name = name;
            this.caption = caption;
            this.description = description;
            this.allowedValues = allowedValues;
        }

        public string Section { get { return section; } }
        public string Name { get { return name; } }
        public string Caption { get { return caption; } }

        public string Description { get { return description; } }
        public Dictionary<string, string> AllowedValues { get { return allowedValues; } }
        
        public string Value 
        { 
            get 
            {
                return value;
            }
            set
            {
                // For a restricted setting, a value that is not a key, including null, ends in an
                // exception before any state changes.
                if (!IsFreeText && !allowedValues.ContainsKey(value))
                {
                    throw new ArgumentException("Value is not allowed.");
                }

                // The first assignment never marks the setting dirty. Later assignments compare
                // with the previous value, case-insensitively, and the flag then stays set: after
                // "A", setting "B" makes it dirty, and setting "b" keeps it dirty.
                if (isSet)
                {
                    isDirty = isDirty || string.Compare(value, this.value, true) != 0;
                }
                else
                {
                    isSet = true;
                }

                this.value = value;

            }
        }
        /// <summary>
        /// For a restricted setting, reading this before Value is set looks up a null key and
        /// throws.
        /// </summary>
        public string DisplayValue { get { return IsFreeText ? value : allowedValues[value]; } }
        
        public bool IsFreeText { get { return allowedValues.Count == 0; } }

        public bool IsDirty { get { return isDirty;} }
        
    }
}
