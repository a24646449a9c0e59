/*
 * Holds one set of packaging options as boolean flags, a few strings and three string lists;
 * nothing here validates or combines them.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Sharing
{
    internal class PackageProperties
    {
        public bool packageSchemaOnly { get; set; }
        public bool includeEnterpriseData { get; set; }
        public bool includeSharedFolders { get; set; }
        public bool supportRuntime { get; set; }
        public bool referenceAllData { get; set; }
        public bool includeHistoryItems { get; set; }
        public bool includeValidHistoryItemsOnly { get; set; }
        public bool includeToolboxes { get; set; }

        public bool supportArcGISPlatform { get; set; }
        public bool createJSON { get; set; }

        public bool baseMapPackage { get; set; }
        public bool createTiles { get; set; }
        public string folderID { get; set; }
        public List<string> layerPaths { get; set; }
        public List<string> additionalFiles { get; set; }
        public List<string> gpResults { get; set; }
        public string modelType { get; set; }
        public string unpackLocation { get; set; }

        /// <summary>
        /// Starts the three lists empty rather than null, so callers can add entries directly.
        /// folderID, modelType and unpackLocation stay null until they are set.
        /// </summary>
        public PackageProperties()
        {
            layerPaths = new List<string>();
            additionalFiles = new List<string>();
            gpResults = new List<string>();
        }
    }
}
