using System;
using System.Xml.XPath;

namespace ExcelReading
{
    /// <summary>
    /// This attribute marks whether a property is an input or an output of a rule
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DirectionAttribute : ValidationAttribute
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="message"></param>
        public DirectionAttribute(string message)
        {
            this.Message = message;
        }

        /// <summary>
        /// constructor 
        /// </summary>
        public DirectionAttribute()
        {
        }

        /// <summary>
        /// Converts the item to a boolean output flag
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool IsOutput(object item)
        {
            // Returns false for null, and throws for a string other than "True" or "False" in any
            // case.
            return Convert.ToBoolean(item);
        }

        /// <summary>
        /// private variable to hold the output flag
        /// </summary>
        private bool _output;
        /// <summary>
        /// Get or set whether the property is an output
        /// </summary>
        public bool Output
        {
            get { return _output; }
            set { _output = value; }
        }

        /// <summary>
        /// Constructor create object with value
        /// </summary>
        /// <param name="message"></param>
        public DirectionAttribute(bool message)
        {
            // Applying the attribute as [Direction(true)] marks an output, and [Direction(false)]
            // or no argument marks an input.
            _output = message;
        }
    }
}
