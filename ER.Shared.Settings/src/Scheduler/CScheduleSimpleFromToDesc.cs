/*
 * Lets a date-range list serve as a schedule description, with Clone returning a deep copy.
 */
using System;

namespace ER.Shared.Settings.Scheduler
{
    [Serializable]
    public class CScheduleSimpleFromToDesc : CRuleDateRangesList, IScheduleDesc, ICloneable
    {
        public CScheduleSimpleFromToDesc()
            : base()
        {
        }
        /// <summary>
        /// Each range is cloned and added through Add, so the copy's own indicator is marked dirty
        /// and handed to every cloned range.
        /// </summary>
        public CScheduleSimpleFromToDesc(CScheduleSimpleFromToDesc oth)
        {
            foreach (CRuleDateRange range in oth)
                this.Add(range.Clone());
            this.Active = oth.Active;
        }
        #region ICloneable Members

        public object Clone()
        {
            return new CScheduleSimpleFromToDesc(this);
        }

        #endregion
    }
}
