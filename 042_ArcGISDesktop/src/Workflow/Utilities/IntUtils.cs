/*
 * Parses an int, returning defaultVal (-1 unless given) for null, empty or non-numeric text.
 */
namespace ArcGIS.Desktop.Workflow.Utilities
{
    internal static class IntUtils
    {
        public static int TryParse(string s, int defaultVal = -1)
        {
            int i;
            if (int.TryParse(s, out i))
                return i;
            return defaultVal;
        }
    }
}
