/*
 * Keeps a per-user list of camera profiles in memory, loads it from a JSON file when the single
 * shared instance is built, and writes the whole list back after each change. Public lookups
 * search that list and pass each match through Clone, while the private helpers and
 * GetCameraEntryByAlias return the stored entries themselves. Add, update and remove keep at most
 * one default profile per camera ID, and they clear the cached make and model property set.
 * Import, export and delete sit behind file dialogs and confirmation boxes, and they reuse the
 * same load and save routines with another path.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Camera.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Drone2Map.Camera
{
    /// <summary>
    /// Every change writes the whole list to disk at once; there is no partial or incremental save.
    /// </summary>
    internal class UserCameraDatabase
    {
        /// <summary>
        /// Stays null only when the parameterless constructor returns early; once LoadDB has run,
        /// it holds a list, which may be empty.
        /// </summary>
        private List<UserCameraDatabaseEntry> _userCameraDB;
        /// <summary>
        /// Static, so it is shared by all instances; each constructor that sets it changes the save
        /// target for every instance, the singleton included.
        /// </summary>
        private static string _userDBFileName;
        /// <summary>
        /// Built by GetAllMakesAndModels and set to null by every add, update or remove, so stale
        /// data is dropped when the list changes.
        /// </summary>
        private INativePropertySet _allMakesAndModels;

        #region Singleton

        /// <summary>
        /// Loads from the given path at once, which creates an empty file there if none exists, and
        /// it does not go through the license check.
        /// </summary>
        public UserCameraDatabase(string filename)
        {
            _userDBFileName = filename;
            LoadDB();
        }

        /// <summary>
        /// Without the advanced license it returns before setting a path or loading, so the list
        /// stays null; the null-guarded readers then give 0, null, false or empty results.
        /// </summary>
        public UserCameraDatabase()
        {
            if (!Drone2MapModule.Instance.D2MService.IsDrone2MapAdvancedLicensed)
            {
                return;
            }
            // The file sits in a vendor and product subfolder under the roaming application data
            // folder; SaveDB creates those folders on the first write.
            _userDBFileName = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fabrikam", "Drone2Map"), "usercamdb.json");
            LoadDB();
        }

        // Lazy instance property to ensure only one instance is created
        private static readonly Lazy<UserCameraDatabase> _instance = new Lazy<UserCameraDatabase>(() => new UserCameraDatabase());
        /// <summary>
        /// Null properties are left out of the written JSON, so an entry with unset optional values
        /// serializes without those keys.
        /// </summary>
        private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings()
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        // Public static property to access the singleton instance
        internal static UserCameraDatabase Instance
        {
            // Lazy defers construction until first access, so the license check and the file read
            // happen then, and by that time SerializerSettings is already set even though it is
            // declared below.
            get { return _instance.Value; }
        }

        #endregion Singleton

        #region Lifecycle

        /// <summary>
        /// An empty filePath means the default database file; with isImport true, the file's
        /// contents replace the whole list rather than merging into it.
        /// </summary>
        private void LoadDB(string filePath = "", bool isImport = false)
        {
            try
            {
                // For example, LoadDB() reads the default file, while LoadDB("D:\\cams.json",
                // true) reads that file and then saves the result to the default path.
                string filename = string.IsNullOrEmpty(filePath) ? _userDBFileName : filePath;
                if (File.Exists(filename))
                {
                    string json = File.ReadAllText(filename);
                    // A file whose JSON is the literal null gives a null list here, which the
                    // second block below turns into an empty saved list.
                    _userCameraDB = JsonConvert.DeserializeObject<List<UserCameraDatabaseEntry>>(json);
                    // Imported IDs are normalized first and then persisted to the default file, so
                    // the imported data becomes the user's working database.
                    if (isImport)
                    {
                        UpdateCameraDBEnties();
                        SaveDB();
                    }
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "LoadDB");
            }

            // This runs after any load failure too: if the first read fails to parse, the list is
            // still null, so an empty list is written over the default file. A failed import keeps
            // the current list, because it is not null.
            try
            {
                if (_userCameraDB == null)
                {
                    _userCameraDB = new List<UserCameraDatabaseEntry>();
                    SaveDB();
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "LoadDB");
            }
        }

        /// <summary>
        /// An empty filePath writes the default file, and ExportUserDB passes its own path to write
        /// a copy instead.
        /// </summary>
        private void SaveDB(string filePath = "")
        {
            try
            {
                string filename = string.IsNullOrEmpty(filePath) ? _userDBFileName : filePath;
                // Needed on first run, when the application data subfolders do not yet exist;
                // File.WriteAllText would throw without them.
                if (!Directory.Exists(Path.GetDirectoryName(filename)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filename));
                }
                // Writes the full list indented, replacing the target file's contents; any error
                // is logged and not rethrown, so callers cannot tell that the save failed.
                string serializeObject = JsonConvert.SerializeObject(_userCameraDB, Formatting.Indented, SerializerSettings);
                File.WriteAllText(filename, serializeObject);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "SaveDB");
            }
        }

        /// <summary>
        /// Runs only on import, before saving.
        /// </summary>
        private void UpdateCameraDBEnties()
        {
            if (_userCameraDB != null)
            {
                foreach (UserCameraDatabaseEntry entry in _userCameraDB)
                {
                    // Trailing underscores are removed from each ID, for example "CAM01__" becomes
                    // "CAM01", so imported entries match the IDs used by lookups.
                    entry.CameraID = entry.CameraID.TrimEnd('_');
                }
            }
        }

        /// <summary>
        /// Returns the stored entry itself, not a Clone result, so changes made to it change the
        /// database.
        /// </summary>
        private UserCameraDatabaseEntry GetCameraEntryByID(string cameraID)
        {
            try
            {
                return _userCameraDB?.FirstOrDefault(x => x.CameraID == cameraID);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "GetCameraEntryByID");
            }
            return null;
        }

        /// <summary>
        /// Returns an empty list, never null, when the database is not loaded or the query fails.
        /// </summary>
        private List<UserCameraDatabaseEntry> GetCameraEntries(string cameraID)
        {
            try
            {
                if (_userCameraDB != null)
                    return _userCameraDB.Where(x => x.CameraID == cameraID).ToList();
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "GetCameraEntries");
            }
            return Enumerable.Empty<UserCameraDatabaseEntry>().ToList();
        }

        /// <summary>
        /// Matches on make and model only and ignores camera ID, so the same make and model under
        /// two IDs counts as present.
        /// </summary>
        private bool ContainsMakeAndModel(UserCameraDatabaseEntry entry)
        {
            try
            {
                return _userCameraDB != null && _userCameraDB.Any(x => x.CameraMake == entry.CameraMake &&
                        x.CameraModel == entry.CameraModel);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "LoadDB");
            }
            return false;
        }

        /// <summary>
        /// Marks only the first remaining entry with the ID, in list order, so after a removal the
        /// oldest remaining profile of that ID becomes the default.
        /// </summary>
        private void SetFirstDefault(string cameraID)
        {
            try
            {
                var entry = _userCameraDB.FirstOrDefault(x => x.CameraID == cameraID);
                if (entry != null)
                {
                    entry.IsDefault = true;
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "SetFirstDefault");
            }
        }

        /// <summary>
        /// Clears the flag on every entry with the ID; the caller then adds its own default entry
        /// so that exactly one remains.
        /// </summary>
        private void ClearDefaults(string cameraID)
        {
            try
            {
                _userCameraDB.Where(x => x.CameraID == cameraID).ToList().ForEach(x => x.IsDefault = false);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "ClearDefaults");
            }
        }

        /// <summary>
        /// Replaces the whole in-memory list with the file's contents and saves it to the default
        /// path; it does not reset the cached property set.
        /// </summary>
        private void ImportUserDB(string filePath)
        {
            LoadDB(filePath, true);
        }

        private void ExportUserDB(string filePath)
        {
            SaveDB(filePath);
        }

        /// <summary>
        /// Writes an empty list to the default file instead of deleting the file, so later loads
        /// find a valid empty database.
        /// </summary>
        private void RemoveUserDB()
        {
            _userCameraDB = new List<UserCameraDatabaseEntry>();
            SaveDB();
        }

        #endregion Lifecycle

        #region Properties

        /// <summary>
        /// Reads 0 both when the list is empty and when the database was never loaded.
        /// </summary>
        public int CameraCount => _userCameraDB?.Count ?? 0;

        /// <summary>
        /// Unlike FindCameraByAlias, this returns the stored entry itself, which UpdateCamera and
        /// RemoveCamera need so that List.Remove finds that exact entry.
        /// </summary>
        public UserCameraDatabaseEntry GetCameraEntryByAlias(string alias)
        {
            return _userCameraDB?.FirstOrDefault(x => x.Alias.Equals(alias));
        }

        #endregion Properties

        #region Public Functions

        /// <summary>
        /// Returns the new profile's alias, or an empty string when camera is null or a step
        /// throws.
        /// </summary>
        public string AddCamera(CameraParameters camera, bool isDefault = false)
        {
            try
            {
                if (camera == null) { return string.Empty; }
                //add guid alias to camera bc different camera profiles
                //might have the same make and model but different
                //calibration. Alias is also the unique camera identifier
                var cameraalias = Guid.NewGuid().ToString();
                UserCameraDatabaseEntry entry = new UserCameraDatabaseEntry(camera);
                entry.CameraParameterSource = CameraParameterSourceEnum.UserDB;
                entry.IsDefault = isDefault;
                entry.Alias = cameraalias;

                // Example for ID "X": the first profile added with isDefault false becomes the
                // default because none exists yet; a second one added with false stays
                // non-default; a third added with true clears the first and becomes the only
                // default.
                if (isDefault)
                {
                    //clear all other defaults with same camera ID as there can
                    //be only one default camera profile per camera model.
                    ClearDefaults(camera.CameraID);
                }
                else
                {
                    //is this is no camera with the same camera ID in the
                    //database, set the default to true
                    List<UserCameraDatabaseEntry> sameCameras = FindCameras(camera.CameraID);
                    // FindCameras runs before the new entry is added, so only existing entries are
                    // checked here.
                    entry.IsDefault = !sameCameras.Any(x => x.IsDefault);
                }

                // Appended at the end, so SetFirstDefault treats older profiles of the same ID as
                // first in line.
                _userCameraDB.Add(entry);
                SaveDB();

                //clear cached eviro native propertyset made from this db
                _allMakesAndModels = null;
                return cameraalias;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "AddCamera");
            }
            return string.Empty;
        }

        /// <summary>
        /// The entry is found by camera.Alias and rebuilt from the parameters, so a profile can
        /// change make, model or even camera ID while keeping its alias; it returns false when
        /// camera is null or no entry has that alias.
        /// </summary>
        public bool UpdateCamera(CameraParameters camera, bool isDefault = false)
        {
            try
            {
                if (camera == null) { return false; }
                // A new entry is built from the passed parameters instead of editing the stored
                // one, so every field of the stored profile is replaced.
                UserCameraDatabaseEntry entry = new UserCameraDatabaseEntry(camera);
                var foundentry = GetCameraEntryByAlias(camera.Alias);
                if (foundentry == null) { return false; }

                entry.IsDefault = isDefault;
                entry.CameraParameterSource = CameraParameterSourceEnum.UserDB;
                entry.Alias = foundentry.Alias;
                // Removing the old entry first means its own default flag is not counted below.
                // For example, updating the only default of an ID with isDefault false finds no
                // other default and keeps it the default.
                _userCameraDB.Remove(foundentry);

                if (isDefault)
                {
                    ClearDefaults(camera.CameraID);
                }
                else
                {
                    // If the update moves the profile to a new camera ID, this check and
                    // ClearDefaults above both look at the new ID's profiles, and the old ID may
                    // be left with no default.
                    List<UserCameraDatabaseEntry> sameCameras = FindCameras(camera.CameraID);
                    entry.IsDefault = !sameCameras.Any(x => x.IsDefault);
                }

                // Re-added at the end, so an updated profile moves behind the others of its ID for
                // SetFirstDefault.
                _userCameraDB.Add(entry);
                SaveDB();

                //clear cached eviro native propertyset made from this db
                _allMakesAndModels = null;
                return true;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "UpdateCamera");
            }
            return false;
        }

        /// <summary>
        /// Remove camera by alias (unique ID for camera profile).
        /// </summary>
        /// <param name="alias"></param>
        /// <returns></returns>
        public bool RemoveCamera(string alias)
        {
            try
            {
                // Null or empty aliases are rejected before the search, which would otherwise call
                // Equals on each entry's alias.
                if (string.IsNullOrEmpty(alias)) { return false; }

                UserCameraDatabaseEntry entry = GetCameraEntryByAlias(alias);

                if (entry == null) { return false; }

                _userCameraDB.Remove(entry);

                // if this was the default camera profile for a given CameraID
                // and there are other cameras values for that camera ID, Then
                // set the first to default.
                if (entry.IsDefault)
                {
                    // Runs after the removal, so the removed entry cannot be chosen again; if no
                    // profile of that ID remains, nothing is marked.
                    SetFirstDefault(entry.CameraID);
                }
                SaveDB();
                //clear cached eviro native propertyset made from this db
                _allMakesAndModels = null;
                return true;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "RemoveCamera");
            }
            return false;
        }

        /// <summary>
        /// The null-conditional Clone keeps a null list item as null instead of throwing, and each
        /// match is passed through Clone rather than returned as stored.
        /// </summary>
        public List<UserCameraDatabaseEntry> FindCameras(string cameraID)
        {
            try
            {
                // Unlike GetCameraEntries, the matches are passed through Clone.
                if (_userCameraDB != null)
                    return _userCameraDB.
                            Where(x => x.CameraID == cameraID).
                            Select(y => y?.Clone()).
                            ToList();
                return Enumerable.Empty<UserCameraDatabaseEntry>().ToList();
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "FindCameras");
            }
            return Enumerable.Empty<UserCameraDatabaseEntry>().ToList();
        }

        /// <summary>
        /// Returns the first default profile for the ID, or null when the ID has no default, when
        /// nothing is loaded, or when the search fails.
        /// </summary>
        public UserCameraDatabaseEntry FindDefaultCamera(string cameraID)
        {
            try
            {
                return _userCameraDB?.FirstOrDefault
                ((x) => x.CameraID == cameraID && x.IsDefault)?.Clone();
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "FindDefaultCamera");
            }
            return null;
        }

        /// <summary>
        /// Returns the first profile in list order with this make and model under any camera ID;
        /// when several calibrations share them, which one is returned depends on list order.
        /// </summary>
        public UserCameraDatabaseEntry FindCamera(string make, string model)
        {
            try
            {
                return _userCameraDB?.
                        FirstOrDefault(x =>
                        x?.CameraMake == make && x?.CameraModel == model)?.Clone();
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "FindCamera");
            }
            return null;
        }

        /// <summary>
        /// Narrows the make and model match to one camera ID, but several profiles can still match,
        /// and the first one is returned.
        /// </summary>
        public UserCameraDatabaseEntry FindCamera(string make, string model, string cameraID)
        {
            try
            {
                return _userCameraDB?.
                        FirstOrDefault(x =>
                        x?.CameraMake == make && x?.CameraModel == model &&
                        x?.CameraID == cameraID)?.Clone();
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "FindCamera");
            }
            return null;
        }

        /// <summary>
        /// Alias matching uses string Equals, so it is exact and case-sensitive.
        /// </summary>
        public UserCameraDatabaseEntry FindCameraByAlias(string alias)
        {
            try
            {
                return _userCameraDB?.
                        FirstOrDefault(x =>
                        x.Alias.Equals(alias))?.Clone();
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "FindCameraByAlias");
            }
            return null;
        }

        /// <summary>
        /// Returns the first profile with the ID even if it is not the default; FindDefaultCamera
        /// selects the default one.
        /// </summary>
        public UserCameraDatabaseEntry FindCameraByID(string cameraID)
        {
            try
            {
                return _userCameraDB?.
                        FirstOrDefault(x =>
                        x.CameraID == cameraID)?.Clone();
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "FindCameraByID");
            }
            return null;
        }

        /// <summary>
        /// Alias is not checked here: any profile with the ID counts.
        /// </summary>
        public bool ContainsCameraID(string cameraID)
        {
            try
            {
                return _userCameraDB != null && _userCameraDB.Any(x => x.CameraID == cameraID);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "ContainsCameraID");
            }
            return false;
        }

        /// <summary>
        /// Alias is the unique key set by AddCamera, so at most one entry should match.
        /// </summary>
        public bool ContainsCameraAlias(string alias)
        {
            try
            {
                return _userCameraDB != null && _userCameraDB.Any(x => x.Alias.Equals(alias));
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "ContainsCameraAlias");
            }
            return false;
        }

        /// <summary>
        /// Reads the list as CameraParameters and matches the ID and model name; a null list or an
        /// entry that cannot be cast throws inside the try and gives false.
        /// </summary>
        public bool ContainsCameraWithModelName(string cameraID, string modelName)
        {
            try
            {
                return _userCameraDB.Cast<CameraParameters>().
                        Any(x => x.CameraID == cameraID && x.CameraModel == modelName);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "ContainsCameraWithModelName");
            }
            return false;
        }

        /// <summary>
        /// Returns false both when the alias is missing and when it exists but is not the default.
        /// </summary>
        public bool ContainsCameraAndIsDefault(string alias)
        {
            try
            {
                if (_userCameraDB != null && _userCameraDB.Any(x => x.Alias.Equals(alias)))
                {
                    // The Any check above already proved that the alias exists; this second search
                    // fetches the entry to read its flag.
                    UserCameraDatabaseEntry entry = FindCameraByAlias(alias);
                    if (entry != null)
                    {
                        return entry.IsDefault;
                    }
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "ContainsCameraAndIsDefault");
            }
            return false;
        }

        /// <summary>
        /// Returns each make once, in order of first appearance; a null or empty ID gives an empty
        /// array.
        /// </summary>
        public string[] GetAllMakes(string cameraID)
        {
            try
            {
                if (!string.IsNullOrEmpty(cameraID) && _userCameraDB != null)
                {
                    return _userCameraDB.Where(x => x.CameraID == cameraID).Select(y => y.CameraMake).Distinct().ToArray();
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "GetAllMakes");
            }
            return Array.Empty<string>();
        }

        /// <summary>
        /// Create a nested native propertyset containing Makes and any camera models using that make from the UserCameraDB
        /// </summary>
        /// <param name="cameraID"></param>
        /// <returns></returns>
        public INativePropertySet GetAllMakesAndModels(string cameraID)
        {
            try
            {
                // Returns null for a missing ID without touching the cached set, so an earlier
                // result stays in the field.
                if (string.IsNullOrEmpty(cameraID))
                { return null; }
                // Rebuilt from scratch on each call; the field is not read before this, so the
                // call always reflects the current list.
                _allMakesAndModels = ArcGIS.Desktop.DataSourcesRaster.DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
                string[] makes = GetAllMakes(cameraID);
                if (makes != null)
                {
                    foreach (string make in makes)
                    {
                        INativePropertySet modelSet = ArcGIS.Desktop.DataSourcesRaster.DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
                        // Models are sorted by name, so the nested set is filled in alphabetical
                        // order within each make.
                        foreach (var model in _userCameraDB.Where(x => x.CameraID == cameraID && x.CameraMake == make).OrderBy(x => x.CameraModel))
                        {
                            // Only the first profile per model name is kept, so for two profiles
                            // with the same make and model, only one appears in the set.
                            if (!modelSet.ContainsKey(model.CameraModel))
                            {
                                modelSet.AddKeyValue(model.CameraModel, model.ToNativePropertySet());
                            }
                        }
                        _allMakesAndModels.AddKeyValue(make, modelSet);
                    }
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "GetAllMakesAndModels");
            }
            // If a step throws partway through, the partly filled set is returned rather than
            // null.
            return _allMakesAndModels;
        }

        /// <summary>
        /// Builds the singleton if it does not exist yet; for profiles not from the user database,
        /// or aliases that are not found, it returns the input's model unchanged, and null when
        /// cameraParameters is null.
        /// </summary>
        public static string TryApplyAnnotationToModel(CameraParameters cameraParameters)
        {
            string model = cameraParameters?.CameraModel;
            try
            {
                // Only user-database profiles have a GUID alias that can be looked up here, so
                // others keep their own model name.
                if (cameraParameters?.CameraParameterSource == CameraParameterSourceEnum.UserDB)
                {
                    var userCameraEntry = Instance.FindCameraByAlias(cameraParameters.Alias);
                    if (userCameraEntry != null)
                    {
                        model = userCameraEntry.CameraModel;
                    }
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "TryApplyAnnotationToModel");
            }
            return model;
        }

        /// <summary>
        /// Returns the pure camera model name. (without any annotations)
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string TryRemoveAnnotationFromModel(string model)
        {
            try
            {
                // Null and empty strings are returned as given.
                if (string.IsNullOrEmpty(model)) { return model; }
                if (model.Contains(CameraEditorStrings.DefaultDBEntryAnnotation))
                {
                    // Only the annotation with a space in front of it is removed: "M1 " plus the
                    // annotation gives "M1", while the annotation glued directly to the model name
                    // passes the Contains check and is left in place.
                    model = model.Replace($" {CameraEditorStrings.DefaultDBEntryAnnotation}", "");
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "UserCameraDatabase", "TryRemoveAnnotationFromModel");
            }
            return model;
        }

        /// <summary>
        /// Import the Camera Database (json) from local disk
        /// </summary>
        public void BrowseImportCameraDatabase()
        {
            var title = CameraEditorStrings.ImportUserDB;
            var dlg = new BrowseEnvironment("esri_browseDialogFilters_d2mCameraExport")
            {
                Title = title,
                IsSaveMode = false,
                IsMultipleSelect = false,
                SaveLocation = false,
                FileExtension = ".json",
                AlwaysUseInitialLocation = true
            };
            // The dialog's result is not checked; a cancelled dialog is expected to leave no
            // selected items.
            BrowseDialog.ShowDialog(dlg);
            var items = dlg.SelectedItems;
            if (items != null && items.Count() > 0)
            {
                // Only the first selected file is used, and the dialog is set to single selection
                // anyway.
                string downloadPath = items?.FirstOrDefault()?.Path;
                // The import happens only after the user confirms, since it replaces the whole
                // current database.
                if (UI.UIUtils.ShowMessageBox(CameraEditorStrings.ImportCameraDBWarning,
                        CameraEditorStrings.ImportUserCameraDB, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    if (!string.IsNullOrEmpty(downloadPath))
                    {
                        ImportUserDB(downloadPath);
                    }
                }
            }
        }

        /// <summary>
        /// Export the Camera Database (json) to local disk
        /// </summary>
        public void BrowseToExportCameraDatabase()
        {
            var title = Strings.ExportCameraDatabase;
            var dlg = new BrowseEnvironment("esri_browseDialogFilters_d2mCameraExport")
            {
                Title = title,
                IsSaveMode = true,
                IsMultipleSelect = false,
                SaveLocation = false,
                AlwaysUseInitialLocation = true
            };
            var result = BrowseDialog.ShowDialog(dlg);

            // A null or false dialog result means the user cancelled, so nothing is written.
            if (result == null || result.GetValueOrDefault() == false)
            {
                return;
            }
            string downloadPath = dlg.SelectedText;
            // The comparison is case-sensitive, so "cams" becomes "cams.json" and "cams.JSON"
            // becomes "cams.JSON.json".
            if (Path.GetExtension(downloadPath) != ".json")
            {
                downloadPath += ".json";
            }

            if (!string.IsNullOrEmpty(downloadPath))
            {
                ExportUserDB(downloadPath);
            }
        }

        /// <summary>
        /// After the user confirms, the list is cleared and saved as empty; nothing is cleared if
        /// the user cancels.
        /// </summary>
        public void DeleteCameraDatabase()
        {
            if (UI.UIUtils.ShowMessageBox(CameraEditorStrings.DeleteCameraDBWarning,
                        CameraEditorStrings.DeleteUserCameraDB, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
            {
                RemoveUserDB();
            }
        }

        #endregion Public Functions
    }
}
