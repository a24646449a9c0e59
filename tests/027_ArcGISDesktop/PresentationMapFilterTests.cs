using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Presentations;
using Xunit;

namespace Tests.Layouts
{
  // The presentation contents' filter of pages by map: a filter chosen tells the contents once, a chosen
  // filter stays chosen when clicked again (as a radio button), and only Unselect clears it, without a call.
  public class PresentationMapFilterTests
  {
    [Fact]
    public void ChosenFilterCallsBackOnceAndStaysChosenUntilUnselected()
    {
      var chosen = new List<PresentationMapFilter>();
      var filter = new PresentationMapFilter(false, "Parks", "CIMPATH=map/parks.xml", false, f => chosen.Add(f));

      filter.IsSelected = true;
      filter.IsSelected = true;
      filter.IsSelected = false;

      Assert.Single(chosen);
      Assert.Same(filter, chosen[0]);
      Assert.True(filter.IsSelected);

      filter.Unselect();

      Assert.False(filter.IsSelected);
      Assert.Single(chosen);
    }
  }
}
