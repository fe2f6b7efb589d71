using System;
using System.Reflection;
using ExcelReading;

namespace ExcelReading
{
    /// <summary>
    /// Wraps a source object and compares objects by the values of their input properties.
    /// </summary>
    public class ValidationAttributes<T>
    {
        /// <summary>
        /// Null is accepted here, which leaves the wrapped object unset.
        /// </summary>
        public ValidationAttributes(T itemObj)
        {
            if (itemObj != null)
            {
                this._sourceObj = itemObj;

            }
        }

        public ValidationAttributes()
        {
            
        }
        private T _sourceObj;

       


        public override bool Equals(Object obj)
        {
            // The exact runtime type must match, so subclasses of the same rule type never compare
            // equal.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            // Two wrappers compare the objects they wrap; a T compares itself.
            bool wrapped = !(obj is T);
            T item = wrapped ? ((ValidationAttributes<T>)obj)._sourceObj : (T)obj;
            object source = wrapped ? (object)this._sourceObj : this;
            Type type = typeof(T);
            PropertyInfo[] p = type.GetProperties();
            // Only public instance properties of the compared object are scanned, and only those
            // carrying a DirectionAttribute are compared.
            PropertyInfo[] originalClassPro = item.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            bool returnValue = false;
            foreach (PropertyInfo pi in originalClassPro)
            {
                // Find Attribute 

                object[] attributes = pi.GetCustomAttributes(typeof(ValidationAttribute), true);

                foreach (Attribute attribute in attributes)
                {
                    if (attribute as DirectionAttribute != null)
                    {
                        // Output properties are skipped, so a rule matches on its inputs alone.
                        if (!((DirectionAttribute)attribute).Output)
                        {
                            foreach (PropertyInfo pis in p)
                            {
                                if (pi.Name.Equals(pis.Name))
                                {
                                    // Two null values count as equal, and a null against a value
                                    // as a mismatch.
                                    if (object.Equals(pi.GetValue(item, null), pis.GetValue(source, null)))
                                    {
                                        returnValue = true;
                                    }
                                    else
                                    {
                                        // Any single differing input ends the comparison at once.
                                        return false;
                                    }
                                }

                            }
                        }
                    }

                }

            }
            // Stays false when no input property was found, so a type with no input attributes
            // never equals anything.
            return returnValue;

        }
        /// <summary>
        /// GEt Hashcode 
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Combines the values of the input properties that Equals compares, so equal objects
            // hash alike.
            int hash = 0;
            foreach (PropertyInfo pi in GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                foreach (DirectionAttribute attribute in pi.GetCustomAttributes(typeof(DirectionAttribute), true))
                {
                    if (!attribute.Output)
                    {
                        hash = hash * 31 + Convert.ToString(pi.GetValue(this, null)).GetHashCode();
                    }
                }
            }
            return hash;
        }
    }
    /// <summary>
    /// This attribute is the base for all validation attributes. It enforces the 
    /// IsOutput method that has to be implemented by each concrete attribute class.
    /// </summary>
    public abstract class ValidationAttribute : System.Attribute
    {
        /// <summary>
        /// The string to be used when the validation fails.
        /// </summary>
        public string Message
        {
            get;
            set;
        }
        /// <summary>
        /// Is Out put
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public abstract bool IsOutput(object item);
    }
}
