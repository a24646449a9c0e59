/*
 * Holds an AOIFilterType value together with a display name and a description string. It computes
 * nothing and performs no checks on these values.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using MapMember = ArcGIS.Desktop.Mapping.MapMember;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
    internal class AOIFilterTypeItem
    {
        public AOIFilterType AOIFilterType { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Assigns the three arguments exactly as given, so a null or empty name or description is
        /// stored unchanged. The public setters allow any of the three values to be replaced later.
        /// </summary>
        public AOIFilterTypeItem(AOIFilterType aoiFilterType, string name, string desc)
        {
            AOIFilterType = aoiFilterType;
            Name = name;
            Description = desc;
        }
    }
}
