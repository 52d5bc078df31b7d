/*
 * Keeps a single instance that records the installed Excel version and Office culture, and
 * replaces a set of character codes in text with spaces. The constructor queries OfficeHelper
 * once; if that throws, the error is logged and Version stays 0 with Culture null. The first
 * ReplaceSpecialChars call builds the code list from four built-in codes plus any listed in an
 * optional comma-separated file, and later calls reuse that list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Helpers
{
    public class ExcelHelper
    {
        private const string EXCEL_CHAR_LIST_PATH_64 = "C:\\Program Files (x86)\\SelraNia\\";
        private const string EXCEL_CHAR_LIST_PATH = "C:\\Program Files\\SelraNia\\";
        private const string EXCEL_CHAR_FILE_NAME = "Excel_charList.txt";

        /// <summary>
        /// Created during type initialization, so the Office queries run once, when ExcelHelper is
        /// first used.
        /// </summary>
        private static readonly ExcelHelper instance = new ExcelHelper();

        private const int excelSpecialChar1 = 2;
        private const int excelSpecialChar2 = 11;
        private const int excelSpecialChar3 = 7;
        private const int excelSpecialChar4 = 31;

        private int version;
        private CultureInfo culture;
        private List<long> excelSpecialChars;

        private ExcelHelper()
        {
            try
            {
                this.version = OfficeHelper.GetExcelVersion();
                // A version of 0 leaves Culture null.
                if (this.version != 0)
                    this.culture = OfficeHelper.GetOfficeCulture(this.version);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("ExcelHelper failed.", ex);
            }
        }

        public static ExcelHelper Instance
        {
            get
            {
                return instance;
            }
        }

        public int Version
        {
            get
            {
                return this.version;
            }
        }

        public CultureInfo Culture
        {
            get
            {
                return this.culture;
            }
        }

        public string ReplaceSpecialChars(string input)
        {
            // Null and empty input is returned unchanged, before the list is built.
            if (string.IsNullOrEmpty(input))
                return input;

            string result = input;

            if (this.excelSpecialChars == null)
            {
                this.excelSpecialChars = new List<long>();
                excelSpecialChars.Add(excelSpecialChar1);
                excelSpecialChars.Add(excelSpecialChar2);
                excelSpecialChars.Add(excelSpecialChar3);
                excelSpecialChars.Add(excelSpecialChar4);

                // The file is looked for in the first of the two install folders that exists, or
                // else at the root of drive C. Every entry must parse as long; if one does not,
                // long.Parse throws, and the list keeps the codes added before it and is not
                // rebuilt on later calls.
                string filePath = Directory.Exists(EXCEL_CHAR_LIST_PATH_64) ? EXCEL_CHAR_LIST_PATH_64 :
                    Directory.Exists(EXCEL_CHAR_LIST_PATH) ? EXCEL_CHAR_LIST_PATH : @"C:\";

                if (File.Exists(filePath + EXCEL_CHAR_FILE_NAME))
                {
                    string content = File.ReadAllText(filePath + EXCEL_CHAR_FILE_NAME);
                    string[] chars = content.Split(',');
                    foreach (string exChar in chars)
                    {
                        this.excelSpecialChars.Add(long.Parse(exChar));
                    }
                }
            }

            // The full input text is written to the debug log.
            Log.GetLog().Debug(
                string.Format("Excel chars replace was performed, original value: {0}, There are {1} special chars", input,this.excelSpecialChars.Count));

            // Every occurrence of each code, cast to char, becomes a space, so the result is as
            // long as the input.
            foreach (long specialChar in this.excelSpecialChars)
            {
                result = result.Replace((char)specialChar, ' ');
            }

            return result;
        }

    }
}
