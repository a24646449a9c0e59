/*
 * Drives an interactive search-sector graphic for a variogram. Three numeric parameters (direction
 * in geographic degrees, angular tolerance, and bandwidth in lags) become canvas points for the
 * sector's corner handles and one arc per lag, all inside a circle that fills the smaller side of
 * the canvas. Resize and set_lag supply the canvas size and lag settings and then recompute the
 * points. get_cmd recomputes them and packs the parameters into a set-searchdirection command. The
 * bound coordinate setters on the handles work the other way, turning a dragged point back into
 * new angle, bandwidth or tolerance values.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
    class VariogramSearchingSector : PropertyChangedBase
    {
        /// <summary>
        /// The angle is geographic: 0 points up the canvas and values grow clockwise. AngleMathGeo
        /// maps it to the mathematical angle used for drawing.
        /// </summary>
        paramUpDown _param_angle = new paramUpDown("VARIOGRAM2_ANGLE") { Key = "angle", Value = "0", _min = 0.0, _max = 360.0 };
        /// <summary>
        /// Half-angle of the sector on each side of the direction, in degrees.
        /// </summary>
        paramUpDown _param_tolerance = new paramUpDown("VARIOGRAM2_TOLERANCE") { Key = "tolerance", Value = 45.0.ToString(), _min = 1.0, _max = 90.0 };
        /// <summary>
        /// Bandwidth is measured in lags, not map units. set_lag caps it at the lag count, and
        /// get_cmd multiplies it by the lag size.
        /// </summary>
        paramUpDown _param_bandwidth = new paramUpDown("VARIOGRAM2_BANDWIDTH") { Key = "-", Value = 3.0.ToString(), _min = 0.5 };
        //--
        Point _pt0, _ptA, _ptB, _ptC, _ptD, _ptE;
        int _nlag = 1;
        /// <summary>
        /// Length of one lag in map units, used only to convert the bandwidth for the command.
        /// </summary>
        double _lag_size;
        /// <summary>
        /// Canvas width and height in pixels, and the circle radius, which is half the smaller of
        /// the two.
        /// </summary>
        double _w = 1.0, _h = 1.0, _r = 1.0;
        /// <summary>
        /// One arc per lag, replaced by a new list rather than edited in place.
        /// </summary>
        List<ellipse_item> _elipses;
        List<paramBase> _params;
        bool _isVisible;

        /// <summary>
        /// One lag arc: a circle of radius _r around the centre whose visible part runs from pt0
        /// (direction plus the half-angle) to pt1 (direction minus it). These points are relative
        /// to the centre, not offset onto the canvas.
        /// </summary>
        public class ellipse_item
        {
            internal Point _pt0, _pt1;
            internal double _r;

            public Point pt0 { get { return _pt0; } }
            public Point pt1 { get { return _pt1; } }
            public Size r { get { return new Size(_r, _r); } }
        }

        public VariogramSearchingSector()
        {
            _params = new List<paramBase>() { _param_angle, _param_tolerance, _param_bandwidth };
            _elipses = new List<ellipse_item>();
        }

        public void Resize(Size sz)
        {
            _w = sz.Width;
            _h = sz.Height;
            // Example: a 300 by 200 canvas gives radius 100, and update_points puts the centre at
            // (100, 100).
            _r = Math.Min(_w,_h)/2.0;
            //--
            update_points();

        }

        public void set_lag(int lag, double lag_size)
        {
            _nlag = lag;
            _lag_size = lag_size;

            // Bandwidth may not exceed the lag count, so the band is never wider than the radius.
            // This keeps dw / _r in update_points at or below 1 for Math.Asin.
            _param_bandwidth.set_max(_nlag);
            //--
            double d = ((double)_nlag - 0.5) / 20.0;
            d = Math.Round(d, 2);
            _param_bandwidth.set_delta(d);
            //--
            update_points();
        }

        /// <summary>
        /// While the sector is hidden, tolerance and bandwidth are sent as 0 and only the angle is
        /// kept. Otherwise the bandwidth is converted to map units, so 3 lags of size 250 give bw
        /// 750.
        /// </summary>
        public string get_cmd()
        {
            // Brings the graphic up to date with the parameters that are about to be sent.
            update_points();
            //--
            return wizard_vm.make_command("set-searchdirection", null,
                new XAttribute("angle", _param_angle.ValueT),
                new XAttribute("tolerance", _isVisible ? _param_tolerance.ValueT : 0),
                new XAttribute("bw", _isVisible ? (_param_bandwidth.ValueT * _lag_size) : 0));
        }

        /// <summary>
        /// Conversion factors pi/180 and 180/pi.
        /// </summary>
        static readonly double M_DEG_TO_RAD = 0.0174532925199432957692222550;
        static readonly double M_RAD_TO_DEG = 57.2957795130823208767981548;
        static double DegToRad(double angle) { return M_DEG_TO_RAD * angle; }
        static double RadToDeg(double angle) { return M_RAD_TO_DEG * angle; }
        /// <summary>
        /// Converts between geographic angles (clockwise from up) and mathematical angles
        /// (counter-clockwise from the right) as 90 minus the angle, wrapped into 0..360. The same
        /// formula works in both directions, e.g. 0 and 90 map to each other, as do 180 and 270.
        /// </summary>
        static double AngleMathGeo(double dAngle)
        {
            dAngle = 90.0 - dAngle;
            if (dAngle < 0.0) dAngle += 360.0;
            return dAngle;
        }

        void update_points()
        {
            // A hidden sector, or a canvas under 4 pixels on either side, leaves all points and
            // arcs as they were.
            if (!_isVisible) return;
            if (_w < 4 || _h < 4) return;
            double angle = DegToRad(AngleMathGeo(_param_angle.ValueT));
            double tolerance = DegToRad(_param_tolerance.ValueT);
            double bandwidth = _param_bandwidth.ValueT;
            //--
            double dw = _r * bandwidth / _nlag;
            double dw45 = Math.Asin(dw / _r);

            // Screen y grows downward, so every y term is negated.
            Point ptA = new Point(_r * Math.Cos(angle), -_r * Math.Sin(angle));
            Point ptB, ptC, ptD, ptE;
            // b_one is true when the band is narrower than the tolerance wedge at the circle, so
            // the band edges cut the wedge and add corners D and E. With tolerance 45°, the 30°
            // example takes this branch; bandwidth 3 (dw45 about 48.6°) does not.
            bool b_one = dw45 < tolerance;

            if (b_one)
            {
                // B and C are where the tolerance lines meet the band edges. A point at distance l
                // and angle tolerance off the axis lies dw from it when l = dw / sin(tolerance),
                // e.g. 50 / sin 45° ≈ 70.7.
                double l = dw / Math.Sin(tolerance);
                ptB = new Point(l * Math.Cos(angle - tolerance), -l * Math.Sin(angle - tolerance));
                ptC = new Point(l * Math.Cos(angle + tolerance), -l * Math.Sin(angle + tolerance));

                ptD = new Point(_r * Math.Cos(angle - dw45), -_r * Math.Sin(angle - dw45));
                ptE = new Point(_r * Math.Cos(angle + dw45), -_r * Math.Sin(angle + dw45));
            }
            else
            {
                // The wedge is the tighter limit here, so B and C sit on the circle and D and E
                // coincide with them.
                ptB = new Point(_r * Math.Cos(angle - tolerance), -_r * Math.Sin(angle - tolerance));
                ptC = new Point(_r * Math.Cos(angle + tolerance), -_r * Math.Sin(angle + tolerance));

                ptD = ptB;
                ptE = ptC;
            }

            // Shifts the points from centre-relative coordinates onto the canvas, whose centre is
            // (_r, _r).
            ptA.Offset(_r, _r);
            ptC.Offset(_r, _r);
            ptB.Offset(_r, _r);

            ptD.Offset(_r, _r);
            ptE.Offset(_r, _r);
            //--
            bool b_notify = false;
            // Property change notices fire only for points that actually moved, and the lag
            // circles are rebuilt only when something moved or the lag count changed.
            if (_pt0.X != _r || _pt0.Y != _r)
            {
                b_notify = true;
                _pt0.X = _r; _pt0.Y = _r;
                NotifyPropertyChanged("centerX"); NotifyPropertyChanged("centerY");
            }

            if (ptA != _ptA)
            {
                b_notify = true;
                _ptA = ptA;
                NotifyPropertyChanged("aX"); NotifyPropertyChanged("aY");
            }
            if (_ptB != ptB)
            {
                b_notify = true;
                _ptB = ptB;
                NotifyPropertyChanged("bX"); NotifyPropertyChanged("bY");
            }
            if (_ptC != ptC)
            {
                b_notify = true;
                _ptC = ptC;
                NotifyPropertyChanged("cX"); NotifyPropertyChanged("cY");
            }

            if (_ptD != ptD)
            {
                b_notify = true;
                _ptD = ptD;
                NotifyPropertyChanged("dX"); NotifyPropertyChanged("dY");
            }
            if (_ptE != ptE)
            {
                b_notify = true;
                _ptE = ptE;
                NotifyPropertyChanged("eX"); NotifyPropertyChanged("eY");
            }
            //--
            if (b_notify || _elipses.Count != _nlag)
            {
                // Arc i has a radius of i lags. Its half-angle is the smaller of the tolerance and
                // asin(min(bandwidth, i) / i), the angle where a band edge crosses that circle;
                // this reaches 90° once the circle fits inside the band. Bandwidth 2 gives 90° for
                // lags 1 and 2 and about 41.8° for lag 3.
                List<ellipse_item> ells = new List<ellipse_item>(_nlag);
                double d_lag = _r / _nlag;
                for (int i = 1; i <= _nlag; i++)
                {
                    double r = i * d_lag;
                    double d = Math.Min(tolerance, Math.Asin(Math.Min(bandwidth, (double)i) / i));
                    //--
                    Point pt0 = new Point(r * Math.Cos(angle + d), -r * Math.Sin(angle + d));
                    Point pt1 = new Point(r * Math.Cos(angle - d), -r * Math.Sin(angle - d));
                    ells.Add(new ellipse_item() { _r = r, _pt0 = pt0, _pt1 = pt1 });
                }
                _elipses = ells;
                NotifyPropertyChanged("Ellipses");
            }
        }

        /// <summary>
        /// Turns a dragged position of handle A into a new direction. The point is made relative to
        /// the centre with y flipped, converted to a geographic angle, rounded to 0.1°, and 360 is
        /// folded to 0. A point straight above the centre gives 0; one to its right gives 90.
        /// </summary>
        void set_a(double x, double y)
        {
            x -= _pt0.X; y = _pt0.Y - y;

            double a = AngleMathGeo(RadToDeg(Math.Atan2(y, x)));
            a = Math.Round(a, 1);
            if (a == 360.0) a = 0.0;
            if (_param_angle.ValueT != a)
            {
                _param_angle.Value = a.ToString();
            }
        }

        /// <summary>
        /// Turns a dragged corner handle into a new bandwidth, and also a new tolerance when to is
        /// true (B and C); D and E change only the bandwidth. The point is measured in lags from
        /// the centre. Its angle off the axis becomes the tolerance, and its perpendicular distance
        /// from the axis (distance times sin of that angle) becomes the bandwidth.
        /// </summary>
        void set_bw_to(double x, double y, bool to)
        {
            x -= _pt0.X; y = _pt0.Y - y;
            double dw = _r / _nlag;
            //--
            double x1 = x / dw;
            double y1 = y / dw;
            //--
            double angle = _param_angle.ValueT;
            //--
            double aX = AngleMathGeo(RadToDeg(Math.Atan2(y1, x1)));
            // Moves aX by whole turns to within 180° of the direction, so wrap-around does not
            // inflate the offset: direction 350 and aX 10 give 370 and an offset of 20.
            aX = aX - 360.0 * Math.Round((aX - angle) / 360.0);

            double d45 = Math.Abs(angle - aX);
            //--
            double bwX = Math.Sqrt(x1 * x1 + y1 * y1)* Math.Sin(DegToRad(d45));
            // Rounded to 0.01 and kept between 0.5 and the lag count; a point 2 lags out and 30°
            // off the axis gives 2 × sin 30° = 1.
            bwX = Math.Min(Math.Max(0.5, Math.Round(bwX, 2)), _nlag);
            if (_param_bandwidth.ValueT != bwX)
            {
                _param_bandwidth.Value = (bwX).ToString();
            }

            //--

            if (to)
            {
                // Rounded to 0.1° and kept within 1..90, the same limits as the tolerance
                // parameter.
                double tolerance = Math.Min(Math.Max(1.0, Math.Round(d45, 1)), 90.0);
                if (_param_tolerance.ValueT != tolerance)
                {
                    _param_tolerance.Value = (tolerance).ToString();
                }
            }
        }

        /// <summary>
        /// Numeric parameter with a spinner step and a maximum that can change after construction;
        /// changing either raises a notification.
        /// </summary>
        sealed class paramUpDown : paramResNumeric<double>
        {
            internal double _delta = 1.0;

            public paramUpDown(string key) : base(key) { }

            new public double ValueMin { get { return _min.Value; } }
            new public double ValueMax { get { return _max.Value; } }
            public double Delta { get { return _delta; } }

            public void set_max(double d)
            {
                _max = d;
                NotifyPropertyChanged("ValueMax");
            }

            public void set_delta(double d)
            {
                _delta = d;
                NotifyPropertyChanged("Delta");
            }

            new public ICommand OnUpDown
            {
                get
                {
                    // Each execution takes a step count as a string parameter, such as "-1",
                    // multiplies it by the step and clamps the result to the limits. It stores the
                    // new text directly and raises Value only when the number changed.
                    return new RelayCommand(o =>
                    {
                        double d = _delta * double.Parse((string)o);
                        double v = ValueT + d;
                        if (v > _max.Value) v = _max.Value;
                        if (v < _min.Value) v = _min.Value;
                        if (v != ValueT)
                        {
                            _value = v.ToString();
                            NotifyPropertyChanged("Value");
                        }
                    }, () => { return true; });
                }
            }
        }

        //==
        public bool IsVisible { get { return _isVisible; } set { SetProperty(ref _isVisible, value, () => IsVisible); } }
        //--
        public double centerX { get { return _pt0.X; } }
        public double centerY { get { return _pt0.Y; } }
        public IReadOnlyList<ellipse_item> Ellipses { get { return _elipses; } }
        public List<paramBase> Params { get { return _params; } }
        public int nLags { get { return _nlag; } }

        /// <summary>
        /// Writing a coordinate, as a two-way binding does during a drag, pairs it with the stored
        /// other coordinate and updates the parameters. The stored point itself changes only when
        /// update_points runs.
        /// </summary>
        public double aX { get { return _ptA.X; } set { set_a(value, _ptA.Y); } }
        public double aY { get { return _ptA.Y; } set { set_a(_ptA.X, value); } }

        public double bX { get { return _ptB.X; } set { set_bw_to(value, _ptB.Y, true); } }
        public double bY { get { return _ptB.Y; } set { set_bw_to(_ptB.X, value, true); } }

        public double cX { get { return _ptC.X; } set { set_bw_to(value, _ptC.Y, true); } }
        public double cY { get { return _ptC.Y; } set { set_bw_to(_ptC.X,value, true); } }

        public double dX { get { return _ptD.X; } set { set_bw_to(value, _ptD.Y, false); } }
        public double dY { get { return _ptD.Y; } set { set_bw_to(_ptD.X, value, false); } }

        public double eX { get { return _ptE.X; } set { set_bw_to(value, _ptE.Y, false); } }
        public double eY { get { return _ptE.Y; } set { set_bw_to(_ptE.X, value, false); } }
        //==
    }
}
