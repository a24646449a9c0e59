/*
 * Formats a toggle's active and editable flags as 1 or 0 on one text line, for example "IsActive:
 * 1, IsEditable: 0".
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal static class AutomationDiagnostics
    {
        internal static string GetToggleStatusValues(bool isActive, bool canEditIsActive)
        {
            return $"IsActive: {BoolToInt(isActive)}, IsEditable: {BoolToInt(canEditIsActive)}";
        }

        private static int BoolToInt(bool flag)
            => flag ? 1 : 0;
    }
}
