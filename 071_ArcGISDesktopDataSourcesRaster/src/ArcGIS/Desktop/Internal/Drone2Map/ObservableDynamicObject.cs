/*
 * Keeps a string-keyed property bag that can be used as a C# dynamic object or through an indexer.
 * It raises PropertyChanged for each accepted change and reports per-key validation errors through
 * IDataErrorInfo. Every write goes through SetProperty, which skips equal values, runs an optional
 * validator, converts to the stored value's type when a TypeConverter allows, and on an exception
 * records the raw value in a separate error dictionary. While a key is in error and SuppressErrors
 * is false, reads return that rejected value instead of the stored one. Clone, ToJSON and FromJSON
 * copy entries by reference, and Dispose clears all state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Drone2Map
{
    /// <summary>
    /// A dynamic observable object for data binding purposes.
    /// <para />
    /// The following provides an example of creating the data model and obtaining values from it:
    /// <code>
    /// dynamic person = new ObservableDynamicObject();
    /// person.Name = "Albert";
    /// person.Age = 45;      
    /// 
    /// MessageBox.Show(person.Name + " - " + person.Age);
    /// </code>
    /// 
    /// The following shows an example of how this object can be used in UI data binding context where UI shows input data as user enters it and updates the model (from UI to model):
    /// <code>
    /// person = new ObservableDynamicObject();
    /// person.SuppressErrors = true;
    /// person.SetDataValidatorFunc((o, key, value) => // converts invalid input values to zeros
    ///                               {
    ///                                 double outValue;
    ///                                 if (!Double.TryParse((string)value, out outValue))
    ///                                 {
    ///                                   outValue = 0;
    ///                                 }
    ///                                 return outValue;
    ///                               });
    /// return person;
    /// </code>
    /// 
    /// UI can bind to values by using square brackets, for instance: { Text="{Binding [Name]}" }, { Text="{Binding [Age]}" }
    /// <para />
    /// <em>XAML support</em><para />
    /// As an alternative, UI can also setup data binding using just the record property names, for instance: { Text="{Binding Path=Name}" }, { Text="{Binding Path=Age}" }
    /// However, while XAML supports this alternative, <see cref="ObservableDynamicObject"/> WPF API does not support data binding by property name.
    /// It is up to the user of this class to decide which mechanism to use in their context.
    /// To effectively support XAML, a developer could extend this object by adding explicitly named properties (such as public dynamic Name; public dynamic Age) for each of their dynamic members.
    /// </summary>
    public class ObservableDynamicObject : DynamicObject, IDataErrorInfo, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Sentinel assigned by RemoveDynamicMember, so SetProperty sees a value differing from the
        /// stored one and raises PropertyChanged for the key before the entry is removed.
        /// </summary>
        private static readonly object _object = new object();

        /// <summary>
        /// Accepted values keyed by member name; the private constructor replaces this with the
        /// dictionary it is given.
        /// </summary>
        private readonly IDictionary<string, object> _dictionary = new Dictionary<string, object>();
        /// <summary>
        /// Optional hook taking (this, key, incoming value) and returning the value to store; it
        /// runs after the equality check, and an exception from it puts the key in error.
        /// </summary>
        private Func<object, string, object, object> _dataValidatorFunc;
        /// <summary>
        /// Optional hook taking (this, key, current value) and returning error text; when set, it
        /// fully replaces the built-in IDataErrorInfo message.
        /// </summary>
        private Func<object, string, object, string> _dataErrorInfoProviderFunc;
        /// <summary>
        /// Rejected values keyed by name. A key enters only through a failed SetProperty and leaves
        /// on the next successful set, RemoveDynamicMember or Reset.
        /// </summary>
        private readonly IDictionary<string, object> _erredValues = new Dictionary<string, object>();

        /// <summary>
        /// Starts with a no-op handler so NotifyPropertyChanged can invoke it without a null check,
        /// even after every subscriber is removed.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChangedImpl = (a, b) => { };


        public ObservableDynamicObject()
        {
            SuppressErrors = false;
            BubbleExceptions = false;
        }

        /// <summary>
        /// Used by Clone; the given dictionary becomes the storage, while hooks, errors and flags
        /// start at their defaults.
        /// </summary>
        private ObservableDynamicObject(IDictionary<string, object> data)
          : this()
        {
            _dictionary = data;
        }

        /// <summary>
        /// Backs bindings written as [Name]; reading an unknown key returns null instead of
        /// throwing.
        /// </summary>
        public object this[string key]
        {
            get
            {
                return GetProperty(key);
            }
            set
            {
                SetProperty(key, value);
            }
        }

        /// <summary>
        /// When true, IsInvalid reports false, so reads return stored values and the built-in error
        /// text is empty; failed values are still recorded, and HasErrors still counts them.
        /// </summary>
        public bool SuppressErrors { get; set; }
        /// <summary>
        /// When true, a failed assignment throws ArgumentException wrapping the cause; otherwise
        /// SetProperty just returns false.
        /// </summary>
        public bool BubbleExceptions { get; set; }

        public IReadOnlyCollection<string> DynamicMemberNames
        {
            get
            {
                // Returns a snapshot, so later changes to the object do not show up in the
                // returned collection.
                return _dictionary.Keys.ToList().AsReadOnly();
            }
        }

        public IReadOnlyCollection<object> DynamicMembers
        {
            get
            {
                return _dictionary.Values.ToList().AsReadOnly();
            }
        }

        public bool HasErrors
        {
            get
            {
                // Counts rejected values regardless of SuppressErrors.
                return _erredValues.Count() > 0;
            }
        }

        public string Error
        {
            get
            {
                // Object-level error is always empty; per-key messages come from the
                // IDataErrorInfo indexer.
                return string.Empty;
            }
        }

        public bool HasDynamicMember(string key)
        {
            return _dictionary.ContainsKey(key);
        }

        public void RemoveDynamicMember(string key)
        {
            // The sentinel is routed through SetProperty so PropertyChanged fires for the key; a
            // configured validator also sees the sentinel. A null or blank key throws here, before
            // anything is removed.
            SetProperty(key, _object);
            RemoveError(key);
            _dictionary.Remove(key);
        }

        public void ClearDynamicMembers()
        {
            // DynamicMemberNames is a copied list, so removing entries inside the loop does not
            // disturb the enumeration.
            foreach (string memberName in DynamicMemberNames)
            {
                RemoveDynamicMember(memberName);
            }
        }

        public void SetDataValidatorFunc(Func<object, string, object, object> func)
        {
            _dataValidatorFunc = func;
        }

        public void SetDataErrorInfoProviderFunc(Func<object, string, object, string> func)
        {
            _dataErrorInfoProviderFunc = func;
        }

        public ObservableDynamicObject Clone()
        {
            // The clone gets its own dictionary holding the same value references, but no
            // validator, error-info hook, errors or subscribers.
            return new ObservableDynamicObject(new Dictionary<string, object>(this._dictionary));
        }

        public bool IsEqual(ObservableDynamicObject other, List<string> ignoreKeys = null)
        {
            if (other == null)
            {
                return false;
            }

            try
            {
                var otherDict = other._dictionary;

                // Only this object's keys are checked, so extra keys in other are ignored. For
                // example, {A:1} against {A:1,B:2} gives true, while the reverse gives false
                // because B is missing. Any exception during the comparison yields false.
                foreach (var key in this._dictionary.Keys)
                {
                    if (ignoreKeys == null || !ignoreKeys.Contains(key))
                    {
                        //Since you use _dictionary for setting and retrieving, I feel its safe to use 
                        //the comparison with the same dictionary on both objects
                        object value;
                        if (!otherDict.TryGetValue(key, out value))
                        {
                            return false;
                        }

                        if (!EqualityComparer<object>.Default.Equals(this._dictionary[key], value))
                        {
                            return false;
                        }
                    }
                    // do not include the values from key
                }
                return true;
            }
            catch { }

            return false;
        }

        public IDictionary<string, object> ToJSON()
        {
            // Separate copy of the accepted values; rejected values in the error store are not
            // included.
            Dictionary<string, object> newDictionary = new Dictionary<string, object>(this._dictionary);
            return newDictionary;
        }

        public bool FromJSON(IDictionary<string, object> dictionary)
        {
            // Null input returns false and leaves the contents untouched.
            if (dictionary == null)
            {
                return false;
            }

            // Nulling each value and then notifying with an empty name (all properties changed)
            // lets bindings see empty values before the old entries are cleared.
            foreach (var key in this._dictionary.Keys.ToList())
            {
                this._dictionary[key] = null;
            }
            this.NotifyPropertyChanged("");
            this._dictionary.Clear();

            foreach (var key in dictionary.Keys)
            {
                // New entries are stored directly, bypassing the validator, type conversion and
                // per-key notifications; existing errors are not cleared.
                this._dictionary[key] = dictionary[key];
            }

            this.NotifyPropertyChanged("");

            return true;
        }

        public void Dispose()
        {
            // Cleanup runs first so subclasses still see the data; Reset then clears it, while
            // PropertyChanged subscribers remain attached.
            this.Cleanup();
            this.Reset();
        }

        // dynamic operations...

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // Returns true even when the value was rejected, so the dynamic assignment itself does
            // not fail. A blank name, or a rejection with BubbleExceptions set, still throws from
            // SetProperty.
            this.SetProperty(binder.Name, value);
            return true;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            var name = binder.Name;
            // While in error, the rejected input is returned so the UI keeps showing what was
            // typed. A name missing from both dictionaries returns false, which makes the dynamic
            // read throw.
            if (this.IsInvalid(name))
            {
                return _erredValues.TryGetValue(name, out result);
            }
            return _dictionary.TryGetValue(name, out result);
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            // The base lists no names; use DynamicMemberNames for the stored keys.
            return base.GetDynamicMemberNames();
        }

        public override DynamicMetaObject GetMetaObject(System.Linq.Expressions.Expression parameter)
        {
            return base.GetMetaObject(parameter);
        }

        public override bool TryBinaryOperation(BinaryOperationBinder binder, object arg, out object result)
        {
            return base.TryBinaryOperation(binder, arg, out result);
        }

        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            return base.TryConvert(binder, out result);
        }

        public override bool TryCreateInstance(CreateInstanceBinder binder, object[] args, out object result)
        {
            return base.TryCreateInstance(binder, args, out result);
        }

        public override bool TryDeleteIndex(DeleteIndexBinder binder, object[] indexes)
        {
            return base.TryDeleteIndex(binder, indexes);
        }

        public override bool TryDeleteMember(DeleteMemberBinder binder)
        {
            return base.TryDeleteMember(binder);
        }

        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            return base.TryGetIndex(binder, indexes, out result);
        }

        public override bool TryInvoke(InvokeBinder binder, object[] args, out object result)
        {
            return base.TryInvoke(binder, args, out result);
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            return base.TryInvokeMember(binder, args, out result);
        }

        public override bool TrySetIndex(SetIndexBinder binder, object[] indexes, object value)
        {
            return base.TrySetIndex(binder, indexes, value);
        }

        public override bool TryUnaryOperation(UnaryOperationBinder binder, out object result)
        {
            return base.TryUnaryOperation(binder, out result);
        }

        string IDataErrorInfo.this[string key]
        {
            get
            {
                // When set, the provider alone decides the message, even for keys in error; it
                // receives what GetProperty returns, which is the rejected input while a key is in
                // error.
                if (_dataErrorInfoProviderFunc != null)
                {
                    return _dataErrorInfoProviderFunc.Invoke(this, key, this.GetProperty(key));
                }

                if (this.IsInvalid(key))
                {
                    // For a rejected Age this gives "Invalid input. @ Age"; an empty string tells
                    // WPF the key is valid.
                    return "Invalid input. @ " + key;
                }
                return string.Empty;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Subscriptions go to the private backing event, which always holds at least the
                // no-op handler.
                this._propertyChangedImpl += value;
            }
            remove
            {
                this._propertyChangedImpl -= value;
            }
        }

        protected virtual object GetProperty(string key)
        {
            if (this.IsInvalid(key))
            {
                // The key is present because IsInvalid just confirmed it.
                return _erredValues[key];
            }

            object value;
            if (this._dictionary.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        protected virtual bool SetProperty(string key, object value)
        {
            // The key check sits outside the try, so this throws regardless of BubbleExceptions
            // and records no error.
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("Invalid argument.", "key");
            }

            try
            {
                object oldValue;
                if (this._dictionary.TryGetValue(key, out oldValue))
                {
                    // Assigning an equal value returns false without running the validator,
                    // notifying, or clearing an existing error for the key.
                    if (object.Equals(oldValue, value))
                    {
                        return false;
                    }
                }

                if (this._dataValidatorFunc != null)
                {
                    // The validator runs before type conversion, and its result may have a
                    // different type than the input.
                    value = this._dataValidatorFunc(this, key, value);
                }

                // Validate value by trying to convert to existing value type
                if (null != oldValue)
                {
                    // With old value 45 (int) and new value "46", Int32Converter accepts strings
                    // and stores the int 46. With "abc", ConvertFrom throws, so "abc" goes to the
                    // error store and 45 stays. If no converter accepts the type, the value is
                    // stored as is. A new key or a null old value skips conversion.
                    if (value != null && (oldValue.GetType() != value.GetType()))
                    {
                        var converter = TypeDescriptor.GetConverter(oldValue);
                        if (converter != null && converter.CanConvertFrom(value.GetType()))
                        {
                            value = converter.ConvertFrom(value);
                        }
                    }
                }

                // The error is cleared before notifying so handlers reading the key get the new
                // accepted value.
                this.RemoveError(key);
                this._dictionary[key] = value;
                this.NotifyPropertyChanged(key);
            }
            catch (Exception ex)
            {
                // Records the value as it stood when the exception occurred (after the validator,
                // before conversion); no PropertyChanged is raised on this path.
                this.AddError(key, value);
                if (this.BubbleExceptions)
                {
                    throw new ArgumentException("Invalid value assignment.", key, ex);
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Extension point for subclasses; Dispose calls it before Reset.
        /// </summary>
        protected virtual void Cleanup()
        {
        }

        // internal goodies...

        private void NotifyPropertyChanged(string propertyName)
        {
            try
            {
                // Handler exceptions are swallowed here, but a throwing handler stops later
                // handlers in the invocation list from running.
                this._propertyChangedImpl(this, new PropertyChangedEventArgs(propertyName));
            }
            catch (Exception)
            {
                // attempt to insulate UI data binding
            }
        }

        private void AddError(string key, object value)
        {
            this._erredValues[key] = value;
        }

        private void RemoveError(string key)
        {
            this._erredValues.Remove(key);
        }

        private bool IsInvalid(string key)
        {
            // All reads and the built-in error message go through this check.
            return !SuppressErrors && this._erredValues.ContainsKey(key);
        }

        [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Local")]
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        protected virtual IReadOnlyDictionary<string, object> Members
        {
            get
            {
                // Read-only wrapper over the live dictionary rather than a copy; the debugger
                // attribute shows the entries at the root of the object.
                return new System.Collections.ObjectModel.ReadOnlyDictionary<string, object>(_dictionary);
            }
        }

        protected void Reset()
        {
            // Clears data, errors and both hooks but keeps the flags and subscribers, and raises
            // no notification.
            this._dictionary.Clear();
            this._erredValues.Clear();
            this._dataValidatorFunc = null;
            this._dataErrorInfoProviderFunc = null;
        }

        /// <summary>
        /// Calls to this empty method are compiled only when the symbol Debug is defined.
        /// </summary>
        [Conditional("Debug")]
        protected void LogMessage(string message)
        {
        }
    }
}
