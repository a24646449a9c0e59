/*
 * Locks the parent territory's center: center on, parent on, locked on.
 */
namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Lock parent territory center button.
    /// </summary>
    internal class LockParentTerritoryCenterButton : SetLockToTerritoryButtonBase
    {
        internal LockParentTerritoryCenterButton()
        {
            _applyToCenter = true;
            _applyToParent = true;
            _locked = true;
        }
    }
}
