 namespace ElviNor.BizRuleCreator
{
    using System;
    using System.Xml.XPath;

    /// <summary>
    /// Transient holder of information passed to .NET functions
    /// </summary>
    [Serializable]
    public class BelneBexAttribute
    {
        /// <summary>
        /// Field Name of the BelneBexAttribute
        /// </summary>
        private string fieldName;
        /// <summary>
        /// The class is marked Serializable, so binary serialization stores the private backing
        /// fields by name; renaming them breaks data serialized earlier.
        /// </summary>
        public string BelneBexFieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }
        /// <summary>
        /// Field Datatype of the BelneBexAttribute
        /// </summary>
        private string fieldDataType;
        public string BelneBexFieldDataType
        {
            get { return fieldDataType; }
            set { fieldDataType = value; }
        }
        /// <summary>
        /// Field Direction of the BelneBexAttribute
        /// </summary>
        private string fieldDirection;
        /// <summary>
        /// The direction is a free string; no value is checked here.
        /// </summary>
        public string BelneBexFieldDirection
        {
            get { return fieldDirection; }
            set { fieldDirection = value; }
        }
        /// <summary>
        /// Field IsDerived  of the BelneBexAttribute
        /// </summary>
        private bool isDerived;
        public bool IsDerived
        {
            get { return isDerived; }
            set { isDerived = value; }
        }
        /// <summary>
        /// Field IsAllowedNull of the BelneBexAttribute
        /// </summary>
        private bool isAllowedNull= false;
        /// <summary>
        /// Reads false until set; the initializer matches bool's default value.
        /// </summary>
        public bool IsAllowedNull
        {
            get { return isAllowedNull; }
            set { isAllowedNull = value; }
        }
    }    
}
