/*
 * Holds the nested cache details read by TrafficStatus.PrintImportantInfo: update and window
 * times, file and region lists, elapsed times, location counts and the last update's messages.
 */
using System.Text.Json;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal sealed class TrafficCacheStatus
    {
        /// <summary>
        /// This and the two window fields are read as Unix milliseconds and shown in local time;
        /// zero is printed as none.
        /// </summary>
        public long lastUpdatedTime { get; set; }
        public long startTimeWindow { get; set; }
        public long endTimeWindow { get; set; }
        public string[] lastCreatedFileNames { get; set; }
        public string[] lastRemovedFileNames { get; set; }
        public long lastDecodingElapsedTime { get; set; }
        public long lastUpdatedElapsedTime { get; set; }
        /// <summary>
        /// PrintImportantInfo needs this to be non-null, though an empty array is accepted.
        /// </summary>
        public Message[] lastUpdatedMessages { get; set; }
        public ulong roadClosuresLocationsCount { get; set; }
        public ulong speedsLocationsCount { get; set; }
        public string[] selectedTrafficDataRegions { get; set; }
    }
}
