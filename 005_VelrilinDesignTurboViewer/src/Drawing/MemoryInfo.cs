/*
 * Reads memory figures from the Linux /proc/meminfo file. It treats the first line as total memory
 * and the second as free memory, and takes the first run of digits on a line as its value.
 */
using System.Text.RegularExpressions;
using Android.Content;
using Java.IO;
using Java.Util.Regex;
using Pattern = Java.Util.Regex.Pattern;

namespace Velrilin.Design.TurboViewer.Drawing
{
	public static class MemoryInfo
	{
		public static int GetFreeMemoryValue()
		{
			try
			{
				var reader = new BufferedReader(new FileReader("/proc/meminfo"), 8192);
				var totalmemory = reader.ReadLine();
				var freememory = reader.ReadLine();
				return ParseMemoryInfoString(freememory);
			}
			catch (Java.IO.IOException)
			{
				// A read failure gives -1 here, while GetMemoryUsageProcent reports 0 for the same
				// failure.
				return -1;
			}
		}

		public static string GetMemoryTextInfo()
		{
			return string.Format("memory used: {0} % ", GetMemoryUsageProcent());
		}

		public static float GetMemoryUsageProcent()
		{
			try
			{
				var reader = new BufferedReader(new FileReader("/proc/meminfo"), 8192);
				var totalmemory = reader.ReadLine();
				var freememory = reader.ReadLine();
				reader.Close();
				int nfreeMem = ParseMemoryInfoString(freememory);
				int ntotalMem = ParseMemoryInfoString(totalmemory);
				// A zero from either line, including a line with no digits, reports 0 % instead of
				// dividing by zero. For example, a total of 2000000 and free memory of 500000 give
				// 100 × (1 − 0.25) = 75.
				if (nfreeMem == 0 || ntotalMem == 0)
				{
					return 0;
				}
				return 100f * (1f - ((float)nfreeMem / (float)ntotalMem));
			}
			catch (Java.IO.IOException)
			{
			}

			return 0;
		}

		public static int GetTotalMemoryValue()
		{
			try
			{
				var reader = new BufferedReader(new FileReader("/proc/meminfo"), 8192);
				var totalmemory = reader.ReadLine();
				return ParseMemoryInfoString(totalmemory);
			}
			catch (Java.IO.IOException)
			{
				return -1;
			}
		}

		private static int ParseMemoryInfoString(string memoryInfo)
		{
			int val = 0;
			// Option 0 applies no regex options. The first match is taken, so "MemFree: 512 kB"
			// yields 512, and a line with no digits yields 0.
			var m = new Regex("[0-9]+", 0).Matches(memoryInfo);
			if (m.Count >= 1)
			{
				val = int.Parse(m[0].ToString());
			}
			return val;
		}
	}
}
