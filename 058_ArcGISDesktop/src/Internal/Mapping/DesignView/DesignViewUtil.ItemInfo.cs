using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class DesignViewUtil
  {
    /// <summary>The connection to the workspace of a catalog item (a database connection file), read by the engine on the worker thread; null when it has none.</summary>
    internal static Task<CIMWorkspaceConnection> GetWorkspaceConnectionFromItemInfoAsync(ItemInfoValue itemInfo) =>
      QueuedTask.Run(() =>
      {
        string xml = MappingModule.Current.DesignViewService?.GetWorkspaceConnectionFromItemInfo(ref itemInfo);
        return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMWorkspaceConnection;
      });
  }
}
