/*
 * Holds string settings as a dictionary that converts to and from one flat text of the form
 * key=value|key=value. The string constructor fills it by parsing, and Serialize writes it back in
 * the dictionary's enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SelraNia.Common.Excel
{
    public class ExcelInfo : Dictionary<string, string>    {
        

        private string KeyValueDelimiter = "=";
        private string ItemDelimiter = "|";
        
        public ExcelInfo(){

            
        }

        public ExcelInfo(string str)
        {
            this.Deserialize(str);
        }

        /// <summary>
        /// Overwrites an existing key instead of throwing as Add would.
        /// </summary>
        public void Set(string Key, string Value) {
            if (this.ContainsKey(Key))
            {
                this[Key] = Value;
            }
            else
            {
                this.Add(Key, Value);
            }
        }

        public string Get(string Key)
        {
            return Get(Key, null);
        }

        public string Get(string Key, string DefaultValue) {
            if (this.ContainsKey(Key))
            {
                return this[Key];
            }
            else {
                return DefaultValue;
            }

            
        }
        public string Serialize()
        {
            StringBuilder output = new StringBuilder();
            string delimiter = "";
            foreach (string key in this.Keys)
            {
                output.Append(delimiter + key + this.KeyValueDelimiter + this[key]);
                delimiter = this.ItemDelimiter;
            }
            return output.ToString();

        }

        public void Deserialize(string str)
        {
            this.Clear();
            string[] items = str.Split(new string[] { this.ItemDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string pair in items)
            {
                // Empty items and empty parts are dropped, so 'a=' gives one part and is skipped,
                // and 'a=b=c' stores a with b and discards c.
                string[] keyValue = pair.Split(new string[] { this.KeyValueDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                if (keyValue.Length > 1)
                {
                    // Add throws if the same key appears twice in the text.
                    this.Add(keyValue[0], keyValue[1]);
                }
            }
        }
    }
}
