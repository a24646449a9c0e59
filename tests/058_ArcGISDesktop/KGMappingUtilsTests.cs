using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class KGMappingUtilsTests
  {
    // Job: a knowledge graph layer's selection travels as type names and one list of IDs, each type's group
    // preceded by its count; reading it back gives each type its IDs.
    [Fact]
    public void EncodedSelectionReadsBackByType()
    {
      var oidsByType = new Dictionary<string, List<long>> { ["Person"] = new List<long> { 10, 11 }, ["Vehicle"] = new List<long>(), ["Phone"] = new List<long> { 7 } };
      var (keys, encoded) = KGMappingUtils.DictionaryToEncodedLists(oidsByType);
      Assert.Equal(new long[] { 2, 10, 11, 0, 1, 7 }, encoded);

      var read = KGMappingUtils.EncodedListsToDictionaryOfHashSet(keys, encoded);
      Assert.Equal(new HashSet<long> { 10, 11 }, read["Person"]);
      Assert.Empty(read["Vehicle"]);
      Assert.Equal(new HashSet<long> { 7 }, read["Phone"]);
    }

    // An encoded list that runs out before every type got its group is refused.
    [Fact]
    public void EncodedListShorterThanItsTypesThrows()
    {
      Assert.Throws<InvalidOperationException>(() =>
        KGMappingUtils.EncodedListsToDictionaryOfHashSet(new List<string> { "A", "B" }, new List<long> { 1, 5 }));
    }
  }
}
