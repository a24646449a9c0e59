using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Defense.CoordinateConversion.ViewModels;
using ArcGIS.Desktop.Defense.Properties;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Defense.CoordinateConversion.Helpers
{
    internal static class CoordinateStringExtensions
    {
        /// <summary>
        /// The formats tried, in this order; the first that reads the text gives the point.
        /// </summary>
        private static readonly GeoCoordinateType[] CoordinateTypes =
        {
            GeoCoordinateType.DD, GeoCoordinateType.DDM, GeoCoordinateType.DMS, GeoCoordinateType.MGRS,
            GeoCoordinateType.UTM, GeoCoordinateType.USNG, GeoCoordinateType.GARS, GeoCoordinateType.GeoRef
        };

        /// <summary>
        /// Reads the text as a coordinate of any of the known formats in the spatial reference
        /// (WGS84 when null). When none reads it, Point stays null, and a message is shown if asked.
        /// </summary>
        public static CCCoordinate GetCoordinateType(this string input, SpatialReference spatialReference, bool showErrorMessage)
        {
            var coordinate = new CCCoordinate();
            foreach (var coordinateType in CoordinateTypes)
            {
                try
                {
                    coordinate.Point = MapPointBuilderEx.FromGeoCoordinateString(input, spatialReference ?? SpatialReferences.WGS84, coordinateType);
                }
                catch
                {
                    // not of this format
                }
                if (coordinate.Point != null)
                    return coordinate;
            }
            if (showErrorMessage)
                MessageBox.Show(Resources.AEInvalidInput, Resources.CaptionError);
            return coordinate;
        }

        public static MapPoint GetMapPointFromString(this string input, bool showErrorMessage) =>
            input.GetCoordinateType(null, showErrorMessage).Point;
    }
}
