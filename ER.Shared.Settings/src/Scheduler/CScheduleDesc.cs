/*
 * Wraps one recurrence description behind an Active flag. Desc may hold any IScheduleDesc. When
 * the dirty indicator is assigned, it is forwarded to Desc if that object is itself an
 * IDirtyIndicatorHost, so a rule, its schedule and the recurrence share one flag.
 */
using System;
using ER.Shared.Common;

namespace ER.Shared.Settings.Scheduler
{
    [Serializable]
    public class CScheduleDesc : IDirtyIndicatorHost
    {
        #region public members - with dirty indicator support
        public bool Active { 
            get { return m_active; } 
            set {
                if (m_dirtyIndicator != null)
                    m_dirtyIndicator.IsDirty = true;
                m_active = value;
            } }
        /// <summary>
        /// Assigning Desc neither marks dirty nor forwards the indicator. DirtyIndicator must be
        /// assigned afterwards to connect the new Desc.
        /// </summary>
        public IScheduleDesc Desc {
            get { return m_scheduleDesc; }
            set { m_scheduleDesc = value; }
        }

        #endregion
        #region CTor
        /// <summary>
        /// Active goes through its setter, so a new schedule's own indicator starts dirty.
        /// </summary>
        public CScheduleDesc()
        {
            Active = false;
            Desc = null;
        }
        /// <summary>
        /// Clones Desc, so the copy shares no recurrence object and a null Desc stays null; the
        /// copy keeps its own fresh indicator.
        /// </summary>
        public CScheduleDesc(CScheduleDesc oth)
        {
            Active = oth.Active;
            // Do a clone here - copy ctor isn't derivable
            Desc = oth.Desc != null ? oth.Desc.Clone() as IScheduleDesc : null;
        }
        #endregion
        #region ICloneable Members
        public object Clone()
        {
            return new CScheduleDesc(this);
        }
        #endregion
        #region IDirtyIndicatorHost Members
        [NonSerialized]
        private CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();
        public CDirtyIndicator DirtyIndicator
        {
            get
            {
                return m_dirtyIndicator;
            }
            set
            {
                m_dirtyIndicator = value;
                // The schedule desc might be an IDirtyIndicatorHost as well
                if (m_scheduleDesc is IDirtyIndicatorHost)
                    ((IDirtyIndicatorHost)m_scheduleDesc).DirtyIndicator = value;
            }
        }
        #endregion
        #region private members
        private IScheduleDesc m_scheduleDesc;
        private bool m_active;
        #endregion

    }
}
