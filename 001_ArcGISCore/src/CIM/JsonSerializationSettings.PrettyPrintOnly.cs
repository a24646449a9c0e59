namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Defines the settings to use when serializing json strings.
    /// </summary>
    public sealed class JsonSerializationSettings
    {
        /// <summary>
        /// Creates a new instance of the JsonSerializationSettings class
        /// </summary>
        public JsonSerializationSettings() { }

        /// <summary>
        /// Gets or sets whether to pretty the output json string.
        /// </summary>
        public bool PrettyPrint { get; set; } = false;
    }
}
