/*
 * Manages the project's enabled output products, its sensor and RTK flags, its image list and
 * camera overrides, and image status changes. Removing an output product type also removes, one
 * recursive call at a time, every enabled output whose dependencies are no longer met. Images live
 * in an ObservableDroneProjectFlightData wrapper. Adding images assigns unique ids, checks their
 * coordinates against both spatial references and applies the tag configuration. Status changes
 * are written to the image-centers feature class and then saved to the image list. The virtual
 * hooks at the end do nothing here, so subclasses can override them.
 */
using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Drone2Map.Camera.Model;
using ArcGIS.Desktop.Drone2Map.Geolocation.Model;
using ArcGIS.Desktop.Drone2Map.Image;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using EventArgs = System.EventArgs;
using Path = System.IO.Path;

namespace ArcGIS.Desktop.Drone2Map.Project
{
	internal abstract partial class DroneProject : PropertyChangedBase, IDroneProject, IDroneProjectCore
	{
		#region OutputProduct

		/// <summary>
		/// Recursive: each dependent output that becomes invalid is removed by a nested call with
		/// save left false, so only the outermost call saves. Each nested call publishes its own
		/// removed event before the outer call publishes its event.
		/// </summary>
		public virtual void RemoveEnabledOutputProductType(ProjectProductTypeEnum type, bool save = false) {
			var info = _enabledOutputProductTypes.FirstOrDefault(x => x.Type == type);
			if (info != null) {

				// The settings hook runs while the entry is still in the enabled list.
				if (info is IOutputSettingsTriggerOutput outputSettingsOutput) {
					outputSettingsOutput.ApplySettingsOnProductDisabled(this);
				}

				_enabledOutputProductTypes.Remove(info);

				//we also need to stop anything from being created that will no longer be possible 
				List<IDependencyOutput> possibleDependentOutputs = _enabledOutputProductTypes.Where(x => x.ReferenceOutput is IDependencyOutput).Select(x => x.ReferenceOutput)
					.Cast<IDependencyOutput>().ToList();

				
				// Conditional dependency outputs whose dependencies the project no longer supports
				// are only dropped from the candidates checked below; they stay enabled.
				List<IDependencyOutput> productsToRemove = new List<IDependencyOutput>();
				//make sure all conditional dependency products are still valid 
				foreach (var depOutput in possibleDependentOutputs) {
					if (depOutput is IConditionalDependencyOutput conditionalDependencyOutput) {
						if (!conditionalDependencyOutput.ProjectSupportsDependencies(this)) {
							productsToRemove.Add(conditionalDependencyOutput);
						}
					}
				}

				possibleDependentOutputs = possibleDependentOutputs.Except(productsToRemove).ToList();

				
				// Picks outputs where any of their creation dependency sets contains the removed
				// type. For example, an output with sets {A,B} and {C} is picked when A is
				// removed, and is then checked against the remaining enabled types.
				var outputsWithTheTypeInTheirDependencySet = possibleDependentOutputs.Where(x => x.CreationDependencies.FirstOrDefault(y => y.Dependencies.Contains(type)) != null);
				List<ProjectProductTypeEnum> availableTypes = _enabledOutputProductTypes.Select(x => x.Type).ToList();
				foreach (var output in outputsWithTheTypeInTheirDependencySet) {
					IProjectOutput projectOutput = output;
					if (projectOutput != null) {
						//make sure that they are still valid
						if (!OutputProductUtils.Instance.OutputHasValidDependencySet(this, availableTypes, output)) {
							// Nested removal without saving; this call saves once, after all
							// nested removals.
							RemoveEnabledOutputProductType(projectOutput.Type);
						}
					}
				}

				// Writes the project file before the output product settings.
				if (save) {
					SaveProjectFile();
					SaveOutputProductSettings();
				}

				Events.EnabledOutputProductTypeRemovedEvent.Publish(this, info);

			}

		}

		#endregion

		#region Project Metadata

		[JsonIgnore]
		public int ProjectImagesTotalGigapixels {
			get {
				if (ProjectImages != null) {
					var imageEnumerable = (ProjectImages.Cast<IEnableDisableProjectImage>().Where(x => x.IsEnabled)).Cast<ImageInfo>();
					return ImageUtils.Instance.GetGigpixelCountForImages(imageEnumerable);
				}
				return 0;
			}
		}

