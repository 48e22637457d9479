/*
 * Holds a lock object and a set of methods that ignore their arguments and always return true,
 * plus a dispose pattern whose only cleanup step, ReleaseUnmanaged, is empty.
 */
using System;

namespace ExchangeRulesSupport.Services
{
	public sealed class CConfig : IDisposable
	{
		protected object m_syncRoot;
		
		public CConfig()
		{
			m_syncRoot = new Object();
		}
		
		~CConfig()
		{
			Dispose(false);
		}
		
		public bool Placeholder1(int reserved1, int reserved2)
		{
			bool flag = true;
			return flag;
		}
		
		public bool Placeholder2(int reserved1, int reserved2)
		{
			bool flag = true;
			return flag;
		}
		
		public bool Placeholder3(int reserved1, int reserved2) {
			bool flag = true;
			return flag;
		}
		
		public bool Placeholder4(int reserved1) {
			bool flag = true;
			return flag;
		}
		
		public bool Placeholder6(int reserved1, int reserved2)
		{
			bool flag = true;
			return flag;
		}
		
		/// <summary>
		/// Both branches end in ReleaseUnmanaged, so explicit disposal and finalization do the same
		/// work.
		/// </summary>
		protected void Dispose(bool disposing) {
			if (disposing) {
				Destroy();
			} else {
				ReleaseUnmanaged();
			}
		}
		
		public void Dispose()
		{
			// GC.SuppressFinalize after explicit disposal stops the finalizer from repeating the
			// cleanup when the object is collected.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Destroy()
		{
			ReleaseUnmanaged();
		}
		private void ReleaseUnmanaged()
		{

		}
	}
}
