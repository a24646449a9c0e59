using System;
using ArcGIS.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>The engine's geometry handles in the extension form the module calls them.</summary>
  internal static class GeometryHandleExtensions
  {
    internal static CoreObjectsBase CreateCoreObjectsBaseFromGeometry(this Geometry geometry) => Interop.CreateCoreObjectsBaseFromGeometry(geometry);

    internal static Geometry CreateGeometryWrapperOnHandle(this IntPtr handle, bool addRef = false) => Interop.CreateGeometryWrapperOnHandle(handle, addRef);

    internal static IntPtr GetHandle(this CoreObjectsBase coreObject) => coreObject.Handle;

    /// <summary>A ready-made template opened as the map's layer, recorded in the history, with no multidimensional display definition.</summary>
    internal static void OpenReadyMadeRFT(this ArcGIS.Desktop.Internal.DesktopService.IRasterFunctionEditorService service, int repositoryID, string mapPath, string rftXml, string layerName) =>
      service.OpenReadyMadeRFT(repositoryID, mapPath, rftXml, layerName, true, string.Empty);
  }
}
