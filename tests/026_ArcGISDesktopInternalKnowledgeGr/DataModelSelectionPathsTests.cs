/*
 * Round-trips the selection event's paths through text: PathsToString writes them and
 * PathsFromString reads them back. Types and URIs survive in order while data items do not, and
 * text that cannot be read yields null rather than an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  // The data model's selection travels between the contents and the designer as text: the paths of
  // (item type, URI) steps, written by the event's publisher and read back by the designer.
  public class DataModelSelectionPathsTests
  {
    [Fact]
    public void SelectionPathsReadBackWithTypesAndURIsButNoDataItems()
    {
      // The constructor takes the service URL and a direction, but only Paths is checked.
      var args = new DataModelVisualizationSelectionChangedEventArgs("https://host/server/rest/services/Hosted/kg/KnowledgeGraphServer", SelectionSynchronizationDirection.ToView);
      // The first path walks from the graph through entity types to one entity type, three steps
      // deep.
      args.Paths.Add(new List<(DataModelItemType ItemType, string URI, object DataItem)>
      {
        (DataModelItemType.Graph, "kg", new object()),
        (DataModelItemType.EntityTypes, "kg/entities", new object()),
        (DataModelItemType.EntityType, "kg/entities/Person", new object()),
      });
      args.Paths.Add(new List<(DataModelItemType ItemType, string URI, object DataItem)>
      {
        (DataModelItemType.RelationshipType, "kg/relationships/Knows", "a data item"),
      });

      // PathsFromString is static, so no event instance is needed to read.
      var paths = DataModelVisualizationSelectionChangedEventArgs.PathsFromString(args.PathsToString());

      Assert.Equal(2, paths.Count);
      Assert.Equal(new[] { DataModelItemType.Graph, DataModelItemType.EntityTypes, DataModelItemType.EntityType }, paths[0].Select(step => step.Item1));
      Assert.Equal(new[] { "kg", "kg/entities", "kg/entities/Person" }, paths[0].Select(step => step.Item2));
      Assert.Equal(("kg/relationships/Knows", DataModelItemType.RelationshipType), (paths[1][0].Item2, paths[1][0].Item1));
      // Every read-back data item is null, since only the type and URI go into the text.
      Assert.All(paths.SelectMany(path => path), step => Assert.Null(step.Item3));
      // Writing leaves the data items of the original paths in place.
      Assert.NotNull(args.Paths[1][0].DataItem);
    }

    [Fact]
    public void TextThatIsNoPathListReadsAsNoPaths()
    {
      // Malformed text gives null, not an empty list, so callers must check for null.
      Assert.Null(DataModelVisualizationSelectionChangedEventArgs.PathsFromString("{ not a list"));
    }
  }
}
