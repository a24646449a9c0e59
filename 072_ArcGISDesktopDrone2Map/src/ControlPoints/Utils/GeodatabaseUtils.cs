using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils
{
    internal class GcpFromHostedFeatureLayerParseInfo : GcpFromGdbParseInfo
    {
        public string FeatureServiceUrl { get; set; }

        /// <summary>
        /// Throws if FeatureServiceUrl is null or not an absolute URI.
        /// </summary>
        public override Datastore GetGeoDatabase()
        {
            // The service URL is used as the connection itself; the returned Geodatabase is a new
            // connection each call, so the caller owns and must dispose it.
            return new Geodatabase(new ServiceConnectionProperties(new Uri(FeatureServiceUrl)));
        }

        /// <summary>
        /// For hosted layers the URL stands in as the path, since there is no local geodatabase
        /// location.
        /// </summary>
        public override string GeodatabasePath => FeatureServiceUrl;
    }

    internal class GcpFromShapefileParseInfo : GcpFromGdbParseInfo
    {
        public string ShapefilePath { get; set; }

        public override Datastore GetGeoDatabase()
        {
            return Util.DatasetUtils.Instance.GetShapefileDataStore(ShapefilePath);
        }

        /// <summary>
        /// For a shapefile the datastore is the folder, so the feature class name identifies the
        /// dataset and doubles as its path here.
        /// </summary>
        public override string GeodatabasePath => FeatureClassName;
    }

    internal class GcpFromFgdbParseInfo : GcpFromGdbParseInfo
    {
        public string FileGeodatabasePath { get; set; }

        public override Datastore GetGeoDatabase()
        {
            return Util.DatasetUtils.Instance.GetFileGeodatabase(FileGeodatabasePath);
        }

        public override string GeodatabasePath => FileGeodatabasePath;
    }

    /// <summary>
    /// Base for each GCP source; subclasses supply how to open the datastore and what to report as
    /// its path, while field mappings are shared.
    /// </summary>
    internal abstract class GcpFromGdbParseInfo
    {
        public abstract string GeodatabasePath { get; }
        public abstract Datastore GetGeoDatabase();

        // The name of the feature class to read.
        public string FeatureClassName { get; set; }

        // If the geometry contains z, whether extraneous Z value should be ingested.
        public bool ParseZFromFeature { get; set; }

        // Whether to use the point geometry or a reference field for the GCPs
        public bool ParseGeometryFromFeatureGeometry { get; set; }

        /// <summary>
        /// Coordinate system used to interpret the latitude and longitude field values.
        /// </summary>
        public SpatialReference HorizontalCoordinateSystem { get; set; }

        // Note that latitude / longitude refer to X / Y values, they are points on an earth coordinate system.
        public string LatitudeField { get; set; }

        public string LongitudeField { get; set; }

        public string ElevationField { get; set; }

        public string AccuracyHorzField { get; set; }
        public string AccuracyVertField { get; set; }

        public string LabelField { get; set; }
    }

    internal class FeatureClassInfo
    {
        public int ImageLinkCount { get; set; }

        public bool HasFeatureAttachments { get; set; }

        public bool FeatureGeometryHasZ { get; set; }

        public SpatialReference SpatialReference { get; set; }

        public long RowCount { get; set; }

        public string Name { get; set; }
        public string AliasName { get; set; }

        public string CatalogPath { get; set; }

        public IList<FeatureClassFieldInfo> FieldInfos { get; set; }

        public GdbPointFeature SampleRecord { get; set; }

        /// <summary>
        /// FieldInfos starts empty rather than null so callers can add or iterate without a check.
        /// </summary>
        public FeatureClassInfo()
        {
            FieldInfos = new List<FeatureClassFieldInfo>();
        }
    }

    internal class GdbFeatureAttachmentInfo
    {
        public string Name { get; set; }

        public string Type { get; set; }
    }

    internal class GdbPointFeature
    {
        /// <summary>
        /// Stores the point geometry of the feature.
        /// </summary>
        public MapPoint FeatureGeometryPoint { get; set; }

        /// <summary>
        /// Stores the point geometry made from the GDB's x/y/z attribute values, for example.
        /// </summary>
        public MapPoint AttributePoint { get; set; }

        public Dictionary<string, object> Attributes { get; set; }

        public List<GdbFeatureAttachmentInfo> AttachmentInfos { get; set; }

        /// <summary>
        /// Attributes starts empty, but AttachmentInfos stays null until assigned.
        /// </summary>
        public GdbPointFeature()
        {
            Attributes = new Dictionary<string, object>();
        }
    }
}
