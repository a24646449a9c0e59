using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// The controller of the inspection viewer's map pane.
    /// </summary>
    internal sealed class InspectionViewerMapPaneController
    {
        private static readonly Lazy<InspectionViewerMapPaneController> _instance =
            new Lazy<InspectionViewerMapPaneController>(() => new InspectionViewerMapPaneController());

        internal static InspectionViewerMapPaneController Instance => _instance.Value;

        private InspectionViewerMapPaneController()
        {
        }

        /// <summary>
        /// The colour the current inspection state's symbolized domain value gives its features. No
        /// inspection state is kept in the build yet (nothing opens an inspection), so there is none:
        /// null, and features keep their symbol's own colour.
        /// </summary>
        internal CIMColor GetCurrentInspectionStateSymbolizedDomainColor() => null;
    }
}
