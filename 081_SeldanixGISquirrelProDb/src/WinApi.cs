using System;
using System.Runtime.InteropServices;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Helpers shared by the database classes and the plugin: hash codes over several names, and
    /// the Windows thread id call.
    /// </summary>
    public static class WinApi
    {
        /// <summary>
        /// Combines the hash codes of the given values in order; a null value counts as zero.
        /// </summary>
        public static int ComputeHash(params string[] values)
        {
            var hash = new HashCode();
            foreach (var value in values)
            {
                hash.Add(value?.GetHashCode() ?? 0);
            }
            return hash.ToHashCode();
        }

        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentThreadId();
    }
}
