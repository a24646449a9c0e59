/*
 * Checks how an edit operation runs the edits queued on it, whether through
 * EditingModuleInternal.AddCallback or the operation's own Callback, and how a failing, aborted,
 * throwing or empty queue ends it. Each test builds a fresh operation, queues callbacks that
 * record into a local list, runs it by Execute or by awaiting it, and then checks the result, the
 * operation's flags, its ErrorMessage and which callbacks ran. The tests share the "Framework
 * model" xunit collection, so they run one at a time with the other classes in that collection.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopEditing
{
  // Its operations publish the edit completed event that the editing module's test counts.
  [Collection("Framework model")]
  public class EditOperationTests
  {
    /// <summary>
    /// The members each queued callback edits; the array is empty, so these edits name no layer.
    /// </summary>
    private static readonly MapMember[] NoMembers = new MapMember[0];

    // Job: edits queued on an operation run once, in order, on the worker thread.
    [Fact]
    public async Task QueuedEditsRunInOrderWhenTheOperationIsAwaited()
    {
      var ran = new List<int>();
      var op = new EditOperation { Name = "Two edits" };
      EditingModuleInternal.AddCallback(op, () => { ran.Add(1); return Tuple.Create(true, ""); }, NoMembers);
      EditingModuleInternal.AddCallback(op, () => { ran.Add(2); return Tuple.Create(true, ""); }, NoMembers, null);

      // Awaiting the operation runs it and yields whether it succeeded.
      Assert.True(await op);
      Assert.True(op.IsSucceeded);
      Assert.Equal(new[] { 1, 2 }, ran);
      // Once the operation has run, a second Execute throws instead of running the edits again.
      Assert.Throws<InvalidOperationException>(() => op.Execute());
    }

    // Job: an action edit runs with the operation's other edits, under the operation's progressor.
    [Fact]
    public void AnActionEditRunsInTurnUnderTheProgressor()
    {
      var ran = new List<string>();
      var op = new EditOperation { Name = "Import", ProgressMessage = "Importing", ShowProgressor = true };
      EditingModuleInternal.AddCallback(op, () => { ran.Add("first"); return Tuple.Create(true, ""); }, NoMembers);
      // Progressor.Current is read inside the action, so the list records whether the action ran
      // under the progressor that ShowProgressor and ProgressMessage ask for.
      op.Callback(context => ran.Add(Progressor.Current == null ? "no progressor" : "progressor"));
      Assert.True(op.Execute());
      Assert.Equal(new[] { "first", "progressor" }, ran);
    }

    [Fact]
    public void AnAbortedActionEditFailsTheOperationWithItsMessage()
    {
      var ran = new List<int>();
      var op = new EditOperation { ErrorMessage = "Import failed." };
      // After Abort the second action never runs (ran stays [1]), the abort's text replaces the
      // operation's ErrorMessage, and the operation ends both done and cancelled.
      op.Callback(context => { ran.Add(1); context.Abort("The file is locked."); });
      op.Callback(context => ran.Add(2), new List<ArcGIS.Core.Data.FeatureClass>());
      Assert.False(op.IsDone);
      Assert.False(op.Execute());
      Assert.Equal("The file is locked.", op.ErrorMessage);
      Assert.Equal(new[] { 1 }, ran);
      Assert.True(op.IsDone);
      Assert.True(op.IsCancelled);
    }

    [Fact]
    public void AFailingEditEndsTheOperationWithItsMessage()
    {
      var ran = new List<int>();
      var op = new EditOperation { Name = "Split", ErrorMessage = "Split failed." };
      // This edit returns false with a message, so the operation stops here: the second edit never
      // adds 2, and the message replaces "Split failed.".
      EditingModuleInternal.AddCallback(op, () => Tuple.Create(false, "No feature to split."), NoMembers);
      EditingModuleInternal.AddCallback(op, () => { ran.Add(2); return Tuple.Create(true, ""); }, NoMembers);
      Assert.False(op.Execute());
      Assert.False(op.IsSucceeded);
      Assert.Equal("No feature to split.", op.ErrorMessage);
      Assert.Empty(ran);

      // A failure without a message of its own keeps the operation's message.
      var second = new EditOperation { ErrorMessage = "Split failed." };
      EditingModuleInternal.AddCallback(second, () => Tuple.Create(false, ""), NoMembers);
      Assert.False(second.Execute());
      Assert.Equal("Split failed.", second.ErrorMessage);
    }

    [Fact]
    public void AnEditThatThrowsFailsTheOperation()
    {
      var op = new EditOperation();
      // The exception does not escape Execute; Execute returns false and the exception's message
      // becomes ErrorMessage.
      EditingModuleInternal.AddCallback(op, () => throw new InvalidOperationException("The layer is not editable."), NoMembers);
      Assert.False(op.Execute());
      Assert.Equal("The layer is not editable.", op.ErrorMessage);
    }

    [Fact]
    public void AnEmptyOperationDoesNothingAndFails()
    {
      var op = new EditOperation();
      // With nothing queued, IsEmpty is true and Execute returns false; queueing onto a null
      // operation throws ArgumentNullException.
      Assert.True(op.IsEmpty);
      Assert.False(op.Execute());
      Assert.Throws<ArgumentNullException>(() => EditingModuleInternal.AddCallback(null, () => Tuple.Create(true, ""), NoMembers));
    }
  }
}
