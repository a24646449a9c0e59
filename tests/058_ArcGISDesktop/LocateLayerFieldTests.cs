using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class LocateLayerFieldTests
  {
    // Job: the locate pane's field settings: a string field searched by "contains" that the user
    // switches to exact match writes the exact mode to its field description and asks for an index
    // and a save when the pane saves the layer's configuration.
    [Fact]
    public void AFieldSwitchedToExactMatchNeedsAnIndex()
    {
      var cimField = new CIMFieldDescription { FieldName = "NAME", Alias = "Name", Searchable = true, SearchMode = DataSearchMode.Contains };
      var field = new LocateLayerFieldViewModel(new FieldDescription(cimField, FieldType.String), true);
      Assert.Equal("Name", field.FieldAlias);
      Assert.False(field.IsIndexNeeded());

      field.SearchModeValue = field.SearchModeDomain[1];

      Assert.Equal(DataSearchMode.Exact, cimField.SearchMode);
      Assert.True(field.IsIndexNeeded());
      Assert.True(field.IsSaveSettingsNeeded());
    }
  }
}
