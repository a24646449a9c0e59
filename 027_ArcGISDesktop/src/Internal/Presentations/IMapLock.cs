/*
 * Declares one awaitable operation for unlocking a map.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.Geometry;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Presentations
{
    internal interface IMapLock
    {
        /// <summary>
        /// Returns a Task, so an implementation may finish the unlock asynchronously and callers
        /// needing it done should await the result.
        /// </summary>
        Task UnlockMap();
    }
}
