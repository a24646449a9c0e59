using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  public class TravelModeListOrderTests
  {
    private static NDXCIMBasedTravelMode Mode(string key, string modeType) => new NDXCIMBasedTravelMode
    {
      Key = key,
      RefType = NDTravelModeRefType.Standard,
      CIMTMDef = modeType == null ? null : new CIMNetworkTravelModeDefinition { ModeType = modeType }
    };

    // The travel modes that a wizard offers are listed by category (driving, walking, trucking),
    // by name within a category, and those of no known category last.
    [Fact]
    public void TravelModesListByCategoryThenName()
    {
      var helper = new NDXTravelModeQueryHelper
      {
        KeysToCIMTMDefs = new Dictionary<string, CIMNetworkTravelModeDefinition>(),
        NDXCIMBasedTravelModes = new[]
        {
          Mode("Walking Time", "WALK"), Mode("Rural Driving", "automobile"), Mode("Wheelchair", null),
          Mode("Trucking Time", "TRUCK"), Mode("Driving Time", "AUTOMOBILE"), Mode("Bicycle", "BICYCLE")
        }
      };

      var order = helper.QueryCandidates(null).Select(mode => mode.Key).ToArray();

      Assert.Equal(new[] { "Driving Time", "Rural Driving", "Walking Time", "Trucking Time" }, order.Take(4));
      Assert.Equal(new[] { "Bicycle", "Wheelchair" }, order.Skip(4).OrderBy(key => key));
    }

    // Job: the active custom travel mode that the list already holds (read again from the layer) is listed once.
    [Fact]
    public void ActiveCustomTravelModeInTheListIsListedOnce()
    {
      NDXCIMBasedTravelMode Custom() => new NDXCIMBasedTravelMode
      {
        Key = "Delivery Van",
        RefType = NDTravelModeRefType.Custom,
        CIMTMDef = new CIMNetworkTravelModeDefinition { ModeType = "TRUCK" }
      };
      var helper = new NDXTravelModeQueryHelper
      {
        KeysToCIMTMDefs = new Dictionary<string, CIMNetworkTravelModeDefinition>(),
        NDXCIMBasedTravelModes = new[] { Mode("Driving Time", "AUTOMOBILE"), Custom() }
      };

      var keys = helper.QueryCandidates(Custom()).Select(mode => mode.Key).ToArray();

      Assert.Equal(new[] { "Driving Time", "Delivery Van" }, keys);
    }
  }
}
