/*
 * Base for hidden, user-drawn feature-class outputs in a file geodatabase that reset to default
 * and keep no backups after a reset. Creating the output makes a polygon or multipatch feature
 * class named EntityName in the output file's folder. Adding features drops empty geometries,
 * repairs polygon orientation, can also store each geometry as JSON in a Data field, writes them
 * and saves the project file. An add that writes features, or a clear of a class that had some,
 * sets the RequiresSync property; an add that writes none, or a clear of an empty class, removes
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Product;

using Geometry = ArcGIS.Core.Geometry.Geometry;

internal abstract class UserCreatedGeometryOutputBase<T> : FgdbFeatureClassOutput<T>, IProjectVectorInputDataOutput
	where T : Geometry
{
	/// <summary>
	/// Exposed read-only through IsRepairBeforeProcessing; protected so derived outputs can set it.
	/// </summary>
	protected bool _isRepairBeforeProcessing;

	internal UserCreatedGeometryOutputBase()
	{
		Flags |= ProjectOutputFlags.Hidden |
		         ProjectOutputFlags.NoBackupFilesAfterReset | ProjectOutputFlags.ResetToDefault;
	}

	[JsonIgnore]
	public abstract string EntityName { get; }

	[JsonIgnore] public bool IsRepairBeforeProcessing => _isRepairBeforeProcessing;

	/// <summary>
	/// When true, the feature class created for this output is Z-aware.
	/// </summary>
	[JsonIgnore]
	public virtual bool CreateFeatureClassZAware => false;

	/// <summary>
	/// When true, the created feature class gets a Data field, and each added geometry is also
	/// written to it as JSON text.
	/// </summary>
	[JsonIgnore] public virtual bool UseDataFieldForGeometryStorage => false;

	/// <summary>
	/// Removes all features from the product and forces a <see cref="IDroneProject.SaveProjectFile"/> at
	/// the completion of this task.
	/// </summary>
	/// <param name="project">Drone Project</param>
	/// <returns><see cref="Task"/> that encapsulates clearing features.</returns>
	public async Task RemoveAllFeaturesAsync(IDroneProject project)
	{
		// The count is taken before clearing, so RequiresSync shows whether anything was actually
		// removed; a feature class that can't be opened counts as 0 and is disposed before the
		// clear runs.
		long featureCountBeforeClear;
		using (var featureClass = DatasetUtils.Instance.GetFeatureClass(OutputPath, true))
		{
			featureCountBeforeClear = featureClass?.GetCount() ?? 0;
		}

		await DatasetUtils.Instance.RemoveAllFeaturesFromFgdbFeatureClassAsync(OutputPath);

		if (featureCountBeforeClear > 0)
		{
			AddProperty("RequiresSync", true);
		}
		else
		{
			RemoveProperty("RequiresSync");
		}

		// A null project only skips the save; the features are still cleared.
		project?.SaveProjectFile();
	}

	/// <summary>
	/// Adds features to the product. This <b>DOES IMPLICITLY</b> save the outputs and has a blocking call to <see cref="IDroneProject.SaveProjectFile"/>.
	/// </summary>
	/// <remarks>This operation saves the product and project file to disk</remarks>
	/// <param name="project">Drone Project</param>
	/// <param name="features">Geometries</param>
	/// <returns>Number of features added.</returns>
	internal async Task<int> AddFeaturesAsync(IDroneProject project, List<T> features)
	{
		if (features == null || project == null)
		{
			return 0;
		}

		//copy so we can dump empties without editing the original
		var copiedFeatures = features.Where(x => x is {IsEmpty: false}).ToList();

		// Null and empty geometries are dropped, since the property pattern fails for null, and
		// the caller's list is left unchanged; for example, three inputs with one empty leave two
		// to write.
		return await AddFeaturesToFeatureClassAsyncInternalAsync(project, copiedFeatures);
	}

	protected override Task<bool> CopySourceOutputFileAsync(IDroneProject project, string outputFile)
	{
		// Dataset work has to run on a worker thread, so that is checked before anything starts.
		Drone2MapModule.EnsureWorkerThread();
		return CopySourceOutputFileAsyncInternal(project, outputFile);
	}

	private async Task<int> AddFeaturesToFeatureClassAsyncInternalAsync(IDroneProject project, IList<T> features)
	{
		if (project is null || features is null || !features.Any())
		{
			return 0;
		}

		var featuresSnapshot = new List<FeatureClassOutputFeature<T>>();

		//get spatial reference
		var spatialRef = features.FirstOrDefault(x => x.SpatialReference != null)?.SpatialReference;
		var filteredPolygonFeatures = new List<T>();
		// If no feature carries a spatial reference, nothing is written, RequiresSync is left as
		// it was and the project is not saved.
		if (spatialRef == null)
		{
			return 0;
		}

		//managed rotation
		for (var featureIndex = 0; featureIndex < features.Count; featureIndex++)
		{
			var feature = features[featureIndex];
			// A negative area marks a polygon with reversed ring orientation, and reversing it
			// gives the positive-area form; a result that does not cast back to T becomes null and
			// is dropped below.
			if (feature is Polygon polygon && polygon.Area < 0)
			{
				feature = GeometryEngine.Instance.ReverseOrientation(polygon) as T;
			}

			if (feature != null)
			{
				filteredPolygonFeatures.Add(feature);
			}
		}

		//assemble filtered list
		foreach (var geom in filteredPolygonFeatures)
		{
			var partFeature = new FeatureClassOutputFeature<T> {Geometry = geom};
			// The geometry is copied as JSON into the Data attribute only for subclasses that opt
			// in.
			if (UseDataFieldForGeometryStorage)
			{
				partFeature.SetAttribute("Data", geom.ToJson());
			}

			featuresSnapshot.Add(partFeature);
		}

		//perform update
		var newFeatures = await AddFeaturesToFeatureClassAsync(featuresSnapshot);
		// RequiresSync follows this write: it is set when at least one feature was added and
		// removed when none were.
		if (newFeatures > 0)
		{
			AddProperty("RequiresSync", true);
		}
		else
		{
			RemoveProperty("RequiresSync");
		}

		// The project file is saved after every write that gets this far, even one that added no
		// features.
		project.SaveProjectFile();

		return newFeatures;
	}

	private async Task<bool> CopySourceOutputFileAsyncInternal(IDroneProject project, string outputFile)
	{
		// A null project, a blank path or a project that is not a geoprocessing project fails
		// before OutputPath changes.
		if (project is null || string.IsNullOrWhiteSpace(outputFile))
		{
			return false;
		}

		//project must be geoprocessing project
		if (project is not IGeoprocessingProject)
		{
			return false;
		}

		List<T> geometries = new List<T>();

		OutputPath = outputFile;

		try
		{
			var outputPath = Path.GetDirectoryName(outputFile) ?? string.Empty;
			var entityName = EntityName;
			// EntityName replaces the file name, so an output file folder\Input with entity E
			// gives an OutputPath of folder\E.
			OutputPath = Path.Combine(outputPath, entityName);
			
			//create feature class
			if (!await DatasetUtils.Instance.FgdbFeatureClassExistsAsync<ArcGIS.Core.Data.FeatureClassDefinition>(OutputPath))
			{
				// An existing feature class is reused. A new one uses the project spatial
				// reference only for pre-processing outputs that ask for it, and WGS84 otherwise.
				var sr = (this as IPreProcessingOutput)?.UseProjectSpatialReference ?? false
					? project.ProjectSpatialReference
					: SpatialReferences.WGS84;

				// Only Polygon and Multipatch types get a feature class created; for any other T
				// this step creates nothing.
				if (typeof(T) == typeof(Polygon))
				{
					Drone2MapProcessingService.Instance.CreatePolygonProcessingFeatureClass(outputPath, entityName,
						sr, CreateFeatureClassZAware,
						UseDataFieldForGeometryStorage ? Strings.Data : string.Empty);
				}

				if (typeof(T) == typeof(Multipatch))
				{
					Drone2MapProcessingService.Instance.CreateMultipatchProcessingFeatureClass(outputPath, entityName,
						sr, CreateFeatureClassZAware,
						UseDataFieldForGeometryStorage ? Strings.Data : string.Empty);
				}
			}
		}
		catch (Exception ex)
		{
			Drone2MapLogger.Error(ex, nameof(UserCreatedGeometryOutputBase<T>), nameof(CopySourceOutputFileAsync));
			return false;
		}

		try
		{
			if (geometries.Any())
			{
				return await AddFeaturesToFeatureClassAsyncInternalAsync(project, geometries) > 0;
			}

			return true;
		}
		catch (Exception ex)
		{
			project.Log($"Could not read geometry from file", ProjectWorkflowCategory.Product,
				ProjectLogLevel.Basic, MessageType.Error);
			Drone2MapLogger.Error(ex, nameof(UserCreatedGeometryOutputBase<T>), nameof(CopySourceOutputFileAsync));
			return false;
		}
	}

	public override async Task OnRemovedAsync(IDroneProject project)
	{
		// The base removal runs first, then every feature is removed from the feature class at
		// OutputPath.
		await base.OnRemovedAsync(project);
		await DatasetUtils.Instance.RemoveAllFeaturesFromFgdbFeatureClassAsync(OutputPath);
	}
}
