/*
 * Reads the names of the checked variables from the control's settings.
 */
using System;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using System.Linq;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    internal partial class MultidimensionalExtentViewModel : CustomControl , IDisposable
    {
        private string[] GetSelectedVariables()
        {
            // The as cast yields null for any other collection type, so the method then returns
            // null rather than an empty array.
            var varInfos = Settings.VariableInfos as System.Collections.ObjectModel.ReadOnlyCollection<dynamic>;
            // IsChecked and Name are resolved at run time because the items are dynamic.
            return varInfos != null
                ? varInfos.Where(item => item.IsChecked)
                    ?.Select(item => item.Name as string)
                    ?.ToArray()
                : null;
        }
    }
}
