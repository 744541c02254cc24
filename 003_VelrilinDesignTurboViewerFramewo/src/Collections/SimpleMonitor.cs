/*
 * Counts nested notifications: Enter increments the count, Dispose decrements it, and Busy is true
 * while any notification is running.
 */
namespace Velrilin.Design.TurboViewer.Framework.Collections
{
	#region Using Directives

	using System;
	using System.Diagnostics;

	#endregion

	[DebuggerStepThrough]
	internal sealed class SimpleMonitor : IDisposable
	{
		private int _busyCount;

		public bool Busy
		{
			get { return _busyCount > 0; }
		}

		public void Dispose()
		{
			_busyCount--;
		}

		public void Enter()
		{
			_busyCount++;
		}
	}
}
