/*
 * Builds one comma-separated line per project image, in the header's column order. Yaw, pitch,
 * adjusted altitude and accuracies come only from an OMDroneProjectImage. For other images those
 * columns are empty and "adjusted" is False, while altitude falls back to the image's own.
 */
using System.Globalization;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model.OM;

namespace ArcGIS.Desktop.Drone2Map.Extensions
{
    /// <summary>
    /// The project image as a line of the image export (the columns of its header: imagename,
    /// datetaken, filename, latitude, longitude, altitude, yaw, pitch, adjusted, status, x_accuracy,
    /// y_accuracy, z_accuracy).
    /// </summary>
    internal static class ProjectImageInfoExtensions
    {
        public static string ExportGpsRecord(this ProjectImageInfo image)
        {
            var om = image as OMDroneProjectImage;
            // Round-trip format in the invariant culture keeps a decimal point, never a comma,
            // inside a field; null and NaN give an empty field.
            string Number(double? value) => value.HasValue && !double.IsNaN(value.Value) ? value.Value.ToString("R", CultureInfo.InvariantCulture) : string.Empty;
            // A value holding a comma or quote is quoted with inner quotes doubled, e.g. a"b,c
            // becomes "a""b,c".
            string Text(string value) => value != null && (value.Contains(',') || value.Contains('"')) ? "\"" + value.Replace("\"", "\"\"") + "\"" : value ?? string.Empty;
            // Each X and Y accuracy falls back to the shared XYAccuracy when its own value is
            // null.
            var fields = new[]
            {
                Text(image.Name),
                image.DateTaken == default ? string.Empty : image.DateTaken.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                Text(image.Path),
                Number(image.Latitude),
                Number(image.Longitude),
                Number(om?.AdjustedAltitude ?? image.Altitude),
                Number(om?.Yaw),
                Number(om?.Pitch),
                (om?.AdjustedAltitude.HasValue == true).ToString(),
                image.Status.ToString(),
                Number(om?.XAccuracy ?? om?.XYAccuracy),
                Number(om?.YAccuracy ?? om?.XYAccuracy),
                Number(om?.ZAccuracy)
            };
            return string.Join(",", fields);
        }
    }
}
