namespace ArcGIS.Desktop.Mapping.Controls
{
    /// <summary>
    /// The style filter of a symbol search: all system styles, or one style (by its path), or none named.
    /// </summary>
    public class SymbolSearcherSearchFilter
    {
        public SymbolSearcherSearchFilter(bool isAllSystemStyles = false, StyleProjectItem style = null)
        {
            IsAllSystemStyles = isAllSystemStyles;
            Path = style?.Path;
        }

        public bool IsAllSystemStyles { get; }

        public string Path { get; }
    }
}
