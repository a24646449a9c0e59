using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Base;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema
{
    /// <summary>
    /// A field of the inspection schema: its name, type, whether a value is required, its coded value
    /// domain (the symbolized field colours features by it) and its defaults ("current_date" for date fields).
    /// </summary>
    internal class InspectionFeatureAttribute : InspectionEntityWithId
    {
        private string _name;
        private InspectionFieldAttributeType _fieldType;
        private bool _isRequired;
        private bool _isSymbolizedField;
        private readonly BulkObservableCollection<DefineInspectionFieldDomainEntity> _domain = new BulkObservableCollection<DefineInspectionFieldDomainEntity>();

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public InspectionFieldAttributeType FieldType
        {
            get => _fieldType;
            set
            {
                // A field's first type is set as it is made; later changes are announced.
                bool typed = _fieldType != null;
                if (SetProperty(ref _fieldType, value) && typed)
                {
                    NotifyPropertyChanged(nameof(DateEnabledField));
                    InspectionViewerFieldModifiedEvent.Publish(this, InspectionFieldModifiedHint.TypeChanged);
                }
            }
        }

        public bool IsRequired
        {
            get => _isRequired;
            set => SetProperty(ref _isRequired, value);
        }

        /// <summary>Setting it announces the field as the one whose domain symbolizes the features.</summary>
        public bool IsSymbolizedField
        {
            get => _isSymbolizedField;
            set
            {
                if (SetProperty(ref _isSymbolizedField, value))
                    InspectionSymbolizedDomainFieldChangedEvent.Publish(this);
            }
        }

        public bool DateEnabledField => InspectionSchemaUtil.DateFieldTypes.Contains(FieldType);

        public IReadOnlyList<DefineInspectionFieldDomainEntity> Domain => _domain;

        public JObject Defaults { get; } = new JObject();

        internal void AddDomainEntry(int value, string name, Color color)
        {
            var entry = new DefineInspectionFieldDomainEntity { Value = value, Name = name, Color = CIMColor.CreateRGBColor(color.R, color.G, color.B) };
            _domain.Add(entry);
            InspectionViewerDomainModifiedEvent.Publish(entry);
        }

        internal void RemoveDomainEntry(DefineInspectionFieldDomainEntity entry)
        {
            if (entry != null && _domain.Remove(entry))
                InspectionViewerDomainModifiedEvent.Publish(entry);
        }

        /// <summary>Orders the domain's entries by their code.</summary>
        internal void SortDomain(bool isDescending)
        {
            var sorted = isDescending ? _domain.OrderByDescending(x => x.Value).ToList() : _domain.OrderBy(x => x.Value).ToList();
            _domain.IsNotificationSuspended = true;
            _domain.Clear();
            _domain.AddRange_FireReset(sorted);
            _domain.IsNotificationSuspended = false;
        }
    }

    /// <summary>
    /// The value an inspection entry gives a field (by the field's id; its type is the field's in the
    /// current schema). A change of value is announced while the value is evented.
    /// </summary>
    internal class DefineInspectionFieldEntity : PropertyChangedBase
    {
        private readonly bool _isWholeNumberSetting;
        private object _value;

        internal DefineInspectionFieldEntity(bool isWholeNumberSetting)
        {
            _isWholeNumberSetting = isWholeNumberSetting;
        }

        public string FieldId { get; set; }

        internal bool Evented { get; set; } = true;

        private InspectionFeatureAttribute Field =>
            InspectionController.Instance.GetCurrentInspectionSchema()?.InspectionFields.FirstOrDefault(x => x.Id == FieldId);

        public InspectionFieldAttributeType FieldType => Field?.FieldType;

        /// <summary>Whole-number settings keep an integer field's value whole.</summary>
        public object Value
        {
            get => _value;
            set
            {
                if (_isWholeNumberSetting && IsIntegerValueType && value is double d)
                    value = (int)Math.Round(d);
                if (SetProperty(ref _value, value))
                {
                    NotifyPropertyChanged(nameof(HasValue));
                    if (Evented)
                        InspectionViewerFieldValueModifiedEvent.Publish(this);
                }
            }
        }

        public bool HasValue => _value != null && !(_value is string s && string.IsNullOrWhiteSpace(s));

        public bool IsDoubleValueType => FieldType == InspectionSchemaUtil.FieldTypeFloat;

        public bool IsIntegerValueType => FieldType == InspectionSchemaUtil.FieldTypeInteger;

        /// <summary>A field with coded values takes one of its domain's codes.</summary>
        public bool IsDomainValueType => Field?.Domain.Count > 0;

        /// <summary>The field's type changed: the value entered for the old type no longer holds.</summary>
        internal void FieldTypeChanged()
        {
            Value = null;
            NotifyPropertyChanged(nameof(FieldType));
            NotifyPropertyChanged(nameof(IsDoubleValueType));
            NotifyPropertyChanged(nameof(IsIntegerValueType));
            NotifyPropertyChanged(nameof(IsDomainValueType));
        }
    }

    /// <summary>
    /// A coded value of a field's domain: its code, display name and the colour features with it take
    /// (kept as the symbol colour they are drawn in).
    /// </summary>
    internal class DefineInspectionFieldDomainEntity : PropertyChangedBase
    {
        private string _name;

        public int Value { get; set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public CIMColor Color { get; set; }
    }

    /// <summary>
    /// The inspection state of the images after their depth maps were computed; so far only handed
    /// on in the viewer's events.
    /// </summary>
    internal class InspectionImagesState
    {
    }
}
