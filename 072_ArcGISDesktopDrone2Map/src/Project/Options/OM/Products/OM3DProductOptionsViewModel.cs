/*
 * Holds the editable 3D output product choices of an OM drone project for an options page and
 * tracks whether they differ from a baseline snapshot. UpdateFromProjectState builds a fresh
 * parameters object from the project's enabled output product types and per-product settings. The
 * Parameters setter stores that object and takes a deep copy through a JSON round trip as the
 * baseline. HasChange compares the current values with the baseline, and SetAppliedAsync resets
 * the baseline to the current values. UpdateProductOutputSetting writes the mesh enhancement and
 * 3D tiles overimpose flags back to the project only when they differ from the baseline.
 * Enabled-state events for products update both copies alike, so a product toggled that way does
 * not show up as a pending edit.
 */
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.Options.Base;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Reality;
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Products
{
    internal class OM3DProductOptionsViewModel : ProjectOptionProductEntrySectionViewModelBase, IDisposable
    {
        /// <summary>
        /// Source and target of all reads and writes; when it is null, loading yields the untouched
        /// default object and UpdateProductOutputSetting returns false.
        /// </summary>
        private readonly Drone2Map.Project.OM.OMDroneProject _omProject;
        private ProductParameters _parameters;
        /// <summary>
        /// Typed view of Parameters through an as cast, so it is null whenever Parameters is null
        /// or of another type.
        /// </summary>
        private OMProducts3DParameters OMProducts3DParameters => Parameters as OMProducts3DParameters;
        /// <summary>
        /// Baseline copy, a separate instance from _parameters, so edits to Parameters do not alter
        /// it; it stays null until Parameters is first set to a non-null value.
        /// </summary>
        private OMProducts3DParameters _parametersBeforeChange;

        internal OM3DProductOptionsViewModel(Drone2Map.Project.OM.OMDroneProject project) : base(project)
        {
            this._omProject = project;
        }

        ~OM3DProductOptionsViewModel()
        {
            Dispose();
        }

        public void Dispose()
        {
        }

        public bool IsDrone2MapAdvancedLicensed => Drone2MapModule.Instance.D2MService.IsDrone2MapAdvancedLicensed;

        /// <summary>
        /// Returns the license message only for an RGB, non-fisheye project without an Advanced
        /// license, and null in every other case; ShowGaussinSplatSpecificMessage relies on that
        /// null.
        /// </summary>
        public string Generic3dProductNotAllowedMessage
        {
            get
            {
                if (!IsDrone2MapAdvancedLicensed && Project.IsRGBProject && !Project.IsFishEyeProject)
                {
                    return Messages.RequiresADrone2MapAdvancedLicense;
                }

                return null;
            }
        }

        public string GaussianSplatsDisabledMessage => RealityUtils.Instance.GaussianSplatsNotSupportedMessage;
        public bool IsGaussianSplatsSupported => RealityUtils.Instance.IsGaussianSplatsSupported;

        public override ProductParameters Parameters
        {
            get => _parameters;
            protected set
            {
                // A null value clears the parameters but leaves the previous baseline in place.
                SetProperty(ref _parameters, value);
                if (value != null)
                {
                    // Serializing and deserializing gives an independent copy of every serialized
                    // property, always read back as OMProducts3DParameters whatever the runtime
                    // type of value.
                    var json = JsonConvert.SerializeObject(value);
                    _parametersBeforeChange = JsonConvert.DeserializeObject<OMProducts3DParameters>(json);
                }
            }
        }

        /// <summary>
        /// Accepts setting-updated notifications without changing these parameters.
        /// </summary>
        public Task HandleOutputProductSettingUpdated(ProjectProductTypeEnum type, string key, object value)
        {
            return Task.CompletedTask;
        }

        public Task HandleOutputProductEnabledStateChangedAsync(IDroneProject project, OutputProductInfo info, bool enabled)
        {
            // Ignores events for any project other than the one currently open, events without
            // product info, and events arriving before Parameters and the baseline exist.
            if (!Drone2MapModule.Instance.D2MService.IsCurrentOpenedProject(project) || info == null || Parameters == null ||
                _parametersBeforeChange == null)
            {
                return Task.CompletedTask;
            }

            // Each product type maps to one flag, written identically to the current values and
            // the baseline so the toggle does not make HasChange true; types not listed are
            // ignored.
            switch (info.Type)
            {
                case ProjectProductTypeEnum.Osgb3D:
                    OMProducts3DParameters.CreateMeshOutputOSGB = enabled;
                    _parametersBeforeChange.CreateMeshOutputOSGB = enabled;
                    break;
                case ProjectProductTypeEnum.SlpkPointCloud:
                    OMProducts3DParameters.CreatePointCloudOutputSLPK = enabled;
                    _parametersBeforeChange.CreatePointCloudOutputSLPK = enabled;
                    break;
                case ProjectProductTypeEnum.SlpkMeshDSM:
                    OMProducts3DParameters.CreateDsmMeshSlpk = enabled;
                    _parametersBeforeChange.CreateDsmMeshSlpk = enabled;
                    break;
                case ProjectProductTypeEnum.ThreeDTilesMeshDSM:
                    OMProducts3DParameters.CreateDsmMesh3DTiles = enabled;
                    _parametersBeforeChange.CreateDsmMesh3DTiles = enabled;
                    break;
                case ProjectProductTypeEnum.OBJMeshDSM:
                    OMProducts3DParameters.CreateDsmMeshOBJ = enabled;
                    _parametersBeforeChange.CreateDsmMeshOBJ = enabled;
                    break;
                case ProjectProductTypeEnum.OSGBMeshDSM:
                    OMProducts3DParameters.CreateDsmMeshOSGB = enabled;
                    _parametersBeforeChange.CreateDsmMeshOSGB = enabled;
                    break;
                case ProjectProductTypeEnum.SlpkMesh3D:
                    OMProducts3DParameters.CreateMesh3DSlpk = enabled;
                    _parametersBeforeChange.CreateMesh3DSlpk = enabled;
                    break;
                case ProjectProductTypeEnum.ThreeDTilesMesh:
                    OMProducts3DParameters.CreateMesh3DTiles = enabled;
                    _parametersBeforeChange.CreateMesh3DTiles = enabled;
                    break;
                case ProjectProductTypeEnum.OBJMesh3D:
                    OMProducts3DParameters.CreateMesh3DOBJ = enabled;
                    _parametersBeforeChange.CreateMesh3DOBJ = enabled;
                    break;
                case ProjectProductTypeEnum.OSGBMesh3D:
                    OMProducts3DParameters.CreateMesh3DOSGB = enabled;
                    _parametersBeforeChange.CreateMesh3DOSGB = enabled;
                    break;
                case ProjectProductTypeEnum.LasPointCloud:
                    OMProducts3DParameters.CreatePointCloudOutputLAS = enabled;
                    _parametersBeforeChange.CreatePointCloudOutputLAS = enabled;
                    break;
                case ProjectProductTypeEnum.MergedLasPointCloud:
                    OMProducts3DParameters.MergeLASTiles = enabled;
                    _parametersBeforeChange.MergeLASTiles = enabled;
                    break;
                case ProjectProductTypeEnum.Pdf3D:
                    OMProducts3DParameters.CreateMeshOutputPDF3D = enabled;
                    _parametersBeforeChange.CreateMeshOutputPDF3D = enabled;
                    break;
                case ProjectProductTypeEnum.ThreeDTiles3DGaussianSplats:
                    OMProducts3DParameters.CreateGaussianSplat3DTiles = enabled;
                    _parametersBeforeChange.CreateGaussianSplat3DTiles = enabled;
                    break;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Starts from a new object so no earlier value survives; assigning through Parameters also
        /// resets the baseline, which discards any unsaved edits.
        /// </summary>
        internal void UpdateFromProjectState()
        {
            OMProducts3DParameters p = new OMProducts3DParameters();

            Parameters = LoadProductOutputSetting(p);
        }

        internal void Initialize()
        {
            UpdateFromProjectState();
        }

        public override bool HasChange()
        {
            // Null Parameters always counts as unchanged; otherwise the result depends on how the
            // parameters type implements Equals against the baseline copy.
            var hasChange = Parameters != null && !Parameters.Equals(_parametersBeforeChange);
            if (hasChange)
            {
                Drone2MapLogger.Debug("OM3DProductOptionsViewModel changed");
            }
            return hasChange;
        }

        /// <summary>
        /// Fills the given object from the project and returns the same instance; with no project
        /// it comes back unchanged.
        /// </summary>
        private OMProducts3DParameters LoadProductOutputSetting(OMProducts3DParameters parameters)
        {
            if (_omProject == null)
            {
                return parameters;
            }

            var omOptions = _omProject.ProcessingOptions;
            var output = _omProject.EnabledOutputProductTypes;
            // Each Create flag is true when at least one enabled output has that type, so
            // duplicates change nothing; for example, an enabled list of LasPointCloud and
            // SlpkMesh3D sets only CreatePointCloudOutputLAS and CreateMesh3DSlpk.
            parameters.CreatePointCloudOutputLAS =
                output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.LasPointCloud) != null;
            parameters.CreatePointCloudOutputSLPK =
                output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SlpkPointCloud) != null;
            parameters.MergeLASTiles =
                output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.MergedLasPointCloud) != null;
            parameters.CreateDsmMeshSlpk =
                output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SlpkMeshDSM) != null;
            parameters.CreateDsmMesh3DTiles =
                output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ThreeDTilesMeshDSM) != null;
            parameters.CreateDsmMeshOBJ = output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OBJMeshDSM) != null;
            parameters.CreateDsmMeshOSGB = output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OSGBMeshDSM) != null;
            parameters.CreateGaussianSplat3DTiles =
                output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ThreeDTiles3DGaussianSplats) != null;
            parameters.CreateMesh3DSlpk = output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SlpkMesh3D) != null;
            parameters.CreateMesh3DTiles = output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ThreeDTilesMesh) != null;
            parameters.CreateMesh3DOBJ = output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OBJMesh3D) != null;
            parameters.CreateMesh3DOSGB = output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OSGBMesh3D) != null;

            parameters.CreateMeshOutputOSGB = output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Osgb3D) != null;
            parameters.CreateMeshOutputPDF3D = output.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Pdf3D) != null;

            // Without dense point cloud parameters in the processing options, EnhanceMesh and
            // ThreeDTilesOverimpose keep the defaults of the new object.
            if (omOptions?.GenerateIntegratedMeshParameters?.DensePointCloudParameters != null)
            {
                // The eight per-product settings collapse into one flag that is true if any of
                // them is true; for example, only OBJMeshDSM set to true still gives true.
                parameters.EnhanceMesh =
                    _omProject.GetOutputProductSetting<bool>(ProjectProductTypeEnum.SlpkMesh3D, "enhanceMesh") ||
                    _omProject.GetOutputProductSetting<bool>(ProjectProductTypeEnum.ThreeDTilesMesh, "enhanceMesh") ||
                    _omProject.GetOutputProductSetting<bool>(ProjectProductTypeEnum.OBJMesh3D, "enhanceMesh") ||
                    _omProject.GetOutputProductSetting<bool>(ProjectProductTypeEnum.OSGBMesh3D, "enhanceMesh") ||
                    _omProject.GetOutputProductSetting<bool>(ProjectProductTypeEnum.SlpkMeshDSM, "enhanceMesh") ||
                    _omProject.GetOutputProductSetting<bool>(ProjectProductTypeEnum.ThreeDTilesMeshDSM, "enhanceMesh") ||
                    _omProject.GetOutputProductSetting<bool>(ProjectProductTypeEnum.OBJMeshDSM, "enhanceMesh") ||
                    _omProject.GetOutputProductSetting<bool>(ProjectProductTypeEnum.OSGBMeshDSM, "enhanceMesh");

                // Combined the same way from the two 3D tiles mesh products only.
                parameters.ThreeDTilesOverimpose =
                    _omProject.GetOutputProductSetting<bool>(ProjectProductTypeEnum.ThreeDTilesMesh, "3dTilesOverimpose") ||
                    _omProject.GetOutputProductSetting<bool>(ProjectProductTypeEnum.ThreeDTilesMeshDSM, "3dTilesOverimpose");
            }

            return parameters;
        }

        /// <summary>
        /// True only when no generic license message applies, the Advanced license is present, the
        /// project is RGB and not fisheye, and the Gaussian splats support check returned a
        /// non-blank message.
        /// </summary>
        public bool ShowGaussinSplatSpecificMessage =>
            (string.IsNullOrWhiteSpace(Generic3dProductNotAllowedMessage)) && Drone2MapModule.Instance.D2MService.IsDrone2MapAdvancedLicensed &&
            Project.IsRGBProject && !Project.IsFishEyeProject && !string.IsNullOrWhiteSpace(GaussianSplatsDisabledMessage);

        /// <summary>
        /// Makes the current values the new baseline, so HasChange reports false until the next
        /// edit, and raises a change notification for Parameters.
        /// </summary>
        public override Task SetAppliedAsync()
        {
            if (Parameters != null)
            {
                var json = JsonConvert.SerializeObject(_parameters);
                _parametersBeforeChange = JsonConvert.DeserializeObject<OMProducts3DParameters>(json);
                NotifyPropertyChanged(nameof(Parameters));
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns true when at least one setting was written. Product enabled flags are not
        /// written here, only the two shared settings.
        /// </summary>
        public bool UpdateProductOutputSetting()
        {
            bool r = false;

            // HasChange runs first and logs when a change exists, even if the project then turns
            // out to be null.
            if (!HasChange() || _omProject == null)
            {
                return false;
            }

            // The baseline is not updated here, so the same difference is found again on a later
            // call until SetAppliedAsync or a new Parameters value resets it.
            if (OMProducts3DParameters.EnhanceMesh != _parametersBeforeChange.EnhanceMesh)
            {

                // The single EnhanceMesh value is written to all eight mesh product types,
                // matching the OR used when loading.
                _omProject.SetOutputProductSetting(ProjectProductTypeEnum.SlpkMesh3D, "enhanceMesh",
                    OMProducts3DParameters.EnhanceMesh);
                _omProject.SetOutputProductSetting(ProjectProductTypeEnum.ThreeDTilesMesh, "enhanceMesh",
                    OMProducts3DParameters.EnhanceMesh);
                _omProject.SetOutputProductSetting(ProjectProductTypeEnum.OBJMesh3D, "enhanceMesh",
                    OMProducts3DParameters.EnhanceMesh);
                _omProject.SetOutputProductSetting(ProjectProductTypeEnum.OSGBMesh3D, "enhanceMesh",
                    OMProducts3DParameters.EnhanceMesh);
                _omProject.SetOutputProductSetting(ProjectProductTypeEnum.SlpkMeshDSM, "enhanceMesh",
                    OMProducts3DParameters.EnhanceMesh);
                _omProject.SetOutputProductSetting(ProjectProductTypeEnum.ThreeDTilesMeshDSM, "enhanceMesh",
                    OMProducts3DParameters.EnhanceMesh);
                _omProject.SetOutputProductSetting(ProjectProductTypeEnum.OBJMeshDSM, "enhanceMesh",
                    OMProducts3DParameters.EnhanceMesh);
                _omProject.SetOutputProductSetting(ProjectProductTypeEnum.OSGBMeshDSM, "enhanceMesh",
                    OMProducts3DParameters.EnhanceMesh);
                r = true;
            }

            if (OMProducts3DParameters.ThreeDTilesOverimpose != _parametersBeforeChange.ThreeDTilesOverimpose)
            {
                // Written to both 3D tiles mesh products, the same pair read when loading.
                _omProject.SetOutputProductSetting(ProjectProductTypeEnum.ThreeDTilesMesh, "3dTilesOverimpose",
                    OMProducts3DParameters.ThreeDTilesOverimpose);
                _omProject.SetOutputProductSetting(ProjectProductTypeEnum.ThreeDTilesMeshDSM, "3dTilesOverimpose",
                    OMProducts3DParameters.ThreeDTilesOverimpose);
                r = true;
            }

            return r;
        }
    }
}
