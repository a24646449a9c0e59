/*
 * Applies the dialog's settings to the georeferencing editor, then reports a positive dialog
 * result.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ADG = ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
    internal partial class GeoreferencingOptionsViewModel:ViewModelBase
    {
        /// <summary>
        /// Callers cannot await this method, since it returns void.
        /// </summary>
        private async void ResetSettingsIfApplicable()
        {
            await DataSourcesRasterModule.GeoreferencingEditor.UpdateSettingsAsync(_settings);
            // Runs only after the settings update completes, so acceptance follows the applied
            // settings.
            DialogResult = true;
        }
    }
}
