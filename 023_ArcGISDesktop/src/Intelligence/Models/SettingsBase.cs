using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace ArcGIS.Desktop.Intelligence.Models
{
    internal abstract class SettingsBase : PropertyChangedNotifyErrorBase
    {
        private bool IsInitialized;
        internal abstract ApplicationSettingsBase ApplicationSettingsDefault { get; }

        //Field for locking and backing field validation
        private object _lockObject = new object();
        private readonly Dictionary<string, bool> _dirtyPropertyList = new Dictionary<string, bool>();

        internal SettingsBase() : base() { }

        internal void Load()
        {
            lock (_lockObject)
            {
                // Add all the Property Names to the Dirty Property Collection
                _dirtyPropertyList.Clear();
                foreach (var prop in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    _dirtyPropertyList.Add(prop.Name, false);
                }

                // Transfer all Property values from the Casted Default Settings Object to "this" instance
                TransferPropertyValues(_dirtyPropertyList.ToList().Select((kvp) =>
                {
                    return kvp.Key;
                }).ToList(), ApplicationSettingsDefault, this);
            }
            IsInitialized = true;
        }

        internal void Save()
        {
            lock (_lockObject)
            {
                // If the PropertChanged Event has not triggered a copy of the Settings, then just return
                if (!IsInitialized || ApplicationSettingsDefault == null || _dirtyPropertyList.Where((kvp) =>
                {
                    return kvp.Value == true;
                }).Count() < 1)
                {
                    return;
                }

                // Transfer a copy of the values from "this" instance to the underlying Casted Default Settings Object
                TransferPropertyValues(_dirtyPropertyList.Where((kvp) =>
                {
                    return kvp.Value == true;
                }).Select((kvp) =>
                {
                    return kvp.Key;
                }), this, ApplicationSettingsDefault);

                // Save the Settings to the underlying Default Settings settings file
                ApplicationSettingsDefault.Save();

                // Turn off all flags for a pending Save()
                var dpl = _dirtyPropertyList.ToList();
                for (int i = 0; i < dpl.Count; i++)
                {
                    var item = dpl[i];
                    _dirtyPropertyList[item.Key] = false;
                }
            }
        }

        private static void TransferPropertyValues(IEnumerable<string> propertyNames, object source, object target)
        {
            foreach (var propertyName in propertyNames)
            {
                var sourceProp = source.GetType().GetProperty(propertyName);
                var targetProp = target.GetType().GetProperty(propertyName);

                if (sourceProp == null || targetProp == null) { continue; }

                var copyVal = sourceProp.GetValue(source, null);
                if (copyVal == null) { continue; }
                var cc = Convert.ChangeType(copyVal, targetProp.PropertyType);
                if (cc == null) { continue; }
                targetProp.SetValue(target, cc);
            }
        }

        protected override void NotifyPropertyChanged(PropertyChangedEventArgs args)
        {
            base.NotifyPropertyChanged(args);
            if (!IsInitialized) { return; }
            lock (_lockObject)
            {
                // Set the Dirty Flag if the current propert has no Backing Field Validation errors
                if (_dirtyPropertyList.ContainsKey(args.PropertyName) && !PropertyHasErrors(args.PropertyName))
                {
                    _dirtyPropertyList[args.PropertyName] = true;
                }
            }
            Save();
        }
    }
}
