/*
 * Holds one editable property entry: a name, a field type and a value taken from a source column,
 * a literal value or an expression, plus provenance, editing and error state that the UI binds to.
 * Setters for the main values normalize their input, call ValidateProperty to recompute HasError
 * and ErrorMessage and raise change notifications, and then pass the same value to every
 * aggregated property, so one model can drive a group of others. Date-typed literal values are
 * also kept as separate date and offset parts shared with a DateTimePickerHelper, and
 * _skipDatePartsInit stops the two sides from refreshing each other in a loop. Switching
 * ValueSource clears the fields that belong to the other sources and swaps the visible column list
 * from a cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

/// <summary>
/// A model for attribute info (i.e. field name, source column and field content)
/// </summary>
public class PropertyInfoModel : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, ISupportProvenanceInfo
{
    #region Variables

    /// <summary>
    /// Stored without any "*" characters; the asterisk is only added for display by NameFormatted
    /// when the property is new.
    /// </summary>
    private string _name;
    /// <summary>
    /// Starts as Integer; the Name setter can overwrite it with the type of a matching allowed
    /// system property.
    /// </summary>
    private SupportedEsriFieldType _fieldType = SupportedEsriFieldType.Integer;
    private string _sourceColumnName;
    /// <summary>
    /// Holds the literal value when ValueSource is IsValue; the setter stores empty strings as null
    /// and normalizes date values first through CorrectDateTimeValue.
    /// </summary>
    private object _fieldValue;
    private object _missingDataValue;
    private ExpressionInfoModel _expressionInfo;
    private bool _use4Merge;
    private bool _canEditFieldType = true;
    private bool _isNewProperty;
    /// <summary>
    /// New entries start with a column as their value source.
    /// </summary>
    private PropertyValueSourceType _valueSource = PropertyValueSourceType.IsColumn;

    private bool _isNameEditing;
    private bool _isColumnEditing;
    private bool _isDataTypeEditing;
    private bool _isMissingDataEditing;
    private bool _isDeleted;
    /// <summary>
    /// While true, ValidateProperty skips the asynchronous SQL keyword lookup; RefreshValidation
    /// sets it for the length of one pass.
    /// </summary>
    private bool _isInitializing;
    /// <summary>
    /// Set from outside; when true, its warning takes priority over every other message in
    /// ValidateProperty, although it does not by itself set _hasError.
    /// </summary>
    private bool _hasDuplicate = false;
    /// <summary>
    /// Result of the last expression check; cleared when a new ExpressionInfo is assigned, when the
    /// source switches to a column or literal, and when SourceColumnName or FieldValue is set under
    /// those sources.
    /// </summary>
    private bool _hasExpressionError;
    /// <summary>
    /// Starts in error with a generic message, so a fresh, empty entry is flagged until its first
    /// validation pass.
    /// </summary>
    private bool _hasError = true;
    private string _errorMessage = Properties.Resources.Ltp_InvalidProperty;
    private bool _isSystemProperty = false;
    private bool _isPlaceholder = false;
    /// <summary>
    /// Raised by CurrentDateValue and CurrentOffsetValue while they write FieldValue, so the
    /// FieldValue setter does not push the value back into DateValueHelper and the current parts.
    /// </summary>
    private bool _skipDatePartsInit;

    /// <summary>
    /// Passed with the project ID to the SQL keyword lookup in ValidateProperty.
    /// </summary>
    private string _investigationCimPath;
    /// <summary>
    /// Names rejected by ValidateProperty unless they also appear in _allowedSystemProperties;
    /// matched without regard to case.
    /// </summary>
    private ObservableCollection<string> _systemReservedPropertyNames = new ObservableCollection<string>();
    /// <summary>
    /// System property names that may be used, each paired with the field type that choosing that
    /// name forces.
    /// </summary>
    private List<(string, SupportedEsriFieldType)> _allowedSystemProperties = new List<(string, SupportedEsriFieldType)>();
    /// <summary>
    /// Full column list last assigned through AvailableColumnNames; ToggleItemNames refills the
    /// visible list from it when the source returns to IsColumn.
    /// </summary>
    private List<string> _columnNamesCache = new List<string>();
    private ObservableCollection<string> _availableColumnNames = new ObservableCollection<string>();
    private ObservableCollection<ProvenanceInfoModel> _provenances = new ObservableCollection<ProvenanceInfoModel>();

    private ISupportNameInfo _parent;
    /// <summary>
    /// Properties that mirror this one; most setters forward their new value to each of them after
    /// updating this instance.
    /// </summary>
    private List<PropertyInfoModel> _aggregatedProperties = new List<PropertyInfoModel>();

    #endregion Variables

    #region Constructor

    /// <summary>
    /// The reserved names are copied into this instance's own collection, and each allowed type is
    /// cast by number to SupportedEsriFieldType; a number with no matching member is kept as is and
    /// later fails the Enum.IsDefined test in ValidateProperty.
    /// </summary>
    public PropertyInfoModel(string investigationCimPath, ObservableCollection<string> systemReservedPropertyNames, List<(string, ArcGIS.Core.CIM.esriFieldType)> allowedSystemProperties)
    {
        _investigationCimPath = investigationCimPath;
        _systemReservedPropertyNames.AddRange(systemReservedPropertyNames);
        _allowedSystemProperties.AddRange(allowedSystemProperties.Select(sp => (sp.Item1, (SupportedEsriFieldType)sp.Item2)));
    }

    #endregion Constructor

    #region Model Properties

    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
            if (!string.IsNullOrEmpty(_name))
            {
                // Removing asterisks lets a name copied from NameFormatted, such as "*Height", be
                // stored as "Height".
                _name = _name.Replace("*", "");
            }

            (string, SupportedEsriFieldType) matchingSystemProperty = _allowedSystemProperties.FirstOrDefault(sp => sp.Item1.Equals(_name, StringComparison.CurrentCultureIgnoreCase));
            SupportedEsriFieldType matchingSystemPropertyType = matchingSystemProperty.Item2;
            // FirstOrDefault yields a tuple with a null name when nothing matches, so a null or
            // empty Item1 means no match; on a match the stored name takes the list's spelling and
            // case, and the field type is forced to the listed one.
            if (!string.IsNullOrEmpty(matchingSystemProperty.Item1))
            {
                _name = matchingSystemProperty.Item1;
                _fieldType = matchingSystemPropertyType;
                if (ValueIsValue)
                {
                    // A literal value is reconverted to the forced type; if conversion fails, the
                    // old value is kept and validation then reports it.
                    CorrectFieldValueOnFieldType();
                }
                ValidateProperty("Name", "FieldType");
            }
            else
            {
                ValidateProperty("Name");
            }

            // The raw value is forwarded, asterisks included, so each aggregated property strips
            // them and matches system names on its own.
            foreach (var property in _aggregatedProperties)
            {
                property.Name = value;
            }
        }
    }

    /// <summary>
    /// New properties get a leading "*"; a null or empty name is returned unchanged, never as a
    /// lone "*".
    /// </summary>
    public string NameFormatted
    {
        get
        {
            if (_isNewProperty && !string.IsNullOrEmpty(_name))
            {
                return "*" + _name;
            }
            else
            {
                return _name;
            }
        }
    }

    /// <summary>
    /// Shows "?" in place of a null or empty name.
    /// </summary>
    public string MissingNameFormatted
    {
        get
        {
            if (string.IsNullOrEmpty(_name))
            {
                return "?";
            }
            else
            {
                return _name!;
            }
        }
    }

    public string SourceColumnName
    {
        get
        {
            return _sourceColumnName;
        }
        set
        {
            _sourceColumnName = value;
            // Column and literal sources cannot have an expression error, so a stale flag is
            // cleared before validating.
            if (!(ValueIsExpression) && _hasExpressionError)
            {
                _hasExpressionError = false;
            }

            ValidateProperty("SourceColumnName", "SourceColumnNameFormatted");
            foreach (var property in _aggregatedProperties)
            {
                property.SourceColumnName = value;
            }
        }
    }

    public string SourceColumnNameFormatted
    {
        get
        {
            string result;
            // Columns are shown in braces, for example "{Height}", literals use
            // FieldValueFormatted, and expressions show their title or an empty string when none
            // is set.
            if (ValueIsColumn)
            {
                result = !string.IsNullOrEmpty(_sourceColumnName) ? "{" + _sourceColumnName + "}" : string.Empty;
            }
            else if (ValueIsValue)
            {
                result = FieldValueFormatted;
            }
            else
            {
                result = _expressionInfo != null ? _expressionInfo.Title : string.Empty;
            }
            return result;
        }
    }

    public object FieldValue
    {
        get
        {
            return _fieldValue;
        }
        set
        {
            // Date and offset values are normalized before storage so stored and displayed values
            // share one precision.
            _fieldValue = CorrectDateTimeValue(value);
            // Only a change that did not come from the date or offset parts refreshes the helper
            // and copies its parts; a null part from the helper leaves the previous part in place.
            if (IsDateType && !_skipDatePartsInit)
            {
                DateValueHelper.UpdateDisplayValue(_fieldValue);
                if (DateValueHelper.Date != null)
                {
                    _currentDateValue = DateValueHelper.Date;
                }
                if (DateValueHelper.Offset != null)
                {
                    _currentOffsetValue = DateValueHelper.Offset;
                }

                NotifyPropertyChanged("CurrentDateValue");
                NotifyPropertyChanged("CurrentOffsetValue");
            }

            if (!(ValueIsExpression) && _hasExpressionError)
            {
                _hasExpressionError = false;
            }

            // An empty string counts as no value, which the missing-value test in ValidateProperty
            // relies on.
            if (_fieldValue is string strVal && string.IsNullOrEmpty(strVal))
            {
                _fieldValue = null;
            }
            ValidateProperty("FieldValue", "FieldValueFormatted", "SourceColumnNameFormatted");
            // Aggregated properties get the original value and run their own date normalization
            // and empty-string handling.
            foreach (var property in _aggregatedProperties)
            {
                property.FieldValue = value;
            }
        }
    }

    public string FieldValueFormatted
    {
        get
        {
            string result = _fieldValue?.ToString() ?? string.Empty;
            // Type-specific formatting applies only to IFormattable values; other values keep
            // their plain ToString text, and null shows as an empty string.
            if (_fieldValue is IFormattable formattable)
            {
                // When the value converts to the field type it is formatted with
                // DisplayFormatString in the invariant culture, with Guid and GlobalID text
                // upper-cased.
                if (ValidateFieldValueAndFieldType())
                {
                    result = formattable.ToString(DisplayFormatString, CultureInfo.InvariantCulture);
                    if (FieldType is SupportedEsriFieldType.Guid or SupportedEsriFieldType.GlobalID)
                    {
                        result = result.ToUpper();
                    }
                }
                else
                {
                    // A Guid that fails the field-type check is still shown in braces and upper
                    // case rather than the default lower-case form.
                    if (_fieldValue is Guid guid)
                    {
                        result = guid.ToString("B").ToUpper();
                    }
                }
            }

            return result;
        }
    }

    public object MissingDataValue
    {
        get
        {
            return _missingDataValue;
        }
        set
        {
            // The missing-data value is normalized and announced but not validated and does not
            // call ValidateProperty.
            _missingDataValue = CorrectDateTimeValue(value);
            NotifyPropertyChanged("MissingDataValue");
            NotifyPropertyChanged("MissingDataValueFormatted");
            foreach (var property in _aggregatedProperties)
            {
                property.MissingDataValue = value;
            }
        }
    }

    public string MissingDataValueFormatted
    {
        get
        {
            string result = _missingDataValue?.ToString() ?? string.Empty;
            // Unlike FieldValueFormatted, any IFormattable value is formatted with
            // DisplayFormatString without checking that it converts to the field type.
            if (_missingDataValue is IFormattable formattable)
            {
                result = formattable.ToString(DisplayFormatString, CultureInfo.InvariantCulture);
                if (FieldType is SupportedEsriFieldType.Guid or SupportedEsriFieldType.GlobalID)
                {
                    result = result.ToUpper();
                }
            }

            return result;
        }
    }

    public ExpressionInfoModel ExpressionInfo
    {
        get
        {
            return _expressionInfo;
        }
        set
        {
            _expressionInfo = value;
            // A new expression clears the error flag; actual checking happens only in
            // ValidateExpression or ValidateExpressionAsync.
            _hasExpressionError = false;

            ValidateProperty("ExpressionInfo", "SourceColumnNameFormatted");
            foreach (var property in _aggregatedProperties)
            {
                // Each aggregated property gets its own clone, so no two models share an
                // expression instance; null is forwarded as null.
                property.ExpressionInfo = value?.Clone();
            }
        }
    }

    public SupportedEsriFieldType FieldType
    {
        get
        {
            return _fieldType;
        }
        set
        {
            _fieldType = value;

            // Only literal values are converted to the new type; if ConvertValue returns null, the
            // old value stays and ValidateProperty marks it invalid through the same conversion.
            if (ValueIsValue)
            {
                CorrectFieldValueOnFieldType();
            }
            ValidateProperty("FieldType");

            foreach (var property in _aggregatedProperties)
            {
                property.FieldType = value;
            }

            // The picker's type is updated only for date types, so after a switch to a non-date
            // type the helper keeps the last date type it had.
            if (IsDateType)
            {
                DateValueHelper.UpdateFieldType((esriFieldType)_fieldType);
            }
        }
    }

    public bool Use4Merge
    {
        get
        {
            return _use4Merge;
        }
        set
        {
            _use4Merge = value;
            NotifyPropertyChanged("Use4Merge");
        }
    }

    public bool CanEditFieldType
    {
        get
        {
            return _canEditFieldType;
        }
        set
        {
            _canEditFieldType = value;
            NotifyPropertyChanged("CanEditFieldType");
        }
    }

    public bool IsNewProperty
    {
        get
        {
            return _isNewProperty;
        }
        set
        {
            _isNewProperty = value;
            NotifyPropertyChanged("IsNewProperty");
            NotifyPropertyChanged("NameFormatted");
        }
    }

    public PropertyValueSourceType ValueSource
    {
        get
        {
            return _valueSource;
        }
        set
        {
            _valueSource = value;
            // The source-dependent flags are announced before the fields below are cleared;
            // ValidateProperty at the end raises the value notifications again after clearing.
            NotifyPropertyChanged("ValueSource");
            NotifyPropertyChanged("ValueIsValue");
            NotifyPropertyChanged("ValueIsColumn");
            NotifyPropertyChanged("ValueIsExpression");
            NotifyPropertyChanged("SourceColumnNameFormatted");
            // Aggregated properties switch and clear their own fields first, because the clearing
            // below writes backing fields directly rather than going through forwarding setters.
            foreach (var property in _aggregatedProperties)
            {
                property.ValueSource = value;
            }

            // Refreshes the visible column list for the new source before the fields are cleared.
            ToggleItemNames();
            // Each source keeps only its own data: a literal keeps _fieldValue, a column keeps
            // _sourceColumnName, and an expression keeps _expressionInfo and its error flag.
            if (ValueIsValue)
            {
                _sourceColumnName = string.Empty;
                _expressionInfo = null;
                _hasExpressionError = false;
            }
            else if (ValueIsColumn)
            {
                _fieldValue = null;
                _expressionInfo = null;
                _hasExpressionError = false;
            }
            else if (ValueIsExpression)
            {
                _sourceColumnName = string.Empty;
                _fieldValue = null;
            }
            ValidateProperty("FieldValue", "FieldValueFormatted", "SourceColumnName", "SourceColumnNameFormatted");
        }
    }

    public bool ValueIsExpression
    {
        get
        {
            return _valueSource == PropertyValueSourceType.IsExpression;
        }
    }

    public bool ValueIsColumn
    {
        get
        {
            return _valueSource == PropertyValueSourceType.IsColumn;
        }

    }

    public bool ValueIsValue
    {
        get
        {
            return _valueSource == PropertyValueSourceType.IsValue;
        }
    }

    public bool IsNameEditing
    {
        get
        {
            return _isNameEditing;
        }
        set
        {
            _isNameEditing = value;
            NotifyPropertyChanged("IsNameEditing");
        }
    }

    public bool IsColumnEditing
    {
        get
        {
            return _isColumnEditing;
        }
        set
        {
            _isColumnEditing = value;
            NotifyPropertyChanged("IsColumnEditing");

            // Entering column edit mode on a date type loads the picker parts from the stored
            // value, which must be a DateTimeOffset for TimestampOffset and a DateTime for the
            // other date types, or null.
            if (_isColumnEditing && IsDateType)
            {
                // For an object field, comparing with default tests for null, so an empty value
                // clears both parts.
                if (_fieldValue == default)
                {
                    _currentDateValue = null;
                    _currentOffsetValue = null;
                }
                else if (_fieldType == SupportedEsriFieldType.TimestampOffset)
                {
                    DateTimeOffset dto = (DateTimeOffset)_fieldValue;
                    _currentDateValue = dto.DateTime;
                    _currentOffsetValue = dto.Offset;
                }
                else
                {
                    _currentDateValue = (DateTime)_fieldValue;
                    _currentOffsetValue = null;
                }

                DateValueHelper.Date = _currentDateValue;
                DateValueHelper.Offset = _currentOffsetValue;

                NotifyPropertyChanged("CurrentDateValue");
                NotifyPropertyChanged("CurrentOffsetValue");

                // TimeOnly hides milliseconds, in line with CorrectDateTimeValue dropping
                // sub-second parts for that type.
                ShowMilliseconds = _fieldType != SupportedEsriFieldType.TimeOnly;
            }
        }
    }

    public bool IsDataTypeEditing
    {
        get
        {
            return _isDataTypeEditing;
        }
        set
        {
            _isDataTypeEditing = value;
            NotifyPropertyChanged("IsDataTypeEditing");
        }
    }

    public bool IsMissingDataEditing
    {
        get
        {
            return _isMissingDataEditing;
        }
        set
        {
            _isMissingDataEditing = value;
            NotifyPropertyChanged("IsMissingDataEditing");
        }
    }

    public bool IsDeleted
    {
        get
        {
            return _isDeleted;
        }
        set
        {
            _isDeleted = value;
            NotifyPropertyChanged("IsDeleted");
        }
    }

    public bool IsInitializing
    {
        get
        {
            return _isInitializing;
        }
        set
        {
            // Raises no change notification; it only changes how the next ValidateProperty pass
            // behaves.
            _isInitializing = value;
        }
    }

    public bool HasDuplicate
    {
        get
        {
            return _hasDuplicate;
        }
        set
        {
            // Only a real change triggers validation, so setting the same duplicate state again
            // costs no extra pass.
            if (_hasDuplicate != value)
            {
                _hasDuplicate = value; ValidateProperty("HasDuplicate");
            }
        }
    }

    public bool HasExpressionError
    {
        get
        {
            return _hasExpressionError;
        }
        set
        {
            _hasExpressionError = value;
            ValidateProperty("HasExpressionError");
            foreach (var property in _aggregatedProperties)
            {
                property.HasExpressionError = value;
            }
        }
    }

    public bool HasError
    {
        get
        {
            return _hasError;
        }
        set
        {
            // Stores the flag without validating; the next ValidateProperty pass recomputes and
            // overwrites it.
            _hasError = value;
            NotifyPropertyChanged("HasError");
            NotifyPropertyChanged("ErrorMessage");
            foreach (var property in _aggregatedProperties)
            {
                property.HasError = value;
            }
        }
    }

    public string ErrorMessage
    {
        get { return _errorMessage; }
        set
        {
            _errorMessage = value;
            NotifyPropertyChanged("ErrorMessage");
            foreach (var property in _aggregatedProperties)
            {
                property.ErrorMessage = value;
            }
        }
    }

    public bool IsSystemProperty
    {
        get { return _isSystemProperty; }
        // System properties and placeholders are never reported as errors: ValidateProperty clears
        // both error fields for them.
        set { _isSystemProperty = value; ValidateProperty("IsSystemProperty"); }
    }

    public bool IsPlaceholder
    {
        get { return _isPlaceholder; }
        set { _isPlaceholder = value; ValidateProperty("IsPlaceholder"); }
    }

    public ISupportNameInfo Parent
    {
        get { return _parent; }
        set
        {
            _parent = value;
            NotifyPropertyChanged("Parent");
        }
    }

    public string TypeName
    {
        // Both type names come from the parent and are empty when no parent is set.
        get { return _parent?.NameFormatted ?? string.Empty; }
    }

    public string DetailedTypeName
    {
        get { return _parent?.DetailedNameFormatted ?? string.Empty; }
    }

    public string PropertyName
    {
        get { return NameFormatted; }
    }

    public ObservableCollection<ProvenanceInfoModel> Provenances
    {
        get { return _provenances; }
        set
        {
            _provenances = value;
            NotifyPropertyChanged("Provenances");
        }
    }

    public string ProvenanceNames
    {
        get
        {
            // Placeholder provenances are left out; since the text is computed, changes to the
            // collection need RefreshProvenanceNames to reach bindings.
            return string.Join(", ", _provenances.Where(prov => !prov.IsPlaceholder).Select(prov => prov.SourceFormatted));
        }
    }

    public ObservableCollection<string> AvailableColumnNames
    {
        get { return _availableColumnNames; }
        set
        {
            // The assigned collection becomes the visible list and is also copied into the cache;
            // ToggleItemNames then empties that visible collection unless the source is a column.
            _availableColumnNames = value;
            NotifyPropertyChanged("AvailableColumnNames");
            _columnNamesCache.Clear();
            _columnNamesCache.AddRange(_availableColumnNames);
            ToggleItemNames();
        }
    }

    public string DisplayFormatString
    {
        get
        {
            // Date and time types use the shared format helpers, Guid and GlobalID use the braced
            // "B" format, and any other type gets an empty string, meaning general formatting.
            switch (_fieldType)
            {
                case SupportedEsriFieldType.Date:
                    return Utilities.GetFormatStringForDateTime();
                case SupportedEsriFieldType.DateOnly:
                    return Utilities.GetFormatStringForDateOnly();
                case SupportedEsriFieldType.TimeOnly:
                    return Utilities.GetFormatStringForTimeOnly();
                case SupportedEsriFieldType.TimestampOffset:
                    return Utilities.GetFormatStringForDateTimeOffset();
                case SupportedEsriFieldType.Guid:
                case SupportedEsriFieldType.GlobalID:
                    return "B";
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Starts as a Date picker; the FieldType setter retypes it whenever the field becomes a date
    /// type.
    /// </summary>
    public DateTimePickerHelper DateValueHelper { get; set; } = new DateTimePickerHelper(esriFieldType.esriFieldTypeDate);
    private DateTime? _currentDateValue;

    public DateTime? CurrentDateValue
    {
        get
        {
            return _currentDateValue;
        }
        set
        {
            _currentDateValue = value;
            NotifyPropertyChanged("CurrentDateValue");

            // The helper is updated before FieldValue is rebuilt, so both sides agree when the
            // FieldValue setter runs with date-part refresh turned off.
            DateValueHelper.Date = _currentDateValue;

            // Update FieldValue based on the DateValueHelper values
            if (IsDateType)
            {
                _skipDatePartsInit = true;
                // A TimestampOffset value needs both parts: choosing a date before any offset sets
                // FieldValue to null until the offset arrives, for example.
                if (_fieldType == SupportedEsriFieldType.TimestampOffset)
                {
                    if (_currentDateValue != null && _currentOffsetValue != null)
                    {
                        FieldValue = new DateTimeOffset((DateTime)_currentDateValue, (TimeSpan)_currentOffsetValue);
                    }
                    else
                    {
                        FieldValue = null;
                    }
                }
                else
                {
                    // Other date types use the date part alone, so clearing the date clears the
                    // value.
                    FieldValue = _currentDateValue;
                }
                _skipDatePartsInit = false;
            }
        }
    }

    private TimeSpan? _currentOffsetValue;

    public TimeSpan? CurrentOffsetValue
    {
        get
        {
            return _currentOffsetValue;
        }
        set
        {
            _currentOffsetValue = value;
            NotifyPropertyChanged("CurrentOffsetValue");

            // Mirrors CurrentDateValue: the helper is updated first, then FieldValue is rebuilt
            // from both stored parts.
            DateValueHelper.Offset = _currentOffsetValue;

            // Update FieldValue based on the DateValueHelper values
            if (IsDateType)
            {
                _skipDatePartsInit = true;
                if (_fieldType == SupportedEsriFieldType.TimestampOffset)
                {
                    if (_currentDateValue != null && _currentOffsetValue != null)
                    {
                        // As with CurrentDateValue, this goes through the FieldValue setter so the
                        // value is validated, notified and passed to grouped properties.
                        FieldValue = new DateTimeOffset((DateTime)_currentDateValue, (TimeSpan)_currentOffsetValue);
                    }
                    else
                    {
                        FieldValue = null;
                    }
                }
                else
                {
                    FieldValue = _currentDateValue;
                }
                _skipDatePartsInit = false;
            }
        }
    }

    private bool _showMilliseconds;

    public bool ShowMilliseconds
    {
        get
        {
            return _showMilliseconds;
        }
        set
        {
            _showMilliseconds = value;
            NotifyPropertyChanged("ShowMilliseconds");
        }
    }

    /// <summary>
    /// These four types are the ones handled through the date picker parts.
    /// </summary>
    private bool IsDateType => _fieldType == SupportedEsriFieldType.Date ||
                               _fieldType == SupportedEsriFieldType.DateOnly ||
                               _fieldType == SupportedEsriFieldType.TimeOnly ||
                               _fieldType == SupportedEsriFieldType.TimestampOffset;

    #endregion Model Properties

    #region Public Members

    /// <summary>
    /// ProvenanceNames is computed, so bindings learn of provenance changes only through this
    /// explicit notification.
    /// </summary>
    public void RefreshProvenanceNames()
    {
        NotifyPropertyChanged("ProvenanceNames");
    }

    /// <summary>
    /// Raises notifications for the name, column and value without changing them, so bound controls
    /// read the stored values again.
    /// </summary>
    public void PreserveValues()
    {
        NotifyPropertyChanged("Name");
        NotifyPropertyChanged("SourceColumnName");
        NotifyPropertyChanged("FieldValue");
    }

    /// <summary>
    /// The expression is checked on the QueuedTask without waiting, so the error state changes
    /// whenever the check finishes; other sources simply clear the flag and validate at once.
    /// </summary>
    public void ValidateExpression(DETable sourceTable)
    {
        if (ValueIsExpression && _expressionInfo != null)
        {
            _ = QueuedTask.Run(async () =>
            {
                if (!await Utilities.VerifyExpressionAsync(_expressionInfo, sourceTable))
                {
                    _hasExpressionError = true; ValidateProperty();
                }
                else
                {
                    _hasExpressionError = false; ValidateProperty();
                }
            });
        }
        else
        {
            _hasExpressionError = false;
            ValidateProperty();
        }
    }

    /// <summary>
    /// Same checks as ValidateExpression, but the caller can await both the expression check and
    /// the validation pass that follows it.
    /// </summary>
    public async Task ValidateExpressionAsync(DETable sourceTable)
    {
        if (ValueIsExpression && _expressionInfo != null)
        {
            await QueuedTask.Run(async () =>
            {
                if (!await Utilities.VerifyExpressionAsync(_expressionInfo, sourceTable))
                {
                    _hasExpressionError = true; await ValidateProperty();
                }
                else
                {
                    _hasExpressionError = false; await ValidateProperty();
                }
            });
        }
        else
        {
            _hasExpressionError = false;
            await ValidateProperty();
        }
    }

    /// <summary>
    /// With the keyword lookup skipped, ValidateProperty has no await on this path and finishes
    /// before the flag is reset, even though it is not awaited.
    /// </summary>
    public void RefreshValidation()
    {
        _isInitializing = true;
        ValidateProperty();
        _isInitializing = false;
    }

    /// <summary>
    /// Awaitable form of RefreshValidation with the same skipped keyword lookup.
    /// </summary>
    public async Task RefreshValidationAsync()
    {
        _isInitializing = true;
        await ValidateProperty();
        _isInitializing = false;
    }
    #endregion Public Members

    #region Private Members

    /// <summary>
    /// Computes _hasError from every rule in one pass, picks one message for it, then always
    /// announces the error and formatted values plus any names passed by the caller.
    /// </summary>
    private async Task ValidateProperty(params string[] propertiesToNotify)
    {
        if (!_isPlaceholder && !_isSystemProperty)
        {
            bool isSqlKeyword = false;
            if (!_isInitializing && Project.Current != null)
            {
                // Callers in setters do not await this method. HasError and ErrorMessage may
                // therefore update after the setter returns, once the keyword lookup finishes.
                // A result for a former name is dropped, as the rename runs its own validation.
                string checkedName = _name;
                isSqlKeyword = await Utilities.ValidateIsSqlKeywordAsync(Project.Current.ID, _investigationCimPath, checkedName) && checkedName == _name;
            }

            // A reserved name is rejected only when it is not also on the allowed system list.
            bool isSystemReservedName = GetIsSystemReservedName(_name);
            // Catches field types whose numbers have no SupportedEsriFieldType member, such as
            // values cast in the constructor.
            bool invalidDataType = !Enum.IsDefined(typeof(SupportedEsriFieldType), _fieldType);
            // Only a non-null literal value is checked against the field type; columns and
            // expressions are not.
            bool invalidValue = _valueSource == PropertyValueSourceType.IsValue && _fieldValue != null && !ValidateFieldValueAndFieldType();

            // A column name missing from _availableColumnNames is an error; for example, column
            // "HGT" with only "Height" available gives HasError with the missing-column message.
            _hasError = string.IsNullOrEmpty(_name) || isSqlKeyword || isSystemReservedName || invalidDataType ||
                        (string.IsNullOrEmpty(_sourceColumnName) && _fieldValue == null && _expressionInfo == null) ||
                        (!string.IsNullOrEmpty(_sourceColumnName) && !_availableColumnNames.Contains(_sourceColumnName)) ||
                        invalidValue || _hasExpressionError;

            // A duplicate overrides every other message, and a duplicate with no other problem
            // shows this warning while HasError stays false.
            if (_hasDuplicate)
            {
                _errorMessage = Properties.Resources.Ltp_DuplicatePropertyWarning;
            }
            else if (_hasError)
            {
                // The first matching cause in this order supplies the message, so an entry with
                // neither a name nor a value reports only the missing name.
                if (string.IsNullOrEmpty(_name))
                {
                    _errorMessage = Properties.Resources.Ltp_InvalidPropertyMissingName;
                }
                else if (isSqlKeyword || isSystemReservedName)
                {
                    _errorMessage = Properties.Resources.Ltp_FieldNameKeywordWarning;
                }
                else if (string.IsNullOrEmpty(_sourceColumnName) && _fieldValue == null && _expressionInfo == null)
                {
                    _errorMessage = Properties.Resources.Ltp_InvalidPropertyMissingValue;
                }
                else if (!string.IsNullOrEmpty(_sourceColumnName) && !_availableColumnNames.Contains(_sourceColumnName))
                {
                    _errorMessage = Properties.Resources.Ltp_InvalidPropertyMissingColumn;
                }
                else if (invalidValue)
                {
                    _errorMessage = Properties.Resources.Ltp_InvalidPropertyValue;
                }
                else if (invalidDataType)
                {
                    _errorMessage = Properties.Resources.Ltp_InvalidPropertyInvalidDataType;
                }
                else if (_hasExpressionError)
                {
                    _errorMessage = Properties.Resources.Ltp_InvalidPropertyInvalidExpression;
                }
            }
            else
            {
                _errorMessage = string.Empty;
            }
        }
        else
        {
            _hasError = false;
            _errorMessage = string.Empty;
        }
        NotifyPropertyChanged("HasError");
        NotifyPropertyChanged("ErrorMessage");
        NotifyPropertyChanged("NameFormatted");
        NotifyPropertyChanged("SourceColumnNameFormatted");
        NotifyPropertyChanged("FieldValueFormatted");

        // Caller-supplied names are announced last, after the shared error and display
        // notifications.
        foreach (string pName in propertiesToNotify)
        {
            NotifyPropertyChanged(pName);
        }
    }

    private bool GetIsSystemReservedName(string name)
    {
        // Reserved names are compared ordinally and allowed names in the current culture, both
        // ignoring case; a name on both lists is accepted.
        return _systemReservedPropertyNames.Contains(name, StringComparer.OrdinalIgnoreCase) &&
               !_allowedSystemProperties.Any(sp => sp.Item1.Equals(name, StringComparison.CurrentCultureIgnoreCase));
    }

    public override string ToString()
    {
        return Name;
    }

    /// <summary>
    /// Checks a text value against a type by parsing in the current culture; String always passes,
    /// BigInteger is parsed as a long, and any type without a case returns false.
    /// </summary>
    internal static bool ValidateFieldValueAndFieldType(string fieldValue, SupportedEsriFieldType fieldType)
    {
        bool isValid = false;

        switch (fieldType)
        {
            case SupportedEsriFieldType.SmallInteger:
                isValid = short.TryParse(fieldValue, out _);
                break;
            case SupportedEsriFieldType.Integer:
                isValid = int.TryParse(fieldValue, out _);
                break;
            case SupportedEsriFieldType.Single:
                isValid = float.TryParse(fieldValue, out _);
                break;
            case SupportedEsriFieldType.Double:
                isValid = double.TryParse(fieldValue, out _);
                break;
            case SupportedEsriFieldType.String:
                isValid = true;
                break;
            case SupportedEsriFieldType.Date:
                isValid = DateTime.TryParse(fieldValue, out _);
                break;
            case SupportedEsriFieldType.Guid:
            case SupportedEsriFieldType.GlobalID:
                isValid = Guid.TryParse(fieldValue, out _);
                break;
            case SupportedEsriFieldType.BigInteger:
                isValid = long.TryParse(fieldValue, out _);
                break;
            case SupportedEsriFieldType.DateOnly:
                isValid = DateOnly.TryParse(fieldValue, out _);
                break;
            case SupportedEsriFieldType.TimeOnly:
                isValid = TimeOnly.TryParse(fieldValue, out _);
                break;
            case SupportedEsriFieldType.TimestampOffset:
                isValid = DateTimeOffset.TryParse(fieldValue, out _);
                break;
        }

        return isValid;
    }

    private bool ValidateFieldValueAndFieldType()
    {
        // A null result from ConvertValue counts as a value that does not fit the current field
        // type.
        return Utilities.ConvertValue((esriFieldType)_fieldType, _fieldValue, true) != null;
    }

    private void CorrectFieldValueOnFieldType()
    {
        // Uses the same conversion as the validity check and keeps the old value when it returns
        // null.
        object correctedFieldValue = Utilities.ConvertValue((esriFieldType)_fieldType, _fieldValue, true);
        if (correctedFieldValue != null)
        {
            _fieldValue = correctedFieldValue;
        }
    }

    private object CorrectDateTimeValue(object value)
    {
        object newValue = value;
        if (value is DateTime)
        {
            var dt = (DateTime)value;
            // A TimeOnly value keeps only hours, minutes and seconds on DateTime.MinValue's day,
            // so 14:05:09.250 on any date becomes 14:05:09 with no date part.
            if (_fieldType == SupportedEsriFieldType.TimeOnly)
            {
                var dtMin = DateTime.MinValue;
                newValue = new DateTime(dtMin.Year, dtMin.Month, dtMin.Day, dt.Hour, dt.Minute, dt.Second);
            }
            else
            {
                // Other DateTime values, and DateTimeOffset values below, go through the Truncate
                // extension with one millisecond's worth of ticks.
                newValue = dt.Truncate(TimeSpan.TicksPerMillisecond);
            }
        }
        else if (value is DateTimeOffset)
        {
            var dtoffset = (DateTimeOffset)value;
            newValue = dtoffset.Truncate(TimeSpan.TicksPerMillisecond);
        }

        return newValue;
    }

    /// <summary>
    /// The visible collection is cleared and refilled in place, so bound views keep the same
    /// instance; the cache keeps the column names to restore after a literal or expression source.
    /// </summary>
    private void ToggleItemNames()
    {
        if (_valueSource == PropertyValueSourceType.IsColumn)
        {
            _availableColumnNames.Clear();
            _availableColumnNames.AddRange(_columnNamesCache);
            return;
        }

        if (_valueSource == PropertyValueSourceType.IsExpression)
        {
            _availableColumnNames.Clear();
            return;
        }

        if (_valueSource == PropertyValueSourceType.IsValue)
        {
            _availableColumnNames.Clear();
        }
    }

    private ICommand _toggleItemTypeSourceCommand;
    public ICommand ToggleItemTypeSourceCommand
    {
        get
        {
            if (_toggleItemTypeSourceCommand == null)
            {
                // Created once on first use; the parameter must be a boxed
                // PropertyValueSourceType, and any other parameter is ignored.
                _toggleItemTypeSourceCommand = new ArcGIS.Desktop.Framework.RelayCommand(
                    (p) =>
                    {
                        if (p is PropertyValueSourceType)
                        {
                            PropertyValueSourceType type = (PropertyValueSourceType)p;
                            this.ValueSource = type;
                        }
                    },
                    () => true, true, true);
            }

            return _toggleItemTypeSourceCommand;
        }
    }

    public bool HasAggregatedProperties
    {
        get => _aggregatedProperties.Count > 0;
    }

    public bool QueryAllAggregatedProperties(Predicate<PropertyInfoModel> predicate)
    {
        // Returns true when there are no aggregated properties, because All is true for an empty
        // list.
        return _aggregatedProperties.All(prop => predicate(prop));
    }

    /// <summary>
    /// Adds with no duplicate check, so a property added twice receives each forwarded value twice.
    /// </summary>
    public void AddAggregatedProperties(List<PropertyInfoModel> aggregatedProperties)
    {
        foreach (var property in aggregatedProperties)
        {
            _aggregatedProperties.Add(property);
        }
    }

    public void AddAggregatedProperty(PropertyInfoModel aggregatedProperty)
    {
        _aggregatedProperties.Add(aggregatedProperty);
    }

    public List<PropertyInfoModel> GetAggregatedProperties()
    {
        // Returns a copy, so callers cannot change the internal list through it.
        return _aggregatedProperties.ToList();
    }

    public void ClearAggregatedProperties()
    {
        // Stops forwarding only; former aggregated properties keep the values they last received.
        _aggregatedProperties.Clear();
    }

    public bool ContainsAggregatedProperty(PropertyInfoModel property)
    {
        // Uses the list's default equality for PropertyInfoModel.
        return _aggregatedProperties.Contains(property);
    }
    #endregion Private Members
}
