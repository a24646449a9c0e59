/*
 * Holds how link chart nodes are drawn: whether a frame shows, which symbology type applies, an
 * override symbol given as a reference XML string with matching small and large image sources and
 * a background colour, and a colour for the overview symbol. Defaults use map symbology, an empty
 * override, and the NullImageSource images from ImageSourceUtilities. Change notification goes
 * through SetProperty on every setter, and the image tuple is left out of JSON, so it is not
 * restored from saved settings.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Intelligence.Models;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.yFiles.Interfaces;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Intelligence.yFiles.Models
{
    /// <summary>
    /// Implements INodeSettings; only OverviewSymbolColor has a public setter, the rest can only be
    /// changed inside the assembly.
    /// </summary>
    internal sealed class NodeSettings : PropertyChangedBase, INodeSettings
    {
        #region Private Properties
        private bool _displayNodeFrame;
        private LinkChartNodeSymbologyType _nodeSymbologyType;
        private string _overrideSymbolReferenceXml;
        /// <summary>
        /// One tuple holds both image sizes and the background colour so they are replaced together
        /// in a single assignment and a single notification.
        /// </summary>
        private (ImageSource smallSymbolImageSource, ImageSource largeSymbolImageSource, CIMColor backgroundColor) _overrideSymbolImageSources;
        
        private bool _overrideOverviewSymbolColor;
        /// <summary>
        /// Initialized at the field, which runs before the constructor body, so Initialize does not
        /// need to set it; the default is a light grey.
        /// </summary>
        private CIMColor _overviewSymbolColor = CIMColor.CreateRGBColor(230, 230, 230, 100);

        #endregion Private Properties

        #region CTORS

        public NodeSettings()
        {
            Initialize();
        }

        /// <summary>
        /// Initialize CIM Node Settings to defaults
        /// </summary>
        private void Initialize()
        {
            _displayNodeFrame = false;
            // Nodes start with map symbology, so the override symbol fields matter only when the
            // type is changed.
            _nodeSymbologyType = LinkChartNodeSymbologyType.MapSymbology;
            // An empty string, not null, marks that no override symbol is set.
            _overrideSymbolReferenceXml = String.Empty;
            // Placeholder images and colour from NullImageSource fill the tuple so readers never
            // find null image sources in a new instance.
            _overrideSymbolImageSources = (ImageSourceUtilities.NullImageSource.DefaultImageSource, ImageSourceUtilities.NullImageSource.HighlightedImageSource, ImageSourceUtilities.NullImageSource.AverageColor);
        }

        #endregion CTORS

        #region Properties
        /// <summary>
        /// Node Frame Visibility
        /// </summary>
        [JsonProperty]
        public bool DisplayNodeFrame
        {
            get => _displayNodeFrame;
            internal set => SetProperty(ref _displayNodeFrame, value);
        }
        
        /// <summary>
        /// Node Symbology Type
        /// </summary>
        [JsonProperty]
        public LinkChartNodeSymbologyType NodeSymbologyType
        {
            get => _nodeSymbologyType;
            internal set => SetProperty(ref _nodeSymbologyType, value);
        }
        /// <summary>
        /// Node Symbol
        /// </summary>
        [JsonProperty]
        public string OverrideSymbolReferenceXml
        {
            get { return _overrideSymbolReferenceXml; }
            internal set => SetProperty(ref _overrideSymbolReferenceXml, value);
        }

        [JsonIgnore]
        public (ImageSource smallSymbolImageSource, ImageSource largeSymbolImageSource, CIMColor backgroundColor) OverrideSymbolImageSources
        {
            get { return _overrideSymbolImageSources; }
            // Assigning a new tuple replaces all three parts at once and raises a single change
            // notification.
            internal set { SetProperty(ref _overrideSymbolImageSources, value); }
        }

        /// <summary>
        /// Flag telling whether OverviewSymbolColor is used in place of the normal overview colour;
        /// it starts false.
        /// </summary>
        public bool OverrideOverviewSymbolColor
        {
            get => _overrideOverviewSymbolColor;
            internal set => SetProperty(ref _overrideOverviewSymbolColor, value); 
        }

        public CIMColor OverviewSymbolColor {
            get => _overviewSymbolColor;
            set => SetProperty(ref _overviewSymbolColor, value);
        }
        #endregion Properties
    }
}
