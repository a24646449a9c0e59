/*
 * Reads a country switcher choice as data source settings and checks that it becomes an online
 * DataSourceInfo. That info carries the country, the hierarchy and the display name as its alias,
 * and the choice has no dataset item.
 */
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.Settings;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class CountrySwitcherSettingsTests
  {
    [Fact]
    public void TheSwitchersOnlineChoiceBecomesTheEnvironmentsSource()
    {
      IDataSourceSettings chosen = new CountrySwitcherSettings("US", "census") { DisplayName = "United States (Census)" };
      DataSourceInfo info = DataSourceSettingsTools.GetInfoFromSettings(chosen).Value;
      Assert.Equal(CalcSource.Online, info.source);
      Assert.Equal("US", info.countryID);
      Assert.Equal("census", info.countryHierarchy);
      Assert.Equal("United States (Census)", info.alias);
      Assert.Null(chosen.DatasetItem);
    }
  }
}
