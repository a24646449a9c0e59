/*
 * Builds small WPF vector icons as DrawingImages: two arrows filled with a caller-chosen color,
 * and two sort triangles painted with a brush looked up in application resources. Each method
 * parses path geometry, wraps it in a drawing and returns a new image on every call.
 */
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons
{
    internal static class ComparisonsImages
    {
        #region "ColorDialog"
        public static DrawingImage StatsBelow16_Colored(Color c)
        {
            DrawingGroup grp = new DrawingGroup();

            // The transparent 16x16 squares fix the drawing's bounds, so the downward arrow (x 5
            // to 11, y 3 to 14) keeps its place inside a 16-pixel icon instead of being cropped to
            // its own extent.
            grp.Children = new DrawingCollection(new GeometryDrawing[]
                {
                    new GeometryDrawing(Brushes.Transparent, null, Geometry.Parse("F1M0,0L16,0 16,16 0,16z")),
                    new GeometryDrawing(new SolidColorBrush(c), null, Geometry.Parse("F1M 8,14 L 5,10 7,10 7,3 9,3 9,10 11,10 8,14z")),
                    new GeometryDrawing(Brushes.Transparent, null, Geometry.Parse("F1M0,0L16,0 16,16 0,16z"))

                });

            DrawingImage dimg = new DrawingImage(grp);
            // Freezing makes the image read-only, so it can be shared across threads without
            // change tracking.
            dimg.Freeze();
            return dimg;
        }
        
        public static DrawingImage StatsAbove16_Colored(Color c)
        {
            DrawingGroup grp = new DrawingGroup();

            // Same frame as the downward icon, but the arrow's tip sits at y 2, pointing up.
            grp.Children = new DrawingCollection(new GeometryDrawing[]
                {
                    new GeometryDrawing(Brushes.Transparent, null, Geometry.Parse("F1M0,0L16,0 16,16 0,16z")),

                    //arrow
                    new GeometryDrawing(new SolidColorBrush(c), null, Geometry.Parse("F1M 9,6 L 9,13 7,13 7,6 5,6 8,2 11,6 9,6z")),
                    new GeometryDrawing(Brushes.Transparent, null, Geometry.Parse("F1M0,0L16,0 16,16 0,16z"))
                });

            DrawingImage dimg = new DrawingImage(grp);
            dimg.Freeze();
            return dimg;
        }
        #endregion "ColorDialog"

        //Sort Descending
        public static DrawingImage SortDescending16_Colored()
        {
            // With no framing square, the image is sized to the triangle's own bounds: 8 by 4,
            // widened by the pen. The tip at y 6 points down.
            Geometry triangleGeometry = Geometry.Parse("M1 2 L5 6 L9 2 Z");
            // FindResource throws if the key is missing, and the as cast gives null when the
            // resource is not a SolidColorBrush. These images are not frozen.
            var blackBrush = Application.Current.FindResource("Esri_Black_Brush") as SolidColorBrush;

            return new DrawingImage(new GeometryDrawing
            {
                Geometry = triangleGeometry,
                Pen = new Pen(blackBrush, 1.0),
                Brush = blackBrush
            });
        }
        
        //Sort Ascending
        public static DrawingImage SortAscending16_Colored()
        {
            // Mirrors the descending triangle, with its apex at y 2 so it points up.
            Geometry triangleGeometry = Geometry.Parse("M1 6 L5 2 L9 6 Z");
            var blackBrush = Application.Current.FindResource("Esri_Black_Brush") as SolidColorBrush;

            return new DrawingImage(new GeometryDrawing
            {
                Geometry = triangleGeometry,
                Pen = new Pen(blackBrush, 1.0),
                Brush = blackBrush
            });
        }
    }
}
