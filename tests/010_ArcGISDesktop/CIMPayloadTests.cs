using System.Runtime.InteropServices.ComTypes;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class CIMPayloadTests
  {
    // Job: the map member property manager asks for definitions in JSON and reads each answer
    // through CIMPayloadUtil: the project service's text payload gives the definition back.
    [Fact]
    public void DefinitionAskedInJsonReadsBack()
    {
      var payload = new TextPayload(CIMPayloadFormat.JSON, XmlUtil.ToXml(new CIMFeatureLayer { Name = "Roads" }));

      var definition = new CIMPayloadUtil().Deserialize<CIMDefinition>(payload);

      Assert.Equal("Roads", Assert.IsType<CIMFeatureLayer>(definition).Name);
    }

    private class TextPayload : ICIMPayload
    {
      private readonly CIMPayloadFormat _format;
      private readonly string _text;
      public TextPayload(CIMPayloadFormat format, string text) { _format = format; _text = text; }
      public CIMPayloadFormat GetFormat() => _format;
      public string GetXMLString() => _text;
      public IStream DetachToStream() => null;
      public IStream CreateStreamView() => null;
      public bool IsEqual(ICIMPayload other) => ReferenceEquals(this, other);
    }
  }
}
