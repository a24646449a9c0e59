using System;
using System.IO;
using ArcGIS.Desktop.Internal.Metadata;
using Xunit;

namespace Tests.ArcGISDesktopMetadata
{
  public class XmlResourceResolverTests
  {
    // A metadata style sheet imports the others by res: URIs that name the metadata assembly and
    // one of its resources; the resolver opens that resource, and finds nothing for a name it
    // does not hold.
    [Fact]
    public void AResUriOpensTheResourceOfTheMetadataAssembly()
    {
      var resolver = new XmlResourceResolver();

      using (var stream = resolver.GetEntity(new Uri("res://styles/ArcGIS.Desktop.Metadata?Properties.Definitions.resources"), null, typeof(Stream)) as Stream)
      {
        Assert.NotNull(stream);
        Assert.True(stream.Length > 0);
      }
      Assert.Null(resolver.GetEntity(new Uri("res://styles/ArcGIS.Desktop.Metadata?Styles.Missing.xsl"), null, typeof(Stream)));
    }
  }
}
