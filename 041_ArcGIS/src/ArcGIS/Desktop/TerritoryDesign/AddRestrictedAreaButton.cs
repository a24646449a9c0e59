/*
 * Restricted-area form of the barrier button: it sets the inherited barrier type to
 * RESTRICTED_AREA and takes all other behaviour from the base button.
 */
namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Restricted Area button.
    /// </summary>
    internal class AddRestrictedAreaButton : AddBarrierBaseButton
    {
        internal AddRestrictedAreaButton()
        {
            _barrierType = "RESTRICTED_AREA";
        }
    }
}
