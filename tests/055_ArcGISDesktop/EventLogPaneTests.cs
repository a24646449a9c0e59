using System.Linq;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter;
using Xunit;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace Tests.ArcGISDesktop
{
  // The event log pane's entries: read from the log file's <Event> elements, matched by level and
  // text, kept sorted by the chosen column (new entries inserted in place) or in log order.
  public class EventLogPaneTests
  {
    private static LogEventVM Entry(string xml)
    {
      var entry = new LogEventVM(false);
      entry.Parse(xml);
      return entry;
    }

    [Fact]
    public void EntriesAreReadFilteredAndKeptSorted()
    {
      var warning = Entry("<Event time=\"10:00\" type=\"Warning\" taskSequenceID=\"42\" function=\"Open\">Project locked</Event>");
      var info = Entry("<Event time=\"10:01\" type=\"Info\">Map drawn</Event>");
      var debug = Entry("<Event time=\"10:02\" type=\"debug\">Cache hit</Event>");

      Assert.Equal(EventType.Warning, warning.TypeIndex);
      Assert.Equal(42, warning.TaskSequenceID);
      Assert.Equal("Open", warning.Function);
      Assert.Equal("Project locked", warning.Text);
      Assert.Equal(EventType.Information, info.TypeIndex);
      Assert.Equal(EventType.Debug, debug.TypeIndex);
      Assert.True(warning.Contains("LOCKED"));
      Assert.True(info.Contains(""));
      Assert.False(info.Contains("locked"));

      try
      {
        // Sorted by level, highest first: debug, information, warning.
        LogEventVM.ConfigureSort(LogEventVM.SortColumn.type, SortOrder.decending, true);
        var list = new SortableObservableCollection<LogEventVM>(new[] { warning, info });
        list.Sort();
        int index = list.BinarySearch(debug);
        list.Insert(index < 0 ? ~index : index, debug);
        Assert.Equal(new[] { debug, info, warning }, list.ToArray());

        // No column: log order, whatever the order chosen.
        LogEventVM.ConfigureSort(LogEventVM.SortColumn.none, SortOrder.decending, true);
        Assert.False(LogEventVM.IsSorted);
        list.Sort();
        Assert.Equal(new[] { warning, info, debug }, list.ToArray());
      }
      finally
      {
        LogEventVM.ConfigureSort(LogEventVM.SortColumn.none, SortOrder.unspecified, false);
      }
    }

    [Fact]
    public void TextThatIsNoEventIsAnInformationMessage()
    {
      var entry = Entry("  <Event broken");
      Assert.Equal(EventType.Information, entry.TypeIndex);
      Assert.Equal("  <Event broken", entry.Text);
      Assert.Equal(0, entry.TaskSequenceID);
    }
  }
}
