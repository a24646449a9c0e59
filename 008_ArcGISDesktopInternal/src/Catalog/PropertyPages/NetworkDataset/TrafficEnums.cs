/*
 * Live traffic standards and kinds of traffic feed update; OpenLR and None are the defaults.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum LiveTrafficStandard
    {
        OpenLR, TMC
    }

    internal enum TrafficFeedUpdateType
    {
        None, Directory, GPServiceAuthorizedByPortal, GPServiceAuthorizedByCredentials
    }
}
