using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// A web scene made of the services that its layers' share items publish; it has no data of
    /// its own, so it can always be shared, and there is one of it in a share.
    /// </summary>
    internal class WebSceneShareItem : ShareItemBase
    {
        public override string Id => nameof(WebSceneShareItem);

        public override Task<bool> IsShareDataValidAsync() => Task.FromResult(true);
    }
}
