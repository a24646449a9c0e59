using System.Collections.Generic;
using ArcGIS.Desktop.NetworkAnalysis.Facility;
using Xunit;

namespace Tests.ArcGISDesktopNetworkAnalysisFacility
{
  public class CircuitSectionTests
  {
    // Job: editing a section keeps a clone to put back on cancel; the clone of a traced section, whose
    // circuits were loaded before the trace, is still traced and acceptable, with its circuit and global ID.
    [Fact]
    public void TheCloneOfATracedSectionKeepsItsTraceCircuitAndGlobalID()
    {
      var section = new CircuitSection(1, null) { GlobalID = "{0F0F0F0F-0000-0000-0000-000000000002}" };
      section.UpdateCircuitsAndSubcircuitsLists(new Dictionary<string, List<SubcircuitNameIDPair>>
        { { "Circuit A", new List<SubcircuitNameIDPair> { new SubcircuitNameIDPair("Sub 1", "1"), new SubcircuitNameIDPair("Sub 2", "2") } } });
      section.SelectedSubcircuit = section.Subcircuits[1];
      section.SectionTraceStatus = CircuitTraceStatus.SuccessfulTrace;

      var clone = section.Clone();

      Assert.Equal(CircuitTraceStatus.SuccessfulTrace, clone.SectionTraceStatus);
      Assert.True(clone.CanAccept);
      Assert.Equal("Circuit A", clone.SelectedCircuitKeyValuePair.Key);
      Assert.Equal("Sub 2", clone.SelectedSubcircuit.Name);
      Assert.Same(section.Subcircuits, clone.Subcircuits);
      Assert.Equal(section.GlobalID, clone.GlobalID);
    }
  }
}
