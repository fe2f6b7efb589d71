/*
 * A serializable Collection<T> that also takes IComparer, whose Compare throws
 * NotSupportedException whenever it is called.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;


namespace ExcelReading
{
    [Serializable]
    public class ParameterCollection<T> : Collection<T>, IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
