/*
 * Base for the element context-menu buttons. Its NetElementInfo getter caches the first info it
 * finds, looking first at the framework's context menu data context and then at the module-wide
 * value. OnUpdate clears the cache before it checks, so each update looks again. TerminateOnClick
 * clears both the cache and the module value.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  internal class NetworkElementMenuButton : Button
  {
    protected NetElementInfo _netElementInfo;

    protected override void OnUpdate()
    {
      _netElementInfo = null;
      // A default info with map ID -1 still enables the button; only a map ID of 0 disables it.
      Enabled = NetElementInfo != null && NetElementInfo.MapID != 0;
    }

    protected void TerminateOnClick()
    {  
      _netElementInfo = null;
      NetworkAnalysisFacilityModule.NetElementInfo = null;
    }

    internal NetElementInfo NetElementInfo
    {
      get
      {
        if (_netElementInfo != null)
          return _netElementInfo;
        _netElementInfo = FrameworkApplication.ContextMenuDataContext as NetElementInfo;
        if (_netElementInfo != null)
          return _netElementInfo;
        _netElementInfo = NetworkAnalysisFacilityModule.NetElementInfo;
        return _netElementInfo;
      }
    }
  }
}
