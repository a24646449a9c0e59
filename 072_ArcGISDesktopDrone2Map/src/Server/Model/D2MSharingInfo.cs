namespace ArcGIS.Desktop.Drone2Map.Server.Model
{
    // this is kept in sync with D2MSharingInfo in util
    internal struct D2MSharingInfo
    {
        /// <summary>
        /// The fields are laid out to match the util copy of this struct, so add, remove or reorder
        /// them in both places together.
        /// </summary>
        public string ItemPath;
        public D2MUploadItemType ItemType;
        public string FolderId;
        public string Description;
        public string Summary;
        public string Tags;
        public string Title;
    }
}
