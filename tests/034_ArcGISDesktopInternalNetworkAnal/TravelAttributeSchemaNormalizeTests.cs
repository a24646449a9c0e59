/*
 * Tests TravelAttributeSchemaData.Normalize, which adds a built-in entry for each travel mode role
 * that no given entry fills. One case passes a restriction entry and an impedance entry and
 * expects only the two missing roles to be added. The other passes null and expects the same roles
 * as the default provider.
 */
using System.Linq;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  public class TravelAttributeSchemaNormalizeTests
  {
    // A network's travel attributes are completed with a built-in entry for each travel mode role
    // (impedance, time cost, distance cost, restriction) that no attribute fills, and the caller's
    // array is left as it was.
    [Fact]
    public void NormalizeAddsOnlyTheMissingBuiltInRoles()
    {
      var input = new[]
      {
        new TravelAttributeSchemaData(TravelAttributeItemType.Restriction, NDTravelModeAttributeAssignmentType.Restriction),
        new TravelAttributeSchemaData(TravelAttributeItemType.Cost, NDTravelModeAttributeAssignmentType.Impedance)
      };

      // The input fills Restriction and Impedance, so of the four roles only TimeCost and
      // DistanceCost are missing: two given entries plus two added ones give the length of 4
      // checked below.
      var result = TravelAttributeSchemaData.Normalize(input);

      Assert.Equal(4, result.Length);
      var added = result.Where(d => d.ItemType == TravelAttributeItemType.BuiltInAttribute)
                        .Select(d => d.TravelModeAttributeAssignmentType).ToArray();
      Assert.Equal(2, added.Length);
      Assert.Contains(NDTravelModeAttributeAssignmentType.TimeCost, added);
      Assert.Contains(NDTravelModeAttributeAssignmentType.DistanceCost, added);
      Assert.Equal(TravelAttributeItemType.Restriction, input[0].ItemType);
    }

    [Fact]
    public void NormalizeOfNoAttributesGivesTheFourBuiltIns()
    {
      // Null is taken as no attributes at all; both sides are ordered so that the check does not
      // depend on the order in which Normalize emits entries.
      var result = TravelAttributeSchemaData.Normalize(null);

      Assert.Equal(TravelAttributeSchemaData.DefaultTravelAttributesSchemaDataFactoryProvider()
                     .Select(d => d.TravelModeAttributeAssignmentType).OrderBy(t => t),
                   result.Select(d => d.TravelModeAttributeAssignmentType).OrderBy(t => t));
    }
  }
}
