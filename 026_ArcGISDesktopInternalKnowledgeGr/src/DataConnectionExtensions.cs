using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The data connection helpers of Utilities.DataConnectionHelper in the form that DataModelHelper
  /// and the module's pieces call them: on the connection.
  /// </summary>
  internal static class DataConnectionExtensions
  {
    /// <summary>The workspace connection of a knowledge graph (or its table's) connection; a workspace connection is itself.</summary>
    internal static CIMWorkspaceConnection GetWorkspaceConnectionFromKGDataConnection(this CIMDataConnection dataConnection) =>
      Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(dataConnection);

    /// <summary>The URI of the knowledge graph service (or file) that the connection reaches.</summary>
    internal static string GetServiceURIFromDataConnection(this CIMDataConnection dataConnection) =>
      Utilities.DataConnectionHelper.GetServiceURI(dataConnection);
  }
}
