using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    /// <summary>
    /// Quick-launch toggle for exporting frames; its checked state binds two-way to the view
    /// model's export-frames flag.
    /// </summary>
    internal class ExportFramesButton : QLToggleModel
    {
        #region Constructors

        public ExportFramesButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeEnableExportFrames, CanExecute);
            IsChecked = CreateBinding(nameof(vm.IsExportFramesEnabled), BindingMode.TwoWay);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Needs only a video that reports HasVideo, and metadata is not required. A null view
        /// model or video gives false.
        /// </summary>
        protected override bool CanExecute() => _vm?.Video?.HasVideo ?? false;

        #endregion Methods
    } //ExportFramesButton
}
