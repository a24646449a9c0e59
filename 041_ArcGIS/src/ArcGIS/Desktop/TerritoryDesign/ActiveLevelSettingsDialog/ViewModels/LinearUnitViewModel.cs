/*
 * Holds an editable distance as text plus a linear unit. The setters mark the model dirty when
 * SetProperty reports a change, and Value is also validated. GetErrorMessage rejects text that
 * does not parse as a double, and it rejects negative numbers. SetValue and SetUnits load from a
 * double and a unit enum through the same setters, so loading also marks the model dirty.
 * EsriUnitItem pairs a unit enum with a localized display name and compares by the enum alone,
 * which lets a newly built item match one already in a list.
 */
using System;
using esriSystem = braroZo;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    public class LinearUnitViewModel : NamedPropertryViewModel
    {
        private string _value;
        private EsriUnitItem _unit;

        internal LinearUnitViewModel(string propertyName)
            : base(propertyName)
        {
        }

        public string Value
        {
            get { return _value; }
            set
            {
                // Validation and the dirty flag run only when SetProperty reports a change, so
                // setting the same text again does neither.
                if (SetProperty<string>(ref _value, value))
                {
                    ValidateProperty("Value");
                    IsDirty = true;
                }
            }
        }

        public EsriUnitItem Unit
        {
            get { return _unit; }
            set {
                if (SetProperty<EsriUnitItem>(ref _unit, value))
                {
                    IsDirty = true;
                }
            }
        }

        internal void SetValue(double value)
        {
            // This formats with the current culture, the same culture double.TryParse uses in
            // GetErrorMessage, so a loaded number reads back as valid.
            Value = value.ToString();
        }

        internal void SetUnits(esriSystem.esriUnits units)
        {
            Unit = new EsriUnitItem(units);
        }

        protected override string GetErrorMessage(string propertyName)
        {
            if (propertyName == "Value")
            {
                double value;
                // Null or empty text fails here too. For example, "abc" gives the not-a-number
                // message, "-2.5" gives the negative-value message, and "0" or "12.5" gives no
                // error.
                if (!double.TryParse(Value, out value))
                {
                    return ActiveLevelSettingsDialogViewRes.NotANumberError;
                }
                if (value < 0)
                {
                    return ActiveLevelSettingsDialogViewRes.DistancePropertyError_ValueZeroGreatThanZero;
                }
            }
            // An empty string means no error, also for every property other than Value.
            return string.Empty;
        }
    }

    public class EsriUnitItem : IEquatable<EsriUnitItem>
    {
        public EsriUnitItem(esriSystem.esriUnits unit)
        {
            Unit = unit;
            // Any unit without a case leaves UnitName null, and ToString then returns null for
            // that item.
            switch (Unit)
            {
                case esriSystem.esriUnits.esriCentimeters:
                    UnitName = ActiveLevelSettingsDialogViewRes.DistanceParametersMeasureUnits_Centimeters;
                    break;
                case esriSystem.esriUnits.esriDecimalDegrees:
                    UnitName = ActiveLevelSettingsDialogViewRes.DistanceParametersMeasureUnits_DecimalDegrees;
                    break;
                case esriSystem.esriUnits.esriDecimeters:
                    UnitName = ActiveLevelSettingsDialogViewRes.DistanceParametersMeasureUnits_Decimeters;
                    break;
                case esriSystem.esriUnits.esriFeet:
                    UnitName = ActiveLevelSettingsDialogViewRes.DistanceParametersMeasureUnits_Feet;
                    break;
                case esriSystem.esriUnits.esriInches:
                    UnitName = ActiveLevelSettingsDialogViewRes.DistanceParametersMeasureUnits_Inches;
                    break;
                case esriSystem.esriUnits.esriKilometers:
                    UnitName = ActiveLevelSettingsDialogViewRes.DistanceParametersMeasureUnits_Kilometers;
                    break;
                case esriSystem.esriUnits.esriMeters:
                    UnitName = ActiveLevelSettingsDialogViewRes.DistanceParametersMeasureUnits_Meters;
                    break;
                case esriSystem.esriUnits.esriMiles:
                    UnitName = ActiveLevelSettingsDialogViewRes.DistanceParametersMeasureUnits_Miles;
                    break;
                case esriSystem.esriUnits.esriMillimeters:
                    UnitName = ActiveLevelSettingsDialogViewRes.DistanceParametersMeasureUnits_Millimeters;
                    break;
                case esriSystem.esriUnits.esriNauticalMiles:
                    UnitName = ActiveLevelSettingsDialogViewRes.DistanceParametersMeasureUnits_NauticalMiles;
                    break;
                case esriSystem.esriUnits.esriYards:
                    UnitName = ActiveLevelSettingsDialogViewRes.DistanceParametersMeasureUnits_Yards;
                    break;
                default:
                    break;
            }
        }
        public string UnitName { get; }
        public esriSystem.esriUnits Unit { get; }

        /// <summary>
        /// GetHashCode and Equals(object) are overridden to match, so hash-based collections and
        /// non-generic comparisons also compare by unit.
        /// </summary>
        public bool Equals(EsriUnitItem other)
        {
            // A null argument is never equal, and two separate instances built from the same unit
            // are equal.
            return other != null && Unit == other.Unit;
        }

        public override bool Equals(object obj)
        {
            // The as cast yields null for any other type, so such objects compare unequal.
            return Equals(obj as EsriUnitItem);
        }

        public override int GetHashCode()
        {
            return Unit.GetHashCode();
        }

        public override string ToString()
        {
            return UnitName;
        }
    }
}
