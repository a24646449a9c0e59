using System.Collections.ObjectModel;
using ArcGIS.Desktop.GeoProcessing.SAModels;
using Xunit;
using Clause = ArcGIS.Desktop.GeoProcessing.SAModels.ValidateSuitabilityQueryViewModel.ValidateSuitabilityQueryClause;

namespace Tests.ArcGISDesktopGeoProcessingSAModels
{
  public class ValidateSuitabilityQueryTests
  {
    // Job: choosing another field in a validate suitability query clause makes it the clause's field (the one Apply
    // reads by index) and reloads the clause's values, clearing the value chosen before (none read without the engine).
    [Fact]
    public void OnFieldChanged_OtherField_BecomesTheClauseFieldAndClearsItsValue()
    {
      var tab = new ValidateSuitabilityQueryViewModel();
      var clause = new Clause
      {
        EQFieldItems = new ObservableCollection<string> { "Value", "Count" },
        EQFieldIndex = 0,
        EQFieldText = "Value",
        EQValueItems = new ObservableCollection<string> { "3" },
        EQSelectedValue = "3"
      };
      tab.ValidateSuitabilityQueryRows = new ObservableCollection<Clause> { clause };

      tab.OnFieldChanged("Count", 1, clause);

      var row = Assert.Single(tab.ValidateSuitabilityQueryRows);
      Assert.Equal(1, row.EQFieldIndex);
      Assert.Equal("Count", row.EQFieldText);
      Assert.Empty(row.EQValueItems);
      Assert.Equal(string.Empty, row.EQSelectedValue);
    }
  }
}
