/*
 * Holds the label settings for link chart nodes: visibility, font family, style, type, size and
 * colour, plus a WPF Typeface built from the font values for display. Defaults come from
 * LabelStyler in the constructor. The family, style and type setters each rebuild the typeface
 * after storing the new value, while the typeface itself is left out of JSON so it is rebuilt
 * rather than stored. All setters are internal and raise change notification through SetProperty.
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
    /// Implements INodeLabelSettings; outside the assembly the settings can only be read.
    /// </summary>
    internal sealed class NodeLabelSettings : PropertyChangedBase, INodeLabelSettings
    {
        #region Private Properties
        private bool _displayNodeLabel;
        private string _labelFontFamilyName;
        private string _labelFontStyle;
        private FontType _labelFontType;
        private int _labelFontSize;
        private CIMColor _labelFontColor;
        private Typeface _labelTypeface;
        #endregion Private Properties

        #region CTORS

        /// <summary>
        /// Defaults are set in the constructor, but the typeface is not built there, so
        /// LabelTypeface stays null until the family, style or type setter runs.
        /// </summary>
        public NodeLabelSettings()
        {
            Initialize();
        }

        /// <summary>
        /// Initialize CIM Node Label Settings to defaults
        /// </summary>
        private void Initialize()
        {
            // Node labels start hidden, matching the edge label default.
            _displayNodeLabel = false;
            _labelFontFamilyName = LabelStyler.DefaultFontFamily;
            _labelFontStyle = LabelStyler.DefaultFontStyle;
            _labelFontType = FontType.Unspecified;
            _labelFontSize = LabelStyler.DefaultFontSize;
            // No background colour is kept for node labels, unlike EdgeLabelSettings.
            _labelFontColor = LabelStyler.FontColorAsCIMColor();
          
        }

        #endregion CTORS

        #region Properties
        /// <summary>
        /// Label Visibility
        /// </summary>
        [JsonProperty]
        public bool DisplayNodeLabel
        {
            get => _displayNodeLabel;
            internal set => SetProperty(ref _displayNodeLabel, value);
        }
        /// <summary>
        /// Label Font Family Name
        /// </summary>
        [JsonProperty]
        public string LabelFontFamilyName
        {
            get => _labelFontFamilyName;
            internal set {
                // After storing the family the typeface is rebuilt; this happens even when
                // SetProperty found the value unchanged.
                SetProperty(ref _labelFontFamilyName, value);
                UpdateTypeface();
}
        }
        /// <summary>
        /// Label Font Style
        /// </summary>
        [JsonProperty]
        public string LabelFontStyle
        {
            get => _labelFontStyle;
            internal set {
                // Style changes also rebuild the typeface, so the displayed label follows the new
                // style.
                SetProperty(ref _labelFontStyle, value);
                UpdateTypeface();
            }
        }

        /// <summary>
        /// Label Font Type
        /// </summary>
        [JsonProperty]
        public FontType LabelFontType
        {
            get => _labelFontType;
            internal set {
                // The type setter rebuilds the typeface like the family and style setters do.
                SetProperty(ref _labelFontType, value);
                UpdateTypeface();
            }
        }
        /// <summary>
        /// Label Font Size (used only for pro render)
        /// </summary>
        [JsonProperty]
        public int LabelFontSize
        {
            get => _labelFontSize;
            // Size does not take part in the typeface, so changing it does not rebuild
            // LabelTypeface.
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
        /// Label Typeface in UI
        /// </summary>
        [JsonIgnore]
        public Typeface LabelTypeface
        {
            get => _labelTypeface;
            internal set => SetProperty(ref _labelTypeface, value);
        }

        /// <summary>
        /// Builds the typeface through FontHelper.BuildTypeface from the current font values, with
        /// Arial passed as the fallback family, and assigns it through the property so listeners
        /// are notified.
        /// </summary>
        private void UpdateTypeface()
        {
            LabelTypeface = FontHelper.BuildTypeface(LabelFontFamilyName, LabelFontStyle, LabelFontStyle, IntelConstants.Fonts.Arial);
        }
        #endregion Properties
    }
}
