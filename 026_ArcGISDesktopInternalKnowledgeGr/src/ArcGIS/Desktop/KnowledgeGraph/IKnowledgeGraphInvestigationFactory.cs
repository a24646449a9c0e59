using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.KnowledgeGraph
{
  /// <summary>
  /// Creates investigations that connect to knowledge graph services.
  /// </summary>
  public interface IKnowledgeGraphInvestigationFactory
  {
    #region Methods
    /// <summary>
    /// Creates a new investigation that connects to an existing knowledge graph service.
    /// </summary>
    /// <param name="knowledgeGraphServiceUri">The url of the knowledge graph service.</param>
    /// <param name="name">Name of the investigation.</param>
    /// <returns>The newly created investigation.</returns>
    /// <remarks>
    /// Creates a new investigation and returns a <see cref="KnowledgeGraphInvestigation" /> class for it.
    /// It will connect to the knowledge graph service located at <paramref name="knowledgeGraphServiceUri" />.
    /// </remarks>
    KnowledgeGraphInvestigation CreateInvestigation(string knowledgeGraphServiceUri, string name);

    /// <summary>
    /// Creates a new investigation that connects to an existing knowledge graph service using properties from a <see cref="CIMWorkspaceConnection" />.
    /// </summary>
    /// <param name="dataConnection">Optional <see cref="CIMWorkspaceConnection" /> object.</param>
    /// <param name="name">Name of the investigation.</param>
    /// <returns>The newly created investigation.</returns>
    /// <remarks>
    /// See <see cref="CreateInvestigation(string, string)"/> for creating an investigation using a Knowledge graph service url.
    /// </remarks>
    KnowledgeGraphInvestigation CreateInvestigation(CIMWorkspaceConnection dataConnection, string name);
    #endregion
  }
}
