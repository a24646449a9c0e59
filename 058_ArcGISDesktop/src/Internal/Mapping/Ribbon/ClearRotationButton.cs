/*
 * Ribbon button whose click and update only defer to MapPaneButtonBase, adding no behaviour of its
 * own.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
    class ClearRotationButton : MapPaneButtonBase
    {
        public ClearRotationButton()
          : base() { }

        protected override void OnClick()
        {
            // The base call stores the active map pane view model, or null if the active pane is
            // not a map pane.
            base.OnClick();
            return;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }
    }


}
