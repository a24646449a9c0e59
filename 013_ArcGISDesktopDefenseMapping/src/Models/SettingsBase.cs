/*
 * Serves as the base for settings objects that mirror the public properties of a .NET
 * ApplicationSettingsBase, track validation errors per property for binding through
 * INotifyDataErrorInfo, and write valid changes back automatically. Load must be called first: it
 * flags every public instance property as clean, copies same-named values from the defaults into
 * this object, and only then enables saving. After that, each property change notification marks
 * that property dirty unless it has a recorded error, then calls Save. Save copies the dirty
 * properties to the defaults, persists them and clears the flags. Subclasses validate in their
 * setters through AddErrorMessage and RemoveErrorMessages, keyed by the name from GetPropertyName.
 */
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace ArcGIS.Desktop.DefenseMapping.Models
{
    internal abstract class SettingsBase : PropertyChangedBase, INotifyDataErrorInfo
    {
        #region Private Fields
        /// <summary>
        /// Keys are the public property names gathered by Load; true means the property changed
        /// without a recorded error since the last save, and names absent from the map are never
        /// saved.
        /// </summary>
        private Dictionary<string, bool> _dirtyPropertyList = new Dictionary<string, bool>();
        /// <summary>
        /// Stays false until Load has finished, so the setters run by Load's own copy neither mark
        /// properties dirty nor save.
        /// </summary>
        private bool IsInitialized;
        #endregion

        #region Data error properties, methods, and events
        /// <summary>
        /// Maps a property name to its messages; an entry exists only while the property has at
        /// least one message, which HasErrors and PropertyHasErrors rely on.
        /// </summary>
        protected readonly Dictionary<string, ICollection<string>> _validationErrors = new Dictionary<string, ICollection<string>>();

        #endregion

        internal SettingsBase()
        {
        }

        #region Abstract Members
        /// <summary>
        /// Need to return the global default settings.
        /// </summary>
        internal abstract System.Configuration.ApplicationSettingsBase ApplicationSettingsDefault { get; }
        #endregion

        #region Methods
        internal void Load()
        {
            _dirtyPropertyList.Clear();
            foreach (PropertyInfo prop in this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                _dirtyPropertyList.Add(prop.Name, false);
            }

            // The defaults need not have every name: TransferPropertyValues skips any name missing
            // on either side.
            List<string> propertyNames = _dirtyPropertyList.Select(kvp => kvp.Key).ToList();
            TransferPropertyValues(propertyNames, this.ApplicationSettingsDefault, this);
            IsInitialized = true;
        }

        private void Save()
        {
            // Nothing is written before Load, without a defaults object, or when no property is
            // dirty, so an invalid change on its own persists nothing.
            if (!IsInitialized
                || ApplicationSettingsDefault == null
                || _dirtyPropertyList.Count(kvp => kvp.Value) < 1)
                return;

            var dirtyPropertyNames = _dirtyPropertyList.Where(kvp => kvp.Value).Select(kvp => kvp.Key);
            TransferPropertyValues(dirtyPropertyNames, this, ApplicationSettingsDefault);
            ApplicationSettingsDefault.Save();

            // ToList takes a snapshot so the flags can be reassigned without changing the
            // dictionary being enumerated.
            foreach (var keyToClean in _dirtyPropertyList.ToList())
                this._dirtyPropertyList[keyToClean.Key] = false;
        }

        private void TransferPropertyValues(IEnumerable<string> propertyNames, object source, object target)
        {
            foreach (string propertyName in propertyNames)
            {
                PropertyInfo propFrom = source.GetType().GetProperty(propertyName);
                PropertyInfo propTo = target.GetType().GetProperty(propertyName);
                if (propFrom != null && propTo != null)
                {
                    // Convert.ChangeType converts the source value to the target property's type;
                    // a conversion that cannot be done throws out of Load or Save, since nothing
                    // here catches it.
                    var tempProperty = Convert.ChangeType(propFrom.GetValue(source, null), propTo.PropertyType);
                    propTo.SetValue(target, tempProperty);
                }
            }
        }

        protected override void NotifyPropertyChanged(PropertyChangedEventArgs args)
        {
            base.NotifyPropertyChanged(args);
            // Listeners are told first, even during Load and even for invalid values; marking
            // dirty and saving happen only once Load has finished.
            if (!IsInitialized)
                return;
            if (_dirtyPropertyList.ContainsKey(args.PropertyName) && !PropertyHasErrors(args.PropertyName))
                _dirtyPropertyList[args.PropertyName] = true;
            Save();
        }

        internal string GetValidationErrorString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (PropertyInfo prop in this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                // Produces one line per message, such as "NFIFields: " followed by the message
                // text, and an empty string when no property has errors.
                foreach (var error in GetErrors(prop.Name))
                {
                    sb.AppendLine(string.Format("{0}: {1}", prop.Name, error));
                }
            }
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Gets the set of errors for a given property.
        /// </summary>
        /// <param name="propertyName">The name of the property to return errors for</param>
        /// <returns>An enumerable of strings, containing any validation errors for the property.</returns>
        public IEnumerable GetErrors(string propertyName)
        {
            // A null or empty name yields an empty list rather than object-level errors; otherwise
            // the stored collection itself is returned.
            if (string.IsNullOrEmpty(propertyName) || !_validationErrors.ContainsKey(propertyName))
                return new List<string>();
            return _validationErrors[propertyName];
        }


        /// <summary>
        /// Gets a value indicating whether this instance has errors.
        /// </summary>
        /// <value><c>true</c> if this instance has errors; otherwise, <c>false</c>.</value>
        public bool HasErrors
        {
            get { return _validationErrors.Count > 0; }
        }

        /// <summary>
        /// Occurs when a validation error is raised.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Raises the <see cref="ErrorsChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        internal void RaiseErrorsChanged(string propertyName)
        {
            if (ErrorsChanged != null)
                ErrorsChanged(this, new System.ComponentModel.DataErrorsChangedEventArgs(propertyName));
        }

        private bool PropertyHasErrors(string propertyName)
        {
            if (_validationErrors.ContainsKey(propertyName))
                return true;

            return false;
        }

        internal string GetPropertyName(Expression<Func<string>> p)
        {
            // Reads the member name from a lambda such as () => NFIFields, giving "NFIFields"; a
            // body that is not a member access makes the cast yield null and then throws
            // NullReferenceException.
            return (p.Body as MemberExpression).Member.Name;
        }

        internal string GetPropertyName(Expression<Func<double>> p)
        {
            return (p.Body as MemberExpression).Member.Name;
        }

        internal void AddErrorMessage(string propertyName, string errorMsg)
        {
            // A new message is appended, but an exact repeat goes to the else branch and replaces
            // the list with that one message, so ["A","B"] plus "A" becomes ["A"].
            if (_validationErrors.ContainsKey(propertyName) && !_validationErrors[propertyName].Contains(errorMsg))
            {
                _validationErrors[propertyName].Add(errorMsg);
            }
            else
            {
                _validationErrors[propertyName] = (new List<string> { errorMsg });
            }
            RaiseErrorsChanged(propertyName);
        }
        
        internal void RemoveErrorMessages(string propertyName)
        {
            // Clears every message for the property and raises ErrorsChanged even when none was
            // recorded.
            _validationErrors.Remove(propertyName);
            RaiseErrorsChanged(propertyName);
        }
    }
}
