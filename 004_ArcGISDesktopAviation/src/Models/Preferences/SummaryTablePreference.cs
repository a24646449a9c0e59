/*
 * Holds the settings for a summary-table preference: source and target tables, source fields, a
 * field map, key fields, a table list, a filter and a panels flag. Each setter stores the value in
 * its backing field and then passes the property name and value to the inherited CacheFieldValue,
 * so every assignment goes through that call, including those in the constructor. CheckIfComplete
 * adds its own requirements on top of the base check.
 */
using ArcGIS.Desktop.Core;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using static ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing;

namespace ArcGIS.Desktop.Aviation.Models.Preferences
{
    internal class SummaryTablePreference : PreferenceModel
    {
        /// <summary>
        /// Leaves every field unset; CheckIfComplete treats an unset FieldMap or KeyFields as
        /// incomplete.
        /// </summary>
        public SummaryTablePreference()
        {
            Type = PreferenceType.SummaryTable;
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor, because C# prefers the
        /// overload without optional parameters, so this one runs only when a Preference or an
        /// explicit null is passed.
        /// </summary>
        public SummaryTablePreference(Preference p = null)
          : base(p)
        {
            Type = PreferenceType.SummaryTable;
            // Assigning through the properties means each default also reaches CacheFieldValue;
            // SourceFields is not set here and stays null.
            this.SourceTable = "";
            this.TargetTable = "";
            this.Filter = "";
            this.FieldMap = new Dictionary<string, object>();
            this.Tables = new List<string>();
            this.KeyFields = new List<string>();
            this.Panels = false;
        }

        private string _SourceTable;
        [JsonPropertyName("source_table")]
        public string SourceTable
        {
            get => _SourceTable;
            set
            {
                _SourceTable = value;
                this.CacheFieldValue(nameof(SourceTable), value);
            }
        }

        private string _TargetTable;
        [JsonPropertyName("target_table")]
        public string TargetTable
        {
            get => _TargetTable;
            set
            {
                _TargetTable = value;
                this.CacheFieldValue(nameof(TargetTable), value);
            }
        }

        private List<string> _SourceFields;
        [JsonPropertyName("source_fields")]
        public List<string> SourceFields
        {
            get => _SourceFields;
            set
            {
                _SourceFields = value;
                this.CacheFieldValue(nameof(SourceFields), value);
            }
        }

        private Dictionary<string, object> _FieldMap;
        [JsonPropertyName("fieldmap")]
        public Dictionary<string, object> FieldMap
        {
            get => _FieldMap;
            set
            {
                _FieldMap = value;
                this.CacheFieldValue(nameof(FieldMap), value);
            }
        }

        private List<string> _KeyFields;
        [JsonPropertyName("key_fields")]
        public List<string> KeyFields
        {
            get => _KeyFields;
            set
            {
                _KeyFields = value;
                this.CacheFieldValue(nameof(KeyFields), value);
            }
        }

        private List<string> _Tables;
        /// <summary>
        /// Tables, Filter and Panels have no JsonPropertyName, so they serialize under the
        /// serializer's default naming for the property name.
        /// </summary>
        public List<string> Tables
        {
            get => _Tables;
            set
            {
                _Tables = value;
                this.CacheFieldValue(nameof(Tables), value);
            }
        }

        private string _Filter;
        public string Filter
        {
            get => _Filter;
            set
            {
                _Filter = value;
                this.CacheFieldValue(nameof(Filter), value);
            }
        }

        private bool _Panels;
        public bool Panels
        {
            get => _Panels;
            set
            {
                _Panels = value;
                this.CacheFieldValue(nameof(Panels), value);
            }
        }

        protected override bool CheckIfComplete()
        {
            // Count?.> 0 is false when the collection is null, because null > 0 evaluates to
            // false, so a null or empty FieldMap or KeyFields (e.g. KeyFields = new
            // List<string>()) makes the preference incomplete, as does a whitespace-only table
            // name; SourceFields, Tables, Filter and Panels do not affect the result.
            if (base.CheckIfComplete() &&
                !string.IsNullOrWhiteSpace(this.SourceTable) &&
                !string.IsNullOrWhiteSpace(this.TargetTable) &&
                (this.FieldMap?.Count > 0) &&
                (this.KeyFields?.Count > 0))
            {
                return true;
            }
            return false;
        }
    }
}
