/*
 * Validates a record against an XML rule set, in which each /RuleSet/Rule element holds child
 * elements that name properties and carry value, datatype and direction attributes. Main fills a
 * Param1 record and hands it, with the rule-file path from app settings, to
 * ValidationEngine<Param1>.Run, then prints the returned IsRequired and Count. ValidateRule and
 * Validate do the same evaluation in this class. Each one copies a rule's children onto a fresh
 * result object by property name and compares that object with the caller's record. On the first
 * rule that matches, it writes that rule's output values back onto the record and stops. GetXml,
 * GetXmlData and DeserializeDetails read rule or parameter XML and print it, or deserialize it
 * into a Parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Reflection;
using BizRuleCreator;

namespace ExcelReading
{
    class Program
    {
        #region methods

        /// <summary>
        /// Any exception from configuration, file loading or rule evaluation is caught below and
        /// only its message is printed, so the program does not crash.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                Parameter param = new Parameter();
                Param1 objXML = new Param1();
                IssueParameter objIssue = new IssueParameter();

                // If the inputXmlPath key is absent, the indexer returns null and ToString throws,
                // which ends up in the catch block.
                string inputXmlPath = System.Configuration.ConfigurationSettings.AppSettings["inputXmlPath"].ToString();

                param.Field = "f1";
                param.Criteria1 = "c1";
                param.Criteria2 = "c2";
                param.Criteria3 = "c3";
                param.IsRequired = false;

                objIssue.ActivityIndex = "Activity Index 1";
                objIssue.SourceSystem = "RET1";
                objIssue.SourceRating = "MBI";
                objIssue.RCSAEntity = "RCSA1";
                objIssue.IsRequired = false;

                // These values are the inputs the rules compare against; IsRequired starts true
                // and may be overwritten by a matching rule's outputs.
                objXML.ActivityIndex = "Activity Index 1";
                objXML.SourceSystem = "RET1";
                objXML.SourceRating = "MBI";
                objXML.RCSAEntity = "RCSA1";
                objXML.IsRequired = true;
                objXML.CAPCount = "=6";

                // The engine returns the record after any matching rule's outputs have been
                // applied, and this call passes the same object it returns.
                Param1 objXMLReturn = ValidationEngine<Param1>.Run<Param1>(inputXmlPath, objXML);

                Console.WriteLine("Final output value is {0} and {1}", objXMLReturn.IsRequired.ToString(), objXMLReturn.Count.ToString());

                // Waits for Enter so the console window stays open to show the output.
                Console.ReadLine();
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Lists the properties of the type whose name is passed in, then prints every attribute
        /// triple of each rule's children in a fixed rule file; it only prints and changes nothing.
        /// </summary>
        static void GetXml(Object paramObj)
        {
            XPathDocument document = new XPathDocument("K:\\Visual Studio 2008\\Projects\\CSharpGeneral\\ExcelReading\\ExcelReading\\XMLFile1.xml");

            XPathNavigator pathNav = document.CreateNavigator();

            XPathNodeIterator nodes = pathNav.Select("/RuleSet/Rule");

            string value = string.Empty;
            string oper = string.Empty;
            string dataType = string.Empty;


            // The cast throws if paramObj is not a string; with throwOnError true, an unknown type
            // name throws instead of returning null.
            Type typeFromHandle = System.Type.GetType((string)paramObj, true);
            System.Reflection.PropertyInfo[] properties = typeFromHandle.GetProperties();
            foreach (var propertyInfo in properties)
            {
                Console.WriteLine(propertyInfo.Name);
            }

            while (nodes.MoveNext())
            {
                Console.WriteLine("Testing..." + nodes.Current.Name);

                // MoveToFirstChild moves the iterator's Current navigator itself, so the inner
                // loop walks sibling children and a rule without children is skipped.
                if (nodes.Current.MoveToFirstChild())
                {
                    do
                    {
                        value = nodes.Current.GetAttribute("value", string.Empty);
                        oper = nodes.Current.GetAttribute("operator", string.Empty);
                        dataType = nodes.Current.GetAttribute("datatype", string.Empty);

                        Console.WriteLine("Node Name: {0} Value: {1} Data Type: {2} operator: {3}", nodes.Current.Name, value, dataType, oper);
                    }
                    while (nodes.Current.MoveToNext());
                }
            }
        }
        /// <summary>
        /// Select returns a lazy iterator that sits before the first match; callers must call
        /// MoveNext before reading Current.
        /// </summary>
        static XPathNodeIterator GetXMLNodes(string fileName)
        {
            XPathDocument document = new XPathDocument(fileName);

            XPathNavigator pathNav = document.CreateNavigator();

            XPathNodeIterator nodes = pathNav.Select("/RuleSet/Rule");

            return nodes;
        }

        /// <summary>
        /// Evaluates the rules against obj. The record returned by ValidateRule is not passed back,
        /// so the caller sees only the changes ValidateRule makes to obj itself.
        /// </summary>
        static void Run<T>(string ruleFileName, T obj) where T : new()
        {
            ValidateRule<T>(GetXMLNodes(ruleFileName), obj);
        }
        /// <summary>
        /// Rules are tried in document order. A rule is read into a fresh T, its inputs are
        /// compared with paramObj, and only the first rule that matches writes its outputs into
        /// paramObj. If no rule matches, paramObj comes back unchanged.
        /// </summary>
        static T ValidateRule<T>(XPathNodeIterator nodes, Object paramObj) where T : new()
        {
            Dictionary<string, string> dicParameterObj = new Dictionary<string, string>();
            Dictionary<string, string> dicRuleObj = new Dictionary<string, string>();
            Dictionary<string, string> dicOutputObj = new Dictionary<string, string>(); 

            string value = string.Empty;
            string oper = string.Empty;
            string dataType = string.Empty;
            string direction = string.Empty;

            // For a reference type, default(T) is null, so a new T is made; for a value type, the
            // default value is used as is.
            T objXML = default(T);
            if (objXML == null)
            {
                objXML = new T();
            }
            

            // The record's properties are gathered once here and used both for the printed
            // snapshot and for writing outputs back after a match.
            Type typeFromHandle = paramObj.GetType();
            System.Reflection.PropertyInfo[] properties = typeFromHandle.GetProperties();

            PropertyInfo isRequiredProp = typeFromHandle.GetProperty("IsRequired");

            #region Load Parameter Object Properties in Dictionary

            
            foreach (var propertyInfo in properties)
            {
                Console.WriteLine(propertyInfo.GetValue(paramObj, null));

                // Values are converted with Convert.ToString, so a null property becomes an empty
                // string in this snapshot.
                dicParameterObj.Add(propertyInfo.Name, Convert.ToString(propertyInfo.GetValue(paramObj,null)));
            }

            foreach (KeyValuePair<string, string> _pairObj in dicParameterObj)
            {
                Console.WriteLine("Key: {0} Value: {1}", _pairObj.Key, _pairObj.Value);
            }

            #endregion
            // Each MoveNext moves to the next Rule element; the break after a match ends the whole
            // rule scan.
            while (nodes.MoveNext())
            {
                Console.WriteLine("Testing..." + nodes.Current.Name);

                if (nodes.Current.MoveToFirstChild())
                {
                    do
                    {
                        #region Start Looping through RuleSet XML and check respective conditions

                        // GetAttribute returns an empty string for a missing attribute, so a child
                        // without a datatype or direction matches no branch below and sets
                        // nothing.
                        value = nodes.Current.GetAttribute("value", string.Empty);
                        oper = nodes.Current.GetAttribute("operator", string.Empty);
                        dataType = nodes.Current.GetAttribute("datatype", string.Empty);
                        direction = nodes.Current.GetAttribute("direction", string.Empty);

                        Console.WriteLine("Node Name: {0} Value: {1} Data Type: {2} operator: {3} direction: {4}", nodes.Current.Name, value, dataType, oper, direction);

                        // Add throws if the same element name occurs twice within one rule; the
                        // dictionary is cleared between rules only when a rule does not match.
                        dicRuleObj.Add(nodes.Current.Name, value);
                        #endregion

                        Type parseType = objXML.GetType();
                        PropertyInfo[] resultSetProperties = parseType.GetProperties();

                        #region will be extended to different properties
                        foreach (var propertyInfo in resultSetProperties)
                        {
                            // Names are compared exactly and case-sensitively, so an element named
                            // isrequired does not set IsRequired.
                            if (propertyInfo.Name.Equals(nodes.Current.Name))
                            {
                                if (dataType.Equals("string"))
                                {
                                    if (direction.Equals("input"))
                                    {
                                        // The string is assigned as is, so the target property
                                        // must be of type string or SetValue throws.
                                        propertyInfo.SetValue(objXML, value, null);
                                        Console.WriteLine("INPUT objXML Field Name: {0} Value set: {1}", propertyInfo.Name, value);
                                    }
                                    else if (direction.Equals("output"))
                                    {
                                        propertyInfo.SetValue(objXML, value, null);

                                        // Output values are held as the raw attribute text until
                                        // the match test, for example "true" for a boolean output.
                                        dicOutputObj.Add(propertyInfo.Name, value);

                                        Console.WriteLine("OUTPUT objXML Field Name: {0} Value set: {1}", propertyInfo.Name, value);
                                    }
                                }
                                if (dataType.Equals("boolean"))
                                {
                                    if (direction.Equals("input"))
                                    {
                                        // Convert.ToBoolean accepts "true" or "false" in any
                                        // letter case, so "True" gives true; any other text throws
                                        // FormatException.
                                        propertyInfo.SetValue(objXML, Convert.ToBoolean(value), null);

                                        Console.WriteLine("INPUT objXML Field Name: {0} Value set: {1}", propertyInfo.Name, value);
                                    }
                                    else if (direction.Equals("output"))
                                    {
                                        propertyInfo.SetValue(objXML, Convert.ToBoolean(value), null);

                                        dicOutputObj.Add(propertyInfo.Name, value);

                                        Console.WriteLine("OUTPUT objXML Field Name: {0} Value set: {1}", propertyInfo.Name, value);
                                    }
                                }
                            }
                      
                        }
                        #endregion
                    }
                    while (nodes.Current.MoveToNext());

                    #region Check whether the value in the XML and Parameter Object are same
                    // The cast to IssueParameter means paramObj must be an IssueParameter (or
                    // derive from it), or an InvalidCastException is thrown here.
                    if (Convert.ToBoolean(((IssueParameter)paramObj).Compare((IssueParameter)paramObj, objXML)))
                    {
                        Console.WriteLine("Matched...");

                        // Each pending output is converted to the type of its own property, the
                        // one its datatype was set with on objXML above.
                        foreach (KeyValuePair<string, string> pairOutput in dicOutputObj)
                        {
                            foreach (var propertyInfo in properties)
                            {
                                if (propertyInfo.Name.Equals(pairOutput.Key))
                                {
                                    // ChangeType turns the stored text into the record's property
                                    // type; for example, "true" for a bool property gives true.
                                    propertyInfo.SetValue(paramObj, Convert.ChangeType(pairOutput.Value, propertyInfo.PropertyType), null);
                                }
                            }
                        }

                        // Stops at the first matching rule, so later rules cannot override its
                        // outputs.
                        break;
                        
                    }
                    else
                    {
                        Console.WriteLine("Not Matched...");

                        // Pending outputs from a rule that did not match are dropped, so they are
                        // never copied onto the record, and objXML is made afresh, so a later rule
                        // that leaves a property out is not compared against an earlier rule's value.
                        dicOutputObj.Clear();

                        dicRuleObj.Clear();
                        objXML = new T();
                    }
                    #endregion
                }
            }

            // The cast requires paramObj to be of type T; the returned object is the same record
            // that was passed in.
            return (T)paramObj;
        }
        /// <summary>
        /// Parameter-specific form of ValidateRule: each rule is read into a new Parameter,
        /// compared with paramObj, and the first match's outputs are written to paramObj.
        /// </summary>
        static Parameter Validate(XPathNodeIterator nodes, Object paramObj)
        {
            Dictionary<string, string> dicParameterObj = new Dictionary<string, string>();
            Dictionary<string, string> dicRuleObj = new Dictionary<string, string>();

            string value = string.Empty;
            string oper = string.Empty;
            string dataType = string.Empty;
            string direction = string.Empty;


            // A new Parameter per rule serves as the rule's picture for Compare; it is replaced
            // after every rule that does not match.
            Parameter objXML = new Parameter();
            // Outputs of the rule being read, copied onto paramObj only when the rule matches.
            Dictionary<string, object> dicOutputObj = new Dictionary<string, object>();

            Type typeFromHandle = paramObj.GetType();
            System.Reflection.PropertyInfo[] properties = typeFromHandle.GetProperties();

            PropertyInfo isRequiredProp = typeFromHandle.GetProperty("IsRequired");

            #region Load Parameter Object Properties in Dictionary


            foreach (var propertyInfo in properties)
            {
                Console.WriteLine(propertyInfo.GetValue(paramObj, null));

                dicParameterObj.Add(propertyInfo.Name, Convert.ToString(propertyInfo.GetValue(paramObj, null)));
            }

            foreach (KeyValuePair<string, string> _pairObj in dicParameterObj)
            {
                Console.WriteLine("Key: {0} Value: {1}", _pairObj.Key, _pairObj.Value);
            }

            #endregion
            while (nodes.MoveNext())
            {
                Console.WriteLine("Testing..." + nodes.Current.Name);

                if (nodes.Current.MoveToFirstChild())
                {
                    do
                    {
                        #region Start Looping through RuleSet XML and check respective conditions

                        value = nodes.Current.GetAttribute("value", string.Empty);
                        oper = nodes.Current.GetAttribute("operator", string.Empty);
                        dataType = nodes.Current.GetAttribute("datatype", string.Empty);
                        direction = nodes.Current.GetAttribute("direction", string.Empty);

                        Console.WriteLine("Node Name: {0} Value: {1} Data Type: {2} operator: {3} direction: {4}", nodes.Current.Name, value, dataType, oper, direction);

                        // Add throws on a repeated element name within one rule, as in
                        // ValidateRule.
                        dicRuleObj.Add(nodes.Current.Name, value);
                        #endregion

                        Type parseType = objXML.GetType();
                        PropertyInfo[] resultSetProperties = parseType.GetProperties();

                        #region will be extended to different properties
                        foreach (var propertyInfo in resultSetProperties)
                        {
                            if (propertyInfo.Name.Equals(nodes.Current.Name))
                            {
                                if (dataType.Equals("string"))
                                {
                                    if (direction.Equals("input"))
                                    {
                                        propertyInfo.SetValue(objXML, value, null);
                                        Console.WriteLine("INPUT objXML Field Name: {0} Value set: {1}", propertyInfo.Name, value);
                                    }
                                    else if (direction.Equals("output"))
                                    {
                                        propertyInfo.SetValue(objXML, value, null);

                                        // Kept for the caller's object until the rule's inputs
                                        // are compared.
                                        dicOutputObj.Add(propertyInfo.Name, value);
                                        Console.WriteLine("OUTPUT objXML Field Name: {0} Value set: {1}", propertyInfo.Name, value);
                                    }
                                }
                                if (dataType.Equals("boolean"))
                                {
                                    if (direction.Equals("input"))
                                    {
                                        propertyInfo.SetValue(objXML, Convert.ToBoolean(value), null);

                                        Console.WriteLine("INPUT objXML Field Name: {0} Value set: {1}", propertyInfo.Name, value);
                                    }
                                    else if (direction.Equals("output"))
                                    {
                                        propertyInfo.SetValue(objXML, Convert.ToBoolean(value), null);

                                        // Boolean outputs are stored already converted, so the
                                        // write-back below needs no type conversion.
                                        dicOutputObj.Add(propertyInfo.Name, Convert.ToBoolean(value));

                                        Console.WriteLine("OUTPUT objXML Field Name: {0} Value set: {1}", propertyInfo.Name, value);
                                    }
                                }
                            }

                        }
                        #endregion
                    }
                    while (nodes.Current.MoveToNext());

                    #region Check whether the value in the XML and Parameter Object are same
                    // As in ValidateRule, outputs reach paramObj only from the rule that matches.
                    if (Convert.ToBoolean(((Parameter)paramObj).Compare((Parameter)paramObj, objXML)))
                    {
                        Console.WriteLine("Matched...");

                        foreach (KeyValuePair<string, object> pairOutput in dicOutputObj)
                        {
                            foreach (var property in properties)
                            {
                                if (property.Name.Equals(pairOutput.Key))
                                {
                                    // Values are set as stored, a string or a bool, so the
                                    // record's property must accept that type or SetValue throws.
                                    property.SetValue(paramObj, pairOutput.Value, null);
                                }
                            }
                        }

                        // First match wins; the remaining rules are not read.
                        break;

                    }
                    else
                    {
                        Console.WriteLine("Not Matched...");

                        dicRuleObj.Clear();
                        dicOutputObj.Clear();
                        objXML = new Parameter();
                    }
                    #endregion
                }
            }

            // Returns the same object that was passed in, changed only if some rule matched.
            return (Parameter)paramObj;
        }
        /// <summary>
        /// Prints the value attribute of every /Parameter/Rule element in the given file; a missing
        /// attribute prints as empty.
        /// </summary>
        static void GetXmlData(string fileName)
        {
            string pathExpression = string.Empty;
            string value = string.Empty;
            string oper = string.Empty;
            string dataType = string.Empty;

            pathExpression = "/Parameter/Rule";


            XPathDocument document = new XPathDocument(fileName);

            XPathNavigator pathNav = document.CreateNavigator();

            // The pattern has no format items, so Format returns it unchanged; compiling it yields
            // an expression that Select can use.
            XPathExpression exp = pathNav.Compile(string.Format(System.Globalization.CultureInfo.InvariantCulture, pathExpression));

            XPathNodeIterator nodes = pathNav.Select(exp);

            while (nodes.MoveNext())
            {
                value = nodes.Current.GetAttribute("value", string.Empty);

                Console.WriteLine("Value is : {0}", value);
            }
        }

        private static Parameter DeserializeDetails(string fileName)
        {
            FileStream fileStream = null;
            FileInfo fileInformation = new FileInfo(fileName);

            // The file is only read. FileShare.Delete lets other processes delete the file while
            // it is open, but they cannot read or write it.
            fileStream = fileInformation.Open(FileMode.Open, FileAccess.Read, FileShare.Delete);

            // The buffer is sized to the file's full length at open time and filled with a single
            // Read call.
            Byte[] fileBuffer = new Byte[fileStream.Length];

            fileStream.Read(fileBuffer, 0, fileBuffer.Length);
            fileStream.Close();

            // Decodes as UTF-8 unless a byte-order mark names another encoding, and drops the
            // mark; Trim removes whitespace before the root.
            string input = new StreamReader(new MemoryStream(fileBuffer), System.Text.Encoding.UTF8).ReadToEnd().Trim();

            XmlDocument doc = new XmlDocument();
            // A null resolver stops the document from fetching external DTDs or entities while
            // loading.
            doc.XmlResolver = null;

            doc.LoadXml(input);
            // The parsed document is written back out as text and read again, so the serializer
            // sees the normalized markup, without the byte-order mark or leading whitespace.
            XmlTextReader reader = new XmlTextReader(new StringReader(doc.OuterXml));
            reader.XmlResolver = null;
            XmlSerializer xs = new XmlSerializer(typeof(Parameter));
            // XmlSerializer maps the root element and its children onto Parameter; markup that
            // does not fit the type throws InvalidOperationException.
            Object result = xs.Deserialize(reader);

            return (Parameter)result;
        }


        #endregion
    }
}
