/*
 * Part of a view model for a multidimensional raster extent control. The constructor gives the
 * dynamic Settings bag default values for the variable, area-of-interest, time and range-dimension
 * choices, then calls Initialize. The finalizer hands cleanup to Dispose.
 */
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using System;
using System.Globalization;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    internal partial class MultidimensionalExtentViewModel : CustomControl, IDisposable
    {
        private bool _connectedToEvents;
        private bool _disposed;
        private bool _ignorePropChange;
        private object _settings = new ObservableDynamicObject();
        private MultidimensionalInfoHelper2 _mdimInfoHelper = new MultidimensionalInfoHelper2();

        public MultidimensionalExtentViewModel()
        {
            // Right-to-left layout is read from the current UI culture once, at construction.
            Settings.IsRTL = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
            Settings.IsOutputWithoutVariable = false;
            Settings.VariableInfos = null;
            Settings.HasOneVariable = false;
            Settings.SelectedVariable = null;
            Settings.AOIPickerVM = null;
            Settings.ClearAOICmdInfo = null;
            Settings.AOIGeometry = null;
            // Time starts as present, while the end-time and end-Z pickers start disabled.
            Settings.HasTime = true;
            Settings.StartTimeValues = null;
            Settings.SelectedStartTime = null;
            Settings.EnableEndTime = false;
            Settings.EndTimeValues = null;
            Settings.SelectedEndTime = null;
            Settings.DefineTimeRangeCmdInfo = null;
            Settings.DefineZRangeCmdInfo = null;
            Settings.HasRangeDimension = false;
            // An empty string rather than null while no range dimension is present.
            Settings.RangeDimensionName = "";
            Settings.StartZValues = null;
            Settings.SelectedStartZ = null;
            Settings.EnableEndZ = false;
            Settings.EndZValues = null;
            Settings.SelectedEndZ = null;
            // Called after all Settings defaults are assigned.
            Initialize();
        }

        #region IDisposable Support

        /// <summary>
        /// Delegates to Dispose, so cleanup also runs for an instance that is never disposed
        /// explicitly.
        /// </summary>
        ~MultidimensionalExtentViewModel()
        {
            Dispose();
        }

        #endregion IDisposable Support
    }
}
