/*
 * Turns a bound sequence into pages, shows the current page through a templated content control
 * and slides or fades between pages with a snapshot image. Source changes go through UpdateSource
 * into a lazily created paging wrapper, which supplies PagesCount and resets the page to 0. Page
 * changes from the buttons or bindings go through UpdateCurrentPage, which lets the wrapper settle
 * the final page number and then sets the previous and next visual states. The wrapper's
 * PageSwitched event starts the transition animation, so the template parts found in
 * OnApplyTemplate must exist for any animation to run.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.BusinessAnalyst.WpfCommon.Utils;

namespace ArcGIS.Desktop.BusinessAnalyst.WpfCommon.Controls.PagingControl
{
    /// <summary>
    /// Interaction logic for PagingControl.xaml
    /// </summary>
    [TemplatePart(Name = PartPreviousPageButton, Type = typeof(Button))]
    [TemplatePart(Name = PartNextPageButton, Type = typeof(Button))]
    [TemplatePart(Name = PartPageContentControl, Type = typeof(ContentControl))]
    [TemplatePart(Name = PartAnimImage, Type = typeof(Image))]
    [TemplateVisualState(Name = StateSourceNormal, GroupName = GroupSourceAvailability)]
    [TemplateVisualState(Name = StateSourceUnavailable, GroupName = GroupSourceAvailability)]
    [TemplateVisualState(Name = StatePreviousPageAvailable, GroupName = GroupPreviousPageAvailability)]
    [TemplateVisualState(Name = StatePreviousPageUnavailable, GroupName = GroupPreviousPageAvailability)]
    [TemplateVisualState(Name = StateNextPageAvailable, GroupName = GroupNextPageAvailability)]
    [TemplateVisualState(Name = StateNextPageUnavailable, GroupName = GroupNextPageAvailability)]
    public partial class PagingControl
    {
        /// <summary>
        /// Created on first use through PageWrapper and kept for the control's lifetime, so its
        /// PageSwitched subscription is made only once.
        /// </summary>
        private PagedEnumerableWrapper<object> _pageWrapper;

        #region Part names

        public const string PartPreviousPageButton = "btnPreviousPage";
        public const string PartNextPageButton = "btnNextPage";
        public const string PartPageContentControl = "pageContentControl";
        public const string PartAnimImage = "animImage";

        #endregion

        #region Visual states

        public const string GroupSourceAvailability = "SourceAvailability";
        public const string StateSourceUnavailable = "SourceUnavailable";
        public const string StateSourceNormal = "SourceAvailable";

        public const string GroupPreviousPageAvailability = "PreviousPageAvailability";
        public const string StatePreviousPageUnavailable = "PreviousPageUnavailable";
        public const string StatePreviousPageAvailable = "PreviousPageAvailable";

        public const string GroupNextPageAvailability = "NextPageAvailability";
        public const string StateNextPageUnavailable = "NextPageUnavailable";
        public const string StateNextPageAvailable = "NextPageAvailable";

        #endregion
        #region Template parts

        /// <summary>
        /// Template parts stay null when the template lacks them, and every use checks for that.
        /// </summary>
        private Button _btnPreviousPage;
        private Button _btnNextPage;
        private ContentControl _pageContentControl;
        private Image _animImage;

        #endregion

        #region private functions

        /// <summary>
        /// Gives the wrapper the new items as objects, with null passed through, before the visual
        /// state or page count changes.
        /// </summary>
        protected override void UpdateSource()
        {
            PageWrapper.UpdateSource(Source == null ? null : Source.OfType<object>());

            if (Source == null)
            {
                VisualStateManager.GoToState(this, StateSourceUnavailable, true);
                return;
            }

            VisualStateManager.GoToState(this, StateSourceNormal, true);

            PagesCount = PageWrapper.PagesCount;
            // Each new source starts again at the first page.
            CurrentPage = 0;
        }

        /// <summary>
        /// The flag blocks re-entry, since writing CurrentPage back below may call this method
        /// again if the property reports the change.
        /// </summary>
        protected override void UpdateCurrentPage()
        {
            if (_isPageChanging)
                return;

            _isPageChanging = true;

            // The wrapper may adjust the requested page, so the value read back replaces
            // CurrentPage. Out-of-range clicks end up at the page the wrapper accepts.
            PageWrapper.CurrentPage = CurrentPage;
            CurrentPage = PageWrapper.CurrentPage;

            VisualStateManager.GoToState(this, CurrentPage == 0 ? StatePreviousPageUnavailable : StatePreviousPageAvailable, true);
            // Next is available only before the last page. For example, with 3 pages, page 1
            // enables it and page 2 disables it. With 0 pages, 0 < -1 is false, so it stays
            // disabled.
            VisualStateManager.GoToState(this, CurrentPage < (PagesCount - 1) ? StateNextPageAvailable : StateNextPageUnavailable, true);

            _isPageChanging = false;
        }

        /// <summary>
        /// Snapshots the page still on screen into an image over the content, then animates the
        /// image out while the new content comes in.
        /// </summary>
        private void PageSwitched(object sender, PageSwitchedEventArgs e)
        {
            if (_pageContentControl == null || _animImage == null)
                return;

            double renderWidth = _pageContentControl.ActualWidth;
            double renderHeight = _pageContentControl.ActualHeight;
            // A control that has not been laid out has zero size, and a bitmap of that size can't
            // be made, so no animation runs.
            if (renderWidth == 0 || renderHeight == 0)
                return;

            // Renders at 96 dpi, so the bitmap's pixel size matches the control's size in
            // device-independent units.
            RenderTargetBitmap image = new RenderTargetBitmap((int)renderWidth, (int)renderHeight, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            image.Render(_pageContentControl);

            _animImage.Source = image;

            const int duration = 300;

            Storyboard storyboardImage = null;
            Storyboard storyboardContent = null;

            switch (e.Action)
            {
                case PageSwitchedAction.Previous:
                    // Going back, the old snapshot slides right by one width while the content
                    // moves from one width left to its resting margin of 0.
                    storyboardImage = AnimationUtils.Animate(_animImage, new Thickness(renderWidth, 0, -renderWidth, 0), duration, "Margin", AnimationUtils.CubicEase).StopOnComplete();
                    storyboardContent = AnimationUtils.Animate(_pageContentControl, new Thickness(-renderWidth, 0, renderWidth, 0), new Thickness(0, 0, 0, 0), duration, "Margin", AnimationUtils.CubicEase).StopOnComplete();
                    break;
                case PageSwitchedAction.Next:
                    // Going forward mirrors this, with the snapshot leaving to the left and the
                    // content entering from the right.
                    storyboardImage = AnimationUtils.Animate(_animImage, new Thickness(-renderWidth, 0, renderWidth, 0), duration, "Margin", AnimationUtils.CubicEase).StopOnComplete();
                    storyboardContent = AnimationUtils.Animate(_pageContentControl, new Thickness(renderWidth, 0, -renderWidth, 0), new Thickness(0, 0, 0, 0), duration, "Margin", AnimationUtils.CubicEase).StopOnComplete();
                    break;
                default:
                    // Any other action cross-fades: the snapshot fades to 0 opacity and the
                    // content fades to full opacity.
                    storyboardImage = AnimationUtils.Animate(_animImage, 0, duration, "Opacity", null).StopOnComplete();
                    storyboardContent = AnimationUtils.Animate(_pageContentControl, 1.0, duration, "Opacity", null).StopOnComplete();
                    break;
            }

            // Only the image storyboard's completion is handled, because it is the one that must
            // hide and release the snapshot.
            storyboardImage.Completed += StoryboardImageOnCompleted;

            _animImage.Visibility = Visibility.Visible;

            storyboardImage.Begin();
            storyboardContent.Begin();
        }

        private void StoryboardImageOnCompleted(object sender, EventArgs eventArgs)
        {
            // Hiding the image and clearing its source lets the live content show again and frees
            // the bitmap. Removing the handler stops it from running twice when the storyboard
            // runs again.
            _animImage.Visibility = Visibility.Hidden;
            _animImage.Source = null;
            ((ClockGroup)sender).Completed -= StoryboardImageOnCompleted;
        }

        private PagedEnumerableWrapper<object> PageWrapper
        {
            get
            {
                if (_pageWrapper == null)
                {
                    _pageWrapper = new PagedEnumerableWrapper<object>(Source == null ? null : Source.OfType<object>());
                    _pageWrapper.PageSwitched += PageSwitched;
                }

                return _pageWrapper;
            }
        }
        #endregion

        public PagingControl()
        {
            InitializeComponent();
        }

        protected override void PageSizePropertyChanged(DependencyPropertyChangedEventArgs args)
        {
            // A new page size changes how many pages there are, so the count is read back from the
            // wrapper.
            PageWrapper.PageSize = (int)args.NewValue;
            PagesCount = PageWrapper.PagesCount;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _btnPreviousPage = GetTemplateChild(PartPreviousPageButton) as Button;
            _btnNextPage = GetTemplateChild(PartNextPageButton) as Button;
            _pageContentControl = GetTemplateChild(PartPageContentControl) as ContentControl;
            _animImage = GetTemplateChild(PartAnimImage) as Image;

            if (_btnPreviousPage != null)
                _btnPreviousPage.Click += PreviousPageClick;
            if (_btnNextPage != null)
                _btnNextPage.Click += NextPageClick;

            if (_pageContentControl != null)
                _pageContentControl.Content = PageWrapper;

            // Sets the previous and next states once the parts exist, because earlier state
            // changes had no template to act on.
            UpdateCurrentPage();
        }


        private void PreviousPageClick(object sender, RoutedEventArgs e)
        {
            // No bounds check here, because UpdateCurrentPage keeps the page the wrapper accepts.
            CurrentPage--;
        }

        private void NextPageClick(object sender, RoutedEventArgs e)
        {
            CurrentPage++;
        }
    }
}
