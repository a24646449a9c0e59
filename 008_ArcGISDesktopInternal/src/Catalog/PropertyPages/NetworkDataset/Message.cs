/*
 * Holds one message as a pair of strings: a description and a type.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal sealed class Message
    {
        public string description { get; set; }
        public string type { get; set; }
    }
}
