using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.StateManagement;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class LasDatasetLayerPaneStateTests
  {
    // Job: a LAS dataset layer is the LAS layer that the scene layer package wizard and the LAS selection tools look for
    // (IInternalLasDatasetLayer); rebuilding the pane's states turns on the one of the kind of file it draws, only that one.
    [Fact]
    public void TheStateOfTheLayersFileKindIsTheOnlyOneOn()
    {
      var layer = new LasDatasetLayer();
      var properties = new PropertySet((LayerProperty.URI, "CIMPATH=scene/lidar.json"), (LayerProperty.Name, "Lidar"));
      layer.Initialize(properties, new ManagedLayerProperties(properties));
      ((IInternalMapMember)layer).DataConnection = new CIMStandardDataConnection { Dataset = "tile_01.ZLAS" };
      var state = new State(new StateSet("pane"));
      state.Activate("esri_analyst3D_lasdFileSelectedState");

      Assert.True(Assert.IsAssignableFrom<IInternalLasDatasetLayer>(layer).OnRebuildPaneState(state));

      Assert.True(state.Contains("esri_analyst3D_zlasFileSelectedState"));
      Assert.False(state.Contains("esri_analyst3D_lasdFileSelectedState"));
      Assert.False(state.Contains("esri_analyst3D_lasFileSelectedState"));
    }
  }
}
