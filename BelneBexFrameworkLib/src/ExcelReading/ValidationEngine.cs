/*
 * Applies a rule table read from an XML file to an object. Run loads the rule elements with
 * GetXMLNodes and passes them to ValidateRule, which walks the rules in file order. For each rule,
 * the values of its child elements are converted by their datatype and written into a fresh T, and
 * output values are also kept with their type. That fresh T is compared with the caller's object,
 * and the first rule that matches has its outputs copied onto the caller's object and ends the
 * search. The caller's object is returned whether or not any rule matched, so a miss leaves it as
 * it was.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;
using System.IO;


namespace ExcelReading
{
    /// <summary>
    /// Validation Engine class
    /// </summary>
    public class ValidationEngine<T>
    {
      
       
        /// <summary>
        /// Run
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ruleFileName"></param>
        /// <param name="obj"></param>
        /// <returns></returns> 
        public static T Run<T>(string ruleFileName, T obj) 
            where T: new()
        {
            // The result is the same object that was passed in, possibly with outputs written onto
            // it.
            return ValidateRule<T>(GetXMLNodes(ruleFileName),obj);
        }

        /// <summary>
        /// Get rule Xml nodes
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static XPathNodeIterator GetXMLNodes(string fileName)
        {
            XPathNodeIterator nodes;
            // With DTD processing prohibited and no resolver, a rule file containing a DOCTYPE
            // fails with an XmlException and no external resource is fetched while reading.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            XPathDocument document;
            // XPathDocument reads the whole file into memory, so the reader can be disposed here
            // and the returned iterator no longer needs the file.
            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                document = new XPathDocument(reader);
            }
            XPathNavigator navigator = document.CreateNavigator();
            // The path is relative to the document root, so the root element must be Types, and
            // only Rule elements at exactly this depth are selected; an empty selection makes
            // ValidateRule return the object untouched.
            nodes = navigator.Select("Types/RuleSetClass/RuleSet/Rule");
            return nodes;
        }

        /// <summary>
        /// Validate Rule for single
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="paramObj"></param>
        /// <returns></returns>
        private static T ValidateRule<T>(XPathNodeIterator nodes, T paramObj)
            where T : new()
        {
            try
            {
                Dictionary<string, string> ruleProperties = new Dictionary<string, string>();
                Dictionary<string, string> customProperties = new Dictionary<string, string>();
                Dictionary<string, string> output = new Dictionary<string, string>();
                string key = string.Empty;
                string value = string.Empty;
                string operations = string.Empty;
                string dataType = string.Empty;
                string direction = string.Empty;
                // The object the rule's values are written into; it is made afresh after a rule
                // that does not match, so a property the next rule leaves out stays unset.
                T outPutData = new T();

                // The runtime type of the caller's object is used, so a null object fails here
                // before any rule is read.
                Type type = paramObj.GetType();
                PropertyInfo[] paramProperties = type.GetProperties();
                PropertyInfo requirement = type.GetProperty("IsRequired");

                foreach (PropertyInfo prop in paramProperties)
                {
                    // A null property value becomes an empty string through Convert.ToString.
                    ruleProperties.Add(prop.Name, Convert.ToString(prop.GetValue(paramObj, null)));
                }

                while (nodes.MoveNext())
                {
                    // A Rule element with no children is skipped; otherwise each sibling child is
                    // read in turn by the do-while below.
                    if (nodes.Current.MoveToFirstChild())
                    {
                        do
                        {
                            // GetAttribute returns an empty string for a missing attribute, so a
                            // missing key matches no property and a missing datatype or direction
                            // matches none of the branches, leaving that property unset.
                            key = nodes.Current.GetAttribute("key", string.Empty);
                            value = nodes.Current.GetAttribute("value", string.Empty);
                            operations = nodes.Current.GetAttribute("operator", string.Empty);
                            dataType = nodes.Current.GetAttribute("datatype", string.Empty);
                            direction = nodes.Current.GetAttribute("direction", string.Empty);
                            // The dictionary is cleared only after a rule that does not match, so
                            // the same key twice within one rule makes Add throw an
                            // ArgumentException and stops the run.
                            customProperties.Add(key, value);

                            Type outPutType = outPutData.GetType();
                            PropertyInfo[] outPutProperties = outPutType.GetProperties();

                            foreach (PropertyInfo property in outPutProperties)
                            {
                                // Names are matched case-sensitively, so the key must be spelled
                                // exactly like the property.
                                if (property.Name.Equals(key))
                                {

                                    // Upper-casing lets "String", "string" and "STRING" all select
                                    // this branch.
                                    if (dataType.ToUpper().Equals("STRING"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            // Input values are set only so the comparison below
                                            // can see them; they are not recorded for copying
                                            // back.
                                            property.SetValue(outPutData, value, null);

                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            property.SetValue(outPutData, value, null);
                                            // The value and its type are stored together, for
                                            // example "12.5|DOUBLE", and split again at the last
                                            // '|' when written back.
                                            // Only output values are kept here, for copying onto
                                            // the caller's object once a rule matches.
                                            output.Add(property.Name, value + "|" + dataType);
                                        }

                                    }

                                    if (dataType.ToUpper().Equals("BOOLEAN"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            // Convert.ToBoolean accepts "true" or "false" in any
                                            // letter case; other text throws a FormatException,
                                            // which ends the whole run.
                                            property.SetValue(outPutData, Convert.ToBoolean(value), null);
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            property.SetValue(outPutData, Convert.ToBoolean(value), null);
                                            output.Add(property.Name, value + "|" + dataType);
                                        }
                                    }

                                    if (dataType.ToUpper().Equals("DOUBLE"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            property.SetValue(outPutData, Convert.ToDouble(value), null);
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            property.SetValue(outPutData, Convert.ToDouble(value), null);
                                            output.Add(property.Name, value + "|" + dataType);
                                        }
                                    }

                                    if (dataType.ToUpper().Equals("INT"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            // Only whole-number text converts here; for example
                                            // "3.0" throws a FormatException.
                                            property.SetValue(outPutData, Convert.ToInt32(value), null);
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            property.SetValue(outPutData, Convert.ToInt32(value), null);
                                            output.Add(property.Name, value + "|" + dataType);
                                        }
                                    }
                                    if (dataType.ToUpper().Equals("DATETIME"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            // Convert.ToDateTime also parses with the current
                                            // culture, so a date such as "03/04/2020" can mean
                                            // different days on different machines.
                                            property.SetValue(outPutData, Convert.ToDateTime(value), null);
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            property.SetValue(outPutData, Convert.ToDateTime(value), null);
                                            output.Add(property.Name, value + "|" + dataType);
                                        }
                                    }
                                }
                            }
                        } while (nodes.Current.MoveToNext());

                        // Calls the Equals of T itself, not of a wrapper; rule matching only works if
                        // T overrides Equals to compare its input properties.
                        if (paramObj.Equals(outPutData))
                        {
                            // Each output carries its own datatype, so the outputs are written
                            // whatever the type of the rule's last element.
                            if (output.Count > 0)
                            {
                                foreach (KeyValuePair<string, string> item in output)
                                {
                                    string s = item.Value;
                                    // Splitting at the last '|' lets a string value that itself
                                    // contains '|' survive, for example "a|b|STRING" gives the
                                    // value "a|b" and the type "STRING".
                                    var valueAndType = new[] { s.Substring(0, s.LastIndexOf('|')), s.Substring(s.LastIndexOf('|') + 1) };
                                    foreach (PropertyInfo paramProperty in paramProperties)
                                    {
                                        // The property is looked up by name on the caller's
                                        // object, which is where the converted value is written.
                                        if (paramProperty.Name.Equals(item.Key))
                                        {
                                            if (valueAndType[1].ToUpper().Equals("BOOLEAN"))
                                            {
                                                paramProperty.SetValue(paramObj, Convert.ToBoolean(valueAndType[0]), null);
                                            }
                                            else if (valueAndType[1].ToUpper().Equals("STRING"))
                                            {
                                                paramProperty.SetValue(paramObj, valueAndType[0], null);
                                            }
                                            else if (valueAndType[1].ToUpper().Equals("DOUBLE"))
                                            {
                                                paramProperty.SetValue(paramObj, Convert.ToDouble(valueAndType[0]), null);
                                            }
                                            else if (valueAndType[1].ToUpper().Equals("DATETIME"))
                                            {
                                                paramProperty.SetValue(paramObj, Convert.ToDateTime(valueAndType[0]), null);
                                            }
                                            else if (valueAndType[1].ToUpper().Equals("INT"))
                                            {
                                                paramProperty.SetValue(paramObj, Convert.ToInt32(valueAndType[0]), null);
                                            }
                                        }
                                    }
                                }
                                // The first matching rule wins; the rules after it are never read.
                                break;
                            }
                            else
                            {
                                // A matching rule without outputs also ends the search, so the
                                // object is returned unchanged.
                                break;
                            }
                        }
                        else
                        {
                            // All state gathered from the rule that did not match is dropped so
                            // that the next rule starts clean.
                            output.Clear();
                            customProperties.Clear();
                            outPutData = new T();
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // The same reference that was passed in is returned, so the caller sees the outputs on
            // its own object as well.
            return paramObj;
        }
    }
}
