/*
 * Holds five string inputs and two outputs, IsRequired and Count, told apart by their Direction
 * attributes. It inherits the reflection-based Equals and GetHashCode of
 * ValidationAttributes<Param1>, which compare only the five inputs. So ValidationEngine can test
 * it against each rule's instance and, on a match, write the rule's outputs back into it.
 */
using System;
using System.Collections.Generic;
using ExcelReading;
using System.Collections;

namespace BizRuleCreator
{
    public class Param1 : ValidationAttributes<Param1>, IComparer
    {
        private string _fActivityIndex;
        private string _fSourceSystem;
        private string _fSourceRating;
        private string _fRCSAEntity;        
        private string _fCAPCount;
        private bool _fIsRequired;
        private double _fCount;

        /// <summary>
        /// Output = false makes this one of the properties that the inherited Equals and
        /// GetHashCode compare. A rule must give it the same value as the caller's object to match.
        /// </summary>
        [ExcelReading.Direction(Output = false)]
        public string ActivityIndex
        {
            get { return this._fActivityIndex; }
            set { this._fActivityIndex = value; }
        }

        [ExcelReading.Direction(Output = false)]
        public string SourceSystem
        {
            get { return this._fSourceSystem; }
            set { this._fSourceSystem = value; }
        }

        [ExcelReading.Direction(Output = false)]
        public string SourceRating
        {
            get { return this._fSourceRating; }
            set { this._fSourceRating = value; }
        }

        [ExcelReading.Direction(Output = false)]
        public string RCSAEntity
        {
            get { return this._fRCSAEntity; }
            set { this._fRCSAEntity = value; }
        }

        [ExcelReading.Direction(Output = false)]
        public string CAPCount
        {
            get { return this._fCAPCount; }
            set { this._fCAPCount = value; }
        }

        /// <summary>
        /// Output = true keeps IsRequired out of the equality test, so a rule's OUTPUT child can
        /// set it without spoiling the match.
        /// </summary>
        [ExcelReading.Direction(Output = true)]
        public bool IsRequired
        {
            get { return this._fIsRequired; }
            set { this._fIsRequired = value; }
        }

        [ExcelReading.Direction(Output = true)]
        public double Count
        {
            get { return this._fCount; }
            set { this._fCount = value; }
        }

        #region IComparer Members

              
        /// <summary>
        /// Returns 1 when all five inputs of this instance equal those of y, else 0, and x is not
        /// read. y must be a Param1, and this instance's five strings must be non-null, since
        /// Equals is called on them.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (this.ActivityIndex.Equals(((Param1)y).ActivityIndex) && this.SourceSystem.Equals(((Param1)y).SourceSystem) && this.SourceRating.Equals(((Param1)y).SourceRating) && this.RCSAEntity.Equals(((Param1)y).RCSAEntity) && this.CAPCount.Equals(((Param1)y).CAPCount))
            {
                return 1;
            }

            else
                return 0;            
        }
    
        #endregion
    }
}
