/*
 * Plain settable data holders: a data path, and a nested Source type grouping toolbox, tool,
 * client, command line and local projects.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.GeoProcessing.Loaders
{
    internal class PackagedToolInfo
    {
        internal class Source
        {
            public string Toolbox { get; set; }
            public string Tool { get; set; }
            public string Client { get; set; }
            public string CommandLine { get; set; }
            /// <summary>
            /// Starts null until a list is assigned, so callers must set it before adding items.
            /// </summary>
            public List<string> LocalProjects { get; set; }
        }

        public string DataPath { get; set; }
    }
}
