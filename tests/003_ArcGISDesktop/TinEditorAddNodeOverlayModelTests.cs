using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Analyst3D.TinEditor;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using Xunit;

namespace Tests.Analyst3D
{
  // The add-node panel lists the height sources by their resource names and selects the one picked from the list.
  public class TinEditorAddNodeOverlayModelTests
  {
    [Fact]
    public void APickedHeightSourceIsSelected()
    {
      var model = new TinEditorAddNodeOverlayModel();
      var asSpecified = model.HeightSources[TinPointHeightSource.AsSpecified];
      Assert.Equal(TinDatasetRes.TinPointHeightSource__AsSpecified, asSpecified.Item2);

      model.LocalizedHeightSource = asSpecified;

      Assert.Equal(TinPointHeightSource.AsSpecified, model.SelectedHeightSource);
      Assert.Same(asSpecified, model.LocalizedHeightSource);
    }
  }
}
