/*
 * Holds the shared state of a search pane page: the loading, enabled, selected-items message and
 * notification values. It raises property changes so the view's bindings refresh. The lifecycle
 * methods finish at once with completed tasks. Activate and deactivate only flip an internal
 * active flag.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    internal class SearchCollectionPage : ViewModelBase, ISearchCollectionPage
    {
        private bool _isActivePage;
        private bool _isLoading;
        private bool _isPaneEnabled;
        private string _selectedItemsMessage = string.Empty;

        /// <summary>
        /// Clears only the loading flag. Reset also disables the pane.
        /// </summary>
        public virtual Task InitializeAsync()
        {
            IsLoading = false;
            return Task.CompletedTask;
        }

        public virtual Task UninitializeAsync()
        {
            return Task.CompletedTask;
        }

        public virtual Task ActivateAsync()
        {
            if (!_isActivePage)
            {
                _isActivePage = true;
            }
            return Task.CompletedTask;
        }

        public virtual void Reset()
        {
            IsLoading = false;
            IsPaneEnabled = false;
        }

        /// <summary>
        /// Unlike ActivateAsync, this method is not virtual, so derived pages cannot override it.
        /// </summary>
        public Task DeactivateAsync()
        {
            if (_isActivePage)
            {
                _isActivePage = false;
            }
            return Task.CompletedTask;
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value, () => IsLoading); }
        }

        public bool IsPaneEnabled
        {
            get { return _isPaneEnabled; }
            set { SetProperty(ref _isPaneEnabled, value, () => IsPaneEnabled); }
        }

        public ReadOnlyCollection<object> OptionCommands { get; set; }

        public string SelectedItemsMessage
        {
            get
            {
                return _selectedItemsMessage;
            }
            set
            {
                SetProperty(ref _selectedItemsMessage, value, () => SelectedItemsMessage);
            }
        }

        public NotificationInfo NotificationInfo { get; private set; }

        public void ShowNotification(MessageType msgType, string message)
        {
            // The current notification is passed to the helper, and its result replaces it. The
            // change is raised by hand because this property has a private auto setter that does
            // not go through SetProperty.
            NotificationInfo = DataSourcesRasterUtils.ShowNotification(NotificationInfo, msgType, message, "");
            NotifyPropertyChanged("NotificationInfo");
        }

        /// <summary>
        /// Does nothing when the page is hidden.
        /// </summary>
        public void OnHidden()
        {

        }

        /// <summary>
        /// Ignores the visibility argument and does nothing.
        /// </summary>
        public void OnShow(bool isVisible)
        {

        }
    }
}
