/*
 * Presents one flat attribute as a bindable grid row and converts values between the form stored
 * in the attribute and the form shown to the user. Stored values become display objects:
 * coded-domain pairs, UnknownValue markers, subtype names, or an empty string for null or mixed
 * values. Edits are mapped back to stored values and written on the QueuedTask. Each change to the
 * underlying attribute is relayed as notifications for the row properties derived from it.
 * RefreshError sets a mandatory or format error message, and IsValid reflects it together with the
 * attribute's own validity.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Internal.Maritime.S100;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using CodedValueDomain = ArcGIS.Desktop.Editing.Attributes.CodedValueDomain;

namespace ArcGIS.Desktop.Internal.Maritime
{
    internal class FlatAttributeVM : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
    {
        /// <summary>
        /// The wrapped attribute, whose inner Attribute holds the value, domain, dirty and validity
        /// state that almost every property here reads.
        /// </summary>
        private FlatAttribute _attribute;
        /// <summary>
        /// _hasError and _errorMessage change only through HasErrors and FormattedErrorMessages,
        /// which RefreshError sets together.
        /// </summary>
        private bool _hasError = false;
        /// <summary>
        /// Starts expanded; S57AttributesGridVM.Load may overwrite it from its shared group-state
        /// dictionary.
        /// </summary>
        private bool _isAttributeGroupExpanded = true;
        private string _errorMessage = "";

        public FlatAttributeVM(FlatAttribute attr)
        {
            _attribute = attr;
            // Subscribing here lets a change made to the attribute by any code reach bound
            // controls through the relays in Attribute_PropertyChanged.
            _attribute.Attribute.PropertyChanged += Attribute_PropertyChanged;
        }

        /// <summary>
        /// Re-raises each attribute property under the row properties that derive from it. For
        /// example, a CurrentValue change re-raises InstanceValue, IsNull and HasMultipleValues,
        /// because all three read the current value or its multi-value state.
        /// </summary>
        private void Attribute_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentValue")
            {
                NotifyPropertyChanged("InstanceValue");
                NotifyPropertyChanged("IsNull");
                NotifyPropertyChanged("HasMultipleValues");

                // update image on ECDIS Symbol Fields if the Symbology Class value is changed
                if (IsSymbologyField)
                {
                    NotifyPropertyChanged("SelectedSymbolClassImage");
                }
            }
            else if (e.PropertyName == "InstanceValue")
            {
                NotifyPropertyChanged("IsNull");
                NotifyPropertyChanged("HasMultipleValues");
            }
            else if (e.PropertyName == "IsDirty")
            {
                // IsDirty also affects IsNull and HasMultipleValues, because a dirty attribute no
                // longer counts as having multiple values.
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

        public object InstanceValue
        {
            get
            {
                // Converted again on every read, so the displayed form always follows the
                // attribute's current value and domain.
                return ConvertAttributeValueToDisplayObject(_attribute.Attribute.CurrentValue);
            }
            set
            {

                // The write runs on the QueuedTask and the setter returns before it completes. The
                // notifications at the end of the task tell bindings about the new value.
                QueuedTask.Run(() =>
                {
                    _attribute.Attribute.SetValue(ConvertDisplayObjectToAttributeValue(value));

                    // Runs after SetValue so that IsNull and the format check see the new value
                    // before IsValid is raised.
                    RefreshError();

                    // update image on ECDIS Symbol Fields if the Symbology Class value is changed
                    if (IsSymbologyField)
                    {
                        NotifyPropertyChanged("SelectedSymbolClassImage");
                    }

                    NotifyPropertyChanged("IsValid");
                    NotifyPropertyChanged("InstanceValue");
                });
            }
        }

        public string DisplayName
        {
            get
            {
                return _attribute.DisplayName;
            }
        }

        public AttributeGroup AttributeGroup
        {
            get
            {
                return _attribute.AttributeGroup;
            }
        }

        public bool IsAttributeGroupExpanded
        {
            get
            {
                return _isAttributeGroupExpanded;
            }
            set
            {
                SetProperty(ref _isAttributeGroupExpanded, value);
            }
        }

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

        public S57AttributeType S57AttributeType
        {
            get
            {
                return _attribute.S57AttributeType;
            }
        }

        public List<KeyValuePair<string, string>> AllowedCodeValuesPairs
        {
            get
            {
                return _attribute.AllowedCodeValuesPairs;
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
            // Only rows with a binding get their errors refreshed by S57AttributesGridVM.Load.
            get { return S57AttributeBinding != null; } 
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

        public bool IsEditable
        {
            get
            {
                return !_attribute.IsReadOnly;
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
                // A mandatory S-57 attribute left empty makes the row invalid even when the
                // attribute itself accepts null.
                return _attribute.Attribute.IsValid && !HasErrors;
            }
        }

        public bool SupportsUnknownValue
        {
            get { return _attribute.SupportsUnknownValue; }
        }

        /// <summary>
        /// Picks one of three outcomes. A mandatory binding with a null value gives the
        /// populate-mandatory message. A non-null S-57 value checked against a single selected OID,
        /// and failing the GdbDataSource format check, gives the invalid-format message. Anything
        /// else clears the message. With two or more features selected, the format check is not
        /// made.
        /// </summary>
        public void RefreshError()
        {
            if(S57AttributeBinding?.IsMandatory == true && IsNull)
            {
                 FormattedErrorMessages = S57AttributeEditorRes.PopulateMandatoryAttribute;
            }
            else if (IsNull == false && _attribute.S57AttributeBinding != null && _attribute.Inspector.OIDSet.Count == 1
                && !GdbDataSource.IsAttributeFormatValid(_attribute.S57AttributeBinding.S57Attribute, _attribute.Attribute, _attribute.ProductName))
            {
                FormattedErrorMessages = S57AttributeEditorRes.InvalidAttributeFormat;
            }
            else
            {
                FormattedErrorMessages = "";
            }
            // HasErrors derives from the message, so an empty message is the only way to clear the
            // error.
            HasErrors = FormattedErrorMessages != "";
        }

        public string FormattedErrorMessages
        {
            get { return _errorMessage; }
            set
            {
                SetProperty(ref _errorMessage, value);
            }
        }

        public bool HasErrors
        {
            get { return _hasError; }
            set
            {
                SetProperty(ref _hasError, value);
            }
        }

        public bool HasCodedValueDomain
        {
            // Requires both an attached domain and a current domain of the coded-value type from
            // the Editing.Attributes alias.
            get { return _attribute.Attribute.HasDomain && _attribute.Attribute.CurrentDomain is CodedValueDomain; }
        }

        public bool HasMultipleValues
        {
            get
            {
                // Differing values across the selected features are reported only until the user
                // edits; once dirty, the single edited value applies to all of them.
                return _attribute.Attribute.HasMultipleValues && !_attribute.Attribute.IsDirty;
            }
        }

        public bool IsNull
        {
            get
            {
                // A mixed selection is never reported as null, even though its CurrentValue may be
                // DBNull.
                return !HasMultipleValues && _attribute.Attribute.CurrentValue == DBNull.Value;
            }
        }

        /// <summary>
        /// None value (Empty value, which can be default)
        /// Unknown value
        /// Value from coded domain enum
        /// Actual value not multiple, null, or unknown
        /// </summary>
        private object ConvertAttributeValueToDisplayObject(object value)
        {
            // For a coded domain, returns a pair of stored code and display name. Null maps to
            // (-1, "") and unknown maps to (Unknown, UnknownValue). A code with no domain entry
            // maps to (value, value).
            if (HasCodedValueDomain)
            {
                // bool or enum
                CodedValueDomain cvd = _attribute.Attribute.CurrentDomain as CodedValueDomain;
                if (value is DBNull)
                {
                    // Same pair as the blank first entry of PermittedValuesForBoolAndEnums, so the
                    // two are equal under the struct's value equality.
                    return new KeyValuePair<object, object>(-1, "");
                }
                if (value.ToString() == GdbDataSource.Unknown.ToString())
                {
                    return new KeyValuePair<object, object>(GdbDataSource.Unknown, new UnknownValue());
                }
                // Matching on ToString tolerates differing numeric types; for example, a stored
                // short 2 and an int domain code 2 both give "2".
                var cv = cvd.CodedValues.FirstOrDefault(item => item.Code.ToString() == value.ToString());
                if (cv != null)
                {
                    return new KeyValuePair<object, object>(value, cv.Name);
                }
                return new KeyValuePair<object, object>(value, value);
            }
            // Subtype fields show the current subtype's name instead of its code.
            if (_attribute.Attribute.IsSubtype && _attribute.Attribute.CurrentSubtype != null)
            {
                return _attribute.Attribute.CurrentSubtype.Name;
            }
            // Null and mixed selections both display as an empty string, which
            // ConvertDisplayObjectToAttributeValue maps back to DBNull.
            if (_attribute.Attribute.CurrentValue == DBNull.Value || HasMultipleValues)
            {
                return "";
            }

            // unknown
            if (SupportsUnknownValue && value.ToString() == GdbDataSource.Unknown.ToString() && S57AttributeType != S57AttributeType.List)
            {
                return new UnknownValue();
            }

            return value;
        }

        private object ConvertDisplayObjectToAttributeValue(object value)
        {
            // The empty display string stands for null, matching the forward conversion.
            if (value.Equals(""))
            {
                return DBNull.Value;
            }
            if (value is UnknownValue)
            {
                // Numeric fields receive GdbDataSource.Unknown itself. Any other field, or an
                // attribute not supporting unknown, receives its string form.
                if (SupportsUnknownValue && (FieldType == FieldType.Double ||
                                                    FieldType == FieldType.Integer ||
                                                    FieldType == FieldType.Single ||
                                                    FieldType == FieldType.SmallInteger ||
                                                    FieldType == FieldType.BigInteger))
                {
                    return GdbDataSource.Unknown;
                }
                else
                {
                    return GdbDataSource.Unknown.ToString();
                }
            } 
            else if (HasCodedValueDomain && value is KeyValuePair<object,object>)
            {
                // A selected coded-domain pair is stored by its key, except that an UnknownValue
                // name stores Unknown and a blank name stores DBNull. For example, (-1, "") stores
                // DBNull, not -1.
                KeyValuePair<object, object> kvp = (KeyValuePair<object, object>)value;
                if (kvp.Value is UnknownValue)
                {
                    return GdbDataSource.Unknown;
                }
                else if (kvp.Value.Equals(""))
                {
                    return DBNull.Value;
                }
                else
                {
                    return kvp.Key;
                }
            }
            // Values that are not special markers pass through unchanged.
            return value;
        }

        public List<KeyValuePair<object, object>> PermittedValuesForBoolAndEnums
        {
            get
            {
                if (HasCodedValueDomain == false)
                {
                    // Null, not an empty list, signals that the field has no coded domain.
                    return null;
                }
                List<KeyValuePair<object, object>> permittedValues = new List<KeyValuePair<object, object>>();
                // A blank entry is listed first so that a null value, shown as (-1, ""), has a
                // matching choice.
                permittedValues.Add(new KeyValuePair<object, object>(-1, ""));
                CodedValueDomain cvd = _attribute.Attribute.CurrentDomain as CodedValueDomain;
                foreach (var pair in cvd.CodedValues)
                {
                    // The unknown code is shown as an UnknownValue marker, matching the display
                    // object produced for an unknown stored value.
                    if (pair.Code.ToString() == GdbDataSource.Unknown.ToString())
                    {
                        permittedValues.Add(new KeyValuePair<object, object>(pair.Code, new UnknownValue()));
                    }
                    else
                    {
                        permittedValues.Add(new KeyValuePair<object, object>(pair.Code, pair.Name));
                    }
                }
                return permittedValues;
            }
        }

        public List<KeyValuePair<string, object>> PermittedValuesForListFields
        {
            get
            {
                // Null when the attribute allows no listed codes. Otherwise the list starts with a
                // ("", "") blank entry, followed by each allowed code keyed by its string, with
                // the unknown code's name replaced by UnknownValue.
                if (AllowedCodeValuesPairs.Count == 0)
                {
                    return null;
                }
                List<KeyValuePair<string, object>> permittedValues = new List<KeyValuePair<string, object>>();
                permittedValues.Add(new KeyValuePair<string, object>("", ""));
                foreach (KeyValuePair<string, string> pair in AllowedCodeValuesPairs)
                {
                    if (pair.Key == GdbDataSource.Unknown.ToString())
                    {
                        permittedValues.Add(new KeyValuePair<string, object>(pair.Key, new UnknownValue()));
                    }
                    else
                    {
                        permittedValues.Add(new KeyValuePair<string, object>(pair.Key, pair.Value));
                    }
                }
                return permittedValues;
            }
        }

        public bool IsVisible
        {
            get { return _attribute.Attribute.IsVisible; }
        }

        public List<SymbologyClassItemModel> SymbolClasses
        {
            get { return _attribute.SymbolClasses; }
        }

        public bool IsSymbologyField
        {
            get { return _attribute.IsSymbologyField; }
        }

        public System.Windows.Media.ImageSource SelectedSymbolClassImage
        {
            get
            {
                // Finds the symbol class whose Name equals the current value's text and returns
                // its image, or null when no class matches.
                return SymbolClasses.FirstOrDefault(x => x.Name == _attribute.Attribute.CurrentValue.ToString())?.Image;
            }
        }
    }
}
