/*
 * Carries one geoprocessing message (its type, text and error code) as an IGPMessage; the error
 * code is -999 until assigned.
 */
using System.Diagnostics;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
    [DebuggerDisplay("{Type}")]
    [System.Serializable]
    public sealed class RasterAnalysisJobMessage : IGPMessage
    {
        public GPMessageType Type { get; set; }

        public string Text { get; set; }

        public int ErrorCode { get; set; } = -999;
    }
}
