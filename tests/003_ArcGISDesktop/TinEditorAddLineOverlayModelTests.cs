using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Analyst3D.TinEditor;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using Xunit;

namespace Tests.Analyst3D
{
  // The add-breakline panel: a constant (as specified) height is typed in; a height taken from the
  // surface's maximum or minimum ignores what is typed.
  public class TinEditorAddLineOverlayModelTests
  {
    [Fact]
    public void AConstantHeightIsTypedInAndASurfaceExtremeIsNot()
    {
      var model = new TinEditorAddLineOverlayModel();
      Assert.Equal(4, model.HeightSources.Count); // Constant is another name of AsSpecified, listed once
      model.LocalizedHeightSource = model.HeightSources[TinLineHeightSource.AsSpecified];
      Assert.Equal(TinDatasetRes.TinLineHeightSource__AsSpecified, model.LocalizedHeightSource.Item2);
      model.Height = 12.5;
      Assert.Equal(12.5, model.Height);

      model.LocalizedHeightSource = model.HeightSources[TinLineHeightSource.MaxZFromSurface];
      model.Height = 3;
      Assert.Equal(12.5, model.Height);
    }
  }
}
