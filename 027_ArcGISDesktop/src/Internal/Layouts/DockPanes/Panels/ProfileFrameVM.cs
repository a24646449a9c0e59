using ArcGIS.Desktop.Internal.Layouts.Aviation.LocalResources;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// The element pane's options panel of a terrain and obstacle profile frame.
  /// </summary>
  internal class ProfileFrameVM : ElementPanelVMBase
  {
    internal override string Caption => AviationRes.ProfileOptions;
  }
}
