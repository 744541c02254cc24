/*
 * Reads Linux /proc/meminfo to report memory figures in the kB units that file uses. The total
 * comes from its first line and the second value from its second line, and a regex takes the first
 * run of digits on each line. An I/O error gives -1 from the int getters and 0 from the
 * percentage.
 */
using System.Text.RegularExpressions;

using Java.IO;

namespace Velrilin.Design.TurboViewer.Drawing
{
    public static class MemoryInfo
    {
        public static int GetFreeMemoryValue()
        {
            try
            {
                var reader = new FileReader("/proc/meminfo");
                var buffer = new BufferedReader(reader, 8192);
                // The first (total) line is skipped so the second line is the one parsed.
                buffer.ReadLine();

                var memoryLine = buffer.ReadLine();
                buffer.Close();

                int memory = ParseMemoryInfoString(memoryLine);

                return memory;
            }
            catch (Java.IO.IOException)
            {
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
                var reader = new FileReader("/proc/meminfo");
                var buffer = new BufferedReader(reader, 8192);

                // Both lines come from a single read so the two figures belong to the same moment.
                var memoryLineTotal = buffer.ReadLine();
                var memoryLineAvail = buffer.ReadLine();
                buffer.Close();

                var memoryAvail = ParseMemoryInfoString(memoryLineAvail);
                var memoryTotal = ParseMemoryInfoString(memoryLineTotal);

                // A zero from either line, including a line with no digits, returns 0 instead of
                // dividing by zero.
                if (memoryAvail == 0 || memoryTotal == 0)
                {
                    return 0.0f;
                }

                // Percentage of memory in use, e.g. total 4000000 and second value 1000000 give
                // 100 * (1 - 0.25) = 75.
                return 100.0f * (1.0f - (float)memoryAvail / (float)(memoryTotal));
            }
            catch (Java.IO.IOException)
            {
                // Ignore.
            }

            return 0.0f;
        }

        public static int GetTotalMemoryValue()
        {
            try
            {
                var reader = new FileReader("/proc/meminfo");
                var buffer = new BufferedReader(reader, 8192);

                var memoryLine = buffer.ReadLine();
                buffer.Close();

                int memory = ParseMemoryInfoString(memoryLine);

                return memory;
            }
            catch (Java.IO.IOException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns the first integer found in the line, e.g. 3981236 from a line with a label, that
        /// number and "kB"; a line with no digits gives 0.
        /// </summary>
        static int ParseMemoryInfoString(string memoryInfo)
        {
            int memory = 0;

            var re = new Regex("[0-9]+");

            var matches = re.Matches(memoryInfo);

            // Find a match.
            if (matches.Count >= 1)
            {
                memory = int.Parse(matches[0].ToString());
            }

            return memory;
        }
    }
}
