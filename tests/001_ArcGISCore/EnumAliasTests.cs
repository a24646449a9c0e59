using ArcGIS.Core.CIM;
using Xunit;

namespace Tests.ArcGISCore
{
  // Enum members that another version's callers name (PathsContainEvents, ExactlyOneEntity, ...) stand
  // for the engine's values; the CIM forms must keep writing the engine's own names.
  public class EnumAliasTests
  {
    [Fact]
    public void TimeEventHandlingSetUnderOtherNamesIsWrittenUnderTheEngineNames()
    {
      var handling = new CIMKGEventErrorHandling
      {
        KGEventMissingAllTimesBehaviour = KGEventMissingAllTimesBehaviour.PathsContainEvents,
        KGDurativeEventMissingOneTimeBehaviour = KGDurativeEventMissingOneTimeBehaviour.ConvertedToPunctualEvents,
        KGDurativeEventSwappedTimesBehaviour = KGDurativeEventSwappedTimesBehaviour.KeepAsDurativeEvents
      };

      var xml = handling.ToXml();
      var json = handling.ToJson();

      foreach (var text in new[] { xml, json })
      {
        Assert.Contains("MakeNonEvent", text);
        Assert.Contains("MakePunctualEvent", text);
        Assert.Contains("MakeDurativeEvent", text);
        Assert.DoesNotContain("PathsContainEvents", text);
      }
      var fromJson = CIMKGEventErrorHandling.FromJson(json);
      Assert.Equal(KGDurativeEventSwappedTimesBehaviour.MakeDurativeEvent, fromJson.KGDurativeEventSwappedTimesBehaviour);
    }
  }
}
