/*
 * Dock pane that hosts one LRS hierarchy view at a time and keeps its caption in step with the
 * view model's geodatabase display name. Setting ActiveView unhooks and disposes the previous
 * view's data context and subscribes to the new one's PropertyChanged. ShowToolView sets the view
 * and its LRSHierarchyViewModel and starts ShowAsync; OnHidden clears both again, and a closing
 * project calls Hide.
 */
using System.ComponentModel;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.LocationReferencing;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ArcGIS.Desktop.LocationReferencing
{
    internal sealed class LRSHierarchyDockPaneViewModel : DockPane
    {

        private LRSHierarchyView _activeView;

        #region Constructors
        public LRSHierarchyDockPaneViewModel()
        {
            // The subscription lasts for the pane's lifetime; the finalizer removes it.
            ProjectClosingEvent.Subscribe(OnProjectClosing);
        }
        #endregion

        #region Destructor
        ~LRSHierarchyDockPaneViewModel()
        {
            ProjectClosingEvent.Unsubscribe(OnProjectClosing);
        }
        #endregion

        #region Private Methods
        private Task OnProjectClosing(ProjectClosingEventArgs evt)
        {
            // hide and clear actions pane since project is closing
            this.Hide();

            // Returns a completed task because the handler does no asynchronous work.
            return Task.FromResult(0);

        }
        #endregion

        public LRSHierarchyView ActiveView
        {
            get { return _activeView; }
            set
            {
                var prevActiveView = _activeView;

                // Cleanup and rewiring run only when SetProperty reports a change, so assigning
                // the same view twice leaves the handlers as they are.
                if (SetProperty(ref _activeView, value, () => ActiveView))
                {
                    if (prevActiveView != null)
                    {
                        if (prevActiveView.DataContext != null && prevActiveView.DataContext is LRSHierarchyViewModel)
                        {
                            (prevActiveView.DataContext as LRSHierarchyViewModel).PropertyChanged -= LRSHierarchyDockPaneViewModel_PropertyChanged;
                        }

                        // call old dispose for BC
                        var lrcv = prevActiveView.DataContext as IDisposable;
                        // The old data context is disposed whenever it implements IDisposable,
                        // even if it is not an LRSHierarchyViewModel.
                        lrcv?.Dispose();
                    }

                    if (_activeView != null && _activeView.DataContext != null && _activeView.DataContext is LRSHierarchyViewModel)
                    {
                        (_activeView.DataContext as LRSHierarchyViewModel).PropertyChanged += LRSHierarchyDockPaneViewModel_PropertyChanged;
                    }
                }
            }
        }

        private void LRSHierarchyDockPaneViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The event's property name is compared with the name taken from an expression over
            // LrsGDBDisplayName, so only that property updates the caption; for a display name of
            // Roads the caption becomes the resource caption followed by " - Roads".
            if (_activeView != null && _activeView.DataContext != null && _activeView.DataContext is LRSHierarchyViewModel
                && e != null && e.PropertyName == ((System.Linq.Expressions.Expression<Func<string>>)(() => (_activeView.DataContext as LRSHierarchyViewModel).LrsGDBDisplayName)).GetPropertyName())
            {
                LRSHierarchyViewModel target = _activeView.DataContext as LRSHierarchyViewModel;
                Caption = LrsHierarchyViewRes.LrsHierarchyDockPaneCaption + " - " + target.LrsGDBDisplayName;
            }
        }
        public LRSHierarchyViewModel ActiveDataContext { get; private set; }

        protected override void OnHidden()
        {
            ActiveDataContext = null;
            // Cleared through the ActiveView setter so the old view model is unhooked and disposed
            // before the base class runs.
            ActiveView = null;

            base.OnHidden();
        }

        internal void ShowToolView(UserControl view)
        {
            ActiveView = view as LRSHierarchyView;
            // ActiveDataContext is null when view is null or its DataContext is not an
            // LRSHierarchyViewModel, and ShowAsync is then skipped.
            ActiveDataContext = view != null ? view.DataContext as LRSHierarchyViewModel : null;

            if (ActiveDataContext != null)
            {
                ActiveDataContext.ShowAsync();
            }
        }
    }
}
