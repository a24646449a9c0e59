/*
 * Tests the export dialog view models. Values are loaded from ExportParams with
 * SetDialogDefaultValues, edited, and written back with UpdateConfigurationValues. It also checks
 * how each dialog treats an output prefix that starts with a digit: the VMTI dialog prefixes it,
 * and the metadata dialog reports an error.
 */
using System.IO;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Utilities;
using Xunit;

namespace Tests.FullMotionVideo
{
  public class ExportDialogTests
  {
    [Fact]
    public void The_metadata_to_features_dialog_writes_back_what_it_shows_and_leaves_the_rest()
    {
      var p = new ExportParams { FilePrefix = "clip", LocationPath = Path.GetTempPath(), Rate = 2, RateUnit = PulseType.Time, FrameCenterEnabled = true, ImageFormat = 3 };
      var dialog = new MetadataToFeatureDialogViewModel();

      // Loading p first matters, because fields the dialog does not show, such as ImageFormat,
      // must come back unchanged after the write-back.
      dialog.SetDialogDefaultValues(p);
      dialog.ExportFrequency = 5;
      dialog.SensorPositionEnabled = true;
      // p goes by ref, so the edited values land in the test's own variable.
      dialog.UpdateConfigurationValues(ref p);

      Assert.Equal(5, p.Rate);
      Assert.Equal(PulseType.Time, p.RateUnit);
      Assert.True(p.FrameCenterEnabled);
      Assert.True(p.SensorPositionEnabled);
      Assert.Equal(3, p.ImageFormat);
    }

    [Fact]
    public void A_VMTI_feature_class_prefix_is_made_to_start_with_a_letter()
    {
      var dialog = new VMTIToFeatureDialogViewModel();

      dialog.SetDialogDefaultValues(new ExportParams { FilePrefix = "7x", LocationPath = Path.GetTempPath() });

      Assert.Equal("VMTI_7x", dialog.OutputPrefix);
    }

    [Fact]
    public void A_geodatabase_prefix_that_starts_with_a_digit_is_refused()
    {
      var dialog = new MetadataToFeatureDialogViewModel();
      dialog.SetDialogDefaultValues(new ExportParams { FilePrefix = "1a", LocationPath = Path.GetTempPath(), Rate = 1 });

      Assert.Equal(FMVResources.ExportDialog_OutputPrefixError_FirstCharacter, dialog.Error);
    }
  }
}
