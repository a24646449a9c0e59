/*
 * Keeps a display resolution ratio selection in step with the scale of the active stereo view.
 * Selecting a positive ratio sets _recAndIgnore and schedules a rescale through a debouncer. The
 * extent change that follows then records the ratio together with the camera scale for that
 * viewer. Any later extent change at a different scale resets the selection to the unknown entry.
 * The constructor subscribes to ViewerExtentChanged and registers itself with the stereo mapper
 * through a weak reference, so the mapper does not keep this instance alive.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Catalog.Wizards;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using System.Collections.ObjectModel;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
    /// <summary>
    /// Interaction logic for StereoDisplayResolutionControl.xaml
    /// </summary>
    internal partial class StereoDisplayResolutionControl : UserControl
    {
        public StereoDisplayResolutionControl()
        {
            InitializeComponent();
        }
    }

    internal class StereoDisplayResolutionControlVM : CustomControl, IDisposable
    {
        public StereoDisplayResolutionControlVM()
        {
            ViewerExtentChanged.Subscribe(OnViewerExtentChanged);

            DataSourcesRasterModule.StereoMapper.StereoDisplayResControlVM = new WeakReference<StereoDisplayResolutionControlVM>(this);
        }

        // UI update so that we are initialized and ready when first shown.
        protected override void OnUpdate()
        {
            // Enabled is recomputed on every update, while the ratio table below is built only
            // once.
            Enabled = DataSourcesRasterModule.StereoMapper.HasActiveSession && DataSourcesRasterModule.HasImageAnalystLicense;

            if (_initialized)
                return;

            // Each value is a scale factor read from its label; for example, "1:4" maps to 4 and
            // "4:1" maps to 0.25. The "..." label maps to UnknownRatio, which the setter treats as
            // clearing.
            ResolutionRatios = new ReadOnlyDictionary<string, double>(new Dictionary<string, double>()
            {
                {"...", UnknownRatio},
                { "1:16", 16 },
                { "1:8", 8 },
                { "1:4", 4 },
                { "1:2", 2 },
                { "1:√2", Math.Sqrt(2) },
                { "1:1", 1 },
                { "√2:1", 1 / Math.Sqrt(2) },
                { "2:1", 0.5 },
                { "4:1", 0.25 },
                { "8:1", 0.125 },
                { "16:1", 0.0625 }
            });
            NotifyPropertyChanged(nameof(ResolutionRatios));

            _initialized = true;
        }

        public IReadOnlyDictionary<string, double> ResolutionRatios { get; private set; }

        private const double UnknownRatio = 0;

        private double _selectedRatio;
        public double SelectedRatio
        {
            get { return _selectedRatio; }
            set
            {
                // Before the session is initialized, the incoming value is discarded. After the
                // debounce delay the field is forced to UnknownRatio directly, bypassing
                // SetProperty.
                if (!DataSourcesRasterModule.StereoMapper.ActiveSessionIsInitialized)
                {
                    // Deferring it briefly can prevent a selection clearing issue
                    // that was seen during removing a cap point
                    _debouncer.Invoke(() =>
                    {
                        _selectedRatio = UnknownRatio;
                        NotifyPropertyChanged(nameof(SelectedRatio));
                        return;
                    });
                    return;
                }

                // Reselecting the current ratio returns here, so it causes no rescale.
                if (!SetProperty(ref _selectedRatio, value, () => SelectedRatio))
                    return;

                var ses = DataSourcesRasterModule.StereoMapper.ActiveSession;

                // For zero or negative ratios, the recorded ratio and scale for this viewer are
                // forgotten and the session settings store the unknown ratio; no rescale happens.
                if (_selectedRatio <= 0)
                {
                    var viewerID = ses.ViewerID;
                    if (_viewerCurrRatio2ScaleLUT.ContainsKey(viewerID))
                        _viewerCurrRatio2ScaleLUT.Remove(viewerID);

                    ses.Settings.ModelDisplayResolutionRatio = UnknownRatio;

                    return;
                }

                // The flag is set before the rescale is scheduled, so the extent change it causes
                // is recorded instead of being treated as a user zoom. For example, choosing "1:2"
                // gives 2, and the next extent change stores the pair (2, resulting camera scale).
                _recAndIgnore = true;
                _debouncer.InvokeTask(() => ses.SetScaleFromCurrentStereoModelAsync(_selectedRatio));
            }
        }

        private DelayedInvoker _debouncer = new DelayedInvoker(25);
        /// <summary>
        /// The key is the viewer ID. Item1 is the applied ratio, and Item2 is the camera scale
        /// observed right after that ratio was applied.
        /// </summary>
        private Dictionary<int, Tuple<double, double>> _viewerCurrRatio2ScaleLUT = new Dictionary<int, Tuple<double, double>>();
        private bool _disposed = false;
        private bool _initialized = false;
        private bool _recAndIgnore = false;

        internal void OnActiveSessionChanged(StereoMapperSession session)
        {
            if (session == null)
                return;

            // This restores the ratio recorded for the viewer, or else the ratio saved in the
            // session settings. Because it goes through the setter, a positive ratio that differs
            // from the current one triggers a rescale.
            SelectedRatio = _viewerCurrRatio2ScaleLUT.ContainsKey(session.ViewerID) ? _viewerCurrRatio2ScaleLUT[session.ViewerID].Item1 : session.Settings.ModelDisplayResolutionRatio;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing; the disposing argument is not consulted.
            if (_disposed)
                return;

            ViewerExtentChanged.Unsubscribe(OnViewerExtentChanged);

            _disposed = true;
        }

        private void OnViewerExtentChanged(ViewEventArgs e)
        {
            if (!DataSourcesRasterModule.StereoMapper.ActiveSessionIsInitialized)
                return;

            var vew = DataSourcesRasterModule.StereoMapper.ActiveSession.MapView;
            // Extent changes from views other than the active session's view are ignored.
            if (e.View != vew)
                return;

            if (_recAndIgnore)
            {
                _recAndIgnore = false;
                _viewerCurrRatio2ScaleLUT[vew.ViewerID] = new Tuple<double, double>(SelectedRatio, vew.Camera.Scale);
            }
            else if (!_viewerCurrRatio2ScaleLUT.ContainsKey(vew.ViewerID) || _viewerCurrRatio2ScaleLUT[vew.ViewerID].Item2 != vew.Camera.Scale)
                SelectedRatio = UnknownRatio;
        }
    }
}
