using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ArcGIS.Desktop.Drone2Map.BatchProject.Jobs.Dnd
{
    /// <summary>
    /// A line at the top or bottom edge of a batch job entry, where a dragged entry goes.
    /// </summary>
    internal class BatchJobEntryAdorner : Adorner
    {
        private AdornerLayer _layer;

        public BatchJobEntryAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        public TocLayerAdornerPosition Position { get; set; }

        /// <summary>Shows the line at the current position.</summary>
        public void Update()
        {
            if (_layer == null)
            {
                _layer = AdornerLayer.GetAdornerLayer(AdornedElement);
                _layer?.Add(this);
            }
            InvalidateVisual();
        }

        /// <summary>Takes the line off the entry.</summary>
        public void Remove()
        {
            _layer?.Remove(this);
            _layer = null;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var size = AdornedElement.RenderSize;
            double y = Position == TocLayerAdornerPosition.Top ? 0 : size.Height;
            drawingContext.DrawLine(new Pen(SystemColors.HighlightBrush, 2), new Point(0, y), new Point(size.Width, y));
        }
    }
}
