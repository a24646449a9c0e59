/*
 * Two quick-launch buttons that run the view model's zoom-to-video and zoom-to-frame actions. The
 * base rule of a valid video with metadata enables both.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class ZoomToVideoButton : QLButtonModel
    {
        #region Constructors

        public ZoomToVideoButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeZoomToVideo, CanExecute);
        }

        #endregion Constructors
    } //ZoomToVideoButton

    internal class ZoomToFrameButton : QLButtonModel
    {
        #region Constructors

        public ZoomToFrameButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeZoomToFrame, CanExecute);
        }

        #endregion Constructors
    } //ZoomToFrameButton
}
