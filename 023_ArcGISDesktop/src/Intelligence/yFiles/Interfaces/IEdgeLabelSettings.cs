using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.yFiles.Interfaces
{
    /// <summary>
    /// Read-only label settings for the links of one relation map.
    /// </summary>
    internal interface IEdgeLabelSettings
    {
        bool DisplayLinkLabel { get; }

        string LabelFontFamilyName { get; }

        string LabelFontStyle { get; }

        FontType LabelFontType { get; }

        int LabelFontSize { get; }

        CIMColor LabelFontColor { get; }

        CIMColor LabelBackgroundColor { get; }

        string LabelPlacement { get; }
    }
}
