/*
 * Holds one editable provenance field for a knowledge graph property view: its name, value, field
 * type, editing flags and an optional coded-value domain. It also exposes a display string and
 * date, time and offset views of the value. Setting Value raises a notification for ValueString,
 * asks the Parent to validate unless the parent row shows differing values, and hands the property
 * to BulkUpdateHelper when bulk updating is enabled. SilentUpdateValue sets a value with bulk
 * updating switched off and marks the property dirty. The coded value, its description and Value
 * are kept in step: CurrentCodedValue writes all three, and InitializeDomain looks the coded value
 * up from Value.
 */
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Desktop.Core;
using quaraRel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class ProvenanceProperty : PropertyChangedBase
    {
        private string _name;
        private object _value;
        private esriFieldType _type;
        private bool _isReadOnly;
        private bool _isSystemMaintained;
        private bool _isNullAllowed;
        private bool _isRequired;
        /// <summary>
        /// Keeps BulkUpdateHelper.CanBulkUpdate as it was before SuspendBulkUpdate(true), so that
        /// SuspendBulkUpdate(false) can restore it.
        /// </summary>
        private bool _bulkUpdateSuspended;
        private bool _isDirty;
        private DomainDataHolder _domainDataHolder;
        /// <summary>
        /// Copied from the holder by InitializeDomain and left unchanged when the holder becomes
        /// null.
        /// </summary>
        internal string _domainName;
        private bool _showDomainCodeDescription;
        private CodedValueInfoModel _currentCodedValue;
        private string _currentCodedValueDescription;
        private object _defaultValue;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        public bool ShowDate => Utilities.ShowDate(_type);
        public bool ShowTime => Utilities.GetShowTime(_type);
        public bool ShowOffset => _type == esriFieldType.esriFieldTypeTimestampOffset;
        public bool ShowMilliseconds => Utilities.GetShowMilliseconds(_type);
        /// <summary>
        /// Checks run in this order: the coded-value description, then an edited value, then the
        /// differing-values text for the parent's property name, comment and instance id fields and
        /// for aggregated differences, then the raw text on a differing-values row, then the plain
        /// value. For example, an unedited Comment field whose parent reports HasDifferentComment
        /// shows Resources.DifferentValues whatever Value holds.
        /// </summary>
        public string ValueString
        {
            get
            {
                // display domain description
                if (ShowDomainCodeDescription && DomainDataHolder?.HasCodedValueDomain == true && CurrentCodedValue != null)
                {
                    return CurrentCodedValueDescription;
                }

                // Because this runs before the differing-values checks, an edited entry is shown
                // even when the results it came from disagree.
                if (IsDirty)
                {
                    if (Value == DBNull.Value)
                    {
                        return Resources.Null;
                    }
                    if (_value?.ToString() == null)
                    {
                        return Resources.Null;
                    }
                    if (Utilities.GetValueStringIfValueIsTemporalType(Value, _type, out var valueString))
                    {
                        return valueString;
                    }
                    return _value?.ToString();
                }
                // display generic text if same provenance values are different between results.
                if (Parent.HasDifferentProperty && Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName)))
                {
                    return Resources.DifferentValues;
                }
                if (Parent.HasDifferentComment && Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Comment)))
                {
                    return Resources.DifferentValues;
                }
                if (Parent.HasDifferentInstanceID && Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.InstanceId)))
                {
                    return Resources.DifferentValues;
                }
                if (IsDifferentAggregatedValue)
                {
                    return Resources.DifferentValues;
                }
                // else display the ramaining different value
                if (Parent.IsDifferentProvenanceRow)
                {
                    return _value?.ToString() ?? "";
                }

                if (Value == DBNull.Value)
                {
                    return Resources.Null;
                }
                if (_value?.ToString() == null)
                {
                    return Resources.Null;
                }
                if (Utilities.GetValueStringIfValueIsTemporalType(Value, _type, out var returnString))
                {
                    return returnString;
                }
                return _value?.ToString();
            }
        }
        public object Value
        {
            get => _value;
            set
            {
                // The steps after this run on every set, even when the value is unchanged, because
                // the result of SetProperty is not checked. Bulk update runs after validation.
                SetProperty(ref _value, value);

                NotifyPropertyChanged(nameof(ValueString));

                // validate the value regardless the conventional validation error lists are populated or not.
                // the BulkUpdate method has already handled the bulk-updating scenario
                if (Parent?.IsDifferentProvenanceRow != true)
                {
                    Parent?.ValidateValue(this);
                }

                if (BulkUpdateHelper?.CanBulkUpdate == true)
                    BulkUpdateHelper?.BulkUpdate(this);
            }
        }
        /// <summary>
        /// The offset of a DateTimeOffset is dropped and its clock time kept. A DateOnly becomes
        /// midnight of that day, and a TimeOnly is placed on the earliest DateOnly. Any other value
        /// gives null.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                var value = Value;
                if (value is DateTimeOffset dto)
                {
                    return dto.DateTime;
                }
                if (value is DateTime dt)
                {
                    return dt;
                }
                if (value is DateOnly d)
                {
                    return d.ToDateTime(new TimeOnly());
                }
                if (value is TimeOnly t)
                {
                    return new DateOnly().ToDateTime(t);
                }
                return null;
            }
            // For timestamp-offset fields, a null date is ignored and any other date keeps the
            // current Offset, which is zero when there is none. For date, date-only and time-only
            // fields the value, null included, goes through Utilities.AsDate. Other field types
            // leave Value unchanged.
            set
            {
                if (Type == esriFieldType.esriFieldTypeTimestampOffset && value.HasValue)
                {
                    Value = new DateTimeOffset(value.GetValueOrDefault(), Offset.GetValueOrDefault());
                }
                if (Type == esriFieldType.esriFieldTypeDateOnly || Type == esriFieldType.esriFieldTypeTimeOnly || Type == esriFieldType.esriFieldTypeDate)
                {
                    Value = Utilities.AsDate(value);
                }
            }
        }
        public TimeSpan? Offset
        {
            get
            {
                var value = Value;
                if (value is DateTimeOffset dto)
                {
                    return dto.Offset;
                }
                return null;
            }
            set
            {
                // Combined with the current Date, which starts at the earliest date the offset allows
                // when there is none. DateTimeOffset throws unless the offset is whole minutes within ±14 hours.
                if (Type == esriFieldType.esriFieldTypeTimestampOffset && value.HasValue)
                {
                    var date = Date.GetValueOrDefault();
                    // For example, an offset of +02:00 with no current date moves the date to two
                    // hours past DateTime.MinValue.
                    if (value.Value > TimeSpan.Zero && date < DateTime.MinValue.Add(value.Value))
                    {
                        date = DateTime.MinValue.Add(value.Value);
                    }
                    Value = new DateTimeOffset(date, value.GetValueOrDefault());
                }
            }
        }
        public esriFieldType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => SetProperty(ref _isReadOnly, value);
        }
        public bool IsSystemMaintained
        {
            get => _isSystemMaintained;
            set => SetProperty(ref _isSystemMaintained, value);
        }
        public bool IsNullAllowed
        {
            get => _isNullAllowed;
            set => SetProperty(ref _isNullAllowed, value);
        }
        public bool IsRequired
        {
            get => _isRequired;
            set => SetProperty(ref _isRequired, value);
        }
        public IProvenancePropertyParent Parent { get; set; }
        public IBulkUpdateHelper BulkUpdateHelper { get; set; }
        public bool IsDifferentAggregatedValue { get; internal set; }
        /// <summary>
        /// Pass true to save the flag and switch bulk updating off, then false to restore it; calls
        /// must come in that order and in pairs. BulkUpdateHelper must be set.
        /// </summary>
        internal void SuspendBulkUpdate(bool v)
        {
            if (v)
            {
                _bulkUpdateSuspended = BulkUpdateHelper.CanBulkUpdate;
                BulkUpdateHelper.CanBulkUpdate = false;
            }
            else
            {
                BulkUpdateHelper.CanBulkUpdate = _bulkUpdateSuspended;
            }
        }
        /// <summary>
        /// Validation still runs through the Value setter, but the change is not bulk-applied. The
        /// matching coded value is written straight to the fields, so that the CurrentCodedValue
        /// setter does not write Value again.
        /// </summary>
        internal void SilentUpdateValue(object value)
        {
            SuspendBulkUpdate(true);
            Value = value;
            IsDirty = true;
            NotifyPropertyChanged(nameof(ValueString));
            if (DomainDataHolder != null && DomainDataHolder.HasCodedValueDomain)
            {
                // The first code whose value Equals the new Value is taken; when none matches, the
                // coded value and its description both become null.
                _currentCodedValue = DomainDataHolder.CodedValues.FirstOrDefault(c => c.Value.Equals(Value));
                _currentCodedValueDescription = _currentCodedValue?.Description;
                NotifyPropertyChanged(nameof(ValueString));
            }
            SuspendBulkUpdate(false);
        }
        public bool IsDirty
        {
            get => _isDirty;
            set => SetProperty(ref _isDirty, value);
        }
        public DomainDataHolder DomainDataHolder
        {
            get => _domainDataHolder;
            set
            {
                // InitializeDomain runs only when a different holder is assigned.
                if (SetProperty(ref _domainDataHolder, value))
                {
                    InitializeDomain();
                }
            }
        }
        /// <summary>
        /// Clears the coded value and description when there is no holder. Otherwise it records the
        /// domain name and, for coded-value domains, picks the code that matches the current Value;
        /// other domain kinds are not looked at.
        /// </summary>
        internal void InitializeDomain()
        {
            if (_domainDataHolder == null)
            {
                _currentCodedValue = null;
                _currentCodedValueDescription = null;
                NotifyPropertyChanged(nameof(DomainDataHolder));
                return;
            }

            _domainName = _domainDataHolder.DomainName;
            if (_domainDataHolder.HasCodedValueDomain)
            {
                _currentCodedValue = _domainDataHolder.CodedValues.FirstOrDefault(c => c.Value.Equals(Value));
                _currentCodedValueDescription = _currentCodedValue?.Description;
            }
            // Do not Initialize other domains (range) because the domain control is for editing,
            // otherwise the default preview text of the editing control would show the min and max values of the domain.

            NotifyPropertyChanged(nameof(DomainDataHolder));
        }
        /// <summary>
        /// Sets only the field: the description and Value are not updated, and no notification is
        /// raised.
        /// </summary>
        internal void SetCurrentCodedValueSilent(CodedValueInfoModel currentCodedValue)
        {
            _currentCodedValue = currentCodedValue;
        }
        public bool ShowDomainCodeDescription
        {
            get => _showDomainCodeDescription;
            set => SetProperty(ref _showDomainCodeDescription, value);
        }
        /// <summary>
        /// The description is set before Value, so the ValueString notification raised by the Value
        /// setter already reads the new description. Setting null also sets Value to null.
        /// </summary>
        public CodedValueInfoModel CurrentCodedValue
        {
            get => _currentCodedValue;
            set
            {
                // avoid the recursive update between value and description
                _currentCodedValue = value;
                CurrentCodedValueDescription = _currentCodedValue?.Description;
                Value = _currentCodedValue?.Value;
            }
        }
        public string CurrentCodedValueDescription
        {
            get => _currentCodedValueDescription;
            set
            {
                _currentCodedValueDescription = value;
                // The notification is raised even when the text has not changed.
                NotifyPropertyChanged();
            }
        }
        public object DefaultValue
        {
            get => _defaultValue;
            set => SetProperty(ref _defaultValue, value);
        }
        /// <summary>
        /// Parses the display text rather than the raw value, so a coded-value description or
        /// Resources.DifferentValues is what gets tested.
        /// </summary>
        public bool HasHyperlink => Uri.TryCreate(ValueString, UriKind.Absolute, out var uri) &&
            TableHyperlinkHelper.IsSafeUri(uri, true);
    }
}
