/*
 * Keeps the project's list of output products and their per-product settings, which are held in
 * OutputSettings and written to the settings file as indented JSON. Removing an output backs it up
 * when asked, then removes or backs up the outputs that depend on it and removes the outputs
 * grouped under it. It then takes the output out of the list under the output lock, lets it clean
 * up, runs the elevation and raster hooks and deletes files when required. Finally it publishes a
 * removal event and saves the project. Lookups search the same list by type, data type or path,
 * and pruning repeatedly drops derived outputs whose sources are gone.
 */
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Workspace;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    internal abstract partial class DroneProject
        : PropertyChangedBase, IDroneProject, IDroneProjectCore
    {
        #region Output Product Methods 
        //Any other Output Product routines can be added to DroneProject.Output.cs
        protected virtual async Task<bool> OutputProductRemovedAsync(IProjectOutput output)
        {
            // so wedges, louvers etc are reset
            await UpdateProductOutputTypeFlagsAsync();

            // The flags are updated before the event is published, so subscribers see the new
            // flags; a null output still gets the flag update but no event.
            if (output != null)
            {
                // publish product removed events.
                D2MOutputProductRemovedEvent.Publish(new D2MOutputProductRemovedEventArgs(this, output.Type, output.DataType));
            }

            // The base implementation returns true in every case; overrides can report something
            // else to RemoveOutputAsync.
            return await Task.FromResult(true);
        }

        public virtual string GetProductExtension(IProjectOutput projectOutput)
        {
            // A null output gets null back, not a default extension.
            if (projectOutput == null)
            {
                return null;
            }

            // With no stored format the output's own default extension is used.
            var outputFormat = GetOutputProductFormat(projectOutput);
            if (!outputFormat.HasValue)
            {
                return projectOutput.DefaultExtension;
            }

            // Any exception from ToExtension, and any blank result, falls through to the default
            // extension below.
            try
            {
                var extension = ToExtension(outputFormat.Value);
                if (!string.IsNullOrWhiteSpace(extension))
                {
                    return extension;
                }
            }
            catch
            {

            }

            return projectOutput.DefaultExtension;
        }
        #endregion

        #region Output Product Methods Base

        [JsonIgnore]
        public IReadOnlyList<IProjectOutput> ProjectOutputs
        {
            get
            {
                lock (_projectOutputLock)
                {
                    // The lock covers only the lazy creation of the empty list; the field's own
                    // list instance is returned, so later enumeration by callers happens outside
                    // the lock.
                    return _projectOutputs ??= [];
                }
            }
        }

        /// <summary>
        /// The custom output product settings - only contains custom settings ... must update and sync to OutputSettings.Dictionary
        /// </summary>
        protected OutputSettings OutputSettings
        {
            // The Get and Set methods below call into this without a null check, so it must be
            // assigned before they run; only SaveOutputProductSettings handles null.
            get; set;
        }

        public void SaveOutputProductSettings()
        {
            try
            {
                // A null value marks a new project: the settings are reset and nothing is written
                // to the settings file here.
                if (OutputSettings == null)
                {
                    // for new projects
                    ResetOutputSettings();
                    return;
                }

                // preserve unknown - initialize from the known (to be complete)
                var settings = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, IReadOnlyDictionary<string, object>>>(Newtonsoft.Json.JsonConvert.SerializeObject(OutputSettings.Dictionary));

                // add unknown - these are ones without known types (eg.. may not have been intialized for some reason)
                if (OutputSettings.UnknownSettings is IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> unknownSettings)
                {
                    // The known settings were round-tripped through JSON to get a mutable copy
                    // keyed by string; TryAdd adds an unknown entry only when its key is not
                    // already present, so a known value wins over an unknown one with the same
                    // key.
                    foreach (var extra in unknownSettings)
                    {
                        settings.TryAdd(extra.Key, extra.Value);
                    }
                }

                // Uses the workspace's shared serializer settings so the file matches other
                // workspace JSON.
                var opSettings = Newtonsoft.Json.JsonConvert.SerializeObject(settings, Formatting.Indented, WorkspaceInterface.DefaultJsonSerializerSettings);

                // Any serialization or write failure is passed on to the caller, so the setting is
                // not reported as saved.
                File.WriteAllText(OutputSettingsFilePath, opSettings);
            }
            catch
            {
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Output Product settings that are overridden by the user when creating a new map
        /// </summary>
        [JsonIgnore]
        public IReadOnlyDictionary<ProjectProductTypeEnum, IReadOnlyDictionary<string, object>> ReadonlyOutputProductSettings => OutputSettings?.Dictionary;

        /// <summary>
        /// Serialized under the short name "rFmt".
        /// </summary>
        [JsonProperty(PropertyName = "rFmt")]
        public ProductOutputFormatsEnum OutputRasterFormat { get; }

        public void SetOutputProductSetting(ProjectProductTypeEnum productType, string setting, object value, bool saveOutputSettings = true)
        {
            // The == here compares object references, so only the same instance or two nulls skip
            // the update; boxed values such as 5 and 5 are different objects and still go through
            // the update, save and event.
            var currSetting = GetOutputProductSetting<object>(productType, setting);
            if (currSetting == value)
            {
                return;
            }

            OutputSettings.UpdateSetting(productType, setting, value);
            // Callers changing several settings can pass false and call SaveOutputProductSettings
            // once afterwards.
            if (saveOutputSettings)
            {
                SaveOutputProductSettings();
            }

            // No update event is raised while the project is being created.
            if (!IsCreating)
            {
                OutputProductSettingUpdatedEvent.Publish(this, productType, setting, value);
            }
        }

        public T GetOutputProductDataTypeDefaultSetting<T>(ProjectProductDataTypeEnum productType, string setting)
        {
            // Looks the setting up by data type rather than by product type.
            return OutputSettings.GetSetting<T>(productType, setting);
        }

        public T GetOutputProductSetting<T>(ProjectProductTypeEnum productType, string setting)
        {
            return OutputSettings.GetSetting<T>(productType, setting);
        }
        public ProductOutputFormatsEnum? GetOutputProductFormat(IProjectOutput productInfo)
        {
            // A null output gives null, which GetProductExtension treats as "use the default
            // extension".
            if (productInfo != null)
            {
                return OutputSettings.GetOutputProductFormat(productInfo);
            }

            return null;
        }

        public void SetOutputProductFormat(OutputProductInfo productInfo, ProductOutputFormatsEnum outputFormat)
        {
            // This does not call SaveOutputProductSettings, so the new format is written only when
            // something saves the settings later.
            OutputSettings.SetOutputProductFormat(productInfo, outputFormat);
        }

        public virtual async Task RemoveDependentOutputsForOutputAsync(
            IProjectOutput output,
            bool save                   = true,
            bool deleteFromDisk         = false,
            bool backupBeforeRemove     = false,
            string backupFolderName     = null)
        {
            // Dependents are removed only for an output already in the list; the project is still
            // saved below when save is true, even if nothing was removed.
            if (output != null
                && _projectOutputs.Contains(output))
            {
                Drone2MapLogger.Info($"Removing output {output.OutputName} of type: {output.Type}");

                // Collects every derived output whose source dependencies include this output's
                // type.
                var outputWhereThisIsSource = _projectOutputs
                    .Where(x => {
                        if (x is IDerivedOutput derivedOutput) {
                            if (derivedOutput.SourceDependencySet?.Dependencies is { } dependencies) {
                                return dependencies.Contains(output.Type);
                            }
                        }

                        return false;
                    })
                    .ToList();
                foreach (var dependentOptions in outputWhereThisIsSource)
                {
                    // Outputs of the same type as the source are skipped, so the source itself is
                    // never removed here; unlike RemoveOutputAsync, RemoveOnSourceRemoved is not
                    // checked.
                    if (dependentOptions.Type != output.Type)
                    {
                        Drone2MapLogger.Info($"Found dependent output {dependentOptions.OutputName} of type: {dependentOptions.Type} for output {output.OutputName}");
                        // Each recursive call passes save: false so the project file is written
                        // once, at the end.
                        await RemoveOutputAsync(dependentOptions, save: false, deleteFromDisk, backupBeforeRemove, backupFolderName);
                    }
                }
            }

            if (save)
            {
                SaveProjectFile();
            }
        }

        public virtual async Task<bool> RemoveOutputAsync(
            IProjectOutput output,
            bool save = true,
            bool deleteFromDisk = false,
            bool backupBeforeRemove = false,
            string backupFolderName = null)
        {
            if (output != null
                && _projectOutputs.Contains(output))
            {
                Drone2MapLogger.Info($"Removing output {output.OutputName} of type: {output.Type}");
                // The Cast cannot fail, because the filter lets through only outputs that are
                // IDerivedOutput.
                var outputWhereThisIsSource = this._projectOutputs.Where(
                    x =>
                        (x as IDerivedOutput)?.SourceDependencySet?.Dependencies?.Contains(output.Type) ?? false
                    ).Cast<IDerivedOutput>().ToList();

                // The output itself is backed up before any of its dependents are touched.
                if (backupBeforeRemove)
                {
                    await ProductBackupService.Instance.BackupOutputAsync(this, output, false, backupFolderName);
                }

                foreach (var dependentOutput in outputWhereThisIsSource)
                {
                    var projectOutput = dependentOutput as IProjectOutput;
                    if (projectOutput is not null && projectOutput.Type != output.Type)
                    {
                        Drone2MapLogger.Info($"Found dependent output {projectOutput.OutputName} of type: {projectOutput.Type} for output {output.OutputName}");
                        // Dependents marked RemoveOnSourceRemoved are removed recursively with
                        // their own dependents; the others stay in the project but are backed up
                        // when a backup is requested.
                        if (dependentOutput.RemoveOnSourceRemoved)
                        {
                            await RemoveOutputAsync(projectOutput, save: false, deleteFromDisk, backupBeforeRemove, backupFolderName);
                        }
                        else if (backupBeforeRemove)
                        {
                            await ProductBackupService.Instance.BackupOutputAsync(this, projectOutput, false, backupFolderName);
                        }
                    }
                }

                // Outputs whose group type equals this output's type are removed along with it.
                var grouped = this._projectOutputs.Where(x =>
                    x is IProductGroup group && group.GroupType == output.Type
                ).ToList();

                foreach (var groupOption in grouped)
                {
                    if (groupOption != null && groupOption.Type != output.Type)
                    {
                        Drone2MapLogger.Info($"Found grouped output {groupOption.OutputName} of type: {groupOption.Type} for output {output.OutputName}");
                        await RemoveOutputAsync(groupOption, save: false, deleteFromDisk, backupBeforeRemove, backupFolderName);
                    }
                }

                // Only the list mutation takes the lock; the searches above read the list without
                // it.
                lock (_projectOutputLock)
                {
                    _projectOutputs.Remove(output);
                }
                // OnRemovedAsync runs after the output has left the list.
                await output.OnRemovedAsync(this);

                if (output.HasFlag(ProjectOutputFlags.ElevationSource))
                {
                    await ElevationSourceOutputProductRemovedAsync(output);
                }

                if (output.DataType == ProjectProductDataTypeEnum.Raster)
                {
                    // The as cast passes null when a raster output is not a RasterOutput instance.
                    await RasterOutputProductRemovedAsync(output as RasterOutput);
                }

                // The non-short-circuit | gives the same result as || here: either the output's
                // flag or the caller's deleteFromDisk triggers deletion, after which empty folders
                // under the product folder are cleared.
                if (output.HasFlag(ProjectOutputFlags.AutoDeleteFromDiskOnRemove) | deleteFromDisk)
                {
                    await output.DeleteFromDiskAsync(this);

                    var productFolder = GetProjectFolderPath(ProjectFolderType.Product);
                    FileUtils.Instance.DeleteEmptyDirectories(productFolder);
                }

                // The removal hook updates the type flags and publishes the removed event before
                // the project is saved.
                var result = await OutputProductRemovedAsync(output);
                if (save)
                {
                    SaveProjectFile();
                }
                return result;
            }
            // False means the output was null or not in the list, and nothing was saved.
            return false;
        }

        public IProjectOutput GetOutputProduct(ProjectProductTypeEnum type)
        {
            // Returns the first non-null output of that type, or null when the list has not been
            // created.
            return this._projectOutputs?.FirstOrDefault(x => x != null && x.Type == type);
        }

        public IList<IProjectOutput> FindOutputsByDataType(ProjectProductDataTypeEnum dataType)
        {
            var outputs = this._projectOutputs?.Where(x => x.DataType == dataType).ToList();
            // Sorting uses the enum member name with ordinal comparison, so the order follows the
            // name text rather than the enum's numeric value.
            outputs?.Sort((o1, o2) => string.Compare(o1.Type.ToString(), o2.Type.ToString(), StringComparison.Ordinal));
            return outputs;
        }

        public IProjectOutput FindOutput(OutputSearchParameters searchParameters)
        {
            if (searchParameters == null || _projectOutputs == null) {
                return null;
            }

            // A path takes precedence over a type, and paths match case-insensitively, so "a.TIF"
            // finds an output stored as "A.tif".
            if (!string.IsNullOrWhiteSpace(searchParameters.OutputPath)) {
                return this._projectOutputs.FirstOrDefault(x => x != null && x.OutputPath.Equals(searchParameters.OutputPath, StringComparison.OrdinalIgnoreCase));
            }
            else if (searchParameters.Type.HasValue) {
                // HasValue was checked, so GetValueOrDefault yields the set type.
                return this._projectOutputs.FirstOrDefault(x => x.Type == searchParameters.Type.GetValueOrDefault());
            }

            // With neither a path nor a type set there is nothing to match.
            return null;
        }

        public void PruneOrphanedOutputs()
        {
            // remove derived outputs if a source hierarchy or items are removed
            IList<IProjectOutput> removeOutputs = new List<IProjectOutput>();
            foreach (var output in ProjectOutputs)
            {
                var derivedOutput = output as IDerivedOutput;
                // Only derived outputs marked RemoveOnSourceRemoved are candidates for pruning.
                if (derivedOutput?.RemoveOnSourceRemoved == true)
                {
                    var sources = derivedOutput.SourceDependencySet?.Dependencies;
                    if (sources != null)
                    {
                        foreach (var depend in sources)
                        {
                            var dependency = ProjectOutputs.FirstOrDefault(x => x.Type == depend);
                            if (dependency == null)
                            {
                                // An output is added once for each missing source, so one with two
                                // missing sources is listed twice; the second Remove finds nothing
                                // and has no effect.
                                removeOutputs.Add(output);
                            }
                        }
                    }
                }
            }
            if (removeOutputs.Any())
            {
                lock (_projectOutputLock)
                {
                    foreach (var output in removeOutputs)
                    {
                        _projectOutputs.Remove(output);
                    }
                }
                // Removing one output can orphan others that depended on it, so the scan repeats
                // until a pass finds nothing. For C depending on B, B on A, and A missing, pass
                // one removes B, pass two removes C and pass three stops. Pruned outputs get no
                // OnRemovedAsync call and the project is not saved here.
                PruneOrphanedOutputs();
            }
        }
        #endregion
    }
}
