/*
 * Refreshes all knowledge graph data for the current project's data source on the queued worker
 * thread, then posts one notification whose text is looked up from the refresh result. Callers
 * await the whole sequence, so the notification is added only after the refresh has finished or
 * failed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.GraphQueryGeneration;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using ItemInfoHelper = ArcGIS.Desktop.Internal.Core.ItemInfoHelper;
namespace ArcGIS.Desktop.Internal.KnowledgeGraph;
/// <summary>
/// Represents the KnowledgeGraphModule class.
/// </summary>
public sealed partial class KnowledgeGraphModule : ArcGIS.Desktop.Framework.Contracts.Module,
  Mapping.IInternalKnowledgeGraphModule,
  IKnowledgeGraphSync,
  IKnowledgeLinkChartServiceSync
{
    /// <summary>
    /// RefreshDataModel
    /// </summary>
    /// <returns></returns>
    public static async Task RefreshDataModel()
    {
        // The notification type stays Information for both Success and UnexpectedError; only the
        // message text differs between them.
        NotificationType notificationresult = NotificationType.Information;
        var proj = Project.Current;
        if (proj != null)
        {
            // Nothing is refreshed or reported when there is no current project or project data
            // source.
            var context = ProjectWindowViewInstanceInfo.Current.GetProjectContext(proj.ID);
            if (context != null && context.ProjectContextDataSource != null)
            {
                // This same value is traced, passed to RefreshAll with the project ID, and shown
                // in the notification.
                var dc = context.ProjectContextDataSource.ProjectUsageData;
                Utilities.Trace($"KGSvc::RefreshDataModel dc={dc}");

                // RefreshAll runs on the queued worker thread. Any exception becomes
                // UnexpectedError and is not rethrown.
                var result = await QueuedTask.Run(() =>
                {
                    try
                    {
                        KnowledgeGraphService.RefreshAll(proj.ID, dc);
                        return RefreshResult.Success;
                    }
                    catch
                    {
                        return RefreshResult.UnexpectedError;
                    }
                });
                // A new GUID is used each time, so every refresh adds its own notification entry.
                // The message is RefreshResultString indexed by the result, so it needs an entry
                // for both Success and UnexpectedError.
                NotificationManager.AddNotification(new NotificationItem(System.Guid.NewGuid().ToString(),
                     true,
                     dc,
                     null,
                     notificationresult,
                     RefreshResultString[result],
                     false
                     ));
            }
        }
    }
}
