/*
 * A Thumb that drags the control held in its DataContext around a Canvas by adding each drag
 * change to that control's Canvas.Left and Canvas.Top.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.GAWizard
{
    public class MoveIt : Thumb
    {
        public MoveIt() { DragDelta += new DragDeltaEventHandler(OnDragDelta); }

        void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            var ct = DataContext as Control;
            if (ct != null)
            {
                // If Canvas.Left or Canvas.Top was never set, it reads as NaN, and the control
                // then stays NaN.
                double left = Canvas.GetLeft(ct);
                double top = Canvas.GetTop(ct);
                left += e.HorizontalChange;
                top += e.VerticalChange;

                Canvas.SetLeft(ct, left);
                Canvas.SetTop(ct, top);
            }
        }
    }
}
