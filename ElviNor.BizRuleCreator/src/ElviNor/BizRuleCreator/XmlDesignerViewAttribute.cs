/*
 * Marks a class with a factory type, a logical view GUID parsed from text, and settable name,
 * extension, XML namespace and match flag. One class can carry several.
 */
namespace ElviNor.BizRuleCreator
{
    using System;

    /// <summary>
    /// Declares the editor factory's view of XML documents with the given extension.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class XmlDesignerViewAttribute : Attribute
    {
        public XmlDesignerViewAttribute(Type factoryType, string logicalViewGuid)
        {
            FactoryType = factoryType;
            // new Guid throws FormatException when the text is not a GUID, and that happens when
            // the attribute is read through reflection, not when it is compiled.
            LogicalView = new Guid(logicalViewGuid);
        }

        public Type FactoryType { get; private set; }
        public Guid LogicalView { get; private set; }
        public string Name { get; set; }
        public bool MatchBoth { get; set; }
        public string Extension { get; set; }
        public string XmlNamespace { get; set; }
    }
}
