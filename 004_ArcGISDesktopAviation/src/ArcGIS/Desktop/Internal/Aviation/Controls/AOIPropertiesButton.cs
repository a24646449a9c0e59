using ArcGIS.Desktop.Aviation;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Aviation.Controls
{
    //button used on the map ribbon tab to show map's IDmapPage.
    //A copy of MapPropertiesAndSettingsButton adapted to not show properties if no map is active
    internal class AOIPropertiesButton : Button
    {
        public AOIPropertiesButton()
        {
        }

        protected override void OnClick()
        {
            ShowProperties();
        }

        /// <summary>
        /// Only shows the page when the active view holds a map, so the button does nothing with no
        /// map open.
        /// </summary>
        internal static void ShowProperties()
        {
            // The map list holds just the active map, and the page is opened at the identification
            // page by its id.
            if (AviationModule.MappingInternal.ActiveMapView?.Map != null)
                // show/hide map Map Properties page.
                AviationModule.MappingInternal.ShowMapProperties(
                  new List<Map>() { AviationModule.MappingInternal.ActiveMapView.Map }, null, "esri_aviation_mapIDPage", true);
        }

    }
}
