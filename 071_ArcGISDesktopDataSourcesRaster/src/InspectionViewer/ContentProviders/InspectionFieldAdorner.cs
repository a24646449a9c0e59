/*
 * Marks the drop position during field drag-and-drop by drawing a 4-unit vertical line down the
 * left edge of the adorned element. The constructor attaches the adorner to the element's adorner
 * layer, Update redraws and shows it, and Remove only hides it so the same instance can be shown
 * again.
 */
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders
{
    /// <summary>
    /// Adorner for DND operation
    /// </summary>
    internal class InspectionFieldAdorner : Adorner
    {
        private AdornerLayer _adornerLayer;

        public InspectionFieldAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            // GetAdornerLayer returns null when no layer exists above the element; Add is then
            // skipped, and any exception Update raises is swallowed by its catch.
            _adornerLayer = AdornerLayer.GetAdornerLayer(AdornedElement);

            _adornerLayer?.Add(this);
        }

        internal void Update()
        {
            try
            {
                _adornerLayer.Update(this.AdornedElement);
                this.Visibility = Visibility.Visible;
            }
            catch
            {
            }
        }

        public void Remove()
        {
            try
            {
                Visibility = Visibility.Hidden;
            }
            catch
            {
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Rect r = new Rect(AdornedElement.RenderSize);
            // The brush is looked up in the application resources; the as cast yields null if the
            // resource is not a SolidColorBrush.
            Pen p = new Pen(Application.Current.Resources["Esri_Blue10a_Brush"] as SolidColorBrush, 4);

            drawingContext.DrawLine(p, r.TopLeft, r.BottomLeft);
        }
    }
}
