using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.ImageClassification;
using Xunit;
using static Tests.DataSourcesRaster.ChangeDetectionPagesTests;

namespace Tests.DataSourcesRaster
{
  public class ImageClassificationPagesTests
  {
    /// <summary>The image classification wizard's data, as the wizard holds it.</summary>
    internal interface IICWizardData : IImageClassificationWizardData, IWizardData
    {
    }

    // Job: the image classification wizard's configuration page hands the chosen classification and
    // its inputs, trimmed, to the wizard's data; an object based classification shows the segmented
    // image's picker.
    [Fact]
    public void TheConfigurationPageHandsItsChoicesToTheWizard()
    {
      var data = Answer<IICWizardData>();
      var page = new WizardConfigurationViewModel(Answer<IWizard>(("get_WizardData", data)));

      page.Settings.ClassificationType = ImageClassificationType.ObjectBased;
      Assert.Equal(ImageClassificationType.ObjectBased, data.ClassificationType);
      Assert.True((bool)page.Settings.SegmentedImagePicker.Visible);

      page.Settings.TrainingDataset = "  samples.shp ";
      Assert.Equal("samples.shp", (string)page.Settings.TrainingDataset);
      Assert.Equal("samples.shp", data.TrainingSamplesDataset);

      page.Settings.OutputLocation = "out/results/";
      Assert.Equal("out/results", data.OutputLocation);
    }
  }
}
