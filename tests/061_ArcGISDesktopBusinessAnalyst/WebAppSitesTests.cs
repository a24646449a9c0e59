using ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Models;
using ArcGIS.Desktop.BusinessAnalyst.WebAppSites.ViewModels;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class WebAppSitesTests
  {
    [Fact]
    public void SiteDetailsSplitIntoNotesAndAttachments()
    {
      var site = new SiteViewModel(new Attributes { Name = "Site 1", OBJECTID = 7 }, default, "url", true, true, null, null, 0);
      site.UpdateDetails(new[]
      {
        new Attributes { NOTE = "Corner lot" },
        new Attributes { CTYPE = "application/pdf", FILENAME = "lease.pdf" },
      });

      Assert.Equal(new[] { "Corner lot" }, site.Notes);
      Assert.Equal(new[] { "lease.pdf" }, site.Attachments);
      Assert.True(site.IsLoadedDetailsContent);
      Assert.Equal(string.Empty, site.DisplayModified);
    }
  }
}
