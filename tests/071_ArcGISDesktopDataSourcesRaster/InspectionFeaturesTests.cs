using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class InspectionFeaturesTests
  {
    // Job: an area measurement is drawn in the colour asked for (its outline) on a copy, and the
    // measurement symbol the controller shares keeps its own colour.
    [Fact]
    public async Task AreaMeasurementsAreRecolouredOnACopyOfTheSharedSymbol()
    {
      var red = CIMColor.CreateRGBColor(255, 0, 0);
      var symbol = await new InspectionAreaMeasurementFeatureImage().SymbolAsync(red);

      Assert.NotSame(InspectionController.Instance.InspectionMeasureAreaSymbol, symbol);
      Assert.Equal(255, ((CIMPolygonSymbol)symbol.Symbol).GetOutlineColor().Values[0]);
      Assert.Equal(170, ((CIMPolygonSymbol)InspectionController.Instance.InspectionMeasureAreaSymbol.Symbol).GetOutlineColor().Values[1]);
      Assert.Same(InspectionController.Instance.InspectionMeasureAreaSymbol, await new InspectionAreaMeasurementFeatureImage().SymbolAsync());
    }

    // Job: a stored attribute value reads back with its field type and a whole number as an int.
    [Fact]
    public void StoredAttributeValuesReadBackWithTheirFieldType()
    {
      var json = JsonConvert.SerializeObject(new InspectionFeatureAttibuteValue { FieldName = "count", FieldType = InspectionSchemaUtil.FieldTypeInteger, Value = 5 });
      var value = JsonConvert.DeserializeObject<InspectionFeatureAttibuteValue>(json);

      Assert.Contains("\"t\":\"Integer\"", json);
      Assert.Same(InspectionSchemaUtil.FieldTypeInteger, value.FieldType);
      Assert.Equal(5, Assert.IsType<int>(value.Value));
    }

    // Job: a stored whole number past the int range, such as a big id, reads back unchanged.
    [Fact]
    public void StoredWholeNumbersPastTheIntRangeReadBackUnchanged()
    {
      var value = JsonConvert.DeserializeObject<InspectionFeatureAttibuteValue>("{\"n\":\"id\",\"v\":5000000000}");

      Assert.Equal(5000000000L, Assert.IsType<long>(value.Value));
    }
  }
}
