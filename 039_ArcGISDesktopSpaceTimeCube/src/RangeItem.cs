using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>An entry of the range combo box: the layer field that the range filter reads, shown by its
    /// alias, and the range theme that field belongs to.</summary>
    internal class RangeItem : ComboBoxItem
    {
        public RangeItem(DisplayThemeGal theme, FieldDescription field) : base(field?.Alias, null, theme?.TooltipMsg)
        {
            Theme = theme;
            Field = field;
        }

        public DisplayThemeGal Theme { get; }
        public FieldDescription Field { get; }
    }
}
