using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Project;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.FileSystem
{
    /// <summary>
    /// The images of a project's folder that moved: the folder they were added from, the folder they
    /// are found in now and, for each image, its old and new path and whether the new one was found.
    /// </summary>
    internal class RepathCollection
    {
        [JsonIgnore]
        private readonly IDroneProject _project;

        [JsonProperty("images")]
        private readonly List<RepathFile> _images = new List<RepathFile>();

        [JsonConstructor]
        private RepathCollection()
        {
        }

        public RepathCollection(IDroneProject project)
        {
            _project = project;
        }

        [JsonProperty("sourceFolder")]
        public string SourceFolder { get; set; }

        [JsonProperty("repathFolder")]
        public string RepathFolder { get; set; }

        [JsonIgnore]
        public IReadOnlyList<RepathFile> Images => _images;

        /// <summary>
        /// Adds the files, each path once (case ignored).
        /// </summary>
        public void AddRepathFiles(IEnumerable<RepathFile> files)
        {
            foreach (var file in files ?? Enumerable.Empty<RepathFile>())
            {
                if (file != null && !_images.Any(x => string.Equals(x.OriginalPath, file.OriginalPath, System.StringComparison.OrdinalIgnoreCase)))
                    _images.Add(file);
            }
        }
    }

    /// <summary>
    /// One image of a repath: its path in the project, the path it was found at and whether it was.
    /// </summary>
    internal class RepathFile
    {
        [JsonProperty("path")]
        public string OriginalPath { get; set; }

        [JsonProperty("newPath")]
        public string RepathPath { get; set; }

        [JsonProperty("fixed")]
        public bool PathFixed { get; set; }
    }
}
