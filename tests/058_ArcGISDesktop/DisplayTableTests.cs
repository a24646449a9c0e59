using System;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class DisplayTableTests
  {
    // Job: a standalone table is a display table whose editability and selectability follow the engine.
    [Fact]
    public void StandaloneTableFollowsTheEnginesEditabilityAndSelectability()
    {
      var table = new StandaloneTable();
      table.Initialize(new PropertySet((LayerProperty.Editability, false), (LayerProperty.Selectability, true)), null);
      IDisplayTable displayTable = table;
      Assert.False(displayTable.IsEditable);
      Assert.True(displayTable.IsSelectable);

      table.SyncProperty(LayerProperty.Editability, true);
      table.SyncProperty(LayerProperty.Selectability, false);
      Assert.True(displayTable.CanEditData());
      Assert.False(displayTable.IsSelectable);
      Assert.Equal(false, table.GetProperty(LayerProperty.Selectability));
    }

    // A view's time, range or floor cannot limit a search here: asking for one is refused before the table is read.
    [Fact]
    public void SearchLimitedByAViewIsRefused()
    {
      IDisplayTable layer = new FeatureLayer();
      var time = new TimeRange(new DateTime(2020, 1, 1), new DateTime(2021, 1, 1));
      Assert.Throws<NotSupportedException>(() => layer.Search(null, time));
      Assert.Throws<NotSupportedException>(() => new StandaloneTable().Select(null, SelectionCombinationMethod.Add, null, new RangeExtent()));
    }
  }
}
