using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

//https://en.wikipedia.org/wiki/Plotting
namespace ArcGIS.Desktop.DataEngineering
{
    /// <summary>
    /// Mimics the screen behavior in MS Excel with a plot of a worksheet cell.
    /// </summary>
    /// <remarks>Don't set the width or height. Flip upside down to get the y positive upward.</remarks>
    public abstract class ContainerPlot
    {
        /// <summary>
        /// The X minimum
        /// </summary>
        public double XMin;
        /// <summary>
        /// The X maximum
        /// </summary>
        public double XMax = 1;

        /// <summary>
        /// Number of data points in a series
        /// </summary>
        public int N;

        /// <summary>
        /// Min value in the data series
        /// </summary>
        public double YMin;
        /// <summary>
        /// Max value in the data series
        /// </summary>
        public double YMax = 1;

        /// <summary>
        /// Height in graphics units of the bounding rectangle for the image. Not the height of the plot region.
        /// </summary>
        public int Width, Height;

        /// <summary>
        /// The plot's origin relative to containing bounding rectangle
        /// </summary>
        public double OrigX, OrigY;

        /// <summary>
        /// Horizontal scaling factor 
        /// </summary>
        public double scaleX = 1;
        /// <summary>
        /// Vertical scaling factor 
        /// </summary>
        public double scaleY = 1;

        /// <summary>
        /// Generated points
        /// </summary>
        public List<double> Data = new List<double>();
        /// <summary>
        /// Generated labels
        /// </summary>
        public List<string> Labels = new List<string>();
        /// <summary>
        /// Generated index
        /// </summary>
        public List<int> Indices = new List<int>();

        public int gapX = 10, gapY = 10;//bottom and left margins for labels/axis etc.
        public int NWidth, NHeight;//width and height of the valid plot region in screen units
        public double AxisXOrigin, AxisYOrigin;
        public int hgapX, hgapY;
        public double diff;

        public System.Windows.FlowDirection Flow;

        /// <param name="dataInfo">Description of plot (LINE, POINT, BAR, HIST), data, labels etc.</param>
        /// <param name="height">Height of plot area</param>
        /// <param name="width">Width of plot area</param>
        /// <param name="gx">Left margin</param>
        /// <param name="gy">Bottom margin</param>
        public ContainerPlot(string dataInfo, int height = 32, int width = 130, int gx = 8, int gy = 12)
        {
            Width = width;
            Height = height;

            gapX = gx;
            gapY = gy;
            string line = "";
            string label = "";
            string idx = "";
            string min = "";
            string max = "";
            Flow = ArcGIS.Desktop.Framework.FrameworkApplication.FlowDirection;
            if (dataInfo != null && dataInfo != "")
            {
                // Segments are split on '|' and matched by substring, so a piece containing a
                // keyword anywhere is taken; a later piece with the same keyword replaces an
                // earlier one.
                string[] pieces = dataInfo.Split('|');
                foreach (string s in pieces)
                {
                    if (s.Contains("DATA"))
                        line = s.Replace("DATA:", "");
                    if (s.Contains("LABELS"))
                        label = s.Replace("LABELS:", "");
                    if (s.Contains("INDICES"))
                        idx = s.Replace("INDICES:", "");
                    if (s.Contains("INDICES"))
                        idx = s.Replace("INDICES:", "");
                    if (s.Contains("XMAX"))
                        max = s.Replace("XMAX:", "");
                    if (s.Contains("XMIN"))
                        min = s.Replace("XMIN:", "");
                }
            }
            //process the data bits
            if (line != string.Empty)
            {
                string[] seg1 = line.Split(';');
                // Each list is expected to end with ';', so the last split element is dropped. A
                // list without the trailing ';' loses its last real value, and an empty list
                // leaves a zero-length array.
                Array.Resize(ref seg1, seg1.Length - 1);//final element will be empty so just truncate
                foreach (string s in seg1)
                {
                    double y = 0.0;
                    // Null markers become 0, so they pull YMin down to 0 and draw as zero-height
                    // entries rather than being skipped.
                    if (s == "-214748364" || s == "Null" || s == "NaT") //-214748364 = INT NULL representation in SQL (or dBASE)
                    {
                        Data.Add(0);
                    }
                    else
                    {
                        // A value that fails to parse leaves y at 0 and is still added, keeping
                        // positions aligned with labels and indices.
                        double.TryParse(s, out y);
                        Data.Add(y);
                    }
                }
                // Only the data is reversed for right-to-left layout; Labels and Indices keep
                // their original order, so index i no longer pairs across the lists.
                if (Flow == FlowDirection.RightToLeft)
                    Data.Reverse();
            }
            if (label != string.Empty)
            {
                string[] seg1 = label.Split(';');
                Array.Resize(ref seg1, seg1.Length - 1);
                foreach (string s in seg1)
                {
                    Labels.Add(s);//strings, no need to convert
                }
            }
            if (idx != string.Empty)
            {
                string[] seg1 = idx.Split(';');
                Array.Resize(ref seg1, seg1.Length - 1);
                foreach (string s in seg1)
                {
                    int y = 0;
                    int.TryParse(s, out y);
                    Indices.Add(y);
                }
            }

            if (max != string.Empty)
            {
                // A failed parse sets XMax to 0 rather than keeping the default of 1.
                double.TryParse(max, out XMax);
            }
            if (min != string.Empty)
            {
                double.TryParse(min, out XMin);
            }
            // Must run after Data is filled, because the Y range, N and the scale factors are all
            // derived from it.
            CalculateProportions();
        }
        #region Screen Conversion

