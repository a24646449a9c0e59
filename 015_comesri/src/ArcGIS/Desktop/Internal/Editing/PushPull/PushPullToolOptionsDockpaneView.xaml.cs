using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using System;
using System.Runtime.Serialization.Json;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Editing.PushPull
{
    #region PushPullToolMode Enum
    /// <summary>
    /// Basic indicator for the point selection mode of the PushPull tool 
    /// </summary>
    internal enum PushPullToolMode
    {
        /// <summary>
        /// Explicit values keep each mode's number fixed, so reordering members does not change
        /// stored or compared values.
        /// </summary>
        Normal = 0,
        Circle = 1,
        Rectangle = 2,
        CGATool = 3
    };
    #endregion

}
