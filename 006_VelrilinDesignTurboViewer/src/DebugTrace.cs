/*
 * MvvmCross trace sink that discards every message: the first two overloads are empty, and the
 * formatted one only checks the text, writing nothing whether or not it matches.
 */
using System;
using Cirrious.CrossCore.Platform;

namespace Velrilin.Design.TurboViewer
{
	public class DebugTrace
		: IMvxTrace
	{
		public void Trace(MvxTraceLevel level, string tag, Func<string> message)
		{
		}

		public void Trace(MvxTraceLevel level, string tag, string message)
		{
		}

		public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
		{
			try
			{
				if (message.Contains("using Inflate with a null parent viewGroup is discouraged")) {
					return;
                }
			}
			catch (FormatException)
			{
				Trace(MvxTraceLevel.Error, tag, "Exception during trace of {0} {1} {2}", level, message);
			}
		}
	}
}