		[JsonIgnore]
		public bool IsRtkProject {
			get {
				// A missing, blank or unparsable RtkEnabled parameter gives false; bool.TryParse
				// accepts "true" in any letter case.
				var value = GetProjectParameter(ProjectParametersEnum.RtkEnabled);
				if (!string.IsNullOrWhiteSpace(value)) {
					if (bool.TryParse(value, out var parsed)) {
						return parsed;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// RGB means none of the four other sensor kinds; fisheye is not part of this test.
		/// </summary>
		[JsonIgnore]
		public bool IsRGBProject => !IsThermalProject && !IsMultispectralProject && !IsPanchromaticProject && !IsPansharpenedProject;

		
		[JsonIgnore]
		public bool IsThermalProject {
			get {
				return ProjectCamerasUtils.Instance.IsThermalProject(this);
			}
		}
		[JsonIgnore]
		public bool IsPanchromaticProject {
			get {
				return ProjectCamerasUtils.Instance.IsPanchromaticProject(this);
			}
		}
		[JsonIgnore]
		public bool IsMultispectralProject {
			get {
				return ProjectCamerasUtils.Instance.IsMultispectralProject(this);
			}
		}
		[JsonIgnore]
		public bool IsPansharpenedProject {
			get {
				return ProjectCamerasUtils.Instance.IsPansharpenedProject(this);
			}
		}
		[JsonIgnore]
		public bool IsFishEyeProject {
			get {
				return ProjectCamerasUtils.Instance.IsFishEyeProject(this);
			}
		}


		#endregion

		#region Images

		/// <summary>
		/// Returns false without saving while BlockSave is set; otherwise the flight data object
		/// saves the images and gives the result.
		/// </summary>
		public  bool SaveImageInformation()
		{
            if (BlockSave)
            {
                return false;
            }
			return ObservableDroneProjectFlightData.SaveProjectImages(this);
		}

		[JsonIgnore]
		public bool ImageListDirty {

			get {
				// False when no flight data is loaded.
				return ObservableDroneProjectFlightData?.ImageListDirty ?? false;
			}
		}

		/// <summary>
		/// Path to where the json for the images is 
		/// </summary>
		[JsonIgnore]
		public string ImagesJsonPath{
			get {
				// Computed from ProjectFolder on the first read and cached after that. Setting
				// null makes the next read compute it again.
				return _imagesJsonPath ??= global::ArcGIS.Desktop.Drone2Map.Project.ProductAndFolderUtils.GetDataPathFromProjectRoot(ProjectFolder, ProjectDataType.Images);
			}
			protected set { 
				_imagesJsonPath = value;
			}
		}
		/// <summary>
		/// Path to the project data folder 
		/// </summary>
		[JsonIgnore]
		public string ProjectDataPath {
			get {
				// Same lazy caching as ImagesJsonPath, but for the Data folder.
				return _projectDataPath ??= global::ArcGIS.Desktop.Drone2Map.Project.ProductAndFolderUtils.GetDataPathFromProjectRoot(ProjectFolder, ProjectDataType.Data);
			}
			protected set { 
				_projectDataPath = value;
			}
		}

		/// <summary>
		/// The setter detaches listeners from the old instance before the swap and then sets up
		/// listeners for the new value, even when that value is null.
		/// </summary>
		private ObservableDroneProjectFlightData ObservableDroneProjectFlightData
		{
			get
			{
				return _doneProjectFlightData;
			}
			set
			{
				if (_doneProjectFlightData != null)
				{
					ClearProjectImagesListeners();
				}

				_doneProjectFlightData = value;
				SetupProjectImagesListeners();

			}
		}

		/// <summary>
		/// Serialized as "camOvrd". It can be null until the first add or remove creates the list,
		/// so CameraOverrides can also return null.
		/// </summary>
		[JsonProperty("camOvrd")]
		protected List<ProjectCameraOverride>  _cameraOverrides { get; private set; }

		[JsonIgnore]
		public IReadOnlyList<ProjectCameraOverride> CameraOverrides => _cameraOverrides;


		/// <summary>
		/// Keeps at most one override per source camera id. The same source and override pair is a
		/// no-op, and a different override id replaces the old entry. When
		/// ResetInitialProcessingStepAsync returns false, the project file is saved here instead.
		/// </summary>
		public virtual async Task AddOrUpdateCameraOverrideAsync(ProjectCameraOverride cameraOverride) {
		
			// The call is ignored when either id is null or blank, or when the override itself is
			// null.
			if (string.IsNullOrWhiteSpace(cameraOverride?.OverrideCameraId) || string.IsNullOrWhiteSpace(cameraOverride?.SourceCameraId))
				return;
			
			_cameraOverrides ??= Enumerable.Empty<ProjectCameraOverride>().ToList();
			var existing = _cameraOverrides.FirstOrDefault(x  => x.SourceCameraId == cameraOverride.SourceCameraId);
			if (existing != null) {
				if (existing.OverrideCameraId == cameraOverride.OverrideCameraId) {
					
					return;
				}
				_cameraOverrides.Remove(existing);
			}
			
			_cameraOverrides.Add(cameraOverride);

			
			if (! await ResetInitialProcessingStepAsync()) {
				SaveProjectFile();
			}
			
			Events.ProjectCameraOverrideUpdatedEvent.Publish(this);
		}

		public virtual async Task RemoveCameraOverrideAsync(ProjectCameraOverride cameraOverride) {
		
			if (string.IsNullOrWhiteSpace(cameraOverride?.OverrideCameraId) || string.IsNullOrWhiteSpace(cameraOverride?.SourceCameraId)) {
				return;
			}

			_cameraOverrides ??= Enumerable.Empty<ProjectCameraOverride>().ToList();
			
			// Only an entry matching both ids is removed. No match means no save and no event.
			var existing = _cameraOverrides?.FirstOrDefault(x  => x.SourceCameraId == cameraOverride.SourceCameraId && x.OverrideCameraId == cameraOverride.OverrideCameraId);
			
			if (existing != null) {
				_cameraOverrides.Remove(existing);

				if (! await ResetInitialProcessingStepAsync()) {
					SaveProjectFile();
				}
				
				Events.ProjectCameraOverrideUpdatedEvent.Publish(this);
			}

		}

		[JsonIgnore]
		public IReadOnlyList<ProjectImageInfo> ProjectImages => ObservableDroneProjectFlightData?.ProjectImages;
		/// <summary>
		/// The input is copied into a list and the cached extent is cleared so it is rebuilt. The
		/// removed hook runs even if nothing was removed. The result is whether the image count
		/// changed.
		/// </summary>
		public virtual async Task<bool> RemoveProjectImagesAsync(IEnumerable<ProjectImageInfo> removeImages)
		{
            if (removeImages == null || ObservableDroneProjectFlightData?.ProjectImages == null)
            {
                return false;
            }

			List<ProjectImageInfo> removedImages = removeImages.ToList();

			int countBeforeRemove = ObservableDroneProjectFlightData.Count;

			ObservableDroneProjectFlightData.RemoveImages(removedImages);
			_projectExtent = null;

			await InternalOnProjectImagesRemovedAsync(removedImages);

			bool hasChange = ObservableDroneProjectFlightData.Count != countBeforeRemove;
			return hasChange;
		}

		public async Task<bool> AddProjectImagesAsync(IEnumerable<ProjectImageInfo> projectImages)
		{
			// Must be called on the worker thread.
			Drone2MapModule.EnsureWorkerThread();

			if (projectImages == null || ObservableDroneProjectFlightData?.ProjectImages == null)
			{
				return false;
			}

			var beforeAddCount = ProjectImages.Count();
			List<long> allIds = ProjectImages.Select(x => x.D2MImageId).ToList();
			// Unsupported images are dropped silently and get no id.
			var imagesToInvestigate = projectImages.Where(x => x.IsSupportedImage).ToList();
			Drone2MapLogger.Info($"Adding {imagesToInvestigate.Count()} images to project {Name}");

			// Ids start at the number of existing ids and skip any id already taken. For example,
			// with existing ids 0, 1 and 5, three new images get 3, 4 and 6.
			var id = allIds.Count;
			var validImages = new List<ProjectImageInfo>();
			
			//start by setting new unique ids for the images 
			foreach (var image in imagesToInvestigate)
			{
				while (allIds.Contains(id))
				{
					id++;
				}

				image.D2MImageId = id;
				allIds.Add(id);
				id++;
			}
			
			foreach (var img in imagesToInvestigate)
			{
				//ensure projected coordinates 
				var point = await img.ProjectMapPointAsync(SourceImageSpatialReference);

				if (point == null || double.IsNaN(point.X) || double.IsNaN(point.Y)) {
					Drone2MapLogger.Error("Could not project image " + img.Path + " to the same spatial reference as existing project images " + SourceImageSpatialReference.Name);
					continue;
				}

				// This projection only tests that the point can reach the project reference. The
				// stored coordinate is still the point in the source image reference.
				if (!SpatialReference.AreEqual(point.SpatialReference, ProjectSpatialReference, false, false)) {
					var projectPoint = GeometryEngine.Instance.Project(point, ProjectSpatialReference) as MapPoint;
					if (projectPoint == null || double.IsNaN(projectPoint.X) || double.IsNaN(projectPoint.Y) ) {
						Drone2MapLogger.Error("Could not project image " + img.Path + " to the project spatial reference" + ProjectSpatialReference.Name);
						continue;
					}
				}

				img.SetCoordinate(point);
				
				validImages.Add(img);
			}

			// The tag configuration comes from the first valid image, if there is one. It is then
			// applied to all valid images in parallel, so ApplyConfigurationToImage runs
			// concurrently.
			ApplyImageTagConfigurationFromImage(validImages.FirstOrDefault(x => x.IsValidImage));
			
			var tagConfig = ProjectImageTagConfiguration;
			
			Parallel.ForEach(validImages, x => tagConfig.ApplyConfigurationToImage(x,false));
			
			ObservableDroneProjectFlightData.AddImages(validImages);

            
			// A change means the count grew. The add/remove hook runs only on a change, but
			// InternalOnProjectImagesAdded always runs with the valid images.
			var afterAddCount = ProjectImages.Count();
			_projectExtent = null;
			bool hasChange = afterAddCount > beforeAddCount;
			if (hasChange)
			{
				await OnProjectImagesAddRemovedAsync();
			}

			await InternalOnProjectImagesAdded(validImages);

			return hasChange;
		}

		public virtual async Task<bool> SetStateForImagesAsync(IEnumerable<IImageInfo> images, ImageStatusEnum statusEnum)
		{
			// Runs the update on a QueuedTask.
			return await QueuedTask.Run(() => SetStateForImagesAsyncInternal(images,statusEnum));
		}

		async Task<bool> SetStateForImagesAsyncInternal(IEnumerable<IImageInfo> images, ImageStatusEnum statusEnum) {
			Drone2MapModule.EnsureWorkerThread();
			
			try {
				if (images == null)
				{
					return false;
				}

				// Without an ImageCentersOutput among the project outputs, no status is changed
				// and the result is false.
				var additionalPossibleChanges = ProjectOutputs.Where(x => x is ImageCentersOutput);

				var imageCenterOutput = additionalPossibleChanges.FirstOrDefault();
				if (imageCenterOutput == null)
				{
					return false;
				}
			
				var filterColumnName = string.Empty;
				// Maps the status to the tag text written into the "Status" field. Any status not
				// listed leaves an empty string.
				switch (statusEnum)
				{
					case ImageStatusEnum.Enabled:
						filterColumnName = Strings.TagValueEnabled;
						break;
					case ImageStatusEnum.Dropped:
						filterColumnName = Strings.TagValueDropped;
						break;
					case ImageStatusEnum.Disabled:
						filterColumnName = Strings.TagValueDisabled;
						break;
					case ImageStatusEnum.Oblique:
						filterColumnName = Strings.TagValueFiltered;
						break;
				}

				var fileList = images.ToList();
				var dict = new Dictionary<object, object>();

				// Exceptions here, including from the cast, are logged below and the result is
				// false.
				foreach (var projectImage in fileList.Cast<ProjectImageInfo>())
				{
					if (projectImage is IEnableDisableProjectImage eProjectImage)
						if (CanChangeImageStatus(eProjectImage, statusEnum))
						{
							eProjectImage.Status = statusEnum;
							// Keyed by image path to match the feature class "File" field. TryAdd
							// keeps the first entry for each path.
							dict.TryAdd(projectImage.Path, filterColumnName);
						}
				}

				// Only when at least one image changed: write the features, run the status hook,
				// save the image list and return true.
				if (dict.Any())
				{
					if (dict.Any())
						await DatasetUtils.Instance.SetFeatureValuesForFieldAsync(imageCenterOutput.OutputPath,
																		"File",
																		"Status",
																		dict);
					await OnProjectImagesStatusChangesAsync(images, statusEnum);
					SaveImageInformation();
					return true;
				}
			} catch (Exception ex) {
				Drone2MapLogger.Error(ex, nameof(DroneProject), nameof(SetStateForImagesAsync));
			}

			return false;
		}


		/// <summary>
		/// Enabled and Disabled are always allowed, even when unchanged. Other statuses need a
		/// different current status that is not Disabled. For example, a Disabled image cannot
		/// become Dropped.
		/// </summary>
		private bool CanChangeImageStatus(IEnableDisableProjectImage img, ImageStatusEnum imageStatus)
		{
			
			if (img == null) {
				return false;
			}

			if (imageStatus == ImageStatusEnum.Enabled || imageStatus == ImageStatusEnum.Disabled)
				{
					return true;
				}
			
			return img.Status != imageStatus && !(img.Status == ImageStatusEnum.Disabled);
		}
		#endregion

		#region InitialSteps

		/// <summary>
		/// Serialized as "initial". Setting a new value marks InitialSteps dirty, adding that flag
		/// only once; setting the same value does nothing.
		/// </summary>
		[JsonProperty(PropertyName = "initial")]
		public virtual bool RunInitial {
			get { return _runInitial; }
			set {
				if (_runInitial != value) {
					_runInitial = value;
					if (!DirtyProjectSaveStates.Contains(DroneProjectSaveAlertStates.InitialSteps)) {
						DirtyProjectSaveStates.Add(DroneProjectSaveAlertStates.InitialSteps);

					}

				}
			}
		}

		#endregion

		#region Post Processing Events

		/// <summary>
		/// The default hooks complete at once; subclasses override the ones they need.
		/// </summary>
		public virtual Task OnBeforePostProcessingStart()
		{
			return Task.CompletedTask;
		}

		public virtual Task OnPostProcessingEndAsync()
		{
			return Task.CompletedTask;
		}
		#endregion


		#region Step Logic

		/// <summary>
		/// The default does nothing with the pending products.
		/// </summary>
		public virtual Task OnBeforeAddProcessedProducts(IList<IProjectOutput> pendingProducts)
		{
			return Task.CompletedTask;
		}

		protected virtual Task ElevationProfileOutputProductAddedAsync(ElevationProfileOutput output)
		{
			return Task.CompletedTask;
		}

		protected virtual Task VectorOutputProductAddedAsync(VectorOutput output)
		{
			return Task.CompletedTask;
		}

		protected virtual Task MeshOutputProductAddedAsync(IProjectOutput output)
		{
			return Task.CompletedTask;
		}

		protected virtual Task GaussianSplatOutputProductAddedAsync(IProjectOutput output) {
			return Task.CompletedTask;
		}

		protected virtual Task PointCloudOutputProductAddedAsync(IProjectOutput output)
		{
			return Task.CompletedTask;
		}

		protected virtual Task RasterOutputProductAddedAsync(IProjectOutput output)
		{
			return Task.CompletedTask;
		}

		protected virtual Task ClippedVectorOutputProductAddedAsync(IClippedVectorOutput output)
		{
			return Task.CompletedTask;
		}

		protected virtual Task MosaicDatasetOutputProductAddedAsync(MosaicDatasetOutput output)
		{
			return Task.CompletedTask;
		}
		protected virtual Task ElevationSourceOutputProductAddedAsync(IProjectOutput output, bool addTo2DMap = false)
		{
			return Task.CompletedTask;
		}
		
		protected virtual Task ElevationSourceOutputProductRemovedAsync(IProjectOutput output)
		{
			return Task.CompletedTask;
		}

		protected virtual Task RasterOutputProductRemovedAsync(RasterOutput output)
		{
			return Task.CompletedTask;
		}
		
		#endregion
	}
}
