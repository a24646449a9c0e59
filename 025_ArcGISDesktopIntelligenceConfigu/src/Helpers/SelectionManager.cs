/*
 * Clears the selection on a feature layer or on a whole map, but only when no modifier keys or
 * exactly Control+Shift are held; any other combination, such as Shift alone, leaves the selection
 * as it is. Both overloads must run on the thread that ThrowOnWrongThread requires, the one
 * QueuedTask.Run uses, and both ignore a null target.
 */
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using ArcGIS.Desktop.Mapping;
using System.Linq;
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static partial class SelectionManager
    {
        internal static void ClearSelection(IFeatureLayer featureLayer, ModifierKeys modifierKeys)
        {
            Interop.ThrowOnWrongThread();
            if (featureLayer == null) { return; }
            if (modifierKeys == ModifierKeys.None ||
                modifierKeys == (ModifierKeys.Control | ModifierKeys.Shift))
                featureLayer.ClearSelection();
        }

        internal static void ClearSelection(IMap currentMap, ModifierKeys modifierKeys)
        {
            Interop.ThrowOnWrongThread();
            if (currentMap == null) { return; }
            if (modifierKeys == ModifierKeys.None ||
                modifierKeys == (ModifierKeys.Control | ModifierKeys.Shift))
            {
                // After the map's own selection is cleared, each standalone table's selection is
                // cleared one by one, skipping null entries.
                currentMap.ClearSelection();
                if (currentMap.StandaloneTables != null && currentMap.StandaloneTables.Any())
                {
                    foreach (var tbl in currentMap.StandaloneTables)
                    {
                        tbl?.ClearSelection();
                    }
                }
            }
        }
    }
}
