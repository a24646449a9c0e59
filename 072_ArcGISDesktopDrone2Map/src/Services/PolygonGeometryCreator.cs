/*
 * Validates imported geometry, creates and clears the polygon or multipatch feature outputs of a
 * drone project, and imports features into them. The result type and the validator base carry
 * geometries from a browsed item back to the service. The abstract service works on each output
 * whose type is in ProductTypes. Import runs in this order: browse for one item, create any
 * missing outputs, validate the item, add the valid geometries, refresh the application state
 * named by HasFeaturesState, then show a message chosen by the sign of ErrorCode. Methods that
 * touch project data run inside QueuedTask.Run because TryCreateOutputsIfNotExistAsync asserts it
 * is on the worker thread.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Map;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.UI;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Services
{
    using Geometry = ArcGIS.Core.Geometry.Geometry;

    #region Validation classes
    /// <summary>
    /// Outcome of validating an import item. ImportGeometriesAsync adds ValidGeometries when
    /// ErrorCode is zero or positive, shows ErrorMessage as an error box when it is negative and as
    /// a warning box when it is positive, and shows nothing when it is zero.
    /// </summary>
    internal class PreprocessingGeometryCreationValidationResult
    {
        /// <summary>
        /// Only the sign is read by the service: negative blocks the import, positive still imports
        /// but warns.
        /// </summary>
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorHeading { get; set; }
        public string NonFatalWarningMessage { get; set; }
        public string NonFatalWarningHeading { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add to it without a null check.
        /// </summary>
        public List<Geometry> ValidGeometries { get; set; } = new List<Geometry>();
        /// <summary>
        /// Multipatch only when every geometry is a Multipatch; an empty list also gives Multipatch
        /// because All is true on no elements, while a null list gives Polygon because null == true
        /// is false.
        /// </summary>
        internal PreprocessingGeometryType GeometryType => 
            ValidGeometries?.All(x => x is Multipatch) == true ? 
            PreprocessingGeometryType.Multipatch :
            PreprocessingGeometryType.Polygon;
    }

    /// <summary>
    /// Shared base for validators, adding a helper that brings geometry into a target spatial
    /// reference before it is validated or stored.
    /// </summary>
    internal abstract class PolygonGeometryCreationValidatorBase : PolygonGeometryCreationValidator
    {
        public abstract Task<PreprocessingGeometryCreationValidationResult> ValidateAsync(Item item, IDroneProject project);

        /// <summary>
        /// Returns null for null or empty input. A GeometryBag is rebuilt as a new bag in sr, with
        /// each member projected where its spatial reference differs. Any other geometry is
        /// returned projected, or unchanged when its reference already matches sr.
        /// </summary>
        protected Geometry CheckSpatialReference(Geometry geom, SpatialReference sr)
        {
            if (geom == null || geom.IsEmpty)
                return null;

            GeometryBag geomBag = geom as GeometryBag;


            List<Geometry> geoms = new List<Geometry>();
            // Members of a bag are checked one by one because each can carry its own spatial
            // reference.
            List<Geometry> geomsToCheck = new List<Geometry>();

            if (geomBag != null)
            {
                geomsToCheck.AddRange(geomBag.Geometries);
            }
            else
            {
                geomsToCheck.Add(geom);
            }

            foreach (var geomToCheck in geomsToCheck)
            {
                // Only members whose reference differs from sr under SpatialReference.AreEqual are
                // projected, which avoids needless reprojection of geometry that already matches.
                if (!SpatialReference.AreEqual(sr, geomToCheck.SpatialReference, false, false))
                {
                    var projected = GeometryEngine.Instance.Project(geomToCheck, sr);
                    geoms.Add(projected);
                }
                else
                {
                    geoms.Add(geomToCheck);
                }
            }

            if (geomBag != null)
            {
                // The builder is created with sr so the output bag carries the target reference;
                // the using block disposes it once ToGeometry has produced the result.
                using (GeometryBagBuilder bb = new GeometryBagBuilder(sr))
                {
                    bb.AddGeometries(geoms);
                    Geometry geomBagOut = bb.ToGeometry();
                    return geomBagOut;
                }
            }
            // In the non-bag case geoms holds exactly one geometry, so this returns it.
            return geoms.FirstOrDefault();
        }


    }


    #endregion Validation classes


    #region Service
    /// <summary>
    /// Base for services that own the feature outputs of one or more product types. Subclasses
    /// supply the product types, message texts, validator and feature-writing step, and this class
    /// handles existence checks, clearing, creation, the create-features pane and import.
    /// </summary>
    internal abstract class PolygonGeometryCreationService
    {
        /// <summary>
        /// Order matters: CurrentProductType and GetCurrentActiveLayer both use the first entry
        /// that applies.
        /// </summary>
        protected abstract IReadOnlyList<ProjectProductTypeEnum> ProductTypes { get; }
        protected abstract string CreatingOutputMessage { get; }
        protected abstract string CouldNotCreateOutputMessage { get; }
        protected abstract string ClearConfirmationMessage { get; }
        protected abstract string ClearConfirmationHeader { get; }
        /// <summary>
        /// Used only by ImportGeometriesAsync, which calls ValidateAsync on the worker thread after
        /// outputs exist.
        /// </summary>
        protected abstract PolygonGeometryCreationValidator Validator { get; }
        /// <summary>
        /// Receives res.ValidGeometries inside a QueuedTask, after the outputs have been created
        /// and their layers made visible.
        /// </summary>
        protected abstract Task AddFeaturesToOutput(IDroneProject project, List<Geometry> geometries);
        /// <summary>
        /// Passed as deleteFromDisk to RemoveOutputAsync; defaults to false, so the output is
        /// removed from the project but left on disk.
        /// </summary>
        protected virtual bool DeleteFeatureClassOnClear { get; }
        /// <summary>
        /// An empty name turns off every state update in this class: clearing skips setting it and
        /// CheckForHasFeaturesStateAsync skips refreshing it.
        /// </summary>
        protected virtual string HasFeaturesState => String.Empty;
        protected virtual bool ActivateEditRibbonPaneOnCreateFeatures => true;

        /// <summary>
        /// Returns the project's SurfaceReconProjectDirectory joined with Inputs, for example D
        /// becomes D\Inputs; a null project or a blank directory gives an empty string.
        /// </summary>
        internal virtual string GetProcessingShapefileDirectory(IOMDroneProject project) => 
            string.IsNullOrWhiteSpace(project?.SurfaceReconProjectDirectory) 
            ? String.Empty : System.IO.Path.Combine(project.SurfaceReconProjectDirectory, "Inputs");

        protected virtual ProjectProductTypeEnum CurrentProductType => ProductTypes.FirstOrDefault();
        /// <summary>
        /// Only a MapSupportDroneProject yields layers; other projects get an empty array. Product
        /// types with no output, or whose output has no layer, are skipped, so the list can be
        /// shorter than ProductTypes and positions need not line up.
        /// </summary>
        protected virtual async Task<IReadOnlyList<Tuple<ProjectProductTypeEnum, Layer>>> GetLayersAsync(IDroneProject project, bool createIfNoExists = false)
        {
            if (project is MapSupportDroneProject msdp)
            {
                var layersList = new List<Tuple<ProjectProductTypeEnum, Layer>>();
                foreach (var productType in ProductTypes)
                {
                    // A 2D view is chosen only when an active map view exists and its map is not a
                    // scene; with no active view the 3D layer is requested.
                    var is2DMapViewActive = Drone2MapModule.MappingInternal.ActiveMapView != null && Drone2MapModule.MappingInternal.ActiveMapView.Map != null && !Drone2MapModule.MappingInternal.ActiveMapView.Map.IsScene;
                    var output = msdp.ProjectOutputs.FirstOrDefault(x => x.Type == productType);
                    if (output != null)
                    {
                        // With createIfNoExists true the project is asked to create a missing
                        // layer, which TryCreateOutputsIfNotExistAsync relies on after adding
                        // outputs.
                        var layer = await msdp.GetLayerForOutputAsync(is2DMapViewActive ? ProjectView.View2D : ProjectView.View3D, output, createIfNoExists);
                        if (layer != null)
                        {
                            var tuple = new Tuple<ProjectProductTypeEnum, Layer>(productType, layer);
                            layersList.Add(tuple);
                        }
                    }
                }
                return layersList;
            }
            return Array.Empty<Tuple<ProjectProductTypeEnum, Layer>>();
        }

        /// <summary>
        /// By default only polygon feature classes can be chosen in the import browse dialog;
        /// subclasses override this to allow other data.
        /// </summary>
        protected virtual IReadOnlyList<BrowseProjectFilter> GetBrowseDialogFilters()
        {
            var filters = new List<BrowseProjectFilter>()
            {
                BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_polygon")
            };
            return filters;
        }
        /// <summary>
        /// Runs on the worker thread and returns true as soon as any product output with a
        /// non-blank path has features. It returns false when none do or when there is no project.
        /// </summary>
        internal async Task<bool> HasFeaturesAsync(IDroneProject project)
        {
            return await QueuedTask.Run(async () =>
            {
                foreach (var productType in ProductTypes)
                {
                    IProjectOutput output = null;
                    // A null project is replaced by the current project; the captured variable
                    // keeps that value for later product types.
                    if (project == null)
                    {
                        project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
                    }
                    if (project != null)
                    {
                        output = project.ProjectOutputs.FirstOrDefault(x => x.Type == productType);
                    }

                    if (!string.IsNullOrWhiteSpace(output?.OutputPath))
                    {
                        if (await DatasetUtils.Instance.FeaturesExistAsync(output.OutputPath))
                        {
                            return true;
                        }
                    }
                }
                return false;
            });
        } 
        #region Clear
        protected virtual Task OnFeaturesClearedAsync(IDroneProject project) => Task.CompletedTask;
        protected virtual IReadOnlyList<ProjectProductTypeEnum> GetOutputsTypesToClear() => ProductTypes;

        /// <summary>
        /// Clears each output type from GetOutputsTypesToClear, then clears the has-features state
        /// and calls OnFeaturesClearedAsync. An output whose path is non-blank is removed from the
        /// project even if it had no features.
        /// </summary>
        protected Task ClearProjectOutputAsync(IDroneProject project, bool showConfirmation = true)
        {
            return QueuedTask.Run(async () =>
            {
                bool editsStopped = false;
                // Captured once before the loop; prompting, stopping edits and setting state apply
                // only to the project currently open in the application.
                var isCurrentlyOpenedProject = Drone2MapModule.Instance.D2MService.IsCurrentOpenedProject(project);
                foreach (var productType in GetOutputsTypesToClear())
                {
                    IProjectOutput output = null;

                    if (project == null)
                    {
                        project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
                    }
                    if (project != null)
                    {
                        output = project.ProjectOutputs.FirstOrDefault(x => x.Type == productType);
                    }

                    if (output != null)
                    {
                        bool hasFeatures = false;
                        if (!string.IsNullOrWhiteSpace(output.OutputPath))
                        {
                            hasFeatures = await DatasetUtils.Instance.FeaturesExistAsync(output.OutputPath);
                        }

                        // Short-circuit order means the question box appears only when the output
                        // has features, confirmation is still wanted and the project is open.
                        // Answering No skips only this output.
                        if (!hasFeatures
                            || !showConfirmation ||
                            !isCurrentlyOpenedProject ||
                            (UIUtils.ShowMessageBox(ClearConfirmationMessage,
                            ClearConfirmationHeader, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            )
                        {
                            // After the first Yes, or a case that needed no prompt, later outputs
                            // are cleared without asking again, so one answer covers all types.
                            showConfirmation = false;
                            // Editing and any draw in progress are stopped once per call, before
                            // the first removal, and only for the open project.
                            if (isCurrentlyOpenedProject && !editsStopped)
                            {
                                await Drone2MapModule.Instance.StopEditingAsync(true);
                                await MapSelectionService.Instance.CancelEditingModuleDrawAsync();
                                editsStopped = true;
                            }
                            if (!string.IsNullOrWhiteSpace(output.OutputPath))
                            {
                                if (hasFeatures)
                                {

                                    // Vector input data outputs remove their features through
                                    // their own method; other outputs are emptied as file
                                    // geodatabase feature classes.
                                    if (output is IProjectVectorInputDataOutput pvidata)
                                    {
                                        await pvidata.RemoveAllFeaturesAsync(project);
                                    }
                                    else
                                    {
                                        await DatasetUtils.Instance.RemoveAllFeaturesFromFgdbFeatureClassAsync(output.OutputPath);
                                    }
                                }
                                await project.RemoveOutputAsync(output, deleteFromDisk: DeleteFeatureClassOnClear);
                            }
                            output = null;
                        }
                    }
                }

                if (isCurrentlyOpenedProject && !String.IsNullOrWhiteSpace(HasFeaturesState))
                    ApplicationStateUtils.SetState(HasFeaturesState, false);
                await OnFeaturesClearedAsync(project);
            });
        }
        #endregion Clear
        #region Create/Import
        /// <summary>
        /// Makes sure each product type has an output whose feature class opens, creating missing
        /// ones and then their layers. It returns false when there is no project or when an
        /// AddOutputAsync fails, and returns true otherwise, even if a creation threw and was only
        /// logged.
        /// </summary>
        internal async Task<bool> TryCreateOutputsIfNotExistAsync(IDroneProject project, bool showErrors = true)
        {
            // Asserts the worker thread, so callers must wrap this call in QueuedTask.Run.
            Drone2MapModule.EnsureWorkerThread();
            if (project == null)
            {
                project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
            }
            if (project == null)
            {
                return false;
            }
            bool needsSave = false;
            List<ProjectProductTypeEnum> outputsToCreate= new List<ProjectProductTypeEnum>();
            foreach (var productType in ProductTypes)
            {

                var output = project.ProjectOutputs.FirstOrDefault(x => x.Type == productType);
                if (output == null)
                {
                    outputsToCreate.Add(productType);
                    continue;
                }
                try
                {
                    // A type is queued for creation when it has no output or its feature class
                    // cannot be opened. An existing one only has its layers validated.
                    using (var existingFeatureClass = DatasetUtils.Instance.GetFeatureClass(output.OutputPath, true))
                    {
                        if (existingFeatureClass != null)
                        {
                            if (project is MapSupportDroneProject msdp)
                            {
                                await msdp.ValidateLayersForOutputAsync(output);
                            }
                            continue;
                        }
                        else
                        {
                            outputsToCreate.Add(productType);
                        }
                    }
                }
                catch
                {
                }
            }
            foreach (var outputToCreate in outputsToCreate)
            {
                //Output doesn't exist. lets create it.
                var outToCreate = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(outputToCreate);
                // The product type is enabled only if it is not already listed. save is false
                // because the project is saved once at the end when needsSave is set.
                if (project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == outputToCreate) == null)
                {
                    project.AddEnabledOutputProductType(outToCreate.AsInfo(), save: false);
                }

                using (var prog = new ProgressDialog(CreatingOutputMessage,false))
                {
                    try
                    {
                        prog.Show();
                        var result = await project.AddOutputAsync(outToCreate);
                        // A failed add returns at once, leaving later types in outputsToCreate
                        // uncreated; the error box appears only when showErrors is set and the
                        // project is open.
                        if (!result.IsSuccess)
                        {
                            if (showErrors && Drone2MapModule.Instance.D2MService.IsCurrentOpenedProject(project))
                            {
                                //Something went wrong. Should not go through here.
                                UIUtils.ShowMessageBox(CouldNotCreateOutputMessage, Strings.Error, MessageBoxButton.OK,
                                    MessageBoxImage.Error);
                            }
                            return false;
                        }
                        needsSave = true;
                    }
                    catch (Exception ex)
                    {
                        // A thrown exception is only logged; the loop goes on to the next type
                        // without setting needsSave.
                        Drone2MapLogger.Error(ex);
                    }
                }
            }

            //Call the below so that Layer objects in the project are checked, 
            //this will assume that we have the minimumly required layer set, process the outputs and cleanup if necessary.
            await GetLayersAsync(project, true);
            //After saving, if the project is loaded into the project, then LayerAddedEvent may get fired and the internal layer structure will get corrected.

            if (needsSave)
            {
                // Saves only when an output was added and the current project has unsaved edits.
                if (Drone2MapModule.Instance.D2MService.CurrentProProject?.HasEdits ?? false)
                    await Drone2MapModule.Instance.SaveProjectEditsAsync();
            }
            return true;
        }
        /// <summary>
        /// Gives the layer of the first product type in ProductTypes that has one, or null when
        /// there is no current project or no layer.
        /// </summary>
        protected virtual async Task<Layer> GetCurrentActiveLayer()
        {
            var project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
            if (project != null)
            {
                return (await GetLayersAsync(project))?.FirstOrDefault()?.Item2;
            }
            return null;
        }
        /// <summary>
        /// Creates missing outputs on the worker thread, then, only if that succeeds and an editor
        /// is available, opens the create-features pane, shows the product layers and activates the
        /// first layer's template. The edit tab is activated even if creation failed, but not when
        /// there is no current project.
        /// </summary>
        internal async Task ShowCreateGeometryDockPaneAsync()
        {
            var project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
            if (project == null)
            {
                return;
            }
            if (await QueuedTask.Run(async () =>
            {
                return await TryCreateOutputsIfNotExistAsync(project);
            }) && Drone2MapModule.IEditor != null)
            {
                UIUtils.OpenDockPane("esri_editing_CreateFeaturesDockPane", false);

                Layer layer = null;
                await QueuedTask.Run(async () =>
                {
                    //Turn on all respective layers before we ask for templates to be shown, whatever the visibility was before.
                    await MakeSureProductLayersAreVisibleAsync();
                    layer = await GetCurrentActiveLayer();
                });
                if (layer != null)
                {
                    await Drone2MapModule.IEditor.ActivateTemplateAsync(layer, null, null);
                }
            }
            if (ActivateEditRibbonPaneOnCreateFeatures)
                FrameworkApplication.ActivateTab("esri_d2m_edit_tab");
        }

        /// <summary>
        /// Turns on the output layer of each product type for a MapSupportDroneProject; other
        /// project types are left as they are.
        /// </summary>
        protected virtual async Task MakeSureProductLayersAreVisibleAsync()
        {
            var project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
            if(project is MapSupportDroneProject msdp)
            {
                foreach (var productType in ProductTypes)
                {
                    await msdp.SetProductOutputLayerVisiblilityRecursiveAsync(msdp.ProjectOutputs.FirstOrDefault(x => x.Type == productType), true);
                }
            }
        }

        /// <summary>
        /// Lets the user pick one item, starting in the project home folder when there is one. It
        /// then imports the item's valid geometries and reports the outcome for the open project.
        /// </summary>
        internal async Task ImportGeometriesAsync(IDroneProject project)
        {
            var browseProjectFilters = new BrowseProjectFilter();
            browseProjectFilters.Filters.AddRange(GetBrowseDialogFilters());
            BrowseEnvironment browseEnv = new BrowseEnvironment(browseProjectFilters)
            {
                Title = Strings.BrowseToFeatureClass,
                IsSaveMode = false,
                IsMultipleSelect = false,
                SaveLocation = true
            };
            if (ArcGIS.Desktop.Core.Project.Current != null && !string.IsNullOrWhiteSpace(ArcGIS.Desktop.Core.Project.Current.HomeFolderPath))
            {
                browseEnv.InitialLocation = ArcGIS.Desktop.Core.Project.Current.HomeFolderPath;
            }
            BrowseDialog.ShowDialog(browseEnv);
            //No need to save the shapefile path as long as there is no project operation in play, so we do not need a hard shapefile file instead we can directly import the geometry.
            if (browseEnv.SelectedItems is { } items)
            {
                var item = items?.FirstOrDefault();

                PreprocessingGeometryCreationValidationResult res = null;
                await QueuedTask.Run(async () =>
                {
                    // Validation runs only after outputs exist; if creation fails, res stays null
                    // and no message is shown.
                    if (await TryCreateOutputsIfNotExistAsync(project))
                    {
                        res = await Validator.ValidateAsync(item, project);
                        if (res != null)
                        {
                            // Zero or positive codes import the geometries, so a warning result
                            // still adds its valid features.
                            if (res.ErrorCode >= 0)
                            {
                                await MakeSureProductLayersAreVisibleAsync();
                                //Add valid geometries added to the project workspace.
                                await AddFeaturesToOutput(project, res.ValidGeometries);
                                await CheckForHasFeaturesStateAsync(project);
                            }
                        }
                    }
                });

                // Message boxes are shown after the queued task returns, and only for the open
                // project; a zero code shows nothing.
                if (res != null)
                {
                    //We got a response from validation
                    if (Drone2MapModule.Instance.D2MService.IsCurrentOpenedProject(project))
                    {
                        if (res.ErrorCode < 0)
                        {
                            UIUtils.ShowMessageBox(res.ErrorMessage, res.ErrorHeading, MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                        else if (res.ErrorCode > 0)
                        {
                            UIUtils.ShowMessageBox(res.ErrorMessage, res.ErrorHeading,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the HasFeaturesState application state from HasFeaturesAsync for the open
        /// project only. Exceptions are logged and not rethrown, so a failed refresh never breaks
        /// the import that called it.
        /// </summary>
        protected async Task CheckForHasFeaturesStateAsync(IDroneProject project)
        {
            try
            {
                if (!Drone2MapModule.Instance.D2MService.IsCurrentOpenedProject(project))
                {
                    return;
                }
                if (!string.IsNullOrWhiteSpace(HasFeaturesState))
                {
                    var stateName = HasFeaturesState;
                    var hasFeatures = await HasFeaturesAsync(project);
                    ApplicationStateUtils.SetState(stateName, hasFeatures);
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex);
            }
        }
        #endregion Create/Import
        
    }

    #endregion Service

}
