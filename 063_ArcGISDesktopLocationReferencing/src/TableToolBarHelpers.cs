/*
 * Adds attached properties that change how a WPF ToolBar's overflow area and button labels behave.
 * Setting AutohideOverflow, SyncOverflowBackground or AutoHideLabels calls Initialize, which hooks
 * Loaded and SizeChanged once per toolbar. Each of those events leads to UpdateToolbar, which
 * reads the current property values, restyles the template's overflow parts and has the
 * per-toolbar ToolBarState, kept in the read-only TBState property, update labels. A ViewMode
 * change goes through one shared DelayedInvoker to ReInitialize, and NonAwaitCall starts tasks
 * without awaiting them at the call site, rethrowing failures with caller details.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    ///  Helper class to work on Attached Properties for tables and toolbars
    /// </summary>
    internal static class TableToolBarHelpers
    {
        /// <summary>
        /// Read-only attached slot for the per-toolbar ToolBarState; only holders of this key can
        /// write it, and with no default given it starts as null until GetOrCreateTBState fills it.
        /// </summary>
        public static readonly DependencyPropertyKey TBStatePropertyKey =
        DependencyProperty.RegisterAttachedReadOnly("TBState",
            typeof(ToolBarState), typeof(TableToolBarHelpers),
            new FrameworkPropertyMetadata(OnTBStateBindingPropertyChanged));

        public static readonly DependencyProperty AutohideOverflowProperty =
            DependencyProperty.RegisterAttached("AutohideOverflow", typeof(bool),
            typeof(TableToolBarHelpers), new FrameworkPropertyMetadata(false, OnAutohideOverflowBindingPropertyChanged));

        public static readonly DependencyProperty SyncOverflowBackgroundProperty =
            DependencyProperty.RegisterAttached("SyncOverflowBackground", typeof(bool),
            typeof(TableToolBarHelpers), new FrameworkPropertyMetadata(false, OnSyncOverflowBackgroundPropertyChanged));

        /// <summary>
        /// No default is given, so the bool defaults to false; as with the two properties above,
        /// any change, even to false, reruns Initialize.
        /// </summary>
        public static readonly DependencyProperty AutoHideLabelsProperty =
            DependencyProperty.RegisterAttached("AutoHideLabels", typeof(bool),
            typeof(TableToolBarHelpers), new FrameworkPropertyMetadata(OnAutoHideLabelsBindingPropertyChanged));

        /// <summary>
        /// Defaults to eAllRecords; the change callback does not check the target type, so a
        /// non-ToolBar target reaches ReInitialize as null and is ignored there.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty =
            DependencyProperty.RegisterAttached("ViewMode", typeof(ArcGIS.Desktop.Mapping.TableViewMode),
            typeof(TableToolBarHelpers), new FrameworkPropertyMetadata(ArcGIS.Desktop.Mapping.TableViewMode.eAllRecords,
                OnViewModePropertyChanged));

        /// <summary>
        /// One invoker shared by every toolbar, created on the first ViewMode change.
        /// </summary>
        private static DelayedInvoker _invoker;

        /// <summary>
        /// Placeholders {0}, {1} and {2} take the caller member name, source file path and line
        /// that the compiler supplies to NonAwaitCall.
        /// </summary>
        private const string NonAwaitExceptionString = "Exception while waiting for a Task to complete. Caller: {0}, File: {1}, Line: {2}. See the inner exception for additional information.";

        #region Framework Properties

        /// <summary>
        /// private helper property
        /// </summary>
        public static void SetTBState(DependencyObject d, ToolBarState value)
        {
            d.SetValue(TBStatePropertyKey, value);
        }

        /// <summary>
        /// private helper property
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static ToolBarState GetTBState(DependencyObject d)
        {
            return (ToolBarState)d.GetValue(TBStatePropertyKey.DependencyProperty);
        }

        /// <summary>
        /// Creates the state the first time it is needed and stores it on that same object, so each
        /// toolbar keeps one ToolBarState across calls.
        /// </summary>
        private static ToolBarState GetOrCreateTBState(DependencyObject d)
        {
            var tstate = GetTBState(d);
            if (tstate == null)
            {
                tstate = new ToolBarState();
                SetTBState(d, tstate);
            }
            return tstate;
        }

        private static void OnTBStateBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Marks the toolbar's state as attached, creating the state first if there is none yet.
        /// </summary>
        private static void SetIsAttachedToEvents(DependencyObject d, bool value)
        {
            GetOrCreateTBState(d).IsAttachedToEvent = true;
        }

        /// <summary>
        /// With no state yet the toolbar has never been hooked, so this reports false without
        /// creating one.
        /// </summary>
        private static bool GetIsAttachedToEvents(DependencyObject d)
        {
            var usri = GetTBState(d);
            if (usri == null)
                return false;

            return usri.IsAttachedToEvent;
        }

        public static void SetAutohideOverflow(DependencyObject d, bool value)
        {
            d.SetValue(AutohideOverflowProperty, value);
        }

        /// <summary>
        /// Use this property to hide the overflow button of a Toolbar
        /// when the overflow panel is empty.
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        
        public static bool GetAutohideOverflow(DependencyObject d)
        {
            return (bool)d.GetValue(AutohideOverflowProperty);
        }

        private static void OnAutohideOverflowBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toolbar = d as ToolBar;
            if (toolbar == null)
                return;

            Initialize(toolbar);
        }

        public static void SetSyncOverflowBackground(DependencyObject d, bool value)
        {
            d.SetValue(SyncOverflowBackgroundProperty, value);
        }

        /// <summary>
        /// When the Overflow shows, by default the background is not 
        /// painted with the background set on the Toolbar itself.
        /// This helper enables this feature.
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static bool GetSyncOverflowBackground(DependencyObject d)
        {
            return (bool)d.GetValue(SyncOverflowBackgroundProperty);
        }

        private static void OnSyncOverflowBackgroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toolbar = d as ToolBar;
            if (toolbar == null)
                return;

            Initialize(toolbar);
        }

        public static void SetAutoHideLabels(DependencyObject d, bool value)
        {
            d.SetValue(AutoHideLabelsProperty, value);
        }

        /// <summary>
        /// This feature adds automatic hiding of labels on buttons
        /// that would wrap on more than single line, when the toolbar
        /// is resized.
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static bool GetAutoHideLabels(DependencyObject d)
        {
            return (bool)d.GetValue(AutoHideLabelsProperty);
        }

        private static void OnAutoHideLabelsBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toolbar = d as ToolBar;
            if (toolbar == null)
                return;

            Initialize(toolbar);
        }

        public static void SetViewMode(DependencyObject d, ArcGIS.Desktop.Mapping.TableViewMode value)
        {
            d.SetValue(ViewModeProperty, value);
        }

        public static ArcGIS.Desktop.Mapping.TableViewMode GetViewMode(DependencyObject d)
        {
            return (ArcGIS.Desktop.Mapping.TableViewMode)d.GetValue(ViewModeProperty);
        }

        /// <summary>
        /// Each ViewMode change hands a ReInitialize call for this object to the shared
        /// DelayedInvoker and passes the resulting operation to NonAwaitCall, so a failure names
        /// this method as caller.
        /// </summary>
        private static void OnViewModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (_invoker == null)
            {
                // a 300ms wait
                _invoker = new DelayedInvoker(300);
            }
          
            // Invoke the delayed action
            NonAwaitCall(_invoker.Invoke(() =>
                                             {
                                                 // we have to reinitialize - as changing the view mode needs to change
                                                 // the visibility of the labels
                                                 TableToolBarHelpers.ReInitialize(d as ToolBar);
                                             }));
        }

        #endregion

        private static void Initialize(ToolBar toolBar)
        {
            if (toolBar == null)
            {
                return;
            }

            AttachToEvents(toolBar);
            // Loaded will not fire again for a toolbar that is already loaded, so the handler runs
            // directly to apply a property set after loading.
            if (toolBar.IsLoaded)
            {
                OnToolbarLoaded(toolBar, new RoutedEventArgs());
            }
        }

        public static void ReInitialize(ToolBar toolBar)
        {
            if (toolBar == null)
            {
                return;
            }

            if (toolBar.IsLoaded)
            {
                // Nothing is redone unless AutoHideLabels is on; an unloaded toolbar is skipped
                // here as well.
                if (!GetAutoHideLabels(toolBar)) return;

                var tstate = GetOrCreateTBState(toolBar);
                tstate.SetViewMode(GetViewMode(toolBar));
                // Unlike the load path, this calls UpdateLabels on the existing state rather than
                // InitializeLabels, then refreshes the overflow parts and labels.
                tstate.UpdateLabels(toolBar);
                UpdateToolbar(toolBar);
            }
        }

        private static void AttachToEvents(ToolBar toolbar)
        {
            // Each of the three property callbacks calls Initialize, so this guard keeps the
            // handlers from being hooked more than once.
            if (GetIsAttachedToEvents(toolbar))
                return;

            toolbar.Loaded += OnToolbarLoaded;
            toolbar.SizeChanged += OnToolBarSizeChanged;
            SetIsAttachedToEvents(toolbar, true);
        }

        private static void OnToolBarSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateToolbar(sender as ToolBar);
        }

        private static void OnToolbarLoaded(object sender, RoutedEventArgs e)
        {
            var toolbar = sender as ToolBar;
            if (toolbar != null)
            {
                // Labels are set up before UpdateToolbar so that its label pass finds an
                // initialized state.
                InitializeLabels(toolbar);
                UpdateToolbar(toolbar);
            }
        }

        private static void InitializeLabels(ToolBar toolBar)
        {
            if (!GetAutoHideLabels(toolBar)) return;

            var tstate = GetOrCreateTBState(toolBar);
            tstate.SetViewMode(GetViewMode(toolBar));
            tstate.InitializeLabels(toolBar);
        }

        private static void UpdateToolbar(ToolBar toolBar, bool autoHideLabelsChange = false)
        {
            // Runs only for a loaded toolbar; the Loaded handler repeats this work once it fires.
            if (toolBar == null || !toolBar.IsLoaded)
                return;

            bool autohideOverflow = GetAutohideOverflow(toolBar);
            bool syncOverflowBckgnd = GetSyncOverflowBackground(toolBar);

            if (autohideOverflow || syncOverflowBckgnd)
            {
                // The overflow parts are looked up by name among the toolbar's visual descendants;
                // if no FrameworkElement is named overflowGrid, both options do nothing.
                var overflowGrid = TableGridHelper.FindVisualChild<FrameworkElement>(toolBar, "overflowGrid", true);
                if (overflowGrid != null)
                {
                    if (autohideOverflow)
                    {
                        // hide overflow button when there are no overflow items instead of disabling the button
                        overflowGrid.Visibility = toolBar.HasOverflowItems ? Visibility.Visible : Visibility.Collapsed;
                    }

                    if (syncOverflowBckgnd)
                    {
                        // The Control named overflowButton is searched only beneath overflowGrid
                        // and gets the toolbar's Background each time this runs, so a later
                        // Background change is copied on the next load or resize.
                        var btnOverflow = TableGridHelper.FindVisualChild<Control>(overflowGrid, "overflowButton", true);
                        if (btnOverflow != null)
                        {
                            btnOverflow.Background = toolBar.Background;
                        }
                    }
                }
            }

            // The follow-up call queued below passes true, so it refreshes only the overflow parts
            // and starts no further label pass; without this the two passes could keep
            // rescheduling each other.
            if (!autoHideLabelsChange)
            {
                if (GetAutoHideLabels(toolBar))
                {
                    var tstate = GetTBState(toolBar);
                    // GetTBState rather than GetOrCreateTBState is used, so a toolbar whose labels
                    // were never initialized is left alone, and nothing is done while
                    // tstate.IsUpdatingLabels is true.
                    if (tstate != null && !tstate.IsUpdatingLabels)
                    {
                        var updated = tstate.UpdateToolbarLabels(toolBar);
                        // If either flag of the returned pair is true, the overflow visibility and
                        // background are computed once more in a callback queued on the
                        // application dispatcher instead of within this call.
                        if (updated.Item1 || updated.Item2)
                        {
                            // ensure UpdateToolbar being called
                            NonAwaitCall(System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                                                                             {
                                                                                                 UpdateToolbar(toolBar, true);
                                                                                             })));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Because this is async void the caller continues at once; a failure of the awaited task
        /// is wrapped in a new Exception whose message carries the caller details and whose inner
        /// exception is the original.
        /// </summary>
        public static async void NonAwaitCall(Task task, Action afterwards = null,
            [CallerMemberName] string callerName = "",
            [CallerFilePath] string callerFile = "",
            [CallerLineNumber] int callerLine = 0)
        {
            try
            {
                // A null task skips the await but still runs afterwards.
                if (task != null)
                    await task;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(NonAwaitExceptionString, callerName, callerFile, callerLine), ex);
            }
            finally
            {
                // afterwards runs whether the task succeeded or failed, before the wrapped
                // exception leaves the method.
                if (afterwards != null)
                    afterwards();
            }
        }

        /// <summary>
        /// Same handling for a DispatcherOperation, such as the one Dispatcher.BeginInvoke returns
        /// in UpdateToolbar; awaiting it waits until the queued delegate has run.
        /// </summary>
        public static async void NonAwaitCall(DispatcherOperation task, Action afterwards = null,
            [CallerMemberName] string callerName = "",
            [CallerFilePath] string callerFile = "",
            [CallerLineNumber] int callerLine = 0)
        {
            try
            {
                if (task != null)
                    await task;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(NonAwaitExceptionString, callerName, callerFile, callerLine), ex);
            }
            finally
            {
                if (afterwards != null)
                    afterwards();
            }
        }
    }
}
