/*
 * Builds an LRS with a parent network and a network derived from it, loads the page for the
 * derived one, and looks for entries in its field list and route priority rules. The parent's name
 * is found through the LRS's networks by id.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The network property page: a derived network names the network it is derived from, an increment gap method
  // shows its increment, and the route priority rules are listed in order (an unnamed one by its number).
  public class NetworkPageTests
  {
    [Fact]
    public void PageShowsDerivationGapMethodAndPriorityRules()
    {
      var parent = new Network { NetworkId = 1, Name = "Parent" };
      // DerivedFromNetwork 1 matches the parent's NetworkId. The first rule lists two field names;
      // the second has an empty name and a single field.
      var network = new Network
      {
        NetworkId = 2, Name = "Derived", Type = NetworkType.DerivedNetwork, DerivedFromNetwork = 1,
        GapCalibration = GapCalibrationType.AddingIncrement, GapCalibrationOffset = 5,
        RoutePriorityRules = new List<RoutePriorityRule>
        {
          new RoutePriorityRule { RuleName = "ByClass", TableName = "Routes", FieldNames = new List<string> { "A", "B" }, RelationalOperator = "<", OrderType = "Ascending" },
          new RoutePriorityRule { RuleName = "", TableName = "Routes", FieldName = "C", RelationalOperator = ">", OrderType = "Descending" }
        }
      };
      var lrs = new LrsModel();
      lrs.Networks.Add(parent);
      // Both networks must be in the LRS for the derived-from lookup.
      lrs.Networks.Add(network);
      var page = new LRSNetworkPropertyPageViewModelCommon();

      // Tolerances and units are passed only to complete the call and are not checked.
      page.LoadLRSNetworkProperties(new LrsLayerInfo { Network = network, Lrs = lrs }, 0.001, 0.001, 0.001, 0.0001, 0.0001, 0.0001, "m", "m");

      Assert.Equal("Derived", page.NetworkNameValue);
      // The entries are found by label and value, wherever they sit in the list.
      Assert.Contains(page.LRSFields, f => f.PropertyName == LRSNetworkPropertyPageViewRes.DerivedFromLabel && f.PropertyValue == "Parent");
      Assert.Contains(page.LRSFields, f => f.PropertyName == LRSNetworkPropertyPageViewRes.GapCalibrationMethod && f.PropertyValue == LRSNetworkPropertyPageViewRes.AddingIncrement);
      Assert.True(page.ShowRouteDominance);
      // The unnamed rule is named by its 1-based position, 2, through the RuleNum format.
      Assert.Equal(new[] { "ByClass", string.Format(LRSNetworkPropertyPageViewRes.RuleNum, 2) }, page.RouteDominanceRules.Select(r => r.RuleName));
      // The second property is the rule's fields: a list is joined with ";", giving "A;B".
      Assert.Equal("A;B", page.RouteDominanceRules[0].RuleProperties[1].PropertyValue);
      // A single field name is shown as it is.
      Assert.Equal("C", page.RouteDominanceRules[1].RuleProperties[1].PropertyValue);
    }
  }
}
