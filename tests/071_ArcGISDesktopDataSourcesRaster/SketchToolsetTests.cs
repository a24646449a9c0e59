using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class SketchToolsetTests
  {
    // The pages name the same tools differently: each name sketches as the tool it stands for,
    // and a separator under any name is no tool.
    [Fact]
    public void ToolNamesOfEveryPageSketchAsTheirTool()
    {
      Assert.Equal(SketchGeometryType.Point, SketchToolset.GetSketchGeometryType(SketchToolType.SelFeature));
      Assert.Equal(SketchGeometryType.Point, SketchToolset.GetSketchGeometryType(SketchToolType.SelectTrajectory));
      Assert.Equal(SketchGeometryType.Rectangle, SketchToolset.GetSketchGeometryType(SketchToolType.SelByRectangle));
      Assert.Equal(SketchGeometryType.Line, SketchToolset.GetSketchGeometryType(SketchToolType.Polyline));
      Assert.Equal(SketchGeometryType.Lasso, SketchToolset.GetSketchGeometryType(SketchToolType.Lasso));
      Assert.True(new SketchToolInfo("sep_3", SketchToolType.Separator_3).IsSeparator);
      Assert.False(new SketchToolInfo("circle", SketchToolType.Circle).IsSeparator);
    }
  }
}
