using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Utilities
{
    public class Validation
    {
        /// <summary>
        /// These rules differ from UtilitiesFormat.IsInEmailFormat: apostrophes are allowed around
        /// the local part, and the domain must start and end its host with a letter or digit and
        /// finish with a dot and at least two letters.
        /// </summary>
        public const string EmailPattern = @"^'?[a-zA-Z0-9]+'?[\w\.\-]*'?[a-zA-Z0-9]*'?@[a-zA-Z0-9][\w\.\-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Regex emailRegex = new Regex(Validation.EmailPattern, RegexOptions.Compiled);

        public static bool IsEmailValid(string email)
        {
            // Regex.IsMatch throws ArgumentNullException for a null email.
            return emailRegex.IsMatch(email);
        }

        /// <summary>
        /// Validates the given field to make sure that its length does not exceed its
        /// maximum allowable length in the database. This method is used while adding
        /// or editing module entities or two-way relationship entries.        
        /// </summary>
        /// <param name="value">the actual string value to be checked</param>
        /// <param name="maxLength">the maximum allowable length.</param>
        /// <param name="fieldName">the name of the field as specified in the locale entry.</param>
        public static void CheckExceedMaxLength(string value, int maxLength, string fieldName)
        {
            // A null value always passes. The message arguments are passed in the order value,
            // fieldName, maxLength.
            if (value != null && value.Length > maxLength)
            {
                throw new LogicException(
                    string.Format(Validations.ErrorFieldExceedMaxLength, value, fieldName, maxLength),
                    ServerErrorCodes.FIELD_EXCEEDS_MAX_LEGTH);
            }
        }

        /// <summary>
        /// Validates if val1 is equal to val2 with "value null" and "DBNull" concept. For example val1=null, 
        /// val2 = DBNull. They will be considered "equal" in this case.
        /// </summary>
        /// <param name="val1">object of any type</param>
        /// <param name="val2">object of any type, to which val1 will be compared</param>
        /// <param name="nullValue">object of any type, one of val1 or val2 object will be replaced with this value, if
        /// value null or DBNull</param>
        /// <returns>true if val1 is equal to val2</returns>
        public static bool IsEqual(object val1, object val2, object nullValue)
        {
            // null and DBNull are replaced with nullValue before comparing, so
            // IsEqual(DBNull.Value, 0, 0) is true.
            return IsEqual(((val1 == null || val1 == DBNull.Value) ? nullValue : val1),
                ((val2 == null || val2 == DBNull.Value) ? nullValue : val2));
        }

        /// <summary>
        /// Validates if val1 is equal to val2 with "value null" and "DBNull" concept. For example val1=null, 
        /// val2 = DBNull. They will be considered "equal" in this case.
        /// </summary>
        /// <param name="val1">object of any type</param>
        /// <param name="val2">object of any type, to which val1 will be compared</param>
        /// <returns>true if val1 is equal to val2</returns>
        public static bool IsEqual(object val1, object val2)
        {
            //the 2 object values are the same 
            if (val1 == val2 || ((val1 == null || val1 == DBNull.Value) && (val2 == null || val2 == DBNull.Value)))
            {
                return true;
            }

            //if objects are arays
            if ((val1 is Array) || (val2 is Array))
            {
                //comparison of two arays
                Array a1 = val1 as Array;
                Array a2 = val2 as Array;

                // A null array equals an empty array. Elements are compared with Equals rather
                // than IsEqual, so nested arrays match only by reference.
                if ((a1 == null && a2.Length == 0) || (a2 == null && a1.Length == 0))
                {
                    return true;
                }
                else if (a1 == null || a2 == null || a1.Length != a2.Length)
                {
                    return false;
                }
                else
                {
                    for (int i = 0; i < a1.Length; i++)
                    {
                        if ((a1.GetValue(i) == null && a2.GetValue(i) != null) ||
                            (a1.GetValue(i) != null && a2.GetValue(i) == null)  ||
                            (a1.GetValue(i) != null && !a1.GetValue(i).Equals(a2.GetValue(i))))
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }

            //if objects are string
            if ((val1 is string) || (val2 is string))
            {
                string s1 = val1 as string;
                string s2 = val2 as string;

                // A null string equals a blank or whitespace-only string. A string never equals a
                // value of another type, so "5" and 5 are not equal.
                if ((s1 == null && s2.Trim().Length == 0) ||
                    (s2 == null && s1.Trim().Length == 0))
                {
                    return true;
                }
                else
                {
                    if (s1 != null)
                    {
                        // Straight quotes are mapped to typographic ones on both sides, so "it's"
                        // equals "it’s".
                        s1 = s1.Replace("\"", "”").Replace("'", "’");
                    }

                    if (s2 != null)
                    {
                        s2 = s2.Replace("\"", "”").Replace("'", "’");
                    }
                }

                return s1 != null && s2 != null && s1.Equals(s2);
            }

            //if obects are ValueTypes
            if ((val1 is ValueType) || (val2 is ValueType))
            {
                ValueType vt1 = val1 as ValueType;
                ValueType vt2 = val2 as ValueType;

                // A missing value equals numeric zero, so IsEqual(DBNull.Value, 0) is true. Values
                // that Convert.ToDouble rejects are left to the Equals check below.
                try
                {
                    //a missing value equals a zero value
                    if ((vt1 == null && Convert.ToDouble(vt2) == 0) ||
                        (vt2 == null && Convert.ToDouble(vt1) == 0))
                    {
                        return true;
                    }
                }
                catch
                {
                }
            }

            // Equals also compares types, so a boxed int 1 and a long 1 are not equal.
            if (val1 != null && val2 != null)
            {
                return val1.Equals(val2);
            }

            return false;
        }

        /// <summary>
        /// Validates that the AB_Date.AB_Date_DefaultValue field contains a value that
        /// is a string in the format 'today +/- days' where days is a number.
        /// </summary>
        /// <param name="value">the string value in the AB_Date.AB_Date_DefaultValue.</param>
        /// <returns>the date delta if no exception is thrown.</returns>
        public static int ValidateDateFieldDefaultValue(string value)
        {
            bool isValid = true;

            try
            {
                value = value.Trim().ToLower();            
                // Matching ignores case and surrounding spaces. Only FormatException is turned
                // into a LogicException; an overflowing delta propagates an OverflowException, and
                // a null value throws NullReferenceException.
                isValid = value.StartsWith("today");
            
                if (isValid && value.Length > "today".Length)
                {
                    char sign = value["today".Length];
                    // The sign must follow "today" directly, so "today -2" is rejected. "today+"
                    // passes this check but then fails to parse.
                    isValid = sign == '+' || (sign == '-' && value.Length > "today".Length + 1);
            
                    if (isValid)
                    {
                        string delta = value.Substring("today".Length + 1).Trim();
                        // Spaces after the sign are allowed, so "today+ 3" gives 3 and "today-2"
                        // gives -2.
                        return sign == '+' ? Int32.Parse(delta) : -Int32.Parse(delta);
                    }
                }
            }
            catch (FormatException)
            {
                isValid = false;
            }

            if (!isValid)
            {
                throw new LogicException(
                    String.Format("{0}.{1} should be either empty or begin with '{2}' +/- the date delta (was '{3}')", 
                        "AB_Date",
                        "AB_Date_DefaultValue",
                        "today",
                        value), 
                    ServerErrorCodes.BAD_DATA);
            }

            // Reached only for a plain "today", which means a delta of 0.
            return 0;
        }

        /// <summary>
        /// Validates that the AB_Bool.AB_Bool_DefaultValue field contains a value that
        /// is either 1 (for true) or 0 (for false).
        /// </summary>
        /// <param name="value">the string value in the AB_Bool.AB_Bool_DefaultValue.</param>
        /// <returns>the boolean number of the default value if no exception is thrown.</returns>
        public static int ValidateBoolFieldDefaultValue(string value)
        {
            try
            {
                // The value is trimmed first, so " 1 " gives 1. Values such as 2 or -1 fall
                // through to the LogicException, and a null value throws NullReferenceException.
                int parsedValue = Int32.Parse(value.Trim());
                if (parsedValue == 0 || parsedValue == 1)
                {
                    return parsedValue;
                }
            }
            catch (FormatException)
            {
            }
            
            throw new LogicException(
                String.Format("{0}.{1} should be either empty or have a value of 0 (false) or 1 (true) (was '{2}')",
                    "AB_Bool",
                    "AB_Bool_DefaultValue",
                    value), 
                ServerErrorCodes.BAD_DATA);
        }
    }
}
