using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Mensuration
{
    /// <summary>
    /// Keeps the windows that import measurement geometries into the project and export them from
    /// it, one of each at a time, and closes them when the project or its processing asks.
    /// </summary>
    internal class MensurationGeometryExporter
    {
        internal Window ImportMensurationGeometryWindow { get; set; }

        internal Window ExportMensurationGeometryWindow { get; set; }

        internal void CloseImportMensurationGeometryWindow() => CloseWindow(ImportMensurationGeometryWindow);

        internal void CloseExportMensurationGeometryWindow() => CloseWindow(ExportMensurationGeometryWindow);

        private static void CloseWindow(Window window)
        {
            if (window != null)
            {
                Drone2MapModule.RunOnUIThread(() => window.Close());
            }
        }
    }
}
