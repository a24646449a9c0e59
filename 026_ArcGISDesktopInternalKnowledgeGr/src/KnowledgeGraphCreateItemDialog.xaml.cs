/*
 * Models the property rows shown when a knowledge graph entity or relationship is created, and
 * picks the cell templates that display and edit each row's value. CreationItemInfoModel holds the
 * item's kind and type name. Setting its IsNew property starts an asynchronous load of that type's
 * data-model properties on the QueuedTask thread, and each loaded property becomes a
 * CreationItemPropertyInfoModel row with its domain attached. Each row checks its name against a
 * reserved-name list and its value against a range domain, and reports the result through
 * ShowError and ErrorMessage. The two template selectors read a row's editability, domain kind and
 * data type to choose a named resource.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using QuaneniaSoftware.Windows.Extensions;

using Microsoft.CSharp.RuntimeBinder;

using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// ItemType and Type must be set before IsNew, because the IsNew setter starts the load that
    /// reads both fields.
    /// </summary>
    public class CreationItemInfoModel : PropertyChangedBase
    {
        private CIMWorkspaceConnection _workspaceConnection = null;
        private bool _isNew = false;
        private ItemType _itemType;
        private string _name = null;
        private string _type = null;
        private ObservableCollection<CreationItemPropertyInfoModel> _properties = new ObservableCollection<CreationItemPropertyInfoModel>();
        private List<string> _reservedPropertyNames = new List<string>();

        public CreationItemInfoModel(CIMWorkspaceConnection workspaceConnection, List<string> reservedPropertyNames)
        {
            _workspaceConnection = workspaceConnection;
            // AddRange copies the caller's names, so later changes to the caller's list do not
            // affect this model or the rows it creates.
            _reservedPropertyNames.AddRange(reservedPropertyNames);
        }

        public bool IsNew
        {
            get => _isNew;
            set
            {
                _isNew = value;
                NotifyPropertyChanged("IsNew");
                // The load is started without being awaited, so the setter returns before
                // Properties has been refilled.
                _ = InitializeTypeInfosAsync();
            }
        }
        public ItemType ItemType
        {
            get => _itemType;
            set
            {
                _itemType = value;
                NotifyPropertyChanged("ItemType");
                NotifyPropertyChanged("DisplayIcon");
            }
        }
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }
        public string Type
        {
            get => _type;
            set
            {
                _type = value;
                NotifyPropertyChanged("Type");
            }
        }
        /// <summary>
        /// Any ItemType other than Entity gets the relationship icon. The ItemType setter raises
        /// DisplayIcon so the icon follows the kind.
        /// </summary>
        public ImageSource DisplayIcon
        {
            get
            {
                if (_itemType == ItemType.Entity)
                    return Utilities.GetImage("Entity16");
                return Utilities.GetImage("Relationship16");
            }
        }
        public ObservableCollection<CreationItemPropertyInfoModel> Properties
        {
            get => _properties;
            set
            {
                _properties = value;
                NotifyPropertyChanged("Properties");
            }
        }

        /// <summary>
        /// For an existing type, the properties are fetched on the QueuedTask thread and Properties
        /// is rebuilt from them. For a new item the fetched list stays empty, so Properties simply
        /// ends up cleared.
        /// </summary>
        private async Task InitializeTypeInfosAsync()
        {
            List<quaraRel.IGraphProperty> dmProperties = new List<quaraRel.IGraphProperty>();

            await QueuedTask.Run(() =>
            {
                if (_isNew == false)
                {
                    if (_itemType == ItemType.Entity)
                        dmProperties = DataModelHelper.GetEntityPropertiesNameAndType(_type, _workspaceConnection, false);
                    else
                        dmProperties = DataModelHelper.GetRelationshipPropertiesNameAndType(_type, _workspaceConnection);
                }
            });

            // The existing collection is cleared and refilled rather than replaced, so bindings to
            // Properties keep the same instance.
            _properties.Clear();
            List<CreationItemPropertyInfoModel> newProperties = new List<CreationItemPropertyInfoModel>();
            foreach (quaraRel.IGraphProperty dmProperty in dmProperties)
            {
                // For some reason, IGraphProperty.IsSystemMaintained is false for ___Geometry, which we're not interested
                // in displaying, so manually filter that property out.
                if ((dmProperty.IsSystemMaintained == false) && (dmProperty.Name != KnowledgeGraphConstants.DefaultSpatialPropertyName))
                {
                    // Properties of an existing type arrive with a fixed name and data type, and
                    // only their value can be edited. The data-model type code is cast directly to
                    // SupportedEsriFieldType.
                    CreationItemPropertyInfoModel propInfo = new CreationItemPropertyInfoModel(_reservedPropertyNames)
                    {
                        Name = dmProperty.Name,
                        DataType = (SupportedEsriFieldType)dmProperty.Type,
                        IsNameEditable = false,
                        IsDataTypeEditable = false,
                        IsValueEditable = true,
                    };
                    newProperties.Add(propInfo);
                    quaraRel.IDomain domain = dmProperty.Domain;
                    // The domain is attached before the rows are added to Properties, so each row
                    // enters the collection with its domain flags, bounds and coded values already
                    // set.
                    if (domain != null)
                        propInfo.InitializeDomain(domain);
                }
            }
            _properties.AddRange(newProperties);
        }
    }

    // For a given property/attribute of an entity or relationship.
    public class CreationItemPropertyInfoModel : PropertyChangedBase, ISupportPropertyDomains
    {
        private bool _isNew = false;
        private bool _hasChanges = false;
        private string _name = null;
        private SupportedEsriFieldType _dataType = SupportedEsriFieldType.String;
        private object _value = null;

        private bool _isNameEditing = false;
        private bool _isDataTypeEditing = false;
        private bool _isValueEditing = false;
        private bool _isNameEditable = false;
        private bool _isDataTypeEditable = false;
        private bool _isValueEditable = false;

        private CodedValueInfoModel _currentCodedValue = null;
        private string _currentCodedValueDescription = null;
        private List<CodedValueInfoModel> _codedValues = new List<CodedValueInfoModel>();
        private object _minimum = null;
        private object _maximum = null;
        private SupportedEsriFieldType _domainDataType = SupportedEsriFieldType.String;
        private string _domainName = null; // Useful for error messages

        private List<string> _reservedPropertyNames = new List<string>();

        private bool _hasCodedValueDomain = false;
        private bool _hasRangeDomain = false;
        private bool _hasDomainError = false;

        private bool _showError = false;

        public CreationItemPropertyInfoModel(List<string> reservedPropertyNames)
        {
            _reservedPropertyNames.AddRange(reservedPropertyNames);
            // With no name yet, CheckError sets ShowError to true. A newly built row therefore
            // starts out flagged as in error until it is given a non-reserved Name.
            CheckError();
        }

        /// <summary>
        /// Fills either the coded values or the range bounds, chosen by which domain interface is
        /// implemented. A domain that is neither still records its name but leaves the flags and
        /// bounds as they were. The change notifications for every domain member fire in all three
        /// cases.
        /// </summary>
        public void InitializeDomain(quaraRel.IDomain domain)
        {
            _domainName = domain?.Name;
            quaraRel.ICodedValueDomain codedValueDomain = domain as quaraRel.ICodedValueDomain;
            if (codedValueDomain != null)
            {
                _hasCodedValueDomain = true;
                _hasRangeDomain = false;
                _minimum = null;
                _maximum = null;

                // Each code index j supplies one CodedValueInfoModel, built from get_Value(j) and
                // the indexer entry at j.
                for (int j = 0; j < codedValueDomain.CodeCount; ++j)
                    _codedValues.Add(new CodedValueInfoModel(codedValueDomain.get_Value(j), codedValueDomain[j]));

                _domainDataType = (SupportedEsriFieldType)domain.FieldType;
            }
            else
            {
                quaraRel.IRangeDomain rangeDomain = domain as quaraRel.IRangeDomain;
                if (rangeDomain != null)
                {
                    _hasCodedValueDomain = false;
                    _hasRangeDomain = true;
                    _domainDataType = (SupportedEsriFieldType)domain.FieldType;
                    // TimeOnly bounds keep only their time of day, moved onto the date of
                    // DateTime.MinValue, so they compare with values that the Value setter
                    // normalizes the same way. For example, a maximum of 17:30:15.250 on any date
                    // becomes 17:30:15.250 on that fixed date.
                    if (_domainDataType == SupportedEsriFieldType.TimeOnly)
                    {
                        DateTime arbitraryDate = DateTime.MinValue;
                        DateTime rangeMinimum = (DateTime)rangeDomain.MinValue;
                        DateTime newMinimum = new DateTime(arbitraryDate.Year, arbitraryDate.Month, arbitraryDate.Day, rangeMinimum.Hour, rangeMinimum.Minute, rangeMinimum.Second);
                        // The constructor used here takes no milliseconds, so they are added
                        // separately to keep the bound exact.
                        newMinimum = newMinimum.AddMilliseconds(rangeMinimum.Millisecond);

                        DateTime rangeMaximum = (DateTime)rangeDomain.MaxValue;
                        DateTime newMaximum = new DateTime(arbitraryDate.Year, arbitraryDate.Month, arbitraryDate.Day, rangeMaximum.Hour, rangeMaximum.Minute, rangeMaximum.Second);
                        newMaximum = newMaximum.AddMilliseconds(rangeMaximum.Millisecond);

                        _minimum = newMinimum;
                        _maximum = newMaximum;
                    }
                    else
                    {
                        _minimum = Utilities.CastValueToUIType(rangeDomain.MinValue, _domainDataType);
                        _maximum = Utilities.CastValueToUIType(rangeDomain.MaxValue, _domainDataType);
                    }
                }
            }

            NotifyPropertyChanged("Minimum");
            NotifyPropertyChanged("Maximum");
            NotifyPropertyChanged("DomainDataType");
            NotifyPropertyChanged("CodedValues");
            NotifyPropertyChanged("HasCodedValueDomain");
            NotifyPropertyChanged("HasRangeDomain");
        }

        public bool IsNew
        {
            get => _isNew;
            set
            {
                _isNew = value;
                NotifyPropertyChanged("IsNew");
            }
        }

        public bool HasChanges
        {
            get => _hasChanges;
            set
            {
                _hasChanges = value;
                NotifyPropertyChanged("HasChanges");
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
                CheckError();
            }
        }

        public SupportedEsriFieldType DataType
        {
            get => _dataType;
            set
            {
                // Value is cleared through its setter below, so a type change also reruns the
                // domain check and marks the row as changed.
                _dataType = value;
                NotifyPropertyChanged("DataType");
                NotifyPropertyChanged("DisplayFormatString");
                Value = null; // Changing the DataType should always clear out any current Value.
            }
        }
        public object Value
        {
            get => _value;
            set
            {
                // Every assignment, null included, reruns the domain check and sets HasChanges to
                // true.
                _value = value;

                // Special cleanup for TimeOnly attributes in order to satisfy our internal Date Assumptions...
                if (_value is System.DateTime dtValue)
                {
                    // Only TimeOnly values are normalized. The time of day is kept, with its
                    // milliseconds, and the date is replaced by that of DateTime.MinValue,
                    // matching the bounds from InitializeDomain. For example, 08:15:00.500 on any
                    // date becomes 08:15:00.500 on that fixed date. Because the current DataType
                    // is read here, DataType has to be set before Value.
                    if (DataType == SupportedEsriFieldType.TimeOnly)
                    {
                        DateTime arbitraryDate = DateTime.MinValue;
                        _value = new DateTime(arbitraryDate.Year, arbitraryDate.Month, arbitraryDate.Day, dtValue.Hour, dtValue.Minute, dtValue.Second, dtValue.Millisecond);
                    }
                }

                NotifyPropertyChanged("Value");
                CheckDomainError();

                HasChanges = true;
            }
        }

        public CodedValueInfoModel CurrentCodedValue
        {
            get => _currentCodedValue;
            set
            {
                // Choosing a coded value pushes its value through the Value setter, so domain
                // checking and HasChanges apply. Choosing null clears both Value and the
                // description.
                _currentCodedValue = value;
                Value = _currentCodedValue?.Value;
                CurrentCodedValueDescription = _currentCodedValue?.Description;
            }
        }
        public string CurrentCodedValueDescription
        {
            get => _currentCodedValueDescription;
            set
            {
                _currentCodedValueDescription = value;
                NotifyPropertyChanged("CurrentCodedValueDescription");
            }
        }

        public object Minimum => _minimum;
        public object Maximum => _maximum;
        public SupportedEsriFieldType DomainDataType => _domainDataType;
        public List<CodedValueInfoModel> CodedValues => _codedValues;
        public bool HasDomain => _hasCodedValueDomain || _hasRangeDomain;
        public bool HasCodedValueDomain => _hasCodedValueDomain;
        public bool HasRangeDomain => _hasRangeDomain;
        public bool HasDomainError => _hasDomainError;
        /// <summary>
        /// Fills the range-domain message resource with the domain name and both bounds, each
        /// formatted for the domain's data type. For coded-value domains the bounds are null.
        /// </summary>
        public string DomainErrorMessage
        {
            get => string.Format(Internal.KnowledgeGraph.Properties.Resources.Lch_RangeDomainErrorMessage, _domainName,
                Utilities.GetFormattedMinMaxValue(_minimum, _domainDataType), Utilities.GetFormattedMinMaxValue(_maximum, _domainDataType));
        }

        /// <summary>
        /// Reads and writes only the date part of Value through DateTimeOffsetSplit. The setter
        /// goes through Value, so it triggers validation and HasChanges like any other edit.
        /// </summary>
        public DateTime? ValueJustDate
        {
            get => DateTimeOffsetSplit.GetJustDate(Value);
            set
            {
                Value = DateTimeOffsetSplit.SetJustDate(value, Value);
                NotifyPropertyChanged("ValueJustDate");
            }
        }

        /// <summary>
        /// Counterpart for the offset part. SetJustOffset merges the new offset with the current
        /// Value.
        /// </summary>
        public TimeSpan? ValueJustOffset
        {
            get => DateTimeOffsetSplit.GetJustOffset(Value);
            set
            {
                Value = DateTimeOffsetSplit.SetJustOffset(value, Value);
                NotifyPropertyChanged("ValueJustOffset");
            }
        }

        public bool IsNameEditing
        {
            get => _isNameEditing;
            set
            {
                _isNameEditing = value;
                NotifyPropertyChanged("IsNameEditing");
            }
        }

        public bool IsDataTypeEditing
        {
            get => _isDataTypeEditing;
            set
            {
                _isDataTypeEditing = value;
                NotifyPropertyChanged("IsDataTypeEditing");
            }
        }

        public bool IsValueEditing
        {
            get => _isValueEditing;
            set
            {
                _isValueEditing = value;
                NotifyPropertyChanged("IsValueEditing");
            }
        }

        public bool IsNameEditable
        {
            get => _isNameEditable;
            set
            {
                _isNameEditable = value;
                NotifyPropertyChanged("IsNameEditable");
            }
        }

        public bool IsDataTypeEditable
        {
            get => _isDataTypeEditable;
            set
            {
                _isDataTypeEditable = value;
                NotifyPropertyChanged("IsDataTypeEditable");
            }
        }

        public bool IsValueEditable
        {
            get => _isValueEditable;
            set
            {
                _isValueEditable = value;
                NotifyPropertyChanged("IsValueEditable");
            }
        }

        /// <summary>
        /// Also raises ErrorMessage, so the message text refreshes each time the error flag is
        /// recomputed.
        /// </summary>
        public bool ShowError
        {
            get => _showError;
            set
            {
                _showError = value;
                NotifyPropertyChanged("ShowError");
                NotifyPropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Builds the text from the same three conditions that CheckError tests. It adds the
        /// empty-name message, or else the reserved-name message, and then appends the domain
        /// message. It returns an empty string when none of them apply.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                StringBuilder errorMessage = new StringBuilder("");

                // Property Name Error?
                if (string.IsNullOrEmpty(_name))
                    errorMessage.Append(Internal.KnowledgeGraph.Properties.Resources.Lch_PropertyNameEmptyErrorMessage);
                else
                {
                    // List.Contains uses string equality, so the reserved-name match is exact and
                    // case-sensitive.
                    if (_reservedPropertyNames.Contains(_name))
                        errorMessage.Append(Internal.KnowledgeGraph.Properties.Resources.Lch_PropertyNameInvalidErrorMessage);
                }

                // Domain Error?
                if (_hasDomainError)
                    errorMessage.Append(DomainErrorMessage);

                return errorMessage.ToString();
            }
        }

        public string DisplayFormatString
        {
            get
            {
                // Only the four temporal types get a format string; every other type falls through
                // to an empty string.
                switch (DataType)
                {
                    case SupportedEsriFieldType.Date:
                        return Utilities.GetFormatStringForDateTime();
                    case SupportedEsriFieldType.DateOnly:
                        return Utilities.GetFormatStringForDateOnly();
                    case SupportedEsriFieldType.TimeOnly:
                        return Utilities.GetFormatStringForTimeOnly();
                    case SupportedEsriFieldType.TimestampOffset:
                        return Utilities.GetFormatStringForDateTimeOffset();
                    default:
                        break;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Recomputed on every Name change and after every domain check. A null, empty or reserved
        /// name, or a failed range check, turns it on.
        /// </summary>
        private void CheckError()
        {
            ShowError = string.IsNullOrEmpty(_name) || _reservedPropertyNames.Contains(_name) || _hasDomainError;
        }

        /// <summary>
        /// Only range domains are checked, and only against a non-null value; coded-value domains
        /// and null values reset the flag to false. CheckError runs after the flag is updated so
        /// that ShowError reflects the new state.
        /// </summary>
        private void CheckDomainError()
        {
            // Only validate range domains if we have a value to validate
            if (_hasRangeDomain && _value != null)
                _hasDomainError = !Utilities.ValidateRangeDomain(_value, _domainDataType, _minimum, _maximum);
            else
                _hasDomainError = false;
            CheckError();
            NotifyPropertyChanged("HasDomainError");
            NotifyPropertyChanged("DomainErrorMessage");
            NotifyPropertyChanged("ErrorMessage");
        }
    }

    /// <summary>
    /// Chooses the editing template for a row's value cell. Rows that are not editable get
    /// ReadOnlyTemplate, and coded-value domains get CodedValueTemplate whatever their data type.
    /// Otherwise the data type picks the template name.
    /// </summary>
    public class PropertyValueCellEditingTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            CreationItemPropertyInfoModel propertyInfo = item as CreationItemPropertyInfoModel;
            if (propertyInfo != null)
            {
                FrameworkElement dataTemplateOwner = container as FrameworkElement;
                if (dataTemplateOwner != null)
                {
                    string resourceName = "ReadOnlyTemplate";
                    if (propertyInfo.IsValueEditable)
                    {
                        if (propertyInfo.HasDomain && propertyInfo.HasCodedValueDomain)
                            resourceName = "CodedValueTemplate";
                        else
                        {
                            SupportedEsriFieldType dataType = propertyInfo.DataType;
                            switch (dataType)
                            {
                                case SupportedEsriFieldType.String:
                                    resourceName = "StringTemplate";
                                    break;
                                case SupportedEsriFieldType.SmallInteger:
                                    resourceName = "SmallIntTemplate";
                                    break;
                                case SupportedEsriFieldType.Integer:
                                    resourceName = "IntTemplate";
                                    break;
                                case SupportedEsriFieldType.BigInteger:
                                    resourceName = "Int64Template";
                                    break;
                                case SupportedEsriFieldType.Double:
                                    resourceName = "DoubleTemplate";
                                    break;
                                case SupportedEsriFieldType.Single:
                                    resourceName = "SingleTemplate";
                                    break;
                                case SupportedEsriFieldType.Date:
                                    resourceName = "DateTimeTemplate";
                                    break;
                                case SupportedEsriFieldType.DateOnly:
                                    resourceName = "DateOnlyTemplate";
                                    break;
                                case SupportedEsriFieldType.TimeOnly:
                                    resourceName = "TimeOnlyTemplate";
                                    break;
                                case SupportedEsriFieldType.TimestampOffset:
                                    resourceName = "TimestampOffsetTemplate";
                                    break;
                                case SupportedEsriFieldType.Guid:
                                    resourceName = "GuidTemplate";
                                    break;
                                // Unlisted types fall back to ReadOnlyTemplate even when the row
                                // is editable.
                                default:
                                    break;
                            };
                        }
                    }
                    // TryFindResource searches upward from the cell and returns null when no
                    // resource has that name. In that case the selector yields no template.
                    return dataTemplateOwner.TryFindResource(resourceName) as DataTemplate;
                }
            }
            // Items that are not property rows, and containers that are not FrameworkElements, get
            // no template.
            return null;
        }
    }

    /// <summary>
    /// Chooses the display template. Rows with a coded-value domain get CodedValueReadOnlyTemplate
    /// and all others get ReadOnlyTemplate, regardless of data type or editability.
    /// </summary>
    public class PropertyValueCellTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            CreationItemPropertyInfoModel propertyInfo = item as CreationItemPropertyInfoModel;
            if (propertyInfo != null)
            {
                FrameworkElement dataTemplateOwner = container as FrameworkElement;
                if (dataTemplateOwner != null)
                {
                    string resourceName = "ReadOnlyTemplate";
                    if (propertyInfo.HasDomain && propertyInfo.HasCodedValueDomain)
                        resourceName = "CodedValueReadOnlyTemplate";
                    return dataTemplateOwner.TryFindResource(resourceName) as DataTemplate;
                }
            }
            return null;
        }
    }

}
