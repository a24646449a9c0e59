/*
 * Holds one rectangle's position, size and fill color as properties that views can bind to. Each
 * property setter routes through the inherited SetProperty, which stores the value and raises a
 * change notification. The setters are internal, so code outside this assembly can only read the
 * values.
 */
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
    public class PaperCell : ViewModelBase
    {
        #region Fields
        private double _X;
        private double _Y;
        private double _Width;
        private double _Height;

        private Color _Color;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Assigns through the setters rather than the fields, so initial values take the same
        /// SetProperty path as later changes; width and height are not range-checked.
        /// </summary>
        internal PaperCell(double x, double y, double w, double h, Color c)
        {
            X = x;
            Y = y;
            Width = w;
            Height = h;
            Color = c;
        }
        #endregion Constructors
        public double X
        {
            get { return _X; }
            internal set
            {
                // The lambda identifies which property name the change notification reports.
                SetProperty(ref _X, value, () => X);
            }
        }
        public double Y
        {
            get { return _Y; }
            internal set
            {
                SetProperty(ref _Y, value, () => Y);
            }
        }
        public double Width
        {
            get { return _Width; }
            internal set
            {
                SetProperty(ref _Width, value, () => Width);
            }
        }
        public double Height
        {
            get { return _Height; }
            internal set
            {
                SetProperty(ref _Height, value, () => Height);
            }
        }

        public Color Color
        {
            get { return _Color; }
            internal set
            {
                SetProperty(ref _Color, value, () => Color);
            }
        }
    }
}
