/*
 * Lets XAML route an element's drag-and-drop events to an IDragDropSupport object through two
 * attached properties: one holds the handler and the other turns the routing on or off. Turning it
 * on subscribes four static forwarders to the element's drag events. Each forwarder looks up the
 * handler when its event fires and passes the call on, doing nothing if no handler is set.
 */
using System.Windows;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    public static class DragDropSupport
    {
        public static readonly DependencyProperty DragDropHandlerProperty =
            DependencyProperty.RegisterAttached("DragDropHandler", typeof(IDragDropSupport), typeof(DragDropSupport));

        public static IDragDropSupport GetDragDropHandler(DependencyObject obj) =>
            (IDragDropSupport)obj.GetValue(DragDropHandlerProperty);

        public static void SetDragDropHandler(DependencyObject obj, IDragDropSupport value) =>
            obj.SetValue(DragDropHandlerProperty, value);

        public static readonly DependencyProperty IsDragDropHandlerEnabledProperty =
            DependencyProperty.RegisterAttached("IsDragDropHandlerEnabled", typeof(bool), typeof(DragDropSupport), new UIPropertyMetadata(false, IsDragDropHandlerEnabledChanged));

        public static bool GetIsDragDropHandlerEnabled(UIElement target) =>
            (bool)target.GetValue(IsDragDropHandlerEnabledProperty);

        public static void SetIsDragDropHandlerEnabled(UIElement target, bool value) =>
            target.SetValue(IsDragDropHandlerEnabledProperty, value);

        private static void IsDragDropHandlerEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Because of this cast, the flag must be set on a UIElement; any other
            // DependencyObject throws InvalidCastException.
            var target = (UIElement)d;
            if ((bool)e.NewValue)
            {
                target.DragEnter += DragEnter;
                target.DragLeave += DragLeave;
                target.DragOver += DragOver;
                target.Drop += Drop;
            }
            else
            {
                // Removing the same static delegates undoes the subscription made when the flag
                // became true.
                target.DragEnter -= DragEnter;
                target.DragLeave -= DragLeave;
                target.DragOver -= DragOver;
                target.Drop -= Drop;
            }
        }

        private static void DragEnter(object sender, DragEventArgs e)
        {
            // Reading the handler on each event means a handler set or replaced after enabling is
            // used without resubscribing. With no handler set, the event is left untouched here.
            IDragDropSupport handler = GetDragDropHandler((UIElement)sender);

            if (handler != null)
            {
                handler.OnDragEnter(sender, e);
            }
        }

        private static void DragOver(object sender, DragEventArgs e)
        {
            IDragDropSupport handler = GetDragDropHandler((UIElement)sender);

            if (handler != null)
            {
                handler.OnDragOver(sender, e);
            }
        }

        private static void DragLeave(object sender, DragEventArgs e)
        {
            IDragDropSupport handler = GetDragDropHandler((UIElement)sender);

            if (handler != null)
            {
                handler.OnDragLeave(sender, e);
            }
        }

        private static void Drop(object sender, DragEventArgs e)
        {
            IDragDropSupport handler = GetDragDropHandler((UIElement)sender);

            if (handler != null)
            {
                handler.OnDrop(sender, e);
            }
        }
    }
}
