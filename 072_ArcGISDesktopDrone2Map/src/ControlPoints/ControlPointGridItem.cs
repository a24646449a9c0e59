/*
 * Wraps one ControlPoint as a grid row and adds an IsVisible flag that starts true; both
 * properties raise change notifications through SetProperty.
 */
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Framework.Contracts;
namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
    internal class ControlPointGridItem : PropertyChangedBase
    {
        private ControlPoint _controlPoint;
        private bool _isVisible = true;

        internal ControlPointGridItem(ControlPoint cp)
        {
            ControlPoint = cp;
        }

        public ControlPoint ControlPoint
        {
            get => _controlPoint;
            // The setter is private, so the wrapped point is set only by the constructor and
            // cannot be replaced from outside.
            private set => SetProperty(ref _controlPoint, value);
        }
        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }
    }
}
