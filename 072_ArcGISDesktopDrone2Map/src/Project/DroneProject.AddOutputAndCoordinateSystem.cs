/*
 * Manages the project's output list and its coordinate systems. The private AddOutputAsync filters
 * an output by type, checks its dependencies and removes conflicting or same-type outputs. It then
 * copies the output into the project and records it, all under a semaphore. After releasing the
 * semaphore it runs post-processing, a data-type handler, the flag update, an optional save and
 * the added event. The public overload adds user-facing log lines and passes no cancellation
 * token. SetProjectCoordinateSystemAsync runs the change on a QueuedTask; when the reference
 * changes it reprojects differing control points, saves, and rebuilds the ground control point
 * feature class.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Json.Converters;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    internal abstract partial class DroneProject : PropertyChangedBase, IDroneProject, IDroneProjectCore
    {
        /// <summary>
        /// Adds one output under a semaphore, so only one add changes the output list at a time.
        /// Post-processing, the type-specific handlers, the save and the event run after the
        /// semaphore is released, so they can overlap with another add. Failures inside the
        /// critical section are logged, not rethrown. After such a failure the method still runs
        /// post-processing and returns success. Only cancellation, a skipped type, unmet
        /// dependencies, a failed or throwing copy, or a failure after the critical section give
        /// a false response.
        /// </summary>
        private async Task<AddOutputResponse> AddOutputAsync(IProjectOutput output,
            CancellationToken token,
            bool overwrite = true, 
            bool save = true, 
            bool useSourceFileLocation = false,
            bool backupBeforeOverwrite = true)
        {
            // A null output returns here, before the semaphore is taken, so there is nothing to
            // release.
            if (output == null)
            {
                Drone2MapLogger.Warn("Attempted to add null output to project");
                return new AddOutputResponse(false);
            }
            // Stays null on every failing path; only post-processing assigns it, and it is
            // returned only in the success response.
            List<IProjectOutput> derivedProductsCreated = null;
            try
            {
                Drone2MapLogger.Debug($"Product type {output.Type} waiting on add output semaphore");
                // This wait sits outside the inner try, so a wait that is cancelled or fails never
                // reaches the finally that would release a semaphore this call never acquired; the
                // outer catches handle it.
                await _addOutputSemaphoreSlim.WaitAsync(token);
                Drone2MapLogger.Debug($"Product type {output.Type} in critical section");
                try
                {
                    // A clipped output always passes this filter. Any other output passes if its
                    // Type is enabled, if its DataType is in _alwaysAddDerivedTypes, or if the
                    // engine's always-allow list has its Type. Returning here still runs the
                    // finally, so the semaphore is released.
                    if (!(output is IClippedOutput) &&
                        EnabledOutputProductTypes.FirstOrDefault(x => x.Type == output.Type) == null &&
                        !_alwaysAddDerivedTypes.Contains(output.DataType) &&
                        !Drone2MapModule.Instance.WorkspaceEngineInterface.AlwaysAllowEnabledTypes.Contains(output.Type))
                    {
                        Drone2MapLogger.Debug($"Skipping detected output Type: {output.Type}. Output type not set as an output product in Drone2Map project File.");
                        return new AddOutputResponse(false);
                    }

                    if (output is IDependencyOutput dependencyOutput)
                    {
                        // An output that declares dependencies is refused when the project lacks
                        // them; the error goes both to the project log and to the application
                        // logger.
                        if (!OutputProductUtils.Instance.OutputHasDependenciesSatisfied(this, dependencyOutput))
                        {
                            var msg = $"Cannot create output of type: {output.Type}. Creation dependencies are missing in project.";
                            Log(msg, ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Error);
                            Drone2MapLogger.Warn(msg);
                            Debugger.Break();
                            return new AddOutputResponse(false);
                        }
                    }

                    if (output is IExclusiveProductExistence exclusiveOutput)
                    {
                        // Every existing output whose type is in DisallowOtherTypes is removed.
                        // ToList snapshots the matches so removal does not change the sequence
                        // being enumerated. This path always deletes intermediary files and never
                        // saves; a backup is made only when the output is not in place and
                        // backupBeforeOverwrite is set.
                        foreach (var removalType in exclusiveOutput.DisallowOtherTypes)
                        {
                            foreach (var existingOutput in _projectOutputs.Where(x => x.Type == removalType).ToList())
                            if (existingOutput != null)
                            {
                                Drone2MapLogger.Debug($"{output.Type} is an exclusive output and cannot exist with" +
                                    $"{existingOutput.Type}... Removing {existingOutput.Type}");
                                await RemoveOutputAsync(existingOutput, deleteIntermediaryFiles: true,
                                    save: false, backup: (!useSourceFileLocation && backupBeforeOverwrite));
                            }
                        }
                    }

                    IProjectOutput existingOutputType = null;
                    // With duplicates allowed, only an output of the same Type and the same
                    // SourceProductPath counts as existing. For example, two outputs of one type
                    // built from different sources both stay. Without duplicates, any output of
                    // the same Type is replaced.
                    if (output.AreDuplicatesAllowed)
                    {
                        existingOutputType = _projectOutputs.FirstOrDefault(x =>
                            x.Type == output.Type && x.SourceProductPath == output.SourceProductPath);
                    }
                    else
                    {
                        existingOutputType = _projectOutputs.FirstOrDefault(x => x.Type == output.Type);
                    }
                    if(existingOutputType != null)
                    {
                        if(!output.AreDuplicatesAllowed || (output.AreDuplicatesAllowed && output.SourceProductPath == existingOutputType.SourceProductPath))
                        {
                            Drone2MapLogger.Debug($"Found existing out product {Name} type {output.Type}. Removing");
                            // Intermediary files are deleted only when the output is not used in
                            // place, so files under the source location are kept.
                            await RemoveOutputAsync(existingOutputType, save, deleteIntermediaryFiles: !useSourceFileLocation,
                                backup: !useSourceFileLocation && backupBeforeOverwrite);
                        }
                    }
                    Drone2MapLogger.Info($"Adding product output to project {Name} type {output.Type}");
                    try
                    {
                        // Example: with overwrite true, useSourceFileLocation false, and an
                        // override of IsDeleteProjectOutputOnCopy that returns true, the flags
                        // become Overwrite plus DeleteSource. In-place adds never get
                        // DeleteSource.
                        var flags = CreateProjectOutputFlags.None;

                        if (useSourceFileLocation)
                            flags |= CreateProjectOutputFlags.CreateInPlace;
                        if(overwrite)
                            flags |= CreateProjectOutputFlags.Overwrite;
                        if(!useSourceFileLocation && IsDeleteProjectOutputOnCopy(output))
                            flags |= CreateProjectOutputFlags.DeleteSource;

                        // The output joins the list only after a successful copy. The add takes
                        // _projectOutputLock as well as the semaphore, because code outside this
                        // method can reach the list without the semaphore.
                        if (await output.CopyToAsync(this, flags))
                        {
                            lock (_projectOutputLock)
                            {
                                _projectOutputs.Add(output);
                            }
                        }
                        else
                        {
                            var msg = $"Product generation failed. Could not add output of type {output.Type}/" +
                                $"{output.DataType} (source: {output.SourceProductPath})";
                            Log(msg, ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Error);
                            Drone2MapLogger.Warn(msg + $" to project {Name}.");
                            return new AddOutputResponse(false);
                        }
                        Drone2MapLogger.Info($"Added product output to project {Name} type {output.Type}");
                    }
                    catch (TaskCanceledException)
                    {
                        Drone2MapLogger.Warn("Add output was cancelled...");
                        return new AddOutputResponse(false);
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error($"Could not add output to project {Name} type {output.Type}");
                        Drone2MapLogger.Error(ex);
                        return new AddOutputResponse(false);
                    }
                }
                catch (TaskCanceledException)
                {
                    Drone2MapLogger.Warn("Add output was cancelled...");
                    return new AddOutputResponse(false);
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex);
                }
                finally
                {
                    // Releasing in the finally frees the semaphore on every return, exception and
                    // fall-through from the critical section. Otherwise later adds would wait
                    // forever.
                    _addOutputSemaphoreSlim.Release();
                    Drone2MapLogger.Debug($"Product type {output.Type} released semaphore", "", "");
                }

                // After the wait, the token is not passed to any call, so cancellation is checked
                // here and again after post-processing.
                if (token.IsCancellationRequested)
                {
                    return new AddOutputResponse(false);
                }

                // Runs with the semaphore released, so it may overlap another add. The outputs it
                // returns are handed back in the success response.
                derivedProductsCreated = await PostProcessOutputAsync(output, false);

                if (token.IsCancellationRequested)
                {
                    return new AddOutputResponse(false);
                }

                // Raster and ClippedRaster are tested on their own. The if/else chain begins at
                // ClippedVirtualRaster, so at most one handler in the chain runs, and the
                // elevation handler runs only when nothing earlier in the chain matched. A Raster
                // output flagged ElevationSource thus reaches both the raster handler and, unless
                // IsVectorData matches it, the elevation handler.
                if (output.DataType == ProjectProductDataTypeEnum.Raster)
                {
                    await RasterOutputProductAddedAsync(output as RasterOutput);
                }
                if (output.DataType == ProjectProductDataTypeEnum.ClippedRaster)
                {
                    await RasterOutputProductAddedAsync(output);
                }
                if (output.DataType == ProjectProductDataTypeEnum.ClippedVirtualRaster)
                {
                    await RasterOutputProductAddedAsync(output);
                }
                else if (output.DataType == ProjectProductDataTypeEnum.ClippedVector)
                {
                    await ClippedVectorOutputProductAddedAsync(output as IClippedVectorOutput);
                }
                else if (output.DataType == ProjectProductDataTypeEnum.Mesh)
                {
                    await MeshOutputProductAddedAsync(output as MeshOutput);
                }
                else if (output.DataType == ProjectProductDataTypeEnum.ClippedMesh)
                {
                    await MeshOutputProductAddedAsync(output as IClippedMeshOutput);
                }
                else if (output.DataType == ProjectProductDataTypeEnum.ClippedPointCloud)
                {
                    await PointCloudOutputProductAddedAsync(output);
                }
                else if (output.DataType == ProjectProductDataTypeEnum.PointCloud)
                {
                    await PointCloudOutputProductAddedAsync(output);
                }
                else if (OutputProductUtils.Instance.IsVectorData(output))
                {
                    await VectorOutputProductAddedAsync(output as VectorOutput);
                }
                else if(output.DataType == ProjectProductDataTypeEnum.MosaicDataset)
                {
                    await MosaicDatasetOutputProductAddedAsync(output as MosaicDatasetOutput);
                }
                else if (output.HasFlag(ProjectOutputFlags.ElevationSource))
                {
                    await ElevationSourceOutputProductAddedAsync(output, false);
                }
                // Tested outside the chain, so a GaussianSplats output gets this handler whatever
                // the chain did.
                if (output.DataType == ProjectProductDataTypeEnum.GaussianSplats)
                {
                    await GaussianSplatOutputProductAddedAsync(output);
                }

                // Recomputed after every add, because the list may have lost exclusive or replaced
                // outputs as well as gained this one.
                await UpdateProductOutputTypeFlagsAsync();

                // Saving here happens outside the semaphore. Removals inside the critical section
                // either pass save along or skip saving.
                if (save)
                {
                    SaveProjectFile();
                }
            }
            catch (TaskCanceledException)
            {
                Drone2MapLogger.Warn("Add output was cancelled...");
                return new AddOutputResponse(false);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex);
                return new AddOutputResponse(false);
            }

            // Reached only when nothing after the critical section threw or was cancelled, so
            // failed adds publish no event.
            D2MOutputProductAddedEvent.Publish(new D2MOutputProductAddedEventArgs(this, output));

            return new AddOutputResponse(true, derivedProductsCreated);
        }

        /// <summary>
        /// Add a product output to this project
        /// </summary>
        /// <param name="output">Type to be added</param>
        /// <param name="overwrite">Whether to overwrite the product if it already exists</param>
        /// <param name="save">Whether to save the D2M.prj file after product is added</param>
        /// <param name="useSourceFileLocation">Whether to use the location of the source file instead of the project Products directory</param>
        public async Task<AddOutputResponse> AddOutputAsync(IProjectOutput output,
            bool overwrite = true,
            bool save = true,
            bool useSourceFileLocation = false,
            bool backupBeforeOverwrite = true)
        {
            if (output != null)
            {
                // Managed internal outputs skip the Creating and Created/Failed entries, so the
                // user's project log shows only outputs it should list.
                var isInternalManagedOutput = output.HasFlag(ProjectOutputFlags.ManagedInternalOutput);
                if (!isInternalManagedOutput)
                    Log(Properties.Strings.Creating + " " + output.Label, ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Info);
                // Passes no cancellation token, so this overload returns false for cancellation
                // only when a cancellation exception arises inside the work itself.
                var res = await AddOutputAsync(output, CancellationToken.None, overwrite, save,
                    useSourceFileLocation, backupBeforeOverwrite);
                if (!isInternalManagedOutput)
                {
                    var msg = (res?.IsSuccess == true ? Properties.Strings.Created + " " + output.Label : output.Label + " " + Properties.Strings.Failed);
                    Log(msg, ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Info);
                }
                return res;
            }
            return new AddOutputResponse(false);
        }

        protected string ToExtension(ProductOutputFormatsEnum outputFormat)
        {
            // Maps each format to its file extension with the leading dot. Pdf is the exception:
            // it returns "PDF" with no dot. Any format not listed returns null.
            switch (outputFormat)
            {
                case ProductOutputFormatsEnum.Mrf:
                    return ".mrf";
                case ProductOutputFormatsEnum.Crf:
                    return ".crf";
                case ProductOutputFormatsEnum.Tiff:
                    return ".tif";
                case ProductOutputFormatsEnum.Slpk:
                    return ".slpk";
                case ProductOutputFormatsEnum.Shp:
                    return ".shp";
                case ProductOutputFormatsEnum.Las:
                    return ".las";
                case ProductOutputFormatsEnum.Zlas:
                    return ".zlas";
                case ProductOutputFormatsEnum.Ply:
                    return ".ply";
                case ProductOutputFormatsEnum.Pdf:
                    return "PDF";
                case ProductOutputFormatsEnum.Dxf:
                    return ".dxf";
                case ProductOutputFormatsEnum.Kml:
                    return ".kml";
                case ProductOutputFormatsEnum.Osgb:
                    return ".osgb";
                case ProductOutputFormatsEnum.Fbx:
                    return ".fbx";
                case ProductOutputFormatsEnum.Xyz:
                    return ".xyz";
                default:
                    return null;
            }
        }

        protected Task UpdateProductOutputTypeFlagsAsync()
        {
            // True only when some output is ClippedRaster or ClippedVector; other clipped data
            // types do not set it. The work is synchronous, so a completed task is returned.
            if (_projectOutputs != null)
            {
                HasOutputClippedProduct = _projectOutputs.FirstOrDefault(x =>
                    x.DataType == ProjectProductDataTypeEnum.ClippedRaster ||
                    x.DataType == ProjectProductDataTypeEnum.ClippedVector) != null;
            }
            else
            {
                HasOutputClippedProduct = false;
            }
            return Task.CompletedTask;
        }

        protected virtual bool IsDeleteProjectOutputOnCopy(IProjectOutput output)
        {
            // The base never moves the source. A subclass override returning true adds
            // DeleteSource to copies that are not made in place.
            return false;
        }

        /// <summary>
        /// Get the coordinate system of source images in the project
        /// </summary>
        [JsonConverter(typeof(SpatialReferenceJsonConverter))]
        [JsonProperty(PropertyName = "iSr")]
        public SpatialReference SourceImageSpatialReference
        {
            get
            {
                return _sourceImageSpatialReference;
            }
            protected set
            {
                // Assignments equal to the current reference change nothing and raise no
                // notification.
                if (!SpatialReference.AreEqual(_sourceImageSpatialReference, value, false, false))
                {
                    SetProperty(ref _sourceImageSpatialReference, value, nameof(SourceImageSpatialReference));

                    // A new non-null reference is pushed to every project image that differs from
                    // it. Setting null clears the project value but leaves the images' references
                    // as they are.
                    if (value != null)
                    {
                        // Update all source images to the same coordinate system
                        foreach(var image in ProjectImages)
                        {
                            if(!SpatialReference.AreEqual(image.SpatialReference, _sourceImageSpatialReference, false, false))
                            {
                                image.SpatialReference = _sourceImageSpatialReference;
                            }
                        }
                    }
                }
            }
        }

        [JsonConverter(typeof(SpatialReferenceJsonConverter))]
        [JsonProperty(PropertyName = "pSr")]
        public SpatialReference ProjectSpatialReference
        {
            get
            {
                return _projectSpatialReference;
            }
            protected set
            {
                // While the current value is null, every assignment goes through, even null again.
                // Each such assignment raises the property change and publishes the coordinate
                // system event.
                if(_projectSpatialReference == null || !SpatialReference.AreEqual(_projectSpatialReference, value, false, false))
                {
                    SetProperty(ref _projectSpatialReference, value, nameof(ProjectSpatialReference));
                    // The event is published through RunOnUIThread.
                    Drone2MapModule.RunOnUIThread(() => DroneProjectCoordinateSystemChangedEvent.Publish(this));
                }
            }
        }

        public virtual Task<bool> WillProjectCoordinateSystemChangeClearProjectData()
        {
            // Looks at the currently opened project in the service, not necessarily this instance.
            // The result is true when that project has a DynamicMosaicDataset output.
            return Task.FromResult(
                Drone2MapModule.Instance.D2MService.CurrentD2MProject?.ProjectOutputs.FirstOrDefault(
                    x => x.Type == ProjectProductTypeEnum.DynamicMosaicDataset) != null);
        }

        /// <summary>
        /// The work runs on the queued worker thread that the internal method requires. The dialog
        /// cannot be cancelled and is hidden only after the work completes. If the work throws,
        /// Hide still runs.
        /// </summary>
        public async Task<bool> SetProjectCoordinateSystemAsync(SpatialReference sr = null, bool showLoadingDialog = true)
        {
            bool res = false;
            ProgressDialog progressDialog = null;
            if (showLoadingDialog)
            {
                progressDialog = new ProgressDialog(Properties.Messages.UpdatingProjectCoordinateSystem);
                progressDialog.Show();
            }
            try
            {
                // res is written from inside the queued lambda. If the internal method throws, the
                // exception comes out of this await after the dialog is hidden, and res is never
                // returned.
                await QueuedTask.Run(async () =>
                {
                    res = await SetProjectCoordinateSystemAsyncInternal(sr);
                });
            }
            finally
            {
                progressDialog?.Hide();
            }
            return res;
        }

        protected virtual async Task<bool> SetProjectCoordinateSystemAsyncInternal(SpatialReference sr = null)
        {
            // Fails fast when called off the worker thread, which is why the public wrapper uses
            // QueuedTask.Run.
            Drone2MapModule.EnsureWorkerThread();
            Drone2MapLogger.Debug("Drone project SetProjectCoordinateSystem", "", "");
            // A null reference, or any spatial control point in the collection, makes the method
            // return false without changing anything.
            var hasSpatialControlPoint = ControlPointCollection.Points.FirstOrDefault(x => x is SpatialControlPoint) != null;
            if (sr == null || hasSpatialControlPoint)
                return false;
            bool srChanged = false;
            // This is computed against the new reference. Control points are reprojected
            // whenever they differ from the reference the project ends up with.
            bool cpSrDifferentThanProject = !SpatialReference.AreEqual(ControlPointCollection.SpatialReference, sr, false, false);
            // A project with no reference yet counts as changed as soon as it gets one.
            if (ProjectSpatialReference == null)
            {
                ProjectSpatialReference = sr;
                srChanged = true;
            }
            else
            {
                if (!SpatialReference.AreEqual(ProjectSpatialReference, sr, false, false))
                {
                    ProjectSpatialReference = sr;
                    srChanged = true;
                }
            }
            // Update the control points
            if (cpSrDifferentThanProject)
            {
                // At this point ProjectSpatialReference equals sr whether or not it changed, so
                // the control points move to the requested reference.
                await ControlPointCollection.SetCoordinateSystemAsync(ProjectSpatialReference);
            }
            // The project is saved before the ground control point rebuild, so the new reference
            // persists even if the rebuild below throws.
            if (srChanged)
                Save();
            if (srChanged)
            {
                try
                {
                    if (ProjectSpatialReference != null)
                    {
                        // An existing ground control point feature class whose stored reference
                        // differs from the project's is deleted, because its geometry no longer
                        // matches.
                        var gcpProduct = ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Gcp);
                        if (!string.IsNullOrWhiteSpace(gcpProduct?.OutputPath))
                        {
                            using (var fc = DatasetUtils.Instance.GetFeatureClass(gcpProduct.OutputPath, true))
                            {
                                if (fc != null)
                                {
                                    var fcDef = fc.GetDefinition();
                                    if (fcDef != null)
                                    {
                                        if (!SpatialReference.AreEqual(fcDef.GetSpatialReference(), ProjectSpatialReference, false, false))
                                        {
                                            // The project spatial reference has been changed. For outputs with FGDB feature classes, we need to clear them
                                            await DatasetUtils.Instance.DeleteDatasetAsync(this, gcpProduct.OutputPath);
                                        }
                                    }
                                }
                            }
                        }

                        // While the project is being created, no ground control point output is
                        // added here. The output is looked up again because the deletion above may
                        // have removed its data.
                        if (!IsCreating)
                        {
                            gcpProduct = ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Gcp);
                            bool addGcpOutput = string.IsNullOrWhiteSpace(gcpProduct?.OutputPath);
                            if (!addGcpOutput)
                            {
                                // An output whose path is set still counts as missing when no file
                                // geodatabase feature class exists at that path, for example right
                                // after the deletion above.
                                addGcpOutput = !await DatasetUtils.Instance.FgdbFeatureClassExistsAsync<FeatureClassDefinition>(gcpProduct.OutputPath);
                            }
                            if (addGcpOutput)
                            {
                                var featureClassOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.Gcp);
                                // Adds through the public overload: overwrite, save, not in place,
                                // back up before overwrite.
                                await AddOutputAsync(featureClassOutput, true, true, false, true);
                                Drone2MapLogger.Debug("Completed:  CreateControlFeatureClass");
                            }
                        }

                        // A hook for subclasses, called after the ground control point data
                        // matches the new reference.
                        await OnProjectCoordinateSystemUpdatedAsync();

                        // The Pro project is saved only for the project currently open in the
                        // service, and never during creation.
                        if (!IsCreating && Drone2MapModule.Instance.D2MService.IsCurrentOpenedProject(this))
                        {
                            await Drone2MapModule.Instance.SaveProProjectAsync();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debugger.Break();
                    Drone2MapLogger.Error(ex, "", "");
                }
            }

            Drone2MapLogger.Debug("Completed:  SetProjectCoordinateSystem", "", "");
            return srChanged;
        }

        protected virtual Task OnProjectCoordinateSystemUpdatedAsync()
        {
            return Task.CompletedTask;
        }

        public virtual async Task<bool> ResetInitialProcessingStepAsync()
        {
            bool needsSaved = false;
            // needsSaved is true only when RunInitial was false and is now set, so the return
            // value reports that change alone.
            if (!RunInitial)
            {
                RunInitial = true;
                needsSaved = true;
            }
            // The adjustment report contents output is removed with its intermediary files kept
            // and no backup.
            var output = ProjectOutputs.FirstOrDefault(x => x.Type ==
                                       ProjectProductTypeEnum.AdjustmentReportContents);
            await RemoveOutputAsync(output, save: true, deleteIntermediaryFiles: false, backup: false);

            // The project file is saved again only when RunInitial changed; the removal above
            // already passed save: true.
            if (needsSaved)
            {
                SaveProjectFile();
            }
            return needsSaved;
        }
    }
}
