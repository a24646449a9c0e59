/*
 * Extends alert records with list filtering and with moving the active map to the features an
 * alert refers to. Filter tests an alert against a tool-name filter and free search text.
 * ZoomToAlertExtentAsync finds the operational feature layer named by the alert's condition and
 * gathers object IDs from the alert's group tree according to what is selected. It then zooms or
 * pans to those features and flashes them on the ArcGIS Pro main CIM thread through
 * QueuedTask.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Mapping;
using LocalResources = ArcGIS.Desktop.Intelligence.Configuration.LocalResources;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static class ExtensionsForAlertRecord
    {        

        #region Extension methods

        /// <summary>
        /// An alert passes when the type filter is the sentinel "All" or equals the condition's
        /// tool name, and the search text is empty or occurs, ignoring case, in the condition name
        /// or in the timestamp's current-culture text; searchText must not be null.
        /// </summary>
        internal static bool Filter(this AlertRecord alert, string currentAlertTypeFilter, string searchText)
        {
            if (currentAlertTypeFilter != "All" && currentAlertTypeFilter != alert.ConditionRecord.ConditionToolInfo.ToolName)
                return false;

            if (searchText.Length < 1)
                return true;

            return alert.ConditionRecord.Name.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                alert.TimeStamp.ToString().Contains(searchText, StringComparison.OrdinalIgnoreCase);
        }

        internal static Task ZoomToAlertExtentAsync(this AlertRecord alertRecord)
        {
            var activeMapView = MapView.Active;

            var crLayerNames = alertRecord.ConditionRecord.GetLayerNames();
            
            // Only operational feature layers can be matched. The query is deferred, so it is
            // enumerated again inside the queued task. With no active view or no such layer, the
            // method returns a completed task without queuing work.
            var layers = activeMapView?.Map.GetLayersAsFlattenedList().Where(
                p => p.MapLayerType == MapLayerType.Operational && p is FeatureLayer);
            if (layers == null || !layers.Any())
                return Task.CompletedTask;

            // GetFeatureClass and the map view navigation calls must run on the main CIM thread,
            // which QueuedTask.Run provides.
            return QueuedTask.Run(() =>
            {
                // A layer matches when its feature class name or its layer URI is among the
                // condition's layer names, and the first match wins.
                var fLayer = layers.Cast<FeatureLayer>().FirstOrDefault(l =>
                    crLayerNames.Contains(l.GetFeatureClass().GetName()) ||
                    crLayerNames.Contains(((Mapping.MapMember)l).URI)
                    );
                if (fLayer == null) return;

                List<string> oidList = new List<string>();

                // OIDs are chosen by priority: every OID of each selected group, else the selected
                // OIDs of the first group that has any, else all OIDs of all groups.
                if (alertRecord.GroupOID.TreeOIDList.Any(p => p.IsSelected))
                {
                    foreach (var selectedGroup in alertRecord.GroupOID.TreeOIDList.Where(p => p.IsSelected))
                    {
                        oidList.AddRange(selectedGroup.OIDList.Select(t => t.OID));
                    }
                }
                else if (alertRecord.GroupOID.TreeOIDList.Any(p => p.OIDList.Any(c => c.IsSelected)))
                {
                    var source = alertRecord.GroupOID.TreeOIDList.FirstOrDefault(p => p.OIDList.Any(t => t.IsSelected));
                    oidList = (from o in source?.OIDList
                               where o.IsSelected
                               select o.OID).ToList();
                }
               else
                {
                    var list = alertRecord.GroupOID.TreeOIDList.Select(p => p.OIDList);
                    oidList = new List<string>();
                    foreach (var oIDs in list)
                    {
                        oidList.AddRange(oIDs.Select(p => p.OID));
                    }
                }

                if (oidList == null) return;

                List<long> oidLongs = new List<long>();
                foreach (var item in oidList)
                {
                    // Object IDs are held as strings, and a non-integer value makes
                    // Convert.ToInt64 throw inside the task.
                    oidLongs.Add(Convert.ToInt64(item));
                }

                if (activeMapView?.IsReady == true)
                {
                    // Several features are framed with ZoomTo, while a single feature is only
                    // centred with PanTo, which keeps the current scale.
                    if (oidLongs.Count > 1)
                    {
                        activeMapView?.ZoomTo(fLayer, oidLongs, TimeSpan.FromSeconds(.5), false);
                    }
                    else
                    {
                        activeMapView?.PanTo(fLayer, oidLongs, TimeSpan.FromSeconds(.5));
                    }

                    activeMapView?.FlashFeature(new Dictionary<BasicFeatureLayer, List<long>> { { fLayer, oidLongs } });
                }
                else
                {
                    var imageUrl = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericDeleteRed32.png";
                    FrameworkApplication.AddNotification(new Notification()
                    {
                        Title = LocalResources.AlertsAndConditionsRes.ZoomToAlertExtent_Notification_Title,
                        Message = LocalResources.AlertsAndConditionsRes.ZoomToAlertExtent_Notification_Message,
                        ImageUrl = imageUrl
                    });
                }
            });
        }
        #endregion
    }
}
