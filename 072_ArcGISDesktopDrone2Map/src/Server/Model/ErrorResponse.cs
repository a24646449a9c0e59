using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Server.Model
{
    /// <summary>
    /// The "error" object of a portal or server reply.
    /// </summary>
    internal class ErrorResponse
    {
        public int Code { get; set; }

        public string MessageCode { get; set; }

        public string Message { get; set; }

        public List<string> Details { get; set; }
    }
}
