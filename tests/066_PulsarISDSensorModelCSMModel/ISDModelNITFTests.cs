using PulsarISD.SensorModel.CSM.Model;
using Xunit;

namespace Tests.PulsarISDSensorModelCSMModel
{
  public class ISDModelNITFTests
  {
    [Fact]
    public void Without_native_data_segment_lists_are_empty_the_header_is_null_and_version_keys_follow_the_version()
    {
      using var model = new ISDModelNITF21();
      Assert.Equal("NITF02.10", model.GetFileTypeAndVersion());
      Assert.Empty(model.GetMetadataModels("  " + ISDModelCnst.StrKeyCSMNITFMetadataImageSegment() + " "));
      Assert.Null(model.GetMetadataModels(ISDModelCnst.StrKeyCSMNITFMetadataNITFFileHeader()));
      Assert.Empty(model.GetMetadataModels(ISDModelCnst.StrKeyCSMNITFMetadataGraphicSegment()));
      Assert.Null(model.GetMetadataModels(ISDModelCnst.StrKeyCSMNITFMetadataLabelSegment()));
      Assert.Empty(new ISDModelNITF20().GetMetadataModels(ISDModelCnst.StrKeyCSMNITFMetadataLabelSegment()));
      Assert.Equal(-1, model.GetImageSegmentIndex("image 1"));
      Assert.Equal(-1, model.GetCurrentImageSegment());
    }

    [Fact]
    public void After_cleanup_no_key_gives_models()
    {
      var model = new ISDModelNITF20();
      model.Cleanup();
      Assert.Null(model.GetMetadataModels(ISDModelCnst.StrKeyCSMNITFMetadataImageSegment()));
      Assert.Null(model.GetMetadataModels(ISDModelCnst.StrKeyCSMNITFMetadataSymbolSegment()));
      Assert.Equal(-2, model.GetNITFVersionNumber());
    }
  }
}
