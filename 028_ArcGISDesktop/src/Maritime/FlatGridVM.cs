/*
 * Wraps each FlatAttribute of a FlatAttributesModel in a row view model and exposes the rows to a
 * grid as a read-only observable collection. FlatAttributeVM passes selected change notifications
 * on from the underlying attribute. It converts stored values to display objects (code/label
 * pairs, UnknownValue markers, empty strings) and back, and writes edits on a QueuedTask.
 * FlatGridVM.Load rebuilds the row list under a lock, subscribes to each row and runs the
 * mandatory-value check on S-57 rows. The grid then re-raises row IsDirty and IsValid changes as
 * its own, combining them with Any and All. AttributeRows registers the read-only collection for
 * synchronization with the same lock that Load holds.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Maritime
{
    /// <summary>
    /// Row view model for one flat attribute; most properties read straight through to
    /// _attribute.Attribute, while the error state lives locally in _hasError and _errorMessage and
    /// changes only through RefreshError.
    /// </summary>
    internal class FlatAttributeVM : PropertyChangedBase
    {
        private FlatAttribute _attribute;
        private bool _hasError = false;
        private string _errorMessage = "";

        public FlatAttributeVM(FlatAttribute attr)
        {
            _attribute = attr;
            // The subscription makes value, dirty, validity and visibility changes on the
            // attribute reach views bound to this row.
            _attribute.Attribute.PropertyChanged += Attribute_PropertyChanged;
        }

        /// <summary>
        /// Maps the attribute's property names onto this row's: IsNull and HasMultipleValues both
        /// read CurrentValue, and an IsDirty change also re-raises them because HasMultipleValues
        /// stops reporting once the attribute is dirty.
        /// </summary>
        private void Attribute_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentValue")
            {
                NotifyPropertyChanged("InstanceValue");
            }
            // CurrentValue is tested twice: the first check raises InstanceValue, this one the
            // flags derived from the value.
            if (e.PropertyName == "CurrentValue")
            {
                NotifyPropertyChanged("IsNull");
                NotifyPropertyChanged("HasMultipleValues");
            }
            else if (e.PropertyName == "IsDirty")
            {
                NotifyPropertyChanged("IsDirty");
                NotifyPropertyChanged("IsNull");
                NotifyPropertyChanged("HasMultipleValues");
            }
            else if (e.PropertyName == "IsValid")
            {
                NotifyPropertyChanged("IsValid");
            }
            else if (e.PropertyName == "IsVisible")
            {
                NotifyPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// The getter converts the stored value to what the grid shows; the setter converts back
        /// and applies it inside QueuedTask.Run, so the setter returns before the value is stored
        /// and the notifications are raised afterwards.
        /// </summary>
        public object InstanceValue
        {
            get
            {
                return ConvertAttributeValueToDisplayObject(_attribute.Attribute.CurrentValue);
            }
            set
            {
                QueuedTask.Run(() =>
                {

                    _attribute.Attribute.SetValue(ConvertDisplayObjectToAttributeValue(value));

                    // Errors are recomputed after the write because the mandatory check uses
                    // IsNull, which reads the new CurrentValue.
                    RefreshError();
                    NotifyPropertyChanged("IsValid");
                    NotifyPropertyChanged("InstanceValue");
                });
            }
        }

        public string DisplayName
        {
            get
            {
                // Falls back to the field name when the attribute has no S-57 binding.
                return S57AttributeBinding?.S57Attribute.Acronym ?? FieldName;
            }
        }

        public AttributeGroup AttributeGroup { get { return _attribute.AttributeGroup; } }

        public string FieldName
        {
            get
            {
                return _attribute.Attribute.FieldName;
            }
        }

        public FieldType FieldType
        {
            get
            {
                return _attribute.Attribute.FieldType;
            }
        }

        public S57AttributeBinding S57AttributeBinding
        {
            get
            {
                return _attribute.S57AttributeBinding;
            }
        }

        public bool IsS57Attribute
        {
            get
            {
                return S57AttributeBinding != null;
            }
        }

        public string Default
        {
            get
            {
                return _attribute.Attribute.DefaultValue.ToString();
            }
        }

        public bool IsNullable
        {
            get
            {
                return _attribute.Attribute.IsNullable;
            }
        }
        /// <summary>
        /// Fields named LNAM and NOID, and subtype fields, are read-only whatever the attribute's
        /// own IsEditable says.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                if (_attribute.Attribute.FieldName == "LNAM")
                {
                    return false;
                }
                if (_attribute.Attribute.FieldName == "NOID")
                {
                    return false;
                }
                if (_attribute.Attribute.IsSubtype)
                {
                    return false;
                }
                return _attribute.Attribute.IsEditable;
            }
        }

        public bool IsDirty
        {
            get
            {
                return _attribute.Attribute.IsDirty;
            }
        }
        public bool IsValid
        {
            get
            {
                // A row counts as valid only if the attribute passes its own validation and
                // RefreshError has set no error.
                return _attribute.Attribute.IsValid && !HasErrors;
            }
        }

        /// <summary>
        /// Sets the mandatory message when the binding marks the attribute mandatory and IsNull
        /// holds; HasErrors is raised only if the inspector holds exactly one OID, so with three
        /// selected features the message is kept but HasErrors stays false.
        /// </summary>
        public void RefreshError()
        {
            if ((_attribute.S57AttributeBinding?.IsMandatory ?? false) && IsNull)
            {
                FormattedErrorMessages = Resources.S57AttributeEditorRes.PopulateMandatoryAttribute;
            }
            else
            {
                FormattedErrorMessages = "";
            }
            HasErrors = _attribute.Inspector.OIDSet.Count == 1 && FormattedErrorMessages != "";
        }

        public string FormattedErrorMessages
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                SetProperty(ref _errorMessage, value, () => FormattedErrorMessages);
            }
        }
        public bool HasErrors
        {
            get
            {
                return _hasError;
            }
            set
            {
                SetProperty(ref _hasError, value, () => HasErrors);
            }
        }

        public bool HasCodedValueDomain
        {
            get
            {
                return _attribute.Attribute.HasDomain && _attribute.Attribute.CurrentDomain is CodedValueDomain;
            }
        }

        public bool HasMultipleValues
        {
            get
            {
                // Differing values across the selection are reported only until an edit, since an
                // edit makes the attribute dirty.
                return _attribute.Attribute.HasMultipleValues && !_attribute.Attribute.IsDirty;
            }
        }

        public bool IsNull
        {
            get
            {
                // A multi-valued selection is never reported as null, even when some of the values
                // are null.
                return !HasMultipleValues && _attribute.Attribute.CurrentValue == DBNull.Value;
            }
        }

        /// <summary>
        /// Coded-value domains are checked first: DBNull becomes (-1, ""), -32767 becomes (-32767,
        /// UnknownValue), and a code found in the domain becomes (code, name), e.g. 3 named "a"
        /// gives (3, "a"); a code that isn't found falls through to the later checks.
        /// </summary>
        private object ConvertAttributeValueToDisplayObject(object value)
        {
            if (HasCodedValueDomain)
            {
                CodedValueDomain codedValueDomain = _attribute.Attribute.CurrentDomain as CodedValueDomain;

                if (value is DBNull)
                {
                    return new KeyValuePair<object, object>(-1, "");
                }

                // native unknown
                if (value.ToString() == "-32767")
                {
                    return new KeyValuePair<object, object>(-32767, new UnknownValue());
                }
                // domain
                CodedValueDomain.CodedValue pair = codedValueDomain.CodedValues.FirstOrDefault((item) => item.Code.ToString() == value.ToString());
                if (pair != null)
                {
                    return new KeyValuePair<object, object>(value, pair.Name);
                }
            }

            // Subtype fields show the current subtype's name instead of the stored code.
            if (_attribute.Attribute.IsSubtype && _attribute.Attribute.CurrentSubtype != null)
            {
                return _attribute.Attribute.CurrentSubtype.Name;
            }

            // Tests CurrentValue rather than the argument; a mixed selection is shown as an empty
            // string.
            if (this._attribute.Attribute.CurrentValue == DBNull.Value || HasMultipleValues)
            {
                return "";
            }

            //Unknown
            if (IsS57Attribute && value.ToString() == "-32767")
            {
                // Outside a coded domain, only S-57 attributes show -32767 as an UnknownValue
                // marker; other fields show the raw number.
                return new UnknownValue();
            }

            return value;

        }

        /// <summary>
        /// Reverses the display conversion: "" becomes DBNull, an UnknownValue marker becomes
        /// numeric -32767 for S-57 Float or Integer attributes and the string "-32767" otherwise,
        /// and a domain pair yields its key.
        /// </summary>
        private object ConvertDisplayObjectToAttributeValue(object value)
        {
            if (value.Equals(""))
            {
                return DBNull.Value;
            }

            // Our UnknownValue type is stored as -32767
            if (value is UnknownValue)
            {
                if (IsS57Attribute)
                {
                    if (this.S57AttributeBinding.S57Attribute.Type == S57AttributeType.Float || this.S57AttributeBinding.S57Attribute.Type == S57AttributeType.Integer)
                    {
                        return -32767;
                    }
                }
                return "-32767";
            }
            // The blank (-1, "") entry from PermittedValuesForBoolAndEnums matches the empty-name
            // test below, so choosing it stores DBNull rather than -1.
            if (HasCodedValueDomain && value is KeyValuePair<object, object>)
            {
                var pair = (KeyValuePair<object, object>)value;

                // Our UnknownValue type inside of the domain
                if (pair.Value is UnknownValue)
                {
                    return -32767;
                }
                // Null value by NOT populating code explicitly. we specifically whack out the Name
                else if (pair.Value.Equals(""))
                {
                    return DBNull.Value;
                }
                else
                {
                    return pair.Key;
                }

            }

            return value;
        }

        /// <summary>
        /// Returns null without a coded-value domain; otherwise a leading (-1, "") null entry
        /// followed by the domain codes in domain order, e.g. {1:"a", -32767:"u"} gives (-1, ""),
        /// (1, "a"), (-32767, UnknownValue).
        /// </summary>
        public List<KeyValuePair<object, object>> PermittedValuesForBoolAndEnums
        {
            get
            {
                //Not a coded value or list (simple attribute or complex)
                if (!HasCodedValueDomain)
                {
                    return null;
                }

                var codeLabelList = new List<KeyValuePair<object, object>>();

                var codedValueDomain = _attribute.Attribute.CurrentDomain as CodedValueDomain;
                codeLabelList.Add(new KeyValuePair<object, object>(-1, ""));

                foreach (var codedValue in codedValueDomain.CodedValues)
                {
                    if (codedValue.Code.ToString() == "-32767")
                    {
                        codeLabelList.Add(new KeyValuePair<object, object>(codedValue.Code, new UnknownValue()));
                    }
                    else
                    {
                        codeLabelList.Add(new KeyValuePair<object, object>(codedValue.Code, codedValue.Name));

                    }
                }

                return codeLabelList;
            }
        }

        /// <summary>
        /// Only S-57 List attributes get items, keyed by the binding's allowed code strings, with
        /// "-32767" labelled by an UnknownValue; unlike the coded-domain list, no blank entry is
        /// added.
        /// </summary>
        public List<KeyValuePair<string, object>> PermittedValuesForListFields
        {
            get
            {
                //Not a List<int>
                if (!IsS57Attribute || S57AttributeBinding.S57Attribute.Type != S57AttributeType.List)
                {
                    return null;
                }

                var codeLabelList = new List<KeyValuePair<string, object>>();

                foreach (var allowedValue in S57AttributeBinding.AllowedCodeValuesPairs)
                {
                    if (allowedValue.Key == "-32767")
                    {
                        codeLabelList.Add(new KeyValuePair<string, object>(allowedValue.Key, new UnknownValue()));
                    }
                    else
                    {
                        codeLabelList.Add(new KeyValuePair<string, object>(allowedValue.Key, allowedValue.Value));

                    }
                }

                return codeLabelList;
            }
        }

        public bool IsVisible
        {
            get
            {
                return _attribute.Attribute.IsVisible;
            }
        }
    }

    /// <summary>
    /// Read-only view over FlatGridVM's internal list, so bindings see its changes but cannot
    /// change it.
    /// </summary>
    internal class FlatAttributesCollectionRO : ReadOnlyObservableCollection<FlatAttributeVM>
    {
        public FlatAttributesCollectionRO(ObservableCollection<FlatAttributeVM> list) : base(list) { }
    }
    /// <summary>
    /// Grid-level view model that owns the row list and combines the rows' dirty and valid states.
    /// </summary>
    internal class FlatGridVM : PropertyChangedBase
    {
        private FlatAttributesCollectionRO _attributesRO;
        private ObservableCollection<FlatAttributeVM> _attributes = new ObservableCollection<FlatAttributeVM>();
        public FlatGridVM()
        {
            _attributesRO = new FlatAttributesCollectionRO(_attributes);
        }

        /// <summary>
        /// The same lock guards the rebuild in Load and is handed to the collection synchronization
        /// registration.
        /// </summary>
        private object _collectionLock = new object();


        internal FlatAttributesCollectionRO AttributeRows
        {
            get
            {
                // Registration runs on every read of the getter, always with the same collection
                // and lock.
                _collectionBindingHelper.EnableCollectionSynchronization(_attributesRO, _collectionLock);
                return _attributesRO;
            }
        }

        /// <summary>
        /// Replaces every row with a new one built from the model; the S57Object notification is
        /// raised only after the lock is released.
        /// </summary>
        internal void Load(FlatAttributesModel fam)
        {
            lock (_collectionLock)
            {
                S57Object = fam.S57Object;
                _attributes.Clear();
                foreach (var attr in fam.Attributes)
                {
                    var _vm = new FlatAttributeVM(attr);
                    _attributes.Add(_vm);
                }

                foreach (var attrVM in _attributes)
                {
                    attrVM.PropertyChanged += this.Attr_PropertyChanged;
                }

                // Only S-57 rows get an initial error check; the others keep an empty error state.
                _attributes.Where(x => x.IsS57Attribute).ForEach(x => x.RefreshError());
            }

            NotifyPropertyChanged("S57Object");
        }

        /// <summary>
        /// Recomputation happens in the getters below, so forwarding the name is enough.
        /// </summary>
        private void Attr_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only raise PropertyChange when the Property we care about changes 
            if (e.PropertyName == "IsDirty")
            {
                NotifyPropertyChanged("IsDirty");
            }
            else if (e.PropertyName == "IsValid")
            {
                NotifyPropertyChanged("IsValid");
            }
        }

        public S57Object S57Object { get; private set; }

        public bool IsDirty
        {
            get
            {
                // Any over no rows is false, while IsValid's All over no rows is true.
                return _attributes.Any(x => x.IsDirty);
            }
        }


        public bool IsValid
        {
            get
            {
                return _attributes.All(x => x.IsValid);
            }
        }

        /// <summary>
        /// Assigned before the constructor body runs, so AttributeRows can use it on any read.
        /// </summary>
        private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();
    }
}
