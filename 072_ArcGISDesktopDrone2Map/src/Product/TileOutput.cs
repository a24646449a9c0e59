using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A raster written as tiles (a folder of GeoTIFF tiles): the folder comes into the project;
    /// each tile gets the no-data value and pyramids like a raster.
    /// </summary>
    internal abstract class TileOutput : RasterOutput
    {
        protected TileOutput()
        {
            DataType = ProjectProductDataTypeEnum.Tiles;
            DefaultExtension = string.Empty;
            PrependProjectNameToOutput = false;
        }

        /// <summary>
        /// The tiles of the output, in name order.
        /// </summary>
        public IReadOnlyList<string> GetTiles() => OutputProductUtils.Instance.FindTiffFiles(OutputPath);

        public override Task<bool> OutputExistsAsync()
        {
            return Task.FromResult(!string.IsNullOrWhiteSpace(OutputPath) && Directory.Exists(OutputPath) && GetTiles().Any());
        }
    }
}
