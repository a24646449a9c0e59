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
  }
}
