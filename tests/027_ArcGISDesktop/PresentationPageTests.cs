using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Presentations;
using Xunit;

namespace Tests.Layouts
{
  // A presentation page made without a definition takes the definition that an update brings, speaker notes included.
  public class PresentationPageTests
  {
    [Fact]
    public void UpdateOfAPageWithoutDefinitionIsApplied()
    {
      var page = PresentationPage.Create(null, "CIMPATH=presentation/page1.json", null);
      var hints = new List<ServiceContracts.PresentationPageUpdateHints>();

      Assert.True(page.OnDefinitionUpdated(new CIMImagePresentationPage { SpeakerNotes = "Welcome", Visibility = true }, ref hints));

      Assert.Equal("Welcome", page.SpeakerNotes);
      Assert.True(page.IsVisible);
    }
  }
}
