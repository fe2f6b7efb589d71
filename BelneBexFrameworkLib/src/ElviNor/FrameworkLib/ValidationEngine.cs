/*
 * Applies rules read from an XML file to an object by reflection. Run loads every Rule element,
 * and ValidateRule walks them in document order, building a fresh T from each rule's child
 * elements. In each child, key names a property, and value, datatype and direction say how to set
 * it. If the built object equals the supplied one by T's Equals, the rule's output values are
 * written onto the supplied object, the static flag is set and no later rule is tried. Some
 * outputs are derived by substituting earlier values into an expression and evaluating it with
 * EvaluateExpression. Otherwise the per-rule state is cleared and the next rule is tried.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.XPath;
using ElviNor.FrameworkLib;

namespace ElviNor.FrameworkLib
{
    public class ValidationEngine<T>
    {
        /// <summary>
        /// Static in a generic class, so there is one flag per closed type
        /// ValidationEngine&lt;X&gt;, shared by every caller of that type; it reflects only the
        /// most recent run.
        /// </summary>
        private static bool isRuleMatched;

        /// <summary>
        /// Cleared at the start of Run and set to true by ValidateRule when a rule matches, so
        /// false after a run means no rule matched.
        /// </summary>
        public static bool IsRuleMatched
        {
            get {
                return isRuleMatched;
            }
            set {
                isRuleMatched = value;
            }
        }

        /// <summary>
        /// Returns the same instance it was given, changed in place when a rule matches; the new()
        /// constraint is needed because a blank T is built for each rule. The flag is cleared first
        /// so a result from an earlier call cannot carry into this one.
        /// </summary>
        public static T Run<T>(string ruleFileName, T obj) where T : new()
        {
            IsRuleMatched = false;

            return ValidationEngine<T>.ValidateRule<T>(
                                    ValidationEngine<T>.GetXMLNodes(ruleFileName), obj);
        }

        /// <summary>
        /// Loads the whole file and selects Rule elements along a path starting at the document
        /// root, so the root element must be Types. Rules come back in document order, which is the
        /// order they are tried in, and file or parse errors surface as exceptions to the caller of
        /// Run.
        /// </summary>
        private static XPathNodeIterator GetXMLNodes(string fileName)
        {
            XPathDocument xdoc = new XPathDocument(fileName);
            XPathNavigator navigator = xdoc.CreateNavigator();
            XPathNodeIterator nodes = navigator.Select("Types/RuleSetClass/RuleSet/Rule");

            return nodes;
        }

        /// <summary>
        /// Turns infix text into a postfix token list and evaluates that list, both with Int64 as
        /// the value type. The result is returned as text for the output table, and any parser
        /// error is rethrown to ValidateRule and on to Run's caller.
        /// </summary>
        private static string EvaluateExpression(string strExpr)
        {
            try
            {
                RPNParser objRPNParser = new RPNParser();
                // 64-bit integers are used to represent the value of the supplied expression
                ArrayList alTokens = objRPNParser.GetPostFixNotation(strExpr, Type.GetType("System.Int64"), false);
                return objRPNParser.EvaluateRPN(alTokens, Type.GetType("System.Int64"), null).ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static T ValidateRule<T>(XPathNodeIterator nodes, T paramObj) where T : new()
        {
            try
            {
                Dictionary<string, string> paramObjDictionary = new Dictionary<string, string>();
                // These tables are per rule: ruleAttributes and ruleHelperDictionary map each
                // element's key to its raw value, and ruleOutputAttributes maps a property name to
                // its value and datatype for writing back.
                Dictionary<string, string> ruleAttributes = new Dictionary<string, string>();
                Dictionary<string, string> ruleOutputAttributes = new Dictionary<string, string>();

                string ruleKey = string.Empty, ruleValue = string.Empty, operators = string.Empty;
                string datatype = string.Empty, direction = string.Empty, derived = string.Empty;

                // The object that each rule's input values are written into; it is made afresh
                // after a rule that does not match, so a property the next rule leaves out is unset.
                T returnObject = new T();

                // Properties of the supplied object are read once; the same array is used later to
                // find where outputs are written.
                Type t = paramObj.GetType();
                PropertyInfo[] paramProperties = t.GetProperties();
                PropertyInfo isRequiredProperty = t.GetProperty("IsRequired");

                foreach (PropertyInfo p in paramProperties)
                    paramObjDictionary.Add(p.Name, Convert.ToString(p.GetValue(paramObj, null)));

                IDictionary<string, string> ruleHelperDictionary = new Dictionary<string, string>();
                while (nodes.MoveNext())
                {
                    // A Rule with no child nodes is passed over without any comparison, so it can
                    // never match.
                    if (nodes.Current.MoveToFirstChild())
                    {
                        do
                        {
                            // GetAttribute returns an empty string for a missing attribute, so an
                            // absent datatype or direction matches none of the branches below and
                            // only the helper entry is recorded.
                            ruleKey = nodes.Current.GetAttribute("key", string.Empty);
                            ruleValue = nodes.Current.GetAttribute("value", string.Empty);
                            operators = nodes.Current.GetAttribute("operator", string.Empty);                            
                            datatype = nodes.Current.GetAttribute("datatype", string.Empty);                            
                            direction = nodes.Current.GetAttribute("direction", string.Empty);
                            derived = nodes.Current.GetAttribute("derived", string.Empty);
                            // An element without the derived attribute is not derived.
                            if (string.IsNullOrEmpty(derived))
                            {
                                derived = bool.FalseString;
                            }

                            // Dictionary.Add throws ArgumentException if two elements in the same
                            // rule share a key, which ends the whole run.
                            ruleAttributes.Add(ruleKey, ruleValue);

                            t = returnObject.GetType();
                            PropertyInfo[] returnProperties = t.GetProperties();

                            foreach (PropertyInfo property in returnProperties)
                            {
                                // Key matching is ordinal and case-sensitive, unlike datatype and
                                // direction, which are compared in upper case; a key naming no
                                // property still reaches ruleHelperDictionary and can feed later
                                // substitutions.
                                if (property.Name.Equals(ruleKey))
                                {
                                    if (datatype.ToUpper().Equals("STRING"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            // An empty value leaves the property null rather than
                                            // an empty string.
                                            if (ruleValue.Equals(string.Empty))
                                            {
                                                property.SetValue(returnObject, null, null);
                                            }
                                            else
                                            {
                                                property.SetValue(returnObject, ruleValue, null);                                                    
                                            }
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            property.SetValue(returnObject, ruleValue, null);
                                            // Convert.ToBoolean accepts True or False in any
                                            // letter case and throws FormatException on other
                                            // text. A derived STRING output keeps the raw
                                            // expression on returnObject, while the evaluated text
                                            // is what gets written back.
                                            if (Convert.ToBoolean(derived))
                                            {
                                                StringBuilder strBuild = new StringBuilder();
                                                strBuild.Append(ruleValue);
                                                // Each earlier element's #key# placeholder is
                                                // replaced by its raw value: with Age=30 already
                                                // read, "#Age# * 2" becomes "30 * 2". A placeholder
                                                // for an element later in the rule is left
                                                // unchanged, since helper entries are added only
                                                // after an element is processed.
                                                foreach (KeyValuePair<string, string> dic in ruleHelperDictionary)
                                                {
                                                    strBuild.Replace("#" + dic.Key + "#", dic.Value);
                                                }
                                                // Entries are stored as "value|datatype" and split
                                                // at the last '|' later.
                                                ruleOutputAttributes.Add(property.Name, 
                                                    ValidationEngine<T>.EvaluateExpression(strBuild.ToString()) 
                                                                + "|" + datatype);
                                            }
                                            else
                                            {
                                                ruleOutputAttributes.Add(property.Name, ruleValue + "|" + datatype);
                                            }
                                        }
                                    }

                                    if (datatype.ToUpper().Equals("BOOLEAN"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            // An empty boolean value leaves the property at its
                                            // default; as an output below, it is then neither set
                                            // nor recorded.
                                            if (!string.IsNullOrEmpty(ruleValue))
                                            {
                                                property.SetValue(returnObject, Convert.ToBoolean(ruleValue), null);
                                            }  
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            if (!string.IsNullOrEmpty(ruleValue))
                                            {
                                                property.SetValue(returnObject, Convert.ToBoolean(ruleValue), null);
                                                ruleOutputAttributes.Add(property.Name, ruleValue + "|" + datatype); 
                                            }
                                        }
                                    }

                                    if (datatype.ToUpper().Equals("DOUBLE"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            property.SetValue(returnObject, Convert.ToDouble(ruleValue), null);                                            
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            // A derived output is only recorded, not set on
                                            // returnObject, so its evaluated value plays no part
                                            // in the Equals comparison.
                                            if (Convert.ToBoolean(derived))
                                            {
                                                StringBuilder strBuild = new StringBuilder();
                                                strBuild.Append(ruleValue);
                                                foreach (KeyValuePair<string, string> dic in ruleHelperDictionary)
                                                {
                                                    strBuild.Replace("#" + dic.Key + "#", dic.Value);
                                                }
                                                // For DOUBLE and INT the substituted text is evaluated
                                                // as for STRING; the raw text is no number to set.
                                                ruleOutputAttributes.Add(property.Name, ValidationEngine<T>.EvaluateExpression(strBuild.ToString()) + "|" + datatype);
                                            }
                                            else
                                            {
                                                property.SetValue(returnObject, Convert.ToDouble(ruleValue), null);
                                                ruleOutputAttributes.Add(property.Name, ruleValue + "|" + datatype);
                                            }
                                        }
                                    }

                                    if (datatype.ToUpper().Equals("INT"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            // Empty or non-integer text throws FormatException,
                                            // and a number outside Int32 range throws
                                            // OverflowException.
                                            property.SetValue(returnObject, Convert.ToInt32(ruleValue), null);                                            
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            if (Convert.ToBoolean(derived))
                                            {
                                                StringBuilder strBuild = new StringBuilder();
                                                strBuild.Append(ruleValue);
                                                foreach (KeyValuePair<string, string> dic in ruleHelperDictionary)
                                                {
                                                    strBuild.Replace("#" + dic.Key + "#", dic.Value);
                                                }
                                                ruleOutputAttributes.Add(property.Name, ValidationEngine<T>.EvaluateExpression(strBuild.ToString()) + "|" + datatype);
                                            }
                                            else
                                            {
                                                property.SetValue(returnObject, Convert.ToInt32(ruleValue), null);
                                                ruleOutputAttributes.Add(property.Name, ruleValue + "|" + datatype);
                                            }
                                        }
                                    }

                                    if (datatype.ToUpper().Equals("DATETIME"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            // Parsed with the current culture; output values are
                                            // parsed here and again when written back.
                                            property.SetValue(returnObject, Convert.ToDateTime(ruleValue), null);                                            
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            property.SetValue(returnObject, Convert.ToDateTime(ruleValue), null);
                                            ruleOutputAttributes.Add(property.Name, ruleValue + "|" + datatype);
                                        }
                                    }

                                    if (datatype.ToUpper().Equals("LIST<OBJECT>"))
                                    {
                                        // The raw value becomes the single element of a new list;
                                        // it is not split into several items.
                                        List<Object> items = new List<Object>();
                                        items.Add(ruleValue);

                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            property.SetValue(returnObject, items, null);                                            
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            property.SetValue(returnObject, items, null);
                                            // The value is written back later as a list of it.
                                            ruleOutputAttributes.Add(property.Name, ruleValue + "|" + datatype);
                                        }
                                    }
                                }
                            }
                            // Added after the property loop, so an element's own key is not
                            // available to its own expression, only to later elements.
                            ruleHelperDictionary.Add(new KeyValuePair<string, string>(ruleKey, ruleValue));
                        }
                        while (nodes.Current.MoveToNext());

                        // returnObject is a distinct instance, so with the default Object.Equals
                        // this compares references. A match relies on how T implements Equals,
                        // which sees the inputs and any non-derived outputs already set on
                        // returnObject.
                        if (paramObj.Equals(returnObject))
                        {
                            // Each output carries its own datatype, so the outputs are written
                            // whatever the type of the rule's last element.
                            if (ruleOutputAttributes.Count > 0)
                            {

                                foreach (KeyValuePair<string, string> d in ruleOutputAttributes)
                                {
                                    // Splitting at the last '|' lets a value itself contain '|':
                                    // "a|b|STRING" gives value "a|b" and type "STRING".
                                    List<string> valueAndType = new List<string> { d.Value.Substring(0, d.Value.LastIndexOf('|')), d.Value.Substring(d.Value.LastIndexOf('|') + 1) };
                                    foreach (PropertyInfo p in paramProperties)
                                    {
                                        if (p.Name.Equals(d.Key))
                                        {
                                            // The stored datatype picks the conversion; a datatype
                                            // outside these six leaves the property untouched.
                                            if (valueAndType[1].ToUpper().Equals("BOOLEAN"))
                                            {
                                                p.SetValue(paramObj, Convert.ToBoolean(valueAndType[0]), null);
                                            }
                                            else if (valueAndType[1].ToUpper().Equals("STRING"))
                                            {
                                                p.SetValue(paramObj, valueAndType[0], null);
                                            }
                                            else if (valueAndType[1].ToUpper().Equals("DOUBLE"))
                                            {
                                                p.SetValue(paramObj, Convert.ToDouble(valueAndType[0]), null);
                                            }
                                            else if (valueAndType[1].ToUpper().Equals("DATETIME"))
                                            {
                                                p.SetValue(paramObj, Convert.ToDateTime(valueAndType[0]), null);
                                            }
                                            else if (valueAndType[1].ToUpper().Equals("INT"))
                                            {
                                                p.SetValue(paramObj, Convert.ToInt32(valueAndType[0]), null);
                                            }
                                            else if (valueAndType[1].ToUpper().Equals("LIST<OBJECT>"))
                                            {
                                                p.SetValue(paramObj, new List<Object> { valueAndType[0] }, null);
                                            }
                                        }
                                    }
                                }
                            }

                            // The first matching rule in document order wins; later rules are not
                            // read.
                            IsRuleMatched = true;
                            break;
                        }
                        else
                        {
                            // Clearing all three tables keeps values from a failed rule out of the
                            // next rule's substitutions and output list.
                            ruleOutputAttributes.Clear();
                            ruleAttributes.Clear();
                            ruleHelperDictionary.Clear();
                            returnObject = new T();
                        }
                    }
                }
                // If no rule matched, the object comes back as it was passed in and IsRuleMatched
                // stays false.
                return paramObj;
            }
            catch (Exception ex)
            {
                // Conversion errors from rule text and evaluation errors all reach the caller of
                // Run here.
                throw ex;
            }
        }
    }
}
