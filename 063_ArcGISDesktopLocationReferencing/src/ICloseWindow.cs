using System;
using System.Linq;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// The view model invokes this delegate, so the view must assign it before any close request.
    /// </summary>
    interface ICloseWindow
    {
        /// <summary>
        /// Use Close() to close the window from the view model.
        /// </summary>
        Action Close
        { get; set; }
    }
}
