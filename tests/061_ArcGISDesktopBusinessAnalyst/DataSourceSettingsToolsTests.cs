using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class DataSourceSettingsToolsTests
  {
    [Fact]
    public void SettingsMadeFromALocalSourceGiveItsDatasetAndInfoBack()
    {
      var info = new DataSourceInfo { source = CalcSource.Local, datasetID = "USA_ESRI_2024" };
      IDataSourceSettings settings = DataSourceSettingsTools.CreateFromDataSourceInfo(info);
      Assert.Equal(DataSourceType.Local, settings.SourceType);
      Assert.Equal("USA_ESRI_2024", settings.DatasetItem.DatasetID);
      Assert.Equal(info, DataSourceSettingsTools.GetInfoFromSettings(settings));
    }

    [Theory]
    [InlineData(CalcSource.Local, "", DataSourceType.Default)]
    [InlineData(CalcSource.CustomData, "", DataSourceType.NoDataset)]
    [InlineData(CalcSource.Online, "", DataSourceType.Online)]
    public void SourceKindIsReadOffTheInfo(CalcSource source, string datasetId, DataSourceType expected)
    {
      var settings = DataSourceSettingsTools.CreateFromDataSourceInfo(new DataSourceInfo { source = source, datasetID = datasetId });
      Assert.Equal(expected, settings.SourceType);
    }
  }
}
