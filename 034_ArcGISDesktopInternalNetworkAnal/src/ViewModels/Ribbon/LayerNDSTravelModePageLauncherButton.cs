/*
 * Ribbon button that opens the travel mode property page for the one network analyst layer tied to
 * the current selection, using the shared launcher in PropertyPageLauncherButtonBase.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class LayerNDSTravelModePageLauncherButton : PropertyPageLauncherButtonBase
    {
        protected override void ShowPropertyPage()
        {
            // The returned task is discarded, so the click neither waits for the page nor learns
            // whether it opened.
            _ = PropertyPageLauncherButtonBase.ShowPropertyPage("esri_mapping_naLayerTravelModePropertyPage");
        }
    }
}
