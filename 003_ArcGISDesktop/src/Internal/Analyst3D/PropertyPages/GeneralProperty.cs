namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
    /// <summary>
    /// The GeneralProperty class is a simple class used as an intermediate for displaying extended dataset properties
    /// that require mutliple names or values for a single property.
    /// </summary>
    internal class GeneralProperty
    {
        /// <summary>
        /// Every argument is optional, so an instance with no label or value is allowed; both stay
        /// null.
        /// </summary>
        public GeneralProperty(string label=null, string value=null, bool subProperty=false)
        {
            Label = label;
            Value = value;
            IsSubProperty = subProperty;
        }

        /// <summary>
        /// The label for the property.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Provides a formatted label with the appropriate indentation for subproperties.
        /// </summary>
        public string FormatedLabel
        {
            get
            {
                // A sub-property is shown beneath its parent with a two-space prefix. A null label
                // on a sub-property gives just the two spaces.
                return IsSubProperty ? "  " + this.Label : Label;
            }
        }
        /// <summary>
        /// The value for the property.
        /// </summary>
        public string Value { get; set; }
        
        /// <summary>
        /// Whether the property is a subproperty of an existing property.
        /// </summary>
        public bool IsSubProperty { get; set; }

        public override string ToString()
        {
            // Tab-separated, for example "Tile Size\t100". A null label or value becomes empty
            // text, and the indent is not included.
            return Label + "\t" + Value;
        }
    }
}
