/*
 * Holds reminder bookkeeping for notifications: a map from integer keys to sent flags, plus two
 * timestamps. Every flag starts false. The expiry time starts at the latest representable date,
 * and the last-sent time starts at the earliest.
 */
using System;
using System.Collections.Generic;

namespace ExchangeRulesLib
{
    [Serializable]
    public class CSettingsNotificationsSentSettings
    {
        /// <summary>
        /// The reference is read-only, but the dictionary is mutable, so entries can be changed in
        /// place and are saved with the object.
        /// </summary>
        public Dictionary<int, bool> ReminderSent
        {
            get { return m_reminderSent; }
        }

        public DateTime TrialExpiredDateAndTime
        {
            get { return m_trialExpiredDateAndTime; }
            set { m_trialExpiredDateAndTime = value; }
        }

        public DateTime SentLastDateAndTime
        {
            get { return m_sentLastDateAndTime; }
            set { m_sentLastDateAndTime = value; }
        }

        /// <summary>
        /// Being static, it is not part of the saved state; its value at construction time sets the
        /// last key below.
        /// </summary>
        [NonSerialized]
        public static int NotificationsDaysInterval = 31;

        public CSettingsNotificationsSentSettings()
        {
            m_reminderSent = new Dictionary<int, bool>();
            m_reminderSent.Add(7, false);
            m_reminderSent.Add(3, false);
            m_reminderSent.Add(1, false);
            m_reminderSent.Add(0, false);
            m_reminderSent.Add(-3, false);
            m_reminderSent.Add(-10, false);
            m_reminderSent.Add(-17, false);
            // With the default of 31 this adds the key -31. If the interval were set beforehand to
            // 3, 10 or 17, the negated value would collide with an existing key, and Add would
            // throw ArgumentException.
            m_reminderSent.Add(-NotificationsDaysInterval, false);
        }

        #region " Private Members "
        private Dictionary<int, bool> m_reminderSent = null;
        private DateTime m_trialExpiredDateAndTime = DateTime.MaxValue;
        private DateTime m_sentLastDateAndTime = DateTime.MinValue;

        #endregion
    }
}
