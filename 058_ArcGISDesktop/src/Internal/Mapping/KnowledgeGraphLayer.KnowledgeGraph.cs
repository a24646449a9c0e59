using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public sealed partial class KnowledgeGraphLayer
  {
    /// <summary>
    /// Where the layer's knowledge graph lives: the service's URL for a knowledge graph service, else the
    /// DATABASE path of its connection string; null when the layer has no knowledge graph connection.
    /// </summary>
    public string GetPathOrServiceUri()
    {
      CIMDataConnection dataConnection = GetDataConnection();
      string connectionString = (dataConnection as CIMKnowledgeGraphDataConnection)?.WorkspaceConnectionString
        ?? (dataConnection as CIMWorkspaceConnection)?.WorkspaceConnectionString;
      if (string.IsNullOrEmpty(connectionString))
        return null;
      var pairs = connectionString.Split(';').Select(pair => pair.Split('=')).Where(split => split.Length == 2).ToList();
      return (pairs.FirstOrDefault(split => split[0].Trim().Equals("URL", StringComparison.OrdinalIgnoreCase))
        ?? pairs.FirstOrDefault(split => split[0].Trim().Equals("DATABASE", StringComparison.OrdinalIgnoreCase)))?[1];
    }

    /// <summary>The layer's sub layers at every depth, then its standalone tables: every member that holds one of its types.</summary>
    public IReadOnlyList<MapMember> GetMapMembersAsFlattenedList() =>
      GetLayersAsFlattenedList().Cast<MapMember>().Concat(StandaloneTables).ToList();

    /// <summary>Points the layer at another knowledge graph: the connection is written into the layer's definition (called on the worker thread).</summary>
    public void SetDataConnection(CIMDataConnection dataConnection)
    {
      if (GetDefinition() is not CIMKnowledgeGraphLayer definition)
        return;
      definition.DataConnection = dataConnection;
      SetDefinition(definition);
      DataConnection = dataConnection;
    }

    /// <summary>The layer's overrides of its sub layers' settings as the engine keeps them (XML), to hand to another layer.</summary>
    public string GetOverrides() =>
      MappingModule.Current.MapAuthoringService.GetKnowledgeGraphLayerOverrides(ProjectID, URI);

    /// <summary>Gives the layer these overrides (as <see cref="GetOverrides"/> reads them).</summary>
    public void SetOverrides(string overrides) =>
      MappingModule.Current.MapAuthoringService.SetKnowledgeGraphLayerOverrides(ProjectID, URI, overrides);

    /// <summary>Drops the label overrides of the layer's sub layers: they label as their types' defaults again.</summary>
    public void ResetLabelOverrides() =>
      MappingModule.Current.MapAuthoringService.ResetKnowledgeGraphLayerLabelOverrides(ProjectID, URI);

    /// <summary>Sets the data model schema the layer keeps (null: the engine reads it again from the knowledge graph).</summary>
    public void SetSchema(string schema) =>
      MappingModule.Current.MapAuthoringService.SetKnowledgeGraphLayerSchema(ProjectID, URI, schema);
  }
}
