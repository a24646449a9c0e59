using System.IO;
using System.Xml.Linq;
using ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class ImageSupportDataTests
  {
    // The image support data viewer opens only NITF files: another file gives no view model and
    // says why, without reaching the native reader.
    [Fact]
    public void AFileThatIsNotNITFOpensNoImageSupportData()
    {
      string file = Path.GetTempFileName();
      try
      {
        File.WriteAllText(file, "GIF89a not image support data");

        var viewModel = ISDViewModelFactory.NewInstance(file, out string error, out string warning);

        Assert.Null(viewModel);
        Assert.StartsWith("ERROR: Invalid input Image Support Data (ISD) file name", error);
        Assert.Equal(string.Empty, warning);
      }
      finally
      {
        File.Delete(file);
      }
    }

    // Two binary fields of a collection share a tag; removing one leaves the other, so the
    // collection still has that binary field.
    [Fact]
    public void RemovingOneOfTwoBinaryFieldsWithATagKeepsTheBinaryField()
    {
      var collection = new DataFieldViewModelCollection("RPC00B", "A");
      var first = new DataFieldViewModel(true, false, 4, 0, 4, "", "Data", "DATA", "abcd", "RPC00B");
      var second = new DataFieldViewModel(true, false, 4, 1, 4, "", "Data", "DATA", "efgh", "RPC00B");
      Assert.True(collection.Add(first));
      Assert.True(collection.Add(second));

      Assert.True(collection.Remove(first));

      Assert.True(collection.ContainsBinaryFields);
      Assert.Equal(new[] { "DATA" }, collection.BinaryFields);
    }

    // A NITF header field whose text holds XML's special characters is written as well-formed
    // XML that reads back the field's text.
    [Fact]
    public void ANITFFieldWithSpecialCharactersIsWrittenAsWellFormedXml()
    {
      var field = new NITFDataFieldViewModel(false, false, 9, 0, 80, "", "Title \"A\"", "FTITLE",
        ISDViewModelCnst.NITF_FIELD_TYPE_OPTIONAL, "R&D <one>", ISDViewModelCnst.STR_NITF_HEADER_NITF_FILE_HEADER);
      field.XmlNodeBegin = "<FHField";
      field.XmlNodeEnd = "</FHField>";

      var element = XElement.Parse(field.XmlSerialization);

      Assert.Equal("R&D <one>", element.Value);
      Assert.Equal("Title \"A\"", (string)element.Attribute("name"));
    }
  }
}
