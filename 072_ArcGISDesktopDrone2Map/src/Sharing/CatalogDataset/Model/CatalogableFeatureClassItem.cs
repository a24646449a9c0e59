/*
 * A catalog item for one feature class that adds creation date, geometry type and extent, each
 * read through DatasetUtils. ItemDate reports today until SetDateAsync has been awaited, and after
 * that it reports the feature class creation date.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal class CatalogableFeatureClassItem : CatalogableFGDBItem
    {
        public CatalogableFeatureClassItem(IDroneProject project, System.Collections.Generic.IList<IProjectOutput> outputs) : base(project, outputs)
        {
        }

        /// <summary>
        /// Separate from the private date field in CatalogableItemBase; only SetDateAsync fills it.
        /// </summary>
        private DateOnly? _itemDate = null;

        public override DateOnly ItemDate
        {
            get
            {
                if (!_itemDate.HasValue)
                {
                    // Nothing is cached here, so each read before SetDateAsync returns the current
                    // day.
                    return DateOnly.FromDateTime(DateTime.Now);
                }
                return _itemDate.Value;
            }
        }
        public override async Task SetDateAsync()
        {
            // If Output is null, a null path is handed to DatasetUtils.
            DateTime date = await DatasetUtils.Instance.GetFeatureClassCreationDateAsync(Output?.OutputPath);
            _itemDate = DateOnly.FromDateTime(date);
        }

        public override mitaDorType ShapeType
        {
            get
            {
                // The geometry type comes from the generic type of the default output; any other
                // output kind gives mitaDorNull.
                switch (_defaultOutput)
                {
                    case FgdbFeatureClassOutput<MapPoint>:
                        return mitaDorType.mitaDorPoint;
                    case FgdbFeatureClassOutput<Polyline>:
                        return mitaDorType.mitaDorPolyline;
                    case FgdbFeatureClassOutput<Polygon>:
                        return mitaDorType.mitaDorPolygon;
                    default:
                        return mitaDorType.mitaDorNull;
                }
            }
        }

        public override async Task<string> GetExtentAsync()
        {
            Envelope ext = await DatasetUtils.Instance.GetFeatureClassExtentAsync(Output.OutputPath);
            // If no feature class extent is found, this falls back to the base class, which uses
            // the current project's extent; Output must be non-null here.
            return ext != null ? ext.ToXml() : await base.GetExtentAsync();
        }
    }
}
