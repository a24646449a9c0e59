using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Intelligence.Models;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    /// <summary>
    /// A page of the link chart properties pane (create a node or link set, edit a set's
    /// symbology): its header, the name and link chart it works on, and its validation errors,
    /// shown as notify items (each "property: message"; a key data source error as an error, the
    /// rest as warnings, as the properties dock pane shows them).
    /// </summary>
    internal abstract partial class LinkChartPropertiesChildPaneViewModelBase : ViewModelBase, INotifyDataErrorInfo
    {
        private readonly object _lock = new object();
        private readonly Dictionary<string, ICollection<string>> _validationErrors = new Dictionary<string, ICollection<string>>();
        private string _header = string.Empty;
        protected string _name = string.Empty;
        private string _linkChartUri = string.Empty;

        public string Header
        {
            get => _header;
            set => SetProperty(ref _header, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string LinkChartUri
        {
            get => _linkChartUri;
            set => SetProperty(ref _linkChartUri, value);
        }

        public ThreadSafeObservableCollection<ErrorMessageNotifyItem> ErrorMessageNotifyItems { get; } = new ThreadSafeObservableCollection<ErrorMessageNotifyItem>();

        /// <summary>Subscribes to (or with false unsubscribes from) what the page listens to.</summary>
        internal virtual void HookEvents(bool hook = true) { }

        /// <summary>Puts the page back to its empty state; notifyUI raises the changes for the bindings.</summary>
        internal abstract void ResetViewModel(bool notifyUI = true);

        /// <summary>Shows the current errors as notify items, or none when there are no errors.</summary>
        protected void SetError()
        {
            List<ErrorMessageNotifyItem> items;
            lock (_lock)
                items = _validationErrors.SelectMany(e => e.Value.Select(message => new ErrorMessageNotifyItem
                {
                    MessageType = e.Key == LinkChartPropertiesViewRes.ValidateKeyNodeSetDataSource ? MessageType.Error : MessageType.Warning,
                    Message = e.Key + ": " + message,
                    CanClose = true
                })).ToList();
            ErrorMessageNotifyItems.Clear();
            foreach (var item in items)
                ErrorMessageNotifyItems.Add(item);
        }

        internal void AddErrorMessage(string propertyName, string errorMsg)
        {
            lock (_lock)
            {
                if (!_validationErrors.TryGetValue(propertyName, out var messages))
                    _validationErrors[propertyName] = messages = new List<string>();
                if (!messages.Contains(errorMsg))
                    messages.Add(errorMsg);
            }
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        internal void RemoveErrorMessages(string propertyName)
        {
            bool removed;
            lock (_lock)
                removed = _validationErrors.Remove(propertyName);
            if (removed)
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        #region INotifyDataErrorInfo

        public bool HasErrors
        {
            get
            {
                lock (_lock)
                    return _validationErrors.Count > 0;
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName)
        {
            lock (_lock)
                return !string.IsNullOrEmpty(propertyName) && _validationErrors.TryGetValue(propertyName, out var messages)
                    ? messages.ToList() : new List<string>();
        }

        #endregion
    }
}
