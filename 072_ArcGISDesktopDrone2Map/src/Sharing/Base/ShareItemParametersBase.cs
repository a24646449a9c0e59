/*
 * Holds the settings for sharing one item to a portal, such as title, tags, groups, sharing mode,
 * summary, description and target folder, while subclasses supply the service and upload types.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
    internal abstract class ShareItemParametersBase : PropertyChangedBase, IShareItemParameters
    {
        private IList<string> _shareGroups;
        private IList<string> _tags;

        internal ShareItemParametersBase(IShareItem shareItem, Uri portalUri, bool autoAddToCatalog = false)
        {
            ShareItem = shareItem;
            if (portalUri != null)
            {
                // A new Uri is built from the argument's string form; with no argument, PortalUri
                // stays null.
                PortalUri = new Uri(portalUri.ToString());
            }

            AutoAddToCatalog = autoAddToCatalog;
        }

        public IShareItem ShareItem { get; }

        /// <summary>
        /// With no share item the label is empty, so PropertiesLabel becomes a leading space plus
        /// the properties text.
        /// </summary>
        public string Label => ShareItem?.Label ?? string.Empty;
        public string PropertiesLabel => Label + " " + Strings.Properties;
        public string Title { get; set; }

        public abstract ServiceContracts.D2MServiceType ServiceType { get; }
        public abstract D2MUploadItemType UploadType { get; }

        /// <summary>
        /// Both lists are created empty on first read, so callers never get null and can add to
        /// them directly.
        /// </summary>
        public IList<string> Tags => _tags ?? (_tags = new List<string>());
        public IList<string> ShareGroups => _shareGroups ?? (_shareGroups = new List<string>());

        public bool IsShareEveryoneMode { get; set; }
        public bool IsShareWithOrgMode { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public PortalFolder Folder { get; set; }
        public Uri PortalUri { get; }
        public bool AutoAddToCatalog { get; set; }
    }
}
