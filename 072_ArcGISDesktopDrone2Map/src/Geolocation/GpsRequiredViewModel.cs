using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Geolocation.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Geolocation
{
    /// <summary>
    /// The content of the GPS required dialog: the images that were added, those of them without a
    /// GPS location, the tag configuration and coordinate system their locations are read with; the
    /// close command closes the dialog through CloseAction.
    /// </summary>
    internal class GpsRequiredViewModel : ViewModelBase, IDisposable
    {
        public GpsRequiredViewModel(List<ImageInfo> images, ProjectImageTagConfiguration projectImageTagConfiguration, CoordinateSystemParameters coordinateSystemInfo)
        {
            Images = images ?? new List<ImageInfo>();
            TagConfiguration = projectImageTagConfiguration;
            CoordinateSystemInfo = coordinateSystemInfo;
            CloseCommand = new RelayCommand(() => CloseAction?.Invoke());
        }

        public IReadOnlyList<ImageInfo> Images { get; }

        public IReadOnlyList<ImageInfo> ImagesWithoutGps => Images.Where(x => x != null && !x.HasGps).ToList();

        public ProjectImageTagConfiguration TagConfiguration { get; }

        public CoordinateSystemParameters CoordinateSystemInfo { get; }

        public RelayCommand CloseCommand { get; }

        public Action CloseAction { get; set; }

        public void Dispose()
        {
            CloseCommand?.Disconnect();
            CloseAction = null;
        }
    }
}
