/*
 * Ribbon split button variant whose popup-opening hook returns false for every request.
 */
using QuaneniaSoftware.Windows.Extensions;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.SnappingControl
{
    public sealed class SnappingSplitViewButton : QuaneniaSoftware.Windows.Controls.Ribbon.Controls.SplitButton
    {
        protected override bool OnPopupOpening()
        {
            // disable the popup
            return false;
        }
    }
}
