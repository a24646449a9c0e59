using System.Threading.Tasks;
using ArcGIS.Desktop.KnowledgeGraph;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public sealed partial class KnowledgeGraphInvestigationProjectItem
  {
    /// <summary>The public investigation of this item: its graph, CIM path, name and data connection.</summary>
    internal KnowledgeGraphInvestigation GetInvestigation() =>
      new KnowledgeGraphInvestigation(KnowledgeGraphName, InvestigationCimPath, Name, DataConnection);

    /// <summary>Opens the item's investigation view as OnOpenView does, for a caller that awaits it.</summary>
    internal async Task OpenInvestigationPaneAsync()
    {
      await KnowledgeGraphModule.OpenKnowledgeGraphAsync(InvestigationCimPath);
      KnowledgeGraphModule.OnKnowledgeGraphViewOpenInternal();
    }
  }
}
