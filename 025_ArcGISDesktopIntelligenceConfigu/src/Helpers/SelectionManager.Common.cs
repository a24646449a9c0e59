using ArcGIS.Core.Internal;
using System.Linq;
using System.Windows.Input;
using CommonMap = ArcGIS.Desktop.Intelligence.Interfaces.IMap;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    /// <summary>
    /// The timeline's (023) form: clears a map given through the common part's (024) map proxy,
    /// under the same modifier rule as the map form.
    /// </summary>
    internal static partial class SelectionManager
    {
        internal static void ClearSelection(CommonMap currentMap, ModifierKeys modifierKeys)
        {
            Interop.ThrowOnWrongThread();
            if (currentMap == null) { return; }
            if (modifierKeys == ModifierKeys.None ||
                modifierKeys == (ModifierKeys.Control | ModifierKeys.Shift))
            {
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
