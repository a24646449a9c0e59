/*
 * Locks the selected territory's center: center on, parent off, locked on.
 */
namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Lock territory center button.
    /// </summary>
    internal class LockTerritoryCenterButton : SetLockToTerritoryButtonBase
    {
        internal LockTerritoryCenterButton()
        {
            _applyToCenter = true;
            _applyToParent = false;
            _locked = true;
        }
    }
}
