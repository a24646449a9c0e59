/*
 * Quick-launch button that asks the module to create a bookmark for the pane's video. The lambda
 * reads vm.Video at click time, so it always uses the current video, and the base rule of a valid
 * video with metadata enables it.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class CreateBookmarkButton : QLButtonModel
    {
        #region Constructors

        public CreateBookmarkButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(() => FullMotionVideoModule.Current.CreateVideoBookmarkAsync(vm.Video), CanExecute);
        }

        #endregion Constructors
    } //CreateBookmarkButton
}
