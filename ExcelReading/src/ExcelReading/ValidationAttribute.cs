/*
 * Abstract attribute base holding a message text and an abstract per-item IsOutput test.
 */
using System;

namespace ExcelReading
{
    public abstract class ValidationAttribute : Attribute
    {
       public string Message { get; set; }
       public abstract bool IsOutput(object item);       
    }
}
