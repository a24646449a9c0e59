/*
 * Keeps one shared table, keyed by component ID, of server object extension controls registered
 * under a framework category. The constructor fills it with empty entries from that category,
 * except in test mode. GetServiceExtension creates a component's control pair on its first request
 * and returns the stored pair afterwards.
 */
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing
{
    internal class ServerObjectExtensionDefinition
    {
        public string Id { get; set; }

        public Tuple<EmbeddableControl, UserControl> Extension { get; set; }
    }

    internal class ServerObjectExtensionsTable : Dictionary<string, ServerObjectExtensionDefinition>
    {
        public static string SharingServiceExtensionsCategory = "esri_sharing_ServerObjectExtensions_Controls";
        /// <summary>
        /// Built once by the static initializer, so the category is read when the class is first
        /// used.
        /// </summary>
        static readonly ServerObjectExtensionsTable _instance = new ServerObjectExtensionsTable();

        public static ServerObjectExtensionsTable Instance => _instance;

        private ServerObjectExtensionsTable() 
        {
            if (!FrameworkApplication.TestMode)
            {
                foreach (var row in Categories.GetComponentElements(SharingServiceExtensionsCategory))
                {
                    var id = row.ID;
                    if (!string.IsNullOrEmpty(id))
                    {
                        // Add throws if the category lists the same ID twice.
                        Add(id, new ServerObjectExtensionDefinition() { Id = id, Extension = null });
                    }
                }
            }
        }

        public Tuple<EmbeddableControl, UserControl> GetServiceExtension(string componentId)
        {
            // Throws KeyNotFoundException for an unregistered ID, which is every ID in test mode.
            var def = this[componentId];
            // lazy load extensions as needed
            if (def.Extension == null)
            {
                var componentResult = EmbeddableControl.Create(componentId, SharingServiceExtensionsCategory, null);
                // Storing the pair on the entry makes later calls reuse these same control
                // instances.
                def.Extension = new Tuple<EmbeddableControl, UserControl>(componentResult.Item1, componentResult.Item2);
            }
            return def.Extension;
        }
    }
}
