using System.IO;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// A source (or output) the General page offers: a layer or standalone table of a map, or a
    /// dataset on disk given by its path together with the map it is to be added to.
    /// </summary>
    internal class DESelectorSource
    {
        public DESelectorSource(string path, Map map)
        {
            URI = path ?? "";
            Name = Path.GetFileName(URI.TrimEnd('\\', '/'));
            Map = map;
            IsDataset = true;
        }

        public DESelectorSource(Layer layer)
        {
            MapMember = layer;
            URI = layer.URI;
            Name = layer.Name;
            Map = layer.Map;
        }

        public DESelectorSource(StandaloneTable table)
        {
            MapMember = table;
            URI = table.URI;
            Name = table.Name;
            Map = table.Map;
        }

        public string Name { get; }

        /// <summary>
        /// The dataset's path, or the map member's URI.
        /// </summary>
        public string URI { get; }

        public Map Map { get; set; }

        /// <summary>
        /// True for a dataset on disk, false for a map member.
        /// </summary>
        public bool IsDataset { get; }

        /// <summary>
        /// The layer or standalone table; null for a dataset on disk.
        /// </summary>
        public MapMember MapMember { get; }
    }
}
