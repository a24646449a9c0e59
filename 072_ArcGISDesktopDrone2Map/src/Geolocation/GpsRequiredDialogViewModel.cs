/*
 * Holds the images, coordinate system parameters and optional tag configuration that a
 * GPS-required dialog needs, and builds the inner GpsRequiredViewModel from them the first time
 * the property is read. That inner view model gets a close action that shuts whichever window
 * hosts this dialog view model. Disposal, whether explicit or from the finalizer, passes on to the
 * inner view model only if it was created.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Geolocation.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Drone2Map.Geolocation
{
    internal class GpsRequiredDialogViewModel : ViewModelBase, IDisposable
    {
        private GpsRequiredViewModel _gpsRequiredViewModel;
        private readonly ProjectImageTagConfiguration _projectImageTagConfiguration;
        private readonly CoordinateSystemParameters _coordinateSystemInfo;
        private readonly List<ImageInfo> _images;

        public GpsRequiredViewModel GpsRequiredViewModel
        {
            get
            {
                if (null == _gpsRequiredViewModel)
                {
                    _gpsRequiredViewModel = new GpsRequiredViewModel(_images, _projectImageTagConfiguration, _coordinateSystemInfo);
                    _gpsRequiredViewModel.CloseAction = () =>
                    {
                        // If no parenting window is found, nothing is closed.
                        DialogManager.FindParentingWindow(this)?.Close();
                    };
                }

                return _gpsRequiredViewModel;
            }
        }
        
        ~GpsRequiredDialogViewModel()
        {
            Dispose();
        }
        public void Dispose()
        {
            _gpsRequiredViewModel?.Dispose();
        }

        public GpsRequiredDialogViewModel(List<ImageInfo> images, CoordinateSystemParameters coordinateSystemInfo, ProjectImageTagConfiguration projectImageTagConfiguration = null)
        {
            _images = images;
            _coordinateSystemInfo = coordinateSystemInfo;
            // Stays null when the argument is omitted, and is passed on as null to the inner view
            // model.
            _projectImageTagConfiguration = projectImageTagConfiguration;
        }
    }
}
