namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// A service published for a web map: the portal item it made and the share item and
    /// parameters it was published from, from which the map's layers are read.
    /// </summary>
    internal class WebMapServiceItem
    {
        public WebMapServiceItem(string itemId, IShareItem shareItem, IShareItemParameters shareItemParameters)
        {
            ItemId = itemId;
            ShareItem = shareItem;
            ShareItemParameters = shareItemParameters;
        }

        public string ItemId { get; }

        public IShareItem ShareItem { get; }

        public IShareItemParameters ShareItemParameters { get; }
    }

    /// <summary>
    /// A service published for a web scene.
    /// </summary>
    internal class WebSceneServiceItem : WebMapServiceItem
    {
        public WebSceneServiceItem(string itemId, IShareItem shareItem, IShareItemParameters shareItemParameters)
            : base(itemId, shareItem, shareItemParameters)
        {
        }
    }
}
