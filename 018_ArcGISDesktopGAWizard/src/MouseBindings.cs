/*
 * Routes mouse input from any element carrying the HandleMouse attached property to the object
 * stored in it, which the handlers cast to previewBase. Setting a non-null value subscribes
 * MouseDown, MouseWheel, MouseMove and SizeChanged through WeakEventManager, and clearing it
 * unsubscribes them. A left press captures the mouse, moves made while captured pan pb.View step
 * by step, and the release is treated either as a click or as a drag whose total offset goes into
 * pb.M. All elements share the static drag state _s and the DIP-to-device matrix mdpi, which is
 * refreshed on attach and on every resize.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;

namespace ArcGIS.Desktop.GAWizard
{
    public static class MouseBindings
    {
        /// <summary>
        /// Defaults to null; every change runs OnHandleMousePropertyChanged, which swaps the event
        /// subscriptions.
        /// </summary>
        public static readonly DependencyProperty HandleMouseProperty = DependencyProperty.RegisterAttached("HandleMouse", typeof(object), typeof(MouseBindings), new PropertyMetadata(null, OnHandleMousePropertyChanged));

        public static void SetHandleMouse(DependencyObject dp, object value) { dp.SetValue(HandleMouseProperty, value); }
        public static object GetHandleMouse(DependencyObject dp) { return (dp.GetValue(HandleMouseProperty)); }

        /// <summary>
        /// A non-null old value unsubscribes first and a non-null new value subscribes, so
        /// reassigning the value replaces the subscriptions rather than doubling them.
        /// </summary>
        static void OnHandleMousePropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            var ui = dp as UIElement;
            if (ui == null)
                return;
            // FromVisual has no source until the element is shown, so the exception is swallowed
            // and mdpi keeps its last value, which starts as identity.
            try { state.mdpi = PresentationSource.FromVisual(ui).CompositionTarget.TransformToDevice; }
            catch { }
            if (e.OldValue != null)
            {
                WeakEventManager<UIElement, MouseButtonEventArgs>.RemoveHandler(ui, "MouseDown", HandleMouseDown);
                WeakEventManager<UIElement, MouseWheelEventArgs>.RemoveHandler(ui, "MouseWheel", HandleMouseWheel);
                WeakEventManager<UIElement, MouseEventArgs>.RemoveHandler(ui, "MouseMove", HandleMouseMove);
                WeakEventManager<FrameworkElement, SizeChangedEventArgs>.RemoveHandler(dp as FrameworkElement, "SizeChanged", HandleSize);
            }
            if (e.NewValue != null)
            {
                var wfe = dp as FrameworkElement;
                WeakEventManager<UIElement, MouseButtonEventArgs>.AddHandler(ui, "MouseDown", HandleMouseDown);
                WeakEventManager<UIElement, MouseWheelEventArgs>.AddHandler(ui, "MouseWheel", HandleMouseWheel);
                WeakEventManager<UIElement, MouseEventArgs>.AddHandler(ui, "MouseMove", HandleMouseMove);
                WeakEventManager<FrameworkElement, SizeChangedEventArgs>.AddHandler(wfe, "SizeChanged", HandleSize);
                ui.InvalidateVisual();
                previewBase pb = GetHandleMouse(dp) as previewBase;
                // Rounds up, so 100.4 by 50.1 becomes 101 by 51, and Resize runs only when this
                // differs from pb.GetSize().
                var sz = new Size(Math.Ceiling(wfe.ActualWidth), Math.Ceiling(wfe.ActualHeight));
                if (sz != pb.GetSize())
                    pb.Resize(sz);
            }
        }
        /// <summary>
        /// Scales the new size into device pixels: at M11 = M22 = 1.5, a 200 by 100 size becomes
        /// 300 by 150. If the transform can't be read, the DIP size is passed on unchanged.
        /// </summary>
        public static void HandleSize(object sender, SizeChangedEventArgs e)
        {
            previewBase pb = GetHandleMouse(sender as DependencyObject) as previewBase;
            Size ss = e.NewSize;
            try
            {
                var m = PresentationSource.FromVisual(sender as Visual).CompositionTarget.TransformToDevice;
                state.mdpi = m;
                ss.Width *= m.M11;
                ss.Height *= m.M22;
            }
            catch { }
            pb.Resize(ss);
        }
        static void HandleMouseMove(object sender, MouseEventArgs e)
        {
            previewBase pb = GetHandleMouse(sender as DependencyObject) as previewBase;
            var pt = e.GetPosition(sender as UIElement);
            // Capture exists only during a left-button drag, so moves then pan in DIPs; otherwise
            // the position is passed to onmousemove in device pixels.
            if ((sender as UIElement).IsMouseCaptured)
            {
                pan_view(pb.View, pt);
                return;
            }
            pb.onmousemove(state.toDevice(pt));
        }
        static void HandleMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                

                // Wheel input is ignored while a button is held, so a zoom never lands in the
                // middle of a drag.
                if (e.LeftButton == MouseButtonState.Pressed || e.RightButton == MouseButtonState.Pressed)
                    return;

                var pb = GetHandleMouse(sender as DependencyObject) as previewBase;
                if (pb == null)
                    return;
                var ui = sender as UIElement;
                // The step is a fixed 0.2 either way, whatever the size of Delta.
                double scaleFactor = e.Delta > 0 ? 0.2 : -0.2;

                var pt = e.GetPosition(ui);
                pt = state.toDevice(pt);
                pb.View.ScaleAt(scaleFactor, pt);

                // The same zoom about the device point is composed onto pb.M and passed to
                // update_transform, alongside the View scaling above.
                var m = pb.M;
                var m1 = GAViewSync.zoomM(Matrix.Identity, pt, scaleFactor);
                m.Append(m1);
                pb.update_transform(m);
            }
            catch { }
        }


        static void HandleMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(GetHandleMouse(sender as DependencyObject) is previewBase))
                return;
            // Makes the focused element's parent the focused element of its focus scope before the
            // click is handled.
            var fe = Keyboard.FocusedElement as DependencyObject;
            if (fe is FrameworkElement)
            {
                var scope = FocusManager.GetFocusScope(fe);
                if (scope != null)
                {
                    FocusManager.SetFocusedElement(scope, (fe as FrameworkElement).Parent as IInputElement);
                }
            }
    

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var ui = sender as UIElement;
                // pt follows the last pan position while pt0 keeps the press point; apply stays
                // false until a mouse-up releases the capture.
                _s.pt = e.GetPosition(ui);

                _s.pt0 = _s.pt;
                _s.apply = false;
                mouse_connect(ui, true);
            }
        }
        static void mouse_connect(UIElement ui, bool b)
        {
            if (b)
            {
                ui.CaptureMouse();
                WeakEventManager<UIElement, MouseEventArgs>.AddHandler(ui, "LostMouseCapture", relase_capture);
                WeakEventManager<UIElement, MouseEventArgs>.AddHandler(ui, "MouseUp", up_mouse);
            }
            else
            {
                var pb = GetHandleMouse(ui) as previewBase;
                WeakEventManager<UIElement, MouseEventArgs>.RemoveHandler(ui, "LostMouseCapture", relase_capture);
                WeakEventManager<UIElement, MouseEventArgs>.RemoveHandler(ui, "MouseUp", up_mouse);
            }
        }
        /// <summary>
        /// Runs whenever capture ends. If apply was set by a mouse-up and either axis moved more
        /// than 2, the offset is converted to device pixels and translated into pb.M. Moving 2 or
        /// less on both axes counts as a click at the press point: a press at (10,10) and release
        /// at (11,12) is a click. If capture is lost without a mouse-up after a larger move,
        /// neither branch runs.
        /// </summary>
        static void relase_capture(object sender, MouseEventArgs e)
        {
            previewBase pb = GetHandleMouse(sender as DependencyObject) as previewBase;

            mouse_connect(sender as UIElement, false);
            var pt = e.GetPosition(e.Source as UIElement) - _s.pt0;
            double xx = Math.Abs(pt.X), yy = Math.Abs(pt.Y);
            if (_s.apply && (xx > 2 || yy > 2))
            {
                var m = pb.M;
                pt = (Vector)state.toDevice((Point)pt);
                m.Translate(pt.X, pt.Y);

                pb.update_transform(m);
            }
            if (xx <= 2 && yy <= 2)
            {
                pb.onmouse_click(state.toDevice(_s.pt));
            }
        }
        static void up_mouse(object sender, MouseEventArgs e)
        {
            var ui = sender as UIElement;
            if (ui.IsMouseCaptured)
            {
                // Set before releasing, because ReleaseMouseCapture raises LostMouseCapture at
                // once and relase_capture reads this flag.
                _s.apply = true;
                ui.ReleaseMouseCapture();
            }

        }
        static void pan_view(GAViewSync gaSync, Point pt)
        {

            // Translates by the change since the last move: going from (50,50) to (53,48) gives
            // (3,-2). A null gaSync skips the translation, but pt is still updated.
            var pt0 = pt - _s.pt;
            _s.pt = pt;
            gaSync?.Translate(pt0.X, pt0.Y);
        }
        struct state
        {
            public static Point toDevice(Point p)
            {
                p.X *= mdpi.M11;
                p.Y *= mdpi.M22;
                return (p);
            }
            public bool apply;
            public Point pt, pt0;
            public static Matrix mdpi = Matrix.Identity;

        }
        /// <summary>
        /// One instance shared by all attached elements, so only one drag can be tracked at a time.
        /// </summary>
        static state _s;

    }
}
