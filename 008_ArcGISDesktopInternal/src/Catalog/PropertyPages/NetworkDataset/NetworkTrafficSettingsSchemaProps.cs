/*
 * Copies the base network dataset schema properties from another instance and adds a settable slot
 * for a traffic data model.
 */
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal sealed class NetworkTrafficSettingsSchemaProps : DENetworkDatasetSchemaPropsBase
    {
        internal NetworkTrafficSettingsSchemaProps(DENetworkDatasetSchemaPropsBase otherBase)
            : base(otherBase)
        {
            // no-op
        }

        internal TrafficData TrafficDataModel { get; set; }
    }
}
