using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Desktop.DataSourcesRaster.HostedImagery;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis;
using ArcGIS.Desktop.Internal.Drone2Map;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class WizardDataTests
  {
    // The target detection wizard's pages share their choices through its data; the wizard hears
    // each change by name, and the state written out reads back into a new data object.
    [Fact]
    public void TargetDetectionChoicesAreSharedAndSurviveJson()
    {
      var data = new TargetDetectionWizardData();
      var changed = new List<string>();
      ((INotifyPropertyChanged)data).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

      Assert.Equal("", data.TDToolInputImage);
      Assert.False(data.DefineThematicOutput);
      data.TDToolInputImage = "image.tif";
      data.DefineThematicOutput = true;
      data.DefineThematicOutput = true;
      Assert.Equal(new[] { "TDToolInputImage", "DefineThematicOutput" }, changed);

      var copy = new TargetDetectionWizardData();
      Assert.True(copy.FromJSON(data.ToJSON()));
      Assert.Equal("image.tif", copy.TDToolInputImage);
      Assert.True(copy.DefineThematicOutput);
      Assert.True(copy.IsEqual(data));
    }

    // State of another wizard is refused and leaves the values as they were.
    [Fact]
    public void JsonOfAnotherWizardIsRefused()
    {
      var data = new TargetDetectionWizardData { TDToolInputImage = "a.tif" };
      var other = new ArcGIS.Desktop.DataSourcesRaster.Controls.BasicWizardData("OtherWizard", 1);
      other.SetValue("TDToolInputImage", "b.tif");

      Assert.False(data.FromJSON(other.ToJSON()));
      Assert.False(data.FromJSON("not json"));
      Assert.Equal("a.tif", data.TDToolInputImage);
    }

    // A page that fills in the created item on the output web item it was given leaves the
    // wizard's own output settings untouched.
    [Fact]
    public void OutputWebItemIsHandedOutAsACopy()
    {
      var data = new TargetDetectionWizardData();
      dynamic item = new ObservableDynamicObject();
      item.ItemName = "output";
      data.SetOutputWebItemInfo(item);

      dynamic copy = data.GetOutputWebItemInfoCopy();
      copy.ItemID = "42";

      dynamic again = data.GetOutputWebItemInfoCopy();
      Assert.Equal("output", (string)again.ItemName);
      Assert.False(((ObservableDynamicObject)again).HasDynamicMember("ItemID"));
    }

    // The hosted imagery wizard keeps its input type by name, so the saved state reads back; a
    // value it does not know, or none, reads as Unknown.
    [Fact]
    public void HostedImageryInputTypeIsKeptByName()
    {
      var data = new HostedImageryWizardData();
      Assert.Equal(esriWebImageryLayerInputType.Unknown, data.ImageryLayerInputType);

      data.ImageryLayerInputType = esriWebImageryLayerInputType.CollectionOfImages;
      Assert.Equal("CollectionOfImages", data.GetValue("ImageryLayerInputType"));
      var copy = new HostedImageryWizardData();
      Assert.True(copy.FromJSON(data.ToJSON()));
      Assert.Equal(esriWebImageryLayerInputType.CollectionOfImages, copy.ImageryLayerInputType);

      data.SetValue("ImageryLayerInputType", "NoSuchType");
      Assert.Equal(esriWebImageryLayerInputType.Unknown, data.ImageryLayerInputType);
    }
  }
}
