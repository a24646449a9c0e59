/*
 * A catalog item that stands for several feature-class outputs at once. Its date comes from the
 * default output's feature class creation date, loaded on first read. Its extent is the union of
 * every output's extent, or the project extent if none can be read.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CIM = ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    using Geometry = ArcGIS.Core.Geometry.Geometry;

    internal class CatalogableFeatureDatasetItem : CatalogableFGDBItem
    {
        public CatalogableFeatureDatasetItem(IDroneProject project, IList<IProjectOutput> outputs) : base(project, outputs)
        {

        }

        /// <summary>
        /// Its own cache, apart from the base class fields of the same name.
        /// </summary>
        private DateOnly? _itemDate = null;
        public override DateOnly ItemDate
        {
            get
            {
                if (!_itemDate.HasValue)
                    Task.Run(() => SetDateAsync()).GetAwaiter().GetResult();
                return _itemDate.Value;
            }
        }

        public override async Task SetDateAsync()
        {
            await SetDateInternalAsync();
        }
        /// <summary>
        /// Internal so that the date can be loaded without going through the virtual SetDateAsync.
        /// </summary>
        internal async Task SetDateInternalAsync()
        {
            DateTime date = await DatasetUtils.Instance.GetFeatureClassCreationDateAsync(Output?.OutputPath);
            _itemDate = DateOnly.FromDateTime(date);
        }

        public override async Task<string> GetExtentAsync()
        {
            List<Geometry> exts = new List<Geometry>();
            foreach (var output in Outputs)
            {
                // A failed output is logged and skipped, so one unreadable feature class does not
                // cancel the whole extent.
                try
                {
                    var ext = await DatasetUtils.Instance.GetFeatureClassExtentAsync(output.OutputPath);
                    if (ext != null) exts.Add(ext);
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, this);
                }
            }
            if (exts.Count > 0)
            {
                // For envelopes (0,0)-(10,10) and (5,5)-(20,15), the union's extent is
                // (0,0)-(20,15).
                Geometry ext = GeometryEngine.Instance.Union(exts);
                return ext != null ? ext.Extent.ToXml() : string.Empty;
            }
            else
            {
                // The fallback uses this item's Project rather than the module's current project,
                // which the base class uses.
                Envelope ext = await Project.GetProjectExtentAsync();
                return ext != null ? ext.ToXml() : string.Empty;
            }

        }
    }
}
