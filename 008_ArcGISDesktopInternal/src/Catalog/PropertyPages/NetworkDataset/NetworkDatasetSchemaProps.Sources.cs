namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal sealed partial class NetworkDatasetSchemaProps
    {
        /// <summary>
        /// The schemas of the dataset's source tables, under the name the evaluator context reads them by.
        /// </summary>
        internal NDSchemaSource[] DataSourceSchemaItemStructs => SchemaSourceItemStructs;
    }
}
