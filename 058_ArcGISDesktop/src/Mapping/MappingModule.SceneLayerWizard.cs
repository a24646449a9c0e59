using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Wizards.CreateSceneLayerPackage;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>Opens the create scene layer package wizard in its dock pane, with a new wizard model.</summary>
    public void CreateSceneLayerWizard()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_mapping_CreateSceneLayerPackageDockPaneViewModel") is CreateSceneLayerPackageDockPaneViewModel pane)
      {
        pane.Initialize();
        pane.Activate();
      }
    }
  }
}
