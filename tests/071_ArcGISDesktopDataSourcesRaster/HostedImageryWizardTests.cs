using System.Reflection;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.HostedImagery;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class HostedImageryWizardTests
  {
    // A wizard that only hands out its data (what the pages read of their host).
    public class WizardHost : DispatchProxy
    {
      internal IWizardData Data;
      protected override object Invoke(MethodInfo targetMethod, object[] args) =>
        targetMethod.Name == "get_WizardData" ? Data : null;
    }

    // Publishing a collection of images as individual dynamic layers: the first page's answers go to
    // the wizard data, the item details page then names items by template, and the summary page
    // applies once files are added; a tiled imagery layer source needs no upload.
    [Fact]
    public void PagesFollowTheChosenLayersAndSource()
    {
      var data = new HostedImageryWizardData();
      var host = DispatchProxy.Create<IWizard, WizardHost>();
      ((WizardHost)(object)host).Data = data;
      var config = new HostedImageryConfigurationViewModel(host);
      var details = new HostedImageryItemDetailsViewModel(host);
      var summary = new HostedImagerySummaryViewModel(host);

      config.Settings.CreateDynamicImageryLayer = true;
      config.Settings.ImageryLayerInputType = esriWebImageryLayerInputType.CollectionOfImages;
      config.Commit();
      Assert.False(config.IsValid);
      config.Settings.CollectionOfImagesProcessingMode = esriCollectionOfImagesProcessingMode.IndividualItems;
      config.Commit();
      Assert.True(config.IsValid);
      Assert.True(data.CreateDynamicImageryLayer);
      Assert.Equal(esriCollectionOfImagesProcessingMode.IndividualItems, data.CollectionOfImagesProcessingMode);

      details.OnWizardDataChanged();
      Assert.True(details.Applies);
      Assert.True((bool)details.Settings.NameItemUsingTemplate);
      Assert.False((bool)details.Settings.ShowTILItemInfo);

      summary.OnWizardDataChanged();
      Assert.False(summary.Applies);
      data.SourceDataFilesToUpload = @"C:\img\a.tif|C:\img\b.tif";
      summary.OnWizardDataChanged();
      Assert.True(summary.Applies);
      Assert.True(summary.DataUploadTaskInfo.Applies);
      Assert.False(summary.TILCreationTaskInfo.Applies);
      data.SelectedRasterType = HostedImageryUtils.RTNameTiledImageryLayer;
      summary.OnWizardDataChanged();
      Assert.False(summary.DataUploadTaskInfo.Applies);
    }
  }
}
