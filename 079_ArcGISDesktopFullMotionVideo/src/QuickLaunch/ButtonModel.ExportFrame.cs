/*
 * Quick-launch button that runs the view model's export-frame action.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class ExportFrameButton : QLButtonModel
    {
        #region Constructors

        public ExportFrameButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeExportFrame, CanExecute);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Replaces the base metadata rule: any video that reports HasVideo qualifies, and a null
        /// view model or video gives false.
        /// </summary>
        protected override bool CanExecute() => _vm?.Video?.HasVideo ?? false;

        #endregion Methods
    } //ExportFrameButton
}
