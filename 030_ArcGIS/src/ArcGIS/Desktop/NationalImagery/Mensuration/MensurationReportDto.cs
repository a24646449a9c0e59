/*
 * Holds a mensuration report as an id, its text and a JSON element, each set only at
 * initialization.
 */
using System.Text.Json;

namespace ArcGIS.Desktop.NationalImagery.Mensuration
{
    internal sealed class MensurationReportDto
    {
        public string Id { get; init; }
        public string Text { get; init; }
        public JsonElement Json { get; init; }
    }
}
