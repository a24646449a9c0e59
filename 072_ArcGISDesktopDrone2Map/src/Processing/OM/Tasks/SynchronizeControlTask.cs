/*
 * Synchronizes the project's control points, point sets and image links with the tie point table
 * through the native Drone2Map service, on the queued task thread. ExecuteAsyncInternal checks the
 * project and its tie point and GCP dependencies, then builds lookups from image path to item id
 * and from control id to control point. When a mosaic dataset output path exists, it first
 * estimates geolocations for image links that lack one, and then calls SynchronizeControl. The
 * result decides whether the tie point table is flagged for a block adjustment recompute. The GCP
 * RequireSync flag is then cleared and the project saved, unless the image link estimation step
 * returned early with an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Utils.OM;
using ArcGIS.Desktop.Drone2Map.Interops;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;
using Drone2MapEvents = ArcGIS.Desktop.Drone2Map.Events;
using Drone2MapProject = ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
	internal class SynchronizeControlTask : OMProcessingTask, IOMAdjustImagesProcessingTask, ISilentProcessingTask, IOMDoNotAddToProjectProcessingHistoryTask
	{
		/// <summary>
		/// Both products must resolve through GenerateDependencyMap; if either is missing, the task
		/// returns errors before touching any control data.
		/// </summary>
		private static readonly List<ProjectProductTypeEnum> _typesUsedInExecution = [ProjectProductTypeEnum.TiepointTable, ProjectProductTypeEnum.Gcp];

		public int AdjustImagesStepOrder
		{
			// The step position is computed by OMTaskUtils from this task instance rather than
			// stored here.
			get { return OMTaskUtils.Instance.GetAdjustImagesPosition(this); }
		}

		protected override Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters parms,
		                                                               IOMDroneProject project,
		                                                               IProcessorState processorState, string processingId,
		                                                               CancellationToken token)
		{
			// All work runs synchronously inside QueuedTask.Run, and the inner method only ever
			// returns already completed tasks.
			return QueuedTask.Run(() => ExecuteAsyncInternal(project, parms));
		}

		private Task<OMProcessingTaskResponse> ExecuteAsyncInternal(IOMDroneProject project, IOrthoMappingProcessingParameters parms)
		{
			bool modified = false;
			OMProcessingTaskResponse response = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), ProductStep, TaskId);
			if (project == null)
			{
				response.AddError(OMProcessingTasks.InvalidParametersSentToTask);
				return Task.FromResult(response);
			}
			OMProcessingTaskWithDependencyMap dependencyMap = GenerateDependencyMap(project, _typesUsedInExecution);
			if (dependencyMap.MissingDependencies.Any())
			{
				response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
				response.AddError(string.Join(",", dependencyMap.MissingDependencies));
				return Task.FromResult(response);
			}
			var tiePoints = dependencyMap.GetOutput(ProjectProductTypeEnum.TiepointTable);
			var gcps = dependencyMap.GetOutput(ProjectProductTypeEnum.Gcp);
			// May be null when no mosaic dataset exists, which skips link estimation and later
			// gives an empty ortho file name.
			var ortho = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset);

			try
			{
				// This mosaic dataset path, not the tie point table path, is what
				// GetGeolocationForImageLinks receives.
				var tiePointPath = ortho?.OutputPath;
				// Null when parms is another type or null, as GetParametersFromOptions yields; in
				// that case image links are not skipped.
				var controlParams = parms as SynchronizeControlParameters;
				var tiePointsPath = tiePoints.OutputPath;
				var tiePointsFolder = Path.GetDirectoryName(tiePointsPath);
				var tiePointsFile = Path.GetFileName(tiePointsPath);

				var points = project.ControlPointCollection.Points
					.Where(x => x is SpatialControlPoint)
					.Select(x => new ControlPointInterop(x))
					.ToArray();

				var pointSets = project.ControlPointCollection.Points
					.Where(x => x?.ControlType?.Type == ControlType.PointSet)
					.Cast<PointSet>()
					.Select(x => new PointSetInterop(x))
					.ToArray();

				// The first image with a given path wins, and images without an ItemId are left
				// out, so their links get a null image id.
				Dictionary<string, string> imagePathsToImageId = new Dictionary<string, string>();
				foreach (var image in project.ProjectImages)
				{
					if (!imagePathsToImageId.ContainsKey(image.Path))
					{
						if (image.ItemId != null)
							imagePathsToImageId.Add(image.Path, image.ItemId.GetValueOrDefault().ToString());
					}
				}

				// Keeps only the first control point for each duplicate Id.
				Dictionary<string, ControlPoint> controlById = new Dictionary<string, ControlPoint>();
				foreach (var controlPoint in project.ControlPointCollection.Points)
				{
					if (!controlById.ContainsKey(controlPoint.Id))
					{
						controlById.Add(controlPoint.Id, controlPoint);
					}
				}

				try
				{
					// With any other control point service, the task errors out and returns
					// without clearing flags or saving.
					if (!(Drone2MapModule.Instance.WorkspaceEngineInterface.ControlPointService is OMControlPointService))
					{
						response.AddError(OMProcessingTasks.CouldNotEstimateImageLinkLocations);
						return Task.FromResult(response);
					}
					// Estimation needs at least one image link and a non-blank mosaic dataset
					// path; otherwise it is skipped silently.
					if (project.ImageLinksCollection.ImagePoints.Count > 0 && !string.IsNullOrWhiteSpace(tiePointPath))
					{

						if (controlParams == null || !controlParams.SkipImageLinks)
						{
							// Only links still missing a geolocation are sent, so links that were
							// already located keep their values.
							var imageLinksWithoutGeolocation = project.ImageLinksCollection.ImagePoints.Where(x => x.Geolocation == null).ToList();

							if (imageLinksWithoutGeolocation.Any())
							{
								var imageLinks = imageLinksWithoutGeolocation.Select(x =>
									new ImageLinkInterop(controlById.ContainsKey(x.ControlId) ? controlById[x.ControlId] : null,
									                     x,
									                     imagePathsToImageId.ContainsKey(x.ImagePath) ? imagePathsToImageId[x.ImagePath] : null));

								var imageLinkLocations = Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetGeolocationForImageLinks(tiePointPath,
									imageLinks.ToArray());
								// A null result aborts the whole task with an error, and nothing
								// is synchronized.
								if (imageLinkLocations == null)
								{
									response.AddError(OMProcessingTasks.CouldNotEstimateImageLinkLocations);
									return Task.FromResult(response);
								}
								bool changedLinks = false;
								foreach (IImageLinkLocationInterop location in imageLinkLocations)
								{
									var linkId = location.GetId();
									double x = location.GetX();
									double y = location.GetY();
									// Locations are matched back by link Id, and returned ids with
									// no matching link are ignored.
									var image = project.ImageLinksCollection.ImagePoints.FirstOrDefault(x => x.Id == linkId);
									if (image != null)
									{
										image.Geolocation = new ImageLinkGeolocation(x, y);
										changedLinks = true;
									}
								}
								if (changedLinks)
								{
									// Linked image links are saved only when at least one
									// geolocation was actually assigned.
									project.SaveImageLinks(ImageLinksType.Linked, true);
								}
							}
						}

					}
				}
				catch (Exception ex)
				{
					response.AddError(OMProcessingTasks.CouldNotEstimateImageLinkLocations);
					Drone2MapLogger.Error(ex, "SynchronizeControlTask", "ExecuteAsync");
					return Task.FromResult(response);
				}

				// This second pass includes every link, including those just given geolocations
				// above.
				var imageLinks2 = project.ImageLinksCollection.ImagePoints.Select(x =>
					new ImageLinkInterop(controlById.ContainsKey(x.ControlId) ? controlById[x.ControlId] : null, x,
					                     imagePathsToImageId.ContainsKey(x.ImagePath) ? imagePathsToImageId[x.ImagePath] : null));

				var service = Drone2MapModule.Instance.D2MService.Drone2MapNativeService;
				string tiepointFolder = tiePointsFolder;
				string orthoFile = Path.GetFileName(ortho?.OutputPath ?? string.Empty);
				string tiepointFile = tiePointsFile;
				IControlPointInterop[] pointInterops = points.ToArray();
				IPointSetInterop[] pointSetInterops = pointSets.ToArray();
				ImageLinkInterop[] imageLinkInterops = imageLinks2.ToArray();
				
				var result = service.SynchronizeControl(tiepointFolder, orthoFile, tiepointFile, pointInterops, pointSetInterops, imageLinkInterops, project.ProcessingEngine);

				// Counts as modified only if the service reported MTP changes and the project has
				// image links; for example, a result with changes but zero links gives false.
				modified = result != null && result.GetMtpChangesMade() && project.ImageLinksCollection.Count > 0;
			}
			catch (Exception ex)
			{
				Drone2MapLogger.Error(ex, "SynchronizeControlTask", "ExecuteAsync");
				// The error is recorded, but execution continues to the flag handling and save
				// below, with modified still false.
				project.Log("There was an error synchronizing control",ProjectWorkflowCategory.Processing,ProjectLogLevel.Basic,MessageType.Error);
				response.AddError(OMProcessingTasks.CouldNotUpdateControlFeatureClass);
			}
			// The existing flag is read before any change so that an earlier pending recompute is
			// not lost.
			bool requiresBlockAdjustmentRecompute = tiePoints.Properties.ContainsKey("RequiresBlockAdjustmentRecompute") &&
			                                        tiePoints.Properties["RequiresBlockAdjustmentRecompute"] is bool b && b;

			if (modified)
			{
				tiePoints.AddProperty("RequiresBlockAdjustmentRecompute", true);
				Drone2MapEvents.Drone2MapTiePointPropertiesChangedEvent.Publish(new Drone2MapEvents.Drone2MapTiePointPropertiesChangedEventArgs(project));
			}
			else
			{
				// For example, if modified is false and the flag is already true, the flag is
				// kept; if it is false or non-boolean, it is removed.
				if(!requiresBlockAdjustmentRecompute)
					tiePoints.RemoveProperty("RequiresBlockAdjustmentRecompute");
			}


			// Cleared on both success and exception, so a failed synchronization is not retried
			// through this flag.
			gcps.RemoveProperty("RequireSync");

			response.SetChangesMade(modified);

			// Temp files are cleared before the project is saved with no extra flags.
			Drone2MapModule.Instance.ClearTempFiles();
			((IDroneProject)project).Save(Drone2MapProject.SaveDroneProjectFlags.None);

			return Task.FromResult(response);
		}

		public override OMProcessingTaskId TaskId
		{
			get { return OMProcessingTaskId.SynchronizeControl; }
		}
		public override OMProductStepEnum ProductStep
		{
			get { return OMProductStepEnum.NonProduct; }
		}
		public override string StartingMessage
		{
			get { return OMProcessingTasks.SynchronizingControl; }
		}
		public override string FailedMessage
		{
			get { return OMProcessingTasks.SynchronizeControlFailed; }
		}
		public override string CompletedMessage
		{
			get { return OMProcessingTasks.SynchronizedControl; }
		}

		public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
		{
			// Returning null means controlParams is always null when options drive the task, so
			// image links are never skipped that way.
			return null;
		}

		public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
		{
			// The task must run only when a mosaic dataset output has a non-blank path; a null
			// project yields false.
			return Task.FromResult(!string.IsNullOrWhiteSpace(project?.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset)
					?.OutputPath));
		}
	}
}
