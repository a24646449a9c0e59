using System.ComponentModel;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
    public abstract class ObservableObject : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        #region INotifyDataErrorInfo support

        private ConcurrentDictionary<string, HashSet<string>> _errors = new ConcurrentDictionary<string, HashSet<string>>();
        private object _lock = new object();
        private bool _isLocked = false;
        protected abstract void PerformValidation();
       
        public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

        /// <summary>
        /// True only when at least one property holds a non-empty set.
        /// </summary>
        public bool HasErrors => _errors.Any(kv => kv.Value != null && kv.Value.Count > 0);

        public void ClearErrors()
        {
            // No ErrorsChanged is raised here, so bound screens are not told.
            _errors.Clear();
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // A blank name returns a new flattened list of every message; a named property returns
            // its stored set, or null when it has none.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return _errors.Values
                              .SelectMany(l => l.Select(e => e))
                              .ToList();
            }
            _errors.TryGetValue(propertyName, out var error);
            return error;
        }

        public HashSet<string>? this[string propertyName] => GetErrors(propertyName) is IEnumerable<string> errs ? errs as HashSet<string> ?? new HashSet<string>(errs) : null;
 
        protected void AddError(string error, [CallerMemberName] string? propertyName = null)
        {
            // A blank property name or message is ignored. A duplicate message is absorbed by the
            // set, but ErrorsChanged is still raised.
            if (!string.IsNullOrWhiteSpace(propertyName) && !string.IsNullOrWhiteSpace(error))
            {
                if (_errors.TryGetValue(propertyName, out var errorSet))
                {
                    errorSet.Add(error);
                    
                }
                else
                {
                    _errors[propertyName] = new HashSet<string> { error };
                }
                OnErrorsChanged(propertyName);
            }
        }

        protected void RemoveError(string? error = null, [CallerMemberName] string? propertyName = null)
        {
            if (!string.IsNullOrWhiteSpace(propertyName))
            {
                if (_errors.TryGetValue(propertyName, out var errorsSet))
                {
                    // With no message given, every error for the property is dropped.
                    if (string.IsNullOrEmpty(error))
                    {
                        _errors.TryRemove(propertyName, out errorsSet);
                    }

                    else
                    {
                        if (errorsSet.Count == 1 && errorsSet.Contains(error))
                        {
                            _errors.TryRemove(propertyName, out errorsSet);
                        }
                        else
                        {
                            errorsSet.RemoveWhere(e => e.Equals(error));
                        }
                    }
                }
                
                // Raised even when the property had no stored errors.
                OnErrorsChanged(propertyName);
            }
        }

        protected void OnErrorsChanged([CallerMemberName] string propertyName = "")
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
        #endregion

        #region ObservableObject logic
        private Task ValidateAsync()
        {
            return Task.Run(() => Validate());
        }

        private void Validate()
        {
            // Serialises validation runs, including those started on the thread pool by
            // ValidateAsync.
            lock (_lock)
            {
                //Always remember all the errors and clear the validation object
                var previousErrorCount = _errors.ToDictionary(kv => kv.Key, kv => kv.Value != null ? kv.Value.Count() : 0);
                _errors.Clear();

                // Errors added here through AddError each raise ErrorsChanged immediately, inside
                // the lock, before the count comparison below.
                PerformValidation();

                /*The bindings in the UI need to be updated only for those properties for which the errors
                have changed from the previous state. One approach is to raise an unconditional error changed notification
                on all the properties. But this will lead to invoking unnecessary bindings and hence affect
                the performance of the UI. So perform two batches of comparison, one on matching properties with different error counts 
                and the other on new error properties or vice-versa.
            */


                /* Compare properties with new and old errors count to send notifications only on error count changes.
                   Previous properties that no longer have errors, or whose error count changed, are notified,
                   as well as properties that have errors now but had none before.
                */
                var commonErrorsNotifications = (from kvp in previousErrorCount
                                                 join kvn in _errors
                                                 on kvp.Key equals kvn.Key into temp
                                                 from t in temp.DefaultIfEmpty()
                                                 where ((t.Key == null) || (t.Value.Count != kvp.Value))
                                                 select kvp.Key).ToList();

                // Properties that have errors now but had none before. The Union removes
                // duplicates, so each property is notified at most once by this pass.
                var changedProperties = (from kvp in _errors
                                         join temp in previousErrorCount
                                         on kvp.Key equals temp.Key into t
                                         from temps1 in t.DefaultIfEmpty()
                                         where temps1.Key == null
                                         select kvp.Key).Union(commonErrorsNotifications);


                // Materialised before raising events, so handlers see the finished error set and
                // each name is raised once.
                foreach (var item in changedProperties.ToList())
                {
                    OnErrorsChanged(item);
                }
            }
        }

        public void Lock()
        {
            _isLocked = true;
        }

        public void UnLock()
        {
            _isLocked = false;
        }
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Validates the object and raises the <see cref="PropertyChanged" /> event
        /// with the old and new values.
        /// </summary>
        /// <param name="oldValue">The old property value.</param>
        /// <param name="newValue">The new property value.</param>
        /// <param name="propertyName">(optional) The name of the property that
        /// changed.</param>
        protected virtual void OnPropertyChanged<T>(object? oldValue, object? newValue, [CallerMemberName] string propertyName = "")
        {
            // A change notification for HasErrors itself does not re-run validation.
            if (propertyName != "HasErrors") //Avoid recursion
                Validate();
            PropertyChanged?.Invoke(this, new PropertyChangedExtendedEventArgs(propertyName, oldValue, newValue));
        }

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (propertyName != "HasErrors") //Avoid recursion
                Validate();
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));

            }
        }


        /// <summary>
        /// Checks if a property already matches a desired value.  Sets the property and
        /// notifies listeners only when necessary.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="backingField">Reference to the field backing the property.</param>
        /// <param name="value">Desired value for the property.</param>
        /// <param name="propertyName">(optional) Name of the property used to notify listeners.  This
        /// value is optional and can be provided automatically when invoked from compilers that
        /// support CallerMemberName.</param>
        /// <param name="onChanged">(optional) Action invoked after the value was changed.</param>
        /// <returns>True if the value was changed, false if the object is locked or the existing
        /// value matched the desired value.</returns>
        protected bool SetProperty<T>(ref T backingField, T value, [CallerMemberName] string propertyName = "", Action? onChanged = null)
        {
            // While locked, nothing is stored, validated or raised, and the caller gets false.
            if (_isLocked)
            {
                return false;
            }

            if (EqualityComparer<T>.Default.Equals(backingField, value))
            {
                return false;
            }

            var oldValue = backingField;
            // The field is assigned before OnPropertyChanged so that validation sees the new
            // value; onChanged runs only after validation and PropertyChanged.
            backingField = value;

            this.OnPropertyChanged<T>(oldValue, backingField, propertyName);
            if (onChanged != null)
                onChanged();
            return true;
        }
        #endregion
    }
}
