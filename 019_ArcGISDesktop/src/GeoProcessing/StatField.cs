namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// One row of a field's statistics in the data engineering pane: a statistic's name and value, or for a
    /// categoric field a category and its count.
    /// </summary>
    internal sealed class StatField
    {
        public StatField(string name, string value, bool isCategory)
        {
            Name = name;
            Value = value;
            IsCategory = isCategory;
        }

        public string Name { get; }

        public string Value { get; }

        public bool IsCategory { get; }

        /// <summary>A statistic that the engine gave no value (null in its JSON) is not listed.</summary>
        internal bool CheckValue() => !string.IsNullOrEmpty(Value);
    }
}
