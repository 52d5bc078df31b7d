/*
 * Packs named numeric parts into one string guarded by a checksum and unpacks it again, plus a
 * helper that classifies a document's item type. Encode writes each key followed by its value,
 * then "C" and a checksum of the joined parts. Decode splits a string back into key/value pairs
 * and accepts them only if re-encoding gives the identical string; otherwise it returns an empty
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.Utilities.Checksum
{
    public static class Checksum
    {
        /// <summary>
        /// Accepts a string only containing parts with numbers in a clear text
        /// And outputs a hashed string
        /// </summary>
        private const string ChecksumPrefix = "C";
        public const string ChecksumTypeIDPrefix = "T";
        public const string ChecksumParentIDPrefix = "P";
        public const string ChecksumDocIDPrefix = "D";

        /// <summary>
        /// For parts T=5 and D=42 the checksummed text is "T5|D42" and the result is "T5D42C" plus
        /// that checksum; the bars only feed the checksum and are then removed. The output depends
        /// on the dictionary's enumeration order.
        /// </summary>
        public static string Encode(Dictionary<string, string> parts)
        {
            if (parts.ContainsKey(ChecksumPrefix))
                throw new ArgumentException("A part cannot be named 'C' because it's the checksum value name");

            string[] cleanParts = new string[parts.Count];

            int i = 0;
            foreach (KeyValuePair<string, string> kvp in parts)
            {
                cleanParts[i] = string.Format("{0}{1}", kvp.Key, kvp.Value);
                i++;
            }
            string cleanString = string.Join("|", cleanParts);

            string hash = cleanString + ChecksumPrefix + ComputeChecksum(cleanString);
            hash = hash.Replace("|", "");

            return hash;
        }

        public static Dictionary<string, string> Decode(string checksumString)
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();
            ParseString(checksumString, retVal);
            // The parser stores a pair only when the next key starts, so the trailing checksum
            // pair is not added; re-encoding the pairs in string order must reproduce the input
            // exactly.
            retVal.Remove(ChecksumPrefix);

            if (checksumString == Encode(retVal))
                return retVal;

            return new Dictionary<string, string>();
        }

        private enum StringReadingMode
        { 
            ReadingValue,
            ReadingPrefixStart,
            ReadingPrefixContinue
        }
        
        /// <summary>
        /// Runs of characters other than digits and '-' form a key, and the following run of digits
        /// and '-' forms its value; a repeated key makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private static void ParseString(string checksumString, Dictionary<string, string> retVal)
        {
            System.IO.StringReader sr = new System.IO.StringReader(checksumString);

            string prefix = null;
            string value = null;
            bool readingValue = false;

            while (sr.Peek() != -1)
            {
                char nextChar = (char)sr.Read();
                StringReadingMode readingMode = GetReadingMode(nextChar, readingValue);

                switch (readingMode)
                {
                    case StringReadingMode.ReadingValue:
                        readingValue = true;
                        value += nextChar.ToString();
                        break;
                    case StringReadingMode.ReadingPrefixStart:
                        if (prefix != null)
                            retVal.Add(prefix, value);
                        prefix = nextChar.ToString();
                        value = string.Empty;
                        readingValue = false;
                        break;
                    case StringReadingMode.ReadingPrefixContinue:
                        prefix += nextChar.ToString();
                        break;
                    default:
                        throw new NotSupportedException("The given reading mode is not supported - " + readingMode.ToString());
                }
            }
        }

        private static StringReadingMode GetReadingMode(char currentChar, bool readingValue)
        {
            if (Char.IsDigit(currentChar) || currentChar == '-')
                return StringReadingMode.ReadingValue;

            if (readingValue)
                return StringReadingMode.ReadingPrefixStart;

            return StringReadingMode.ReadingPrefixContinue;
        }

        private static long ComputeChecksum(string data)
        {
            // Encoding.ASCII turns each non-ASCII character into '?' before hashing.
            byte[] asciiBytes = Encoding.ASCII.GetBytes(data);
            return ComputeChecksum(asciiBytes);
        }

        /// <summary>
        /// Folds each byte in two 4-bit steps, low nibble then high, using the index times 4225 in
        /// place of a table lookup. The index is at most 15, so each term is at most 63375 and crc
        /// stays within 0..65535, written as up to five digits with no sign.
        /// </summary>
        private static long ComputeChecksum(byte[] data)
        {
            long crc = 0;
            for (int i = 0; i < data.Length; ++i)
            {
                byte nextbyte = data[i];

                long tbl_idx = (crc ^ nextbyte) & 0xF;
                crc = (crc >> 4) ^ (tbl_idx * 4225);

                tbl_idx = ((crc ^ (nextbyte >> 4)) & 0xF);
                crc = (crc >> 4) ^ (tbl_idx * 4225);
            }
            return crc;
        }
    }

    public static class ItemTypeUtil
    {
        /// <summary>
        /// A non-meeting document is ActionMail; a meeting is QuickDoc when IsQuickDoc reports so,
        /// otherwise ActionDoc.
        /// </summary>
        public static ItemType GetItemType(CDocDataSet doc)
        {
            if (doc.PrimaryDoc.DocType != (int)DocTypeEnum.Meeting)
                return ItemType.ActionMail;

            if (doc.IsQuickDoc())
                return ItemType.QuickDoc;

            return ItemType.ActionDoc;
        }
    }
}
