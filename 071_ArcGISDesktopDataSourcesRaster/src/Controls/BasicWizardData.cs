using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Drone2Map;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    /// <summary>
    /// The data a wizard's pages share: a bag of named values for the wizard itself, one bag per
    /// component (page or contents provider) and the output web item settings. The wizard data
    /// classes (target detection, hosted imagery, deep learning training, batch editing) keep
    /// their properties here by name; a change raises PropertyChanged with that name, which the
    /// wizard hands on to its pages.
    /// </summary>
    internal class BasicWizardData : PropertyChangedBase, IWizardData
    {
        private Dictionary<string, object> _values = new Dictionary<string, object>();
        private Dictionary<string, Dictionary<string, object>> _componentValues = new Dictionary<string, Dictionary<string, object>>();
        private object _outputWebItemInfo;

        public BasicWizardData(string dataType, int version)
        {
            DataType = dataType;
            Version = version;
        }

        public int Version { get; }

        public string DataType { get; }

        public string ComponentType => "Wizard";

        private static string NameOf<T>(Expression<Func<T>> property)
        {
            Expression body = property.Body;
            if (body is UnaryExpression unary)
                body = unary.Operand;
            return ((MemberExpression)body).Member.Name;
        }

        // Values read back from JSON come as the JSON types (long, double); a typed read gets them
        // converted. Enums are kept as their names, so they are handed back as stored.
        private static object Read<T>(Dictionary<string, object> values, string propName, object defaultValue)
        {
            if (values == null || !values.TryGetValue(propName, out var value) || value == null)
                return defaultValue;
            if (value is T || typeof(T).IsEnum || !(value is IConvertible) || !typeof(IConvertible).IsAssignableFrom(typeof(T)))
                return value;
            try
            {
                return Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return value;
            }
        }

        #region IUIComponentData

        public void SetValue(string propName, object value)
        {
            if (_values.TryGetValue(propName, out var old) && Equals(old, value))
                return;
            _values[propName] = value;
            NotifyPropertyChanged(propName);
        }

        public void SetValue<T>(Expression<Func<T>> property, object value) => SetValue(NameOf(property), value);

        public object GetValue(string propName, object defaultValue = null) => Read<object>(_values, propName, defaultValue);

        public object GetValue<T>(Expression<Func<T>> property, object defaultValue = null) => Read<T>(_values, NameOf(property), defaultValue);

        public bool ContainsValue(string propName) => _values.TryGetValue(propName, out var value) && value != null;

        public bool ContainsValue<T>(Expression<Func<T>> property) => ContainsValue(NameOf(property));

        public void RemoveValue(string propName)
        {
            if (_values.Remove(propName))
                NotifyPropertyChanged(propName);
        }

        public void RemoveValue<T>(Expression<Func<T>> property) => RemoveValue(NameOf(property));

        /// <summary>
        /// The data type, version, values and component values as one JSON object. Values that are
        /// objects of their own (the output web item) are not part of it.
        /// </summary>
        public string ToJSON()
        {
            return JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                ["DataType"] = DataType,
                ["Version"] = Version,
                ["Values"] = _values,
                ["Components"] = _componentValues
            });
        }

        /// <summary>
        /// Takes the values and component values from JSON written by ToJSON for the same data type;
        /// other JSON changes nothing and gives false.
        /// </summary>
        public bool FromJSON(string json)
        {
            if (string.IsNullOrEmpty(json))
                return false;
            try
            {
                var jo = JObject.Parse(json);
                if ((string)jo["DataType"] != DataType)
                    return false;
                var values = jo["Values"]?.ToObject<Dictionary<string, object>>() ?? new Dictionary<string, object>();
                var components = jo["Components"]?.ToObject<Dictionary<string, Dictionary<string, object>>>()
                                 ?? new Dictionary<string, Dictionary<string, object>>();
                _values = values;
                _componentValues = components;
            }
            catch (JsonException)
            {
                return false;
            }
            // Every property may have changed.
            NotifyPropertyChanged(string.Empty);
            return true;
        }

        public IUIComponentData Clone()
        {
            // The copy has bags of its own; the values in them are shared.
            var clone = (BasicWizardData)MemberwiseClone();
            clone._values = new Dictionary<string, object>(_values);
            clone._componentValues = new Dictionary<string, Dictionary<string, object>>();
            foreach (var component in _componentValues)
                clone._componentValues[component.Key] = new Dictionary<string, object>(component.Value);
            clone._outputWebItemInfo = CopyOf(_outputWebItemInfo);
            return clone;
        }

        public bool IsEqual(IUIComponentData other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return other.DataType == DataType && other.Version == Version && other.ToJSON() == ToJSON();
        }

        #endregion

        #region IUIComponentDataCollection

        public void SetValue(string componentId, string propName, object value)
        {
            if (!_componentValues.TryGetValue(componentId, out var values))
                _componentValues[componentId] = values = new Dictionary<string, object>();
            values[propName] = value;
        }

        public void SetValue<T>(string componentId, Expression<Func<T>> property, object value) => SetValue(componentId, NameOf(property), value);

        public object GetValue(string componentId, string propName, object defaultValue = null)
        {
            _componentValues.TryGetValue(componentId, out var values);
            return Read<object>(values, propName, defaultValue);
        }

        public object GetValue<T>(string componentId, Expression<Func<T>> property, object defaultValue = null)
        {
            _componentValues.TryGetValue(componentId, out var values);
            return Read<T>(values, NameOf(property), defaultValue);
        }

        public bool ContainsValue(string componentId, string propName) =>
            _componentValues.TryGetValue(componentId, out var values) && values.TryGetValue(propName, out var value) && value != null;

        public bool ContainsValue<T>(string componentId, Expression<Func<T>> property) => ContainsValue(componentId, NameOf(property));

        public void RemoveValue(string componentId, string propName)
        {
            if (_componentValues.TryGetValue(componentId, out var values))
                values.Remove(propName);
        }

        public void RemoveValue<T>(string componentId, Expression<Func<T>> property) => RemoveValue(componentId, NameOf(property));

        public bool ContainsData(string componentId) => _componentValues.ContainsKey(componentId);

        public void RemoveData(string componentId) => _componentValues.Remove(componentId);

        #endregion

        #region IWizardData

        private static object CopyOf(object outputWebItemInfo) =>
            outputWebItemInfo is ObservableDynamicObject item ? item.Clone() : outputWebItemInfo;

        /// <summary>
        /// A copy of the output web item: a page that fills in the created item's ID and URL on it
        /// leaves the wizard's own settings as they were.
        /// </summary>
        public object GetOutputWebItemInfoCopy() => CopyOf(_outputWebItemInfo);

        public void SetOutputWebItemInfo(object owii)
        {
            _outputWebItemInfo = owii;
            NotifyPropertyChanged("OutputWebItemInfo");
        }

        #endregion
    }
}
