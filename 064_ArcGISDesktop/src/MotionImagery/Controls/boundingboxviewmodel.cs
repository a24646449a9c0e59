using System;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.MotionImagery.Controls
{
    /// <summary>
    /// Represents a custom selection tool
    /// rendered as a transparent Grid 
    /// with top-left corner drag handle.
    /// </summary>
    internal class BoundingBoxViewModel : ViewModelBase
    {
        // The custom SelectByRectangle cursor.
        private const string SelectCursor = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByRectangle.cur";

        // Cached custom SelectByRectangle cursor.
        internal static readonly Lazy<Cursor> CachedSelectCursor = new(() => GetCursor(SelectCursor));

        /// <summary>
        /// Retrieves the cursor from the given file.
        /// </summary>
        /// <param name="filename">Path to resource stream.</param>
        /// <returns>Cursor from filepath.</returns>
        private static Cursor GetCursor(string filename)
        {
            // Built only on first access of CachedSelectCursor, so every caller shares one Cursor
            // instance.
            return new Cursor(Application.GetResourceStream(new Uri(filename, UriKind.Relative)).Stream);
        }

        //Stores the top property from the bounding box.
        private double _top;

        //Stores the left property from the bounding box.
        private double _left;

        //Stores the width property from the bounding box.
        private double _width;

        //Stores the height property from the bounding box.
        private double _height;

        //Stores the anchor property from the bounding box.
        private Point? _anchor;

        /// <summary>
        /// Checks if the anchor attribute is empty.
        /// </summary>
        /// <returns>A bool stating if the anchor attribute has a value.</returns>
        internal bool IsEmpty => !_anchor.HasValue;

        /// <summary>
        /// Gets or sets the top value of the bounding box.
        /// </summary>
        public double Top
        {
            get
            {
                return _top;
            }
            set
            {
                SetProperty(ref _top, value, () => Top);
            }
        }

        /// <summary>
        /// Gets or sets the left value of the bounding box.
        /// </summary>
        public double Left
        {
            get
            {
                return _left;
            }
            set
            {
                SetProperty(ref _left, value, () => Left);
            }
        }

        /// <summary>
        /// Gets or sets the width value of the bounding box.
        /// </summary>
        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                SetProperty(ref _width, value, () => Width);
            }
        }

        /// <summary>
        /// Gets or sets the height value of the bounding box.
        /// </summary>
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                SetProperty(ref _height, value, () => Height);
            }
        }

        /// <summary>
        /// Resets the bounding box to its empty/original state
        /// </summary>
        internal void Reset()
        {
            // NaN marks an unset position, and clearing the anchor makes the next Update begin a
            // fresh box.
            Top = Double.NaN;
            Left = Double.NaN;
            Width = 0;
            Height = 0;
            _anchor = null;
        }

        /// <summary>
        /// Updates the properties of the bounding box
        /// with the new location of the cursor.
        /// </summary>
        /// <param name="cursor">Point representing cursor</param>
        internal void Update(Point cursor)
        {
            //Calculate cursor from client space to screen space in pixels. (off/by 1 is noticeable high dpi, multi-mon)
            using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                // Scales pixels by 96/DPI into device-independent units and rounds up to a whole
                // unit. At 144 DPI, x = 151 gives 100.67, stored as 101.
                cursor.X = Convert.ToInt32(Math.Ceiling(cursor.X * 96 // dpi-independent pixels (DIP) 
                              / graphics.DpiX));                      // dots per inch (DPI)
                cursor.Y = Convert.ToInt32(Math.Ceiling(cursor.Y * 96 // dpi-independent pixels (DIP)
                              / graphics.DpiY));                      // dots per inch (DPI)
            }

            Point anchor;

            // The first point after a reset only fixes the anchor and the top-left corner. Width
            // and Height keep the values Reset gave them (0).
            if (_anchor.HasValue)
            {
                anchor = _anchor.GetValueOrDefault();
            }
            else
            {
                _anchor = cursor;
                Top = cursor.Y;
                Left = cursor.X;
                return;
            }

            // Min/Max keep Width and Height non-negative whichever way the drag goes. Anchor
            // (10,20) and cursor (4,30) give Left 4, Top 20, Width 6, Height 10.
            Top = Math.Min(anchor.Y, cursor.Y);
            Left = Math.Min(anchor.X, cursor.X);
            Width = Math.Max(anchor.X, cursor.X) - Left;
            Height = Math.Max(anchor.Y, cursor.Y) - Top;
        }

        /// <summary>
        /// Updates the bounding box and returns
        /// a Rect with the dimensions of the box.
        /// </summary>
        /// <param name="cursor">Point representing cursor.</param>
        /// <returns>Rect with bounding box dimensions.</returns>
        internal Rect GetBoundingBox(Point cursor)
        {
            // Any failure yields Rect.Empty. The finally block always resets, so each call ends
            // the current box and the next Update starts a new anchor.
            try
            {
                // If no anchor was set yet, this call sets it, so the result is a zero-size box at
                // the cursor.
                Update(cursor);

                using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    // Converts back to device pixels, rounding down. 101 units at 144 DPI is
                    // 151.5, giving 151.
                    int Dip2Device(double value, double scale)
                        => Convert.ToInt32(Math.Floor(value * scale / 96));

                    // dpi-independent pixels (Top/Left/Width/Height) to device pixels (Y/X/Height/Width)
                    var Y = Dip2Device(Top, graphics.DpiY);
                    var X = Dip2Device(Left, graphics.DpiX);
                    var Width = Dip2Device(this.Width, graphics.DpiX);
                    var Height = Dip2Device(this.Height, graphics.DpiY);
                  
                    return new Rect(X, Y, Width, Height);
                }
            }
            catch { }
            finally
            {
                Reset();
            }

            return Rect.Empty;
        }
    }
}
