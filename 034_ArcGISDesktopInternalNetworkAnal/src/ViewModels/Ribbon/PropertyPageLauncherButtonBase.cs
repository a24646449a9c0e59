/*
 * Base for ribbon buttons that open a specific layer property page. A click calls the subclass's
 * ShowPropertyPage, which normally passes its page ID to the static helper. The helper opens the
 * page only when exactly one network analyst layer is associated with the active map view's
 * selection.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal abstract class PropertyPageLauncherButtonBase : Button
    {
        /// <summary>
        /// Subclasses choose which page ID to open.
        /// </summary>
        protected abstract void ShowPropertyPage();

        protected override void OnClick()
        {
            ShowPropertyPage();
        }

        /// <summary>
        /// Returns a completed false task without showing anything when the selection yields zero
        /// or several network analyst layers. Otherwise it returns the task from
        /// ShowLayerProperties for the single layer.
        /// </summary>
        internal static Task<bool> ShowPropertyPage(string proppageID)
        {
            var activeLayers =
                (NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView?.Map).GetNetworkAnalystLayersAssociatedWithSelection(true)
                .Select(nalyr => (Layer)nalyr).ToList();
            if (activeLayers.Count != 1)
            {
                return Task.FromResult(false);
            }

            return NetworkAnalysisTransportationModule.MappingInternal
                .ShowLayerProperties(activeLayers, null, proppageID, true);
        }
    }
}
