/*
 * Compares two objects of the same runtime type by rule-driven matching: properties of the
 * argument marked with an input DirectionAttribute hold a plain value, a List<object> or a limit
 * rule such as ">=5", "!3" or "1 & 10", and the same-named property of this instance is checked
 * against it. Equals walks the argument's public instance properties and pairs each with the
 * property of T that has the same name. It then sends the pair to an integer comparison, a list
 * membership test or a plain Equals call. The first failing check ends the walk with false. The
 * parse helpers decide whether a list's first item is looked up as an int, a double or a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExcelReading;

namespace ElviNor.FrameworkLib
{
    /// <summary>
    /// Validation Attributes for Business Objects.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ValidationAttributes<T>
    {
        /// <summary>
        /// Holds the item given to the constructor; it keeps default(T) when the parameterless
        /// constructor is used or when null is passed.
        /// </summary>
        private T _sourceObj;

        /// <summary>
        /// A null itemObj leaves _sourceObj at its default; for a value-type T the null test is
        /// always passed.
        /// </summary>
        public ValidationAttributes(T itemObj)
        {
            if (itemObj != null)
            {
                _sourceObj = itemObj;
            }
        }

        /// <summary>
        /// Leaves _sourceObj at default(T).
        /// </summary>
        public ValidationAttributes()
        {
        }

        public override bool Equals(object obj)
        {
            bool retVal = false;

            // Runtime types must match exactly, so an instance of a derived type is rejected even
            // when it could be cast to T.
            if (obj == null || GetType() != obj.GetType())
                return false; // short circuit

            T tObj = (T)obj;
            // The properties of T are searched by name to find, on this instance, the value that
            // the argument's rule is applied to.
            Type tType = typeof(T);
            PropertyInfo[] dInfos = tType.GetProperties();
            // Input or Output params only - do not compare other members
            PropertyInfo[] attribInfo = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

            // Properties are visited in the order reflection returns them, and that order decides
            // which failing rule ends the walk first.
            foreach (PropertyInfo info in attribInfo)
            {
                // Fetches attributes of type ValidationAttribute or any type derived from it.
                object[] attributes = info.GetCustomAttributes(typeof(ValidationAttribute), true);
                foreach (Attribute attribute in attributes)
                {
                    // Only DirectionAttribute instances take part; any other validation attribute
                    // on the property is passed over.
                    DirectionAttribute a = attribute as DirectionAttribute;
                    if (a == null)
                        continue;
                    // Consider only the parameters that are input
                    if (!a.Output)
                    {
                        foreach (PropertyInfo dInfo in dInfos)
                        {
                            // Names are matched with an ordinal, case-sensitive comparison, so
                            // "Count" and "count" are not paired.
                            if (info.Name.Equals(dInfo.Name))
                            {
                                // If value found is not null, then only proceed on validation
                                if (info.GetValue(obj, null) != null)
                                {
                                    // validation limit attributes
                                    if (info.GetValue(obj, null).ToString().Trim().ToUpper().StartsWith(">") || info.GetValue(obj, null).ToString().Trim().ToUpper().StartsWith("<") || info.GetValue(obj, null).ToString().Trim().ToUpper().StartsWith(">=") || info.GetValue(obj, null).ToString().Trim().ToUpper().StartsWith("<=") || info.GetValue(obj, null).ToString().Trim().ToUpper().StartsWith("=") || info.GetValue(obj, null).ToString().Trim().ToUpper().StartsWith("!") || System.Text.RegularExpressions.Regex.IsMatch(info.GetValue(obj, null).ToString(), @"^\s*-?\d+\s*&\s*-?\d+\s*$"))
                                    {
                                        // Validate limits
                                        string strInputVal = string.Empty;
                                        // Receives the limit text with its operator removed, ready
                                        // for Convert.ToInt32.
                                        string strDefinedVal = string.Empty;
                                        string strTemp = string.Empty;
                                        // This object's value is what gets tested, and the rule
                                        // text comes from obj. A null value reads as empty.
                                        strTemp = Convert.ToString(dInfo.GetValue(this, null));
                                        // The raw rule text is kept untrimmed; the operator is
                                        // stripped from it by position in each branch below.
                                        strInputVal = info.GetValue(obj, null).ToString();

                                        // The two-character operators ">=" and "<=" are tested
                                        // before ">" and "<"; otherwise ">=5" would enter the ">"
                                        // branch, and Substring(1) would leave "=5", which
                                        // Convert.ToInt32 cannot parse.
                                        if (info.GetValue(obj, null).ToString().Trim().ToUpper()
                                            .StartsWith(">="))
                                        {
                                            // For ">= 5", Substring(2) gives " 5" and Trim gives
                                            // "5"; an own value of "7" then passes because 7 >= 5.
                                            strDefinedVal = strInputVal.Substring(2).Trim();
                                            // An empty or null own value skips the rule: retVal
                                            // keeps whatever earlier checks set, and the loop goes
                                            // on.
                                            if (!string.IsNullOrEmpty(strTemp))
                                            {
                                                // Both sides go through Convert.ToInt32, which
                                                // throws FormatException for text that is not a
                                                // whole number, such as "2.5".
                                                if (Convert.ToInt32(strTemp) >= Convert.ToInt32(strDefinedVal))
                                                {
                                                    retVal = true;
                                                }
                                                else
                                                {
                                                    retVal = false;
                                                    // The first rule that fails returns false at once,
                                                    // and the remaining properties are not examined.
                                                    return retVal;
                                                }
                                            }
                                        }
                                        else if (info.GetValue(obj, null).ToString().Trim().ToUpper()
                                            .StartsWith("<="))
                                        {
                                            // For "<=10" the limit is "10"; an own value of "10"
                                            // passes, while "11" fails.
                                            strDefinedVal = strInputVal.Substring(2).Trim();
                                            if (!string.IsNullOrEmpty(strTemp))
                                            {
                                                if (Convert.ToInt32(strTemp) <= Convert.ToInt32(strDefinedVal))
                                                {
                                                    retVal = true;
                                                }
                                                else
                                                {
                                                    retVal = false;
                                                    return retVal;
                                                }
                                            }
                                        }
                                        else if (info.GetValue(obj, null).ToString().Trim().ToUpper()
                                            .StartsWith(">"))
                                        {
                                            // For ">10" the limit is "10"; an own value of 10
                                            // fails because the comparison is strict.
                                            strDefinedVal = strInputVal.Substring(1).Trim();
                                            if (!string.IsNullOrEmpty(strTemp))
                                            {
                                                if (Convert.ToInt32(strTemp) > Convert.ToInt32(strDefinedVal))
                                                {
                                                    retVal = true;
                                                }
                                                else
                                                {
                                                    retVal = false;
                                                    return retVal;
                                                }
                                            }
                                        }
                                        else if (info.GetValue(obj, null).ToString().Trim().ToUpper()
                                            .StartsWith("<"))
                                        {
                                            // For "<0" an own value of "-1" passes and "0" fails.
                                            strDefinedVal = strInputVal.Substring(1).Trim();
                                            if (!string.IsNullOrEmpty(strTemp))
                                            {
                                                if (Convert.ToInt32(strTemp) < Convert.ToInt32(strDefinedVal))
                                                {
                                                    retVal = true;
                                                }
                                                else
                                                {
                                                    retVal = false;
                                                    return retVal;
                                                }
                                            }
                                        }
                                        else if (info.GetValue(obj, null).ToString().Trim().ToUpper()
                                            .StartsWith("!"))
                                        {
                                            // A leading "!" means "not equal": with "!3", an own
                                            // value of 3 fails and any other whole number passes.
                                            strDefinedVal = strInputVal.Substring(1).Trim();
                                            if (!string.IsNullOrEmpty(strTemp))
                                            {
                                                if (Convert.ToInt32(strTemp) != Convert.ToInt32(strDefinedVal))
                                                {
                                                    retVal = true;
                                                }
                                                else
                                                {
                                                    retVal = false;
                                                    return retVal;
                                                }
                                            }
                                        }
                                        else if (info.GetValue(obj, null).ToString().Trim().ToUpper()
                                            .Contains("&"))
                                        {
                                            // This is an open range with both ends excluded, so "1
                                            // & 10" accepts 2 to 9. Only two whole numbers joined by
                                            // "&" form a range; other text with "&" is compared as
                                            // it is. The "&" branch is tested last, so a rule such
                                            // as ">1&10" goes to the ">" branch instead.
                                            string[] strArrInput = strInputVal.Split('&');
                                            // For "1 & 10", Split gives "1 " and " 10", which Trim
                                            // and convert to 1 and 10.
                                            int iLimit1 = Convert.ToInt32(strArrInput[0].Trim());
                                            int iLimit2 = Convert.ToInt32(strArrInput[1].Trim());
                                            if (!string.IsNullOrEmpty(strTemp))
                                            {
                                                // Both ends are excluded: an own value of 10 fails
                                                // 10 < 10, and 1 fails 1 > 1.
                                                if (Convert.ToInt32(strTemp) > iLimit1 && Convert.ToInt32(strTemp) < iLimit2)
                                                {
                                                    retVal = true;
                                                }
                                                else
                                                {
                                                    retVal = false;
                                                    return retVal;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Only a value starting with "=" reaches here.
                                            strDefinedVal = strInputVal.Substring(1).Trim();
                                            // As in the other branches, an empty own value means
                                            // the rule is not applied.
                                            if (!string.IsNullOrEmpty(strTemp))
                                            {
                                                // For "=4" only an own value of 4 passes.
                                                if (Convert.ToInt32(strTemp) == Convert.ToInt32(strDefinedVal))
                                                {
                                                    retVal = true;
                                                }
                                                else
                                                {
                                                    retVal = false;
                                                    return retVal;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Check to determine that attribute type is a list
                                        // Also do the validation for list of string types
                                        // And note that validations for list of values is OR.
                                        if (info.PropertyType.ToString().Equals("System.Collections.Generic.List`1[System.Object]"))
                                        {
                                            string strInputVal = string.Empty;

                                            // A list's ToString returns its type name, which
                                            // begins with none of the operator characters, so a
                                            // List<object> always reaches this branch instead of
                                            // the limit branch. Only the first item of the
                                            // argument's list is tested, and that list must hold
                                            // at least one item because item 0 is read.
                                            if (IsNumeric(((List<object>)info.GetValue(obj, null))[0].ToString()))
                                            {
                                                // The item is boxed as an int, and List.Contains
                                                // calls Equals on the boxed values, so it matches a
                                                // boxed int 5 but not 5.0 or the string "5" stored
                                                // in this instance's list.
                                                if (((List<object>)dInfo.GetValue(this, null)).Contains(Convert.ToInt32(((List<object>)info.GetValue(obj, null))[0])))
                                                {
                                                    retVal = true;
                                                }
                                                else
                                                {
                                                    retVal = false;
                                                    return retVal;
                                                }
                                            }
                                            else if (IsDouble(((List<object>)info.GetValue(obj, null))[0].ToString()))
                                            {
                                                // Whole numbers were taken by the int branch above,
                                                // so only text such as "2.5" arrives here, and it
                                                // matches only a boxed double in this instance's
                                                // list.
                                                if (((List<object>)dInfo.GetValue(this, null)).Contains(Convert.ToDouble(((List<object>)info.GetValue(obj, null))[0])))
                                                {
                                                    retVal = true;
                                                }
                                                else
                                                {
                                                    retVal = false;
                                                    return retVal;
                                                }
                                            }
                                            else
                                            {
                                                // Text that parses as neither number is looked up as
                                                // a string, which List.Contains compares by value.
                                                if (((List<object>)dInfo.GetValue(this, null)).Contains(Convert.ToString(((List<object>)info.GetValue(obj, null))[0])))
                                                {
                                                    retVal = true;
                                                }
                                                else
                                                {
                                                    retVal = false;
                                                    return retVal;
                                                }

                                            }
                                        }
                                        else
                                        {
                                            // Validate equals
                                            if (info.GetValue(obj, null).Equals(dInfo.GetValue(this, null)))
                                            {
                                                // This calls Equals on the argument's value. Strings
                                                // and boxed numbers therefore compare by value,
                                                // while a reference type without its own Equals
                                                // compares by reference, and a boxed int never
                                                // equals a boxed long.
                                                retVal = true;
                                            }
                                            else
                                            {
                                                retVal = false;
                                                return retVal;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // True only when at least one check ran and none failed; if every input property was
            // null or every rule was skipped, the result is false.
            return retVal;
        }

        /// <summary>
        /// True for whole numbers that int.TryParse accepts; "2.5" is left to IsDouble.
        /// </summary>
        private bool IsNumeric(string strVal)
        {
            // int.TryParse uses the current culture and NumberStyles.Integer, so surrounding
            // spaces and a leading sign are accepted, but group separators are not.
            int iTestVal = 0;
            if (int.TryParse(strVal, out iTestVal))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Reports whether bool.TryParse accepts the text, which means "true" or "false" in any
        /// letter case, with surrounding whitespace allowed.
        /// </summary>
        private bool IsBoolean(string strVal)
        {
            bool bTestVal = false;
            if (bool.TryParse(strVal, out bTestVal))
                return true;
            else
                return false;
        }

        private bool IsDouble(string strVal)
        {
            // double.TryParse uses the current culture, so whether "2.5" or "2,5" parses depends
            // on that culture's decimal separator.
            double dTestVal = 0;
            if (double.TryParse(strVal, out dTestVal))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the default hash of the instance, which does not depend on any property value
        /// that Equals reads.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
