using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.ImageClassification;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Xunit;
using static Tests.DataSourcesRaster.ChangeDetectionPagesTests;

namespace Tests.DataSourcesRaster
{
  public class ObjectLabelerTests
  {
    // Job: the object labeler's export of its labeled objects as deep learning training data stops with a
    // warning while no image of its collection holds a labeled sample (no tool is run).
    [Fact]
    public async Task TheExportWarnsWhileNothingIsLabeled()
    {
      var labeler = new ObjectLabelerViewModel(Answer<IContentsProviderHost>());

      await labeler.OnExecuteExportTrainingDataGPToolAsync();

      Assert.False(labeler.HasSamples);
      Assert.True(labeler.NotificationInfo.IsVisible);
      Assert.Equal(MessageType.Warning, labeler.NotificationInfo.Type);
      Assert.Equal(ImageClassificationResources.NoLabeledSamples, labeler.NotificationInfo.Message);
      Assert.Null(labeler.GPToolsHandler);
    }
  }
}
