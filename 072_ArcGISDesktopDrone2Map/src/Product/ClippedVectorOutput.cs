/*
 * Base for vector outputs made by clipping a source product into the project's data file
 * geodatabase with the Analysis Clip tool. Copying deletes any feature class already at the
 * target, clips the source into it, and records OutputPath only when the clip reports success.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Product;

using Geometry = ArcGIS.Core.Geometry.Geometry;

internal abstract class ClippedVectorOutput<T> : FgdbFeatureClassOutput<T>, IClippedVectorOutput
	where T : Geometry
{
	protected override ClipGpToolEnum GpTool => ClipGpToolEnum.AnalysisClip;

	protected ClippedVectorOutput()
	{
		DataType = ProjectProductDataTypeEnum.ClippedVector;
	}

	public override Task<string> GetProjectOutputTargetPathAsync(IDroneProject droneProject)
	{
		//non product folder product, so we put things where we want
		return Task.FromResult(Path.Combine(droneProject.ProjectDataGdbPath, OutputName));
	}

	protected override async Task<bool> CopySourceOutputFileAsync(IDroneProject project, string outputFile)
	{
		// Only map-support projects can be clipped; any other project reports failure without
		// touching the target.
		if (project is not MapSupportDroneProject mapProject)
		{
			return false;
		}

		try
		{
			// Deleting an existing feature class first lets the clip write a fresh dataset at the
			// same path.
			if (await DatasetUtils.Instance.FgdbFeatureClassExistsAsync<FeatureClassDefinition>(outputFile))
			{
				await DatasetUtils.Instance.DeleteDatasetAsync(project,
					outputFile, String.Empty);
			}

			var response = await ClipToOutputFileAsync(project, SourceProductPath, outputFile);
			if ((response != null) && (response.Success))
			{
				this.OutputPath = outputFile;
				return true;
			}
		}
		catch (Exception ex)
		{
			// Exceptions from the delete or the clip are logged and become a false result, with
			// OutputPath left as it was.
			Drone2MapLogger.Error(ex, nameof(ClippedVectorOutput<T>), nameof(CopySourceOutputFileAsync));
		}

		return false;
	}
}
