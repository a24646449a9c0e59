/*
 * Extends Slider with a MainContent content slot and an IsSliderActive flag. It also supplies
 * attached properties that copy an element's ActualWidth and ActualHeight into settable
 * ObservedActualWidth and ObservedActualHeight values each time the element resizes while
 * ObserveActualWidthHeight is true, so layout sizes can be read through the property system.
 * CustomTickBar separately draws tick marks as small rectangles and nudges those near either end
 * toward the middle.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ArcGIS.Desktop.FullMotionVideo.Controls
{
    /// <summary>
    /// Child content written inside the element in XAML is assigned to MainContent.
    /// </summary>
    [System.Windows.Markup.ContentProperty("MainContent")]
    internal class CustomSlider : Slider
    {
        public CustomSlider()
        {
            // Makes WPF look up the default style by CustomSlider rather than Slider, so the
            // control's template comes from a style keyed to this type.
            DefaultStyleKey = typeof(CustomSlider);
        }

        public static readonly DependencyProperty MainContentProperty =
            DependencyProperty.Register("MainContent", typeof(object), typeof(CustomSlider), null);

        public object MainContent
        {
            get { return GetValue(MainContentProperty); }
            set { SetValue(MainContentProperty, value); }
        }

        public static readonly DependencyProperty IsSliderActiveProperty =
            DependencyProperty.Register("IsSliderActive", typeof(bool), typeof(CustomSlider));

        public bool IsSliderActive
        {
            get { return (bool)GetValue(IsSliderActiveProperty); }
            set { SetValue(IsSliderActiveProperty, value); }
        }

        /// <summary>
        /// Registered as attached so it can be set on any FrameworkElement; the instance property
        /// below reads and writes the same slot on the slider itself.
        /// </summary>
        public static readonly DependencyProperty ObserveActualWidthHeightProperty =
            DependencyProperty.RegisterAttached("ObserveActualWidthHeight", typeof(bool), typeof(CustomSlider),
                                               new UIPropertyMetadata(false, OnObserveActualWidthHeightChanged));

        public static bool GetObserveActualWidthHeight(FrameworkElement elem)
        {
            return (bool)elem.GetValue(ObserveActualWidthHeightProperty);
        }

        public static void SetObserveActualWidthHeight(FrameworkElement elem, bool value)
        {
            elem.SetValue(ObserveActualWidthHeightProperty, value);
        }

        public bool ObserveActualWidthHeight
        {
            get { return (bool)GetValue(ObserveActualWidthHeightProperty); }
            set { SetValue(ObserveActualWidthHeightProperty, value); }
        }

        private static void OnObserveActualWidthHeightChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var elem = depObj as FrameworkElement;
            if (elem == null)
                return;

            // Setting true adds the SizeChanged handler and false removes it. The callback runs
            // only when the stored value actually changes, so setting true again does not stack
            // handlers.
            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
                elem.SizeChanged += OnSizeChanged;
            else
                elem.SizeChanged -= OnSizeChanged;
        }

        private static void OnSizeChanged(object sender, RoutedEventArgs e)
        {
            // Only the element whose own size changed is updated. The observed values keep their
            // 0.0 default until the first SizeChanged after observation is turned on.
            if (sender != e.OriginalSource)
                return;
            var elem = e.OriginalSource as FrameworkElement;
            if (elem != null)
            {
                SetObservedActualWidth(elem, elem.ActualWidth);
                SetObservedActualHeight(elem, elem.ActualHeight);
            }
        }

        public static readonly DependencyProperty ObservedActualWidthProperty =
            DependencyProperty.RegisterAttached("ObservedActualWidth", typeof(double), typeof(CustomSlider),
                                                new UIPropertyMetadata(0.0));

        public static double GetObservedActualWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(ObservedActualWidthProperty);
        }

        public static void SetObservedActualWidth(DependencyObject obj, double value)
        {
            obj.SetValue(ObservedActualWidthProperty, value);
        }

        public double ObservedActualWidth
        {
            get { return (double)GetValue(ObservedActualWidthProperty); }
            set { SetValue(ObservedActualWidthProperty, value); }
        }

        public static readonly DependencyProperty ObservedActualHeightProperty =
            DependencyProperty.RegisterAttached("ObservedActualHeight", typeof(double), typeof(CustomSlider),
                                                new UIPropertyMetadata(0.0));

        public static double GetObservedActualHeight(DependencyObject obj)
        {
            return (double)obj.GetValue(ObservedActualHeightProperty);
        }

        public static void SetObservedActualHeight(DependencyObject obj, double value)
        {
            obj.SetValue(ObservedActualHeightProperty, value);
        }

        public double ObservedActualHeight
        {
            get { return (double)GetValue(ObservedActualHeightProperty); }
            set { SetValue(ObservedActualHeightProperty, value); }
        }
    }

    internal class CustomTickBar : TickBar
    {
        protected override void OnRender(DrawingContext dc)
        {
            var rect = new Size(this.ActualWidth, this.ActualHeight);

            // Nothing is drawn when no tick values are set.
            if (this.Ticks == null || this.Ticks.Count() == 0)
            {
                return;
            }
            
            foreach(var tick in this.Ticks)
            {
                // The offset in device-independent pixels shifts ticks inward. With Maximum 100, a
                // tick at 10 moves +5, at 30 +2, at 60 -2 and at 90 -5. Ticks between 48 and 52,
                // and ticks exactly at 25 or 75, stay at 0.
                int xOffset = 0;
                if(tick < .25 * this.Maximum)
                {
                    xOffset = 5;
                }
                else if (tick > .25 * this.Maximum && tick < .48 * this.Maximum)
                {
                    xOffset = 2;
                }
                else if (tick > .52 * this.Maximum && tick < .75 * this.Maximum)
                {
                    xOffset = -2;
                }
                else if (tick > .75 * this.Maximum)
                {
                    xOffset = -5;
                }
                // Each tick is a 1 by 6 rectangle at x = tick * Width / Maximum + offset, measured
                // from zero rather than from Minimum. With Width 200 and Maximum 100, tick 10
                // lands at 20 + 5 = 25.
                dc.DrawRectangle(new SolidColorBrush(Colors.DarkGray), new Pen(new SolidColorBrush(Colors.Black), 0) ,new Rect(new System.Windows.Point(tick*(rect.Width/this.Maximum) + xOffset, 0), new System.Windows.Size(1, 6)));
            }
        }
    }
}
