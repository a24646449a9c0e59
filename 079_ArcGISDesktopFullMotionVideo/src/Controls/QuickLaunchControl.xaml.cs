/*
 * Shows the quick launch items for a video pane and keeps them in step with the quick launch
 * configuration. The list is rebuilt in two cases: once when the control first loads, and again
 * each time a configuration-changed event arrives. Each rebuild asks QuickLaunchDictionary for the
 * models selected for the VideoPaneViewModel in DataContext. The nested RefreshableCollection
 * swaps in the whole new list with a single Reset notification rather than one event per item. The
 * event subscription and the Loaded handler are removed in the finalizer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.QuickLaunch;

namespace ArcGIS.Desktop.FullMotionVideo.Controls
{
    /// <summary>
    /// Interaction logic for QuickLaunchControl.xaml.
    /// </summary>
    internal partial class QuickLaunchControl : UserControl
    {
        #region Properties

        /// <summary>
        /// Bound list of items. It is replaced wholesale by Refresh, never edited item by item.
        /// </summary>
        public RefreshableCollection<QLButtonModel> QLItems { get; } = new RefreshableCollection<QLButtonModel>();

        #endregion Properties

        #region Constructors

        public QuickLaunchControl()
        {
            InitializeComponent();
            Loaded += OnLoaded;

            // The subscription lives until TearOps removes it, so configuration changes reach this
            // control for its whole lifetime.
            QLTConfigurationChangedEvent.Subscribe(OnQLTConfigurationChanged, false);
        }

        /// <summary>
        /// Finalizer Destructor for QuickLaunchControl
        /// </summary>
        ~QuickLaunchControl()
        {
            // The finalizer runs on the finalizer thread, so teardown is marshalled to the
            // dispatcher thread unless already on it. If there is no Application, nothing is torn
            // down.
            if (Application.Current?.Dispatcher.CheckAccess() == true)
            {
                TearOps();
            }
            else
            {
                Application.Current?.Dispatcher.Invoke(TearOps);
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Does nothing unless DataContext is a VideoPaneViewModel. The configuration, null by
        /// default, is passed to GetSelectedModels unchanged.
        /// </summary>
        private async Task Refresh(IEnumerable<string> configuration = null)
        {
            if (DataContext is VideoPaneViewModel vpvm)
            {
                QLItems.Refresh(await QuickLaunchDictionary.Instance.GetSelectedModels(vpvm, configuration));
            }
        }

        #endregion Methods

        #region Events

        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unhooked first, so only the first load triggers a rebuild. Later updates arrive
            // through the configuration event.
            Loaded -= OnLoaded;
            await Refresh();
        }

        private async void OnQLTConfigurationChanged(QLTConfigurationChangedEventArgs args)
        {
            // Wrapped in GeneralUtil.RunOnUIThread because Refresh reads DataContext and changes a
            // bound collection, both tied to the control's dispatcher thread.
            await GeneralUtil.RunOnUIThread(() => Refresh(args.Configuration));
        }

        #endregion Events

        #region Teardown

        private void TearOps()
        {
            Loaded -= OnLoaded;
            QLTConfigurationChangedEvent.Unsubscribe(OnQLTConfigurationChanged);
        }

        #endregion Teardown

        #region Embedded type: RefreshableCollection

        /// <summary>
        /// ObservableCollection that can replace its contents while raising one Reset instead of a
        /// notification per change.
        /// </summary>
        internal class RefreshableCollection<T> : ObservableCollection<T>
        {
            #region Fields

            private bool _suppress;

            #endregion Fields

            #region Methods

            /// <summary>
            /// With 5 old items and 3 new ones, listeners would otherwise see a Reset plus 3 Adds.
            /// Here they see only the final Reset. The finally block makes sure suppression is
            /// lifted and the Reset is sent even if enumerating items throws partway.
            /// </summary>
            public void Refresh(IEnumerable<T> items)
            {
                try
                {
                    _suppress = true;
                    Clear();
                    foreach (T item in items) Add(item);
                }
                finally
                {
                    _suppress = false;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }

            /// <summary>
            /// While _suppress is set, every change notification is dropped, including those from
            /// Clear and Add.
            /// </summary>
            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                if (!_suppress)
                    base.OnCollectionChanged(e);
            }

            #endregion Methods
        }

        #endregion Embedded type: RefreshableCollection
    }
}
