/*
 * Base view model for territory level settings that reports property changes and per-property
 * validation errors to a bound view. A subclass returns messages from GetErrorMessage and calls
 * ValidateProperty; results go into a shared error map that drives HasErrors, IsValid and
 * GetErrors. Each validation raises ErrorsChanged, then announces HasErrors, and the constructor's
 * handler also announces IsValid.
 */
using System;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    public abstract class TerritoryLevelSettingViewModel : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        /// <summary>
        /// Maps a property name to its messages; a key exists only while that property is invalid,
        /// so an empty map means valid.
        /// </summary>
        private Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public TerritoryLevelSettingViewModel()
        {
            // With this subscription, every ErrorsChanged raise also refreshes bindings on
            // IsValid.
            ErrorsChanged += TerritoryLevelSettingViewModel_ErrorsChanged;
        }

        private void TerritoryLevelSettingViewModel_ErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            NotifyPropertyChanged("IsValid");
        }

        public virtual bool IsDirty { get; set; }

        public virtual bool IsValid
        {
            get { return !HasErrors; }
        }

        /// <summary>
        /// An empty string marks the property valid; a subclass returns a message to mark it
        /// invalid.
        /// </summary>
        protected virtual String GetErrorMessage(String propertyName)
        {
            return String.Empty;
        }

        protected void ValidateProperty(String propertyName)
        {
            var error = GetErrorMessage(propertyName);
            if (!error.Equals(String.Empty))
            {
                // Replaces any earlier list, so each property holds at most one message.
                _errors[propertyName] = new List<string> { error };
            }
            else if (_errors.ContainsKey(propertyName))
            {
                _errors.Remove(propertyName);
            }
            // Raised even when the error state is unchanged, so listeners re-query after every
            // validation.
            RaiseErrorsChanged(propertyName);
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        protected void RaiseErrorsChanged(String propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            NotifyPropertyChanged("HasErrors");
        }

        public virtual bool HasErrors
        {
            get { return _errors.Any(); }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // Null or empty names return an empty sequence rather than null.
            if (!String.IsNullOrEmpty(propertyName) && _errors.TryGetValue(propertyName, out var errors) && errors.Any())
                return errors;

            return Enumerable.Empty<string>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T backingField, T value, [CallerMemberName] string name = "")
        {
            // Example: setting 5 over 5 returns false and raises nothing; setting 6 raises one
            // event carrying old 5 and new 6.
            var result = !EqualityComparer<T>.Default.Equals(backingField, value);

            if (result)
            {
                var oldValue = backingField;
                backingField = value;
                NotifyPropertyChanged(oldValue, backingField, name);
            }

            return result;
        }

        protected bool SetProperty<T>(ref T backingField, T value, System.Linq.Expressions.Expression<Func<T>> propertyExpression)
        {
            // Expects a lambda such as () => Name whose body is a member access; that member's
            // name becomes the notified property.
            return SetProperty(ref backingField, value, ((System.Linq.Expressions.MemberExpression)propertyExpression.Body).Member.Name);
        }

        protected virtual void NotifyPropertyChanged<T>(T oldValue, T newValue, [CallerMemberName]string name = "")
        {
            // Every notification ends in the args overload, so a subclass overriding it sees all
            // of them.
            NotifyPropertyChanged(new PropertyChangedExtendedEventArgs<T>(name, oldValue, newValue));
        }

        protected virtual void NotifyPropertyChanged([CallerMemberName]string name = "")
        {
            NotifyPropertyChanged(new PropertyChangedEventArgs(name));
        }

        protected virtual void NotifyPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }
}
