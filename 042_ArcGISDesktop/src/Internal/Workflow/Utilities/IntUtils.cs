/*
 * Parses a string as an int and returns a caller-given fallback when parsing fails; for example
 * "12abc" or null yields the default -1.
 */
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Internal.Workflow.Utilities
{
    static class IntUtils
    {
        [SuppressMessage("Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int TryParse(string s, int defaultVal = -1)
        {
            int value;
            if (int.TryParse(s, out value))
            {
                return value;
            }

            return defaultVal;
        }

    }
}
