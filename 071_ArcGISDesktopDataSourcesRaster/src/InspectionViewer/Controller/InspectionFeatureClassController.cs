using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// The inspection entries' feature classes in the active workspace's inspection geodatabase: one for
    /// each geometry kind (points, lines, areas), named by the viewer's resources, each entry with its
    /// inspection's and image's IDs (IID, ImageID).
    /// </summary>
    internal sealed class InspectionFeatureClassController
    {
        private static readonly Lazy<InspectionFeatureClassController> _instance = new Lazy<InspectionFeatureClassController>(() => new InspectionFeatureClassController());

        internal static InspectionFeatureClassController Instance => _instance.Value;

        internal const string InspectionIDFieldName = "IID";
        internal const string ImageIDFieldName = "ImageID";

        private InspectionFeatureClassController()
        {
        }

        private static IInspectionViewerConfigProvider ConfigProvider =>
            DataSourcesRasterModule.OrthoMapper.ActiveSession as IInspectionViewerConfigProvider;

        /// <summary>The feature class name of the geometry kind; null for a kind inspections don't draw.</summary>
        internal static string GetFeatureClassName(mitaDorType geometryType)
        {
            switch (geometryType)
            {
                case mitaDorType.mitaDorPoint: return InspectionViewerResources.InspectionPointsFcName;
                case mitaDorType.mitaDorPolyline: return InspectionViewerResources.InspectionLinesFcName;
                case mitaDorType.mitaDorPolygon: return InspectionViewerResources.InspectionAOIsFcName;
                default: return null;
            }
        }

        /// <summary>The path of the geometry kind's feature class in the inspection geodatabase; null without a workspace.</summary>
        internal string GetFeatureClassPathForGeometry(mitaDorType geometryType)
        {
            string dbPath = ConfigProvider?.InspectionFeaturesDBPath;
            string name = GetFeatureClassName(geometryType);
            return string.IsNullOrEmpty(dbPath) || name == null ? null : Path.Combine(dbPath, name);
        }

        /// <summary>
        /// Opens the geometry kind's feature class; when it is missing and createIfMissing is set, makes it first
        /// (in the inspection spatial reference, with Z values when hasZ). Null without a workspace or feature class.
        /// </summary>
        internal Task<FeatureClass> GetFeatureClassForInspectionGeometryAsync(mitaDorType geometryType, bool createIfMissing, bool hasZ)
        {
            var provider = ConfigProvider;
            string dbPath = provider?.InspectionFeaturesDBPath;
            string name = GetFeatureClassName(geometryType);
            if (string.IsNullOrEmpty(dbPath) || name == null || !Directory.Exists(dbPath))
                return Task.FromResult<FeatureClass>(null);

            return QueuedTask.Run(() =>
            {
                using (var gdb = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(dbPath))))
                {
                    try
                    {
                        return gdb.OpenDataset<FeatureClass>(name);
                    }
                    catch (GeodatabaseTableException)
                    {
                        if (!createIfMissing)
                            return null;
                    }

                    var fields = new List<FieldDescription>
                    {
                        FieldDescription.CreateStringField(InspectionIDFieldName, 64),
                        FieldDescription.CreateStringField(ImageIDFieldName, 255),
                    };
                    var shape = new ShapeDescription(GeometryTypeOf(geometryType), provider.InspectionSpatialReference) { HasZ = hasZ };
                    var builder = new SchemaBuilder(gdb);
                    builder.Create(new FeatureClassDescription(name, fields, shape));
                    return builder.Build() ? gdb.OpenDataset<FeatureClass>(name) : null;
                }
            });
        }

        private static GeometryType GeometryTypeOf(mitaDorType geometryType) =>
            geometryType == mitaDorType.mitaDorPoint ? GeometryType.Point :
            geometryType == mitaDorType.mitaDorPolyline ? GeometryType.Polyline : GeometryType.Polygon;
    }
}
