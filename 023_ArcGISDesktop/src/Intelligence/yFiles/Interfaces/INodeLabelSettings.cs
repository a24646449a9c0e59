using ArcGIS.Core.CIM;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.yFiles.Interfaces
{
    /// <summary>
    /// Read-only label settings for the nodes of one entity source map.
    /// </summary>
    internal interface INodeLabelSettings
    {
        bool DisplayNodeLabel { get; }

        string LabelFontFamilyName { get; }

        string LabelFontStyle { get; }

        FontType LabelFontType { get; }

        int LabelFontSize { get; }

        CIMColor LabelFontColor { get; }

        Typeface LabelTypeface { get; }
    }
}
