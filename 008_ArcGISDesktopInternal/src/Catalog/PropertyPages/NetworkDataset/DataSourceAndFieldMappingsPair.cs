/*
 * Pairs a data schema source package with the directions field mappings shown for it.
 */
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Record equality compares the collection by reference, so pairs match only when sharing one
    /// collection.
    /// </summary>
    internal record DataSourceAndFieldMappingsPair(DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage, ObservableCollection<DirectionsFieldMappingNetworkSourceViewModel> fieldMappings);
}//DataSourceAndFieldMappingsPair
