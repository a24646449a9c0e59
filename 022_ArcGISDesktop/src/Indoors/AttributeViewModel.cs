/*
 * Wraps one Attribute for binding in an editing view: reads turn stored subtype codes and
 * coded-domain codes into display names, and writes validate input from the UI before storing it
 * in Attribute.CurrentValue. SetCurrentValue checks nullability first, then subtypes, then the
 * domain (coded value or range), then string length. On success it raises change notices for
 * CurrentValue, CurrentValueString and MissingRequiredValue. Domain view models are built on first
 * read and reused; the range view model keeps a back reference to this object and routes its edits
 * through CurrentValue. CodedValueDomainViewModel keeps forward and reverse lookups between
 * display names and codes.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    internal class AttributeViewModel : ViewModelBase
    {
        // Stores most recent value given out that has the valid data type
        private object _currentValue = null;
        // Input variables
        public AttributeViewModel(Attribute attr, ViewModelBase parent = null)
        {
            // The parent argument is stored in Parent.
            this.Attribute = attr;
            this.Parent = parent;
        }
        internal Attribute Attribute { get; private set; }
        public ViewModelBase Parent { get; private set; }

        /// <summary>
        /// Holds the coded value domain view model only; range domains are cached in _rangeVM, and
        /// both are created on the first read of Domain and then reused.
        /// </summary>
        ViewModelBase _domainVM; // Cache based on input type
        private RangeDomainViewModel _rangeVM;

        #region Tooltip
        public string Alias => Attribute.FieldAlias;
        public string Name => Attribute.FieldName;
        public FieldType FieldType => Attribute.FieldType;
        /// <summary>
        /// Maps the field type to a readable label, e.g. a String field of length 50 gives "String
        /// (50)"; types without a case fall back to the enum name.
        /// </summary>
        public string FieldTypeName
        {
            get
            {
                switch (FieldType)
                {
                    case FieldType.Blob:
                        return "Binary object";
                    case FieldType.Date:
                        return "Date";
                    case FieldType.Double:
                        return "Double precision floating point";
                    case FieldType.Geometry:
                        return "Geometry";
                    case FieldType.GlobalID:
                        return "Global ID";
                    case FieldType.GUID:
                        return "GUID";
                    case FieldType.Integer:
                        return "Long Integer";
                    case FieldType.OID:
                        return "Object ID";
                    case FieldType.Raster:
                        return "Raster";
                    case FieldType.Single:
                        return "Single precision floating point";
                    case FieldType.SmallInteger:
                        return "Short Integer";
                    case FieldType.String:
                        return $"String ({Attribute.Length})";
                    case FieldType.XML:
                        return "XML";
                }
                return FieldType.ToString();
            }
        }
        public string DefaultValueString => Attribute.DefaultValueString;
        public bool IsNullable => Attribute.IsNullable;
        /// <summary>
        /// True only for a non-nullable field whose displayed value is null or DBNull, equals the
        /// null label, or is empty text on a String field; e.g. a required String field holding ""
        /// reports true.
        /// </summary>
        public bool MissingRequiredValue =>
            !IsNullable && (CurrentValue.IsNullOrDbNull() || CurrentValueString == ProjectRes.Null || FieldType == FieldType.String && string.IsNullOrEmpty(CurrentValueString));

        /// <summary>
        /// Tests the displayed value, so a subtype or coded field shows a tooltip whenever a name
        /// or a raw value is available.
        /// </summary>
        public bool HasTooltip => CurrentValue != null && CurrentValue != DBNull.Value;
        public string Tooltip => CurrentValueString;

        public bool HasUniqueValues => false;
        #endregion

        public string CurrentValueString
        {
            // The null label is shown when the displayed value is null or the stored value is
            // DBNull; otherwise the displayed value is formatted, so subtypes and coded values
            // show their names rather than codes.
            get => (CurrentValue == null || Attribute.CurrentValue == DBNull.Value) ? ProjectRes.Null : $"{CurrentValue}";
            // The empty setter means assignments from bindings are ignored; the text is always
            // derived from CurrentValue.
            private set { }
        }
        public bool DynamicBinding => true;
        public object CurrentValue
        {
            // This function should never return an invalid datatype, datatype should coincide with the column number
            get
            {
                // For subtypes the stored integer code is matched against Subtypes values after
                // Convert.ToInt32, e.g. a stored 3 with {"Office": 3} returns "Office"; DBNull or
                // an unmatched code returns the stored value unchanged.
                if (IsSubtype)
                {
                    foreach (var kv in Attribute.Subtypes)
                    {
                        if (Attribute.CurrentValue != DBNull.Value && object.Equals(kv.Value, Convert.ToInt32(Attribute.CurrentValue)))
                            return kv.Key;
                    };
                    return Attribute.CurrentValue;
                }
                else if (HasDomain && Domain != null)
                {
                    // Then we have a Integer,String, or Double
                    if (Domain is CodedValueDomainViewModel)
                    {
                        // A null stored value shows the null label; any other code is translated
                        // to its display name, and unknown codes come back unchanged.
                        if (Attribute.CurrentValue == null)
                            return ProjectRes.Null;
                        return (Domain as CodedValueDomainViewModel).LookupTranslate(Attribute.CurrentValue);
                    }
                }
                return Attribute.CurrentValue;
            }
            set
            {
                // SetCurrentValue returns a completed task on every path, so validation and
                // storage finish before SetProperty runs; SetProperty then records the raw input
                // in _currentValue whether or not it was accepted.
                MapUtilities.NonAwaitCall(TrySetCurrentValue(value));
                SetProperty(ref _currentValue, value, () => CurrentValue);
            }
        }
        /// <summary>
        /// Maps AttributeEditFailedException to false; any other exception is already logged and
        /// turned into false inside SetCurrentValue.
        /// </summary>
        public async Task<bool> TrySetCurrentValue(object value) { try { return await SetCurrentValue(value); } catch (AttributeEditFailedException) { return false; } }
        /// <summary>
        /// Returns true when the value was stored and false when it was rejected or an exception
        /// was logged; the task it returns is always already completed.
        /// </summary>
        public Task<bool> SetCurrentValue(object value)
        {
            try
            {
                if (this.Attribute == null) throw new Exception("Can't be set.");
                // This function, setting the per instance value
                object workingValue = value;
                // For nullable fields, or fields that allow a manual null, null, empty text and
                // the null label all become DBNull.Value before validation.
                if (this.Attribute.IsNullable || this.Attribute.AllowManualSetToNull)
                {
                    if (value == null || value.ToString() == "" || value.ToString() == ProjectRes.Null)
                        workingValue = DBNull.Value;
                }
                else if (value == null)
                {
                    // Caught by the handler at the end of the method, logged, and reported as
                    // false.
                    throw new Exception("Field isn't nullable");
                }

                // Subtype input is matched by its text against the subtype names; the integer code
                // goes into Attribute while _currentValue keeps the name. Null input or an unknown
                // name returns false, even on a nullable field.
                if (IsSubtype)
                {
                    foreach (KeyValuePair<string, int> kv in Attribute.Subtypes)
                    {
                        if (value != null && value.ToString() == kv.Key)
                        {
                            _currentValue = kv.Key;
                            Attribute.CurrentValue = kv.Value;
                            this.NotifyPropertyChanged(() => CurrentValue);
                            this.NotifyPropertyChanged(() => CurrentValueString);
                            this.NotifyPropertyChanged(() => MissingRequiredValue);
                            return Task.FromResult(true);
                        }
                    };
                    return Task.FromResult(false);
                }
                else if (HasDomain && Domain != null)
                {
                    // Then we have a Integer,String, or Double
                    if (Domain is CodedValueDomainViewModel)
                    {
                        var casted = Domain as CodedValueDomainViewModel;
                        // DBNull skips the lookup and falls through to the common store at the end
                        // of the method.
                        if (workingValue == DBNull.Value)
                        {
                            // Then null value is explicitly given and we can use it
                        }
                        else 
                        {
                            // Otherwise we use it as a string and check to see if its a valid value in the coded values.
                            string valueRef = value.ToString();
                            // Dict is keyed by display name, so "Office" stores its code; a raw
                            // code is accepted only if its text happens to equal a name.
                            if (casted.Dict.ContainsKey(valueRef))
                            {
                                _currentValue = casted.Dict[valueRef];
                                Attribute.CurrentValue = casted.Dict[valueRef];
                                this.NotifyPropertyChanged(() => CurrentValue);
                                this.NotifyPropertyChanged(() => CurrentValueString);
                                this.NotifyPropertyChanged(() => MissingRequiredValue);
                                return Task.FromResult(true);
                            }
                            return Task.FromResult(false);
                        }
                    }
                    else if (Domain is RangeDomainViewModel)
                    {
                        var casted = Domain as RangeDomainViewModel;
                        bool isAcceptable = false;
                        // In a date field, a null or unparseable value passes the range check
                        // because of the d == null clause.
                        if (Attribute.FieldType == FieldType.Date)
                        {
                            // Both bounds are inclusive.
                            var d = value.ToNullableDateTime();
                            var mm = casted.MinValue.ToDateTime();
                            var mx = casted.MaxValue.ToDateTime();
                            isAcceptable = d >= mm && d <= mx || d == null;
                            if (isAcceptable)
                            {
                                if (d.HasValue && d.Value.TimeOfDay.Ticks == 0)
                                {
                                    // Then its midnight, so it only has date which requires still be parseable to service.
                                    value = d?.Date.ToShortDateString();
                                    workingValue = value;
                                }
                            }
                        }
                        else
                        {
                            var d = value.ToNullableDouble();
                            var mm = casted.MinValue.ToDouble();
                            var mx = casted.MaxValue.ToDouble();
                            // Inclusive bounds: with min 0 and max 10, "5" passes and "12" fails;
                            // unparseable text yields null, fails both comparisons, and is
                            // rejected unless the input was normalized to DBNull.
                            isAcceptable = (d >= mm && d <= mx) || workingValue == DBNull.Value;
                        }
                        if (isAcceptable)
                        {
                            _currentValue = workingValue ?? DBNull.Value;
                            Attribute.CurrentValue = workingValue ?? DBNull.Value;
                            this.NotifyPropertyChanged(() => CurrentValue);
                            this.NotifyPropertyChanged(() => CurrentValueString);
                            this.NotifyPropertyChanged(() => MissingRequiredValue);
                            return Task.FromResult(true);
                        }
                        else
                            return Task.FromResult(false);
                    }
                }
                else
                {
                    // Without a domain, only String fields are checked, and only for length: with
                    // FieldLength 10, "hello world" (11 characters) is rejected, while DBNull is
                    // always allowed.
                    if (FieldType == ArcGIS.Core.Data.FieldType.String)
                    {
                        // String length validation
                        if (workingValue != DBNull.Value && (workingValue.ToString().Length > FieldLength))
                            return Task.FromResult(false);
                    }
                }
                // Common store for values without a domain, for numbers not handled above, and for
                // DBNull given to a coded value domain.
                _currentValue = workingValue ?? DBNull.Value;
                Attribute.CurrentValue = workingValue ?? DBNull.Value;
                this.NotifyPropertyChanged(() => CurrentValue);
                this.NotifyPropertyChanged(() => CurrentValueString);
                this.NotifyPropertyChanged(() => MissingRequiredValue);
            }
            catch (Exception ex) { Logger.Error(ex); return Task.FromResult(false); }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Treats null, DBNull, empty text and the null label alike as a null value.
        /// </summary>
        private static bool IsNull(object o)
        {
            if (o == null || o == DBNull.Value)
            {
                return true;
            }
            var sVal = o.ToString();
            return string.IsNullOrEmpty(sVal) || sVal == ProjectRes.Null;
        }
        #region Properties and Methods
        public bool IsFieldVisible()
        {
            return true;
        }
        public bool IsEditable => true;
        public bool IsValid()
        {
            return Attribute.IsValid();
        }

        /// <summary>
        /// A non-null but empty subtype list counts as no subtypes.
        /// </summary>
        public bool IsSubtype => Attribute.Subtypes != null && Attribute.Subtypes.Count > 0;

        public string SubtypeName
        {
            get
            {
                // Empty text when no subtype is current.
                if (Attribute.CurrentSubtype == null)
                    return "";
                return Attribute.CurrentSubtype.GetName();
            }
        }

        public bool HasValidDomain => Attribute.Domain != null;
        public bool HasDomain => Attribute.Domain != null;

        public int FieldLength => Attribute.Length;

        /// <summary>
        /// Builds a new SubtypeViewModel on every read; null when the attribute has no subtypes.
        /// </summary>
        public SubtypeViewModel Subtypes
        {
            get
            {
                if (Attribute.Subtypes != null && Attribute.Subtypes.Count > 0)
                    return new SubtypeViewModel(Attribute.Subtypes);
                else
                    return null;
            }
        }
        /// <summary>
        /// Returns the cached view model that matches the domain type, or null when there is no
        /// domain or it is neither coded value nor range.
        /// </summary>
        public ViewModelBase Domain
        {
            get
            {
                if (HasDomain && Attribute.Domain is CodedValueDomain)
                {
                    if (_domainVM == null)
                    {
                        _domainVM = new CodedValueDomainViewModel(Attribute.CodedValueDomainPairs, Attribute.IsNullable);
                    }
                    return _domainVM;
                }
                else if (HasDomain && Attribute.Domain is RangeDomain)
                {
                    if (_rangeVM == null)
                    {
                        _rangeVM = new RangeDomainViewModel(this, Attribute.Domain as RangeDomain, Attribute.IsNullable);
                    }
                    return _rangeVM;
                }
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Caught by TrySetCurrentValue and reported there as false.
        /// </summary>
        internal class AttributeEditFailedException : Exception
        {
            public AttributeEditFailedException(string msg) : base(msg) { }
        }
    }

    internal class CodedValueDomainViewModel : ViewModelBase
    {
        public CodedValueDomainViewModel(SortedList<object, string> codedValuePairs, bool IsNullable)
        {
            // Orders entries by display name through ModifiedLexiographicComparer; the SortedSet
            // drops any entry the comparer sees as equal to an earlier one, so two codes sharing a
            // name keep only the first.
            var newPairs = new SortedSet<Tuple<string, object>>(new ModifiedLexiographicComparer<Tuple<string, object>>(o => o.Item1));
            foreach (var s in codedValuePairs)
                newPairs.Add(new Tuple<string, object>(s.Value, s.Key));

            _names = new List<string>();
            _values = new List<object>();
            Dict = new Dictionary<string, object>();
            IDict = new Dictionary<string, string>();
            // On a nullable domain the null label comes first, ahead of the sorted names, and
            // IDict keys it by DBNull's text so a null code translates back to the label.
            if (IsNullable)
            {
                _names.Add(ProjectRes.Null);
                _values.Add(DBNull.Value);
                Dict.Add(ProjectRes.Null, DBNull.Value);
                IDict.Add(DBNull.Value.ToString(), ProjectRes.Null);
            }
            foreach (var s in newPairs)
            {
                _names.Add(s.Item1);
                _values.Add(s.Item2);

                // Both dictionaries are keyed by text; Dictionary.Add throws ArgumentException if
                // two entries produce the same key text.
                Dict.Add($"{s.Item1}", s.Item2);
                IDict.Add($"{s.Item2}", s.Item1);
            }
        }
        /// <summary>
        /// Looks the code up by its text; null is looked up as DBNull's text, and a code with no
        /// entry is returned as given.
        /// </summary>
        public object LookupTranslate(object o)
        {
            string sVal = o == null ? DBNull.Value.ToString() : o.ToString();

            return IDict != null && sVal != null && IDict.ContainsKey(sVal) ? IDict[sVal] : o;
        }

        /// <summary>
        /// ToArray hands out copies, so callers can't change the internal lists.
        /// </summary>
        public IEnumerable<string> Names => _names.ToArray();
        public IEnumerable<object> Values => _values.ToArray();
        public Dictionary<string, object> Dict { get; private set; }
        private Dictionary<string, string> IDict { get; set; }

        private List<string> _names;
        private List<object> _values;
    }
}
