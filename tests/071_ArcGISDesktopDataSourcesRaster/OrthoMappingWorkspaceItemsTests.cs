using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class OrthoMappingWorkspaceItemsTests
  {
    private class PropertySet : INativePropertySet
    {
      private readonly List<KeyValuePair<string, object>> _items = new();
      public PropertySet Add(string key, object value) { _items.Add(new(key, value)); return this; }
      public int Count() => _items.Count;
      public void GetKeyValue(int p, out string key, out object value) { key = _items[p].Key; value = _items[p].Value; }
      public object GetValue(string key) => _items.FirstOrDefault(i => i.Key == key).Value;
      public bool ContainsKey(string key) => _items.Any(i => i.Key == key);
      public void AddKeyValue(string key, object value) => Add(key, value);
      public void SetValue(string key, object value) { RemoveKey(key); Add(key, value); }
      public void RemoveKey(string key) => _items.RemoveAll(i => i.Key == key);
    }

    // The products wizard's pages edit each product's set through the wizard data; a change lands
    // in the session's processing parameters, and a product the parameters lack has no set.
    [Fact]
    public void ProductsWizardEditsTheSessionsProductSets()
    {
      var seamlines = new PropertySet().Add("BlendWidth", 10.0);
      var processing = new PropertySet().Add("SeamlineGenerationParameters", seamlines);
      var data = new OrthoProductsWizardData(processing, esriOrthoProductsWizardMode.Orthomosaic, 0.1, "Meters", false, false);

      var wrapper = data.SeamlineGenerationParameters;
      Assert.Equal(10.0, wrapper["BlendWidth"]);
      wrapper["BlendWidth"] = 5.0;
      Assert.Equal(5.0, seamlines.GetValue("BlendWidth"));
      Assert.Same(wrapper, data.SeamlineGenerationParameters);
      Assert.Null(data.ColorBalancingParameters);
    }

    // The reality container makes reality workspace items named after the workspace file; the
    // workflow map's URI set on the item is what the project keeps for it.
    [Fact]
    public void RealityContainerMakesRealityItemsThatKeepTheirWorkflowMap()
    {
      var container = new RealityMappingProjectItemContainer();
      var item = container.CreateItemPrototype(null, "/Projects/Site/RealityMapping/Site.ermw", null, null);

      var wksItem = Assert.IsType<RealityMappingProjectItem>(item);
      Assert.Equal("Site", wksItem.Name);
      Assert.Equal(string.Empty, wksItem.GetInfo().Data);
      wksItem.SetData("CIMPATH=map/site.json");

      var info = wksItem.GetInfo();
      Assert.Equal("RealityMappingWorkspace", info.Type);
      Assert.Equal("CIMPATH=map/site.json", info.Data);
    }

    // A cell size given as a factor is that many source resolutions; a missing one is the tool's default.
    [Fact]
    public void CellsizeIsAValueOrAFactorOfTheSourceResolution()
    {
      Assert.Equal("0.75", OrthoUtils.GetCellsizeAsGPValueString(new PropertySet().Add("Cellsize", 0.75), 0.25));
      Assert.Equal("0.5", OrthoUtils.GetCellsizeAsGPValueString(new PropertySet().Add("Cellsize", 2.0).Add("UseCellsizeFactor", true), 0.25));
      Assert.Equal("#", OrthoUtils.GetCellsizeAsGPValueString(new PropertySet(), 0.1));
    }

    // Moving a property replaces the target's value; a value of another type is only dropped.
    [Fact]
    public void MovePropertyReplacesTheTargetsValueAndAlwaysLeavesTheSource()
    {
      var from = new PropertySet().Add("HorizontalGeoTransformations", new[] { "WGS_1984_To_NAD_1983" }).Add("GPSSRS", "not a spatial reference");
      var to = new PropertySet().Add("HorizontalGeoTransformations", new[] { "old" });

      OrthoUtils.MoveProperty<string[]>(from, to, "HorizontalGeoTransformations");
      OrthoUtils.MoveProperty<ArcGIS.Core.Geometry.SpatialReference>(from, to, "GPSSRS");

      Assert.Equal(0, from.Count());
      Assert.Equal(new[] { "WGS_1984_To_NAD_1983" }, (string[])to.GetValue("HorizontalGeoTransformations"));
      Assert.False(to.ContainsKey("GPSSRS"));
    }
  }
}
