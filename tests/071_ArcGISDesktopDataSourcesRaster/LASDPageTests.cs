/*
 * Each test runs a raster type property page outside its property sheet. A dictionary-backed
 * property set holds the raster type's values, and a RasterTypePropertiesManager wraps that set. A
 * small subclass of each page stores the manager in the page's Data and then waits for the page's
 * initialize step and its commit step. The tests read the page's properties after Open, and read
 * the set after Commit, to see what was loaded and what OK wrote back.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class LASDPageTests
  {
    /// <summary>
    /// AddKeyValue and SetValue both overwrite, so each key is held once. GetValue gives null for a
    /// missing key. GetKeyValue finds the p-th key by enumerating Keys.
    /// </summary>
    private class PropertySet : INativePropertySet
    {
      public readonly Dictionary<string, object> Items = new();
      public int Count() => Items.Count;
      public void GetKeyValue(int p, out string key, out object value) { key = Items.Keys.ElementAt(p); value = Items[key]; }
      public object GetValue(string key) => Items.TryGetValue(key, out var v) ? v : null;
      public bool ContainsKey(string key) => Items.ContainsKey(key);
      public void AddKeyValue(string key, object value) => Items[key] = value;
      public void SetValue(string key, object value) => Items[key] = value;
      public void RemoveKey(string key) => Items.Remove(key);
    }

    /// <summary>
    /// Open must come before any page property is read. It stores the manager as the only element
    /// of Data and then blocks until InitializeAsync ends. After that, PixelSize shows the stored
    /// CellWidth.
    /// </summary>
    private class SheetPage : LASDViewModel
    {
      public void Open(RasterTypePropertiesManager manager)
      {
        // Data is set through the Page type's property found by reflection, not through an
        // assignment on the page.
        typeof(Page).GetProperty(nameof(Data)).SetValue(this, new object[] { manager });
        InitializeAsync().Wait();
      }

      public void Commit() => CommitAsync().Wait();
    }

    // Job: on the LAS dataset raster type's page a predefined filter picks the classes and returns,
    // a box the user ticks makes the filter custom, and OK writes the choices to the raster type.
    [Fact]
    public void AFilterPicksClassesAndOkWritesThem()
    {
      // CellWidth 2.0 is the only stored value, and it shows up as PixelSize 2.0 after Open.
      var props = new PropertySet();
      props.SetValue("CellWidth", 2.0);
      var manager = new RasterTypePropertiesManager("LAS Dataset", props, "");
      var page = new SheetPage();
      page.Open(manager);
      Assert.Equal(2.0, page.PixelSize);

      // Picking the DEM filter checks exactly two classes: ground and model key point.
      page.ActivePredefinedFilter = RasterResources.RTLASDFilterDEM;
      Assert.Equal(new[] { RasterResources.RTLASDClassTypeGround, RasterResources.RTLASDClassTypeModelKeyPoint },
        page.CheckedItems.Where(i => i.IsChecked).Select(i => i.Label));
      // The tick is followed by a run of the item's OnItemChecked command, as a click would do.
      // After the command, the filter reads as Custom.
      page.CheckedItems[9].IsChecked = true;
      page.CheckedItems[9].OnItemChecked.Execute(null);
      Assert.Equal(RasterResources.RTLASDFilterCustom, page.ActivePredefinedFilter);

      page.Commit();
      // The two DEM classes plus the item ticked at index 9 are written as class codes 2, 8 and 9.
      // ReturnValues holds 16 entries.
      Assert.Equal(new[] { 2, 8, 9 }, (int[])props.Items["ClassCodes"]);
      Assert.Equal(16, ((int[])props.Items["ReturnValues"]).Length);
      Assert.True(manager.PropertiesModified);
    }

    /// <summary>
    /// Same Open and Commit pattern as SheetPage, for the table raster type's page.
    /// </summary>
    private class TableSheetPage : TableViewModel
    {
      public void Open(RasterTypePropertiesManager manager)
      {
        typeof(Page).GetProperty(nameof(Data)).SetValue(this, new object[] { manager });
        InitializeAsync().Wait();
      }

      public void Commit() => CommitAsync().Wait();
    }

    // Job: the table raster type's page shows the stored fields; OK without an edit leaves the
    // raster type as it was, with nothing to save.
    [Fact]
    public void TheTablePageShowsTheStoredFieldsAndOkWithoutAnEditChangesNothing()
    {
      var props = new PropertySet();
      props.SetValue("TableRasterSourceField", "Path");
      props.SetValue("TableNameField", "Title");
      var manager = new RasterTypePropertiesManager("Table", props, "");
      var page = new TableSheetPage();
      page.Open(manager);
      Assert.Equal("Path", page.ActiveRasterSourceFieldName);
      Assert.Equal("Title", page.ActiveNameFieldName);

      // No field was edited, so the manager stays unmodified and the set still holds only its two
      // stored keys.
      page.Commit();
      Assert.False(manager.PropertiesModified);
      Assert.Equal(2, props.Count());
    }
  }
}
