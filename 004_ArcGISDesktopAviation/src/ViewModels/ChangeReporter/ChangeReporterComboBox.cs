/*
 * Keeps a ribbon combo box in step with the sessions of the active change reporter pane and pushes
 * the user's pick back to that pane as its selected session. The constructor listens for active
 * pane changes and then binds to whichever change reporter pane is already active. Binding
 * attaches handlers for the pane's property changes and its session collection, and fills the list
 * with one item per session. When the pane reports itself closed, the list is emptied and the
 * binding is dropped until another change reporter pane becomes active.
 */
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
    class ChangeReporterComboBox : ComboBox
    {
        private ChangeReporterPaneViewModel _changeReporterPane;

        public ChangeReporterComboBox()
        {
            ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);

            InitializeAsync();
        }

        /// <summary>
        /// Rebinds only when a different change reporter pane becomes active, detaching the
        /// previous pane's handlers first so its events stop reaching this box.
        /// </summary>
        private void OnActivePaneChanged(PaneEventArgs obj)
        {
            var pane = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;

            // Any other kind of pane leaves the current binding and items untouched.
            if (pane == null)
                return;

            // Reactivating the bound pane would otherwise clear and re-add the same items.
            if (pane == this._changeReporterPane)
                return;

            if (this._changeReporterPane != null)
            {
                this._changeReporterPane.PropertyChanged -= this._changeReporterPane_PropertyChanged;
                this._changeReporterPane.Sessions.CollectionChanged -= this.Sessions_CollectionChanged;
            }

            this.Clear();

            this._changeReporterPane = pane;
            this._changeReporterPane.PropertyChanged += this._changeReporterPane_PropertyChanged;
            this._changeReporterPane.Sessions.CollectionChanged += this.Sessions_CollectionChanged;

            foreach (var session in pane.Sessions)
            {
                var item = new ChangeReporterComboBoxItem(session);
                this.Add(item);

            }

            // FindIndex gives -1 when the pane's selected session is not in its list.
            this.SelectedIndex = pane.Sessions.ToList().FindIndex(x => x == pane.SelectedSession);
        }

        /// <summary>
        /// Binds only if a change reporter pane is active at construction; otherwise binding waits
        /// for OnActivePaneChanged.
        /// </summary>
        private async void InitializeAsync()
        {
            this._changeReporterPane = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
            if (this._changeReporterPane == null)
                return;

            this._changeReporterPane.PropertyChanged += this._changeReporterPane_PropertyChanged;
            this._changeReporterPane.Sessions.CollectionChanged += this.Sessions_CollectionChanged;

            foreach (var session in this._changeReporterPane.Sessions)
                this.Add(new ChangeReporterComboBoxItem(session));
        }

        private void _changeReporterPane_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the IsClosed notification is acted on; other property changes are ignored.
            if (e.PropertyName == nameof(ChangeReporterPaneViewModel.IsClosed))
            {
                this.Clear();

                this._changeReporterPane.Sessions.CollectionChanged -= this.Sessions_CollectionChanged;

                this._changeReporterPane.PropertyChanged -= this._changeReporterPane_PropertyChanged;
                this._changeReporterPane = null;
            }
        }

        private void Sessions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add actions are mirrored, each new session appended as an item at the end of
            // the list.
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (var newSession in e.NewItems)
                    {
                        var item = new ChangeReporterComboBoxItem(newSession as ChangeReporterSessionViewModel);
                        this.Add(item);
                    }

                    break;
            }
        }

        protected override void OnSelectionChange(ComboBoxItem item)
        {
            // The pane is null before any binding or after its pane closed, so no selection is
            // written back then.
            if (item == null || this._changeReporterPane == null)
                return;
            this._changeReporterPane.SelectedSession = ((ChangeReporterComboBoxItem)item).Session;
        }

        internal class ChangeReporterComboBoxItem : ComboBoxItem
        {
            public ChangeReporterSessionViewModel Session { get; set; }
            public string ReportName { get; set; }

            public ChangeReporterComboBoxItem(ChangeReporterSessionViewModel session)
            {
                // The shown text and ReportName both take the session's name.
                this.Text = this.ReportName = session.SessionName;
                this.Session = session;
            }
        }
    }
}
