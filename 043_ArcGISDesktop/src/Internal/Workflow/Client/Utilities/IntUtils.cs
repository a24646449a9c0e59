/*
 * Parses text as an int, returning defaultVal, -1 unless given, for null or unparsable input.
 */
namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    internal static class IntUtils
    {
        public static int TryParse(string s, int defaultVal = -1)
        {
            if (int.TryParse(s, out int val))
            {
                return val;
            }
            return defaultVal;
        }
    }
}
