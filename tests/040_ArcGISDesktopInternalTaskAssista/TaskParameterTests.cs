/*
 * Checks that a parameter element is read with its name as the key and its braces stripped from
 * catalogPath. It also checks that a clone writes the key back under the attribute "key", with the
 * braces restored.
 */
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant;
using Xunit;

namespace Tests.ArcGISDesktopTaskAssistant
{
  public class TaskParameterTests
  {
    [Fact]
    public void ATaskFilesParameterIsReadByNameWithoutBracesAndWrittenBackWithThem()
    {
      // The element has no display name, and the assertions expect DisplayName to equal the name.
      var read = new TaskAssistantParameter(XElement.Parse(
        "<parameter name=\"Parcels\" type=\"esriDTLayer\" catalogPath=\"{CIMPATH=map/parcels.xml}\" parentMapKey=\"Map\"/>"));

      Assert.Equal("Parcels", read.Key);
      Assert.Equal("CIMPATH=map/parcels.xml", read.Path);
      // The type esriDTLayer is expected to give the internal XML type "layer" and
      // ParameterType.Layer.
      Assert.Equal("layer", read.InternalXmlType);
      Assert.Equal(ParameterType.Layer, read.ParameterType);
      Assert.Equal("Parcels", read.DisplayName);

      // Writing goes through Clone, so the copy is expected to carry the same key and path.
      XElement written = ((TaskAssistantParameter)read.Clone()).AsXElement();
      Assert.Equal("{CIMPATH=map/parcels.xml}", written.Attribute("catalogPath").Value);
      Assert.Equal("Parcels", written.Attribute("key").Value);
    }
  }
}
