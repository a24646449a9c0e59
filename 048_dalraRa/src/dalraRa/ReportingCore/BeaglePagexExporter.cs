/*
 * An exporter whose native handle comes from CreatePagxExporter in the BeaglePdfExporter library
 * and is passed to its base.
 */
using System.Runtime.InteropServices;

namespace dalraRa.ReportingCore
{
    internal class BeaglePagexExporter : BeagleExporter
    {
        public BeaglePagexExporter() : base(CreatePagxExporter()) { }

        [DllImport("BeaglePdfExporter", EntryPoint = "CreatePagxExporter")]
        private static extern System.IntPtr CreatePagxExporter();
    }
}
