using System.Text.Json;

namespace ArcGIS.Desktop.NationalImagery.Mensuration
{
    /// <summary>
    /// Reads the service's JSON replies; its keys are lower case ("reports", "id", "text", "json").
    /// </summary>
    internal static class MensurationJson
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
    }
}
