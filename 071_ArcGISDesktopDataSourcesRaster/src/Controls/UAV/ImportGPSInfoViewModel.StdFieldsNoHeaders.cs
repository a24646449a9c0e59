/*
 * Sets default column positions for six field mappings, StdX through StdKappa, in
 * OrientationParameters when rows have no header, placing them in consecutive columns 7 through
 * 12. Each mapping is looked up by name and changed only while its FieldIndex is still negative.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Path = System.IO.Path;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// splitLength is the number of columns in a split row. If it is 0, splitLength - 1 is -1,
        /// so every unassigned mapping stays at -1.
        /// </summary>
        private void UpdateStdFieldIndicesNoHeaders(int splitLength)
        {
            // Each default is capped at the last column index. With 9 columns, StdX gets 7,
            // while StdY, StdZ, StdOmega, StdPhi and StdKappa all get 8.
            var stdX = GetItemFromCollection(OrientationParameters.FieldMappings, "StdX");
            // A null lookup skips that mapping, and an index of 0 or more is kept, so an existing
            // assignment is never overwritten.
            if (stdX != null && stdX.FieldIndex < 0)
                stdX.FieldIndex = Math.Min(7, splitLength - 1);

            var stdY = GetItemFromCollection(OrientationParameters.FieldMappings, "StdY");
            if (stdY != null && stdY.FieldIndex < 0)
                stdY.FieldIndex = Math.Min(8, splitLength - 1);

            var stdZ = GetItemFromCollection(OrientationParameters.FieldMappings, "StdZ");
            if (stdZ != null && stdZ.FieldIndex < 0)
                stdZ.FieldIndex = Math.Min(9, splitLength - 1);

            var stdOmega = GetItemFromCollection(OrientationParameters.FieldMappings, "StdOmega");
            if (stdOmega != null && stdOmega.FieldIndex < 0)
                stdOmega.FieldIndex = Math.Min(10, splitLength - 1);

            var stdPhi = GetItemFromCollection(OrientationParameters.FieldMappings, "StdPhi");
            if (stdPhi != null && stdPhi.FieldIndex < 0)
                stdPhi.FieldIndex = Math.Min(11, splitLength - 1);

            var stdKappa = GetItemFromCollection(OrientationParameters.FieldMappings, "StdKappa");
            // Clamping can put several fields on one column: with 11 columns, StdOmega, StdPhi and
            // StdKappa all land on 10.
            if (stdKappa != null && stdKappa.FieldIndex < 0)
                stdKappa.FieldIndex = Math.Min(12, splitLength - 1);
        }
    }
}
