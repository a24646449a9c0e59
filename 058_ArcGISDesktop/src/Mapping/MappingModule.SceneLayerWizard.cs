using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Wizards.CreateSceneLayerPackage;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>
    /// Shows the scene layer package wizard's dock pane with a fresh wizard model (the pane drops its model when hidden).
    /// </summary>
    public void CreateSceneLayerWizard()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_mapping_CreateSceneLayerPackageDockPaneViewModel") is not CreateSceneLayerPackageDockPaneViewModel pane)
        return;
      pane.Initialize();
      pane.Activate();
    }
  }
}
