/*
 * Implements INotifyDataErrorInfo on PropertyChangedBase by keeping a dictionary from property
 * name to a list of error messages, guarded by one lock object. Derived models add or remove
 * messages per property. Each change raises ErrorsChanged for that property plus a HasErrors
 * notification, which prompts bound controls to re-query GetErrors. A property counts as erroneous
 * whenever it has an entry. Entries are created only when a message is added and are removed
 * whole, never one message at a time.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Intelligence.Models
{
    public class PropertyChangedNotifyErrorBase : PropertyChangedBase, INotifyDataErrorInfo
    {
        private readonly object _lock = new object();
        private readonly Dictionary<string, ICollection<string>> _validationErrors = new Dictionary<string, ICollection<string>>();

        public PropertyChangedNotifyErrorBase()
        {
            // Registers _lock with WPF so that binding access to the dictionary takes the same
            // lock every method here uses.
            BindingOperations.EnableCollectionSynchronization(_validationErrors, _lock);
        }

        /// <summary>
        /// Emits one "Property: message" line per message, grouped by property in dictionary order.
        /// For example, Name with two messages yields two lines that both start "Name: ". The
        /// result is empty when there are no errors.
        /// </summary>
        internal string GetAggregateErrorString()
        {
            var sb = new StringBuilder();
            lock (_lock)
            {
                foreach (var error in _validationErrors)
                {
                    foreach (var errorMessage in error.Value)
                    {
                        sb.AppendLine(error.Key + ": " + errorMessage);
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
                {
                    return true;
                }
                return false;
            }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            lock (_lock)
            {
                // A null or empty name (entity-level errors) and a property without an entry both
                // get a new empty list. Otherwise the stored list itself is returned, not a copy.
                return string.IsNullOrEmpty(propertyName) || !_validationErrors.ContainsKey(propertyName)
                    ? new List<string>()
                    : (IEnumerable)_validationErrors[propertyName];
            }
        }

        public Dictionary<string, ICollection<string>> GetAggregateErrors()
        {
            lock (_lock)
            {
                // Returns the dictionary itself rather than a snapshot, so later changes show
                // through it and the caller's reads are not under _lock.
                return _validationErrors;
            }
        }

        /// <summary>
        /// XmlIgnore keeps this computed flag out of XML serialization of derived types.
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

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        internal void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        internal void AddErrorMessage(string propertyName, string errorMsg, bool raiseErrorsChanged = true)
        {
            try
            {
                lock (_lock)
                {
                    // A message already present for the property is not added again. For example,
                    // adding "Required" twice leaves one entry, though the notifications below
                    // still fire.
                    if (_validationErrors.ContainsKey(propertyName) && !_validationErrors[propertyName].Contains(errorMsg))
                    {
                        _validationErrors[propertyName].Add(errorMsg);
                    }
                    else if (!_validationErrors.ContainsKey(propertyName))
                    {
                        _validationErrors[propertyName] = new List<string>() { errorMsg };
                    }
                }

                // ErrorsChanged and the HasErrors notification run after the lock is released, so
                // handlers can call GetErrors or HasErrors.
                if (raiseErrorsChanged)
                {
                    RaiseErrorsChanged(propertyName);
                }
                NotifyPropertyChanged(() => HasErrors);
            }
            catch (Exception e)
            {
                // Exceptions from the dictionary or from handlers are written to the console and
                // not rethrown.
                Console.WriteLine(e);
            }
        }

        internal void RemoveErrorMessages(string propertyName, bool raiseErrorsChanged = true)
        {
            try
            {
                lock (_lock)
                {
                    // Nothing is raised when the property had no entry. Unlike in AddErrorMessage,
                    // the notifications here fire while _lock is still held.
                    if (_validationErrors.ContainsKey(propertyName))
                    {
                        _validationErrors.Remove(propertyName);
                        if (raiseErrorsChanged)
                        {
                            RaiseErrorsChanged(propertyName);
                        }

                        NotifyPropertyChanged(() => HasErrors);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        internal void RemoveAllErrors()
        {
            lock (_lock)
            {
                if (_validationErrors.Any())
                {
                    // Keys are copied before Clear so that ErrorsChanged can be raised for each
                    // property that had errors. These raises happen inside the lock and have no
                    // opt-out flag.
                    var propertyNames = _validationErrors.Keys.ToList();
                    _validationErrors.Clear();
                    foreach (var propertyName in propertyNames)
                    {
                        RaiseErrorsChanged(propertyName);
                    }
                    NotifyPropertyChanged(() => HasErrors);
                }
            }
        }
    }
}
