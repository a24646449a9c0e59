namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>A display theme offered in the cube's galleries: its id (Name), the text shown (ShortName),
    /// its category, preview image and tooltip, and which cube field it reads (STCFieldType). Field is the
    /// layer field it was matched to; IsThemeEnabled follows the variables the cube holds.</summary>
    internal class DisplayThemeGal
    {
        public DisplayThemeGal(string name, string shortName, string description, string themeCategory,
                               string previewImage, string tooltipMsg, FieldNameType stcFieldType)
        {
            Name = name;
            ShortName = shortName;
            Description = description;
            ThemeCategory = themeCategory;
            PreviewImage = previewImage;
            TooltipMsg = tooltipMsg;
            STCFieldType = stcFieldType;
        }

        public string Name { get; }
        public string ShortName { get; private set; }
        public string Description { get; }
        public string ThemeCategory { get; }
        public string PreviewImage { get; }
        public string TooltipMsg { get; }
        public FieldNameType STCFieldType { get; }
        public ArcGIS.Desktop.Mapping.FieldDescription Field { get; set; }
        public bool IsThemeEnabled { get; set; } = true;

        /// <summary>Adds the related variable's name to the shown text, as in "Value (itself)".</summary>
        public void UpdateShorName(string extraName)
        {
            ShortName = $"{ShortName} ({extraName})";
        }
    }
}
