namespace ArcGIS.Desktop.Mapping.Controls
{
    /// <summary>
    /// The view that the Symbol Picker will use to display its groups and symbols.
    /// </summary>
    public enum SymbolPickerViewOption
    {
        /// <summary>
        /// A simple view with a large square displaying one symbol and two buttons to traverse through a group of symbols.
        /// </summary>
        Icons,

        /// <summary>
        /// An expanded view with list of groups at the top, and a resizable panel at the bottom to display symbols.
        /// </summary>
        List,

        /// <summary>
        /// A collapsed view with list of groups at the top, and a resizable list at the bottom to display symbols.
        /// </summary>
        Compact
    }

    /// <summary>
    /// An enumeration indicating the way to group symbol items. 
    /// </summary>
    public enum SymbolPickerGroupOption
    {
        /// <summary>
        /// Symbol items are not grouped in any way.
        /// </summary>
        None,

        /// <summary>
        /// Symbol items are listed by the style that they are contained in.
        /// </summary>
        Style,

        /// <summary>
        /// Symbol items are listed by the categories that they belong.
        /// </summary>
        Category
    }

    /// <summary>
    /// An enumeration indicating the property of symbols to sort by.
    /// </summary>
    public enum SymbolPickerSortOption
    {
        /// <summary>
        /// Symbol items are not sorted in any way.
        /// </summary>
        None,

        /// <summary>
        /// Symbol items are sorted by ID (numerically).
        /// </summary>
        ID,

        /// <summary>
        /// Symbol items are sorted alphabetically by name.
        /// </summary>
        Name
    }
}
