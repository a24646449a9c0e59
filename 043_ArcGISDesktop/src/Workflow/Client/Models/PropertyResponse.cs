/*
 * Carries a property's identifier and value as strings. The constructor leaves the data type and
 * unique id null when they are omitted.
 */
namespace ArcGIS.Desktop.Workflow.Client.Models
{
    public class PropertyResponse
    {
        public string Identifier { get; set; }

        public string Value { get; set; }

        public string DataType { get; set; }

        public string UniqueId { get; set; }

        /// <summary>
        /// The arguments are stored without checks, so any of them may be null.
        /// </summary>
        public PropertyResponse(string identifier, string value, string dataType = null, string uniqueId = null)
        {
            Identifier = identifier;
            Value = value;
            DataType = dataType;
            UniqueId = uniqueId;
        }
    }
}
