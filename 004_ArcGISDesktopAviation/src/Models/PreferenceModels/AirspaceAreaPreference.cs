/*
 * Holds the settings for building airspace areas, read from a preference's JSON: a filter, high
 * and low levels, their units, a flight level override and a list of airspace types. LoadFromJSON
 * fills both the current values and a snapshot of originals from the same keys, so a freshly
 * loaded preference is unmodified. Every Set, Add and Remove method changes one value and then
 * calls CheckIfModified, which compares all current values with the snapshot. UndoChanges copies
 * the snapshot back. The base PreferenceModel constructor must have parsed the JSON into JSONObj
 * before LoadFromJSON runs.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.Models.PreferenceModels
{
    internal class AirspaceAreaPreference : PreferenceModel
    {
        #region MemberVariables
        /// <summary>
        /// Snapshot of Types, taken as a separate list copy so that later AddType and RemoveType
        /// calls on Types leave it unchanged.
        /// </summary>
        private List<string> _OriginalTypes;
        private string _OriginalFilter;
        private double _OriginalHighLevel;
        private double _OriginalLowLevel;
        private string _OriginalUnits;
        private string _OriginalairspaceAreaFLOverride;
        private bool _Modified = false;
        #endregion

        #region Constructors

        /// <summary>
        /// The defaults are assigned first and LoadFromJSON then overwrites them. A blank JSON
        /// string therefore gives an empty filter, levels 0 to 999 in FlightLevel units, no types
        /// and an override of None.
        /// </summary>
        public AirspaceAreaPreference(Preference p = null) : base(p)
        {
            _Type = PreferenceType.AirspaceArea;
            Filter = string.Empty;
            HighLevel = 999;
            LowLevel = 0.0;
            Units = "FlightLevel";
            Types = new List<string>();
            airspaceAreaFLOverride = "None";

            if(p != null && !string.IsNullOrWhiteSpace(p.JSON))
                LoadFromJSON();

        }

        /// <summary>
        /// Unlike the other constructor, this one assigns no defaults. Without JSON, Filter, Units
        /// and the override stay null and both levels stay 0. The type comes from the JSON through
        /// the base constructor.
        /// </summary>
        public AirspaceAreaPreference(string json, string description, int oid) : base(json, description, oid)
        {
            Types = new List<string>();
            
            if (!string.IsNullOrWhiteSpace(json))
                LoadFromJSON();
        }

        #endregion

        #region Properties

        /// <summary>
        /// A list of airspace types to include in the airspace areas being created from chart line work.
        /// </summary>
        public List<string> Types { get; private set; }

        /// <summary>
        /// A filter defintion used to build a SQL query to find and include chart line work used to build airspace areas.
        /// </summary>
        public string Filter { get; private set; }

        /// <summary>
        /// The high level value used in building airspace areas.
        /// </summary>
        public double HighLevel { get; private set; }

        /// <summary>
        /// The lower level value used in building airspace areas.
        /// </summary>
        public double LowLevel { get; private set; }

        /// <summary>
        /// The units used for heigh levels.
        /// </summary>
        public string Units { get; private set; }

        public string airspaceAreaFLOverride { get; private set; }

        /// <summary>
        /// Flag, indicating if the preference has been modified.
        /// </summary>
        public bool Modified { get { return _Modified; } }

        #endregion 

        private void LoadFromJSON()
        {
            Filter = JSONObj.Value<string>("filter");
            HighLevel = JSONObj.Value<double>("highlevel");
            LowLevel = JSONObj.Value<double>("lowlevel");
            Units = JSONObj.Value<string>("units");
            JToken airspaceAreaFLOverrideToken;
            // The override key is optional; when it is absent, the current value keeps what the
            // constructor gave it, which is None in the first constructor.
            if (JSONObj.TryGetValue("flightleveloverride", out airspaceAreaFLOverrideToken))
                airspaceAreaFLOverride = JSONObj.Value<string>("flightleveloverride");
            AddArrayToCollection(JSONObj, "types", Types);

            // The originals are read from the same keys as the current values, so right after
            // loading every comparison in CheckIfModified is equal and Modified stays false.
            _OriginalFilter = JSONObj.Value<string>("filter");
            _OriginalHighLevel = JSONObj.Value<double>("highlevel");
            _OriginalLowLevel = JSONObj.Value<double>("lowlevel");
            _OriginalUnits = JSONObj.Value<string>("units");
            // Without the override key, the original copies the current value, so the two compare
            // equal instead of the original being left unset.
            if (JSONObj.TryGetValue("flightleveloverride", out airspaceAreaFLOverrideToken))
                _OriginalairspaceAreaFLOverride = JSONObj.Value<string>("flightleveloverride");
            else
                _OriginalairspaceAreaFLOverride = airspaceAreaFLOverride;
            _OriginalTypes = new List<string>(Types);
        }

        /// <summary>
        /// Order is ignored and matching is case-sensitive. With originals A,B the list B,A counts
        /// as unchanged, while a,B counts as changed because Contains finds no a.
        /// </summary>
        private bool TypesCollectionChanged()
        {
            if (Types.Count != _OriginalTypes.Count)
                return true;

            foreach (string t in Types)
            {
                if (!_OriginalTypes.Contains(t))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// airspaceAreaFLOverride is compared too, so changing only the override sets Modified.
        /// </summary>
        private void CheckIfModified()
        {
            // All values are compared afresh on each call, so setting a value back to its original
            // clears the flag again. For example, SetHighLevel(500) then SetHighLevel(999) with an
            // original of 999 leaves Modified false.
            if (Filter != _OriginalFilter ||
                HighLevel != _OriginalHighLevel ||
                LowLevel != _OriginalLowLevel ||
                Units != _OriginalUnits ||
                airspaceAreaFLOverride != _OriginalairspaceAreaFLOverride ||
                TypesCollectionChanged())
                _Modified = true;
            else
                _Modified = false;
        }

        public void SetFilter(string value)
        {
            Filter = value;
            CheckIfModified();
        }

        public void SetHighLevel(double value)
        {
            HighLevel = value;
            CheckIfModified();
        }

        public void SetLowLevel(double value)
        {
            LowLevel = value;
            CheckIfModified();
        }

        public void SetUnits(string value)
        {
            Units = value;
            CheckIfModified();
        }

        public void SetAreaFLOverride(string value)
        {
            airspaceAreaFLOverride = value;
            CheckIfModified();
        }

        public void AddType(string value)
        {
            // Adding a name that already exists in any letter case is a no-op, but the modified
            // check still runs.
            if (!Types.Any(f => f.Equals(value, StringComparison.OrdinalIgnoreCase)))
                Types.Add(value);
            CheckIfModified();
        }

        public void RemoveType(string value)
        {
            // The match ignores case, so a value that differs only in case is removed.
            if (Types.Any(f => f.Equals(value, StringComparison.OrdinalIgnoreCase)))
                Types.Remove(Types.First(f => f.Equals(value, StringComparison.OrdinalIgnoreCase)));
            CheckIfModified();
        }

        public void UndoChanges()
        {
            Filter = _OriginalFilter;
            HighLevel = _OriginalHighLevel;
            LowLevel = _OriginalLowLevel;
            Units = _OriginalUnits;
            airspaceAreaFLOverride = _OriginalairspaceAreaFLOverride;
            // A new copy is assigned so that later edits to Types cannot alter the snapshot.
            // Afterwards CheckIfModified finds everything equal and clears the flag.
            Types = new List<string>(_OriginalTypes);
            CheckIfModified();
        }
    }
}
