/*
 * Quick-launch toggle for reviewing a live stream; its checked state binds two-way to the view
 * model's review flag.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal class ReviewLiveStreamButton : QLToggleModel
    {
        #region Constructors

        public ReviewLiveStreamButton(VideoPaneViewModel vm, QLButtonDefinition definition) : base(vm, definition)
        {
            ClickCmd = new RelayCommand(vm.InvokeEnableReviewLiveStream, CanExecute);
            IsChecked = CreateBinding(nameof(vm.IsReviewLiveStreamEnabled), BindingMode.TwoWay);
        }

        #endregion Constructors

        #region Methods

        protected override bool CanExecute()
        {
            // A BufferedVideo that has video qualifies whatever its type.
            if (_vm.Video is BufferedVideo bufferedVideo && bufferedVideo.HasVideo)
                return true;

            // Otherwise only a LoadedVideo stream that has video qualifies; files and other video
            // classes give false.
            return _vm.Video is LoadedVideo loadedVideo && loadedVideo.HasVideo && loadedVideo.VideoType == VideoType.Stream;
        }

        #endregion Methods
    } //ReviewLiveStreamButton
}
