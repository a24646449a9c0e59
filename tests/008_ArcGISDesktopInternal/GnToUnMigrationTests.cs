using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Models;
using ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Pages;
using Xunit;

namespace Tests.Catalog
{
  public class GnToUnMigrationTests
  {
    private static TableViewModel Table(string name, GeometricNetworkViewModel network = null) =>
      new TableViewModel(name, name, default(esriFeatureType), mitaDorType.mitaDorNull, false, null, new List<FieldViewModel>(), network, null, true);

    // The mapping page of a wizard opened again starts with no tables selected, so delete is off.
    [Fact]
    public void MappingPageOfANewWizardHasNoSelectedTables()
    {
      var first = new UtilityNetworkMappingViewModel();
      first.SelectedTables.Add(Table("Valves"));

      var second = new UtilityNetworkMappingViewModel();

      Assert.Empty(second.SelectedTables);
      Assert.False(second.CanDeleteTables);
    }

    // Setting a table's validation error tells the bound view that the table now has an error.
    [Fact]
    public void SettingAValidationErrorRaisesHasValidationError()
    {
      var table = Table("Valves");
      var raised = new List<string>();
      table.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

      table.ValidationError = "No target class";

      Assert.True(table.HasValidationError);
      Assert.Contains(nameof(TableViewModel.HasValidationError), raised);
    }

    // A table takes its path beside its network's; a blank network, or a path without the network's name, leaves it as it is.
    [Fact]
    public void ATableIsBuiltForANetworkWhosePathLacksItsName()
    {
      Assert.Equal(@"C:\a.gdb\Water\Valves", Table("Valves", new GeometricNetworkViewModel("WaterNet", @"C:\a.gdb\Water\WaterNet")).Path);
      Assert.Equal(string.Empty, Table("Valves", new GeometricNetworkViewModel("Renamed", @"C:\a.gdb\Water\WaterNet")).Path);
      Assert.Equal(string.Empty, Table("Valves", new GeometricNetworkViewModel()).Path);
    }
  }
}
