/*
 * Describes a yearly recurrence by a list of months, plus the inherited time window and date
 * range. Clone builds a new object through the copy constructor with its own month list and dirty
 * indicator.
 */
using System;
using System.Collections.Generic;
using ER.Shared.Common;
using C2Common;

namespace ER.Shared.Settings.Scheduler
{
    [Serializable]
    public class CScheduleYearlyDesc : CScheduleTimeAndRangeDesc, IScheduleDesc, ICloneable, IDirtyIndicatorHost
    {
        #region Public members
        public List<EnumMonths> Months { get; set; }
        #endregion
        #region CTor
        public CScheduleYearlyDesc() : base()
        {
            Init();
        }
        /// <summary>
        /// Copies month values into the fresh list from Init; a null oth.Months throws.
        /// </summary>
        public CScheduleYearlyDesc(CScheduleYearlyDesc oth)
            : base(oth)
        {
            Init();
            foreach (EnumMonths month in oth.Months)
                Months.Add(month);
        }
        private void Init()
        {
            Months = new List<EnumMonths>();
        }
        #endregion
        #region ICloneable Members

        public object Clone()
        {
            return new CScheduleYearlyDesc(this);
        }

        #endregion
        #region IDirtyIndicatorHost Members
        /// <summary>
        /// Only stored; nothing here sets IsDirty. It is null after BinaryFormatter deserialization
        /// until a host assigns one.
        /// </summary>
        [NonSerialized]
        private CDirtyIndicator m_dirty = new CDirtyIndicator();
        public CDirtyIndicator DirtyIndicator
        {
            get
            {
                return m_dirty;
            }
            set
            {
                m_dirty = value;
            }
        }

        #endregion
    }
}
