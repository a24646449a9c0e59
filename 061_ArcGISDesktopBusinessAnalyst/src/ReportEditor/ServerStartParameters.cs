/*
 * Bundles a path, a port number and a cancellation token into one settable object.
 */
using System.Threading;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportEditor
{
    public class ServerStartParameters
    {
        public string Path{ get; set; }
        public int Port { get; set; }

        public System.Threading.CancellationToken CancellationToken { get; set; }
    }
}
