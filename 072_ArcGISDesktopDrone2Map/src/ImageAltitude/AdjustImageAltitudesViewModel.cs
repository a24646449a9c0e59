using ArcGIS.Desktop.Drone2Map.ImageAltitude.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.UI;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.ImageAltitude
{
    /// <summary>
    /// The adjust image altitudes dialog: the images to adjust are the selected image centers.
    /// </summary>
    internal class AdjustImageAltitudesViewModel : ViewModelBase
    {
        private bool _useMetadata;

        /// <summary>
        /// Whether the altitudes in the images' metadata are used.
        /// </summary>
        public bool UseMetadata
        {
            get => _useMetadata;
            set => SetProperty(ref _useMetadata, value, () => UseMetadata);
        }

        /// <summary>
        /// The metadata is used by default when the project's images carry a relative altitude.
        /// </summary>
        internal Task SetDefaultsAsync()
        {
            var images = Drone2MapModule.Instance.D2MService.CurrentD2MProject?.ProjectImages;
            UseMetadata = images != null && images.Any(x => x?.RelativeAltitude != null);
            return Task.CompletedTask;
        }

        /// <summary>
        /// True when image centers are selected in the map; otherwise the user is told a selection is required.
        /// </summary>
        internal async Task<bool> CheckForSelectionAsync()
        {
            if (Drone2MapModule.Instance.D2MService.CurrentD2MProject is MapSupportDroneProject msdp
                && await msdp.GetImageCentersMapLayerAsync() is BasicFeatureLayer layer
                && (layer.GetSelection()?.GetCount() ?? 0) > 0)
            {
                return true;
            }

            UIUtils.ShowMessageBox(AdjustImageAltitudeStrings.SelectionRequired, AdjustImageAltitudeStrings.AdjustImageAltitudes, MessageBoxButton.OK, MessageBoxImage.Information);
            return false;
        }
    }
}
