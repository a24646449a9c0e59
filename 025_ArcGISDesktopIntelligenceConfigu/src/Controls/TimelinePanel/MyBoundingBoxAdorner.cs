using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls.TimelinePanel
{
    /// <summary>
    /// Draws the box of a drag (rectangle selection or zoom) over the adorned timeline element.
    /// </summary>
    internal class MyBoundingBoxAdorner : Adorner
    {
        private static readonly Brush FillBrush = new SolidColorBrush(Color.FromArgb(0x40, 0x33, 0x99, 0xFF));
        private static readonly Pen OutlinePen = new Pen(new SolidColorBrush(Color.FromRgb(0x33, 0x99, 0xFF)), 1);

        private Rect _highlightArea;

        public MyBoundingBoxAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        /// <summary>
        /// The box in the adorned element's coordinates; setting it redraws the adorner.
        /// </summary>
        public Rect HighlightArea
        {
            get => _highlightArea;
            set
            {
                _highlightArea = value;
                InvalidateVisual();
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (_highlightArea.IsEmpty || _highlightArea.Width <= 0)
                return;
            drawingContext.DrawRectangle(FillBrush, OutlinePen, _highlightArea);
        }
    }
}
