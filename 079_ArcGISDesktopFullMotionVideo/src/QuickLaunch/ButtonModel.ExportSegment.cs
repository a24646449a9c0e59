/*
 * Quick-launch toggle for exporting a video segment; its checked state binds two-way to the view
 * model's export-segment flag.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class ExportSegmentButton : QLToggleModel
    {
        #region Constructors

        public ExportSegmentButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeEnableExportSegment, CanExecute);
            IsChecked = CreateBinding(nameof(vm.IsExportSegmentEnabled), BindingMode.TwoWay);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Needs video recording to be off and a LoadedVideo that supports slicing and is not
        /// synced. Any other video class fails the pattern match, and so does a null video.
        /// </summary>
        protected override bool CanExecute() => !_vm.IsRecordVideoEnabled && _vm.Video is LoadedVideo video && video.IsSliceSupported && !video.IsSynced;

        #endregion Methods
    } //ExportSegmentButton
}
