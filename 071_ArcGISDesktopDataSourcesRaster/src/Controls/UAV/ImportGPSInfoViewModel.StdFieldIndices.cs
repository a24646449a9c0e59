/*
 * Hands each entry of the view model's standard field list, together with a supplied field list,
 * to UpdateFieldIndexInMapping.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {

        private void UpdateStdFieldIndices(List<string> fieldsList)
        {
            // Makes one call per entry in _stdFields, so an empty _stdFields makes no calls.
            _stdFields.ForEach(field =>
            {
                UpdateFieldIndexInMapping(fieldsList, field, false);
            });
        }
    }
}
