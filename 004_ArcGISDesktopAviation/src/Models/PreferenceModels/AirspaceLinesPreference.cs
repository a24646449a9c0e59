using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Aviation.Utilities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.Models.PreferenceModels
{
    /// <summary>
    /// Settings for generating airspace lines; the _Original values are the baseline for Modified
    /// and UndoChanges.
    /// </summary>
    internal class AirspaceLinesPreference : PreferenceModel
    {
        #region MemberVariables
        private List<string> _OriginalTypes;
        private List<string> _OriginalLabels;
        private string _OriginalFilter;
        private double _OriginalClusterTolerance;
        private esriUnits _OriginalMeasurementType;
        private bool _Modified = false;
        #endregion

        #region Constructors

        public AirspaceLinesPreference(Preference p = null) : base(p)
        {
            _Type = PreferenceType.AirspaceLines;
            // The originals are set to the defaults so a new preference compares as unmodified.
            _OriginalFilter = Filter = string.Empty;
            _OriginalClusterTolerance = ClusterTolerance = 0.005;
            _OriginalMeasurementType = MeasurementType = esriUnits.esriDecimalDegrees;
            Types = new List<string>();
            Labels = new List<string>();

            _OriginalTypes = new List<string>(Types);
            _OriginalLabels = new List<string>(Labels);

            if (p != null && !string.IsNullOrWhiteSpace(p.JSON))
                LoadFromJSON();
        }

        /// <summary>
        /// This constructor sets no filter default; without JSON the filter and its original stay null.
        /// </summary>
        public AirspaceLinesPreference(string json, string description, int oid) : base(json, description, oid)
        {
            Types = new List<string>();
            Labels = new List<string>();
            _OriginalTypes = new List<string>(Types);
            _OriginalLabels = new List<string>(Labels);

            if (!string.IsNullOrWhiteSpace(json))
                LoadFromJSON();
        }

        #endregion

        #region Properties

        /// <summary>
        /// A list of airspace types/classifications to filter airspace line work into airspace areas.
        /// </summary>
        public List<string> Types { get; private set; }

        /// <summary>
        /// A list of major airspace labels to for line work identification.
        /// </summary>
        public List<string> Labels { get; private set; }

        /// <summary>
        /// A filter defintion used to build a SQL query to find chart line work used to build airspace areas.
        /// </summary>
        public string Filter { get; private set; }

        /// <summary>
        /// The cluster tolesrance used to build airspace areas.
        /// </summary>
        public double ClusterTolerance { get; private set; }

        /// <summary>
        /// The measurement type used to build airspace areas.
        /// </summary>
        public esriUnits MeasurementType { get; private set; }

        /// <summary>
        /// Flag, indicating if the preference has been modified.
        /// </summary>
        public bool Modified { get { return _Modified; } }

        #endregion

        private void LoadFromJSON()
        {
            Filter = JSONObj.Value<string>("filter");
            ClusterTolerance = JSONObj.Value<double>("clustertolerance");
            esriUnits MType;
            // If "units" is missing or unknown, TryParse leaves MType at default(esriUnits).
            Enum.TryParse(JSONObj.Value<string>("units"), out MType);
            MeasurementType = MType;
            AddArrayToCollection(JSONObj, "types", Types);
            AddArrayToCollection(JSONObj, "labels", Labels);

            _OriginalFilter = Filter;
            _OriginalClusterTolerance = ClusterTolerance;
            _OriginalMeasurementType = MeasurementType;
            _OriginalTypes = new List<string>(Types);
            _OriginalLabels = new List<string>(Labels);
        }

        /// <summary>
        /// The filter comparison ignores case; the list comparison is done by
        /// Utils.CompareStringLists.
        /// </summary>
        private void CheckIfModified()
        {
            if (!string.Equals(Filter, _OriginalFilter, StringComparison.OrdinalIgnoreCase) ||
            ClusterTolerance != _OriginalClusterTolerance ||
            MeasurementType != _OriginalMeasurementType ||
            !Utils.CompareStringLists(Types, _OriginalTypes) ||
            !Utils.CompareStringLists(Labels, _OriginalLabels))

                _Modified = true;
            else
                _Modified = false;
        }

        public void SetFilter(string value)
        {
            Filter = value;
            CheckIfModified();
        }

        public void SetClusterTolerance(double value)
        {
            ClusterTolerance = value;
            CheckIfModified();
        }

        public void SetMeasurementType(esriUnits value)
        {
            MeasurementType = value;
            CheckIfModified();
        }

        public void AddType(string value)
        {
            // Duplicates are checked ignoring case before adding.
            if (!Types.Any(o => o.Equals(value, StringComparison.OrdinalIgnoreCase)))
                Types.Add(value);

            CheckIfModified();
        }

        public void RemoveType(string value)
        {
            // The match test ignores case, and entries that differ only in case are removed.
            if (Types.Any(o => o.Equals(value, StringComparison.OrdinalIgnoreCase)))
                Types.RemoveAll(o => o.Equals(value, StringComparison.OrdinalIgnoreCase));

            CheckIfModified();
        }

        public void AddLabel(string value)
        {
            if (!Labels.Any(o => o.Equals(value, StringComparison.OrdinalIgnoreCase)))
                Labels.Add(value);

            CheckIfModified();
        }

        public void RemoveLabel(string value)
        {
            if (Labels.Any(o => o.Equals(value, StringComparison.OrdinalIgnoreCase)))
                Labels.RemoveAll(o => o.Equals(value, StringComparison.OrdinalIgnoreCase));
            CheckIfModified();
        }

        /// <summary>
        /// Lists are copied so the originals stay unchanged by later edits; Modified is then
        /// recomputed.
        /// </summary>
        public void UndoChanges()
        {
            Filter = _OriginalFilter;
            ClusterTolerance = _OriginalClusterTolerance;
            MeasurementType = _OriginalMeasurementType;
            Types = new List<string>(_OriginalTypes);
            Labels = new List<string>(_OriginalLabels);
            CheckIfModified();
        }
    }
}
