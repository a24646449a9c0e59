using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class DataSourceSettingsToolsTests
  {
    // Job: the settings made from the engine's data source info (as the assistant and the report player make them) name
    // a local source's dataset and give the same info back to the engine's tools.
    [Fact]
    public void SettingsMadeFromALocalSourceGiveItsDatasetAndInfoBack()
    {
      var info = new DataSourceInfo { source = CalcSource.Local, datasetID = "USA_ESRI_2024" };
      IDataSourceSettings settings = DataSourceSettingsTools.CreateFromDataSourceInfo(info);
      Assert.Equal(DataSourceType.Local, settings.SourceType);
      Assert.Equal("USA_ESRI_2024", settings.DatasetItem.DatasetID);
      Assert.Equal(info, DataSourceSettingsTools.GetInfoFromSettings(settings));
    }

    // Rule: a local source without a dataset is the default source (none chosen yet); custom data has no dataset.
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
