/*
 * Fills a layer's context menu with timeline actions when it opens: a separator, buttons for
 * adding the layer to the current or a new timeline, and a button for its time properties. Nothing
 * is added unless the active table of contents has selected layers. Under one product ID, the
 * time-series capability must also be enabled.
 */
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;

using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Timelines.Controls
{
    internal sealed class LayerTimelineDynamicMenu : DynamicMenu
    {
        protected override void OnPopup()
        {
            var selectedLayers = Common.Modules.InternalMappingModule?.ActiveTOC?.SelectedLayers;
            if (selectedLayers == null)
            {
                return;
            }

            if (selectedLayers.Count == 0)
            {
                return;
            }

            // Other product IDs skip the capability check and go straight to adding the items.
            if (string.Equals(FrameworkApplication.ProductID, "ElraVo"))
            {
                var capabilitiesCheckProvider = IntelCapabilitiesCheckModule.InstanceCapabilitiesCheckModule;
                if (capabilitiesCheckProvider == null)
                {
                    return;
                }

                if (!capabilitiesCheckProvider.AreCapabilitiesEnabled(IntelligenceCapabilitiesFlags.TimeSeries))
                {
                    return;
                }
            }

            AddSeparator();
            AddReference("esri_intel_timeline_layerAddToCurrentTimelineButton");
            AddReference("esri_intel_timeline_layerAddToNewTimelineButton");
            AddReference("esri_intel_controls_layerTimePropertiesButton");
        }
    }
}
