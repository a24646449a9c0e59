using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ServiceContracts;

namespace ArcGIS.Desktop.Layouts
{
  public partial class Layout
  {
    /// <summary>Gives the layout a new page with the hint of what changed in it (the report's guides); its elements are resized to it when asked.</summary>
    internal void SetPage(CIMPage page, PageUpdateHint hint, bool resizeElements)
    {
      LayoutUtil.EnsureCIMThread();
      if (page == null)
        throw new ArgumentNullException(nameof(page));
      LayoutsModule.LayoutService.SetPage(ProjectID, URI, LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(page, CIMPayloadFormat.XML), hint, resizeElements);
    }
  }
}
