using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
    /// <summary>
    /// What a sharing pane's details hold for all its items (title, summary, description, tags,
    /// folder and who it is shared with), and the parameters of each item's type on the active
    /// portal.
    /// </summary>
    internal abstract class SharingDetailsBase : PropertyChangedBase
    {
        public string Title { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public IList<string> Tags { get; } = new List<string>();
        public IList<string> ShareGroups { get; } = new List<string>();
        public PortalFolder Folder { get; set; }
        public bool IsShareEveryoneMode { get; set; }
        public bool IsShareWithOrgMode { get; set; }

        protected abstract IShareItemParameters CreateSharingParameters(IShareItem item, Uri portalUri);

        public IShareItemParameters GetSharingParametersForItem(IShareItem item)
        {
            return CreateSharingParameters(item, ArcGISPortalManager.Current.GetActivePortal()?.PortalUri);
        }
    }
}
