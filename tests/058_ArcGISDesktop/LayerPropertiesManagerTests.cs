using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class LayerPropertiesManagerTests
  {
    private static FeatureLayer InMap(string name, string uri)
    {
      var layer = new FeatureLayer { Name = name, URI = uri };
      layer.Map = new Map { URI = "CIMPATH=map/map.json" };
      return layer;
    }

    // Job: a layer page that changes the data source marks the definitions to be written and the layers to be drawn again; later pages can't take the marks back.
    [Fact]
    public void SourceChangeMarksDefinitionAndRedraw()
    {
      var manager = new LayerPropertiesManager(new List<Layer> { InMap("Roads", "CIMPATH=map/roads.json") });
      manager.LayerSourceModified = true;
      manager.LayerDefinitionModified = false;
      manager.LayerDrawingModified = false;

      Assert.True(manager.LayerDefinitionModified);
      Assert.True(manager.LayerDrawingModified);
      Assert.True(manager.LayerSourceModified);
    }

    // Job: a subtype group table lists its value tables in the order of the edited value table definitions.
    [Fact]
    public void GroupListsValueTablesInOrder()
    {
      var group = new CIMSubtypeGroupTable { StandaloneTables = new[] { "CIMPATH=map/a.json", "CIMPATH=map/b.json" } };
      SubtypeValueTablesHelper.SyncSubtypeValueTableDefinitions(group, new List<CIMDefinition>
      {
        new CIMStandaloneTable { URI = "CIMPATH=map/b.json" },
        new CIMStandaloneTable { URI = "CIMPATH=map/c.json" },
      });

      Assert.Equal(new[] { "CIMPATH=map/b.json", "CIMPATH=map/c.json" }, group.StandaloneTables);
    }
  }
}
