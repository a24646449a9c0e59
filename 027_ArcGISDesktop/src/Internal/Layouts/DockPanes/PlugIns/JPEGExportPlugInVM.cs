/*
 * Backs the JPEG export options panel: two color depths (grayscale and 24-bit), a compression
 * quality that starts at 80, a world-file toggle and a limit of 65535 pixels per side. Refresh
 * loads saved JPEGFormat settings for the map or layout pane and re-raises the bound properties.
 * For layouts it then calls UpdateLayoutWidthHeight, which converts the page size to inches,
 * derives the highest resolution that keeps both sides under the limit and builds the pixel-size
 * text. Refresh, UpdateLayoutWidthHeight and QueryFailureExplanation all write
 * _failureExplanation, and QueryFailureExplanation reports it. Element and layout changes
 * re-choose the map frame.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using Units = ArcGIS.Core.Geometry.Unit;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
    internal class JPEGExportPlugInVM : GeoExportPlugInVMBase
    {
        #region Fields

        /// <summary>
        /// Pixel limit per side, used both for the map width and height caps and for the layout
        /// resolution cap.
        /// </summary>
        private const double c_maxPixels = 65535.0;

        private ColorDepthItem _colorDepth;

        private ObservableCollection<ColorDepthItem> _colorDepths = new ObservableCollection<ColorDepthItem>();

        /// <summary>
        /// Starts at Int32.MaxValue, so there is no cap until a layout page has been measured.
        /// </summary>
        private int _maxResolution = Int32.MaxValue;

        #endregion

        #region ctor
        public JPEGExportPlugInVM() : base()
        {
            _colorDepths.Clear();
            _colorDepths.Add(new ColorDepthItem(JPEGColorMode.ClrgbGrayScale));
            _colorDepths.Add(new ColorDepthItem(JPEGColorMode.Clrgb24bit));


            // 24-bit, at index 1, is the default.
            _colorDepth = ColorDepths[1];

            JPEGQuality = 80;

            // Caps the base class's map export width and height at the pixel limit.
            _maxHeight = _maxWidth = c_maxPixels;

            ActiveLayoutViewChangedEvent.Subscribe(OnActiveLayoutChanged);
            ElementEvent.Subscribe(OnElementEvent);
        }
        private void OnElementEvent(ElementEventArgs args)
        {
            if (args?.Hint == ElementEventHint.PropertyChanged)
            {
                ChooseMapFrame(MapFrameName == null ? "" : MapFrameName);
                NotifyPropertyChanged(() => IsWorldFileEnabled);
                NotifyPropertyChanged(() => IsMapFrameComboEnabled);
            }
        }
        #endregion
        internal override string Caption
        {   
            get
            {
                return Properties.Resources.TextSymbolProperties;
            }
        }

        internal override void OnShow(bool show)
        {
        
        }

        /// <summary>
        /// Maps a saved mode to the matching list entry, so the selection is the same instance as a
        /// combo item. Any mode other than grayscale maps to the 24-bit entry. If the list holds
        /// fewer than two items, a new item is built instead.
        /// </summary>
        private ColorDepthItem GetColorDepthItem(JPEGColorMode mode)
        {
            if ((_colorDepths?.Count ?? 0) < 2)
                return new ColorDepthItem(mode);
            if (mode==JPEGColorMode.ClrgbGrayScale)
                return _colorDepths[0];
            return _colorDepths[1];
        }


        /// <summary>
        /// _failureExplanation is cleared first, so only the checks in this run (and the layout
        /// recalculation it starts) can set it.
        /// </summary>
        internal override void Refresh(ExportPane exportPane, bool initialize, ExportFormat exportSettings)
        {
            _activePane = exportPane;
            _failureExplanation = "";
            _initialized = false; // dont reset the export settings until comboboxs are loaded

            if (exportPane == ExportPane.Map)
            {
                NotifyPropertyChanged(() => Units);
                NotifyPropertyChanged(() => LockAspectRatio);
                NotifyPropertyChanged(() => AspectRatioEnabled);
                NotifyPropertyChanged(() => Width);
                NotifyPropertyChanged(() => Height);
                if (initialize && exportSettings != null)
                {
                    // exportSettings must be a JPEGFormat; any other type makes the as-cast null
                    // and the access throws.
                    ColorDepth = GetColorDepthItem((exportSettings as JPEGFormat).ColorMode);
                    JPEGQuality = (exportSettings as JPEGFormat).ImageCompressionQuality;
                    NotifyPropertyChanged(() => ColorDepth);
                    NotifyPropertyChanged(() => JPEGQuality);
                }
                // A side of exactly 65535 already counts as too large, because the test uses >=.
                if (Width >= c_maxPixels || Height >= c_maxPixels)
                {
                    _failureExplanation = Resources.JPEGExportResolutionError;
                }
                NotifyPropertyChanged(() => Resolution);
                NotifyPropertyChanged(() => CanPreview);
                if (_map?.IsScene ?? false)
                {
                    HasWorldFile = false;
                }
            }
            else if (exportPane == ExportPane.Layout)
            {

                if (initialize)
                {
                    if (exportSettings != null)
                    {
                        Resolution = exportSettings.Resolution;
                        ColorDepth = GetColorDepthItem((exportSettings as JPEGFormat).ColorMode);
                        JPEGQuality = (exportSettings as JPEGFormat).ImageCompressionQuality;
                        NotifyPropertyChanged(() => ColorDepth);
                        NotifyPropertyChanged(() => JPEGQuality);
                        // The world-file setting is read from saved settings only on the layout
                        // pane.
                        HasWorldFile = (exportSettings as JPEGFormat).HasWorldFile;
                        NotifyPropertyChanged(() => HasWorldFile);
                    }
                    else
                    {
                        Resolution = 300;
                    }

                }

                if (_layout != null)
                {
                    ChooseMapFrame("");
                    Connect();
                }
                else
                {
                    // Without a layout, _layoutResolution overrides the resolution set above.
                    Resolution = _layoutResolution;
                }
                // Called after the resolution is settled. It is async void and not awaited, so its
                // results, including any error text, may arrive after Refresh returns.
                UpdateLayoutWidthHeight();
                NotifyPropertyChanged(() => Resolution);
                NotifyPropertyChanged(() => MapFrameName);
            }
            NotifyPropertyChanged(() => ExportLayout);
            NotifyPropertyChanged(() => ExportMap);
            NotifyPropertyChanged(() => IsColorManagementEnabled);
            NotifyPropertyChanged(() => ResolutionTooltip);
            NotifyPropertyChanged(() => IsWorldFileEnabled);
            NotifyPropertyChanged(() => HasWorldFile);


            _initialized = true;
        }
        internal override void _layout_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Elements")
            {
                NotifyPropertyChanged(() => IsWorldFileEnabled);
                NotifyPropertyChanged(() => IsMapFrameComboEnabled);
                string oldName = MapFrameName;
                MapFrameName = "";
                ChooseMapFrame(oldName);
            }
        }
        #region Properties

        public int MaxResolution
        {
            get { return _maxResolution; }
            set { SetProperty(ref _maxResolution, value, () => MaxResolution); }
        }
        /// <summary>
        /// Returns without changes if there is no layout or page. Example: an 8.5 x 11 inch page
        /// gives 65535/8.5 = 7710 and 65535/11 ≈ 5957.7, so MaxResolution is 5957. At 300 dpi the
        /// page comes to 2550 x 3300 pixels.
        /// </summary>
        internal override async void UpdateLayoutWidthHeight()
        {
            if (_layout?.Page == null)
                return;

            // find the maximum resolution
            // the total pixels must be less than 65535 each way

            var page = _layout.Page;
            var width = await PageUtil.ConvertAsync(page.Width, page.Units.FactoryCode, LinearUnit.Inches.FactoryCode);
            var maxResolutionWidth = c_maxPixels / (double)width;
            var height = await PageUtil.ConvertAsync(page.Height, page.Units.FactoryCode, LinearUnit.Inches.FactoryCode);
            var maxResolutionHeight = c_maxPixels / (double)height;

            // Cleared before re-testing so an error from an earlier resolution does not linger.
            _failureExplanation = "";
            var initialRes = false;
            MaxResolution =(int)Math.Floor(Math.Min(maxResolutionHeight, maxResolutionWidth));
            // Compared against the unfloored minimum: on the 11-inch page, 5957 passes and 5958 is
            // flagged.
            if (Resolution >= Math.Min(maxResolutionHeight, maxResolutionWidth))
                initialRes = true;

            _widthPixels = width * Resolution; 
            _heightPixels= height * Resolution; 

            // Height is listed before width, each rounded to whole pixels.
            _widthheight = $"{Resources.ExportLayoutHeight}: {Math.Round(_heightPixels)}, {Resources.ExportlayoutWidth}: {Math.Round(_widthPixels)}";
            NotifyPropertyChanged(() => WidthHeight);

            if (initialRes)
                _failureExplanation = Resources.JPEGExportResolutionError;
        }

        /// <summary>
        /// On the layout pane the stored text from the last recalculation is returned and the base
        /// class is skipped. On the map pane the size check is redone before deferring to the base
        /// class. Other panes go straight to the base.
        /// </summary>
        public override string QueryFailureExplanation()
        {
            if (_activePane == ExportPane.Layout)
                return _failureExplanation;

            if (_activePane == ExportPane.Map)
            {
                if (Width >= c_maxPixels || Height >= c_maxPixels)
                {
                    _failureExplanation = Resources.JPEGExportResolutionError;
                }
                else
                {
                    _failureExplanation = "";
                }
            }

            return base.QueryFailureExplanation();
        }


        internal override bool IsFocused
        {
            set
            {
                base.IsFocused = value;

            }
            get
            {
                return base.IsFocused;
            }
        }
        public ObservableCollection<ColorDepthItem> ColorDepths
        {
            get { return _colorDepths; }
        }

        /// <summary>
        /// The setter only marks the panel modified and raises nothing, so Refresh raises
        /// ColorDepth explicitly.
        /// </summary>
        public ColorDepthItem ColorDepth
        {
            get { return _colorDepth; }
            set
            {
                _colorDepth = value;
                IsModified = true;

            }
        }

        public bool ExportLayout
        {
            get { return _activePane == ExportPane.Layout; }
        }

        /// <summary>
        /// An auto-property with no notification; Refresh raises JPEGQuality after assigning it.
        /// </summary>
        public int JPEGQuality { get; set; }

        public string JPEGExportDockPaneWorldFileTooltip
        {
            // Same shared tooltip, with the world-file extension swapped to ".jgw" when ".pngw" is
            // present.
            get { return Resources.ExportDockPaneWorldFileTooltip.Replace(".pngw", ".jgw"); }
        }
        #endregion


    }
}
