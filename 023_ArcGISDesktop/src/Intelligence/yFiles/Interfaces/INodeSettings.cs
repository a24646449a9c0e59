/*
 * Declares read-only node display settings: frame visibility, symbology type, override symbol
 * sources (an XML string or a tuple of two image sources plus background color), and an overview
 * color with its override flag.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Mapping;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.yFiles.Interfaces
{
    /// <summary>
    /// Exposes getters only, so implementers supply every value and callers cannot change them.
    /// </summary>
    interface INodeSettings 
    {
        #region Public properties

        bool DisplayNodeFrame { get; }

        LinkChartNodeSymbologyType NodeSymbologyType { get; }

        string OverrideSymbolReferenceXml { get; }

        (ImageSource smallSymbolImageSource, ImageSource largeSymbolImageSource, CIMColor backgroundColor) OverrideSymbolImageSources { get; }

        bool OverrideOverviewSymbolColor { get; }

        CIMColor OverviewSymbolColor { get; }

        #endregion Public properties
    }
}
