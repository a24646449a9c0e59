/*
 * Quick-launch toggle for recording video; its checked state binds two-way to the view model's
 * record-video flag.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class RecordVideoButton : QLToggleModel
    {
        #region Constructors

        public RecordVideoButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeEnableRecordVideo, CanExecute);
            IsChecked = CreateBinding(nameof(vm.IsRecordVideoEnabled), BindingMode.TwoWay);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Blocked while segment export or segment recording is on. Otherwise it needs a
        /// LoadedVideo that supports slicing or is a stream; for example, a stream that cannot
        /// slice still qualifies.
        /// </summary>
        protected override bool CanExecute() => !_vm.IsExportSegmentEnabled && !_vm.IsRecordSegmentsEnabled && _vm.Video is LoadedVideo video && (video.IsSliceSupported || video.VideoType == VideoType.Stream);
        #endregion Methods
    } //RecordVideoButton
}
