/*
 * Holds private state for a property page view model built on the framework Page class, as two
 * untyped object fields that both start null.
 */
using System.Windows;
using System.Linq.Expressions;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery.RasterType
{
    internal partial class ProcessingPropertiesPageViewModel : Page 
    {
    #region private variables
        /// <summary>
        /// Typed as object, so any reader must cast it back before use and should expect null until
        /// something assigns it.
        /// </summary>
        private object _rasterTypeProps = null;
        private object _sharedInfoWatchObj= null;
    #endregion
    }
}
