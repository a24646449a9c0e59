using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    /// <summary>
    /// SettingsBase is a derived application settings class that:
    /// 1. Derives from <see cref="PropertyChangedNotifyErrorBase" />, giving us PropertyChanged events and the base for INotifyDataErrorInfo, for error checking
    /// 2. adds a Load method that keeps track of any changes to our public properties and stashes them in a dictionary which gets updated on change.
    /// 3. overrides NotifyPropertyChanged to:
    ///     a) pass the change on so all listeners get <see cref="PropertyChangedEventArgs"/>.PropertyName
    ///     b) send the change to the local dictionary, so we know what to save
    ///     c) save the changed values
    /// 4. Exposes a Save method which pushes any changes to the <see cref="System.Configuration.ApplicationSettingsBase"/> default for this type.
    /// </summary>
    internal abstract class SettingsBase : PropertyChangedNotifyErrorBase
    {
        internal SettingsBase() { }

        private bool IsInitialized;

        /// <summary>
        /// Maps every public instance property name to whether it changed since the last save. Only
        /// names in this map are ever saved.
        /// </summary>
        private readonly Dictionary<string, bool> _dirtyPropertyList = new Dictionary<string, bool>();

        internal abstract ApplicationSettingsBase ApplicationSettingsDefault { get; }

        internal void Load()
        {
            lock (_lockObject)
            {
                _dirtyPropertyList.Clear();

                foreach (var publicProperty in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    _dirtyPropertyList.Add(publicProperty.Name, false);
                }

                TransferPropertyValues(_dirtyPropertyList.Select(kvp => kvp.Key).ToList(), ApplicationSettingsDefault, this);
            }

            // Set after the values are copied in, so notifications raised during loading neither
            // mark properties dirty nor trigger a save.
            IsInitialized = true;
            return;
        }

        internal void Save()
        {
            lock (_lockObject)
            {
                // Save does nothing before Load, without a settings store, or when no property is
                // dirty.
                if (!IsInitialized || ApplicationSettingsDefault == null || _dirtyPropertyList.Count(kvp => kvp.Value) < 1)
                    return;

                TransferPropertyValues(_dirtyPropertyList.Where(kvp => kvp.Value).Select(kvp => kvp.Key), this, ApplicationSettingsDefault);

                ApplicationSettingsDefault.Save();

                // Flags are cleared only after the store saved. If saving throws, they stay set
                // and the next change writes them again.
                foreach (var kvp in _dirtyPropertyList.ToList())
                {
                    _dirtyPropertyList[kvp.Key] = false;
                }
            }
        }

        /// <summary>
        /// Wraps NotifyPropertyChanged to allow us to intercept the change in the internal memory cache and get rid of NPCs
        /// in the implementing class(es).
        /// </summary>
        /// <param name="args">Ultimately passed to the implementing class</param>
        protected override void NotifyPropertyChanged(PropertyChangedEventArgs args)
        {
            // Listeners are notified first, even before Load.
            base.NotifyPropertyChanged(args);

            if (!IsInitialized)
                return;

            var hasErrors = PropertyHasErrors(args.PropertyName);
            lock (_lockObject)
            {
                // A change to a property that currently has validation errors does not set its
                // flag.
                if (_dirtyPropertyList.ContainsKey(args.PropertyName) && !hasErrors)
                {
                    _dirtyPropertyList[args.PropertyName] = true;
                }
            }
            // Runs after every notification once loaded, so each valid change is persisted
            // immediately.
            Save();
        }

        /// <summary>
        /// Names missing on either object, and null source values, are skipped, so a null never
        /// overwrites a stored value. Convert.ChangeType turns 5 into "5" for a string target and
        /// throws for types it cannot convert.
        /// </summary>
        private static void TransferPropertyValues(IEnumerable<string> propertyNames, object source, object target)
        {
            foreach (var propertyName in propertyNames)
            {
                var sourceProperty = source.GetType().GetProperty(propertyName);
                var targetProperty = target.GetType().GetProperty(propertyName);
                if (sourceProperty == null || targetProperty == null)
                    continue;

                var sourceValue = sourceProperty.GetValue(source, null);
                if (null == sourceValue)
                    continue;

                var targetValue = Convert.ChangeType(sourceValue, targetProperty.PropertyType);
                if (null == targetValue)
                    continue;

                targetProperty.SetValue(target, targetValue);
            }
        }

        private object _lockObject = new object();
    }
}
