/*
 * Formats a value on a 0–100 scale as a whole-number percent using the current culture's percent
 * pattern; for example, 45 becomes 45 with the percent sign.
 */
namespace ArcGIS.Desktop.Internal.Workflow.Utilities
{
    internal static class PercentageUtilities
    {
        public static string GetLocalizedPercentage(double value)
        {
            return $"{value/100.0:P00}"; 
        }

    }
}
