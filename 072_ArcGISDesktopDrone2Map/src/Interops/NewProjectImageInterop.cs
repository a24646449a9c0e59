/*
 * Adapts an OMDroneProjectImage for the interop layer, substituting sentinels for missing data:
 * empty strings for text and double.MinValue for numbers. Altitude and per-axis horizontal
 * accuracy fall back from the more specific value to a general one. Every wrapped image is
 * reported as enabled.
 */
using ArcGIS.Desktop.Drone2Map.Image.Model.OM;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Interops
{
    class NewProjectImageInterop : INewProjectImageInterop 
    {
        private OMDroneProjectImage _image;        

        internal NewProjectImageInterop(OMDroneProjectImage image)
        {
            _image = image;
        }

        public string GetCameraIdentifier()
        {
            return _image?.CameraIdentifier ?? string.Empty;
        }

        public string GetImagePath()
        {
            return _image?.Path ?? string.Empty;
        }
        public string GetImageName()
        {
            return _image?.Name ?? string.Empty;
        }

        public double GetLat()
        {
            return _image?.Latitude ?? double.MinValue;
        }

        public double GetLon()
        {
            return _image?.Longitude ?? double.MinValue;
        }

        public double GetAlt()
        {
            // Adjusted altitude takes precedence over raw altitude; for example, adjusted null and
            // altitude 120 gives 120, and both null gives double.MinValue.
            return _image?.AdjustedAltitude ?? _image?.Altitude ?? double.MinValue;
        }

        public double GetRelativeAlt()
        {
            return _image?.RelativeAltitude ?? double.MinValue;
        }

        public double GetOmega()
        {
            return _image?.Omega ?? double.MinValue;
        }

        public double GetPhi()
        {
            return _image?.Phi ?? double.MinValue;
        }

        public double GetKappa()
        {
            return _image?.Kappa ?? double.MinValue;
        }

        public double GetYaw()
        {
            return _image?.Yaw ?? double.MinValue;
        }

        public double GetPitch()
        {
            return _image?.Pitch ?? double.MinValue;
        }

        public double GetRoll()
        {
            return _image?.Roll ?? double.MinValue;
        }

        public double GetXAccuracy()
        {
            // A per-axis accuracy falls back to the shared XY accuracy; for example, XAccuracy
            // null and XYAccuracy 0.05 gives 0.05. GetYAccuracy follows the same rule.
            return _image.XAccuracy ?? _image.XYAccuracy ?? double.MinValue;
        }

        public double GetYAccuracy()
        {
            return _image.YAccuracy ?? _image.XYAccuracy ?? double.MinValue;
        }

        public double GetZAccuracy()
        {
            return _image?.ZAccuracy ?? double.MinValue;
        }

        /// <summary>
        /// Formatted datetime string of the capture time of the image
        /// </summary>
        /// <returns></returns>
        public string GetDateTaken()
        {
            // ToString uses the current culture's default format, so the text depends on machine
            // settings. A null image gives an empty string.
            return _image?.DateTaken.ToString() ?? string.Empty;
        }


        public bool IsEnabled()
        {
            return true;
        }

        public bool HasRelativeAlt()
        {
            // Lets callers tell a real relative altitude from the double.MinValue sentinel of
            // GetRelativeAlt. A null image gives false.
            return _image?.RelativeAltitude.HasValue == true;
        }
    }
}
