using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Bathymetry.Controls;
using Xunit;

namespace Tests.Bathymetry
{
  public class MetadataFilterTests
  {
    // The text filter matches a substring case-insensitively and doubles single quotes.
    [Fact]
    public void TheTextFilterQuotesItsInput()
    {
      var filter = new TextboxMetadataFilterVM(null, "SURVEY", "Survey") { FilterValue = "o'b" };
      Assert.Equal("(UPPER(SURVEY) LIKE '%O''B%')", filter.GetQueryClause());
      filter.Reset();
      Assert.Equal("", filter.GetQueryClause());
    }

    // A range left at the data limits adds no constraint; a narrowed one gives both ends.
    [Fact]
    public void AnUntouchedRangeGivesNoClause()
    {
      var filter = new Int16RangeMetadataFilterVM(null, "DEPTH", "Depth", 0, 100);
      Assert.Equal("", filter.GetQueryClause());
      filter.MinValue = 10;
      Assert.Equal("(DEPTH >= 10 AND DEPTH <= 100)", filter.GetQueryClause());
    }

    // A pick list built with no entries has nothing selected and adds no constraint.
    [Fact]
    public void AnEmptyPickListGivesNoClause()
    {
      var filter = new ComboboxMetadataFilterVM(null, "STATUS", "Status", new List<string>(),
        new ObservableCollection<string>(), null, FieldType.String);
      Assert.Equal("", filter.GetQueryClause());
    }
  }
}
