/*
 * Defines the JSON manifest stored with BIM 360 folder and drawing items. It holds the common
 * source, type and file name, plus hub, project, folder, item, version, view URL and support-file
 * details. Both FromJson methods return null only for JSON that cannot be read; other
 * deserialization errors propagate.
 */
using ArcGIS.Desktop.Internal.Catalog.APIConnections.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    public class CloudCadFileItem
    {
        [JsonProperty("Source")]
        public FileSource source { get; set; }

        [JsonProperty("Type")]
        public SourceType type { get; set; }

        [JsonProperty("SourceFileName")]        
        public string sourceFileName { get; set; }

        public static CloudCadFileItem FromJson(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<CloudCadFileItem>(json, ForgeJsonConverter.Settings);
            }
            catch (JsonReaderException)
            {
                // not in B360 json format
                return null;
            }
        }
    }

    public class Bim360CloudFileItem : CloudCadFileItem
    {        
        [JsonProperty("Region")]
        public B360Region region { get; set; }

        [JsonProperty("HubId")]
        public string hubId { get; set; }

        [JsonProperty("ProjectId")]
        public string projectId { get; set; }

        [JsonProperty("FolderId")]
        public string folderId { get; set; }

        [JsonProperty("ItemId")]
        public string itemId { get; set; }

        [JsonProperty("Version")]
        public string version { get; set; }

        [JsonProperty("ViewUrl")]
        public string viewUrl { get; set; }

        /// <summary>
        /// The list is never null, because setting null clears this list in place instead of
        /// replacing it.
        /// </summary>
        private List<Bim360AuxFile> _supportFiles = new List<Bim360AuxFile>();

        [JsonProperty("SupportFiles")]
        public List<Bim360AuxFile> supportFiles
        {
            get
            {
                return _supportFiles;
            }
            set
            {
                if (value == null)
                {
                    _supportFiles.Clear();
                    return;
                }

                _supportFiles = value;
            }
        }

        /// <summary>
        /// Every support extension is lowercase with a leading dot, so callers compare these
        /// against lowercased extensions, as GetAuxItems does.
        /// </summary>
        internal static readonly string[] GenericSupportFileExtensions = [".prj", ".wld", ".wld3"];
        internal static readonly string[] CivilSurfaceSupportFileExtensions = [".mms", ".grs"];
        internal static readonly string[] UniversalSupportFileExtensions = [".uprj", ".uwld3"];
        /// <summary>
        /// Concat is deferred, so this sequence of seven extensions is re-enumerated on each
        /// Contains call.
        /// </summary>
        internal static IEnumerable<string> SupportFileExtensions = 
            GenericSupportFileExtensions.Concat(CivilSurfaceSupportFileExtensions).Concat(UniversalSupportFileExtensions);

        public static Bim360CloudFileItem FromJson(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<Bim360CloudFileItem>(json, ForgeJsonConverter.Settings);
            }
            catch (JsonReaderException)
            {
                // not in B360 json format
                return null;
            }
        }

        /// <summary>
        /// Maps a per-file extension to its universal form, ignoring case. ".PRJ" gives ".uprj",
        /// ".wld3" gives ".uwld3", and anything else, including ".wld", gives an empty string.
        /// </summary>
        public static string GetUniversalExtension(string ext)
        {
            if(ext.Equals(".prj", StringComparison.CurrentCultureIgnoreCase))
            {
                return ".uprj";
            }
            else if (ext.Equals(".wld3", StringComparison.CurrentCultureIgnoreCase))
            {
                return ".uwld3";
            }
            return string.Empty;
        }
    }
}
