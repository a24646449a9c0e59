using System.Collections.ObjectModel;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The select event dialog opens with a choice made: a new list preselects its first event.
  public class SelectEventViewModelTests
  {
    [Fact]
    public void NewEventListPreselectsTheFirst()
    {
      var first = new Event();
      var vm = new SelectEventViewModel { Events = new ObservableCollection<Event> { first, new Event() } };

      Assert.Same(first, vm.SelectedEvent);
    }
  }
}
