/*
 * SelectionSets keeps static state, so the test clears it at the start and end. "current" is found
 * by Contains but left out of NamedSelectionSets. AddSet and AddToSet both produce named sets,
 * while the predefined lists survive ClearSets.
 */
using ArcGIS.Desktop.Internal.TaskAssistant;
using Xunit;

namespace Tests.ArcGISDesktopTaskAssistant
{
  public class SelectionSetsTests
  {
    [Fact]
    public void TheNamedSetsOfAWorkflowLeaveOutTheBuiltInKeys()
    {
      SelectionSets.ClearSets();
      SelectionSets.AddSet("current", null);
      SelectionSets.AddSet("parcels", null);
      SelectionSets.AddToSet("roads", null);

      Assert.Equal(new[] { "parcels", "roads" }, SelectionSets.NamedSelectionSets);
      Assert.True(SelectionSets.Contains("current"));
      Assert.Equal(5, SelectionSets.PreDefinedSelections.Count);

      SelectionSets.ClearSets();
      Assert.Empty(SelectionSets.NamedSelectionSets);
      Assert.Equal(5, SelectionSets.PreDefinedSingularSelections.Count);
    }
  }
}
