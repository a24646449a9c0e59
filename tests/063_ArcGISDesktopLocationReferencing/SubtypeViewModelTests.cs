using System.Collections.Generic;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The subtype picker lists names in natural order (embedded numbers by value) and keeps each
  // name's code at the same index.
  public class SubtypeViewModelTests
  {
    [Fact]
    public void SubtypesListInNaturalOrderWithTheirCodes()
    {
      var subtypes = new SortedList<string, int> { { "Route 10", 10 }, { "Route 2", 2 }, { "Ramp", 7 } };

      var vm = new SubtypeViewModel(subtypes);

      Assert.Equal(new[] { "Ramp", "Route 2", "Route 10" }, vm.Names);
      Assert.Equal(new object[] { 7, 2, 10 }, vm.Values);
    }
  }
}
