using System;
using System.Collections.Generic;

using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Util;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// Defines the basic parameters for the portal item properties.
    /// </summary>
    internal interface IShareItemParameters
    {
        /// <summary>
        /// Gets the item that will be shared/published online.
        /// </summary>
        IShareItem ShareItem { get; }

        /// <summary>
        /// The label to show for the item .. is the title if user-defined, otherwise item name
        /// </summary>
        string Label { get; }

        /// <summary>
        /// A title supported by Portal, generally a user-created string that uniquely identifies
        /// the shared item on Portal
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Gets the keywords to apply to the portal item.
        /// </summary>
        IList<string> Tags { get; }

        /// <summary>
        /// Gets a list of IDs for groups to apply sharing to.
        /// </summary>
        IList<string> ShareGroups { get; }

        /// <summary>
        /// Gets or sets whether or not the item should be shared/made visible to everyone
        /// </summary>
        bool IsShareEveryoneMode { get; set; }

        /// <summary>
        /// Gets or sets whether or not the item should be shared/made visible to the organization
        /// </summary>
        bool IsShareWithOrgMode { get; set; }

        /// <summary>
        /// Gets or sets the brief descriptive summary of the shared portal item.
        /// </summary>
        string Summary { get; set; }

        /// <summary>
        /// Gets or sets the detailed description of the shared portal item.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the portal location (folder) where the item will be shared.
        /// </summary>
        PortalFolder Folder { get; set; }

        /// <summary>
        /// Gets the D2M type of service to share the item as.
        /// </summary>
        D2MServiceType ServiceType { get; }

        /// <summary>
        /// Gets the FGDB Upload type.
        /// </summary>
        D2MUploadItemType UploadType { get; }

        /// <summary>
        /// Gets the current portal URI.
        /// </summary>
        Uri PortalUri { get; }

        /// <summary>
        /// Indicates if the ISharingCatalogDataset (CatalogDataset) should automatically load; this normally 
        /// brings up the D2M pane which some configurations don't want (like creating project batches). 
        /// </summary>
        bool AutoAddToCatalog { get; set; }
    }
}
