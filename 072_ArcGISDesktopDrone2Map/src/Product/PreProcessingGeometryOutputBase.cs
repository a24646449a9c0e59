/*
 * Base for user-drawn geometry outputs used before processing; it adds BlockBackups to the flags
 * the base constructor sets and, by default, lets new feature classes use WGS84. It can check
 * whether the project's surface reconstruction output has an input file named with the subclass's
 * prefix.
 */
using System;
using System.IO;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Product;

using Geometry = ArcGIS.Core.Geometry.Geometry;

internal abstract class PreProcessingGeometryOutputBase<T> : UserCreatedGeometryOutputBase<T>, IPreProcessingOutput
	where T : Geometry
{
	public virtual bool UseProjectSpatialReference => false;

	[Newtonsoft.Json.JsonIgnore]
	internal abstract string SurfaceReconProjectShapefilePrefix { get; }

	internal PreProcessingGeometryOutputBase()
	{
		Flags |= ProjectOutputFlags.BlockBackups;
	}

	public bool HasSurfaceReconProjectShapeFile(IDroneProject project)
	{
		try
		{
			if (project == null)
			{
				return false;
			}

			var output = project.ProjectOutputs.FirstOrDefault(x =>
				x.Type == ProjectProductTypeEnum.OMSurfaceReconstruction);
			if (output != null)
			{
				var inputsFolder = Path.Combine(output.OutputPath, "Inputs");
				if (Directory.Exists(inputsFolder))
				{
					// Files match by prefix with any extension, so a prefix of Area matches
					// Area.shp and Area_2.dbf; a missing reconstruction output or Inputs folder,
					// or any exception, yields false.
					return Directory.EnumerateFiles(inputsFolder, $"{SurfaceReconProjectShapefilePrefix}*.*").Count() >
					       0;
				}
			}
		}
		catch (Exception ex)
		{
			Drone2MapLogger.Error(ex, this, "HasSurfaceReconProjectShapeFile");
		}

		return false;
	}
}
