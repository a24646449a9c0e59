/*
 * Checks the attribute inspector and the events of an edit operation. LoadTwoRoads fills an
 * inspector with two rows of a roads layer, and the tests then read and write fields by name,
 * follow IsDirty and HasValidEdits, undo changes with Cancel, show how rows that differ appear,
 * and filter the fields. The last test subscribes to the started, completing and completed events,
 * runs an operation, and checks the order in which they are heard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;
using Xunit;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;

namespace Tests.ArcGISDesktopEditing
{
  // Its edit operations publish the edit completed event that the editing module's test counts.
  [Collection("Framework model")]
  public class InspectorTests
  {
    /// <summary>
    /// Subtype codes and their names: ROADCLASS loads as code 2 and so reads "Street", and setting
    /// it to 1 makes it read "Highway".
    /// </summary>
    private static readonly SubtypeValue[] RoadSubtypes = { new SubtypeValue(1, "Highway"), new SubtypeValue(2, "Street") };

    // Two rows of a roads layer as the inspector's load hands them over: field by field, a value a row.
    private static Inspector LoadTwoRoads(FeatureLayer layer, object secondName)
    {
      var inspector = new Inspector();
      // Each Attribute holds one value per OID, in the order of the OID array, so object 7 gets
      // the first value and 9 the second. secondName lets a test make NAME agree ("Main") or
      // differ.
      inspector.Fill(layer, new long[] { 7, 9 }, new List<Attribute>
      {
        new Attribute("OBJECTID", "", FieldType.OID, false, false, null, new object[] { 7L, 9L }),
        new Attribute("NAME", "Road name", FieldType.String, true, false, null, new object[] { "Main", secondName }),
        new SubtypeAttribute("ROADCLASS", "", FieldType.Integer, true, 1, new object[] { 2, 2 }, RoadSubtypes),
      });
      return inspector;
    }

    // Job: an inspector loaded with rows' attributes is changed, and its edit operation queues the change.
    [Fact]
    public void AChangedInspectorIsModifiedByAnEditOperationAndCancelPutsBackTheLoadedValues()
    {
      var layer = new FeatureLayer();
      var inspector = LoadTwoRoads(layer, "Main");
      Assert.Equal(new long[] { 7, 9 }, inspector.OIDSet);
      Assert.Equal("Main", inspector["name"]);
      Assert.Equal("Street", inspector.SubtypeAttribute.CurrentSubtype.Name);
      Assert.False(inspector.IsDirty);

      var unchanged = new EditOperation();
      // Modify on an inspector with no changes queues nothing, so the operation stays empty.
      unchanged.Modify(inspector);
      Assert.True(unchanged.IsEmpty);

      // Field names match regardless of case: "name" was read above, and "NAME" is written here.
      inspector["NAME"] = "High Street";
      inspector.SubtypeAttribute.CurrentValue = 1;
      Assert.True(inspector.IsDirty);
      Assert.True(inspector.HasValidEdits);
      Assert.Equal("Highway", inspector.SubtypeAttribute.CurrentSubtype.Name);
      var op = new EditOperation { Name = "Rename" };
      op.Modify(inspector);
      Assert.False(op.IsEmpty);

      // Cancel puts back the loaded values of both the plain field and the subtype.
      inspector.Cancel();
      Assert.False(inspector.IsDirty);
      Assert.Equal("Main", inspector["NAME"]);
      Assert.Equal(2, inspector.SubtypeAttribute.CurrentValue);
      // A name that no loaded field has throws instead of adding a field.
      Assert.Throws<ArgumentException>(() => inspector["ROADNAME"] = "x");
    }

    [Fact]
    public void RowsThatDifferShowNoValueUntilOneIsGivenForAll()
    {
      var inspector = LoadTwoRoads(new FeatureLayer(), "Elm");
      var name = inspector.FindInspectorAttribute("NAME");
      Assert.True(name.HasMultipleValues);
      // Because the rows differ, the field shows null; with two rows loaded, ObjectID reads -1
      // rather than either OID.
      Assert.Null(name.CurrentValue);
      Assert.Equal(-1, inspector.ObjectID);

      // A change of a field the geodatabase keeps is no valid edit.
      inspector["OBJECTID"] = 8L;
      Assert.True(inspector.IsDirty);
      Assert.False(inspector.HasValidEdits);

      // Giving one value for all rows clears HasMultipleValues.
      name.CurrentValue = "Elm";
      Assert.False(name.HasMultipleValues);

      // The filter hides attributes whose IsSystemField is true (here OBJECTID); the rest keep
      // their loaded order.
      InspectorConfig.SetFilter(inspector, attribute => !attribute.IsSystemField);
      Assert.Equal(new[] { "NAME", "ROADCLASS" }, inspector.Select(attribute => attribute.FieldName));
    }

    // Job: an edit operation tells its subscribers when it starts, has run its edits, and has completed.
    [Fact]
    public async Task AnOperationTellsWhenItStartsRunsAndCompletes()
    {
      var heard = new List<string>();
      var op = new EditOperation { Name = "Move" };
      EditingModuleInternal.AddCallback(op, () => { heard.Add("edit"); return Tuple.Create(true, ""); }, new MapMember[0]);
      // The events are heard for every operation, so each handler records only those of op.
      Action<EditStartedEventArgs> started = args => { if (args.Operation == op) heard.Add("started"); };
      Action<EditCompletingEventArgs> completing = args => { if (args.Operation == op) heard.Add("completing"); };
      // The completed event is awaited through this source; TrySetResult does not throw if the
      // event is published a second time.
      var completed = new TaskCompletionSource<EditCompletedType>();
      Func<EditCompletedEventArgs, Task> onCompleted = args => { completed.TrySetResult(args.CompletedType); return Task.CompletedTask; };
      SubscriptionToken startedToken = EditStartedEvent.Subscribe(started, true);
      SubscriptionToken completingToken = EditCompletingEvent.Subscribe(completing, true);
      SubscriptionToken completedToken = EditCompletedEvent.Subscribe(onCompleted, true);
      try
      {
        Assert.True(await op);
        Assert.Equal(EditCompletedType.Operation, await completed.Task);
        // The edit runs between started and completing.
        Assert.Equal(new[] { "started", "edit", "completing" }, heard);
      }
      finally
      {
        // Unsubscribing in finally keeps the handlers from recording during later tests, even when
        // an assertion fails.
        EditStartedEvent.Unsubscribe(startedToken);
        EditCompletingEvent.Unsubscribe(completingToken);
        EditCompletedEvent.Unsubscribe(completedToken);
      }
    }
  }
}
