/*
 * Runs a TextBlock's StartEdit command after a single click, but not after a double click. Setting
 * the command hooks the mouse handlers and stores a per-TextBlock DispatcherTimer whose interval
 * is 1.2 times the system double-click time. The first click starts the timer and a second click
 * within the interval stops it, so a double click never edits. When the timer fires, it runs the
 * command once. Leaving the element or a drag leaving it cancels a pending edit.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    public static class StartEditOnClickExtension
    {
        /// <summary>
        /// The Win32 call returns the system double-click interval in milliseconds.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern Int32 GetDoubleClickTime();

        /// <summary>
        /// One timer per TextBlock, and it captures the command that was current when it was
        /// created.
        /// </summary>
        private static readonly DependencyProperty ClickTimerProperty =
           DependencyProperty.RegisterAttached("ClickTimerProperty", typeof(DispatcherTimer), typeof(StartEditOnClickExtension),
              new UIPropertyMetadata(null));

        private static DispatcherTimer GetClickTimer(DependencyObject obj)
        {
            return (DispatcherTimer)obj.GetValue(ClickTimerProperty);
        }

        private static void SetClickTimer(DependencyObject obj, DispatcherTimer value)
        {
            obj.SetValue(ClickTimerProperty, value);
        }

        public static readonly DependencyProperty StartEditProperty =
          DependencyProperty.RegisterAttached("StartEdit", typeof(ICommand), typeof(StartEditOnClickExtension),
            new UIPropertyMetadata(null, (o, e) =>
            {
                if (o is System.Windows.Controls.TextBlock textBlock)
                {
                    // Handlers are attached only on the null-to-command transition and detached,
                    // along with the timer, on the command-to-null transition, so swapping
                    // commands never adds duplicate handlers.
                    if (e.OldValue == null && e.NewValue != null)
                    {
                        textBlock.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
                        textBlock.MouseLeave += OnMouseLeave;
                        textBlock.PreviewDragLeave += OnPreviewDragLeave;
                    }
                    if (e.OldValue != null && e.NewValue == null)
                    {
                        textBlock.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
                        textBlock.MouseLeave -= OnMouseLeave;
                        textBlock.PreviewDragLeave -= OnPreviewDragLeave;
                        SetClickTimer(textBlock, null);
                    }

                    // Each new non-null command gets a fresh timer that replaces the stored one,
                    // so ticks run the latest command.
                    if (!object.Equals(e.OldValue, e.NewValue))
                    {
                        if (e.NewValue != null)
                        {
                            ICommand cmdStartEdit = e.NewValue as ICommand;

                            var timer = new DispatcherTimer();
                            EventHandler tickHandler = (tickSender, tickEventArgs) =>
                            {
                                // CanExecute is checked again at tick time because state may have
                                // changed during the wait. Stopping the timer makes it fire only
                                // once per click.
                                if (cmdStartEdit.CanExecute(o)) cmdStartEdit.Execute(o);
                                timer.Stop();
                            };
                            timer.Tick += tickHandler;
                            // get the double click times to configure our single click timer.
                            int doubleClickTime = (int)(GetDoubleClickTime() * 1.2);
                            timer.Interval = new TimeSpan(0, 0, 0, 0, doubleClickTime);
                            SetClickTimer(textBlock, timer);
                        }
                    }
                }
            }));

        public static ICommand GetStartEdit(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(StartEditProperty);
        }

        public static void SetStartEdit(DependencyObject obj, ICommand value)
        {
            obj.SetValue(StartEditProperty, value);
        }

        private static void OnPreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            StartEditOnClick(sender);
        }

        private static void StartEditOnClick(object sender)
        {
            DependencyObject obj = sender as DependencyObject;
            ICommand cmdStartEdit = GetStartEdit(obj);
            // Clicks made while Ctrl, Shift or Alt is held never start an edit.
            if (cmdStartEdit != null && Keyboard.Modifiers == ModifierKeys.None)
            {
                if (cmdStartEdit.CanExecute(obj))
                {
                    var timer = GetClickTimer(obj);
                    // Acts as a toggle. A click while the timer is pending cancels it as a double
                    // click, and a third click starts a new wait.
                    if (timer.IsEnabled)
                    {
                        timer.Stop();
                    }
                    else
                    {
                        timer.Start();
                    }
                }
            }
        }

        private static void OnMouseLeave(object sender, RoutedEventArgs e)
        {
            KillDoubleClickTimer(sender);
        }

        private static void OnPreviewDragLeave(object sender, RoutedEventArgs e)
        {
            KillDoubleClickTimer(sender);
        }

        /// <summary>
        /// A pending edit is cancelled when the pointer or a drag leaves the TextBlock.
        /// </summary>
        private static void KillDoubleClickTimer(object sender)
        {
            var timer = GetClickTimer(sender as DependencyObject);
            if (timer != null && timer.IsEnabled == true)
            {
                timer.Stop();
            }
        }
    }
}
