/*
 * A border that lets the user zoom its child with the mouse wheel, pan it by dragging with the
 * left button, and reset it with a right click. Assigning a new child installs a TransformGroup
 * holding a scale and a translate transform, and subscribes the mouse handlers. Each handler later
 * finds those transforms by type. Zooming moves in fixed steps and pans are clamped so the zoomed
 * child keeps covering the border. While the pointer is over the border, the cursor is overridden
 * for the whole application.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    class ZoomBorder : Border
    {
        /// <summary>
        /// The child last passed to Initialize. Every handler does nothing while it is null.
        /// </summary>
        private UIElement _child;

        /// <summary>
        /// _origin is the translate offset when a drag starts, and _start is the pointer position
        /// in border coordinates at that moment.
        /// </summary>
        private Point _origin;

        private Point _start;

        public override UIElement Child
        {
            get => base.Child;
            set
            {
                // Assigning null, or the same child again, skips Initialize, so existing
                // transforms are not replaced.
                if (value != null && value != Child)
                    Initialize(value);

                base.Child = value;
            }
        }

        private void Initialize(UIElement element)
        {
            _child = element;

            if (_child == null)
                return;

            var group = new TransformGroup();

            var scaleTransform = new ScaleTransform();
            group.Children.Add(scaleTransform);

            var translateTransform = new TranslateTransform();
            group.Children.Add(translateTransform);

            _child.RenderTransform = group;
            // Scaling grows from the child's top-left corner, which the offset arithmetic in
            // OnMouseWheel relies on.
            _child.RenderTransformOrigin = new Point(0.0, 0.0);

            MouseWheel += OnMouseWheel;
            MouseLeftButtonDown += OnMouseLeftButtonDown;
            MouseLeftButtonUp += OnMouseLeftButtonUp;
            MouseMove += OnMouseMove;
            PreviewMouseRightButtonDown += OnPreviewMouseRightButtonDown;
            MouseEnter += OnMouseEnter;
            MouseLeave += OnMouseLeave;
        }

        private void Reset()
        {
            if (_child == null)
                return;

            var scale = GetScaleTransform(_child);
            scale.ScaleX = scale.ScaleY = 1.0;

            var translate = GetTranslateTransform(_child);
            translate.X = translate.Y = 0.0;
        }

        private TranslateTransform GetTranslateTransform(UIElement element)
        {
            // This cast assumes RenderTransform is still the group built by Initialize; any other
            // transform makes the cast or First throw.
            return (TranslateTransform)((TransformGroup)element.RenderTransform)
                .Children.First(tr => tr is TranslateTransform);
        }

        private ScaleTransform GetScaleTransform(UIElement element)
        {
            return (ScaleTransform)((TransformGroup)element.RenderTransform)
                .Children.First(tr => tr is ScaleTransform);
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (_child == null)
                return;

            var scaleTransform = GetScaleTransform(_child);
            var translateTransform = GetTranslateTransform(_child);

            // Each wheel event changes the scale by 0.2, whatever the size of Delta.
            var zoom = e.Delta > 0 ? .2 : -.2;

            // Zooming out is refused once either scale is at or below 1, and zooming in is refused
            // once either scale reaches 2.
            if ((scaleTransform.ScaleX <= 1 || scaleTransform.ScaleY <= 1) && zoom < 0 ||
                (scaleTransform.ScaleX >= 2 || scaleTransform.ScaleY >= 2) && zoom > 0)
                return;

            if (e.Delta <= 0)
            {
                if (scaleTransform.ScaleX < 0.4 || scaleTransform.ScaleY < 0.4)
                    return;
            }

            var relative = e.GetPosition(_child);

            // This keeps the point under the pointer fixed. For example, with relative (100, 50),
            // scale 1 and offset 0, the absolute point is (100, 50). After scaling to 1.2 the
            // offset becomes (-20, -10), and 100 * 1.2 - 20 is again 100.
            var absoluteX = relative.X * scaleTransform.ScaleX + translateTransform.X;
            var absoluteY = relative.Y * scaleTransform.ScaleY + translateTransform.Y;

            scaleTransform.ScaleX += zoom;
            scaleTransform.ScaleY += zoom;

            translateTransform.X = absoluteX - relative.X * scaleTransform.ScaleX;
            translateTransform.Y = absoluteY - relative.Y * scaleTransform.ScaleY;

            // The wheel event is marked handled only when a zoom step was applied, so refused
            // steps still reach ancestors.
            e.Handled = true;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_child == null)
                return;

            var translateTransform = GetTranslateTransform(_child);

            // The start point is measured against the border, not the child, because the child
            // itself moves as the offset changes.
            _start = e.GetPosition(this);
            _origin = new Point(translateTransform.X, translateTransform.Y);

            Cursor = Cursors.Hand;
            // Capturing the mouse keeps move events arriving when the drag leaves the border.
            // OnMouseMove pans only while this capture holds.
            _child.CaptureMouse();
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_child == null)
                return;

            _child.ReleaseMouseCapture();
            Cursor = Cursors.Arrow;
        }

        private void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The preview event tunnels, so the reset happens before the child sees the right
            // click.
            Reset();
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_child == null)
                return;

            if (_child.IsMouseCaptured && sender.GetType() == typeof(ZoomBorder))
            {
                var scaleTransform = GetScaleTransform(_child);
                var translateTransform = GetTranslateTransform(_child);

                // innerX is the starting offset plus the pointer's travel. With origin -50, start
                // 200 and the pointer now at 180, innerX is -70.
                var v = _start - e.GetPosition(this);
                var innerX = _origin.X - v.X;
                var innerY = _origin.Y - v.Y;
                var border = (ZoomBorder)sender;
                var borderWidth = border.ActualWidth;
                var borderHeight = border.ActualHeight;

                // A positive offset snaps to 0 so the left edge never comes inside the border. A
                // negative one is accepted only while the scaled width minus its size still covers
                // the border. For example, at width 400 and scale 1.2 the limit is 80. Otherwise
                // the previous offset stays.
                if (innerX > 0)
                    translateTransform.X = 0;
                else
                {
                    if (borderWidth * scaleTransform.ScaleX - Math.Abs(innerX) >= borderWidth)
                        translateTransform.X = _origin.X - v.X;
                }

                // The vertical offset is clamped the same way against the border's height.
                if (innerY > 0)
                    translateTransform.Y = 0;
                else
                {
                    if (borderHeight * scaleTransform.ScaleY - Math.Abs(innerY) >= borderHeight)
                        translateTransform.Y = _origin.Y - v.Y;
                }
            }
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (_child == null)
                return;

            // OverrideCursor applies to the whole application until MouseLeave clears it.
            Mouse.OverrideCursor = Cursors.Hand;
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (_child == null)
                return;

            // Clearing the override lets each element's own cursor apply again.
            Mouse.OverrideCursor = null;
        }
    }
}
