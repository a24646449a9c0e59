using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.WebAppSites;
using ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Models;
using ArcGIS.Desktop.BusinessAnalyst.WebAppSites.ViewModels;
using ArcGIS.Desktop.Core;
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

    // Job: the analysis gallery's Web App sites command, with no portal signed on, lists no project and says that
    // it is not connected to a portal. The portal manager is one with no portal connection (the core module that
    // makes it in the program needs WPF to load).
    [Fact]
    public async Task WithNoPortalSignedOnTheSitesBrowserSaysItIsNotConnected()
    {
      FieldInfo portalManager = typeof(ArcGISPortalManager).GetField("_singleton_instance", BindingFlags.NonPublic | BindingFlags.Static);
      if (portalManager.GetValue(null) == null)
        portalManager.SetValue(null, RuntimeHelpers.GetUninitializedObject(typeof(ArcGISPortalManager)));
      var browser = new WebAppSitesViewModel();

      Assert.Equal(WebAppSitesRes.NotConnectedToPortalMessage, await browser.LoadProjectsAsync());
      Assert.Empty(browser.Projects);
    }
  }
}
