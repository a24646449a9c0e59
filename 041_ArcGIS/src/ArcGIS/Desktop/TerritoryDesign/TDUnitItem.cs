/*
 * Wraps one ETDMeasureUnits value together with a localized display name that the constructor
 * looks up in the ActiveLevelSettingsDialogViewRes resources, so a unit list can show readable
 * text while items are compared only by their enum value. Equality and hashing use Unit alone, so
 * two items built from the same unit can stand in for each other in collections and selections.
 * ToString returns the localized name for display.
 */
using System;
using seldaRex;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;

namespace ArcGIS.Desktop.TerritoryDesign
{
    public class TDUnitItem : IEquatable<TDUnitItem>
    {
        #region Properties
        /// <summary>
        /// Set once in the constructor's switch. An enum value that the switch does not list leaves
        /// it null.
        /// </summary>
        public string UnitName { get; }
        public ETDMeasureUnits Unit { get; }
        #endregion
        public TDUnitItem(ETDMeasureUnits unit)
        {
            Unit = unit;
            // The time units (days through seconds) use resources with the same
            // DistanceParametersMeasureUnits_ prefix as the length and angle units. There is no
            // default branch, so any other value leaves UnitName null.
            switch (unit)
            {
                case ETDMeasureUnits.esriTDMeasureUnits_Centimeters:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_Centimeters;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_DecimalDegrees:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_DecimalDegrees;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_Decimeters:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_Decimeters;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_Feet:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_Feet;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_Inches:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_Inches;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_Kilometers:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_Kilometers;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_Meters:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_Meters;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_Miles:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_Miles;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_NauticalMiles:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_NauticalMiles;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_Yards:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_Yards;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_Days:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_Days;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_Hours:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_Hours;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_Minutes:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_Minutes;
                    break;
                case ETDMeasureUnits.esriTDMeasureUnits_Seconds:
                    UnitName = ActiveLevelSettingsDialogViewRes
                        .DistanceParametersMeasureUnits_Seconds;
                    break;
            }
        }
        #region Object Overrides
        /// <summary>
        /// Compares units only, not UnitName, and a null argument gives false. Example: two items
        /// built from esriTDMeasureUnits_Feet are equal even though each resolved its name
        /// separately.
        /// </summary>
        public bool Equals(TDUnitItem other) => other != null && other.Unit == Unit;
        public override bool Equals(object obj) => Equals(obj as TDUnitItem);
        /// <summary>
        /// Hashes the enum alone so that it agrees with Equals; items that are equal by Unit always
        /// produce the same hash.
        /// </summary>
        public override int GetHashCode() => Unit.GetHashCode();
        /// <summary>
        /// Returns the localized name. This is the text list and combo-box controls show when no
        /// template is set, and it is null for a unit that has no case above.
        /// </summary>
        public override string ToString() => UnitName;
        #endregion
    }
}
