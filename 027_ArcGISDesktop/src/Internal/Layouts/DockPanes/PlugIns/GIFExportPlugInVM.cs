/*
 * Backs the GIF export options panel with three color depths (monochrome, 8-bit, 24-bit) and a
 * world-file toggle, on top of a shared geo-export base class. The constructor fills the color
 * list, selects monochrome and subscribes to layout-view and element events. Those events
 * re-choose the map frame and re-announce the world-file and map-frame combo states. Refresh runs
 * when the panel switches between map and layout export: it copies saved GIF settings into the
 * properties and raises change notifications. It holds _initialized false until its last step.
 */
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using Units = ArcGIS.Core.Geometry.Unit;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
    internal class GIFExportPlugInVM : GeoExportPlugInVMBase
    {
        #region Fields

        /// <summary>
        /// Current color depth; starts as the first list entry and is replaced by a newly built
        /// item when saved settings are loaded.
        /// </summary>
        private ColorDepthItem _colorDepth;

        private ObservableCollection<ColorDepthItem> _colorDepths = new ObservableCollection<ColorDepthItem>();

        /// <summary>
        /// Returning false tells the base class this is a raster format.
        /// </summary>
        protected override bool IsVectorFormat
        {
            get { return false; }
        }

        #endregion

        #region ctor

        public GIFExportPlugInVM() : base()
        {
            _colorDepths.Clear();

            _colorDepths.Add(new ColorDepthItem(ColorMode.Monochrome));
            _colorDepths.Add(new ColorDepthItem(ColorMode._8_bit));
            _colorDepths.Add(new ColorDepthItem(ColorMode._24_bit));

            // Monochrome is the default, so IsThresholdEnabled starts out true.
            _colorDepth = ColorDepths[0];
           
            ActiveLayoutViewChangedEvent.Subscribe(OnActiveLayoutChanged);
            ElementEvent.Subscribe(OnElementEvent);
        }

        /// <summary>
        /// Only PropertyChanged hints act, and a null args is ignored. The current frame is
        /// re-chosen, with "" passed when none is set, before the enable states that can depend on
        /// it are raised.
        /// </summary>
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
        /// The map pane re-raises size and aspect bindings and applies saved settings only when
        /// initializing. The layout pane also applies the saved resolution and then either chooses
        /// a map frame and connects, or falls back to the layout resolution.
        /// </summary>
        internal override void Refresh(ExportPane exportPane, bool initialize, ExportFormat exportSettings)
        {
            _activePane = exportPane;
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
                    // exportSettings must be a GIFFormat here; any other type makes the as-cast
                    // null and the member access throws.
                    HasWorldFile = (exportSettings as GIFFormat).HasWorldFile;
                    // Assigning through the ColorDepth setter also marks the panel modified.
                    ColorDepth = new ColorDepthItem((exportSettings as GIFFormat).ColorMode);
                    NotifyPropertyChanged(() => HasWorldFile);
                    NotifyPropertyChanged(() => ColorDepth);
                }
                NotifyPropertyChanged(() => Resolution);
                NotifyPropertyChanged(() => CanPreview);
                // Runs after the saved settings are applied, so a scene never keeps a saved
                // world-file setting of true.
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
                        HasWorldFile = (exportSettings as GIFFormat).HasWorldFile;
                        ColorDepth = new ColorDepthItem((exportSettings as GIFFormat).ColorMode);

                        NotifyPropertyChanged(() => HasWorldFile);
                        NotifyPropertyChanged(() => MapFrameName);
                        NotifyPropertyChanged(() => ColorDepth);
                    }
                    else
                    {
                        // With no saved settings, a new layout export defaults to 300.
                        Resolution = 300;
                    }
                }
                // Without a layout, _layoutResolution overrides any resolution set just above.
                if (_layout != null)
                {
                    ChooseMapFrame("");
                    Connect();
                }
                else
                {
                    Resolution = _layoutResolution;
                }
                NotifyPropertyChanged(() => Resolution);
                NotifyPropertyChanged(() => MapFrameName);
            }
            NotifyPropertyChanged(() => ExportLayout);
            NotifyPropertyChanged(() => ExportMap);
            NotifyPropertyChanged(() => ResolutionTooltip);
            NotifyPropertyChanged(() => IsWorldFileEnabled);
            NotifyPropertyChanged(() => HasWorldFile);
            _initialized = true;
        }
        /// <summary>
        /// Only changes to "Elements" matter. The name is cleared first, then the previous name is
        /// handed to ChooseMapFrame.
        /// </summary>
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
        /// The setter raises IsThresholdEnabled but not ColorDepth itself, which is why Refresh
        /// raises ColorDepth after assigning it.
        /// </summary>
        public ColorDepthItem ColorDepth
        {
            get { return _colorDepth; }
            set
            {
                _colorDepth = value;
                IsModified = true;
                NotifyPropertyChanged(() => IsThresholdEnabled);
            }
        }

        /// <summary>
        /// Relies on _colorDepth being non-null, which the constructor ensures by selecting the
        /// first entry.
        /// </summary>
        public bool IsThresholdEnabled
        {
            get { return _colorDepth.ColorMode == ColorMode.Monochrome; }
        }

        public bool ExportLayout
        {
            get { return _activePane == ExportPane.Layout; }
        }

        /// <summary>
        /// If the shared tooltip text contains no ".pngw", it is returned unchanged.
        /// </summary>
        public string GIFExportDockPaneWorldFileTooltip
        {
            get { return Resources.ExportDockPaneWorldFileTooltip.Replace(".pngw", ".gfw"); }
        }


        #endregion


    }
}
