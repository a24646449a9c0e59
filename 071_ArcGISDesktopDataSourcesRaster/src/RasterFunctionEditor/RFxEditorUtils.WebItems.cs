using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal static partial class RFxEditorUtils
  {
    /// <summary>
    /// Who an output web item may be shared with: the active portal's sharing privileges, and the
    /// sharing the item had before (a remote job's, from its portal info), null for none.
    /// </summary>
    public static object GetWebItemAccessConstraintsInfo(INativePropertySet portalSharingPrivileges, object sharingInfo)
    {
      dynamic info = new ObservableDynamicObject();
      info.SharingPrivileges = portalSharingPrivileges?.MakeObservable(ONPSWSyncMode.Implicit);
      info.SharingInfo = sharingInfo;
      return info;
    }
  }
}
