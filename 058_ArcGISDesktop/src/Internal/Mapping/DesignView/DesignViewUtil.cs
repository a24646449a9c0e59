using System.Linq;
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

    /// <summary>The data connection XML of the dataset of the name in the workspace (asked on the worker thread).</summary>
    internal static Task<string> GetDataConnectionFromWorkspaceByNameAsync(CIMWorkspaceConnection workspaceConnection, string name)
    {
      return QueuedTask.Run(() => MappingModule.Current.DesignViewService.GetDataConnectionFromWorkspaceByName(XmlUtil.ToXml(workspaceConnection), name));
    }

    /// <summary>The fields a SQL where clause names, with the types the engine reads for them (asked on the worker thread).</summary>
    internal static Task<ArcGIS.Core.Internal.CIM.Field[]> CollectFieldsFromSqlExpressionAsync(string sqlWhereExpression)
    {
      return QueuedTask.Run(() =>
      {
        MappingModule.Current.DesignViewService.CollectFieldsFromSqlExpression(sqlWhereExpression, out string[] fieldNames, out int[] fieldTypes);
        return (fieldNames ?? new string[0]).Select((fieldName, i) => new ArcGIS.Core.Internal.CIM.Field { Name = fieldName, Type = (esriFieldType)fieldTypes[i] }).ToArray();
      });
    }
  }
}
