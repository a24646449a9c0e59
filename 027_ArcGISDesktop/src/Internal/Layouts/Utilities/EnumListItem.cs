namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
    /// <summary>
    /// One row of an <see cref="EnumList{T}"/>: an enum value and the localized label shown for it.
    /// </summary>
    internal class EnumListItem<T>
    {
        public EnumListItem(T value, string label)
        {
            Value = value;
            Label = label;
        }

        public T Value { get; }

        public string Label { get; }
    }
}
