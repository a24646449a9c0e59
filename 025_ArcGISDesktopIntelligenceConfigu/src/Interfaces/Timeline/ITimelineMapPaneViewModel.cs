/*
 * Contract for a timeline map pane's view model. It covers the timeline URI and instance ID, the
 * initialized, loading, loaded, closing and closed flags, and a read-only PaneStateType. It also
 * covers which select, pan or zoom tool is enabled and a selection filter switch. Its commands
 * handle export, tool choice, stepping between features, mouse wheel and resize. The interface is
 * declared partial, so other declarations may add members.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using QuaneniaSoftware.Windows.Input;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline
{
    internal partial interface ITimelineMapPaneViewModel
    {
        string TimelineUri { get; }
        bool IsClosed { get; }
        uint InstanceID { get; }
        /// <summary>
        /// Callers that omit the argument pass false for checkFeatureCount.
        /// </summary>
        Task LoadTimelineWithLayerInfo(bool checkFeatureCount = false);
        void Close();
        ITimelineControlViewModel TimelineControlViewModel { get; }
        bool IsInitialized { get; set; }
        bool IsLoading { get; set; }
        bool IsLoaded { get; set; }
        bool IsClosing { get; }
        PaneStateType CurrentPaneState { get; }
        bool SelectToolEnabled { get; set; }
        bool PanToolEnabled { get; set; }
        bool ZoomToolEnabled { get; set; }
        bool SelectionFilterEnabled { get; set; }
        RelayCommand ExportCommand { get; set; }
        RelayCommand SetToolTimelineCommand { get; set; }
        RelayCommand MoveToNextFeatureCommand { get; set; }
        RelayCommand MoveToPreviousFeatureCommand { get; set; }
        DelegateCommand<MouseWheelEventArgs> MouseWheelCommand { get; }
        DelegateCommand<SizeChangedEventArgs> SizeChangedCommand { get; }
    }
}
