using Newtonsoft.Json;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema
{
    /// <summary>
    /// One attribute of an inspected feature, serialized with short JSON keys to keep the stored
    /// record compact.
    /// </summary>
    internal class InspectionFeatureAttibuteValue
    {
        /// <summary>
        /// Gets or sets the id of the field.
        /// </summary>
        [JsonProperty(PropertyName = "fid")]
        public string FieldId;

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        [JsonProperty(PropertyName = "n")]
        public string FieldName;

        /// <summary>
        /// Gets or sets the type of the field value.
        /// </summary>
        [JsonProperty(PropertyName = "t")]
        [JsonConverter(typeof(InspectionFieldTypeJsonConverter))]
        public InspectionFieldAttributeType FieldType;

        /// <summary>
        /// Backing field so the setter can normalize whole numbers before storing them.
        /// </summary>
        private object _value;

        /// <summary>
        /// Gets or sets the value of the field.
        /// </summary>
        [JsonProperty(PropertyName = "v")]
        public object Value
        {
            get { return _value; }
            set
            {
                // handle long to int conversion
                if (value is long v && v >= int.MinValue && v <= int.MaxValue)
                {
                    // Json.NET reads JSON whole numbers as long, so those that fit are narrowed here so that
                    // code unboxing the value as int works after a round trip.
                    _value = (int)v;
                }
                else
                {
                    // Everything else, including null, doubles and strings, is kept unchanged.
                    _value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the coded domain value.
        /// </summary>
        [JsonProperty("d_v")]
        public int? DomainValue;
    }
}
