/*
 * Declares an IUnknown-based COM interface for reading travel-mode state from a layer, where
 * method order sets the vtable slots. Its parameters carry no MarshalAs attributes, so strings,
 * bools and interface arrays use the runtime's default COM marshaling.
 */
using ArcGIS.Desktop.Internal.Mapping;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  [ComImport]
  [Guid("9BDAA297-736D-42D0-AE00-42E497532A45")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface ITransportationNetworkSchemaService
  {
    void GetAnalysisTravelModeIsModified(int repositoryID, string mapPath, string layerPath, string travelModeJSON, out string name, out bool isModified);

    void GetTravelModeInteropsFromLayer(int repositoryID, string mapPath, string layerPath, bool synchronizeByBaseName, out int activeTMIndex, out int defaultTMIndex,
      out INetworkAttributeInterop[] networkAttributes, out INetworkTravelModeInterop[] travelModes);
  }
}
