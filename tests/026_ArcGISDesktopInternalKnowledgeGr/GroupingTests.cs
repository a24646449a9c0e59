/*
 * Checks two grouping helpers. AddOrUpdate on a dictionary of string sets files each layer once
 * under its service and returns that service's stored set. DataType orders and compares by field
 * type, ignoring its name.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class GroupingTests
  {
    [Fact]
    public void LayersAreGroupedByServiceOnceEach()
    {
      var byService = new Dictionary<string, HashSet<string>>();
      byService.AddOrUpdate("service1", "layerA");
      byService.AddOrUpdate("service2", "layerB");
      // Adding a pair that is already present adds nothing, and the set returned is the same
      // instance the dictionary keeps for service1.
      var set = byService.AddOrUpdate("service1", "layerA");
      byService.AddOrUpdate("service1", "layerC");

      Assert.Same(byService["service1"], set);
      Assert.Equal(new[] { "layerA", "layerC" }, byService["service1"].OrderBy(s => s));
      Assert.Equal(new[] { "layerB" }, byService["service2"]);
    }

    [Fact]
    public void DataTypesSortAndCollapseByFieldTypeAlone()
    {
      var text = new DataType { DataTypeName = "Text", FieldType = quaraRel.esriFieldType.esriFieldTypeString };
      var number = new DataType { DataTypeName = "Number", FieldType = quaraRel.esriFieldType.esriFieldTypeInteger };
      var alsoText = new DataType { DataTypeName = "Other", FieldType = quaraRel.esriFieldType.esriFieldTypeString };

      var sorted = new List<DataType> { text, number };
      // Here text acts as the comparer, so DataType is its own IComparer; the differing names play
      // no part in the order.
      sorted.Sort(text);
      Assert.Equal(new[] { number, text }, sorted);
      Assert.Single(new HashSet<DataType> { text, alsoText });
      // An argument that is not a DataType compares as equal (0) rather than throwing.
      Assert.Equal(0, text.CompareTo("not a data type"));
    }
  }
}
