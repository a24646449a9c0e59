using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Drone2Map;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.RadiometricCalibration.ContentProviders
{
    /// <summary>
    /// The radiometric calibration panel: a panel image shown in a map control, the area sketched around the
    /// panel and the panel's average reflectance. OK hands the area under the panel to the caller; cancel hands -1.
    /// </summary>
    internal partial class RadiometricCalibrationPanelViewModel : ContentsProviderBase
    {
        private const string c_CaptureCalibArea_ContextID = "esri_drone2map_captureCalibrationArea";

        private MapControl _mapControl;
        private CIMStandardDataConnection _dataConnection;
        private readonly Action<double> _onOKHandler;
        private SubscriptionToken _sketchCompletedEventToken;
        private SubscriptionToken _activeToolChangedEventToken;
        private bool _isValid;

        internal RadiometricCalibrationPanelViewModel(IContentsProviderHost host, string panelImagePath, ArcGIS.Core.Geometry.Geometry areaForCalibration,
            double? averagePanelReflectance, Action<double> onOKHandler)
            : base(host, "esri_drone2map_radiometricCalibrationPanel", RadiometricCalibrationStrings.RadiometricCalibration)
        {
            _onOKHandler = onOKHandler;
            dynamic settings = new ObservableDynamicObject();
            settings.PanelImagePath = panelImagePath;
            settings.IsPanelImageLoaded = false;
            settings.IsDrawingPreviewMap = false;
            settings.AreaForCalibration = areaForCalibration;
            settings.AreaUnderPanel = GetArea(areaForCalibration);
            settings.AreaSymbol = null;
            settings.CalibrationAreaOverlay = null;
            settings.CalibratedPanelImage = null;
            settings.AveragePanelReflectance = averagePanelReflectance;
            settings.ToolbarCommands = null;
            settings.InfoMessage = string.Empty;
            settings.InfoIsError = false;
            Settings = settings;
            ((INotifyPropertyChanged)settings).PropertyChanged += OnAreaChanged;
            ((INotifyPropertyChanged)settings).PropertyChanged += OnSettingsChanged;
            SetCurrentInfoMessage();
            IsValid = Settings.AreaForCalibration != null && Settings.AveragePanelReflectance != null;
        }

        /// <summary>True when both a calibration area and an average panel reflectance are set.</summary>
        public bool IsValid
        {
            get => _isValid;
            private set => SetProperty(ref _isValid, value, () => IsValid);
        }

        public string PanelImagePath => Settings.PanelImagePath;

        /// <summary>The view hands over its map control: the toolbar and events are set up and the panel image is loaded.</summary>
        internal async Task SetMapViewerAsync(MapControl mapControl)
        {
            _mapControl = mapControl;
            InitializeToolbarCommands();
            ConnectMapControlEvents();
            await LoadImageAsync();
        }

        /// <summary>The view lets go of its map control.</summary>
        internal void ResetMapViewer()
        {
            DisconnectMapControlEvents();
            ClearCalibrationArea(false);
            _mapControl = null;
        }

        public override void OnCancel()
        {
            base.OnCancel();
            OnCancelInternal();
        }

        /// <summary>Draws the stored calibration area over the loaded panel image.</summary>
        private Task LoadArea() => DrawObservableAreaOverlay();

        /// <summary>The view keeps its layers; they are shown again at the view's extent.</summary>
        private void View_SetContent_NoChnageInData(MapControlView view) => view.UpdateLayers(view.LayerDefinitions);

        /// <summary>The step the user is at: load the panel image, sketch the area, enter the reflectance, click OK.</summary>
        private void SetCurrentInfoMessage()
        {
            string message;
            if (string.IsNullOrWhiteSpace(Settings.PanelImagePath))
                message = RadiometricCalibrationStrings.BrowseToPanelImage;
            else if (Settings.AreaForCalibration == null)
                message = RadiometricCalibrationStrings.SketchPanelArea;
            else if (Settings.AveragePanelReflectance == null)
                message = RadiometricCalibrationStrings.EnterAveReflectance;
            else
                message = RadiometricCalibrationStrings.ClickOKToCompute;
            Settings.InfoMessage = message;
            Settings.InfoIsError = false;
        }

        /// <summary>The capture tool was switched off by another tool: the pan cursor is shown again.</summary>
        private void OnActiveToolChanged(ToolEventArgs e)
        {
            if (e.PreviousID == EventingSketchTool.ToolID && EventingSketchTool.ToolContextID == c_CaptureCalibArea_ContextID)
                _ = OnDeactivateSketchToolAsync();
        }

        private void OnAreaChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AreaForCalibration")
                Settings.AreaUnderPanel = GetArea(Settings.AreaForCalibration);
        }

        /// <summary>The planar area (a sketched rectangle's envelope gives its own).</summary>
        private static double? GetArea(ArcGIS.Core.Geometry.Geometry area) =>
            area == null ? null : area is Envelope envelope ? envelope.Area : GeometryEngine.Instance.Area(area);
    }
}
