using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Holds upload information for adding an item to a portal.
    /// </summary>
    public class UploadDefinition
    {
        /// <summary>
        /// URL to POST to - defines username when Add Item is called.
        /// </summary>
        public string PortalURL { get; set; }

        /// <summary>
        /// Actual Item to upload, complete with full file path to it on disk.
        /// See <see cref="Item"/> for more info.
        /// </summary>
        public Item ItemToUpload { get; set; }

        /// <summary>
        /// File name thumbnail file as seen from the Portal.
        /// </summary>
        public string Thumbnail { get; set; }

        /// <summary>
        /// List of tags.  Passes as comma separated values to portal.
        /// </summary>
        public string[] Tags { get; set; }

        /// <summary>
        /// ID string of folder if passed as ID.
        /// If passed, FolderName is ignored if also passed.
        /// </summary>
        public string FolderID { get; set; }

        /// <summary>
        /// Name of folder if passed as Name.
        /// </summary>
        public string FolderName { get; set; }

        /// <summary>
        /// Abstract description of item.  Used on search page and near top of item details
        /// </summary>
        public string Summary { get; set; }

        /// <summary>
        /// Full description of item.  Fully expanded view with links on details page.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Text relaying who has worked on item and who has provided data, requires attribution
        /// </summary>
        public string Credits { get; set; }

        /// <summary>
        /// Boolean to state to Create folder if it not yet present
        /// </summary>
        public bool CreateFolderIfNotPresent { get; set; }

        /// <summary>
        /// Constructor for minimal info on upload item
        /// </summary>
        /// <param name="portalURL">PortalURL includes the Username</param>
        /// <param name="itemToUpload">File to be uploaded</param>
        /// <param name="tags">tags to be assigned to item as an array of strings</param>
        public UploadDefinition(string portalURL, Item itemToUpload, string[] tags)
        {
            // Only the URL, the item and the tags are required. Every other field is left null for
            // the caller to fill in.
            PortalURL = portalURL;
            ItemToUpload = itemToUpload;
            Thumbnail = null;
            Tags = tags;
            FolderID = null;
            FolderName = null;
            Summary = null;
            Description = null;
            Credits = null;
            // The default is to create the target folder when it does not exist yet.
            CreateFolderIfNotPresent = true;
        }
    }
}
