using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    public abstract class ActiveLevelSettingsPageBase : TerritoryLevelSettingViewModel, INotifyDataErrorInfo
    {
        public abstract string Title { get; }
        #region fields
        protected bool _isInitialized;
        protected bool _isBusy;
        private bool _hasCollectionErrors;
        #endregion
        #region INIT
        protected ActiveLevelSettingsDialogViewModel _dialogVM;
        protected ActiveLevelSettingsPageBase(ActiveLevelSettingsDialogViewModel dialogVM)
        {
            _dialogVM = dialogVM;
            IsInitialized = false;
        }
        #endregion

        #region properties
        public virtual bool IsInitialized
        {
            get => _isInitialized;
            set
            {
                // IsBusy depends on _isInitialized, so bindings to it are refreshed when
                // initialization changes.
                if(SetProperty(ref _isInitialized, value))
                    NotifyPropertyChanged(nameof(IsBusy));
            }
        }
        public virtual bool IsBusy
        {
            // The page reports busy until initialization has finished, whatever _isBusy holds.
            get => _isBusy || !_isInitialized;
            set
            {
                SetProperty(ref _isBusy, value);
            }
        }
        #region Errors
        /// <summary>
        /// Errors on items in the collections count toward the page's errors as well as its own
        /// property errors.
        /// </summary>
        public override bool HasErrors => base.HasErrors || _hasCollectionErrors;
        #endregion
        #endregion
        #region Initial & Load
        internal async Task InitializeAsync()
        {
            IsInitialized = false;
            await InitializeImplAsync();
            IsInitialized = true;
            // PostLoaded runs after the UI thread has dealt with input-priority work, so that
            // changes made while binding during load are counted before the dirty flags are
            // cleared.
            await Internal.Mapping.Utilities.StartOnUIThread(async () =>
            {
                await QueuedTask.Run(() => { PostLoaded(); });
            }, DispatcherPriority.Input);
        }
        protected abstract Task InitializeImplAsync();
        protected virtual void PostLoaded()
        {
            IsDirty = false; 
        }
        #endregion

        #region CHANGE
        #region COLLECTION CHANGE
        private List<ICollection> _trackedCollections = new List<ICollection>();
        internal void RegisterCollection<T>(ObservableCollection<T> collection)
        {
            _trackedCollections.Add(collection);
            foreach (var notifyItem in collection.OfType<INotifyDataErrorInfo>())
            {
                notifyItem.ErrorsChanged += Item_ErrorsChanged;
            }

            collection.CollectionChanged += Collection_CollectionChanged;
        }

        /// <summary>
        /// Adding and removing items only attaches or detaches handlers. Error state is not
        /// recalculated until an item raises ErrorsChanged.
        /// </summary>
        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var notifyItem in e.NewItems.OfType<INotifyDataErrorInfo>())
                {
                    notifyItem.ErrorsChanged += Item_ErrorsChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (var notifyItem in e.OldItems.OfType<INotifyDataErrorInfo>())
                {
                    notifyItem.ErrorsChanged -= Item_ErrorsChanged;
                }
            }
        }

        /// <summary>
        /// Every item in every tracked collection is checked again, so fixing one item's error
        /// cannot clear the flag while another item still has errors.
        /// </summary>
        private void Item_ErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            _hasCollectionErrors = false;

            foreach (var col in _trackedCollections)
            {
                //Iterate over each item
                foreach (var item in col.OfType<INotifyDataErrorInfo>())
                {
                    if (item.HasErrors)
                    {
                        _hasCollectionErrors = true;
                        // This only leaves the inner loop. Later collections are still scanned,
                        // but the flag cannot go back to false.
                        break;
                    }
                }
            }

            NotifyPropertyChanged(nameof(IsValid));
        }

        #endregion
        internal abstract void ApplyChanges();
        #endregion
    }
}