        /// <summary>
        /// Converts picture x to screen x
        /// </summary>
        public double Rx(double Xc)
        {
            return OrigX + Xc;
        }

        /// <summary>
        /// Converts picture y to screen y. Required because the Y axis from MS Excel and TOC is positive upward.
        /// </summary>
        public double Ry(double Yc)
        {
            // Flips the y axis and lifts it by half the bottom margin. With Height 32 and gapY 12,
            // logical y 0 maps to screen 26 and y 20 maps to 6.
            return Height - (Yc + hgapY);
        }

        /// <summary>
        /// Converts logical picture points to MS Excel screen points
        /// </summary>
        public Point CPoint(double Xc, double Yc)
        {
            return new Point(Rx(Xc), Ry(Yc));
        }
        #endregion

        private void CalculateProportions()
        {
            // Integer division, so an odd margin loses its remainder; gapX 9 gives hgapX 4.
            hgapX = gapX / 2;//split the margins left-right and up-down use half now and half later
            hgapY = gapY / 2;

            OrigX = hgapX;
            OrigY = Height - hgapY;

            // With no data, YMin and YMax keep their defaults of 0 and 1.
            if (Data.Count > 0)
            {
                YMax = (Data.Max());
                YMin = (Data.Min());
            }

            diff = YMax - YMin;
            // if there's a flat line (no change) then the difference will be zero
            if (diff == 0)
                diff = 1;

            N = Data.Count;
            NWidth = Width - gapX;
            NHeight = Height - gapY;

            // With no data N is 0 and scaleX becomes positive infinity; the plots only use it
            // after checking N > 0.
            scaleX = NWidth / (double)N;
            // With the defaults, 32 high and gy 12, NHeight is 20, so a range of 0 to 50 gives
            // scaleY 0.4.
            scaleY = NHeight / diff;

            AxisXOrigin = OrigX;
            AxisYOrigin = OrigY + (YMin * scaleY);
        }

        public PathGeometry GetLine(double Xc1,//start point
                                         double Yc1,
                                         double Xc2,//end point
                                         double Yc2)
        {
            PathFigure pathFigure = new PathFigure();
            pathFigure.StartPoint = CPoint(Xc1, Yc1);
            pathFigure.Segments.Add(new LineSegment(CPoint(Xc2, Yc2), true));
            PathGeometry gv = new PathGeometry();
            gv.Figures.Add(pathFigure);
            return gv;
        }

        public abstract GeometryGroup GetPlot();

    }

    public class HistogramPlot : ContainerPlot
    {
        public HistogramPlot(string data)
            : base(data)
        {
        }

        private PathGeometry GeXAxis()
        {
            return GetLine(0, 0, NWidth, 0);
        }

        private PathGeometry GeYAxis()
        {
            if (Flow == FlowDirection.RightToLeft)
                return GetLine(NWidth, 0,
                                     NWidth, NHeight);
            else
                return GetLine(0, 0,
                                     0, NHeight);
        }

        public override GeometryGroup GetPlot()
        {
            GeometryGroup geometryGroup = new GeometryGroup();
            geometryGroup.Children.Add(GeXAxis());
            // Bars are scaled from zero to YMax, not from YMin, which overrides the base scaleY.
            // If YMax is 0 the result is infinite or NaN, and a negative YMax gives a negative
            // scale.
            scaleY = NHeight / YMax;
            if (N > 0)
            {
                // Each bar fills its whole slot with no gap between bars; width 130 and gx 8 with
                // 4 values give dx 30.5.
                double dx = NWidth / (double)(N);

                var points = new List<double>();
                for (int i = 0; i < N; i++)
                {
                    double sy = Data[i] * scaleY;
                    double xc = i * dx;
                    RectangleGeometry rg = new RectangleGeometry()
                    {
                        Rect = new Rect(Rx(xc), Ry(Math.Max(sy, 0)), dx, Math.Abs(sy))
                    };
                    geometryGroup.Children.Add(rg);
                }
            }
            return geometryGroup;
        }
    }

    public class LinePlot : ContainerPlot
    {
        public LinePlot(string data)
            : base(data)
        {
        }
        PathGeometry GeXAxis()
        {
            return GetLine(0, 0, NWidth, 0);

        }

