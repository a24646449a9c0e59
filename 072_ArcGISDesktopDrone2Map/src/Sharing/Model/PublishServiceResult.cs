using ArcGIS.Desktop.Drone2Map.Scheduling.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// What publishing an item gave: the portal item of the service made, or the error that
    /// stopped it.
    /// </summary>
    internal class PublishServiceResult : ISchedulerResult
    {
        public IShareItem ShareItem { get; set; }

        public bool IsError { get; set; }

        public bool WasCancelled { get; set; }

        public string Message { get; set; }

        public string ItemId { get; set; }

        public string ItemUrl { get; set; }

        public string PortalItemName { get; set; }

        public Base.ShareServiceBase.ServiceStub Service { get; set; }
    }
}
