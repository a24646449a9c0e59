/*
 * Applies a chosen control point type to the currently selected spatial control points. The
 * available types come from ControlPointType.ControlPointTypes, with the first one preselected. OK
 * reads the selected points from the control point service, then hands the type change to the
 * queued task through Drone2MapModule.NonAwaitCall, without awaiting it here, and closes. Cancel
 * only closes.
 */
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
    /// <summary>
    /// Interaction logic for SetControlTypeView.xaml
    /// </summary>
    public partial class SetControlTypeView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public SetControlTypeView()
        {
            InitializeComponent();
        }
    }

    internal class SetControlTypeViewModel : ViewModelBase, IDisposable
    {
        private ControlPointType _selectedControlPointType;

        public RelayCommand OkCommand { get; }

        public RelayCommand CancelCommand { get; }

        public IReadOnlyList<ControlPointType> ControlPointTypes { get; }
        = ControlPointType.ControlPointTypes;

        public ControlPointType SelectedControlPointType { get => _selectedControlPointType; set => SetProperty(ref _selectedControlPointType, value); }

        public SetControlTypeViewModel()
        {
            // Starts with the first available type, or null when the list is missing or empty; a
            // null selection makes OK return without closing.
            this.SelectedControlPointType = this.ControlPointTypes?.FirstOrDefault();
            this.OkCommand = new RelayCommand(() => HandleSetControlTypeAsync(), false);
            this.CancelCommand = new RelayCommand(() => Close(), true);
        }

        ~SetControlTypeViewModel()
        {
            Dispose();
        }

        public void Dispose()
        {
            this.OkCommand.Disconnect();
            this.CancelCommand.Disconnect();
        }

        public async Task HandleSetControlTypeAsync()
        {
            var project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
            if (project == null || this.SelectedControlPointType == null)
            {
                return;
            }
            try
            {
                var setType = this.SelectedControlPointType.Type;
                // The points are read when OK is pressed, so the type applies to whatever is
                // selected on the map at that moment.
                var selectedControlPoints = await Drone2MapModule.Instance.WorkspaceEngineInterface.ControlPointService.GetSelectedSpatialControlPointsAsync();
                // The type change is queued and its task is not awaited in this method, so the
                // dialog closes right after queuing it.
                Drone2MapModule.NonAwaitCall(() => QueuedTask.Run(() => project.ControlPointCollection.SetSpatialControlPointTypesAsync(selectedControlPoints,
                setType)));
            }
            catch (Exception e)
            {
                Logging.Drone2MapLogger.Error(e, "SetControlTypeViewModel",
                    nameof(HandleSetControlTypeAsync));
            }
            // Reached after a logged failure as well, so the dialog closes either way.
            Close();
        }

        private void Close()
        {
            ArcGIS.Desktop.Internal.Framework.DialogManager.FindParentingWindow(this)?.Close();
        }
    }
}
