/*
 * Implements WPF's per-property validation contract (INotifyDataErrorInfo) for a dock pane,
 * holding error messages in a dictionary keyed by property name and guarded by one lock. Callers
 * record or clear messages with AddErrorMessage, RemoveErrorMessages or RemoveAllErrors. Each of
 * these raises ErrorsChanged for the affected properties and a change notification for HasErrors.
 * SetError then turns the current dictionary into notification items for display, adding one item
 * per message, or clears those items when no errors remain.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Intelligence.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    internal class DockPaneNotifyErrorBase : DockPane, System.ComponentModel.INotifyDataErrorInfo
    {
        private ThreadSafeObservableCollection<ErrorMessageNotifyItem> _errorMessageNotifyItems = new ThreadSafeObservableCollection<ErrorMessageNotifyItem>();
        private Dictionary<string, MessageType> _errorMessageTypes = new Dictionary<string, MessageType>();
        private readonly object _lock = new object();
        private readonly Dictionary<string, ICollection<string>> _validationErrors = new Dictionary<string, ICollection<string>>();

        public DockPaneNotifyErrorBase() : base()
        {
            // Registers _lock with WPF binding so that binding reads of _validationErrors use the
            // same lock as the methods below.
            BindingOperations.EnableCollectionSynchronization(_validationErrors, _lock);
        }

        public ThreadSafeObservableCollection<ErrorMessageNotifyItem> ErrorMessageNotifyItems
        {
            get { return _errorMessageNotifyItems; }
            set { SetProperty(ref _errorMessageNotifyItems, value); }
        }

        /// <summary>
        /// Takes no arguments and reads the error state at the time of the call, so it must be
        /// called after errors are added or removed for the displayed items to match.
        /// </summary>
        protected void SetError()
        {
            if(this.HasErrors)
            {
                List<ErrorMessageNotifyItem> errors = new List<ErrorMessageNotifyItem>();

                // The whole enumeration runs under _lock so that a concurrent add or remove cannot
                // change the dictionary while it is being walked.
                lock (_lock)
                foreach (KeyValuePair<string, ICollection<string>> keyValuePair in this.GetAggregateErrors())
                {
                    // A property with no entry in _errorMessageTypes gets Warning.
                    MessageType msgType = _errorMessageTypes.ContainsKey(keyValuePair.Key) ? _errorMessageTypes[keyValuePair.Key] : MessageType.Warning;
                    foreach (string error in keyValuePair.Value)
                    {
                        errors.Add(new ErrorMessageNotifyItem()
                        {
                            MessageType = msgType,
                            Severity = Severity.Information,
                            Message = $"{keyValuePair.Key}: {error}",
                            CanClose = true
                        });
                    }
                }

                this.ErrorMessageNotifyItems.AddEx(errors, true);
            }
            else
            {
                this.ErrorMessageNotifyItems.ClearEx();
            }
        }

        /// <summary>
        /// Builds one line per message in the form "Property: message", ordered by property and
        /// then by message within each property, or returns an empty string when there are no
        /// errors.
        /// </summary>
        internal string GetAggregateErrorString()
        {
            StringBuilder sb = new StringBuilder();
            lock (_lock)
            {
                foreach (KeyValuePair<string, ICollection<string>> error in _validationErrors)
                {
                    foreach (string value in error.Value)
                    {
                        sb.AppendLine($"{error.Key}: {value}");
                    }
                }
            }
            return sb.ToString();
        }

        internal bool PropertyHasErrors(string propertyName)
        {
            lock (_lock)
            {
                if (_validationErrors.ContainsKey(propertyName))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// A null, empty or unknown property name gives a new empty list, so WPF never receives
        /// null. A known name returns the stored collection itself.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            lock (_lock)
            {
                if (String.IsNullOrEmpty(propertyName) ||
                    !_validationErrors.ContainsKey(propertyName))
                    return new List<string>();

                return _validationErrors[propertyName];
            }
        }

        public Dictionary<string, ICollection<string>> GetAggregateErrors()
        {
            lock (_lock)
            {
                return _validationErrors;
            }
        }

        /// <summary>
        /// Kept out of XML serialization because it is derived from the validation state.
        /// </summary>
        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                lock (_lock)
                {
                    return _validationErrors.Any();
                }
            }
        }

        public event EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged;
        internal void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new System.ComponentModel.DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Adding the same message twice for one property stores it once. ErrorsChanged is raised
        /// after the lock is released. Any exception is written to the console and swallowed.
        /// </summary>
        internal void AddErrorMessage(string propertyName, string errorMsg, bool raiseErrorsChanged = true)
        {
            try
            {
                lock (_lock)
                {
                    if (_validationErrors.ContainsKey(propertyName))
                    {
                        if (!_validationErrors[propertyName].Contains(errorMsg))
                            _validationErrors[propertyName].Add(errorMsg);
                    }
                    else
                    {
                        // This is the first message for the property, so a new list is created
                        // with it.
                        _validationErrors[propertyName] = new List<string>() { errorMsg };
                    }
                }

                if (raiseErrorsChanged)
                    RaiseErrorsChanged(propertyName);

                NotifyPropertyChanged(() 
                    => this.HasErrors);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Removes every message for the property at once. The events are raised only when the
        /// property actually had errors, and they fire while the lock is still held.
        /// </summary>
        internal void RemoveErrorMessages(string propertyName, bool raiseErrorsChanged = true)
        {
            try
            {
                lock (_lock)
                {
                    if (_validationErrors.ContainsKey(propertyName))
                    {
                        _validationErrors.Remove(propertyName);

                        if (raiseErrorsChanged)
                            RaiseErrorsChanged(propertyName);

                        NotifyPropertyChanged(()
                            => this.HasErrors);
                    }

                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        internal void RemoveAllErrors()
        {
            lock (_lock)
            {
                if (_validationErrors.Any())
                {
                    // The key list is copied before Clear so that each property that lost its
                    // errors still gets its own ErrorsChanged event.
                    var properties = _validationErrors.Select(p => p.Key).ToList();
                    _validationErrors.Clear();
                    foreach (var propertyName in properties)
                    {
                        RaiseErrorsChanged(propertyName);
                    }
                    NotifyPropertyChanged(()
                        => this.HasErrors);
                }
            }
        }
    }
}
