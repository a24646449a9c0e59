/*
 * Quick-launch toggle for recording stream segments; its checked state binds two-way to the view
 * model's record-segments flag.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class RecordSegmentsButton : QLToggleModel
    {
        #region Constructors

        public RecordSegmentsButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeEnableRecordSegments, CanExecute);
            IsChecked = CreateBinding(nameof(vm.IsRecordSegmentsEnabled), BindingMode.TwoWay);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Needs video recording to be off and a LoadedVideo of type Stream, so a file-based video
        /// never qualifies.
        /// </summary>
        protected override bool CanExecute() => !_vm.IsRecordVideoEnabled && _vm.Video is LoadedVideo video && video.VideoType == VideoType.Stream;

        #endregion Methods
    } //RecordSegmentsButton
}
