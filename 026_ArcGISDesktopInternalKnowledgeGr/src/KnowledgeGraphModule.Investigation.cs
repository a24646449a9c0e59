using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public sealed partial class KnowledgeGraphModule
  {
    /// <summary>
    /// Makes an investigation of the knowledge graph at the url in the current project, named as given
    /// (its investigation name beside it), and returns its CIM path; the view is opened when asked.
    /// </summary>
    internal static string CreateInvestigationInternal(string knowledgeGraphServiceUri, string name, string investigationName, bool autoOpenView)
    {
      return KnowledgeGraphService.CreateInvestigation(Project.Current.ID, name, knowledgeGraphServiceUri, investigationName, autoOpenView);
    }
  }
}
