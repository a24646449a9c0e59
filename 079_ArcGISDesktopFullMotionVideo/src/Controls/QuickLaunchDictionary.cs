/*
 * Keeps a fixed, keyed catalogue of quick-launch buttons and turns a saved list of keys into the
 * button models a video pane shows. A QLButtonDefinition pairs display text and an image that is
 * loaded when first asked for with a model type, and a QLPaletteDefinition adds child definitions.
 * QuickLaunchDictionary builds the catalogue once and hands it out through Instance.
 * ReadConfiguration reads a configuration text into keys, Select maps those keys onto records, and
 * GetSelectedRecords or GetSelectedModels turns the result into a collection or into models
 * created by reflection.
 */
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.QuickLaunch;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.FullMotionVideo.Controls
{
    /// <summary>
    /// What a quick-launch button shows and which model class it is made from; the model is created
    /// with (VideoPaneViewModel, definition), a palette's children with an added select callback.
    /// </summary>
    internal class QLButtonDefinition
    {
        /// <summary>
        /// Base name of the resource image; the getter adds "32.png". When it is null or empty, no
        /// image is ever loaded.
        /// </summary>
        private readonly string _imageName;
        private ImageSource _imageSource;

        public QLButtonDefinition(Type type, string label, string toolTipDescription, string imageName, Visibility labelVisibility = Visibility.Collapsed)
        {
            Type = type;
            Label = label;
            // The tooltip header is always the label; there is no separate header text.
            ToolTipHeader = label;
            ToolTipDescription = toolTipDescription;
            // Every definition built in this file keeps the Collapsed default, because neither
            // Record nor the palette constructor passes a value.
            LabelVisibility = labelVisibility;
            _imageName = imageName;
        }

        public Type Type { get; }
        public string Label { get; }
        public string ToolTipHeader { get; }
        public string ToolTipDescription { get; }
        public Visibility LabelVisibility { get; }

        /// <summary>The button's image from the application resources, loaded when first asked for; null when it can't be had.</summary>
        public ImageSource ImageSource
        {
            get
            {
                // The load is tried only while nothing is cached, so a successful load happens
                // once. If the BitmapImage constructor throws, the field stays null and the next
                // get tries again.
                if (_imageSource == null && !string.IsNullOrEmpty(_imageName))
                {
                    try
                    {
                        _imageSource = new BitmapImage(new Uri($"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/{_imageName}32.png", UriKind.Absolute));
                    }
                    catch { }
                }
                return _imageSource;
            }
        }

        public override string ToString() => Label;
    }

    /// <summary>
    /// A quick-launch button that groups other buttons (see QLPaletteModel).
    /// </summary>
    internal class QLPaletteDefinition : QLButtonDefinition
    {
        public QLPaletteDefinition(Type type, string label, string toolTipDescription, string imageName, params QLButtonDefinition[] buttons)
            : base(type, label, toolTipDescription, imageName)
        {
            // Wraps the params array without copying it. A palette given no children has an empty
            // list.
            Buttons = new ReadOnlyCollection<QLButtonDefinition>(buttons);
        }

        public ReadOnlyCollection<QLButtonDefinition> Buttons { get; }
    }

    /// <summary>
    /// Every button the quick-launch toolbar can hold, by key. The toolbar's configuration (the
    /// QLTConfiguration setting) is the XML of the list of the keys it shows, in order; an empty or
    /// unreadable configuration shows every button.
    /// </summary>
    internal sealed class QuickLaunchDictionary
    {
        /// <summary>
        /// With its default mode, Lazy&lt;T&gt; runs the private constructor once, on the first
        /// read of Instance, even when several threads reach it at the same time.
        /// </summary>
        private static readonly Lazy<QuickLaunchDictionary> _instance = new Lazy<QuickLaunchDictionary>(() => new QuickLaunchDictionary());

        public static QuickLaunchDictionary Instance => _instance.Value;

        private QuickLaunchDictionary()
        {
            // Keys are what a configuration names. Each type needs a (VideoPaneViewModel,
            // QLButtonDefinition) constructor and must be a QLButtonModel, or GetSelectedModels
            // leaves it out. Labels and descriptions are read from FMVToolResources once, when
            // this list is built.
            var records = new List<KeyValuePair<string, QLButtonDefinition>>
            {
                Record("ZoomToVideo", typeof(ZoomToVideoButton), FMVToolResources.ZoomToVideo, FMVToolResources.ZoomToVideoDesc, "ZoomToVideo"),
                Record("ZoomToFrame", typeof(ZoomToFrameButton), FMVToolResources.ZoomToVideoFrame, FMVToolResources.ZoomToVideoFrameDesc, "ZoomToVideoFrame"),
                Record("AutomaticFollowing", typeof(AutomaticFollowingButton), FMVToolResources.FollowVideo, FMVToolResources.FollowVideoDesc, "FollowVideo"),
                Record("DisplayFeatures", typeof(DisplayFeaturesButton), FMVToolResources.DisplayFeaturesOnVideo, FMVToolResources.DisplayFeaturesOnVideoDesc, "DisplayFeaturesOnVideo"),
                Record("DisplayVMTI", typeof(DisplayVMTIButton), FMVToolResources.DisplayVMTIGraphics, FMVToolResources.DisplayVMTIGraphicsDesc, "DisplayVMTIGraphics"),
                Record("DisplayNorthArrow", typeof(DisplayNorthArrowButton), FMVToolResources.NorthArrow, FMVToolResources.NorthArrowDesc, "NorthArrow"),
                Record("CreateBookmark", typeof(CreateBookmarkButton), FMVToolResources.AddBookmark, FMVToolResources.AddBookmarkDesc, "AddBookmark"),
                Record("ChipFrame", typeof(ChipFrameButton), FMVToolResources.VideoChip, FMVToolResources.VideoChipDesc, "VideoChip"),
                Record("ExportFrame", typeof(ExportFrameButton), FMVToolResources.ExportVideoFrame, FMVToolResources.ExportVideoFrameDesc, "ExportVideoFrame"),
                Record("ExportFrames", typeof(ExportFramesButton), FMVToolResources.ExportVideoFrames, FMVToolResources.ExportVideoFramesDesc, "ExportVideoFrames"),
                Record("ExportSegment", typeof(ExportSegmentButton), FMVToolResources.ExportVideoClip, FMVToolResources.ExportVideoClipDesc, "ExportVideoClip"),
                Record("ExportToPPT", typeof(ExportToPPTButton), FMVToolResources.ExportToPowerPoint, FMVToolResources.ExportToPowerPointDesc, "ExportToPowerPoint"),
                Record("MTDTToCSV", typeof(MTDTToCSVButton), FMVToolResources.CaptureMetadataToCsv, FMVToolResources.CaptureMetadataToCsvDesc, "CaptureMetadataToCsv"),
                Record("MTDTToFeatures", typeof(MTDTToFeaturesButton), FMVToolResources.MetadataToFeatures, FMVToolResources.MetadataToFeaturesDesc, "MetadataToFeatures"),
                Record("VMTIToFeatures", typeof(VMTIToFeaturesButton), FMVToolResources.VMTIToFeatures, FMVToolResources.VMTIToFeaturesDesc, "VMTIToFeatures"),
                Record("RecordSegments", typeof(RecordSegmentsButton), FMVToolResources.RecordSegments, FMVToolResources.RecordSegmentsDesc, "RecordSegments"),
                Record("RecordVideo", typeof(RecordVideoButton), FMVToolResources.RecordVideo, FMVToolResources.RecordVideoDesc, "RecordVideo"),
                Record("ReviewLiveStream", typeof(ReviewLiveStreamButton), FMVToolResources.ReviewLiveStream, FMVToolResources.ReviewLiveStreamDesc, "ReviewLiveStream"),
                Record("CreateVideoGraphics", typeof(CreateVideoGraphicsButton), FMVToolResources.AnnotationsPointCreate, FMVToolResources.AnnotationsPointCreateDesc, "AnnotationsPointCreate"),
                Record("RemoveVideoGraphics", typeof(RemoveVideoGraphicsButton), FMVToolResources.AnnotationsPointRemove, FMVToolResources.AnnotationsPointRemoveDesc, "AnnotationsPointRemove"),
                Record("SaveVideoGraphics", typeof(SaveVideoGraphicsButton), FMVToolResources.AnnotationsPointSave, FMVToolResources.AnnotationsPointSaveDesc, "AnnotationsPointSave"),
                new KeyValuePair<string, QLButtonDefinition>("Measure", new QLPaletteDefinition(typeof(MeasurePalette), FMVToolResources.FMVMeasureTools, FMVToolResources.FMVMeasureToolsDesc, "FMVMeasureTools",
                    new QLButtonDefinition(typeof(MeasureDistanceButton), FMVToolResources.FMVMeasureDistance, FMVToolResources.FMVMeasureDistanceDesc, "FMVMeasureDistance"),
                    new QLButtonDefinition(typeof(MeasureAreaButton), FMVToolResources.FMVMeasureArea, FMVToolResources.FMVMeasureAreaDesc, "FMVMeasureArea"),
                    new QLButtonDefinition(typeof(MeasureHeightButton), FMVToolResources.FMVMeasureHeight, FMVToolResources.FMVMeasureHeightDesc, "FMVMeasureHeight"))),
            };
            // Only this read-only wrapper holds the local list, so the catalogue cannot change
            // after construction. Its order is the order used when every button is selected.
            Records = new ReadOnlyCollection<KeyValuePair<string, QLButtonDefinition>>(records);
        }

        /// <summary>
        /// Builds one plain record. The key is separate from the image name: "ZoomToFrame", for
        /// example, uses the image "ZoomToVideoFrame".
        /// </summary>
        private static KeyValuePair<string, QLButtonDefinition> Record(string key, Type type, string label, string description, string imageName)
            => new KeyValuePair<string, QLButtonDefinition>(key, new QLButtonDefinition(type, label, description, imageName));

        /// <summary>Every button, in the order the options page offers them.</summary>
        public ReadOnlyCollection<KeyValuePair<string, QLButtonDefinition>> Records { get; }

        /// <summary>
        /// The keys a configuration XML names, in its order; unknown keys are skipped. Null when the
        /// XML is empty or can't be read.
        /// </summary>
        internal static List<string> ReadConfiguration(string configurationXML)
        {
            // A null result stands for every button, so the empty default of QLTConfiguration
            // shows the full catalogue.
            if (string.IsNullOrEmpty(configurationXML))
                return null;
            try
            {
                // XmlSerializer for List<string> expects an ArrayOfString root with one string
                // element per key:
                // <ArrayOfString><string>ChipFrame</string><string>Measure</string></ArrayOfString>
                // gives ["ChipFrame", "Measure"].
                using (var reader = new StringReader(configurationXML))
                    return new XmlSerializer(typeof(List<string>)).Deserialize(reader) as List<string>;
            }
            catch
            {
                // Malformed XML or a different root makes Deserialize throw. That is caught here
                // and reads as no configuration, so every button is shown.
                return null;
            }
        }

        /// <summary>
        /// Lazy: nothing is matched until the result is enumerated, either by the
        /// ObservableCollection constructor or by the foreach in GetSelectedModels.
        /// </summary>
        private IEnumerable<KeyValuePair<string, QLButtonDefinition>> Select(IEnumerable<string> configuration)
        {
            // Only null means every record. A readable list with no known keys falls through and
            // yields nothing.
            if (configuration == null)
                return Records;
            // The result follows the configuration's order, not the catalogue's. For an unknown
            // key, FirstOrDefault returns a default pair whose Value is null, and the Where drops
            // it. A key listed twice yields its record twice. Matching is exact and
            // case-sensitive.
            return configuration.Select(key => Records.FirstOrDefault(r => r.Key == key)).Where(r => r.Value != null);
        }

        /// <summary>The records that a configuration XML selects (every record when it selects none).</summary>
        public Task<ObservableCollection<KeyValuePair<string, QLButtonDefinition>>> GetSelectedRecords(string configurationXML)
        {
            // Parsing and matching run on a thread-pool thread. The caller gets a new collection
            // it can change without touching Records.
            return Task.Run(() => new ObservableCollection<KeyValuePair<string, QLButtonDefinition>>(Select(ReadConfiguration(configurationXML))));
        }

        /// <summary>
        /// The button models for a video pane, for the given keys or, when none are given, for the
        /// saved configuration. A button whose model can't be made is left out.
        /// </summary>
        public Task<IEnumerable<QLButtonModel>> GetSelectedModels(VideoPaneViewModel vm, IEnumerable<string> configuration = null)
        {
            // Keys given by the caller win, even an empty list. Only null falls back to the saved
            // setting, and an unreadable setting falls back to every button.
            var keys = configuration ?? ReadConfiguration(FullMotionVideo.Properties.Settings.Default.QLTConfiguration);
            var models = new List<QLButtonModel>();
            foreach (var record in Select(keys))
            {
                try
                {
                    // Reflection looks for a public constructor taking (VideoPaneViewModel,
                    // QLButtonDefinition). If that constructor is missing or throws, the catch
                    // drops that one button. An instance that is not a QLButtonModel is not added.
                    if (Activator.CreateInstance(record.Value.Type, vm, record.Value) is QLButtonModel model)
                        models.Add(model);
                }
                catch { }
            }
            // All models are built synchronously on the calling thread, so the returned task is
            // already complete.
            return Task.FromResult<IEnumerable<QLButtonModel>>(models);
        }
    }
}
