using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
    /// <summary>
    /// The view model of a swatch control that shows one photo (swatch) of a control point.
    /// </summary>
    internal class ControlPointSwatchViewModel : ViewModelBase
    {
        private ControlPoint _gcp;
        private string _currentControlSwatch;

        internal ControlPointSwatchViewModel(ControlPoint gcp, string swatchPath)
        {
            _gcp = gcp;
            _currentControlSwatch = swatchPath;
        }

        /// <summary>
        /// The control point whose photo is shown.
        /// </summary>
        public ControlPoint Gcp
        {
            get => _gcp;
            set => SetProperty(ref _gcp, value);
        }

        /// <summary>
        /// The path of the photo shown.
        /// </summary>
        public string CurrentControlSwatch
        {
            get => _currentControlSwatch;
            set => SetProperty(ref _currentControlSwatch, value);
        }
    }
}
