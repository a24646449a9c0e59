using System.IO;
using System.Linq;
using PulsarISD.SensorModel.CSM.Model;
using Xunit;

namespace Tests.PulsarISDSensorModelCSMModel
{
  public class NITFTRETests
  {
    // Each TRE is a six character tag, a five digit length and that many characters; a record
    // whose data runs past the end ends the reading, the ones before it are kept.
    [Fact]
    public void TREsAreReadInOrderUpToOneThatDoesNotFit()
    {
      var tres = NITFMetadataModelTRE.ReadTREs(21, "ACFTB 00004abcdPIAIMC00002xyBLOCKA00099short", "U");

      Assert.Equal(new[] { "ACFTB", "PIAIMC" }, tres.Select(t => t.GetTRECERETag()));
      Assert.Equal(new[] { "abcd", "xy" }, tres.Select(t => t.GetRawDataStream()));
      Assert.All(tres, t => Assert.True(t.IsTRE() && t.IsGenericTRE()));
      Assert.Equal(ISDModelCnst.CODE_TRE_NITF_METADATA_MODEL, tres[0].GetMetadataTypeCode());
      Assert.Equal("U", tres[1].GetSecurityClassification());
    }

    // Only a file that opens with a NITF 2.0, NITF 2.1 or NSIF 1.0 header is image support data;
    // a missing file or another format is not, and no model is made for it.
    [Fact]
    public void OnlyFilesWithANITFHeaderAreSupported()
    {
      string nitf = Path.GetTempFileName();
      string other = Path.GetTempFileName();
      try
      {
        File.WriteAllText(nitf, "NITF02.10" + new string(' ', 20));
        File.WriteAllText(other, "II*\0 a tiff");

        Assert.Equal(ISDModelCnst.StrSupportedISDRasterFormatNITF(), ISDModelFactory.IsSupportedISDFile(nitf));
        Assert.Null(ISDModelFactory.IsSupportedISDFile(other));
        Assert.Null(ISDModelFactory.IsSupportedISDFile(nitf + ".missing"));
        Assert.Null(ISDModelFactory.NewImageSupportDataModel(other));
        Assert.False(string.IsNullOrEmpty(ISDModelFactory.GetLastErrorMessage()));
      }
      finally
      {
        File.Delete(nitf);
        File.Delete(other);
      }
    }
  }
}
