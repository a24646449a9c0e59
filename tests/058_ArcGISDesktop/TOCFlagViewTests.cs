using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class TOCFlagViewTests
  {
    // Job: the labeling view's check boxes turn a feature layer's labels on and off (not its
    // visibility), and only feature layers show one.
    [Fact]
    public void TheLabelingViewChecksLabelVisibilityOfFeatureLayersOnly()
    {
      var view = new LabelingView(new Map());

      Assert.Equal(LayerProperty.LabelVisibility, view.MapMemberFlag.ToLayerProperty());
      Assert.Equal("IsLabelVisible", view.FlagPropertyName);
      Assert.True(view.MapMemberFlagIsVisible(new FeatureLayer()));
      Assert.False(view.MapMemberFlagIsVisible(new GroupLayer()));
    }
  }
}
