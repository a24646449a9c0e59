using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class RangeSliderFieldInfoTests
  {
    // Job: the range page reads a layer's ranges from its definition, then the view's current range:
    // the ranges become the layer's range fields, and the range the view has a current range for
    // becomes the active one with the view's values.
    [Fact]
    public void LayerRangesAreReadFromDefinitionAndView()
    {
      var definition = new CIMFeatureLayer
      {
        Name = "Wells",
        FeatureTable = new CIMFeatureTable
        {
          RangeDefinitions = new[]
          {
            new CIMRangeDefinition { Name = "Depth", FieldName = "DEPTH", CustomFullExtent = new CIMRange { Min = 0, Max = 500 } },
            new CIMRangeDefinition { Name = "Year", FieldName = "YEAR", UniqueValues = new double[] { 1990, 2000 } },
          },
          ActiveRangeName = "Depth",
        },
      };
      var fieldInfo = new RangeSliderFieldInfoViewModel(new List<MapMember>());

      fieldInfo.UpdateFromLayerDefinition(definition, "CIMPATH=map/wells.json");
      fieldInfo.UpdateFromLayerRanges(new[]
      {
        new CIMLayerRange { LayerURI = "CIMPATH=map/wells.json", RangeName = "year", CurrentRange = new CIMRange { Min = 1995, Max = 2000 } },
      });

      var layer = Assert.Single(fieldInfo.RangeLayers);
      Assert.Equal("Wells", layer.Name);
      Assert.Equal(2, layer.RangeFields.Count);
      Assert.Equal(500, layer.RangeFields[0].ExtentMax);
      Assert.True(layer.RangeFields[1].IrregularStep);
      Assert.Equal("Year", layer.ActiveRangeName);
      Assert.False(layer.RangeFields[0].IsActiveRange);
      Assert.True(layer.RangeFields[1].IsActiveRange);
      Assert.Equal((1995.0, 2000.0), (layer.RangeFields[1].RangeMin, layer.RangeFields[1].RangeMax));
    }

    // A member whose definition holds no ranges and that had no numeric fields gets no range layer.
    [Fact]
    public void DefinitionWithoutRangesAddsNoLayer()
    {
      var fieldInfo = new RangeSliderFieldInfoViewModel(new List<MapMember>());

      fieldInfo.UpdateFromLayerDefinition(new CIMFeatureLayer { FeatureTable = new CIMFeatureTable() }, "CIMPATH=map/roads.json");

      Assert.Empty(fieldInfo.RangeLayers);
    }
  }
}
