/*
 * Gives a class built on it value equality over its input properties, found by reflection. Equals
 * and GetHashCode look only at public properties whose DirectionAttribute has Output set to false,
 * so two objects that differ only in output properties count as equal. ValidationEngine relies on
 * this when it tests the caller's object against the instance built from each rule.
 */
using System;
using System.Reflection;

namespace ExcelReading
{
    public class ValidationAttributes<T>
    {
        /// <summary>
        /// Set only by the one-argument constructor, and only when that argument is non-null.
        /// </summary>
        private T _sourceObj;       
       

        public ValidationAttributes(T itemObj)
        {
            if (itemObj != null)
            {
                _sourceObj = itemObj;
            }
        }

        public ValidationAttributes()
        {
          
        }       

        /// <summary>
        /// Both sides must have the same runtime type. It then walks the argument's input
        /// properties and returns false at the first whose value differs from this object's
        /// property of the same name on T. With no input property at all the result stays false, so
        /// a class whose properties all have Output = true is never equal even to itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool areEqual = false;

            if (obj == null || this.GetType() != obj.GetType()) return false;

            T objItem = (T)obj;
            Type myType = typeof(T);
            PropertyInfo[] props = myType.GetProperties();

            // Reflect the source object
            PropertyInfo[] propsObj = obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

            // Iterate all the public properties of the object
            foreach (PropertyInfo prop in propsObj)
            {
                // Get custom attribute values
                object[] attributes = prop.GetCustomAttributes(typeof(ValidationAttribute), true);

                // Iterate through the attributes
                foreach (Attribute attr in attributes)
                {
                    DirectionAttribute direAttr = attr as DirectionAttribute;

                    if (direAttr != null && !direAttr.Output)
                    {
                        // Iterate through the properties of the instance
                        foreach (PropertyInfo item in props)
                        {
                            // Check if the source field matches with the instance field
                            if (prop.Name.Equals(item.Name))
                            {

                                // object.Equals uses the values' own Equals, so strings compare by
                                // content and two nulls agree.
                                if (object.Equals(prop.GetValue(obj, null), item.GetValue(this, null)))
                                {
                                    areEqual = true;
                                }
                                else
                                {
                                    areEqual = false;
                                    return areEqual;
                                }
                            }
                        }
                    }
                }
            }

            return areEqual;
        }

        public override int GetHashCode()
        {
            // The hash combines the values of the input properties that Equals compares, so equal
            // objects hash alike.
            int hash = 0;
            foreach (PropertyInfo prop in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                foreach (DirectionAttribute direAttr in prop.GetCustomAttributes(typeof(DirectionAttribute), true))
                {
                    if (!direAttr.Output)
                    {
                        // Multiplies by 31 and adds, wrapping on overflow in the default unchecked
                        // context, and a null value goes in as an empty string. For example,
                        // inputs A then B give hash(A)*31 + hash(B).
                        hash = hash * 31 + Convert.ToString(prop.GetValue(this, null)).GetHashCode();
                    }
                }
            }
            return hash;
        }
       
    }
   
}
