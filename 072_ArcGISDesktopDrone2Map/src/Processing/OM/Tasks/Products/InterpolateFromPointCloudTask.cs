/*
 * Builds an elevation raster from a project's point cloud output with the
 * InterpolateFromPointCloud geoprocessing tool, optionally clips it to a mask feature class, and
 * registers it as a project output. Subclasses supply the output product type, the point cloud
 * source type and the interpolation settings, and may override the cell size, mask and output
 * path. ExecuteAsync finds the source output, creates the new output object, builds the tool
 * arguments and environment, runs the tool, and on success attaches the raster and the other files
 * in its folder to that output. MustRunAsync and ExecuteAsync both test the same condition,
 * whether the output type is enabled in the project.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Extensions;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products
{
	internal abstract class InterpolateFromPointCloudTask : OMProcessingTaskWithOutputDependencies, IOMDoNotAddToProjectProcessingHistoryTask
	{
		#region Overrides

		public abstract ProjectProductTypeEnum OutputProductType { get; }

		public abstract ProjectProductTypeEnum PointCloudSource { get; }

		/// <summary>
		/// Its three values are passed, in this order, as the interpolation, smoothing and
		/// surface-type arguments of the tool.
		/// </summary>
		internal class CloudGpParameters
		{
			internal String InterpolationMethod { get; set; }
			internal String SmoothingMethod { get; set; }
			internal String SurfaceType { get; set; }
		}

		/// <summary>
		/// Returning null makes ExecuteAsync fail with the DEM generation error before the tool is
		/// run.
		/// </summary>
		protected abstract CloudGpParameters GetCloudGpParameters(IOrthoMappingProcessingParameters parms); 

		/// <summary>
		/// Uses the processing GSD for the output type and falls back to 0 when that lookup returns
		/// null; ExecuteAsync substitutes 1.0 only when this method returns null, so a zero cell
		/// size still reaches the tool.
		/// </summary>
		protected virtual IDemGenerationCellSizeParameters GetCellSizeParameters(IOMDroneProject project, IOrthoMappingProcessingParameters parms)
		{
			return new DemGenerationCellSizeParameters() { CellSize = OMTaskUtils.Instance.GetProcessingGsdForProjectOutput(project, OutputProductType, 1.0) ?? 0 };
		}
		
		/// <summary>
		/// An empty or blank path means no mask, so ExecuteAsync skips the feature check, the Mask
		/// environment and clipping.
		/// </summary>
		public virtual String GetMaskFeatureClass(IOMDroneProject project)
		{
			return String.Empty;
		}

		/// <summary>
		/// Each call asks for an empty temp directory and names the file after the product's layer
		/// name plus ".tif"; null inputs yield an empty string instead.
		/// </summary>
		protected virtual String GetOutputTiffPath(IOMDroneProject project, IProjectOutput output)
		{
			if (project == null || output == null)
				return String.Empty;

			string outputFolder = Drone2MapModule.Instance.GetEmptyTempDirectory(true);
			var outputName = Drone2MapModule.Instance.WorkspaceEngineInterface.GetLayerNameForProduct(output);

			return FileUtils.Instance.NormalizePath(System.IO.Path.Combine(outputFolder, $"{outputName}.tif"));
		}

		protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters procParams, IOMDroneProject project, IProcessorState processorState, string processingId,
			CancellationToken token)
		{
			OMProcessingTaskResponse response = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), this.ProductStep, this.TaskId);
			// Only a project that also supports logging and GP runs the tool; any other project,
			// or one with no outputs, gets the invalid-parameters error.
			LoggingAndGpSupport lgp = project as LoggingAndGpSupport;

			if (lgp != null && project.ProjectOutputs != null)
			{
				// The first output whose type matches the point cloud source is used.
				IProjectOutput pcOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == this.PointCloudSource);
				if (pcOutput == null)
				{
					response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
					return response;
				}

				// The output object exists from here on, but it reaches the project or the
				// response only after the tool succeeds.
				ProjectOutput demOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(OutputProductType);
				string rasterOutputFile = GetOutputTiffPath(project, demOutput);
				string rasterOutputFolder = Path.GetDirectoryName(rasterOutputFile);

				CloudGpParameters cloudGpParms = GetCloudGpParameters(procParams);
				if (cloudGpParms == null)
				{
					response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
					return response;
				}

				double cellSize = GetCellSizeParameters(project, procParams)?.CellSize ?? 1.0;

				// The originating product path is preferred, with OutputPath as the fallback; if
				// the path names an existing file its parent folder is used, so the tool always
				// receives a folder or an unchanged directory path.
				string processingFolder = pcOutput?.OriginatingProductPath;
				if (String.IsNullOrWhiteSpace(processingFolder))
				{
					processingFolder = pcOutput?.OutputPath;
				}
				if (System.IO.File.Exists(processingFolder))
				{
					processingFolder = System.IO.Path.GetDirectoryName(processingFolder);
				}

				// Argument order is input folder, output tiff, cell size and the three cloud
				// settings; "#" leaves the last tool parameter at its default.
				IReadOnlyList<string> args = Geoprocessing.MakeValueArray(
					processingFolder,
					rasterOutputFile,
					cellSize,
					cloudGpParms.InterpolationMethod,
					cloudGpParms.SmoothingMethod,
					cloudGpParms.SurfaceType,
					"#");

				var env = new List<KeyValuePair<string, string>>();

				var rasterGenerationInfo = OMTaskUtils.Instance.GetRasterGenerationInfo(project, this.OutputProductType);
				// The pyramid environment string is assembled from the raster generation info for
				// this output type.
				env.Add(new KeyValuePair<string, string>("pyramid", $"PYRAMIDS -1 {rasterGenerationInfo.ResampleMethod} {rasterGenerationInfo.Compression} {rasterGenerationInfo.CompressionQuality} NO_SKIP"));

				bool hasProjectAreaFeatures = false;
				string maskFeatureClassPath = this.GetMaskFeatureClass(project);
				if (!String.IsNullOrWhiteSpace(maskFeatureClassPath))
				{
					// The feature check runs on a QueuedTask with an empty where clause, and only
					// a mask with features enables both the Mask environment and the clip step.
					hasProjectAreaFeatures = await QueuedTask.Run(async () =>
					{
						return await DatasetUtils.Instance.FeaturesExistAsync(maskFeatureClassPath, "");
					});
					if (hasProjectAreaFeatures)
						env.Add(new KeyValuePair<string, string>("Mask", maskFeatureClassPath));
				}

				GPToolInfo gpInfo = new GPToolInfo(this.StartingMessage,
					"management.InterpolateFromPointCloud",
					ProjectWorkflowCategory.Processing,
					args,
					GPExecuteToolFlags.RefreshProjectItems,
					env
				);

				var gpResults = await lgp.ExecuteGPToolAsync(gpInfo, token);
				if (gpResults.Success)
				{
					// If the output folder does not exist after a successful run, no output is
					// added and the response carries no error.
					if (Directory.Exists(rasterOutputFolder))
					{
						if (hasProjectAreaFeatures)
						{
							// If clipping returns false or throws, the unclipped raster and its
							// folder stay as the product.
							try
							{
								string clippedOutputFolder = Drone2MapModule.Instance.GetEmptyTempDirectory(true);
								string clippedOutputTiff = Path.Combine(clippedOutputFolder, $"{Guid.NewGuid().ToString()}.tif");

								if (await OutputProductUtils.Instance.ClipRasterAsync(lgp, maskFeatureClassPath, rasterOutputFile, clippedOutputTiff))
								{
									// Both the path and the folder switch to the clipped copy, so
									// auxiliary files are collected from the clipped location.
									rasterOutputFile = clippedOutputTiff;
									rasterOutputFolder = clippedOutputFolder;
								}
							}
							catch
							{
							}
						}

						demOutput.AddProperty("bandCount", 1);
						demOutput.SourceProductPath = rasterOutputFile;
						// Only the DenseMatchingInterpolateFromPointCloudTask subclass records
						// "DensePointCloud"; every other subclass records "SparsePointCloud".
						demOutput.AddProperty("ProductSource", this is DenseMatchingInterpolateFromPointCloudTask ? "DensePointCloud" : "SparsePointCloud");
						OMTaskUtils.Instance.AddFilesInFolderToSourceAuxProductOutput(demOutput, rasterOutputFolder, new List<string> { rasterOutputFile });

						// An enabled output type is added through AddOutputAsync and shown on the
						// map; otherwise the output is only attached to the response.
						if (project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == this.OutputProductType) != null)
						{
							if (!await OutputProductUtils.Instance.AddOutputAsync(response, project, demOutput, addToMap: true, notifyProductAdded: false, addDroneProjectLayerToMapIfSimpleProject: true))
							{
								response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
							}
						}
						else
						{
							response.AddOutput(demOutput);
						}
					}
				}
				else
				{
					// The tool's own errors are copied first, and the generic DEM error is added
					// only when none were recorded, so a failed run always leaves the response in
					// error.
					foreach (var error in gpResults.Errors)
						response.AddError(error.Text);

					if (!response.IsError)
						response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
				}
			}
			else
			{
				response.AddError(OMProcessingTasks.InvalidParametersSentToTask);
			}

			return response;
		}

		public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
		{
			if (project?.EnabledOutputProductTypes != null)
				return Task.FromResult<bool>(project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == this.OutputProductType) != null);
			return Task.FromResult<bool>(false);
		}

		#endregion
	}
}
