/*
 * Adds a left-click action to a map view that finds job features under the click point and shows
 * one popup per job. CustomViewerNavigation creates CustomMapViewerLeftMouseAction. On a click,
 * that action hit-tests features on the queued task and reads each hit feature's JOB_ID. It then
 * fetches job summaries from the manager chosen by the stored path and gives
 * JobPropertiesPopupContent items, plus an open-job command, to the map view's popup. Each popup's
 * HTML is an attribute table linked to a stylesheet whose path is read once from the registry and
 * cached.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Workflow.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Web.UI;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Workflow
{
	/// <summary>
	/// Navigation whose only change is the left-click action; the path given here is passed on to
	/// every click action it creates.
	/// </summary>
	class CustomViewerNavigation : ViewerNavigation
	{

		/// <summary>
		/// Passed to the jobs manager lookup, and to the job view when a job is opened from a
		/// popup.
		/// </summary>
		private string path;

		public CustomViewerNavigation(View view, string path, Cursor cursor = null) : base(view, cursor)
		{
			this.path = path;
		}

		protected override ViewerMouseAction CreateLeftMouseAction()
		{
			return new CustomMapViewerLeftMouseAction(_view, ViewHwnd, path);
		}
	}

	/// <summary>
	/// Left-click action that turns a click into job popups instead of a plain map identify.
	/// </summary>
	class CustomMapViewerLeftMouseAction : MapViewerLeftMouseAction
    {
		private string path;
		public CustomMapViewerLeftMouseAction(View view, IntPtr viewHwnd, string path) : base(view, viewHwnd)
        {
			this.path = path;
		}

		/// <summary>
		/// Returns false and does nothing when the view is not a MapViewInternal or the application
		/// is busy; otherwise it returns true. ShowFeatures is started without being awaited, so
		/// true comes back before the popup appears. This catch only sees failures raised before
		/// ShowFeatures reaches its first await.
		/// </summary>
		protected override bool Execute()
		{
			_view.Focus();
			var mapView = _view as MapViewInternal;

			if (mapView == null || FrameworkApplication.IsBusy)
				return false;

			// Makes the clicked view active, clears its current selection and marks it as
			// identifying before the hit test runs.
			WorkflowModule.MappingInternal.ActiveMapView = mapView;

			mapView.ClearMapSelection();
			mapView.IsIdentifying = true;
			try
			{
				// When there is no initial point, no popup is shown, but true is still returned.
				if (_initialPoint != null)
				{
					Point clientPoint = new Point();
					clientPoint.X = _initialPoint.Value.X;
					clientPoint.Y = _initialPoint.Value.Y;
					var mView = mapView.ToMapView();
					ShowFeatures(mView, clientPoint);

				}
			}
			catch (System.Exception ex)
			{
				Logger.Log(() => $"Failed to show map pop-up: {ex.ToString()}", LogMessageType.ERROR);
			}
			return true;
		}

		/// <summary>
		/// Because this method is async void, exceptions after its first await cannot reach the
		/// caller, so each one is logged here instead.
		/// </summary>
		private async void ShowFeatures(MapView mapView, Point clientPoint)
		{
			if (mapView == null) return;
			try
			{
				// The hit test runs on the queued task; a null GetFeatures result leaves results
				// null, so nothing is flashed or shown.
				Dictionary<BasicFeatureLayer, List<long>> results = await QueuedTask.Run(() =>
				{
					ArcGIS.Core.Geometry.MapPoint mapPoint = MapPointBuilder.CreateMapPoint(clientPoint.X, clientPoint.Y);
					return mapView.GetFeatures(mapPoint)?.ToDictionary<BasicFeatureLayer>();
				});

				if (results != null)
				{
					mapView.FlashFeature(results);

					// Populate the popup windows
					var popups = await CreatePopups(results, true);
					mapView.ShowCustomPopup(popups, CreateCommands());
				}
			}
			catch (System.Exception ex)
			{
				Logger.Log(() => $"Failed to show map pop-up: {ex.ToString()}", LogMessageType.ERROR);
			}

		}

		/// <summary>
		/// Works in three stages: map hit features to job IDs on the queued task, fetch job
		/// summaries, then build the popups on the queued task. An empty list comes back when no
		/// hit feature had a JOB_ID or the lookup yields no summaries.
		/// </summary>
		private async Task<List<PopupContent>> CreatePopups(Dictionary<BasicFeatureLayer, List<long>> results, bool populateLayerInfo)
		{
			List<PopupContent> popups = new List<PopupContent>();
			Dictionary<string, Tuple<long, FeatureLayer>> jobFeatures = new Dictionary<string, Tuple<long, FeatureLayer>>();

			// Get job data
			await QueuedTask.Run(() =>
			{
				foreach (KeyValuePair<BasicFeatureLayer, List<long>> pair in results)
				{
					// A BasicFeatureLayer that is not a FeatureLayer becomes null here and is
					// skipped.
					FeatureLayer featureLayer = pair.Key as FeatureLayer;
					if (featureLayer == null)
						continue;
					// For example, hits 3 and 7 give the where clause OBJECTID in (3,7).
					string oidsJoined = string.Join(",", pair.Value.ToArray());

					var queryFilter = new ArcGIS.Core.Data.QueryFilter();
					queryFilter.WhereClause = $"OBJECTID in ({oidsJoined})";
					using (var cursor = featureLayer.Search(queryFilter))
					{
						if (cursor == null)
							return;

						// Field indexes are looked up once per cursor and reused for every row.
						int fid_oidFieldIndex = cursor.FindField("OBJECTID");
						int fid_jobIDFieldIndex = cursor.FindField("JOB_ID");

						while (cursor.MoveNext())
						{
							ArcGIS.Core.Data.Row row = cursor.Current;
							if (row != null)
							{
								int oid = (int)row[fid_oidFieldIndex];
								string jobID = row[fid_jobIDFieldIndex].ToString();
								// A duplicate job ID keeps the last hit feature carrying that
								// JOB_ID.
								jobFeatures[jobID] = new Tuple<long, FeatureLayer>(oid, featureLayer);
							}
						}
					}
				}
			});

			// Lookup jobs from server
			IEnumerable<JobSummary> jobs = null;
			var jobIDs = jobFeatures.Keys;
			// With no job IDs, jobs stays null and the empty list is returned without calling the
			// server.
			if (jobIDs.Count > 0)
			{
				// Let the mapping module know that there are jobs that have been updated/have something open on them
				var openView = WorkflowModule.CurrentWorkflowPane;
				if (openView != null)
				{
					// The open workflow pane, if there is one, is told which job IDs were clicked
					// before the summaries are fetched.
					openView.OnMapClick(jobIDs);
				}

				// The progressor is shown while the summaries are fetched and is disposed
				// afterwards.
				using (ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource progSource = new Framework.Threading.Tasks.ProgressorSource(Resources.IdentifyingJobs, false))
				{
					// The manager is chosen by the path given at construction.
					var jobSummaries = await WorkflowModule.GetManager<JobsManager>(this.path).GetJobSummariesAsync(jobIDs, progSource.Progressor);
					jobs = jobSummaries.Values;
				}
			}

			// Populate the content accordingly
			if (jobs == null)
			{
				// If no jobs read there's nothing to show - return
				return popups;
			}

			await QueuedTask.Run(() =>
			{
				foreach (JobSummary job in jobs)
				{
					// Pass the job details to the pop-up view
					Tuple<long, FeatureLayer> jobFeatureDetails = null;
					// A summary whose ID matches no hit feature still gets a popup, with object ID
					// -1 and no layer.
					jobFeatures.TryGetValue(job.ID, out jobFeatureDetails);
					var oid = jobFeatureDetails != null ? jobFeatureDetails.Item1 : -1;
					var featureLayer = jobFeatureDetails != null ? jobFeatureDetails.Item2 : null;
					popups.Add(new JobPropertiesPopupContent(job, featureLayer, oid) { Category = "Jobs", IncludeNameInCaption = false });
				}
			});

			return popups;
		}

		/// <summary>
		/// Builds a single command, which opens the job shown in the selected popup.
		/// </summary>
		private List<PopupCommand> CreateCommands()
		{
			List<PopupCommand> commands = new List<PopupCommand>{ new PopupCommand(OnOpenJobCommand, CanExecuteOpenJobCommand, Resources.OpenJob,
				new BitmapImage(new Uri("pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/Job16.png") ))
				{ IsSeparator = true } };

			return commands;
		}

		/// <summary>
		/// Opens the job view for the popup's job ID, using the same path as the lookup.
		/// </summary>
		protected void OnOpenJobCommand(PopupContent content)
		{
			if (CanExecuteOpenJobCommand(content))
			{
				string jobID = ((JobPropertiesPopupContent)content).JobID;
				WorkflowModule.Current.OpenJobView(jobID, path, null);
			}
		}

		private bool CanExecuteOpenJobCommand(PopupContent content)
		{
			return content != null;
		}
	}

	/// <summary>
	/// Popup content for one job; its title is the job name and its HTML is an attribute table.
	/// </summary>
	class JobPropertiesPopupContent : PopupContent
	{

		private JobSummary job;
		/// <summary>
		/// Shared by all instances and filled on first use by GetCSSPath.
		/// </summary>
		private static string cssPath;

		/// <summary>
		/// the id of the JobSummary
		/// </summary>
		public string JobID
		{
			get
			{
				if (job == null)
				{
					return null;
				}
				return job.ID;
			}
		}

		/// <summary>
		/// A null job gives a null title and a body showing JobNotFound.
		/// </summary>
		public JobPropertiesPopupContent(JobSummary job, MapMember mapMember, long mapMemberID) : base(mapMember, mapMemberID)
		{
			this.job = job;
			Title = job != null ? job.Name : null;
			IsDynamicContent = true;
		}

		/// <summary>
		/// The HTML is rendered on a thread-pool task.
		/// </summary>
		protected override Task<string> OnCreateHtmlContent()
		{
			return Task.Run(() =>
			{
				return createHTMLContent();
			});
		}

		private string createHTMLContent()
		{
			StringWriter sw = new StringWriter();
			string tempPath = GetCSSPath();
			// A token stands in for the stylesheet path and is replaced after rendering
			string tempPathToken = "__temppath__.css";
			using (HtmlTextWriter hw = new HtmlTextWriter(sw))
			{
				//<html>
				hw.RenderBeginTag(HtmlTextWriterTag.Html);

				hw.RenderBeginTag(HtmlTextWriterTag.Head);

				// Encoding must be UTF-8, as ANSI does not render special characters
				hw.AddAttribute("charset", "UTF-8");
				hw.RenderBeginTag(HtmlTextWriterTag.Meta);
				hw.RenderEndTag();

				hw.AddAttribute(HtmlTextWriterAttribute.Rel, "Stylesheet");
				hw.AddAttribute(HtmlTextWriterAttribute.Type, "text/css");
				hw.AddAttribute(HtmlTextWriterAttribute.Href, tempPathToken);
				hw.RenderBeginTag(HtmlTextWriterTag.Link);
				hw.RenderEndTag();

				//</head>
				hw.RenderEndTag();

				//<body>
				hw.RenderBeginTag(HtmlTextWriterTag.Body);

				// This is the main class rendering the appearance of the pop-up view
				hw.AddAttribute(HtmlTextWriterAttribute.Class, "esriPopup");
				hw.RenderBeginTag(HtmlTextWriterTag.Div);

				// Pane displaying the attributes of the feature
				hw.AddAttribute(HtmlTextWriterAttribute.Class, "contentPane");
				hw.RenderBeginTag(HtmlTextWriterTag.Div);

				// Render the attribute contents
				hw.AddAttribute(HtmlTextWriterAttribute.Class, "esriViewPopup");
				hw.RenderBeginTag(HtmlTextWriterTag.Div);

				// Main attribute section
				hw.AddAttribute(HtmlTextWriterAttribute.Class, "mainSection");
				hw.RenderBeginTag(HtmlTextWriterTag.Div);

				
				if (job != null)
				{
					// Table for renders attribute entries
					string[,] attributesArray = new string[,]
					{
						{Resources.JobName, job.Name},
						{Resources.JobType, job.JobTypeName},
						{Resources.JobID, job.ID.ToString()},
						{Resources.Assignedto, string.IsNullOrWhiteSpace(job.AssignedTo) ? Resources.AssignUnassigned : job.AssignedTo},
						{Resources.CreatedBy, job.CreatedBy},
						{Resources.Created, job.CreatedDate.ToShortDateString()},
						{Resources.JobStatus, job.Status},
						{Resources.PercentComplete, (Math.Round(job.PercentageComplete, 0)).ToString() + " %"}
					};
					// Each of the eight rows has a name cell from resources, written as-is, and a
					// value cell whose text is HTML-encoded.
					hw.AddAttribute(HtmlTextWriterAttribute.Class, "attrTable");
					hw.RenderBeginTag(HtmlTextWriterTag.Table);
					// Length of a two-dimensional array counts every cell: 8 rows times 2 columns
					// is 16, so 16 / 2 gives eight iterations, one per row.
					for (int i = 0; i < attributesArray.Length / (float)2; i++)
					{
						hw.RenderBeginTag(HtmlTextWriterTag.Tr);
						hw.AddAttribute(HtmlTextWriterAttribute.Class, "attrName");
						hw.RenderBeginTag(HtmlTextWriterTag.Td);
						hw.Write(attributesArray[i, 0]);
						hw.RenderEndTag();
						hw.AddAttribute(HtmlTextWriterAttribute.Class, "attrValue");
						hw.RenderBeginTag(HtmlTextWriterTag.Td);
						hw.WriteEncodedText(attributesArray[i, 1]);
						hw.RenderEndTag();
						hw.RenderEndTag();
					}
					hw.RenderEndTag();
				}
				else
				{
					hw.Write(Resources.JobNotFound);
				}

				//<mainSection end
				hw.RenderEndTag();

				//<esriViewPopup end
				hw.RenderEndTag();

				//<contentPane end
				hw.RenderEndTag();

				//<ViewPopup end
				hw.RenderEndTag();

				//</body>
				hw.RenderEndTag();

				//</html>
				hw.RenderEndTag();
			}
			// After rendering, every occurrence of the token in the markup is replaced with the
			// path from GetCSSPath.
			string content = sw.ToString().Replace(tempPathToken, tempPath);
			return content;
		}

		/// <summary>
		/// Returns the cached path when it is set. Only IOException is caught; if one is thrown,
		/// cssPath stays null, null is returned and the next call tries again.
		/// </summary>
		private static string GetCSSPath()
		{
			if (cssPath != null)
			{
				return cssPath;
			}
			try
			{
				String proDir = RegistryUtilities.GetStringValue("Software\\ESRI\\ElraVo", "InstallDir");
				// Backslashes become forward slashes; for example, an install directory of C:\X
				// gives C:/X/Resources/Popups/esri/css/Popups.css.
				cssPath = Path.Combine(new String[] { proDir, "Resources", "Popups", "esri", "css", "Popups.css" }).Replace("\\", "/");
			}
			catch (IOException ex)
			{
				Logger.Log(() => $"Error loading Pop-up CSS file - {ex.Message}", LogMessageType.ERROR);
			}
			return cssPath;
		}
	}
} // namespace
