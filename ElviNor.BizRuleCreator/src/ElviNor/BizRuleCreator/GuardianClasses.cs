using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using EnvDTE;
using System.Windows.Forms;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Reflection;
using Microsoft.VisualStudio.Shell.Interop;
using System.Data;

namespace ElviNor.BizRuleCreator
{
    
    /* ********************************************************************************
     * This class allows for BelneBex Selection Events
     * 
     * ********************************************************************************/
    public class BelneBexEventArgs : EventArgs
    {
        private string _BelneBexFileName;
        public string BelneBexFileName
        {
            get { return _BelneBexFileName; }
            set { _BelneBexFileName = value; }
        }

        /// <summary>
        /// Stores the given name as it is; null or empty names are not checked.
        /// </summary>
        public BelneBexEventArgs(string sFileName)
        {
            this.BelneBexFileName = sFileName;
        }
    }

    /* ********************************************************************************
     * This class is derived from ValidationAttribute class. 
     * This class allows for Validations to be added and Validate Inputs accordingly
     * 
     * ********************************************************************************/
    [AttributeUsage(AttributeTargets.Property)]
    public class DirectionAttribute : ValidationAttribute
    {
        /* ********************************************************************************
         * This constructor populates the Message field with the value passed.
         * ********************************************************************************/
        public DirectionAttribute(string message)
        {
            // Message is inherited from ValidationAttribute; this overload leaves Output at its
            // default of false.
            this.Message = message;
        }

        public DirectionAttribute() : base(){ }

        /// <summary>
        /// Sets Output, the flag that generated properties pass as the named argument Output of the
        /// Direction attribute.
        /// </summary>
        public DirectionAttribute(bool message) : base() { this._output = message; }

        public bool Output
        {
            get
            {
                return _output;
            }

            set
            {
                _output = value;
            }
        }

        private bool _output = false;
        
        /* ********************************************************************************
         * Verifies here, that BizRule Direction attribute is set to true.
         * Readonly(False), Writeonly(True) or Read/Write(either).
         * 
         * ********************************************************************************/
        public override bool IsOutput(object item)
        {
            // Convert.ToBoolean gives false for null and true for any nonzero number, and reads
            // the strings "true" and "false" in any letter case; any other string makes it throw
            // FormatException.
            return Convert.ToBoolean(item);
        }

    }

    /* ********************************************************************************
     * This class generates the RulXrecords extracting the XPathnodes, creating the 
     * Datatable and populating the data onto the DataGridView.
     * 
     * ********************************************************************************/
    public class XMLRecordGenerator
    {
        public XMLRecordGenerator() { }

