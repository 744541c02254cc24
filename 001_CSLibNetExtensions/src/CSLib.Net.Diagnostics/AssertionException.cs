using System;

namespace CSLib.Net.Diagnostics
{
    /// <summary>
    /// The exception thrown when a code assertion fails.
    /// </summary>
    public class AssertionException : Exception
    {
        public AssertionException(string message)
            : base(message)
        {
        }
    }
}
