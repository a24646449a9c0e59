/*
 * Holds the settings for a deep-learning object tracker and finds models in the user's Documents
 * deep-learning package folder. LoadDLTrackingModel tries each subfolder first as a tracker: a
 * folder whose first .emd declares ModelType "ObjectTracking" becomes a tracker entry, with
 * settings read from a config JSON beside it. Any other folder is listed as an auto-detector only
 * if it also holds the marker .dat file. Settings persist as "<Name>.config.json" in the .emd's
 * folder; Serialize writes that file and Deserialize reads it back, and both silently ignore I/O
 * and JSON errors.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking
{
    /// <summary>
    /// With DataContract, Json.NET writes only the DataMember properties, so static members such as
    /// DLPKFolder and the model lists are never serialized.
    /// </summary>
    [DataContract]
    public class VideoObjectTrackerModel
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public bool AutoDetectorEnable { get; set; }

        [DataMember]
        public string AutoDetectorName { get; set; }

        [DataMember]
        public int AutoDetectInterval { get; set; }

        [DataMember]
        public float AutoDetectMinConfidence { get; set; }

        [DataMember]
        public bool DetectTrackFailureEnable { get; set; }

        [DataMember]
        public bool RecoverTrackEnable { get; set; }

        [DataMember]
        public int DetectTrackFailureInterval { get; set; }

        [DataMember]
        public float RecoverTrackConfidenceLevel { get; set; }

        [DataMember]
        public float RecoverTrackIOULevel { get; set; }

        [DataMember]
        public int MinObjectSize { get; set; }

        [DataMember]
        public int MaxSearchInterval { get; set; }

        [DataMember]
        public int StatusQueueSize { get; set; }

        public static string DLPKFolder
        {
            get
            {
                // The path is recomputed on every read from the Documents folder, with a
                // backslash-separated subpath.
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), @"ArcGIS\DeepLearningPackages");
            }
        }

        /// <summary>
        /// Process-wide lists filled by AddTrackingModel and AddAutoDetectionModel; nothing in this
        /// class removes entries.
        /// </summary>
        public static readonly List<VideoObjectTrackerModel> DLTrackingModelList = new List<VideoObjectTrackerModel>();

        public static readonly List<string> DLAutoDetectorModelList = new List<string>();

        internal static void LoadDLTrackingModel()
        {
            // load dlpk from DLPK folder
            if (Directory.Exists(VideoObjectTrackerModel.DLPKFolder))
            {
                // Only subfolders are scanned, so .emd files sitting directly in the package
                // folder are ignored.
                string[] dlpkFolders = Directory.GetDirectories(VideoObjectTrackerModel.DLPKFolder);
                foreach (var folder in dlpkFolders)
                {
                    // Add tracking model first, if false,  Add auto detection model then
                    if (AddTrackingModel(folder) < 0)
                    {
                        AddAutoDetectionModel(folder);
                    }
                }
            }
        }

        public static string GetAutoDetectorModelPath(string modelName)
        {
            // Returns the first .emd that GetFiles reports in the named folder, or "" when the
            // folder is missing, holds none, or throws.
            string dlpkFolder = $@"{DLPKFolder}\{modelName}";
            try
            {
                string[] emds = Directory.GetFiles(dlpkFolder, "*.emd", SearchOption.TopDirectoryOnly);
                if (emds.Length > 0)
                {
                    return emds[0];
                }
            }
            catch { }
            return "";
        }

        public static int AddAutoDetectionModel(string modelFolder)
        {
            try
            {
                string[] emds = Directory.GetFiles(modelFolder, "*.emd", SearchOption.TopDirectoryOnly);
                if (emds.Length > 0)
                {
                    // A folder counts as an auto-detector only when this marker file sits beside
                    // its .emd.
                    string modelFile = $@"{modelFolder}{System.IO.Path.DirectorySeparatorChar}motion_imagery_autodetecor.dat";
                    if (File.Exists(modelFile))
                    {
                        // The full folder name is listed, so a folder "yolo.v2" is listed as
                        // "yolo.v2".
                        string modelName = System.IO.Path.GetFileName(modelFolder);
                        // Folder names are de-duplicated. Loading the same folder twice returns
                        // the existing index, for example 0 both times, instead of adding it
                        // again.
                        int index = VideoObjectTrackerModel.DLAutoDetectorModelList.FindIndex(m => m == modelName);
                        if (index >= 0)
                        {
                            return index;
                        }
                        VideoObjectTrackerModel.DLAutoDetectorModelList.Add(modelName);
                        return VideoObjectTrackerModel.DLAutoDetectorModelList.Count - 1;
                    }
                }
            }
            catch { }
            // -1 means there is no .emd, no marker file, or an I/O error occurred.
            return -1;
        }

        public static int AddTrackingModel(string modelFolder, string name = null)
        {
            try
            {
                string[] emds = Directory.GetFiles(modelFolder, "*.emd", SearchOption.TopDirectoryOnly);
                if (emds.Length > 0)
                {
                    using (StreamReader sr = new StreamReader(emds[0]))
                    {
                        string json = sr.ReadToEnd();
                        var emdJsonObject = JsonConvert.DeserializeObject<JObject>(json);

                        // A missing "ModelType" reads as null, so the folder is not treated as a
                        // tracker.
                        if (emdJsonObject.Value<string>("ModelType") == "ObjectTracking")
                        {
                            // The name defaults to the folder name, which also names the config
                            // file that Deserialize looks for.
                            if (string.IsNullOrEmpty(name))
                                name = System.IO.Path.GetFileName(modelFolder);
                            var dlModel = new VideoObjectTrackerModel
                            {
                                Name = name,
                                Path = emds[0]
                            };
                            // Name and Path must be set before this call because they build the
                            // config file path; if the saved file is valid, Copy also overwrites
                            // Name with the saved value, while Path stays the current .emd.
                            dlModel.Deserialize();
                            // This list has no duplicate check, so loading the same folder again
                            // adds a second entry.
                            VideoObjectTrackerModel.DLTrackingModelList.Add(dlModel);

                            return VideoObjectTrackerModel.DLTrackingModelList.Count - 1;
                        }
                    }
                }
            }
            catch { }
            // -1 means the folder is not a tracker or could not be read, which lets
            // LoadDLTrackingModel fall back to the auto-detector check.
            return -1;
        }

        public VideoObjectTrackerModel()
        {
            Reset();
        }

        /// <summary>
        /// Name and Path are cleared, so a fresh instance points at no config file until both are
        /// set.
        /// </summary>
        public void Reset()
        {
            Name = string.Empty;
            Path = string.Empty;
            AutoDetectorEnable = false;
            AutoDetectorName = string.Empty;
            AutoDetectInterval = 60;
            AutoDetectMinConfidence = 0.4f;
            DetectTrackFailureEnable = true;
            RecoverTrackEnable = true;
            DetectTrackFailureInterval = 5;
            RecoverTrackConfidenceLevel = 0.1f;
            RecoverTrackIOULevel = 0.1f;
            MinObjectSize = 15;
            MaxSearchInterval = 60;
            StatusQueueSize = 60;
        }

        public void Copy(VideoObjectTrackerModel setting)
        {
            // A null setting leaves every current value in place; this happens when Deserialize
            // reads JSON that yields null.
            if(setting != null)
            {
                Name = setting.Name;
                Path = setting.Path;
                AutoDetectorEnable = setting.AutoDetectorEnable;
                AutoDetectorName = setting.AutoDetectorName;
                AutoDetectInterval = setting.AutoDetectInterval;
                AutoDetectMinConfidence = setting.AutoDetectMinConfidence;
                DetectTrackFailureEnable = setting.DetectTrackFailureEnable;
                RecoverTrackEnable = setting.RecoverTrackEnable;
                DetectTrackFailureInterval = setting.DetectTrackFailureInterval;
                RecoverTrackConfidenceLevel = setting.RecoverTrackConfidenceLevel;
                RecoverTrackIOULevel = setting.RecoverTrackIOULevel;
                MinObjectSize = setting.MinObjectSize;
                MaxSearchInterval = setting.MaxSearchInterval;
                StatusQueueSize = setting.StatusQueueSize;
            }
        }

        public void Serialize()
        {
            // The config goes in the .emd's folder and is named after Name. For example, Path
            // "Models\tracker\model.emd" with Name "tracker" gives
            // "Models\tracker\tracker.config.json".
            string folder = System.IO.Path.GetDirectoryName(Path);
            try
            {
                // Create a file to write to.
                using (StreamWriter sw = File.CreateText($@"{folder}{System.IO.Path.DirectorySeparatorChar}{Name}.config.json"))
                {
                    // Path is written too, but Deserialize replaces it with the current value on
                    // load.
                    var json = JsonConvert.SerializeObject(this);
                    sw.WriteLine(json);
                }
            }
            catch (Exception)
            {
            }
        }

        public void Deserialize()
        {
            string folder = System.IO.Path.GetDirectoryName(Path);
            try
            {
                // A missing file or invalid JSON throws, and the exception is swallowed, leaving
                // the current values untouched.
                var setting = JsonConvert.DeserializeObject<VideoObjectTrackerModel>(File.ReadAllText($@"{folder}{System.IO.Path.DirectorySeparatorChar}{Name}.config.json"));
                if (setting != null)
                    setting.Path = Path;
                Copy(setting);
            }
            catch (Exception)
            {
            }
        }

    }

}
