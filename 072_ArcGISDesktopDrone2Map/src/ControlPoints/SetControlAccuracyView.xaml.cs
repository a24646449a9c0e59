/*
 * Lets the user set XY and Z accuracy on one or more spatial control points. The constructor seeds
 * the editable values from the points. On OK, the new values are applied in memory to the points
 * that differ. The values are then written, on the queued task, to the GCP output and, when one
 * exists, to the tie point table output, followed by a save. If writing throws, every point's
 * previous accuracies are restored and DialogResult is set to false. The default command resets
 * both fields to the values from settings.
 */
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
    /// <summary>
    /// Interaction logic for SetControlAccuracyView.xaml
    /// </summary>
    public partial class SetControlAccuracyView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public SetControlAccuracyView()
        {
            InitializeComponent();
        }
    }
    internal class SetControlAccuracyViewModel : ViewModelBase
    {
        private bool? _dialogResult;
        /// <summary>
        /// Closes whichever window hosts this view model; both Close and the end of the OK handler
        /// use it.
        /// </summary>
        private Action CloseAction = null;
        private IReadOnlyList<SpatialControlPoint> _points;
        private IOMDroneProject _project;
        private double? _xyAccuracy;
        private double? _zAccuracy;

        public RelayCommand OkCommand { get; }

        public RelayCommand CancelCommand { get; }

        public RelayCommand DefaultCommand { get; }

        internal SetControlAccuracyViewModel(IOMDroneProject project, IReadOnlyList<SpatialControlPoint> points)
        {
            CloseAction = () => { DialogManager.FindParentingWindow(this)?.Close(); };
            _project = project;
            // A null list becomes empty so Count and Any are safe; IsValidInput is then false,
            // which keeps OK disabled.
            _points = points ?? Enumerable.Empty<SpatialControlPoint>().ToList();
            if (_points.Count == 1)
            {
                if (_points[0] is SpatialControlPoint sp)
                {
                    // A single point's missing accuracy is shown as 0.0 rather than left blank.
                    ZAccuracy = sp.ZAccuracy ?? 0.0;
                    XYAccuracy = sp.XYAccuracy ?? 0.0;
                }
            }
            else if (_points.Count > 1)
            {
                // Distinct works on the nullable values. For example, XY values 0.02, 0.02 and
                // null give two distinct entries, so XYAccuracy stays null.
                var xyUnqiue = _points.Select(x => x.XYAccuracy).Distinct();
                var zUnqiue = _points.Select(x => x.ZAccuracy).Distinct();
                if (xyUnqiue.Count() == 1)
                {
                    // all points have the same xy accuracy, use it
                    XYAccuracy = xyUnqiue.FirstOrDefault(Properties.Settings.Default.ControlXYAccuracy);
                }
                if (zUnqiue.Count() == 1)
                {
                    ZAccuracy = zUnqiue.FirstOrDefault(Properties.Settings.Default.ControlZAccuracy);
                }
            }
            OkCommand = new RelayCommand(async () => await HandleSetControlAccuracyAsync(), () => { return IsValidInput; }, true, true);
            CancelCommand = new RelayCommand(() => { Close(false); }, false);
            DefaultCommand = new RelayCommand(HandleSetControlAccuracyDefaultAsync, true);
        }

        ~SetControlAccuracyViewModel()
        {
            Dispose();
        }

        public bool HasMultipleControlPoints => _points != null && _points.Count > 1;

        /// <summary>
        /// Comparisons with a null double? are false, so an empty XY or Z field makes the input
        /// invalid. For example, XY 0.05 with Z null is invalid.
        /// </summary>
        public bool IsValidInput => _points?.Any() == true && XYAccuracy >= 0.0 && ZAccuracy >= 0;

        public double? XYAccuracy { get => _xyAccuracy; set => SetProperty(ref _xyAccuracy, value); }

        public double? ZAccuracy { get => _zAccuracy; set => SetProperty(ref _zAccuracy, value); }

        public bool? DialogResult
        {
            get => _dialogResult;
            // Setting DialogResult raises change notification through the expression-based
            // SetProperty overload.
            set => SetProperty(ref _dialogResult, value, () => DialogResult);
        }

        public void Dispose()
        {
            OkCommand.Disconnect();
            CancelCommand.Disconnect();
        }

        /// <summary>
        /// Runs synchronously; the Task return lets it be passed as a command delegate.
        /// </summary>
        private Task HandleSetControlAccuracyDefaultAsync()
        {
            XYAccuracy = Properties.Settings.Default.ControlXYAccuracy;
            ZAccuracy = Properties.Settings.Default.ControlZAccuracy;
            return Task.CompletedTask;
        }

        private void Close(bool success)
        {
            // The result is stored before the window is closed so it is already set when the
            // window goes away.
            DialogResult = success;
            CloseAction?.Invoke();
        }

        private async Task HandleSetControlAccuracyAsync()
        {
            if (this._project is { } && this._points?.Any() == true && _zAccuracy.HasValue && _zAccuracy.HasValue)
            {
                var alteredPoints = new List<SpatialControlPoint>();
                // Snapshots every point, not just the changed ones, so a failed write can restore
                // all of them.
                var originalValues = _points.Select(p => (Point: p, XY: p.XYAccuracy, Z: p.ZAccuracy)).ToList();
                bool saveFailed = false;
                foreach (var pt in _points)
                {
                    // Points that already hold both values are skipped. If none differ, nothing is
                    // written or saved and the dialog just closes.
                    if (pt.ZAccuracy == _zAccuracy && pt.XYAccuracy == _xyAccuracy)
                        continue;

                    pt.XYAccuracy = _xyAccuracy;
                    pt.ZAccuracy = _zAccuracy;
                    alteredPoints.Add(pt);
                }
                if (alteredPoints.Any())
                {
                    // The writes run on the queued task, and the handler waits for them before
                    // checking saveFailed.
                    await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
                    {
                        try
                        {
                            // Null accuracies are written as 0.
                            double xyAcc = _xyAccuracy ?? 0;
                            double zAcc = _zAccuracy ?? 0;
                            var gcpOutput = _project.ProjectOutputs.FirstOrDefault(x => x.Type == Product.ProjectProductTypeEnum.Gcp);
                            // Without a GCP output path, nothing is written or saved, but the
                            // in-memory values changed above are kept.
                            if (!string.IsNullOrWhiteSpace(gcpOutput?.OutputPath))
                            {
                                await Drone2MapModule.Instance.WorkspaceEngineInterface.ControlPointService.UpdateGcpFeaturesControlAccuracyAsync(
                                    gcpOutput.OutputPath, alteredPoints, xyAcc, zAcc);
                                var tiePointOutput = _project.ProjectOutputs.FirstOrDefault(x => x.Type == Product.ProjectProductTypeEnum.TiepointTable);
                                if (!string.IsNullOrWhiteSpace(tiePointOutput?.OutputPath))
                                {
                                    await Drone2MapModule.Instance.WorkspaceEngineInterface.ControlPointService.UpdateGcpFeaturesControlAccuracyAsync(
                                        tiePointOutput.OutputPath, alteredPoints, xyAcc, zAcc);


                                    // Flags the tie point output so block adjustment is recomputed
                                    // with the new accuracies, then notifies listeners and saves
                                    // the whole project.
                                    tiePointOutput.AddProperty("RequiresBlockAdjustmentRecompute", true);
                                    Drone2MapTiePointPropertiesChangedEvent.Publish(new Drone2MapTiePointPropertiesChangedEventArgs(_project));
                                    ((IDroneProject)_project).Save(SaveDroneProjectFlags.None);
                                }
                                else
                                {
                                    // With no tie point table, only the ground control data is
                                    // saved.
                                    _project.SaveGroundControl();
                                }
                            }

                        }
                        catch (Exception e)
                        {
                            Logging.Drone2MapLogger.Error(e, "SetControlAccuracyViewModel",
                                nameof(HandleSetControlAccuracyAsync));
                            saveFailed = true;
                        }
                    });
                    // Set inside the queued lambda and read only after it has been awaited, so it
                    // reflects this run.
                    if (saveFailed)
                    {
                        foreach (var original in originalValues)
                        {
                            original.Point.XYAccuracy = original.XY;
                            original.Point.ZAccuracy = original.Z;
                        }
                        DialogResult = false;
                    }
                }
            }
            // Closes the window in every outcome, including when the initial guard fails and when
            // a failure was rolled back.
            CloseAction?.Invoke();
        }

    }
}
