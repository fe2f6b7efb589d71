/*
 * Holds one issue record: four string properties tagged Direction(Output = false), plus IsRequired
 * and Count tagged Output = true, each backed by a private field with no checks. Compare matches
 * this record against another by the four strings only and leaves IsRequired and Count out of the
 * test.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace ExcelReading
{
    /// <summary>
    /// The same as Param1, except that CAPCount is not among the inputs.
    /// </summary>
    [Serializable]
    public class IssueParameter: ValidationAttributes<IssueParameter>, IComparer
    {
        /// <summary>
        /// The setters store any value, including null or empty strings; every string field starts
        /// null.
        /// </summary>
        private string _activityIndex;
        private string _sourceSystem;
        private string _sourceRating;
        private string _rcsaEntity;
        private bool _isRequired;
        /// <summary>
        /// Count is a double rather than an integer and starts at 0, as IsRequired starts false.
        /// </summary>
        private double _count;

        [Direction(Output = false)]
        public string ActivityIndex
        {
            get { return _activityIndex; }
            set { _activityIndex = value; }
        }

        [Direction(Output = false)]
        public string SourceSystem
        {
            get { return _sourceSystem; }
            set { _sourceSystem = value; }
        }


        [Direction(Output = false)]
        public string SourceRating
        {
            get { return _sourceRating; }
            set { _sourceRating = value; }
        }

        

        [Direction(Output = false)]
        public string RCSAEntity
        {
            get { return _rcsaEntity; }
            set { _rcsaEntity = value; }
        }

        [Direction(Output = true)]
        public bool IsRequired
        {
            get { return this._isRequired; }
            set { this._isRequired = value; }
        }

        [Direction(Output = true)]
        public double Count
        {
            get { return this._count; }
            set { this._count = value; }
        }

        #region IComparer Members

        /// <summary>
        /// The comparison ignores x and returns 1 only when all four inputs are equal. A null input
        /// on this instance throws.
        /// </summary>
        public int Compare(object x, object y)
        {
            // y is cast four times with no type check, so a y that is not an IssueParameter throws
            // InvalidCastException. String.Equals compares ordinally and is case-sensitive, so "A"
            // and "a" differ.
            if (this.ActivityIndex.Equals(((IssueParameter)y).ActivityIndex) && this.SourceSystem.Equals(((IssueParameter)y).SourceSystem) && this.SourceRating.Equals(((IssueParameter)y).SourceRating) && this.RCSAEntity.Equals(((IssueParameter)y).RCSAEntity))
            {
                return 1;
            }

            else
                return 0;
           
        }

        #endregion
    }
}
