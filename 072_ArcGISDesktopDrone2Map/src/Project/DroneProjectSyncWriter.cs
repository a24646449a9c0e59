using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Workspace;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// Builds up the pending repaths and map cleanups as raw JObjects and writes them to the
    /// project's sync file. DroneProjectSync reads that file back when the project opens.
    /// </summary>
    internal class DroneProjectSyncWriter
    {
        private IDroneProject? _project;

        /// <summary>
        /// These names must stay equal to the JsonProperty names in DroneProjectSync, or pending
        /// entries will not be read.
        /// </summary>
        public const string PendingImageRepathsJsonName = "pImageRepath";
        public const string PendingMapCleanupJsonName = "pMapCleanup";

        [JsonProperty(PendingImageRepathsJsonName)]
        protected List<JObject> _pendingImageRepaths { get; set; } = new();

        [JsonProperty(PendingMapCleanupJsonName)]
        protected List<JObject> _pendingMapCleanup { get; set; } = new();

        /// <summary>
        /// Tries to load the sync data from the specified project.
        /// </summary>
        /// <param name="project">The project.</param>
        public static DroneProjectSyncWriter Load(IDroneProject project)
        {
            if (project != null)
            {
                string syncFile = project.ProjectSyncFilePath;
                // If it's there, read it and apply on project load if possible so we don't have to save the project just for a repath
                if (File.Exists(syncFile))
                {
                    try
                    {
                        // Existing entries are loaded so that new additions are appended to them
                        // rather than overwriting them.
                        DroneProjectSyncWriter writer = JsonConvert.DeserializeObject<DroneProjectSyncWriter>(File.ReadAllText(syncFile));
                        // _project is not part of the JSON, so it has to be restored after
                        // deserialization.
                        writer._project = project;
                        return writer;
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error($"Error loading sync file", nameof(DroneProjectSyncWriter), nameof(Load), ApplicationLoggerType.Main);
                        Drone2MapLogger.Error(ex, nameof(DroneProjectSyncWriter), nameof(Load), ApplicationLoggerType.Main);
                    }
                }
            }
            // A missing or unreadable file gives an empty writer. A later Save then replaces the
            // unreadable file.
            return new DroneProjectSyncWriter() { _project = project };
        }

        /// <summary>
        /// Adds image repath collections that are to be applied on the next project open.
        /// </summary>
        /// <param name="repathCollections">The repath collections.</param>
        /// <param name="clearExisting">If <see langword="true"/> the existing repath collections will be cleared before adding the new ones.</param>
        /// <returns>Returns <see langword="true"/> if the repath collections were added, <see langword="false"/> otherwise.</returns>
        public bool AddPendingImageRepaths(IReadOnlyList<RepathCollection> repathCollections, bool clearExisting = false)
        {
            if (_project == null || repathCollections == null)
            {
                return false;
            }
            try
            {
                if (clearExisting)
                {
                    // The existing entries are cleared before the new collections are checked, so
                    // they are gone even if none of the new ones qualify.
                    _pendingImageRepaths.Clear();
                }
                // First keep only the "fixed" repath files since only these need repathing
                IList<RepathCollection> subCollections = new List<RepathCollection>();
                foreach (RepathCollection collection in repathCollections)
                {
                    // Only images with PathFixed set are kept. A collection with none of them adds
                    // nothing.
                    var paths = collection.Images.Where(x => x.PathFixed).ToList();
                    if (paths.Any())
                    {
                        RepathCollection subCollection = new(_project)
                        {
                            RepathFolder = collection.RepathFolder,
                            SourceFolder = collection.SourceFolder
                        };
                        subCollection.AddRepathFiles(paths);
                        subCollections.Add(subCollection);
                    }
                }
                // No paths to repath
                if (!subCollections.Any())
                {
                    return false;
                }
                // The collections go through a JSON round trip so they are stored as JObjects,
                // which Save serializes in the same way as the rest.
                JArray? jArray = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(subCollections)) as JArray;
                if (jArray != null)
                {
                    foreach (JToken token in jArray)
                    {
                        if (token is JObject jObject)
                        {
                            _pendingImageRepaths.Add(jObject);
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error($"Error writing sync file", nameof(DroneProjectSyncWriter), nameof(AddPendingImageRepaths), ApplicationLoggerType.Main);
                Drone2MapLogger.Error(ex, nameof(DroneProjectSyncWriter), nameof(AddPendingImageRepaths), ApplicationLoggerType.Main);
            }
            return false;
        }
            /// <summary>
            /// Adds a pending map cleanup output on next project open. This means the output layer will be removed
            /// from the map and also converted to <see cref="UnboundMapOutput"/> in a specific UI state target.
            /// </summary>
        public bool AddPendingMapCleanup(IProjectOutput output)
        {
            // A null project or null output returns false without changing anything.
            if (_project == null || output == null)
            {
                return false;
            }
            // If we don't have layer infos there is nothing to clean up in the first place
            if (output is VirtualRasterLayerOutput vrOutput && !vrOutput.LayerInfos.Any())
            {
                return false;
            }
            try
            {
                // The folder URI needs a trailing backslash. Without it, relative paths would be
                // resolved against the parent folder.
                Uri projectFolderUri = new Uri(FileUtils.Instance.VerifyEndingBackslash(_project.ProjectFolder));
                JObject jObj = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(output)) as JObject;
                // The "path" and "aux" file paths are stored relative to the project folder.
                OutputToRelativePath(projectFolderUri, jObj);
                _pendingMapCleanup.Add(jObj);
                return true;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error($"Error writing sync file", nameof(DroneProjectSyncWriter), nameof(AddPendingMapCleanup), ApplicationLoggerType.Main);
                Drone2MapLogger.Error(ex, nameof(DroneProjectSyncWriter), nameof(AddPendingMapCleanup), ApplicationLoggerType.Main);
            }
            return false;
        }

        /// <summary>Saves the sync file to disk.</summary>
        /// <returns><see langword="true"/> if saved successfully, <see langword="false"/> otherwise.</returns>
        public bool Save()
        {
            if (_project == null)
            {
                return false;
            }
            try
            {
                // Writes the whole pending state, replacing the file. Entries are only saved when
                // this is called.
                File.WriteAllText(_project.ProjectSyncFilePath, JsonConvert.SerializeObject(this, Formatting.Indented, WorkspaceInterface.DefaultJsonSerializerSettings));
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error($"Error writing sync file", nameof(DroneProjectSyncWriter), nameof(Save), ApplicationLoggerType.Main);
                Drone2MapLogger.Error(ex, nameof(DroneProjectSyncWriter), nameof(Save), ApplicationLoggerType.Main);
                return false;
            }
            return true;
        }

        private void OutputToRelativePath(Uri projectFolderUri, JObject output)
        {
            // If we have non-null JSON, update the paths for file-based ones to be relative as intended
            if (output != null && output.HasValues)
            {
                try
                {
                    string? path = output["path"]?.ToString();
                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        // A path that is not an absolute URI throws here. The catch logs it, so
                        // "path" and any remaining "aux" entries may stay absolute.
                        Uri uri = new Uri(path);
                        output!["path"] = FileUtils.Instance.MakePathRelativeToUrl(projectFolderUri, uri!);
                    }
                    if (output!["aux"] is JArray aux)
                    {
                        for (int i = 0; i < aux.Count; i++)
                        {
                            string? pth = aux[i].ToString();
                            if (!string.IsNullOrWhiteSpace(pth))
                            {
                                var fileUri = new Uri(pth);
                                aux[i] = FileUtils.Instance.MakePathRelativeToUrl(projectFolderUri, fileUri);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, "", "", ApplicationLoggerType.Main);
                }
            }
        }
    }
}
