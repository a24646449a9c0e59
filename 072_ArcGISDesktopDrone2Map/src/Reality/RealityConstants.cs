/*
 * Holds the string literals for a JSON file name and the JSON keys used in it. The reconstruction
 * classes pass these keys to their JsonProperty attributes, so each key is spelled in one place.
 */
namespace ArcGIS.Desktop.Drone2Map.Reality
{
    internal class RealityConstants
    {
        /// <summary>
        /// The file name has no directory part.
        /// </summary>
        internal const string c_RealityJsonFileName = "reality.json";

        /// <summary>
        /// Keys are lowercase, with underscores between words, as they appear in the JSON. Changing
        /// a value here changes which JSON key every attribute that uses the constant binds to, and
        /// data written under the old key would then no longer be read.
        /// </summary>
        internal const string c_UUID_PropertyName = "uuid";
        internal const string c_Sessions_PropertyName = "sessions";
        internal const string c_Reconstruction_PropertyName = "reconstruction";
        internal const string c_Reality_PropertyName = "reality";
        internal const string c_Text_PropertyName = "text";
        internal const string c_Time_PropertyName = "time";
        internal const string c_Type_PropertyName = "type";
        internal const string c_Type_PixelSizeName = "pixel_size";
        internal const string c_Progress_PropertyName = "progress";
        internal const string c_Status_PropertyName = "status";
        internal const string c_Name_PropertyName = "name";
        internal const string c_AOI_PropertyName = "aoi";
        internal const string c_Log_PropertyName = "log";
        internal const string c_Tasks_PropertyName = "tasks";
        internal const string c_Groups_PropertyName = "groups";
        internal const string c_Format_PropertyName = "format";
        internal const string c_AreaFileAuto_PropertyName = "areafile_auto";
        internal const string c_Metadata_PropertyName = "metadata";
        internal const string c_Template_PropertyName = "template";
        internal const string c_Multispectral_PropertyName = "multispectral";
        internal const string c_Quality_PropertyName = "quality";
        internal const string c_Files_PropertyName = "files";
        internal const string c_Path_PropertyName = "path";

    }
}
