/*
 * On popup, adds a single button for opening the timeline view. The button is added only if the
 * intelligence capability provider exists and reports the data store capability as enabled;
 * otherwise the menu stays empty.
 */
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Timelines.Controls
{
    internal sealed class MappingTimelineLayerDynamicMenu : DynamicMenu
    {
        protected override void OnPopup()
        {
            var capabilitiesCheckProvider = IntelCapabilitiesCheckModule.InstanceCapabilitiesCheckModule;
            if (capabilitiesCheckProvider == null)
            {
                return;
            }

            if (!capabilitiesCheckProvider.AreCapabilitiesEnabled(IntelligenceCapabilitiesFlags.Datastore))
            {
                return;
            }

            AddReference("esri_intel_controls_openTimelineNextGenButton");
        }
    }
}
