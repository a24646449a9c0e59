/*
 * Groups label styling settings: font name, type and style; colors for text, background, halo and
 * halo outline; and integer sizes for text, halo and outline width. Colors are stored here as
 * strings.
 */
namespace ArcGIS.Desktop.Defense.ClearingGrids.Models
{
    public class StylingOptionsModel
    {
        public string LabelFontName { get; set; }
        public string LabelFontType { get; set; }
        public string LabelFontStyleName { get; set; }
        public string LabelColor { get; set; }
        public string LabelBackgroundColor { get; set; }
        public int LabelSize { get; set; }
        public int LabelHaloSize { get; set; }
        public string LabelHaloColor { get; set; }
        public string LabelHaloOutlineColor { get; set; }
        public int LabelHaloOutlineWidth { get; set; }
    }
}
