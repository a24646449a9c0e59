/*
 * Left-click identify for the map views of workflow panes: a click gets the features under the
 * point, flashes them, looks up the jobs named in those features' JOB_ID field, and shows one
 * popup per job with an Open Job command. The path given at construction selects the JobsManager
 * that does the lookup and the connection that an opened job view uses. Layer searches and popup
 * building run on the queued task thread, and the job lookup runs between them under a progressor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Internal.Workflow.WorkflowPane;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane
{
    internal class CustomMapViewerLeftMouseAction : MapViewerLeftMouseAction
    {
        private string path;
        public CustomMapViewerLeftMouseAction(View view, IntPtr viewHwnd, string path) : base(view, viewHwnd)
        {
            this.path = path;
        }

        protected override bool Execute()
        {
            _view.Focus();

            var mapView = _view as MapViewInternal;

            // If it's not a map view don't do anything
            if (mapView == null || FrameworkApplication.IsBusy)
                return false;
            // The clicked view becomes the active map view, loses any selection and enters
            // identify mode before the lookup.
            WorkflowModule.MappingInternal.ActiveMapView = mapView;
            mapView.ClearMapSelection();
            mapView.IsIdentifying = true;

            try
            {
                // Without a recorded press point there is nothing to identify, yet true is still
                // returned.
                if (_initialPoint.HasValue)
                {
                    var clientPoint = new Point(_initialPoint.Value.X, _initialPoint.Value.Y);
                    // Converted to the public MapView, whose GetFeatures and popup methods are
                    // used below.
                    ArcGIS.Desktop.Mapping.MapView mapview = mapView.ToMapView();
                    ShowFeatures(mapview, clientPoint);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to show map pop-up: " + ex.ToString());
            }
            // Returns true whenever a map view was available, even when showing the popup failed.
            return true;
        }

        /// <summary>
        /// As an async void method it catches and logs its own failures, since none can reach the
        /// caller.
        /// </summary>
        private async void ShowFeatures(ArcGIS.Desktop.Mapping.MapView mapView, Point clientPoint)
        {
            if (mapView == null)
                return;

            try
            {
                // find the item/s
                var selSet = await QueuedTask.Run(() =>
                {
                    var pt = ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(clientPoint.X, clientPoint.Y, null);
                    return mapView.GetFeatures(pt);
                });

                // The features are flashed and the popup is shown only when GetFeatures returned a
                // set.
                if (selSet != null)
                {
                    //flash the features
                    mapView.FlashFeature(selSet);

                    // get the popup content
                    var popups = await CreatePopups(selSet.ToDictionary<BasicFeatureLayer>(), true);
                    //customize the commands - must be run on the UI thread
                    mapView.ShowCustomPopup(popups, CreateCommands(), true);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to show map pop-up: " + ex.ToString());
            }
        }

        /// <summary>
        /// Builds popups in three steps: keep one feature per job id from the layers that were hit,
        /// fetch job summaries for those ids, then make a JobPropertiesPopupContent for each
        /// summary.
        /// </summary>
        private async Task<List<PopupContent>> CreatePopups(
            Dictionary<BasicFeatureLayer, List<long>> results, bool populateLayerInfo)
        {
            List<PopupContent> popups = new List<PopupContent>();

            Dictionary<string, System.Tuple<long, FeatureLayer>> jobFeatures = new Dictionary<string, System.Tuple<long, FeatureLayer>>();

            await QueuedTask.Run(() =>
            {
                foreach (var result in results)
                {
                    FeatureLayer featureLayer = result.Key as FeatureLayer;
                    // A BasicFeatureLayer that is not a FeatureLayer is skipped.
                    if (featureLayer == null)
                        continue;
                    var ids = string.Join(",", result.Value.ToArray());
                    QueryFilter qf = new QueryFilter();
                    // Example: hits with object ids 4 and 9 give the where clause OBJECTID in
                    // (4,9).
                    qf.WhereClause = "OBJECTID in (" + ids + ")";

                    using (var rowCursor = featureLayer.Search(qf))
                    {
                        if (rowCursor == null)
                            return;

                        // Field indexes are found once per cursor; each searched layer needs
                        // OBJECTID and JOB_ID fields.
                        int objectIdIndex = rowCursor.FindField("OBJECTID");
                        int id_index = rowCursor.FindField("JOB_ID");
                        while (rowCursor.MoveNext())
                        {
                            var row = rowCursor.Current;
                            if (row != null)
                            {
                                // OBJECTID is read as an int and stored as the long in the tuple.
                                var objectID = (int)row[objectIdIndex];
                                var jobid = row[id_index].ToString();

                                // A duplicate JOB_ID, such as the same job appearing in two
                                // layers, keeps the first feature found for that job.
                                if (!jobFeatures.ContainsKey(jobid))
                                    jobFeatures.Add(jobid, new System.Tuple<long, FeatureLayer>(objectID, featureLayer));
                            }
                        }
                    }
                }
            });

            IEnumerable<JobSummary> jobs = null;

            var keys = jobFeatures.Keys;
            // With no job ids, no lookup is made and jobs stays null, so an empty list is
            // returned.
            if (keys.Count > 0)
            {
                // The workflow pane is told which job ids were clicked before the summaries are
                // fetched.
                WorkflowModule.CurrentWorkflowPane?.OnMapClick(keys);

                using (var progSource = new ProgressorSource(Resources.IdentifyingJobs))
                {
                    var jobSummaries = await WorkflowModule.GetManager<JobsManager>(path).GetJobSummariesAsync(keys, progSource.Progressor);
                    jobs = jobSummaries.Values;
                }

            }
            if (jobs == null)
                return popups;

            await QueuedTask.Run(() =>
            {
                foreach (var job in jobs)
                {
                    System.Tuple<long, FeatureLayer> tup = null;
                    jobFeatures.TryGetValue(job.ID, out tup);
                    // A summary with no matching feature gets object id -1 and no layer.
                    long objectID = (tup != null) ? tup.Item1 : -1;
                    FeatureLayer featureLayer = (tup != null) ? tup.Item2 : null;

                    var popup = new JobPropertiesPopupContent(job, featureLayer, objectID)
                    {
                        Category = "Jobs",
                        IncludeNameInCaption = false
                    };

                    popups.Add(popup);
                }
            });

            return popups;
        }
        private List<PopupCommand> CreateCommands()
        {
            List<PopupCommand> popupCommands = new List<PopupCommand>();
            ImageSource job16 = Application.Current.Resources["Job16"] as ImageSource;

            // A single Open Job command, enabled for any popup content that is not null.
            popupCommands.Add(new PopupCommand(param => OnOpenJobCommand(param), param => CanExecuteOpenJobCommand(param), Resources.OpenJob, job16) { IsSeparator = true });
            return popupCommands;
        }

        protected void OnOpenJobCommand(PopupContent content)
        {
            if (CanExecuteOpenJobCommand(content))
            {
                // The cast holds for every popup CreatePopups builds, since it only makes
                // JobPropertiesPopupContent.
                var jobID = ((JobPropertiesPopupContent)content).JobID;
                WorkflowModule.Current.OpenJobView(jobID, this.path, null, null);
            }
        }

        private bool CanExecuteOpenJobCommand(PopupContent content)
        {
            return (content != null);
        }
    }
}
