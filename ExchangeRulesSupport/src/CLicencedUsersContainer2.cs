/*
 * Wraps a settings-layer licensed-users container, adding non-external user addresses to it and
 * releasing it when the wrapper is disposed or finalized. Explicit disposal releases and then
 * disposes the wrapped container, while finalization only releases it.
 */
using System;
using ER.Shared.AD;
using ER.Shared.Common;
using ER.Shared.Html;
using ER.Shared.RulesProcessor;
using ER.Shared.Settings;

namespace ExchangeRulesSupport
{
	public partial class CLicencedUsersContainer2 : ILicensedUsersContainer, IDisposable
	{
		protected readonly ER.Shared.Settings.CLicencedUsersContainer m_pContainer;
		
		~CLicencedUsersContainer2()
		{
			this.Dispose(false);
		}
		
		public virtual bool AddUser(UserAddress userAddress, IAgentLogFile logFile)
		{
			
			// Make sure that external e-mail addresses is licensed, due to the mechanism of "license overflow".
			if (userAddress.IsExternalEmailAddress) {				
				return true;
			}
			
			// Internal addresses are passed on by distinguished name and SMTP address to the other
			// AddUser overload, whose result is returned unchanged.
			return this.AddUser(userAddress.DistinguishedName, userAddress.SmtpAddress, logFile);
		}
		
		protected virtual void Dispose(bool disposing)
		{
			// The finally block makes the wrapped container's Dispose run even when Release
			// throws. The finalizer path only calls Release, leaving the wrapped container to its
			// own cleanup.
			if (disposing) {
				try {
					Destroy();
				} finally {
					m_pContainer.Dispose();
				}
			} else {
				ReleaseContainer();
			}
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		private void Destroy()
		{
			ReleaseContainer();
		}
		private void ReleaseContainer()
		{
			if (m_pContainer != null) {
				m_pContainer.Release();
			}
		}
	}
}
