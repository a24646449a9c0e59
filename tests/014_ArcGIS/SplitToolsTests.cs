using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopEditing
{
  // What the split tools ask of the editing module and the edit operation (the tools and their dialogs are WPF's).
  [Collection("Framework model")]
  public class SplitToolsTests
  {
    private static EditCompletedEventArgs Created(MapMember layer, params long[] oids) =>
      new EditCompletedEventArgs(EditCompletedType.Operation,
        SelectionSet.FromDictionary(new Dictionary<MapMember, List<long>> { [layer] = new List<long>(oids) }), null, null);

    // Job: splitting a line without a selection hears of the halves the split made on the line's layer (only
    // that layer's), until the tool ends its subscription.
    [Fact]
    public async Task SplittingWithoutASelectionHearsOfTheFeaturesMadeOnTheLayer()
    {
      var line = new FeatureLayer();
      var other = new FeatureLayer();
      var heard = new List<long>();
      var unadvise = await EditingModule.Advise(line, edit =>
      {
        if (edit.FeaturesCreated(line))
          heard.AddRange(edit.Creates[line]);
        return Task.CompletedTask;
      }, "");

      await EditCompletedEvent.PublishAsync(Created(line, 8, 9));
      await EditCompletedEvent.PublishAsync(Created(other, 10));
      await unadvise();
      await EditCompletedEvent.PublishAsync(Created(line, 11));

      Assert.Equal(new long[] { 8, 9 }, heard);
    }
  }
}
