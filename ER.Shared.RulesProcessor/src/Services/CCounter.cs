/*
 * Counters that increment under a per-instance lock and record the time of the last change in lmt.
 * Subclasses hook in after the increment to reset Value to 1 when the current day, month or year
 * differs from lmt. The "not reset" and "unique" counters never reset. CCountersContainer bundles
 * one counter of each kind.
 */
using System;

namespace ER.Shared.RulesProcessor.Services
{
	/// <summary>
	/// This is a base class for all counters
	/// </summary>
	public abstract class CCounter
	{
		object m_syncRoot = new object();

		/// <summary>
		/// This method is called insida the lock
		/// </summary>
		protected abstract void PostIncrementValue();

		public long Value = 0;
		public DateTime lmt = DateTime.Now;


		// this function is thread safe
		public long Increment()
		{
			lock(m_syncRoot)
			{
                Value++;
				// The hook runs before lmt is updated, so it compares the previous change time
				// with now. For a daily counter at 7 with lmt on the 5th, an increment on the 6th
				// yields 8, is then reset to 1, and returns 1.
				this.PostIncrementValue();
				lmt = DateTime.Now;
				return Value;
			}
		}
	}

	public class CCounterNotReset : CCounter
	{
		protected override void PostIncrementValue()
		{
			// never resets
		}
	}
	public class CCounterUnique : CCounter
	{
		protected override void PostIncrementValue()
		{
			// never resets
		}
    }
	public class CCounterDaily : CCounter
	{
		protected override void PostIncrementValue()
		{
			DateTime n = DateTime.Now;

			// The day, month and year are all compared, so the same day number in another month
			// still counts as a new day.
			if (lmt.Day != n.Day || lmt.Month != n.Month || lmt.Year != n.Year)
			{
				Value = 1;
			}
		}
	}
	public class CCounterMonthly : CCounter
	{
		protected override void PostIncrementValue()
		{
			DateTime n = DateTime.Now;

			if (lmt.Month != n.Month || lmt.Year != n.Year)
			{
				Value = 1;
			}
		}
	}
	public class CCounterAnnually : CCounter
	{
		protected override void PostIncrementValue()
		{
			DateTime n = DateTime.Now;

			if (lmt.Year != n.Year)
			{
				Value = 1;
			}
		}
	}
	
	public class CCountersContainer
	{
		public CCounterNotReset	notReset	= new CCounterNotReset();
		public CCounterDaily	daily		= new CCounterDaily();
		public CCounterMonthly	monthly		= new CCounterMonthly();
		public CCounterAnnually annually	= new CCounterAnnually();
		public CCounterUnique unique = new CCounterUnique();
	}
}
