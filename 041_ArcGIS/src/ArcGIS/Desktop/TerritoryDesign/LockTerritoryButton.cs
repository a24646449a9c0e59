/*
 * Locks the selected territory itself: center off, parent off, locked on.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Lock territory button.
    /// </summary>
    internal class LockTerritoryButton : SetLockToTerritoryButtonBase
    {
        internal LockTerritoryButton()
        {
            _applyToCenter = false;
            _applyToParent = false;
            _locked = true;
        }
    }
}
