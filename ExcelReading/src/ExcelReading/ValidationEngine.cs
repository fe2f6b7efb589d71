/*
 * Runs an object through rules read from an XML file and fills in its outputs from the first rule
 * that matches. Run loads the file and hands its Rule nodes to ValidateRule, which builds a fresh
 * T from each rule's children, converting each value by its datatype. It then tests that T with
 * the caller's own Equals. On a match the rule's OUTPUT values are written into the caller's
 * object and the search stops; if no rule matches, the object comes back unchanged. Parameter is a
 * separate type with its own Compare.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Collections;
using System.Reflection;
using BizRuleCreator;


namespace ExcelReading
{
    public class ValidationEngine <T> 
    {
        /// <summary>
        /// The method's T hides the class's T, so ValidationEngine&lt;X&gt;.Run&lt;Y&gt; works on
        /// Y. T needs a public parameterless constructor because ValidateRule creates fresh
        /// instances of it. obj is changed in place and also returned.
        /// </summary>
        public static T Run<T>(string ruleFileName, T obj) where T: new()
        {
           return ValidateRule(GetXMLNodes(ruleFileName), obj);
        }

        /// <summary>
        /// Loads the whole file; a missing or ill-formed file throws here, before any rule is
        /// tried.
        /// </summary>
        private static XPathNodeIterator GetXMLNodes(string fileName)
        {
            XPathDocument document = new XPathDocument(fileName);
            XPathNavigator navigator = document.CreateNavigator();

            // Only Rule elements at exactly this path under a root Types element are selected, in
            // document order, and that order decides which rule wins when several would match.
            return navigator.Select("Types/RuleSetClass/RuleSet/Rule");
        }

        private static T ValidateRule<T>(XPathNodeIterator nodes, T paramObj) where T : new()
        {
            try
            {
                Dictionary<string, string> inputRules = new Dictionary<string, string>();
                // Holds each child's key and value for the current rule. A key repeated within one
                // rule makes Add throw ArgumentException, and the dictionary is cleared when a
                // rule fails to match.
                Dictionary<string, string> inputRulesXML = new Dictionary<string, string>();
                // Maps each OUTPUT property name to "value|datatype" so the value can be converted
                // again when it is copied out. For example, IsRequired with value true and
                // datatype Boolean is stored as "true|Boolean", and a repeated OUTPUT key within
                // one rule throws.
                Dictionary<string, string> outputExpVal = new Dictionary<string, string>();

                string key = string.Empty;
                string xmlValue = string.Empty;
                string inputDataType = string.Empty;
                string operatorValue = string.Empty;
                string direction = string.Empty;
                int itemCount = 0;

                // The instance the rule's values are written into; it is made afresh after a rule
                // that does not match, so a property that a later rule leaves out stays unset.
                T objXML = new T();
                Type myType = paramObj.GetType();
               
                PropertyInfo[] props = myType.GetProperties();
                PropertyInfo outputFlagProperty = myType.GetProperty("IsRequired");

                foreach (PropertyInfo prop in props)
                {
                    Console.WriteLine(prop.GetValue(paramObj, null));

                    // T must not have an indexer, since GetValue without index arguments throws
                    // for one.
                    inputRules.Add(prop.Name, Convert.ToString(prop.GetValue(paramObj, null)));
                }

                foreach (KeyValuePair<string, string> kvp in inputRules)
                {
                    Console.WriteLine("Key: {0} Value: {1}", kvp.Key, kvp.Value);
                }

                // Iterate through the XML
                while (nodes.MoveNext())
                {
                    Console.WriteLine("Testing..." + nodes.Current.Name);

                    // A Rule with no child elements gets no match test but is still counted in
                    // itemCount.
                    if (nodes.Current.MoveToFirstChild())
                    {
                        // Iterate to all the childs  
                      
                        do
                        {
                            // Attribute names match case-sensitively. A missing attribute reads as
                            // empty, which matches no datatype or direction below, so that child
                            // sets nothing.
                            key = nodes.Current.GetAttribute("key", string.Empty);
                            xmlValue = nodes.Current.GetAttribute("value", string.Empty);
                            operatorValue = nodes.Current.GetAttribute("operator", string.Empty);
                            inputDataType = nodes.Current.GetAttribute("datatype", string.Empty);
                            direction = nodes.Current.GetAttribute("direction", string.Empty);

                            Console.WriteLine("Node Name: {0} Value: {1} Data Type: {2} operator: {3} direction: {4}", key, xmlValue, inputDataType, operatorValue, direction);

                            // Add the XML values into dictionary
                            inputRulesXML.Add(key, xmlValue);

                            // Reflect the object
                            Type objXMLType = objXML.GetType();
                            PropertyInfo[] propObjXML = objXMLType.GetProperties();

                            // Use properties of the instance

                            foreach (PropertyInfo propObjXMLItem in propObjXML)
                            {
                                // Check if the source field matches XML field
                                if (propObjXMLItem.Name.Equals(key))
                                {
                                    // Datatype and direction are compared after ToUpper, so
                                    // "String" and "STRING" both work. The converted value must
                                    // fit the property's type, or SetValue throws
                                    // ArgumentException; datatype STRING on the double Count is
                                    // one such case.
                                    if (inputDataType.ToUpper().Equals("STRING"))
                                    {
                                        // Check the direction
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            // Set the values to the instance
                                            propObjXMLItem.SetValue(objXML, xmlValue, null);
                                            Console.WriteLine("INPUT objXML Field Name: {0} Value set: {1}", propObjXMLItem.Name, xmlValue);
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            propObjXMLItem.SetValue(objXML, xmlValue, null);
                                            // Setting the output on objXML too does not affect the
                                            // match for a T like Param1, since its Equals skips
                                            // Output = true properties.
                                            outputExpVal.Add(propObjXMLItem.Name, xmlValue + "|" + inputDataType);
                                            Console.WriteLine("OUTPUT objXML Field Name: {0} Value set: {1}", propObjXMLItem.Name, xmlValue);

                                        }
                                    }

                                    if (inputDataType.ToUpper().Equals("BOOLEAN"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            // Convert.ToBoolean accepts only true or false, in any
                                            // case, so a value such as yes throws FormatException,
                                            // which reaches the caller of Run.
                                            propObjXMLItem.SetValue(objXML, Convert.ToBoolean(xmlValue), null);
                                            Console.WriteLine("INPUT objXML Field Name: {0} Value set: {1}", propObjXMLItem.Name, xmlValue);
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            propObjXMLItem.SetValue(objXML, Convert.ToBoolean(xmlValue), null);
                                            outputExpVal.Add(propObjXMLItem.Name, xmlValue + "|" + inputDataType);
                                            Console.WriteLine("OUTPUT objXML Field Name: {0} Value set: {1}", propObjXMLItem.Name, xmlValue);
                                        }
                                    }

                                    if (inputDataType.ToUpper().Equals("DOUBLE"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            propObjXMLItem.SetValue(objXML, Convert.ToDouble(xmlValue), null);
                                            Console.WriteLine("INPUT objXML Field Name: {0} Value set: {1}", propObjXMLItem.Name, xmlValue);
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            propObjXMLItem.SetValue(objXML, Convert.ToDouble(xmlValue), null);
                                            outputExpVal.Add(propObjXMLItem.Name, xmlValue + "|" + inputDataType);
                                            Console.WriteLine("OUTPUT objXML Field Name: {0} Value set: {1}", propObjXMLItem.Name, xmlValue);
                                        }
                                    }

                                    if (inputDataType.ToUpper().Equals("INT"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            propObjXMLItem.SetValue(objXML, Convert.ToInt32(xmlValue), null);
                                            Console.WriteLine("INPUT objXML Field Name: {0} Value set: {1}", propObjXMLItem.Name, xmlValue);
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            propObjXMLItem.SetValue(objXML, Convert.ToInt32(xmlValue), null);
                                            outputExpVal.Add(propObjXMLItem.Name, xmlValue + "|" + inputDataType);
                                            Console.WriteLine("OUTPUT objXML Field Name: {0} Value set: {1}", propObjXMLItem.Name, xmlValue);
                                        }
                                    }

                                    if (inputDataType.ToUpper().Equals("DATETIME"))
                                    {
                                        if (direction.ToUpper().Equals("INPUT"))
                                        {
                                            propObjXMLItem.SetValue(objXML, Convert.ToDateTime(xmlValue), null);
                                            Console.WriteLine("INPUT objXML Field Name: {0} Value set: {1}", propObjXMLItem.Name, xmlValue);
                                        }
                                        else if (direction.ToUpper().Equals("OUTPUT"))
                                        {
                                            propObjXMLItem.SetValue(objXML, Convert.ToDateTime(xmlValue), null);
                                            outputExpVal.Add(propObjXMLItem.Name, xmlValue + "|" + inputDataType);
                                            Console.WriteLine("OUTPUT objXML Field Name: {0} Value set: {1}", propObjXMLItem.Name, xmlValue);
                                        }
                                    }

                                }
                            }

                        }
                        while (nodes.Current.MoveToNext());

                        // The caller's object is the receiver, so its own Equals decides. For
                        // Param1, an input the rule leaves out stays null on objXML and matches
                        // only a caller value that is null too. A class T without an override
                        // compares references, which a fresh objXML never meets.
                        if (paramObj.Equals(objXML))
                        {
                            Console.WriteLine("Matched...");

                            // Each output carries its own datatype, so the outputs are copied
                            // whatever the datatype of the rule's last child.
                            if (outputExpVal.Count > 0)
                            {
                                // Outputs are converted again from the stored text, using the
                                // datatype saved with each. For example, "a|b|STRING" splits into
                                // a|b and STRING, so a value may itself contain '|'.
                                foreach (KeyValuePair<string, string> kvp in outputExpVal)
                                {
                                    // itemArray[0] is the value and itemArray[1] the datatype, split
                                    // at the last '|'.
                                    string[] itemArray = new[] { kvp.Value.Substring(0, kvp.Value.LastIndexOf('|')), kvp.Value.Substring(kvp.Value.LastIndexOf('|') + 1) };

                                    // props comes from the caller's object's runtime type, so each
                                    // output is written to the property of that name there.
                                    foreach (PropertyInfo propObjItem in props)
                                    {
                                        if (propObjItem.Name.Equals(kvp.Key))
                                        {
                                            // BOOLEAN

                                            if (itemArray[1].ToUpper().Equals("BOOLEAN"))
                                            {
                                                propObjItem.SetValue(paramObj, Convert.ToBoolean(itemArray[0]), null);
                                            }

                                            // STRING

                                            if (itemArray[1].ToUpper().Equals("STRING"))
                                            {
                                                propObjItem.SetValue(paramObj, itemArray[0], null);
                                            }

                                            // DOUBLE

                                            if (itemArray[1].ToUpper().Equals("DOUBLE"))
                                            {
                                                propObjItem.SetValue(paramObj, Convert.ToDouble(itemArray[0]), null);
                                            }

                                            // DATETIME

                                            if (itemArray[1].ToUpper().Equals("DATETIME"))
                                            {
                                                propObjItem.SetValue(paramObj, Convert.ToDateTime(itemArray[0]), null);
                                            }

                                            // INT

                                            if (itemArray[1].ToUpper().Equals("INT"))
                                            {
                                                propObjItem.SetValue(paramObj, Convert.ToInt32(itemArray[0]), null);
                                            }
                                        }
                                    }
                                }
                            }

                            // Stops at the first match, so later rules are never tried and this
                            // one is not counted. With the third rule matching, the count printed
                            // is 2.
                            break;
                        }

                        else
                        {
                            Console.WriteLine("Not Matched...");
                            // Clear the collections
                            outputExpVal.Clear();
                            inputRulesXML.Clear();
                            objXML = new T();
                        }
                    }

                    // Counts each rule that did not end the search, rules without children
                    // included.
                    itemCount++;
                    
                }
               

                Console.WriteLine("Total records count is {0}", itemCount);

                return paramObj;

            }
            catch (Exception ex)
            {
                // Conversion, SetValue and duplicate-key failures all pass out to Run's caller
                // from here.
                throw ex;
            }

        }
    }

    /// <summary>
    /// Holds a field name, three criteria strings and an IsRequired flag; its Compare tests the
    /// four strings and leaves IsRequired out.
    /// </summary>
    [Serializable]
    public class Parameter : IComparer
    {
        private string _field;
        private string _criteria1;
        private string _criteria2;
        private string _criteria3;
        private bool _isRequired;       

        public string Field
        {
            get { return _field; }
            set { _field = value; }
        }

        public string Criteria1
        {
            get { return _criteria1; }
            set { _criteria1 = value; }
        }

        public string Criteria2
        {
            get { return _criteria2; }
            set { _criteria2 = value; }
        }

        public string Criteria3
        {
            get { return _criteria3; }
            set { _criteria3 = value; }
        }

        public bool IsRequired
        {
            get { return this._isRequired; }
            set { this._isRequired = value; }
        }

        #region IComparer Members

        /// <summary>
        /// Returns 1 when Field and the three criteria equal those of y, else 0, and x is not read.
        /// y must be a Parameter, and this instance's four strings must be non-null, since Equals
        /// is called on them.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (this.Field.Equals(((Parameter)y).Field) && this.Criteria1.Equals(((Parameter)y).Criteria1 ) && this.Criteria2.Equals(((Parameter)y).Criteria2) && this.Criteria3.Equals(((Parameter)y).Criteria3))
            {
                return 1;
            }

            else
                return 0;

        }

        #endregion
    }
}
