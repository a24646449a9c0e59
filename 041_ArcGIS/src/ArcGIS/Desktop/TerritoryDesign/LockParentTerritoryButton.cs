/*
 * Locks the parent territory itself: center off, parent on, locked on.
 */
namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Lock parent territory button.
    /// </summary>
    internal class LockParentTerritoryButton : SetLockToTerritoryButtonBase
    {
        internal LockParentTerritoryButton()
        {
            _applyToCenter = false;
            _applyToParent = true;
            _locked = true;
        }
    }
}