        private PathGeometry GeYAxis()
        {
            if (Flow == FlowDirection.RightToLeft)
                return GetLine(NWidth, 0,
                                     NWidth, NHeight);
            else
                return GetLine(0, 0,
                                     0, NHeight);
        }

        public override GeometryGroup GetPlot()
        {
            GeometryGroup geometryGroup = new GeometryGroup();

            if (N > 0)
            {
                double px = NWidth / (double)(N);
                // Points are centred in their slots; with NWidth 122 and N 4, px is 30.5 and the x
                // positions are 15.25, 45.75, 76.25 and 106.75.
                double offset = px * 0.5;
                double radius = px * 0.1;
                // A lone point would get a radius of a tenth of the full width, so it is fixed at
                // 1 and drawn at the left edge.
                if (N == 1)
                {
                    radius = 1;
                }
                // Line points are offset by YMin, so the lowest value sits on the axis, unlike
                // bars and histograms, which measure from zero.
                double py = (Data[0] - YMin) * scaleY;
                double xc = offset;
                PathFigure pathFigure = new PathFigure();
                pathFigure.IsClosed = false;
                pathFigure.IsFilled = false;
                Point start = CPoint(xc, py);
                if (N == 1)
                {
                    start = CPoint(0, py);
                }
                pathFigure.StartPoint = start;

                // The first marker is placed at start, so it matches the path start point even in
                // the N == 1 case.
                EllipseGeometry gv = new EllipseGeometry(start, radius, radius);
                geometryGroup.Children.Add(gv);
                for (int i = 1; i < N; i++)
                {
                    py = (Data[i] - YMin) * scaleY;
                    xc = i * px + offset;
                    Point p = CPoint(xc, py);
                    pathFigure.Segments.Add(new LineSegment(p, true));
                    EllipseGeometry ell = new EllipseGeometry(p, radius, radius);
                    geometryGroup.Children.Add(ell);
                }

                PathGeometry path = new PathGeometry();
                path.Figures.Add(pathFigure);
                geometryGroup.Children.Add(path);
            }
            return geometryGroup;
        }

    }

    public class BarPlot : ContainerPlot
    {
        public BarPlot(string data)
            : base(data)
        {
        }

        PathGeometry GeXAxis()
        {
            return GetLine(0, 0, NWidth, 0);
        }

        private PathGeometry GeYAxis()
        {
            if (Flow == FlowDirection.RightToLeft)
                return GetLine(NWidth, 0,
                                     NWidth, NHeight);
            else
                return GetLine(0, 0,
                                     0, NHeight);
        }

        public override GeometryGroup GetPlot()
        {
            GeometryGroup geometryGroup = new GeometryGroup();

            scaleY = NHeight / YMax;
            if (N > 0)
            {
                double px = NWidth / (double)(N);
                // A fifth of each slot is left empty, split evenly on both sides of the bar.
                double gapSpacing = px * 0.2;
                var points = new List<double>();
                for (int i = 0; i < N; i++)
                {
                    double py = Data[i] * scaleY;
                    double xc = i * px + gapSpacing / 2;
                    // A single bar is moved to the left edge, so its right-side gap is empty
                    // space.
                    if (N == 1)
                        xc = 0;
                    RectangleGeometry rg = new RectangleGeometry();
                    rg.Rect = new Rect(Rx(xc), Ry(Math.Max(py, 0)), px - gapSpacing, Math.Abs(py));
                    geometryGroup.Children.Add(rg);
                }
            }

            return geometryGroup;
        }
    }

    /// <summary>
    /// Renders the recipe in Data as a WPF shape; stroke and fill come from the usual Shape
    /// properties.
    /// </summary>
    public class MiniPlot : System.Windows.Shapes.Shape
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data",
                                        typeof(String),
                                        typeof(MiniPlot),
                                        new PropertyMetadata("", new PropertyChangedCallback(Data_PropertyChanged)));

        public String Data
        {
            get { return (String)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                // Called by WPF whenever it needs the geometry; the plot is rebuilt from the
                // recipe each time.
                return GetShape(this.Data);
            }
        }

        static void Data_PropertyChanged(DependencyObject d,
                                         DependencyPropertyChangedEventArgs e)
        {
            ((MiniPlot)d).InvalidateVisual();
        }

        /// <summary>
        /// receive a recipe and deliver a plot
        /// </summary>
        public GeometryGroup GetShape(string data)
        {
            // An empty or unrecognised recipe still yields a histogram with no data, which draws
            // only its x axis.
            ContainerPlot p = new HistogramPlot("");
            if (data == null) data = "";
            // The checks are not exclusive; a recipe containing several type tags is drawn as the
            // last match, in the order histogram, bar, line.
            if (data.Contains("HISTOGRAM|"))
                p = new HistogramPlot(data);
            if (data.Contains("BAR|"))
                p = new BarPlot(data);
            if (data.Contains("LINE|"))
                p = new LinePlot(data);

            return p.GetPlot();
        }
    }
}
