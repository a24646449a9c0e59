/*
 * Brings the workspace mosaic dataset in line with the user's stored output settings for
 * orthorectification, color balancing and seamlines, and runs as a finalization task whose failure
 * is not fatal. ExecuteAsync compares the stored settings (GetUserParameters) with the dataset's
 * actual state (GetImageCollectionParameters). It then applies the DSM, computes mosaic
 * candidates, builds pyramids and statistics, balances colors, builds or removes seamlines and
 * sets mosaic dataset properties, in that order, skipping each step that a property flag marks as
 * done or whose setting already matches. A failed candidate, pyramid, color balance or seamline
 * step logs, adds the generic failure error and returns at once. After a successful run,
 * UpdateOutputSettingsAsync writes the dataset's actual color balance and seamline state back into
 * the stored settings.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Extensions;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Drone2Map.Camera;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.MosaicDataset;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Services;


namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products
{
	internal class ProcessImageCollectionTask : OMProcessingTaskWithOutputDependencies, IOMDoNotAddToProjectProcessingHistoryTask, ISilentProcessingTask, IOMFinalizationProcessingTask
	{
		#region Overrides

		public override OMProcessingTaskId TaskId => OMProcessingTaskId.ProcessImageCollection;
		public int FinalizationStepOrder => OMTaskUtils.Instance.GetFinalizationProcessingPosition(this);
		public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;

		public override string StartingMessage => OMProcessingTasks.ProcessingImageCollection;
		public override string FailedMessage => OMProcessingTasks.ProcessingImageCollectionFailed;
		public override string CompletedMessage => OMProcessingTasks.ProcessingImageCollectionCompleted;

		/// <summary>
		/// The task depends on the workspace mosaic dataset output being present.
		/// </summary>
		private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new List<ProjectProductTypeEnum>
		{
			ProjectProductTypeEnum.OMWorkspaceMosaicDataset
		};

		protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

		public override bool FatalOnFail => false;
		protected override bool RunAsQueuedTask => true;

		/// <summary>
		/// Options without image collection parameters get a default instance.
		/// </summary>
		public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
		{
			return options.ImageCollectionParameters ?? new Parameters.Products.ImageCollectionParameters();
		}

		/// <summary>
		/// Always runs; ExecuteAsync decides step by step whether anything needs doing.
		/// </summary>
		public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
		{
			return Task.FromResult<bool>(true);
		}

		protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters parms, IOMDroneProject omProject, IProcessorState processorState, string processingId,
			CancellationToken token)
		{
			OMProcessingTaskResponse response = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), this.ProductStep, this.TaskId);

			// needsRefresh triggers the map redraw at the end; needsSeamlineRecompute forces the
			// seamline step after a new DSM is applied.
			bool needsRefresh = false;
			bool needsSeamlineRecompute = false;

			var msdOutput = omProject.GetOutputProduct(ProjectProductTypeEnum.OMWorkspaceMosaicDataset) as MosaicDatasetOutput;
			// Without both project capabilities, outputs and a mosaic dataset output, nothing is
			// done and the response is returned with no error.
			if (omProject is LoggingAndGpSupport lgp && omProject is DroneProject project && omProject.ProjectOutputs != null && msdOutput != null)
			{
				var userParms = GetUserParameters(omProject);
				var imgCollParms = GetImageCollectionParameters(omProject);

				// Parameters of any other type are replaced by defaults, so the sub-parameter
				// reads below have an object to read from.
				var imageCollectionParameters =
					parms as ImageCollectionParameters ?? new ImageCollectionParameters();

				// The DSM is applied only when the stored method differs from the dataset's
				// current one; a false result leaves both flags unset and processing continues
				// without an error.
				if (userParms.OrthorectificationMethod != imgCollParms.OrthorectificationMethod)
				{
					if (await DerivativeProductService.Instance.ImageCollectionProcessor.ApplyDSMAsync(omProject,
							userParms.OrthorectificationMethod, token))
					{
						needsSeamlineRecompute = true;
						needsRefresh = true;
					}
				}

				// The candidate and pyramid steps each run once per dataset, guarded by their
				// output property flags, and are skipped without an error when cancellation has
				// been requested.
				if (!msdOutput.OutputParameterIsTrue(MosaicDatasetOutputProperties.MosaicCandidatesComputed) &&
				    !token.IsCancellationRequested)
				{
					var res = await DerivativeProductService.Instance.ImageCollectionProcessor.ComputeMosaicCandidatesAsync(
						lgp,
						imageCollectionParameters.ComputeMosaicCandidateParameters,
						msdOutput);
					if (!res)
					{
						project.Log(Strings.ComputeMosaicCandidatesFailed, ProjectWorkflowCategory.Processing,
							ProjectLogLevel.Basic, MessageType.Error);
						response.AddError(OMProcessingTasks.ProcessingImageCollectionFailed);
						return response;
					}
				}

				if (!msdOutput.OutputParameterIsTrue(MosaicDatasetOutputProperties.PyramidsAndStatsCalculated) &&
				    !token.IsCancellationRequested)
				{
					// The "CANDIDATE = 1" where clause limits pyramids and statistics to rows
					// flagged as candidates.
					var res = await DerivativeProductService.Instance.ImageCollectionProcessor
						.BuildPyramidsAndCalculateStatisticsAsync(
							lgp,
							imageCollectionParameters.BuildPyramidsAndCalculateStatisticsParameters,
							msdOutput,
							"CANDIDATE = 1");
					if (!res)
					{
						project.Log(Strings.BuildPyramidsAndStatisticsFailed, ProjectWorkflowCategory.Processing,
							ProjectLogLevel.Basic, MessageType.Error);
						response.AddError(OMProcessingTasks.ProcessingImageCollectionFailed);
						return response;
					}
				}

				// Color balancing is touched only when the stored choice differs from the
				// dataset's ColorBalanced flag.
				if (userParms.ColorBalance != imgCollParms.ColorBalance)
				{
					// Thermal projects never balance; multispectral, pansharpened and panchromatic
					// projects balance only when their camera check allows it.
					bool canBalance = true;
					if (lgp.IsThermalProject)
					{
						canBalance = false;
					}

					if (lgp.IsMultispectralProject && !CameraUtils.Instance.IsMultispectralProjectAndCanColorBalance(lgp) ||
					    lgp.IsPansharpenedProject && !CameraUtils.Instance.IsPansharpenedProjectAndCanColorBalance(lgp) ||
					    lgp.IsPanchromaticProject && !CameraUtils.Instance.IsPanchromaticProjectAndCanColorBalance(lgp))
					{
						canBalance = false;
					}

					// When balancing is wanted but not allowed, for example in a thermal project,
					// neither branch runs and the dataset stays unbalanced, which
					// UpdateOutputSettingsAsync later copies into the stored setting.
					if (canBalance && userParms.ColorBalance)
					{
						if (!await DerivativeProductService.Instance.ImageCollectionProcessor.ColorBalanceAsync(lgp,
							    imageCollectionParameters.ColorBalancingParameters, msdOutput, token))
						{
							project.Log(Strings.ColorBalancingFailed, ProjectWorkflowCategory.Processing,
								ProjectLogLevel.Basic, MessageType.Error);
							response.AddError(OMProcessingTasks.ProcessingImageCollectionFailed);
							return response;
						}
						needsRefresh = true;
					}
					else if (!userParms.ColorBalance)
					{
						project.Log(ProcessingStrings.RemovingColorBalancing, ProjectWorkflowCategory.Product,
							ProjectLogLevel.Basic, MessageType.Info);

						if (!await DerivativeProductService.Instance.ImageCollectionProcessor.RemoveColorBalancingAsync(
								msdOutput))
						{
							project.Log(Strings.RemoveColorBalancingFailed, ProjectWorkflowCategory.Processing,
								ProjectLogLevel.Basic, MessageType.Error);
							response.AddError(OMProcessingTasks.ProcessingImageCollectionFailed);
							return response;
						}

						needsRefresh = true;
					}
				}

				// After a new DSM, seamlines are rebuilt, or removed if the setting is off, even
				// when the setting already matched the dataset.
				if (needsSeamlineRecompute || userParms.Seamlines != imgCollParms.Seamlines)
				{
					if (userParms.Seamlines)
					{
						if (!await DerivativeProductService.Instance.ImageCollectionProcessor.BuildSeamlinesAsync(project,
							    imageCollectionParameters.BuildSeamlinesParameters, msdOutput, token))
						{
							project.Log(Strings.BuildSeamlinesFailed, ProjectWorkflowCategory.Processing,
								ProjectLogLevel.Basic, MessageType.Error);
							response.AddError(OMProcessingTasks.ProcessingImageCollectionFailed);
							return response;
						}
					}
					else if (!userParms.Seamlines)
					{
						project.Log(ProcessingStrings.RemovingSeamlines, ProjectWorkflowCategory.Product,
							ProjectLogLevel.Basic, MessageType.Info);
						if (!await DerivativeProductService.Instance.ImageCollectionProcessor.RemoveSeamlinesAsync(msdOutput))
						{
							project.Log(Strings.RemoveSeamlinesFailed, ProjectWorkflowCategory.Processing,
								ProjectLogLevel.Basic, MessageType.Error);
							response.AddError(OMProcessingTasks.ProcessingImageCollectionFailed);
							return response;
						}
					}

					needsRefresh = true;
				}

				// Properties are set once per dataset; the flag is recorded only when the call
				// returns true, so a failed or cancelled attempt is retried on the next run, while
				// needsRefresh is set either way.
				if (!msdOutput.OutputParameterIsTrue(MosaicDatasetOutputProperties.MosaicDatasetPropertiesSet))
				{
					//mosaic dataset properties 
					if (!token.IsCancellationRequested)
					{
						// Defaults are BLEND and no vertex value; configured mosaic operation
						// parameters replace them, with the blend width passed as the max seamline
						// vertices argument, or "90" when there is no width and the camera check
						// accepts the project.
						string sortingMethod = "BLEND";
						string maxSeamlineVertices = string.Empty;

						if (imageCollectionParameters?.MosaicOperationParameters != null)
						{
							sortingMethod = imageCollectionParameters.MosaicOperationParameters.MosaicOperation;
							if (imageCollectionParameters.MosaicOperationParameters.BlendWidth.HasValue)
							{
								maxSeamlineVertices = imageCollectionParameters.MosaicOperationParameters.BlendWidth.ToString();
							}
							else if (CameraUtils.Instance.IsProjectAltumOrRedEdge(project))
							{
								maxSeamlineVertices = "90";
							}
						}

						bool applyColorBalance = true;
						// The stored colorBalance setting chooses APPLY or NO_APPLY, not the
						// dataset's ColorBalanced flag, so a project whose balancing was blocked
						// above still gets APPLY when its setting is true.
						if (((IDroneProject)omProject).GetOutputProductSetting<bool>(ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
							    "colorBalance"))
						{
							// color balance applied
							applyColorBalance = true;
						}
						else
						{
							// color balance not applied, so do not apply the mosaic dataset properties which will cause it to consider color balanced as part of rendering
							applyColorBalance = false;
						}

						if (await RftMosaicDatasetSupport.Instance.SetMosaicDatasetPropertiesAsync(project,
								msdOutput.OutputPath, applyColorBalance ? "APPLY" : "NO_APPLY", sortingMethod,
								"Seamline",
								maxSeamlineVertices))
						{
							msdOutput.AddProperty(MosaicDatasetOutputProperties.MosaicDatasetPropertiesSet, true);
						}
					}

					needsRefresh = true;
				}

				if (needsRefresh)
				{
					// A redraw happens only when the dataset has a layer; the 3D view is checked
					// only if the 2D view has none.
					if (project is MapSupportDroneProject mapSupportProject)
					{
						bool hasLayer = await mapSupportProject.GetLayerForOutputAsync(ProjectView.View2D, msdOutput) != null;
						if (!hasLayer)
						{
							hasLayer = await mapSupportProject.GetLayerForOutputAsync(ProjectView.View3D, msdOutput) != null;
						}

						if (hasLayer)
						{
							// refreshing hence false
							await mapSupportProject.RedrawAsync(false);
						}
					}
				}
			}

			return response;
		}

		protected override async Task OnTaskRunSuccessfully(IOMDroneProject project, IOrthoMappingProcessingParameters parm,
			OMProcessingTaskResponse response,
			CancellationToken token)
		{
			// Settings are synced before the base success handling runs.
			await this.UpdateOutputSettingsAsync(project);
			await base.OnTaskRunSuccessfully(project, parm, response, token);
		}

		/// <summary>
		/// Copies the dataset's actual color balance and seamline flags into the stored settings
		/// and saves only when one of them changed; the orthorectification method is not written
		/// back. For example, a stored colorBalance of true on an unbalanced dataset becomes false.
		/// </summary>
		private Task UpdateOutputSettingsAsync(IOMDroneProject project)
		{
			if (project == null)
				return Task.CompletedTask;

			var dfp = GetImageCollectionParameters(project);

			bool changed = false;

			bool colorBalanceSet = ((IDroneProject)project).GetOutputProductSetting<bool>(ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
				"colorBalance");
			bool seamlinesSet = ((IDroneProject)project).GetOutputProductSetting<bool>(ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
				"buildSeamlines");

			if (colorBalanceSet != dfp.ColorBalance)
			{
				((IDroneProject)project).SetOutputProductSetting(ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
					"colorBalance",
					dfp.ColorBalance);
				changed = true;
			}

			if (seamlinesSet != dfp.Seamlines)
			{
				((IDroneProject)project).SetOutputProductSetting(ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
					"buildSeamlines",
					dfp.Seamlines);
				changed = true;
			}

			if (changed)
			{
				project.SaveOutputProductSettings();
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// Reads the stored settings; an empty or unparsable orthorectMethod leaves the method at
		/// the new instance's default.
		/// </summary>
		private ImageCollectionProcessingParameters GetUserParameters(IOMDroneProject omProject)
		{
			ImageCollectionProcessingParameters processingSettings = new ImageCollectionProcessingParameters();
			if (omProject == null)
				return processingSettings;

			string orthorectMethod =
				((IDroneProject)omProject).GetOutputProductSetting<string>(ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
					"orthorectMethod");

			if (!string.IsNullOrEmpty(orthorectMethod) &&
			    Enum.TryParse(orthorectMethod, out OrthorectificationMethodEnum orthorectificationMethodEnum))
			{
				processingSettings.OrthorectificationMethod = orthorectificationMethodEnum;
			}

			processingSettings.ColorBalance =
				((IDroneProject)omProject).GetOutputProductSetting<bool>(ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
					"colorBalance");

			processingSettings.Seamlines =
				((IDroneProject)omProject).GetOutputProductSetting<bool>(ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
					"buildSeamlines");

			return processingSettings;
		}

		/// <summary>
		/// Reads the dataset's actual state; the method becomes None when the processor returns no
		/// value, and a missing dataset output yields defaults.
		/// </summary>
		private ImageCollectionProcessingParameters GetImageCollectionParameters(IOMDroneProject omProject)
		{
			ImageCollectionProcessingParameters processingSettings = new ImageCollectionProcessingParameters();
			if (omProject == null)
				return processingSettings;

			IProjectOutput msd = omProject.GetOutputProduct(ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
			if (msd == null)
				return processingSettings;

			processingSettings.OrthorectificationMethod = DerivativeProductService.Instance.ImageCollectionProcessor
				.GetImageCollectionOrthorectificationMethod(omProject)
				.GetValueOrDefault(OrthorectificationMethodEnum.None);
			processingSettings.ColorBalance = msd.OutputParameterIsTrue(MosaicDatasetOutputProperties.ColorBalanced);
			processingSettings.Seamlines = msd.OutputParameterIsTrue(MosaicDatasetOutputProperties.SeamlinesBuilt);


			return processingSettings;
		}


		#endregion
	}
}
