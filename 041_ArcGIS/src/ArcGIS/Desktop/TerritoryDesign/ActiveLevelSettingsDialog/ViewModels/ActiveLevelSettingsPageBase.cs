/*
 * Gives the pages of the active level settings dialog a shared lifecycle, busy state and error
 * aggregation. InitializeAsync runs the page's InitializeImplAsync and marks the page initialized.
 * It then schedules PostLoaded on QueuedTask from a UI-thread callback at input priority, and that
 * is where dirty state is reset. Pages register their observable collections, and any item error
 * change, add, remove or reset recomputes a collection error flag that HasErrors combines with the
 * base errors. Each page supplies ApplyChanges to write its values back.
 */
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
        /// <summary>
        /// Changing the initialized state also raises IsBusy, because IsBusy depends on it.
        /// </summary>
        public virtual bool IsInitialized
        {
            get => _isInitialized;
            set
            {
                if(SetProperty(ref _isInitialized, value))
                    NotifyPropertyChanged(nameof(IsBusy));
            }
        }
        public virtual bool IsBusy
        {
            // A page reads as busy until it is initialized, whatever _isBusy holds.
            get => _isBusy || !_isInitialized;
            set
            {
                SetProperty(ref _isBusy, value);
            }
        }
        #region Errors
        /// <summary>
        /// Item errors in registered collections make the page report errors even when its own
        /// properties have none.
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
            // PostLoaded is started from the UI thread at input priority and executed on
            // QueuedTask, and InitializeAsync awaits the task this call returns.
            await Internal.Mapping.Utilities.StartOnUIThread(async () =>
            {
                await QueuedTask.Run(() => { PostLoaded(); });
            }, DispatcherPriority.Input);
        }
        protected abstract Task InitializeImplAsync();
        protected virtual void PostLoaded()
        {
            // Resets dirty state so values set while loading do not count as user edits.
            IsDirty = false; 
        }
        #endregion

        #region CHANGE
        #region COLLECTION CHANGE
        /// <summary>
        /// The set records which items currently hold the error handler, so a reset can detach
        /// items whose removal was not reported.
        /// </summary>
        private List<ICollection> _trackedCollections = new List<ICollection>();
        private readonly HashSet<INotifyDataErrorInfo> _subscribedItems = new HashSet<INotifyDataErrorInfo>();
        /// <summary>
        /// Subscribes the items already in the collection, then watches it for later changes. Call
        /// it once per collection, because each call adds the collection and its handler again.
        /// </summary>
        internal void RegisterCollection<T>(ObservableCollection<T> collection)
        {
            _trackedCollections.Add(collection);
            foreach (var notifyItem in collection.OfType<INotifyDataErrorInfo>())
            {
                notifyItem.ErrorsChanged += Item_ErrorsChanged;
                _subscribedItems.Add(notifyItem);
            }

            collection.CollectionChanged += Collection_CollectionChanged;
        }

        /// <summary>
        /// Adding and removing items attaches or detaches handlers, and error state is
        /// recalculated after every change.
        /// </summary>
        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var notifyItem in e.NewItems.OfType<INotifyDataErrorInfo>())
                {
                    notifyItem.ErrorsChanged += Item_ErrorsChanged;
                    _subscribedItems.Add(notifyItem);
                }
            }

            if (e.OldItems != null)
            {
                foreach (var notifyItem in e.OldItems.OfType<INotifyDataErrorInfo>())
                {
                    notifyItem.ErrorsChanged -= Item_ErrorsChanged;
                    _subscribedItems.Remove(notifyItem);
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A reset supplies no OldItems, so any subscribed item no longer found in a
                // tracked collection is detached here. ToList copies the matches before the set is
                // modified.
                foreach (var notifyItem in _subscribedItems.Where(i => !_trackedCollections.Any(c => c.OfType<INotifyDataErrorInfo>().Contains(i))).ToList())
                {
                    notifyItem.ErrorsChanged -= Item_ErrorsChanged;
                    _subscribedItems.Remove(notifyItem);
                }
            }

            // Error state is recomputed after every collection change, with null event args.
            Item_ErrorsChanged(sender, null);
        }

        private void Item_ErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            // All tracked items are rescanned from scratch instead of checking only the sender, so
            // one item clearing its errors cannot hide another item's errors.
            _hasCollectionErrors = false;

            foreach (var col in _trackedCollections)
            {
                //Iterate over each item
                foreach (var item in col.OfType<INotifyDataErrorInfo>())
                {
                    if (item.HasErrors)
                    {
                        _hasCollectionErrors = true;
                        break;
                    }
                }
            }

            // Views learn of the new error state through the IsValid notification.
            NotifyPropertyChanged(nameof(IsValid));
        }

        #endregion
        internal abstract void ApplyChanges();
        #endregion
    }
}
