using System.Collections.Generic;
using System.IO;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Logging;

namespace ArcGIS.Desktop.Drone2Map.Services
{
    /// <summary>
    /// The processing jobs of the drone projects' data: the feature classes that hold the
    /// geometries drawn for processing.
    /// </summary>
    internal class Drone2MapProcessingService
    {
        public static Drone2MapProcessingService Instance { get; } = new Drone2MapProcessingService();

        /// <summary>
        /// Creates a polygon feature class <paramref name="name"/> in the file geodatabase
        /// <paramref name="gdbPath"/>, with a text field of the name given to hold each geometry's
        /// JSON where one is given.
        /// </summary>
        public bool CreatePolygonProcessingFeatureClass(string gdbPath, string name, SpatialReference spatialReference, bool zAware, string dataFieldName) =>
            CreateProcessingFeatureClass(gdbPath, name, GeometryType.Polygon, spatialReference, zAware, dataFieldName);

        /// <summary>
        /// Creates a multipatch feature class as <see cref="CreatePolygonProcessingFeatureClass"/>
        /// does a polygon one.
        /// </summary>
        public bool CreateMultipatchProcessingFeatureClass(string gdbPath, string name, SpatialReference spatialReference, bool zAware, string dataFieldName) =>
            CreateProcessingFeatureClass(gdbPath, name, GeometryType.Multipatch, spatialReference, zAware, dataFieldName);

        private static bool CreateProcessingFeatureClass(string gdbPath, string name, GeometryType geometryType, SpatialReference spatialReference, bool zAware, string dataFieldName)
        {
            if (string.IsNullOrWhiteSpace(gdbPath) || string.IsNullOrWhiteSpace(name) || !Directory.Exists(gdbPath))
                return false;

            var fields = new List<FieldDescription>();
            if (!string.IsNullOrWhiteSpace(dataFieldName))
                fields.Add(FieldDescription.CreateStringField(dataFieldName, int.MaxValue));
            var shape = new ShapeDescription(geometryType, spatialReference) { HasZ = zAware };

            using (var gdb = new Geodatabase(new FileGeodatabaseConnectionPath(new System.Uri(gdbPath))))
            {
                var builder = new SchemaBuilder(gdb);
                builder.Create(new FeatureClassDescription(name, fields, shape));
                if (builder.Build())
                    return true;
                Drone2MapLogger.Error(string.Join(System.Environment.NewLine, builder.ErrorMessages), nameof(Drone2MapProcessingService), nameof(CreateProcessingFeatureClass));
                return false;
            }
        }
    }
}
