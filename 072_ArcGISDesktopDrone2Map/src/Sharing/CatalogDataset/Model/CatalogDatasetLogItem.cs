namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    /// <summary>
    /// One status line of a catalog dataset operation; lines with the same grouping id are one
    /// entry whose status moves on (running, then done or failed).
    /// </summary>
    internal class CatalogDatasetLogItem
    {
        public CatalogDatasetLogItem(string groupingID, CatalogDatasetLogMessageType logMessageType, string statusMsg, string shortMsg, bool succeeded, CatalogDatasetMessageType messageType)
        {
            GroupingID = groupingID;
            LogMessageType = logMessageType;
            StatusMsg = statusMsg;
            ShortMsg = shortMsg;
            Succeeded = succeeded;
            MessageType = messageType;
        }

        public string GroupingID { get; }

        public CatalogDatasetLogMessageType LogMessageType { get; }

        public string StatusMsg { get; }

        public string ShortMsg { get; }

        public bool Succeeded { get; }

        public CatalogDatasetMessageType MessageType { get; }
    }
}
