/*
 * Holds the label settings for link chart edges: whether a label shows, its font family, style,
 * type, size and colour, background colour and placement. Defaults come from LabelStyler and, for
 * placement, from IntelConstants.LinkChart.LinkPlacement.Parallel. Each property raises change
 * notification through SetProperty, is readable by anyone but settable only inside the assembly,
 * and is marked for JSON serialization.
 */
using System;
using ArcGIS.Core.CIM;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Helpers;
using static ArcGIS.Desktop.Intelligence.yFiles.Helpers.GraphStyler;
using ArcGIS.Desktop.Intelligence.yFiles.Interfaces;
using Newtonsoft.Json;
using yWorks.Layout.Organic;

namespace ArcGIS.Desktop.Intelligence.yFiles.Models
{
    /// <summary>
    /// Implements IEdgeLabelSettings with internal setters, so code outside the assembly sees these
    /// settings as read-only.
    /// </summary>
    internal sealed class EdgeLabelSettings : PropertyChangedBase, IEdgeLabelSettings
    {
        #region Private Properties
        private bool _displayLinkLabel;
        private string _labelFontFamilyName;
        private string _labelFontStyle;
        private FontType _labelFontType;
        private int _labelFontSize;
        private CIMColor _labelFontColor;
        private CIMColor _labelBackgroundColor;
        private string _labelPlacement;
        #endregion Private Properties

        #region CTORS

        /// <summary>
        /// Defaults are applied in the constructor, so a new instance is complete before any setter
        /// runs.
        /// </summary>
        public EdgeLabelSettings()
        {
            Initialize();
        }

        /// <summary>
        /// Initialize CIM Link Label Settings to defaults
        /// </summary>
        private void Initialize()
        {
            // Labels start hidden; the remaining defaults apply once the label is turned on.
            _displayLinkLabel = false;
            _labelFontFamilyName = LabelStyler.DefaultFontFamily;
            _labelFontStyle = LabelStyler.DefaultFontStyle;
            // Unspecified leaves the font type open rather than fixing a particular kind.
            _labelFontType = FontType.Unspecified;
            _labelFontSize = LabelStyler.DefaultFontSize;
            // Both colours are built by LabelStyler at construction time, giving each instance its
            // own colour objects from that call.
            _labelFontColor = LabelStyler.FontColorAsCIMColor();
            _labelBackgroundColor = LabelStyler.FontBackgroundColorAsCIMColor();
            // The placement default is the full text "Parallel to Link", so later comparisons must
            // use the constants, not a shortened form.
            _labelPlacement = IntelConstants.LinkChart.LinkPlacement.Parallel;
            
        }

        #endregion CTORS

        #region Properties
        /// <summary>
        /// Label Visibility
        /// </summary>
        [JsonProperty]
        public bool DisplayLinkLabel
        {
            get => _displayLinkLabel;
            // SetProperty stores the value and raises change notification, so bound views update
            // when this changes.
            internal set => SetProperty(ref _displayLinkLabel, value);
        }
        /// <summary>
        /// Label Font Family Name
        /// </summary>
        [JsonProperty]
        public string LabelFontFamilyName
        {
            get => _labelFontFamilyName;
            internal set => SetProperty(ref _labelFontFamilyName, value);
        }
        /// <summary>
        /// Label Font Style
        /// </summary>
        [JsonProperty]
        public string LabelFontStyle
        {
            get => _labelFontStyle;
            internal set => SetProperty(ref _labelFontStyle, value);
        }
        /// <summary>
        /// Label Font Type
        /// </summary>
        [JsonProperty]
        public FontType LabelFontType
        {
            get => _labelFontType;
            internal set => SetProperty(ref _labelFontType, value);
        }
        /// <summary>
        /// Label Font Size (used only for pro render)
        /// </summary>
        [JsonProperty]
        public int LabelFontSize
        {
            // Size is in whole units; the existing remark limits its use to the Pro rendering.
            get => _labelFontSize;
            internal set => SetProperty(ref _labelFontSize, value);
        }

        /// <summary>
        /// Label Color
        /// </summary>
        [JsonProperty]
        public CIMColor LabelFontColor
        {
            get => _labelFontColor;
            internal set => SetProperty(ref _labelFontColor, value);
        }
        /// <summary>
        /// Unlike the other properties this one has no summary; it holds the fill colour drawn
        /// behind the label text.
        /// </summary>
        [JsonProperty]
        public CIMColor LabelBackgroundColor
        {
            get => _labelBackgroundColor;
            internal set => SetProperty(ref _labelBackgroundColor, value);
        }
        /// <summary>
        /// Label Placement
        /// </summary>
        [JsonProperty]
        public string LabelPlacement
        {
            // Holds one of the LinkPlacement strings, such as "Perpendicular to Link"; any other
            // text is stored without a check.
            get => _labelPlacement;
            internal set => SetProperty(ref _labelPlacement, value);
        }
        #endregion Properties
    }
}
