/*
 * Translates a REST job location into a JobLocation that holds the raw geometry string and a
 * client geometry type. ToJobLocation is the entry point and calls ToGeometryType to map the type.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using System.Data.SqlTypes;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    internal class JobLocation
    {
        /// <summary>
        /// Kept as the server's text; nothing here parses it.
        /// </summary>
        public string JobGeometryString { get; internal set; }

        public GeometryType? JobGeometryType { get; internal set; }
    }

    internal static class LocationTranslators
    {
        /// <summary>
        /// Only Multipoint, Polygon and Polyline are mapped; null or any other server geometry type
        /// returns null.
        /// </summary>
        public static GeometryType? ToGeometryType(this EsriWorkflowModelsRestLocation.GeometryTypeEnum? geometryType)
        {
            if (geometryType != null)
            {
                switch (geometryType)
                {
                    case (EsriWorkflowModelsRestLocation.GeometryTypeEnum.Multipoint):
                        {
                            return GeometryType.Multipoint;
                        }
                    case (EsriWorkflowModelsRestLocation.GeometryTypeEnum.Polygon):
                        {
                            return GeometryType.Polygon;
                        }
                    case (EsriWorkflowModelsRestLocation.GeometryTypeEnum.Polyline):
                        {
                            return GeometryType.Polyline;
                        }
                }
            }

            return null;
        }

        /// <summary>
        /// A null location gives null. Otherwise the geometry string is copied as is, and an
        /// unmapped geometry type leaves JobGeometryType null.
        /// </summary>
        public static JobLocation ToJobLocation(this EsriWorkflowModelsRestLocation location)
        {
            if (location == null) return null;

            return new JobLocation()
            {
                JobGeometryString = location.Geometry,
                JobGeometryType = location.GeometryType.ToGeometryType()
            };
        }
    }
}
