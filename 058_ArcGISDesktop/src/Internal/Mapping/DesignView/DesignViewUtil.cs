using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>What the design views and the contents ask of a data source's workspace.</summary>
  internal static partial class DesignViewUtil
  {
    /// <summary>
    /// The connection to the workspace that holds a data source: the workspace's part of a
    /// standard or query layer connection (null for other connections).
    /// </summary>
    internal static CIMWorkspaceConnection CreateWorkspaceConnection(CIMDataConnection sourceConnection)
    {
      switch (sourceConnection)
      {
        case CIMWorkspaceConnection workspaceConnection:
          return workspaceConnection;
        case CIMStandardDataConnection standardConnection:
          return new CIMWorkspaceConnection
          {
            WorkspaceConnectionString = standardConnection.WorkspaceConnectionString,
            WorkspaceFactory = standardConnection.WorkspaceFactory
          };
        case CIMSqlQueryDataConnection queryConnection:
          return new CIMWorkspaceConnection
          {
            WorkspaceConnectionString = queryConnection.WorkspaceConnectionString,
            WorkspaceFactory = queryConnection.WorkspaceFactory
          };
      }
      return null;
    }

    /// <summary>Whether the engine can open the workspace (asked on the worker thread).</summary>
    internal static Task<bool> CanConnectToWorkspace(CIMWorkspaceConnection workspaceConnection)
    {
      return QueuedTask.Run(() => MappingModule.Current.DesignViewService.CanConnectToWorkspace(XmlUtil.ToXml(workspaceConnection)));
    }

    /// <summary>The engine's Arcade script of a reviewer check for rules of the type (asked on the worker thread).</summary>
    internal static Task<string> GetReviewerArcadeScriptExpressionAsync(ReviewerRuleType reviewerRuleType, ArcGIS.Core.Data.AttributeRuleType attributeRuleType)
    {
      return QueuedTask.Run(() => MappingModule.Current.DesignViewService.GetReviewerArcadeScriptExpression(reviewerRuleType, attributeRuleType));
    }
  }
}
