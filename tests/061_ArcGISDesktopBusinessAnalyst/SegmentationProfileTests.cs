using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class SegmentationProfileTests
  {
    // Job: a segmentation profile file (its CIM XML document, as the profile list checks it loads) reads back
    // into the profile's segment counts.
    [Fact]
    public void AProfileFileReadsBackIntoItsDocument()
    {
      var document = new CIMSegmentationProfileDocument
      {
        Profile = new CIMSegmentationProfile { Name = "Customers", SegmentationSystem = "Tapestry", Counts = new[] { 12, 0, 7 } }
      };
      string path = Path.GetTempFileName();
      try
      {
        File.WriteAllText(path, document.ToXml());
        CIMSegmentationProfileDocument loaded = SegmentationProfile.LoadDocumentFromFile(path);
        Assert.Equal("Tapestry", loaded.Profile.SegmentationSystem);
        Assert.Equal(new[] { 12, 0, 7 }, loaded.Profile.Counts);
      }
      finally
      {
        File.Delete(path);
      }
    }
  }
}
