/*
 * Checks that a caller blocked in RunOnToolThreadSync on MultipatchToolInterop's tool thread is
 * released even when the action it sent throws, and that the same tool thread still runs the next
 * action afterwards.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing.PushPull;
using Xunit;

namespace Tests.ComEsri
{
    public class ToolSupportTests
    {
        [Fact]
        public void AFailingActionOnTheToolThreadReleasesTheWaitingCaller()
        {
            var interop = new MultipatchToolInterop(1, 2, 3, "", "", null);
            // The call runs inside Task.Run, so a caller that stays blocked shows up as a wait
            // that times out instead of a hung test.
            Task wait = Task.Run(() => interop._toolSupport.RunOnToolThreadSync(() => throw new InvalidOperationException()));

            Assert.True(wait.Wait(TimeSpan.FromSeconds(10)), "the caller still waits for the failed action");
            // The tool thread goes on with the next action.
            bool ran = false;
            // The same interop is reused, so this action runs on the tool thread that just had an
            // action fail.
            Assert.True(Task.Run(() => interop._toolSupport.RunOnToolThreadSync(() => ran = true)).Wait(TimeSpan.FromSeconds(10)));
            Assert.True(ran);
        }
    }
}
