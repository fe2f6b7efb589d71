/*
 * Abstract attribute pairing a per-item boolean test with a message.
 */
using System;

namespace ElviNor.BizRuleCreator
{
    public abstract class ValidationAttribute : Attribute
    {
        /// <summary>
        /// Subclasses implement the test for any object.
        /// </summary>
        public abstract bool IsOutput(object item);

        public string Message { get; set; }
    }
}
