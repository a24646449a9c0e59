/*
 * Fills a stand-alone table's context menu with timeline actions on popup: a separator, buttons
 * for adding the table to the current or a new timeline, and a button for its time properties. The
 * menu stays empty when the active table of contents gives no selection list. Under one product
 * ID, it also stays empty when the time-series capability is off.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Timelines.Controls
{
    internal sealed class StandaloneTableTimelineDynamicMenu : DynamicMenu
    {
        protected override void OnPopup()
        {
            var selectedLayers = Common.Modules.InternalMappingModule?.ActiveTOC?.SelectedLayers;
            if (selectedLayers == null)
            {
                return;
            }

            // Only a null selection list stops the menu here, so an empty but non-null list still
            // lets the items appear.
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
            AddReference("esri_intel_timeline_standaloneTableAddToCurrentTimelineButton");
            AddReference("esri_intel_timeline_standaloneTableAddToNewTimelineButton");
            AddReference("esri_intel_controls_standaloneTableTimePropertiesButton");
        }
    }
}
