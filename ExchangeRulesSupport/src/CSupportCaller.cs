using System;

namespace ExchangeRulesSupport
{
	public class CSupportCaller : IDisposable
	{
		#region Class private fields

		protected static CSupportCaller m_instance = null;
		protected static object         m_syncRoot = new Object();
		
		#endregion

		#region Class private readonly fields

		protected readonly clr.ww m_pCaller;

		#endregion

		#region Constructor & destructor

		// destructor
		~CSupportCaller()
		{
			this.Dispose(false);
		}
		
		#endregion
		
		#region Singleton implementation

		public static CSupportCaller Instance()
		{
			// Double-checked locking: the outer test skips the lock once the instance exists, and
			// the inner test stops two threads that both saw null from each constructing one.
			if (m_instance == null)
				lock(m_syncRoot)
					if (m_instance == null)
						m_instance = new CSupportCaller();

			return m_instance;
		}
		
		#endregion

		#region Class additional functionality

		private void ReleaseManagedResources()
		{
			ReleaseUnmanagedResources();
		}

		private void ReleaseUnmanagedResources()
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			// Cleanup already ran, so the finalizer would only repeat it.
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// On explicit disposal, the finally block still disposes m_pCaller if releasing
			// managed resources throws; the finalizer path does not touch it.
			if (disposing)
				try
				{
					ReleaseManagedResources();
				}
				finally
				{
					((IDisposable)m_pCaller).Dispose();
				}
			else
				ReleaseUnmanagedResources();
		}
		
		#endregion
	}
}
