/*
 * Exposes a ControlPoint to the interop layer, replacing missing data with sentinels: empty
 * strings for absent text, and double.MinValue or int.MinValue for absent numbers. Position
 * getters read through the SpatialControlPoint view, so any other ControlPoint subtype reports
 * double.MinValue coordinates.
 */
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ServiceContracts;
using System;

namespace ArcGIS.Desktop.Drone2Map.Interops
{
    class ControlPointInterop : IControlPointInterop
    {
        private ControlPoint _cp;

        /// <summary>
        /// Re-evaluated on every access; it is null when _cp is not a SpatialControlPoint, which
        /// triggers the coordinate sentinels below.
        /// </summary>
        private SpatialControlPoint _scp => _cp as SpatialControlPoint;

        internal ControlPointInterop(ControlPoint cp)
        {
            _cp = cp;
        }

        public string GetId()
        {
            return _cp.Id ?? string.Empty;
        }

        public string GetName()
        {
            return _cp.Name ?? string.Empty;
        }

        public double GetLat()
        {
            return _scp?.Latitude ?? double.MinValue;
        }

        public double GetLon()
        {
            return _scp?.Longitude ?? double.MinValue;
        }

        public double GetElevation()
        {
            return _scp?.Elevation ?? double.MinValue;
        }

        public double GetXyAccuracy()
        {
            return _cp?.XYAccuracy ?? double.MinValue;
        }

        public double GetZAccuracy()
        {
            return _cp?.ZAccuracy ?? double.MinValue;
        }

        public int GetImageLinkCount()
        {
            return _cp?.ImageLinks ?? int.MinValue;
        }

        public int GetControlTypeId()
        {
            // Only a CheckPoint control type maps to the check-point template id. Every other
            // type, and a null point, falls back to the control-point id.
            if (_cp?.ControlType.Type == ControlType.CheckPoint)
            {
                return (int)CatalogDatasetTemplateType.esri2mCheckPoint;
            }
            return (int)CatalogDatasetTemplateType.esri2mControlPoint;
        }        
    }
}