        /* ********************************************************************************
         * Loads the BelneBex file without resolving external entities.
         * ********************************************************************************/
        private static XPathDocument LoadBelneBexDocument(string fileName)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTD declarations are skipped, and with no resolver the reader fetches no external
            // files or entities.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                // XPathDocument reads the whole input in its constructor, so the reader can be
                // closed when the method returns.
                return new XPathDocument(reader);
            }
        }

        /* ********************************************************************************
         * Builds an XPath string literal for the given value.
         * ********************************************************************************/
        private static string ToXPathLiteral(string value)
        {
            // Picks quotes that the value does not contain, because XPath 1.0 has no escape inside
            // a literal: null gives '', O'Brien gives "O'Brien", and a'b"c is split around each
            // apostrophe into concat('a',"'",'b"c').
            if (value == null) value = string.Empty;
            if (!value.Contains("'")) return "'" + value + "'";
            if (!value.Contains("\"")) return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /* ********************************************************************************
         * This method gathers all BelneBex RuleSet and Rule Nodes onto an object.
         * ********************************************************************************/
        public XPathNodeIterator GetXMLNodes(string fileName)
        {
            XPathDocument ruleXdoc = LoadBelneBexDocument(fileName);
            XPathNavigator navigator = ruleXdoc.CreateNavigator();
            // The path is relative to the document root, so the root element must be Types; rules
            // under every RuleSetClass and RuleSet are returned in document order. GenerateData
            // walks the iterator once.
            XPathNodeIterator nodes = navigator.Select("Types/RuleSetClass/RuleSet/Rule");

            return nodes;
        }

        /* ********************************************************************************
         * This method takes all the nodes, combines the Attribute fields and constructs a 
         * DataTable with Two columns RuleID and All XMLattributes seen in each rule.
         * 
         * ********************************************************************************/
        public DataTable GenerateData(XPathNodeIterator nodes)
        {   //Requires the XPath of the RuleSetClass if there are multiple ruleset classes

            try
            {
                // Columns are created while the first rule with children is read, and for any key
                // that a later rule brings.
                bool preProcess = true;

                DataTable dt = new DataTable();
                string colValue = string.Empty;
                string ruleID = string.Empty;
                string keyattr = string.Empty;
                string valueattr = string.Empty;
                string dataype = string.Empty;
                string directionattr = string.Empty;
                string allownull = string.Empty;

                // RuleID is always column 0, which the type row relies on when it writes into
                // dr[0].
                dt.Columns.Add(new DataColumn("RuleID"));
                dt.Columns["RuleID"].ReadOnly = true;
                // dr becomes the type row. For each key it ends up holding the description from
                // the last rule that has that key; for example datatype int, direction Input and
                // allownull true give "int (Input):null".
                DataRow dr = dt.NewRow();

                foreach (XPathNavigator node in nodes)
                {
                    DataRow dnr = dt.NewRow();

                    // A rule without an ID attribute gets the empty string as its RuleID.
                    ruleID = node.GetAttribute("ID", string.Empty);
                    dnr["RuleID"] = ruleID;

                    // A rule with no children adds a row that holds only its RuleID, and it leaves
                    // preProcess set.
                    if (node.MoveToFirstChild())
                    {
                        do
                        {
                            keyattr = node.GetAttribute("key", string.Empty);
                            valueattr = node.GetAttribute("value", string.Empty);
                            dataype = node.GetAttribute("datatype", string.Empty);
                            directionattr = node.GetAttribute("direction", string.Empty);
                            allownull = node.GetAttribute("allownull", string.Empty);

                            // allownull must read true or false in any letter case. A missing
                            // attribute gives the empty string, which makes Convert.ToBoolean
                            // throw and stops the whole load.
                            if(Convert.ToBoolean(allownull))
                            {
                                colValue = ":null";
                            }
                            else
                            {
                                colValue = string.Empty;
                            }

                            if (preProcess || !dt.Columns.Contains(keyattr))
                            {
                                dt.Columns.Add(new DataColumn(keyattr));
                            }

                            // A key that a rule lacks leaves that rule's cell DBNull. The value
                            // and the type description go into the same column, so they stay
                            // aligned by key.
                            dnr[keyattr] = valueattr;
                            //Populating the Direction Values in the cells
                            dr[keyattr] = dataype + " (" + directionattr + ")" + colValue;
                            
                        } while (node.MoveToNext());

                        preProcess = false;
                    }

                    dt.Rows.Add(dnr);
                }

                // Column 0 is RuleID, so the type row shows "string {None}" there; inserting it at
                // position 0 puts it above every rule row.
                dr[0] = "string {None}";
                dt.Rows.InsertAt(dr, 0);

                return dt;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /* ********************************************************************************
         * This method verifies that the new RuleIDs are unique and appends the new
         * Rules onto the RuleXdocument file. 
         * 
         * ********************************************************************************/
        public void GenerateNewBelneBexData(string belneBexFile, Dictionary<string, Dictionary<string, string>> objNewBelneBexList)
        {
            try
            {
                // Each outer key is a new rule ID. Each inner entry maps a data key to
                // "value|datatype|direction" text that is split further down.
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(belneBexFile); //Need to Load RulXdoc as xml to use Xpath

                XPathNavigator ruleXDoc = doc.CreateNavigator();
                foreach (KeyValuePair<string, Dictionary<string, string>> dicNodes in objNewBelneBexList)
                {
                    // Every new ID is checked before anything is added, so a clash found late in
                    // the dictionary still stops the whole batch.
                    XPathNavigator uniqueRuleID = ruleXDoc.SelectSingleNode("Types/RuleSetClass/RuleSet/Rule[@ID=" + ToXPathLiteral(dicNodes.Key) + "]");
                    if (uniqueRuleID != null)
                    {
                        // After this message the method returns before editing the document, so no
                        // new rule is written and the file is not saved.
                        MessageBox.Show("RuleID must be Unique, Cannot be Duplicate", "Error Save", 
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                string datatype = string.Empty;
                string directionattr = string.Empty;
                string newValue = string.Empty;
                // New rules are added under the first RuleSet in document order, even when the
                // file has several.
                XPathNavigator node = ruleXDoc.SelectSingleNode("Types/RuleSetClass/RuleSet");
                // The navigator was made from an XmlDocument, so IHasXmlNode gives the XmlNode
                // behind it, which can take new children.
                XmlNode parentNode = ((IHasXmlNode)node).GetNode();

                foreach (KeyValuePair<string, Dictionary<string, string>> dicOnodes in objNewBelneBexList)
                {
                    XmlElement ruleNodeElement = doc.CreateElement("Rule");
                    parentNode.AppendChild(ruleNodeElement);
                    ruleNodeElement.SetAttribute("ID", dicOnodes.Key);

                    // This is the same inner dictionary as dicOnodes.Value.
                    Dictionary<string, string> nodefields = objNewBelneBexList[dicOnodes.Key];
                    
                    foreach (KeyValuePair<string, string> dicInodes in nodefields)
                    {
                        // Each entry must split into at least three parts, or the index reads
                        // throw. For example "5|int|Input)" gives value 5, datatype int, direction
                        // Input and allownull false.
                        IList<string> dataValues = dicInodes.Value.Split('|');
                        newValue = dataValues[0];
                        datatype = dataValues[1];
                        directionattr = dataValues[2];

                        XmlElement childDataNodeElement = doc.CreateElement("data");

                        childDataNodeElement.SetAttribute("key", dicInodes.Key);
                        // Every new data element gets the EQUALS operator, whatever its type.
                        childDataNodeElement.SetAttribute("operator", "EQUALS");
                        childDataNodeElement.SetAttribute("datatype", datatype);
                        childDataNodeElement.SetAttribute("value", newValue);
                        // The direction is cut from the type row's "<type> (<direction>)", which
                        // ends in ":null" when the field allows null, so it reads
                        // "<direction>):nul" then. Derived is taken from the same key in the
                        // file's existing rules.
                        XPathNavigator sameKey = ruleXDoc.SelectSingleNode("Types/RuleSetClass/RuleSet/Rule/data[@key=" + ToXPathLiteral(dicInodes.Key) + "]");
                        childDataNodeElement.SetAttribute("direction", directionattr.Split(')')[0]);
                        // derived is copied from the first data element in the file with the same
                        // key; when none exists it is "false". When that element has no derived
                        // attribute, GetAttribute returns the empty string, and that is written
                        // instead.
                        childDataNodeElement.SetAttribute("derived", sameKey == null ? "false" : sameKey.GetAttribute("derived", string.Empty));
                        childDataNodeElement.SetAttribute("allownull", directionattr.EndsWith(":nul") ? "true" : "false");
                        ruleNodeElement.AppendChild(childDataNodeElement);
                    }                                        
                }

                // Save overwrites the file that was loaded.
                doc.Save(belneBexFile);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        
        /* ********************************************************************************
         * This method is invoked when the DataGridView is updated and the row values updated
         * need to be reflected back onto the BelneBex Structured base.
         * 
         * ********************************************************************************/
        public bool UpdateBelneBexData(string belneBexFile, string ruleID, string keyField , string newValue)
        {
            try
            {
                bool gridOK = false;

                string key = string.Empty;
                string curRuleNo = string.Empty;
                // ruleID must parse as an Int32, or FormatException ends the call before the file
                // is read.
                int ruleNumber = Convert.ToInt32(ruleID);

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(belneBexFile);
                // The loaded document is edited through its own navigator, which can set values.
                XPathNavigator navigator = doc.CreateNavigator();
                XPathNodeIterator nodes = navigator.Select("Types/RuleSetClass/RuleSet/Rule");

                XmlAttributeCollection attributes = null; 
                attributes = doc.SelectSingleNode("/Types/RuleSetClass/RuleSet/Rule/data").Attributes; //Doc,RuleSetClass,RuleSet,Rule,Data,Attribute

                // Each Rule whose ID matches is visited. The match is an exact string comparison,
                // so "01" does not match a rule with ID "1".
                foreach (XPathNavigator node in nodes)
                {
                    curRuleNo = node.GetAttribute("ID", string.Empty);
                    if(String.Equals(curRuleNo, ruleID))
                    {
                        if (node.MoveToFirstChild())
                        {
                            do
                            {
                                key = node.GetAttribute("key", string.Empty);
                                if (String.Equals(key, keyField))
                                {
                                    //Point to the Underlying Attribute and Change Value
                                    node.MoveToAttribute("value", string.Empty);
                                    // SetValue writes into the value attribute. The navigator then
                                    // stays on that attribute, where MoveToNext returns false, so
                                    // the loop over this rule's data ends after the first matching
                                    // key.
                                    node.SetValue(newValue);
                                    gridOK = true;
                                }

                            } while (node.MoveToNext());
                        }
                    }
                }

                // The result tells whether a value was changed; the file is saved either way.
                doc.Save(belneBexFile);
                return gridOK;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Changes the value only where the rule ID, the key and the current value all match, so a
        /// grid edit made against a value that is out of date changes nothing.
        /// </summary>
        public bool UpdateBelneBexData(string belneBexFile, string ruleID, string keyField, string oldValue, string newValue)
        {
            try
            {
                /*********************************************************************************
                 * This updates the OutPut Document. In this case check
                 * if current Key Field Name and Value match the place from where value
                 * needs to be updated.
                 * 
                 *************************************************************************************/
                bool gridOK = true;
                
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(belneBexFile);
                XPathNavigator navigator = doc.CreateNavigator();

                //Navigate to a specific XPath Element and update that element alone 
                //avoid any recursion.
                XPathNavigator node = navigator.SelectSingleNode("/Types/RuleSetClass/RuleSet/Rule[@ID=" + ToXPathLiteral(ruleID) + "]/data[@key=" + ToXPathLiteral(keyField) + " and @value=" + ToXPathLiteral(oldValue) + "]");
                // When no element matches, node is null and this line throws, so the exception is
                // rethrown and the file is not saved.
                XmlNode currNode = ((IHasXmlNode)node).GetNode();
                XmlAttribute attribute = currNode.Attributes["value"];
                attribute.Value = newValue;

                doc.Save(belneBexFile);
                
                // The result is always true; failure shows up only as an exception.
                return gridOK;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /* ********************************************************************************
         * This method is for easy deployment of batch updates, by referencing
         * the list of attribute objects passed.
         * This would allow for batch updates instead of single updates.
         * 
         * ********************************************************************************/
        public bool UpdateBelneBexData(string belneBexFile, List<BelneBexAttributeObject> objRuleXAttributeList)
        {
            try
            {
                bool gridOK = true;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(belneBexFile);

                foreach (BelneBexAttributeObject objBelneBexList in objRuleXAttributeList)
                {
                    //Navigate to a specific XPath Element and update that element alone 
                    //avoid any recursion.
                    XPathNavigator navigator = doc.CreateNavigator();
                    // Items are applied in list order to the document as it has been edited so
                    // far. For rule 1 and key A, the edits x→y and then y→z leave z.
                    XPathNavigator node = navigator.SelectSingleNode("/Types/RuleSetClass/RuleSet/Rule[@ID=" + ToXPathLiteral(objBelneBexList.RuleID) + "]/data[@key=" + ToXPathLiteral(objBelneBexList.KeyField) 
                                            + " and @value=" + ToXPathLiteral(objBelneBexList.KeyFieldOldValue) + "]");

                    // An item with no matching element is skipped without notice.
                    if (node != null)
                    {
                        XmlNode currNode = ((IHasXmlNode)node).GetNode();
                        XmlAttribute attribute = currNode.Attributes["value"];
                        attribute.Value = objBelneBexList.KeyFieldNewValue;
                    }
                }


                // The file is saved once, after all items.
                doc.Save(belneBexFile);

                return gridOK;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /* ********************************************************************************
         * This method removes all BelneBex nodes matching the selected rows. 
         * ********************************************************************************/
        public bool RemoveBelneBexData(string belneBexFile, List<string> ruleIDList)
        {
            try
            {
                bool ruleRemoved = true;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(belneBexFile);

                XPathNavigator rule, ruleset;
                XmlNode rulenode, parentnode;

                foreach(string currRuleID in ruleIDList)
                {
                    // Every ID refers to the numbering from before this call, because the IDs are
                    // renumbered only after all removals. An ID that is not found gives null, and
                    // the next line then throws, so nothing is saved.
                    rule = doc.CreateNavigator().SelectSingleNode("/Types/RuleSetClass/RuleSet/Rule[@ID=" + ToXPathLiteral(currRuleID) + "]");
                    // The rule is removed from its own rule set, whichever that is.
                    ruleset = rule.SelectSingleNode("..");

                    // Both navigators come from the XmlDocument, so their XmlNodes can be taken
                    // and removed through the DOM.
                    rulenode = ((IHasXmlNode)rule).GetNode();
                    parentnode = ((IHasXmlNode)ruleset).GetNode();

                    //The removed node is also returned from the method.
                    parentnode.RemoveChild(rulenode);
                }

                // The remaining rules are numbered 1..n in their order, as the panel's grid is.
                int ruleNumber = 0;
                foreach (XmlElement remaining in doc.SelectNodes("/Types/RuleSetClass/RuleSet/Rule"))
                {
                    // Numbering runs across all rule sets in document order. For example, removing
                    // rule 2 of rules 1 to 4 renames 3 and 4 to 2 and 3.
                    remaining.SetAttribute("ID", Convert.ToString(++ruleNumber));
                }

                doc.Save(belneBexFile);

                // The result is always true.
                return ruleRemoved;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    /*******************************************************************
     * This class is used for Rule Class Generation. This class application
     * is geared towards Visual Studio Intellisense Integration
     * 
     * *******************************************************************/
    public class ClassGenerator : BaseCodeGenerator
    {
        
        /// <summary>
        /// targetUnit holds one namespace that contains only targetClass. Each Add method adds
        /// members to targetClass, and GenerateCSharpCode writes the unit.
        /// </summary>
        private CodeCompileUnit targetUnit;
        private CodeTypeDeclaration targetClass;
        private CodeDomProvider codeDomProvider = null;

        /// <summary>
        /// projectType is a project file extension such as ".csproj". Other values give the class
        /// no ValidationAttributes base, though IComparer is still added.
        /// </summary>
        public ClassGenerator(string strNameSpace, string className, string projectType)
        {
            targetUnit = new CodeCompileUnit();
            CodeNamespace nmspace = new CodeNamespace(strNameSpace);
            nmspace.Imports.Add(new CodeNamespaceImport("System"));
            nmspace.Imports.Add(new CodeNamespaceImport("System.Collections"));
            nmspace.Imports.Add(new CodeNamespaceImport("System.Collections.Generic"));
            nmspace.Imports.Add(new CodeNamespaceImport("ExcelReading"));

            targetClass = new CodeTypeDeclaration(className);
            targetClass.IsClass = true;
            targetClass.TypeAttributes = TypeAttributes.Public;


            if (projectType.Equals(".csproj"))
            {
                // The generic base is written in the syntax of each language: angle brackets for
                // C# and JScript projects, and "(Of ...)" for Visual Basic.
                targetClass.BaseTypes.Add(new CodeTypeReference("ValidationAttributes<" + className + ">"));
            }
            else if (projectType.Equals(".vbproj"))
            {
                targetClass.BaseTypes.Add(new CodeTypeReference("ValidationAttributes(Of " + className + ")"));
            }
            else if (projectType.Equals(".jsproj"))
            {
                targetClass.BaseTypes.Add(new CodeTypeReference("ValidationAttributes<" + className + ">"));
            }

            targetClass.BaseTypes.Add(new CodeTypeReference("IComparer"));
            nmspace.Types.Add(targetClass);
            targetUnit.Namespaces.Add(nmspace);
        }
        
        /// <summary>
        /// The field is private and typed by the runtime Type. AddProperties refers to it only by
        /// name, so the same fieldName must be passed to both.
        /// </summary>
        public void AddFields(string fieldName, Type dataType)
        {
            CodeMemberField field = new CodeMemberField();
            field.Attributes = MemberAttributes.Private;
            field.Name = fieldName;
            field.Type = new CodeTypeReference(dataType);
            targetClass.Members.Add(field);
        }

        public void AddProperties(string propertyName, string fieldName, Type dataType, bool direction)
        {
            CodeMemberProperty property = new CodeMemberProperty();
            property.Attributes = MemberAttributes.Public | MemberAttributes.Final;
            property.Name = propertyName;
            property.HasGet = true;
            property.HasSet = true;
            property.Type = new CodeTypeReference(dataType);
            // The getter returns this.fieldName and the setter assigns value to it. CodeDOM does
            // not check that such a field exists.
            property.GetStatements.Add(new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), fieldName)));
            property.SetStatements.Add(new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), fieldName), new CodePropertySetValueReferenceExpression()));

            // Both branches differ only in the literal, so the Output named argument always equals
            // direction.
            if(direction == false)
            {
                property.CustomAttributes.Add(new CodeAttributeDeclaration("Direction", new CodeAttributeArgument("Output", new CodePrimitiveExpression(false))));
            }
            else
            {
                property.CustomAttributes.Add(new CodeAttributeDeclaration("Direction", new CodeAttributeArgument("Output", new CodePrimitiveExpression(true))));
            }
            
            targetClass.Members.Add(property);
        }

        /// <summary>
        /// Each propNameList entry is "Name|direction" and must contain a '|'. Entries whose
        /// direction is not OUTPUT, in any letter case, become equality terms, and the generated
        /// Compare returns 1 when all of them are equal and 0 otherwise.
        /// </summary>
        public void AddMethod(List<string> propNameList, string className, string projType)
        {
            CodeMemberMethod method = new CodeMemberMethod();
            method.Attributes = MemberAttributes.Public | MemberAttributes.Final;
            method.Name = "Compare";
            method.ReturnType = new CodeTypeReference(typeof(int));
            // Visual Basic names the interface member a method implements; C# needs no such clause.
            method.ImplementationTypes.Add(new CodeTypeReference("IComparer"));

            CodeParameterDeclarationExpression x = new CodeParameterDeclarationExpression(typeof(object), "x");
            CodeParameterDeclarationExpression y = new CodeParameterDeclarationExpression(typeof(object), "y");

            method.Parameters.Add(x);
            method.Parameters.Add(y);

            StringBuilder ifCondtion = new StringBuilder();

            foreach (string list in propNameList)
            {
                IList<string> items = list.Split('|');
                if (!items[1].ToUpper().Equals("OUTPUT"))
                {
                    ifCondtion.Append("(");
                    ifCondtion.Append(items[0]);
                    ifCondtion.Append(".Equals(((");
                    ifCondtion.Append(className);
                    ifCondtion.Append(")y).");
                    ifCondtion.Append(items[0]);
                    ifCondtion.Append("))");
                    ifCondtion.Append(" && ");
                }
            }

            // This cuts the trailing " && ", which is four characters. At least one entry must be
            // other than OUTPUT, or the builder is empty and Remove throws.
            ifCondtion = ifCondtion.Remove(ifCondtion.Length - 4, 4);
            CodeConditionStatement cond = null;

            if (projType.Equals(".csproj"))
            {
                // The condition is written in C# syntax, with && and casts. For example, for
                // properties A and B of class R it becomes (A.Equals(((R)y).A)) && (B.Equals(((R)y).B)).
                CodeSnippetExpression truecond = new CodeSnippetExpression(ifCondtion.ToString());
                CodeStatement[] blockWhenTrue = new CodeStatement[] { new CodeSnippetStatement("return 1;") };
                CodeStatement[] blockWhenFalse = new CodeStatement[] { new CodeSnippetStatement("return 0;") };
                cond = new CodeConditionStatement(truecond, blockWhenTrue, blockWhenFalse);
            }
            else if (projType.Equals(".vbproj"))
            {
                // VB.NET takes AndAlso and CType in place of && and the cast.
                CodeSnippetExpression truecond = new CodeSnippetExpression(ifCondtion.ToString().Replace(" && ", " AndAlso ").Replace("((" + className + ")y)", "CType(y, " + className + ")"));
                CodeStatement[] blockWhenTrue = new CodeStatement[] { new CodeSnippetStatement("return 1") };
                CodeStatement[] blockWhenFalse = new CodeStatement[] { new CodeSnippetStatement("return 0") };
                cond = new CodeConditionStatement(truecond, blockWhenTrue, blockWhenFalse);
            }
            else if (projType.Equals(".jsproj"))
            {
                CodeSnippetExpression truecond = new CodeSnippetExpression(ifCondtion.ToString());
                CodeStatement[] blockWhenTrue = new CodeStatement[] { new CodeSnippetStatement("return 1;") };
                CodeStatement[] blockWhenFalse = new CodeStatement[] { new CodeSnippetStatement("return 0;") };
                cond = new CodeConditionStatement(truecond, blockWhenTrue, blockWhenFalse);
            }
            method.Statements.Add(cond);
            targetClass.Members.Add(method);
        }

        public void AddConstructor()
        {
            CodeConstructor constructor = new CodeConstructor();
            constructor.Attributes =
                            MemberAttributes.Public | MemberAttributes.Final;
        }

        /// <summary>
        /// Adds a static entry point that builds a CodeDOMCreatedClass from two double literals and
        /// writes its ToString() to the console.
        /// </summary>
        public void AddEntryPoint()
        {
            CodeEntryPointMethod start = new CodeEntryPointMethod();
            CodeObjectCreateExpression objectCreate = new CodeObjectCreateExpression(new CodeTypeReference("CodeDOMCreatedClass"),
                                                                                      new CodePrimitiveExpression(5.3), new CodePrimitiveExpression(6.9));

            start.Statements.Add(
                new CodeVariableDeclarationStatement(new CodeTypeReference("CodeDOMCreatedClass"), "testClass", objectCreate));

            CodeMethodInvokeExpression toStringInvoke =
                new CodeMethodInvokeExpression(new CodeVariableReferenceExpression("testClass"),
                                               "ToString", new CodeExpression[] { });

            start.Statements.Add(new CodeMethodInvokeExpression(
                                     new CodeTypeReferenceExpression("System.Console"), "WriteLine", toStringInvoke));

            targetClass.Members.Add(start);
        }

        private CodeDomProvider GetCurrentProvider(string fileExtension)
        {
            CodeDomProvider cProvider;
            switch(fileExtension)
            {
                case ".cs":
                    // The file extension picks the CodeDOM language; any extension not listed
                    // falls back to C#.
                    cProvider = CodeDomProvider.CreateProvider("CSharp");
                    break;
                case ".vb":
                    cProvider = CodeDomProvider.CreateProvider("VisualBasic");
                    break;
                case ".js":
                    cProvider = CodeDomProvider.CreateProvider("JScript");
                    break;
                default:
                    cProvider = CodeDomProvider.CreateProvider("CSharp");
                    break;
            }
            
            return cProvider;
        }

        private string GetCurrentSelectedProjectType()
        {
            string selectedProjectExtension = string.Empty;
            string selectedFileExtension = string.Empty;
            int extensionIndex = 0;
            Project objProj = VSEnvUtility.GetSelectedProjectHierarchyInstance();
            // The extension is taken after the last '.' of the project's full path, so that path
            // must contain a dot or Substring throws. For example "App.vbproj" gives ".vbproj",
            // which maps to ".vb".
            extensionIndex = objProj.FullName.LastIndexOf('.');
            selectedProjectExtension = objProj.FullName.Substring(extensionIndex);

            switch (selectedProjectExtension)
            {
                case ".csproj":
                    selectedFileExtension = ".cs";
                    break;
                case ".vbproj":
                    selectedFileExtension = ".vb";
                    break;
                case ".jsproj":
                    selectedFileExtension = ".js";
                    break;
                default:
                    selectedFileExtension = ".cs";
                    break;
            }

            return selectedFileExtension;
        }

        public void GenerateCSharpCode(string fileName)
        {
            // Despite the method name, the output language follows the selected project and is C#
            // only as the fallback.
            string projectType = GetCurrentSelectedProjectType();
            CodeDomProvider compiler = GetCurrentProvider(projectType);
            CodeGeneratorOptions gOptions = new CodeGeneratorOptions();
            // The "C" bracing style puts each brace on its own line.
            gOptions.BracingStyle = "C";

            // StreamWriter overwrites an existing file at fileName.
            using (StreamWriter sourceWriter = new StreamWriter(fileName))
            {
                compiler.GenerateCodeFromCompileUnit(
                    targetUnit, sourceWriter, gOptions);
            }
        }
    }

}
