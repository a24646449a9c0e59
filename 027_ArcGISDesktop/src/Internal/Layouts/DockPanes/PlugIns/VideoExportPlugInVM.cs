/*
 * Holds the size, frame and page-timing options for a video export of a presentation, and keeps
 * the free Width and Height in step with a list of resolutions that fit the presentation's aspect
 * ratio. PopulateResolutionList rebuilds that list from the matching presets, a full-screen entry
 * and one shared Custom entry, then selects the preset whose key matches the current size or falls
 * back to Custom. Choosing an entry in SelectedResolution writes its size into the backing fields.
 * A Width or Height change looks the new size up in the list and selects the match. Refresh,
 * OverrideSize and ApplyFullScreenSize each rebuild the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Export;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Mapping;
using Point = System.Windows.Point;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
	/// <summary>
	/// View model for the animation export PlugIn
	/// </summary>
	internal class VideoExportPlugInVM : GeoExportPlugInVMBase
    {
        protected TimeSpan _pageDuration = TimeSpan.FromSeconds(2);
        protected bool _honorPageAdvancement = true;
        protected double _dataRateFactor = 10;
        protected double _frameRate = 30;
        /// <summary>
        /// Choices offered through FrameRates; the default _frameRate of 30 is one of them.
        /// </summary>
        protected List<double> _frameRates = new List<double> { 5, 10, 24, 29.97, 30, 45, 60 };

        /// <summary>
        /// Backing field for SelectedResolution; it holds a preset, the full-screen entry or
        /// CustomResolution.
        /// </summary>
        protected VideoResolutionInfo _selectedResolution;

        protected override bool IsVectorFormat => false;

        /// <summary>
        /// Creates a new instance of the VideoExportPlugInVM class
        /// </summary>
        public VideoExportPlugInVM(AdvancedExportFormat videoFormat)
		{
			VideoFormat = videoFormat;
            this.PropertyChanged += VideoExportPlugInVM_PropertyChanged;
		}

        /// <summary>
        /// When the list has entries, the new size's key is matched against it and the first hit is
        /// selected; with no hit the old selection stays. Selecting a non-Custom entry raises Width
        /// and Height again, which re-enters this handler with the same key.
        /// </summary>
        private void VideoExportPlugInVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Width" || e.PropertyName == "Height")
            {
                if (Resolutions.Count > 0)
                {
                    var resKey = VideoResolutionInfo.GetKey(Width, Height);
                    var res = Resolutions.Where(item => item.Key == resKey);
                    if (res.Any())
                        SelectedResolution = res.First();
                }
            }
        }
        /// <summary>
        /// Sets the size to the default export resolution for the presentation's ratio. The list is
        /// rebuilt first only when the current Width/Height ratio is more than 0.01 off, e.g.
        /// 1280x720 (1.778) against a 4:3 presentation (1.333). That rebuild reads _aspectRatio,
        /// which Refresh sets, not the ratio read here.
        /// </summary>
        protected override void ApplyFullScreenSize()
        {
            if (Presentation == null)
                return;

            var aspectRatio = Presentation.AspectRatio.Ratio;

            Point defaultRes = Internal.Presentations.PresentationUtils.GetDefaultExportResolution(aspectRatio);

            if (Math.Abs(aspectRatio - Width / Height) > 0.01)
                PopulateResolutionList();

            // Aspect locking is off while both sides are assigned and is turned on again
            // afterwards.
            LockAspectRatio = false;
            Width = Convert.ToInt32(defaultRes.X);
            Height = Convert.ToInt32(defaultRes.Y);
            LockAspectRatio = true;

            // Selects the entry whose key matches the new size; if the list is empty or holds no
            // such key, Custom is selected and the size is kept.
            var resKey = VideoResolutionInfo.GetKey(Convert.ToInt32(Width), Convert.ToInt32(Height));
            var sizeCustom = CustomResolution;
            if (Resolutions.Count > 0)
            {
                var res = Resolutions.Where(item => item.Key == resKey);
                if (res.Any())
                    sizeCustom = res.First();
            }
            SelectedResolution = sizeCustom;
        }
        /// <summary>
        /// Rebuilds Resolutions for _aspectRatio and picks a selection; without a presentation the
        /// list and selection are left unchanged.
        /// </summary>
        protected void PopulateResolutionList()
        {
            if (Presentation == null)
                return;

            // Integer copies of the size, used only to build the lookup key.
            int width = Convert.ToInt32(Width);
            int height = Convert.ToInt32(Height);
            Point defaultRes = Internal.Presentations.PresentationUtils.GetDefaultExportResolution(_aspectRatio);

            //validate size
            if (width < 1 || double.IsNaN(width) || double.IsNaN(height) || double.IsInfinity(width) ||
                double.IsInfinity(height) || Math.Abs(Width / Height - _aspectRatio) > 0.01)
            {
                // A width under 1, or a ratio more than 0.01 from _aspectRatio, makes the default
                // export resolution the size to match instead.
                width = Convert.ToInt32(defaultRes.X);
                height = Convert.ToInt32(defaultRes.Y);
            }

            //build dictionary of sizes that match the current presentation layout aspect ratio
            var filteredSizes = ResolutionPresets.Where(item => Math.Abs((double)item.Width / item.Height - _aspectRatio) < 0.001)
                .ToDictionary(item => item.Key);

            //create the full screen item
            var sizeFullScreen = new VideoResolutionInfo(defaultRes.X, defaultRes.Y,
                Internal.Mapping.PresentationUtils.GetLocalizedFullScreenString() + VideoResolutionInfo.GetKey(defaultRes.X, defaultRes.Y));

            // Fallback selection when no preset matches.
            var sizeCustom = CustomResolution;

            // add the full screen and custom sizes and re-sort the list
            Resolutions.Clear();
            var sizes = filteredSizes.Select(item => item.Value).ToList();
            sizes.Add(sizeFullScreen);
            // Ascending by width, then by height; Custom is appended after the sort so it is
            // always the last entry.
            sizes.Sort((x, y) =>
            {
                var result = x.Width.CompareTo(y.Width);
                if (result == 0)
                    return x.Height.CompareTo(y.Height);
                else
                    return result;
            });
            sizes.Add(CustomResolution);

            Resolutions.AddRange(sizes);

            //set the select resolution to the closest matching from the presents
            var closestKey = VideoResolutionInfo.GetKey(width, height);
            if (filteredSizes.ContainsKey(closestKey))
                sizeCustom = filteredSizes[closestKey];

            // A preset selection overwrites the width and height with the preset's size; Custom
            // leaves them as they are.
            SelectedResolution = sizeCustom;
        }

        
        public override void OverrideSize(double width, double height)
        {
            // The base applies the size first so the rebuilt list and its selection use the new
            // width and height.
            base.OverrideSize(width, height);
            PopulateResolutionList();
        }

        internal override string Caption
        {
            get
            {
                return Internal.Layouts.Properties.Resources.TextSymbolProperties;
            }
        }

        /// <summary>
        /// The m4v initializer is replaced by the constructor argument.
        /// </summary>
        public AdvancedExportFormat VideoFormat
        {
            get; protected set;
        } = AdvancedExportFormat.m4v;

        public VideoResolutionInfo SelectedResolution
        {
            get
            {
                return _selectedResolution;
            }
            set
            {
                // Nothing below runs unless the selection actually changes.
                if (SetProperty(ref _selectedResolution, value, "SelectedResolution"))
                {
                    if (value != null && value != CustomResolution)
                    {
                        // Writes the backing fields directly, so the Width and Height setters and
                        // their aspect handling are bypassed; the notifications that follow
                        // refresh the bindings.
                        _width = value.Width;
                        _height = value.Height;
                        NotifyPropertyChanged("Width");
                        NotifyPropertyChanged("Height");
                        IsModified = true;
                    }

                    NotifyPropertyChanged("IsCustomResolution");
                }
            }
        }

        /// <summary>
        /// Static, so every instance shares this one object, which the code finds by reference
        /// comparison; its -1 sizes never reach Width or Height because the setter skips it.
        /// </summary>
        protected static VideoResolutionInfo _customResolution =
            new VideoResolutionInfo(-1, -1, Internal.Presentations.PresentationRes.Custom);

        protected VideoResolutionInfo CustomResolution
        {
            get
            {
                return _customResolution;
            }
        }

        /// <summary>
        /// Per-instance preset table, grouped square, 4:3, 16:9, mixed broadcast sizes, then 16:10;
        /// only the entries whose ratio matches the presentation are listed.
        /// </summary>
        protected List<VideoResolutionInfo> _resolutionPresets = new List<VideoResolutionInfo>
        {
            new VideoResolutionInfo(320, 320, PresentationRes.ExportResSquare320),
            new VideoResolutionInfo(640, 640, PresentationRes.ExportResSquare640),
            new VideoResolutionInfo(4096, 4096, PresentationRes.ExportResSquare4K),

            new VideoResolutionInfo(640, 480, PresentationRes.ExportRes43Box480p),
            new VideoResolutionInfo(800, 600, PresentationRes.ExportRes43BoxSVGA),
            new VideoResolutionInfo(1600, 1200, PresentationRes.ExportRes43Box1200p),
            new VideoResolutionInfo(2048, 1536, PresentationRes.ExportRes43Box2k),

            new VideoResolutionInfo(320, 180, PresentationRes.ExportRes169Box180p),
            new VideoResolutionInfo(640, 360, PresentationRes.ExportRes169Box360p),
            new VideoResolutionInfo(1280, 720, PresentationRes.ExportRes169Box720p),
            new VideoResolutionInfo(1600, 900, PresentationRes.ExportRes169Box900p),
            new VideoResolutionInfo(1920, 1080, PresentationRes.ExportRes169Box1080p),

            new VideoResolutionInfo(800, 480, PresentationRes.ExportResWGA480),
            new VideoResolutionInfo(854, 480, PresentationRes.ExportResFWVGA),
            new VideoResolutionInfo(720, 480, PresentationRes.ExportResNTSCDV),
            new VideoResolutionInfo(720, 486, PresentationRes.ExportResNTSCD1486),
            new VideoResolutionInfo(720, 576, PresentationRes.ExportResPAL576),

            new VideoResolutionInfo(1920, 1200, PresentationRes.ExportRes1610Box1200p)
        };

        protected List<VideoResolutionInfo> ResolutionPresets
        {
            get { return _resolutionPresets; }
        }

        public List<double> FrameRates
        {
            get { return _frameRates; }
        }
        public double FrameRate
        {
            get { return _frameRate; }
            set { SetProperty(ref _frameRate, value, "FrameRate"); }
        }

        public double DataRateFactor
        {
            get { return _dataRateFactor; }
            set { SetProperty(ref _dataRateFactor, value, "DataRateFactor"); }
        }

        public bool HonorPageAdvancement
        {
            get { return _honorPageAdvancement; }
            set { SetProperty(ref _honorPageAdvancement, value, "HonorPageAdvancement"); }
        }

        public TimeSpan PageDuration
        {
            get { return _pageDuration; }
            set { SetProperty(ref _pageDuration, value, "PageDuration"); }
        }

        /// <summary>
        /// True when the list has no entries to choose from or when Custom is selected.
        /// </summary>
        public bool IsCustomResolution
        {
            get
            {
                return Resolutions.IsNullOrEmpty() || SelectedResolution == CustomResolution;
            }
        }

        private ObservableCollectionFast<VideoResolutionInfo> _resolutions = new ObservableCollectionFast<VideoResolutionInfo>();

        public ObservableCollectionFast<VideoResolutionInfo> Resolutions
        {
            get
            {
                return _resolutions;
            }
        }

        /// <summary>
        /// Refresh the view model with the latest page settings object that is used for printing and exporting.
        /// </summary>
        internal override void Refresh(ExportPane exportPane, bool initialize, ArcGIS.Desktop.Mapping.ExportFormat exportSettings)
        {
            // Must be set before PopulateResolutionList, which filters presets by this ratio.
            _aspectRatio = Presentation.AspectRatio.Ratio;
            _activePane = exportPane;
            // Stays false while the notifications below are raised and becomes true once they are
            // done.
            _initialized = false;
            PopulateResolutionList();
            NotifyPropertyChanged("Units");
            NotifyPropertyChanged("LockAspectRatio");
            NotifyPropertyChanged("AspectRatioEnabled");
            NotifyPropertyChanged("Width");
            NotifyPropertyChanged("Height");
            NotifyPropertyChanged("Resolution");
            NotifyPropertyChanged("CanPreview");
            NotifyPropertyChanged("ExportLayout");
            NotifyPropertyChanged("ExportMap");
            NotifyPropertyChanged("ResolutionTooltip");

            NotifyPropertyChanged("IsWorldFileEnabled");
            NotifyPropertyChanged("HasWorldFile");

            _initialized = true;
        }

        internal override void OnShow(bool show)
        {
        }

        internal override bool IsFocused
        {
            get
            {
                return base.IsFocused;
            }
            set
            {
                base.IsFocused = value;
            }
        }

        public bool ExportLayout
        {
            // True only when the export pane is the layout pane.
            get { return _activePane == ExportPane.Layout; }
        }
    }
}
