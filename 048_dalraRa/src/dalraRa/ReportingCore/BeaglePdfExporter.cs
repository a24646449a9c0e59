/*
 * An exporter whose native handle comes from CreatePdfExporter in the BeaglePdfExporter library
 * and is passed to its base.
 */
using System.Runtime.InteropServices;

namespace dalraRa.ReportingCore
{
    internal class BeaglePdfExporter : BeagleExporter
    {
        public BeaglePdfExporter() : base(CreatePdfExporter()) { }

        [DllImport("BeaglePdfExporter", EntryPoint = "CreatePdfExporter")]
        private static extern System.IntPtr CreatePdfExporter();
    }
}
