using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// A web map made of the services that its layers' share items publish; it has no data of its
    /// own, so it can always be shared, and there is one of it in a share.
    /// </summary>
    internal class WebMapShareItem : ShareItemBase
    {
        public override string Id => nameof(WebMapShareItem);

        public override Task<bool> IsShareDataValidAsync() => Task.FromResult(true);
    }
}
