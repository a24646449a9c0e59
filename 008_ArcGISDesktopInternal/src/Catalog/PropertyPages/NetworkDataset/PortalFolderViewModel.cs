/*
 * Holds a folder's name, ID, alias and new-folder flag, all settable after construction.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class PortalFolderViewModel
    {
        #region Constructor
        internal PortalFolderViewModel(string name, string folderID, string alias = null, bool isNewFolder = false)
        {
            Name = name;
            FolderID = folderID;
            IsNewFolder = isNewFolder;
            // The alias falls back to the name when none is given, so it is only null if the name
            // is.
            Alias = alias ?? name;
        }
        #endregion

        #region Properties

        public string Name { get; set; }
        public string FolderID { get; set; }
        public bool IsNewFolder { get; set; }
        public string Alias { get; set; }

        #endregion
    }
}
