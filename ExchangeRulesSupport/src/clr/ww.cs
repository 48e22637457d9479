using System;

namespace clr
{
	/// <summary>
	/// The support caller's native object, as CSupportCaller uses it: something it disposes.
	/// </summary>
	public class ww : IDisposable
	{
		public void Dispose()
		{
		}
	}
}
