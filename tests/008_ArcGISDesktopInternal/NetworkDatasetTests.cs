/*
 * Tests read a network dataset element from XML with XmlUtil and check how its enum values and
 * nested property sets come out. They then check the string property helpers of
 * PropertySetExtensions: keys are matched without regard to case, a missing key is added only when
 * forced, and the return value reports whether anything changed. The last test checks how one
 * hierarchy limit at the int maximum is padded.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using Xunit;

namespace Tests.Catalog
{
  public class NetworkDatasetTests
  {
    // The schema namespace of the engine's documents.
    private const string TypeNs = "http://www.schemas.example/ArcGIS/3.7.0";

    /// <summary>
    /// Holds one edge source with empty connectivity, one assignment against the digitized
    /// direction, and traffic data. The xsi:type attributes choose the derived types read, such as
    /// TrafficFeedGPService. Its connection properties hold a string URL and a nested property set.
    /// </summary>
    private const string NetworkDatasetXml =
      "<DENetworkDataset xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xs='http://www.w3.org/2001/XMLSchema'" +
      " xmlns='" + TypeNs + "' xmlns:typens='" + TypeNs + "' xsi:type='typens:DENetworkDataset'>" +
      "<Name>Streets_ND</Name><SpatialReference xsi:type='typens:ProjectedCoordinateSystem'><WKID>3857</WKID></SpatialReference>" +
      "<EdgeFeatureSources><EdgeFeatureSource><ID>2</ID><Name>Streets</Name><ElementType>esriNETEdge</ElementType>" +
      "<Connectivity><PropertyArray/></Connectivity></EdgeFeatureSource></EdgeFeatureSources>" +
      "<NetworkElevationModel>esriNEMZCoordinates</NetworkElevationModel>" +
      "<NetworkAssignments><NetworkAssignment><IsDefault>false</IsDefault><NetworkAttributeName>Minutes</NetworkAttributeName>" +
      "<NetworkSourceName>Streets</NetworkSourceName><NetworkEdgeDirection>esriNEDAgainstDigitized</NetworkEdgeDirection></NetworkAssignment></NetworkAssignments>" +
      "<TrafficData><TimeSliceDurationInMinutes>15</TimeSliceDurationInMinutes><JoinTableBaseSpeedUnits>KilometersPerHour</JoinTableBaseSpeedUnits>" +
      "<TrafficFeedLocation xsi:type='typens:TrafficFeedGPService'><ServiceName>Traffic</ServiceName>" +
      "<ConnectionProperties><PropertyArray>" +
      "<PropertySetProperty><Key>URL</Key><Value xsi:type='xs:string'>https://traffic.example/server</Value></PropertySetProperty>" +
      "<PropertySetProperty><Key>Sources</Key><Value xsi:type='typens:PropertySet'><PropertyArray/></Value></PropertySetProperty>" +
      "</PropertyArray></ConnectionProperties></TrafficFeedLocation></TrafficData>" +
      "</DENetworkDataset>";

    [Fact]
    public void NetworkDatasetElementGivesItsSourcesAssignmentsAndTrafficConnection()
    {
      var deNDS = XmlUtil.DeserializeXML<DENetworkDataset>(NetworkDatasetXml);

      Assert.Equal(3857, deNDS.SpatialReference.WKID);
      var edge = Assert.Single(deNDS.EdgeFeatureSources);
      Assert.Equal("Streets", edge.Name);
      Assert.Equal(0, edge.Connectivity.GetLength());
      // The stored elevation model is cast to VerticalConnectivityPolicy and must equal
      // ZCoordinates, so the two enums have to keep matching numbers.
      Assert.Equal(VerticalConnectivityPolicy.ZCoordinates, (VerticalConnectivityPolicy)deNDS.NetworkElevationModel);
      // The XML name esriNEDAgainstDigitized is read as the value this test names esriNEDReverse.
      Assert.Equal(esriNetworkEdgeDirection.esriNEDReverse, Assert.Single(deNDS.NetworkAssignments).NetworkEdgeDirection);
      Assert.Equal(esriNetworkAttributeUnits2.esriNAUKilometersPerHour, deNDS.TrafficData.JoinTableBaseSpeedUnits);

      var feed = Assert.IsType<TrafficFeedGPService>(deNDS.TrafficData.TrafficFeedLocation);
      // Keys are found without regard to case; a value that is no string gives null.
      Assert.Equal("https://traffic.example/server", feed.ConnectionProperties.GetStringPropValue("url"));
      // The Sources key exists, but its value is a PropertySet, so the string getter gives null
      // while QueryDictionary below still returns the object.
      Assert.Null(feed.ConnectionProperties.GetStringPropValue("Sources"));
      Assert.IsType<PropertySet>(feed.ConnectionProperties.QueryDictionary()["Sources"]);
    }

    [Fact]
    public void SettingAStringPropertyAddsItOnlyWhenForced()
    {
      // Starts empty, with a length of 0.
      var connection = PropertySetExtensions.QueryDefault();

      // Without force, a missing key is not added and false comes back; with force it is added and
      // true comes back. The lower case key then updates that same entry, so the length stays 1.
      Assert.False(connection.SetStringPropValue("SERVER", "a", false));
      Assert.Equal(0, connection.GetLength());
      Assert.True(connection.SetStringPropValue("SERVER", "a", true));
      Assert.True(connection.SetStringPropValue("server", "b", false));
      Assert.Equal("b", connection.GetStringPropValue("Server"));
      Assert.Equal(1, connection.GetLength());
    }

    [Fact]
    public void SettingAStringOverAKeyWithNoStringValueReportsTheChange()
    {
      var connection = PropertySetExtensions.QueryDefault();
      // A key whose value is null, not a string.
      connection.PropertyArray = new[] { new PropertySetProperty { Key = "SERVER", Value = null } };

      // Changing null to "a" reports true; setting "a" again reports false, because nothing
      // changed.
      Assert.True(connection.SetStringPropValue("server", "a", false));
      Assert.Equal("a", connection.GetStringPropValue("SERVER"));
      Assert.False(connection.SetStringPropValue("server", "a", false));
    }

    [Fact]
    public void HierarchyLimitsEndingAtTheIntMaximumStayIncreasingWhenPadded()
    {
      // One limit of int.MaxValue is padded to three values counting down from it, MaxValue-2,
      // MaxValue-1 and MaxValue, so they increase without overflowing.
      var props = new AuxiliaryNetworkAttributesSchemaProps { HierarchyMaxValues = new[] { int.MaxValue } };

      Assert.Equal(new[] { int.MaxValue - 2, int.MaxValue - 1, int.MaxValue }, props.HierarchyMaxValues);
    }
  }
}
