using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Aviation.Controls.Selectors;
using Xunit;

namespace Tests.ArcGISDesktopAviation
{
  public class SelectorViewModelTests
  {
    // Job: a selector shows the caller's picks ticked; unticking one whose name differs only in case takes it out of
    // the caller's list, and ticking it again is reported as a selection.
    [Fact]
    public void UntickInOtherCaseLeavesTheSelection()
    {
      var selector = new SelectorViewModel("Types");
      var selected = new ObservableCollection<string> { "rwy" };
      selector.UpdateSelector(new List<string> { "RWY" }, ref selected);
      Assert.True(selector.Selectables[0].IsChecked);

      var reported = new List<string>();
      selector.SelectionMade += (_, e) => reported.Add(e);
      selector.Selectables[0].IsChecked = false;
      Assert.Empty(selected);

      selector.Selectables[0].IsChecked = true;
      Assert.Equal(new[] { "Un Selected", "Selected" }, reported);
    }
  }
}
