using System.IO;
using System.Text;
using System.Xml;
using ArcGIS.Desktop.Metadata.Editor;
using Xunit;

namespace Tests.ArcGISDesktopMetadata
{
  public class CodelistResourceSetTests
  {
    // The classic editor's codelists are read from their document into a resource set, each codelist
    // found by its id wherever it stands; a codelist without an id is left out.
    [Fact]
    public void CodelistsAreFoundByTheirId()
    {
      const string document = "<codelists><codelist id='MD_CharacterSetCode'><code value='utf8'/></codelist>" +
        "<group><codelist id='CI_RoleCode'><code value='author'/><code value='owner'/></codelist></group><codelist/></codelists>";

      using (var set = new CodelistResourceSet(new MemoryStream(Encoding.UTF8.GetBytes(document))))
      {
        var roles = set.GetObject("CI_RoleCode") as XmlNode;
        Assert.NotNull(roles);
        Assert.Equal(2, roles.SelectNodes("code").Count);
        Assert.NotNull(set.GetObject("MD_CharacterSetCode"));
        Assert.Null(set.GetObject(""));
      }
    }
  }
}
