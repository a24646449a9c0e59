/*
 * Presents one image link of a control point to the interop layer, together with the owning point
 * and an image id the caller supplies. Every getter tolerates a null link or point, returning an
 * empty string or 0.0 instead. The image name is computed once in the constructor from the link's
 * path.
 */
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ServiceContracts;
using System.IO;

namespace ArcGIS.Desktop.Drone2Map.Interops
{
    class ImageLinkInterop : IImageLinkInterop
    {
        ImageLink _imageLink;
        string _imageName;
        string _imageId;
        ControlPoint _controlPoint;

        internal ImageLinkInterop(ControlPoint controlPoint, ImageLink imageLink, string imageId)
        {
            _imageLink = imageLink;
            _imageId = imageId;
            _controlPoint = controlPoint;
            // The name is the file name without extension; for example, a path ending in
            // IMG_0042.JPG gives IMG_0042, while a null, empty or whitespace path gives an empty
            // string.
            _imageName = !string.IsNullOrWhiteSpace(_imageLink?.ImagePath) ? Path.GetFileNameWithoutExtension(_imageLink.ImagePath) : string.Empty;
        }

        public string GetId()
        {
            return _imageLink?.Id ?? string.Empty;            
        }

        public string GetControlId()
        {
            return _controlPoint?.Id ?? string.Empty;
        }

        public string GetImageId()
        {
            return _imageId ?? string.Empty;
        }

        public string GetImagePath()
        {
            return _imageLink?.ImagePath ?? string.Empty;
        }

        public string GetImageName()
        {
            return _imageName ?? string.Empty;
        }

        public double GetScale()
        {
            return _imageLink?.Scale ?? 0.0;
        }

        public double GetX()
        {
            return _imageLink?.X ?? 0.0;
        }

        public double GetY()
        {
            return _imageLink?.Y ?? 0.0;
        }

        public int GetLinkType()
        {
            // The value is constant and does not depend on the link.
            return (int)ServiceContracts.ImageLinkType.Unknown;
        }

        public bool HasGeolocation()
        {
            // Callers can check this first, because GetGeoX and GetGeoY return 0.0 both when there
            // is no geolocation and when it actually lies at zero.
            return (_imageLink?.Geolocation != null);
        }

        public double GetGeoX()
        {
            return _imageLink?.Geolocation?.X ?? 0.0;
        }

        public double GetGeoY()
        {
            return _imageLink?.Geolocation?.Y ?? 0.0;
        }
    }
}
