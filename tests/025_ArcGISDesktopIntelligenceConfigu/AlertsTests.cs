using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Intelligence.Configuration;
using ArcGIS.Desktop.Intelligence.Configuration.Events;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Services;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence.Configuration
{
  public class AlertsTests
  {
    private static ConditionRecord Condition(params ScriptToolParameter[] parameters) => new ConditionRecord
    {
      Name = "Near roads",
      ConditionToolInfo = new ScriptToolInfo { ToolName = "Proximity", parameters = new ObservableCollection<ScriptToolParameter>(parameters) }
    };

    // Each group of ids found by a condition becomes an alert; the same condition finding the same
    // ids again counts up the alert that is there and brings it to the top.
    [Fact]
    public void ProcessConditionEvent_RepeatAlertCountsUpAndMovesToTop()
    {
      AlertService.AlertsCollection = new ObservableCollection<AlertRecord>();
      var condition = Condition();
      var first = new ConditionResult { Oids = new List<List<long>> { new List<long> { 3, 1 }, new List<long> { 7 } } };

      AlertService.ProcessConditionEvent(new AlertEventArgs(condition, first, new DateTime(2026, 1, 1)));
      Assert.Equal(2, AlertService.AlertsCollection.Count);
      Assert.Equal("7", AlertService.AlertsCollection[0].GroupOID.TreeOIDList[0].OIDList[0].OID);

      var later = new DateTime(2026, 1, 2);
      AlertService.ProcessConditionEvent(new AlertEventArgs(condition, new ConditionResult { Oids = new List<List<long>> { new List<long> { 1, 3 } } }, later));

      Assert.Equal(2, AlertService.AlertsCollection.Count);
      var repeated = AlertService.AlertsCollection[0];
      Assert.Equal(2, repeated.Count);
      Assert.Equal(later, repeated.TimeStamp);
      Assert.Equal("1", repeated.GroupOID.TreeOIDList[0].OIDList[0].OID);
    }

    // Only non-blank feature layer values give layer names, each the text after the last backslash.
    [Fact]
    public void GetLayerNames_TakesTheLastPartOfFeatureLayerValues()
    {
      var condition = Condition(
        new ScriptToolParameter { eDataType = EnumDataType.FeatureLayer, Value = @"C:\data\db.gdb\roads" },
        new ScriptToolParameter { eDataType = EnumDataType.FeatureLayer, Value = @"db\" },
        new ScriptToolParameter { eDataType = EnumDataType.String, Value = "rivers" },
        new ScriptToolParameter { eDataType = EnumDataType.FeatureLayer, Value = " " });

      Assert.Equal(new[] { "roads" }, condition.GetLayerNames());
    }

    // The clone keeps the condition's identity but edits of its parameters leave the source alone.
    [Fact]
    public void Clone_CopiesParameters()
    {
      var condition = Condition(new ScriptToolParameter { Name = "distance", Value = "5" });

      var clone = condition.Clone();
      clone.ConditionToolInfo.parameters[0].Value = "9";

      Assert.Equal(condition.GUID, clone.GUID);
      Assert.Equal("5", condition.ConditionToolInfo.parameters[0].Value);
    }

    // A type filter other than "All" must equal the tool name; the search text matches the name or
    // any parameter value, ignoring case.
    [Fact]
    public void Filter_MatchesToolNameAndSearchText()
    {
      var condition = Condition(new ScriptToolParameter { Value = "Highway 5" });

      Assert.False(condition.Filter("Buffer", ""));
      Assert.True(condition.Filter("Proximity", "highway"));
      Assert.True(condition.Filter("All", "near"));
      Assert.False(condition.Filter("All", "river"));
    }
  }
}
