/*
 * Keeps a snapshot of selected properties of a view model so that edits can be applied or rolled
 * back from Apply and Cancel buttons. The constructor reads each named property by reflection into
 * a cache and listens to the model's PropertyChanged. A change to any cached property sets
 * ModelPropertyChanged. Apply runs the apply callback and then retakes the snapshot, while Cancel
 * writes the cached values back onto the model and runs the cancel callback. Values are cached by
 * kind: value types as they are, lists of FieldInfoWithCheck as their Checked flags, and other
 * objects as XML text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Batch Process Helper to help apply and cancell chart controls
    /// Parameter in mainmodel should not be private
    /// </summary>
    internal class BatchProcessHelper : ViewModelBase
    {
        private bool _modelPropertyChanged;
        private bool _isCancelling;
        private object _mainModel;
        private Action _applyFunction;
        private Action _cancelFunction;
        /// <summary>
        /// Same as the other constructor, but with a cancel callback that does nothing.
        /// </summary>
        public BatchProcessHelper(INotifyPropertyChanged mainModel, Action applyFunction, string[] properties = null) :
            this(mainModel, applyFunction, () => { }, properties)
        {
        }

        /// <summary>
        /// Maps a model property name to its cached value. The keys are the only properties that
        /// are tracked, applied and restored.
        /// </summary>
        private Dictionary<string, object> _cacheProperties = new Dictionary<string, object>();
        /// <summary>
        /// Each name in properties must be a public instance property of the model, because
        /// GetProperty returns null otherwise and reading its value then throws. With no names the
        /// cache stays empty, so no change is ever flagged and Cancel restores nothing.
        /// </summary>
        public BatchProcessHelper(INotifyPropertyChanged mainModel, Action applyFunction, Action cancelFunction, string[] properties = null)
        {
            _mainModel = mainModel;
            mainModel.PropertyChanged += MainModel_PropertyChanged;

            var mainModelType = mainModel.GetType();
            if (mainModelType != null && properties != null)
            {
                foreach (var name in properties)
                {
                    SetCacheProperty(name, mainModelType.GetProperty(name).GetValue(mainModel));
                }
            }

            _applyFunction = applyFunction;
            _cancelFunction = cancelFunction;
            OnApplyButtonCmd = new RelayCommand(() => OnApplyButton(), () => true);
            OnCancelButtonCmd = new RelayCommand(() => OnCancelButton(), () => true);
        }

        /// <summary>
        /// Only names present in the cache raise the flag; changes to other properties of the model
        /// are ignored.
        /// </summary>
        private void MainModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_cacheProperties.ContainsKey(e.PropertyName))
            {
                ModelPropertyChanged = true;
            }
        }

        /// <summary>
        /// Unsubscribes from the model's PropertyChanged and disconnects the two commands.
        /// </summary>
        public void Dispose()
        {
            if (_mainModel is INotifyPropertyChanged model)
                model.PropertyChanged -= MainModel_PropertyChanged;
            (OnApplyButtonCmd as RelayCommand).Disconnect();
            (OnCancelButtonCmd as RelayCommand).Disconnect();
        }

        public IEnumerable<string> GetPropertyNames()
        {
            return _cacheProperties.Keys;
        }

        /// <summary>
        /// Returns null both for a name that is not cached and for one cached as null.
        /// </summary>
        public object GetCacheProperty(string name)
        {
            if (_cacheProperties.ContainsKey(name))
            {
                return _cacheProperties[name];
            }
            return null;
        }

        /// <summary>
        /// Stores the value in the same form CacheSnapShot uses: null as null, value types boxed as
        /// they are, a List&lt;FieldInfoWithCheck&gt; as a new List&lt;bool&gt; of its Checked
        /// flags, and anything else as XML text. For example, a list whose items are checked,
        /// unchecked and checked is stored as [true, false, true]. A List of any other element type
        /// leaves the cache as it was, so a new name of that kind gets no entry.
        /// </summary>
        public void SetCacheProperty(string name, object value)
        {
            if (_cacheProperties.ContainsKey(name))
            {
                if (value == null)
                    _cacheProperties[name] = null;
                else if (value.GetType().IsValueType)
                    _cacheProperties[name] = value;
                else if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    if (value.GetType().GetGenericArguments()[0] == typeof(FieldInfoWithCheck))
                        _cacheProperties[name] = (value as List<FieldInfoWithCheck>).Select(fi => fi.Checked).ToList();
                }
                else
                    _cacheProperties[name] = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeObject(value);
            }
            else
            {
                if (value == null)
                    _cacheProperties.Add(name, null);
                else if (value.GetType().IsValueType)
                    _cacheProperties.Add(name, value);
                else if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    if (value.GetType().GetGenericArguments()[0] == typeof(FieldInfoWithCheck))
                        _cacheProperties.Add(name, (value as List<FieldInfoWithCheck>).Select(fi => fi.Checked).ToList());
                }
                else
                    _cacheProperties.Add(name, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeObject(value));
            }
        }

        /// <summary>
        /// Refreshes every cached value from the model's current state. It returns without doing
        /// anything while ModelPropertyChanged is true, so unapplied edits never overwrite the
        /// values that Cancel restores.
        /// </summary>
        public void CacheSnapShot()
        {
            if (_mainModel == null || ModelPropertyChanged)
                return;

            var type = _mainModel.GetType();
            // ToList copies the entries because the loop assigns into the same dictionary it
            // enumerates.
            foreach (var kvp in _cacheProperties.ToList())
            {
                var propInfo = type.GetProperty(kvp.Key);
                if (propInfo.PropertyType.IsValueType)
                    _cacheProperties[kvp.Key] = propInfo.GetValue(_mainModel);
                else if (propInfo.PropertyType.IsGenericType && propInfo.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    if (propInfo.PropertyType.GetGenericArguments()[0] == typeof(FieldInfoWithCheck))
                    {
                        _cacheProperties[kvp.Key] = (propInfo.GetValue(_mainModel) as List<FieldInfoWithCheck>).Select(fi => fi.Checked).ToList();
                    }
                }
                else
                    _cacheProperties[kvp.Key] = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeObject(propInfo.GetValue(_mainModel));
            }
        }

        public ICommand OnApplyButtonCmd { get; private set; }
        /// <summary>
        /// Does nothing unless a cached property has changed since the last apply or cancel.
        /// </summary>
        private void OnApplyButton()
        {
            if (ModelPropertyChanged)
            {
                // The flag is cleared before the snapshot because CacheSnapShot skips its work
                // while the flag is set. If the apply callback itself changes a cached property,
                // the flag is raised again and the snapshot is not retaken.
                ModelPropertyChanged = false;
                _applyFunction?.Invoke();
                CacheSnapShot();
            }
        }

        public ICommand OnCancelButtonCmd { get; private set; }
        /// <summary>
        /// Writes each cached value back to the model through its property setter, using the same
        /// three forms as the cache. The cancel callback runs on every cancel, whether or not
        /// anything changed.
        /// </summary>
        private void OnCancelButton()
        {
            var type = _mainModel.GetType();
            foreach (var kvp in _cacheProperties.ToList())
            {
                var propertyInfo = type.GetProperty(kvp.Key);
                if (propertyInfo.PropertyType.IsValueType)
                    propertyInfo.SetValue(_mainModel, kvp.Value);
                else if (propertyInfo.PropertyType.IsGenericType && propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    if (propertyInfo.PropertyType.GetGenericArguments()[0] == typeof(FieldInfoWithCheck))
                    {
                        var list = propertyInfo.GetValue(_mainModel) as List<FieldInfoWithCheck>;
                        var cacheList = kvp.Value as List<bool>;
                        // Checked flags are restored by index, so the cached list must have at
                        // least as many entries as the model's list. A model list that has grown
                        // since the snapshot would index past the cached list and throw.
                        for (int i = 0; i < list.Count; i++)
                            list[i].Checked = cacheList[i];
                        // Passes the list, changed in place, back through the model's setter.
                        propertyInfo.SetValue(_mainModel, list);
                    }

                }
                else
                {
                    // Other reference types are rebuilt by deserializing the cached XML text into
                    // the property's declared type, so the model receives a new object rather than
                    // the one it held.
                    var serializer = new System.Xml.Serialization.XmlSerializer(propertyInfo.PropertyType);
                    object result = null;

                    // A null cached value is restored as null.
                    if (kvp.Value != null)
                    using (System.IO.TextReader reader = new System.IO.StringReader(kvp.Value.ToString()))
                    {
                        result = serializer.Deserialize(reader);
                    }

                    propertyInfo.SetValue(_mainModel, result);
                }
            }
            // Restoring the properties raised PropertyChanged and set the flag again, so the flag
            // is cleared only after every value has been written back.
            ModelPropertyChanged = false;
            _cancelFunction?.Invoke();
        }

        public string ApplyLabel
        {
            get { return LocalResources.ChartPaneRes.Apply; }
        }
        public string AddLabel
        {
            get { return LocalResources.ChartPaneRes.Add; }
        }
        public string CancelLabel
        {
            get { return LocalResources.ChartPaneRes.Cancel; }
        }
        /// <summary>
        /// True while the model holds changes to cached properties that have been neither applied
        /// nor cancelled. Setting it raises change notification for bindings.
        /// </summary>
        public bool ModelPropertyChanged
        {
            get { return _modelPropertyChanged; }
            set { SetProperty(ref _modelPropertyChanged, value, () => ModelPropertyChanged); }
        }
        public bool IsCancelling
        {
            get { return _isCancelling; }
            set { SetProperty(ref _isCancelling, value, () => IsCancelling); }
        }
    }
}
