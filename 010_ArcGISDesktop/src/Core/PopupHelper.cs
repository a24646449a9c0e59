/*
 * Attached WPF properties and a close command used by popup content. ScrollToEnd and
 * FlowDocumentSmartScroll each register a change callback, so setting or binding a new value on a
 * control runs the matching handler. OnScrollToEnd moves a ListBox to its last item.
 * OnFlowDocumentSmartScroll finds the inner ScrollViewer of a FlowDocumentScrollViewer and keeps
 * following new content only while the view sits at the bottom. It stores the last followed offset
 * in the ScrollViewer's Tag. OnClose closes the RecyclingPopup with the private static fading flag
 * forced on through reflection.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Core
{
    internal static class PopupHelper
    {
        /// <summary>
        /// The default is false, so the callback first runs when a control sets or binds the value;
        /// it then runs again on each later change, whether the new value is true or false.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ScrollToEndProperty = DependencyProperty.RegisterAttached("ScrollToEnd", typeof(bool), typeof(PopupHelper), new UIPropertyMetadata(false, OnScrollToEnd));
        /// <summary>
        /// Typed object so that any changing value, such as bound content, triggers a scroll check;
        /// only a change, not an equal value, fires the callback.
        /// </summary>
        public static readonly System.Windows.DependencyProperty FlowDocumentSmartScrollProperty = DependencyProperty.RegisterAttached("FlowDocumentSmartScroll", typeof(object), typeof(PopupHelper), new UIPropertyMetadata(null, OnFlowDocumentSmartScroll));

        public static System.Windows.Input.ICommand OnClose
        {
            get { return new RelayCommand(() =>
            {
                // close popup should always work regardless of disable fading
                var @field = typeof(RecyclingPopup).GetField("_disableFading", BindingFlags.Static | BindingFlags.NonPublic);
                // The field lookup can return null if the name isn't found, in which case the
                // popup is simply closed without touching the flag.
                object oldVal = null;
                if (@field != null)
                {
                    oldVal = @field.GetValue(null);
                    @field.SetValue(null, true);
                }

                RecyclingPopup.Close();

                if (@field != null)
                {
                    // Puts the flag back to its prior value so the forced setting lasts only for
                    // this close.
                    @field.SetValue(null, oldVal);
                }
            }, () => true, false, false); }
        }

        public static void SetScrollToEnd(DependencyObject d, bool value)
        {
            d.SetValue(ScrollToEndProperty, value);
        }

        public static bool GetScrollToEnd(DependencyObject d)
        {
            return (bool)d.GetValue(ScrollToEndProperty);
        }

        public static void SetFlowDocumentSmartScroll(DependencyObject d, object value)
        {
            d.SetValue(FlowDocumentSmartScrollProperty, value);
        }

        public static object GetFlowDocumentSmartScroll(DependencyObject d)
        {
            return d.GetValue(FlowDocumentSmartScrollProperty);
        }

        /// <summary>
        /// Descends only through each node's first visual child, starting below obj itself, and
        /// stops at the first ScrollViewer found. For example, viewer → Border → ScrollViewer
        /// returns after two steps, while a leaf reached first yields null. The template must
        /// already be applied, or there are no children to search.
        /// </summary>
        public static ScrollViewer FindScrollViewer(DependencyObject obj)
        {
            if (VisualTreeHelper.GetChildrenCount(obj) == 0)
                return null;

            do
            {
                if (VisualTreeHelper.GetChildrenCount(obj) > 0)
                    obj = VisualTreeHelper.GetChild(obj as Visual, 0);
                else
                    return null;
            }
            while (!(obj is ScrollViewer));

            return obj as ScrollViewer;
        }

        public static void OnScrollToEnd(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ignoreAutoScrollList = d as ListBox;
            // An empty list or a non-ListBox target does nothing.
            if (ignoreAutoScrollList != null && ignoreAutoScrollList.Items.Count > 0)
            {
                var lastItem = ignoreAutoScrollList.Items[ignoreAutoScrollList.Items.Count - 1];

                // Making the last item current before scrolling keeps the collection view's
                // current position in step with what is shown.
                ignoreAutoScrollList.Items.MoveCurrentTo(lastItem);
                ignoreAutoScrollList.ScrollIntoView(lastItem);
            }
        }

        public static void OnFlowDocumentSmartScroll(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var bypassControl = d as FlowDocumentScrollViewer;
            if (bypassControl != null)
            {
                // Returns null before the template is built, so early changes are skipped.
                ScrollViewer scrollViewer = FindScrollViewer(bypassControl as FlowDocumentScrollViewer);

                if (scrollViewer != null)
                {
                    // Any exception, such as the unboxing cast failing because Tag holds something
                    // other than a double, is discarded and scrolling is left as is.
                    try
                    {
                        // Tag holds the offset last seen at the bottom. For example, with Tag 300
                        // and offset 300, new content makes it scroll to end at 450 and store 450.
                        // If the user scrolled up to 200, neither branch applies and the view
                        // stays put.
                        if (scrollViewer.Tag != null && scrollViewer.VerticalOffset == (double)scrollViewer.Tag)
                        {
                            scrollViewer.ScrollToEnd();
                            // UpdateLayout makes VerticalOffset reflect the new end before it is
                            // saved; otherwise the stale offset would be stored and the next check
                            // would fail.
                            scrollViewer.UpdateLayout();
                            scrollViewer.Tag = scrollViewer.VerticalOffset;
                        }
                        else if (scrollViewer.ScrollableHeight == scrollViewer.VerticalOffset)
                        {
                            // Reaching the bottom by hand, or starting with content that fits (0
                            // equals 0), re-arms following by recording this offset.
                            scrollViewer.Tag = scrollViewer.VerticalOffset;
                        }
                    }
                    catch { }
                }
            }
        }
    }
}
