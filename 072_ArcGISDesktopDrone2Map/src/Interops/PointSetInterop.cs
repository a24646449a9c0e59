/*
 * Wraps a PointSet for the interop layer as read-only getters. A null set or missing value yields
 * an empty string, or 0 for the link count; ControlPointInterop uses int.MinValue in that case.
 */
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Interops
{
    class PointSetInterop : IPointSetInterop
    {
        private readonly PointSet _control;

        internal PointSetInterop(PointSet control)
        {
            _control = control;
        }

        public string GetId()
        {
            return _control?.Id ?? string.Empty;
        }

        public string GetName()
        {
            return _control?.Name ?? string.Empty;
        }

        public string GetControlTypeName()
        {
            return _control?.ControlType?.Name ?? string.Empty;
        }

        public int GetImageLinkCount()
        {
            return _control?.ImageLinks ?? 0;
        }

    }
}
