/*
 * Preference model for route processing. It records which of the concatenate, hide-overlaps and
 * offset operations to apply, the offset distance, and the tables and field lists used for ATS
 * routes, routes and cartography. Every setter stores its value and passes the property name and
 * new value to CacheFieldValue from the base model. CheckIfComplete adds two rules to the base
 * check. A preference counts as complete only when at least one operation is on and an enabled
 * offset has a positive distance.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Aviation.Models.Preferences
{
    class ProcessRoutePreference : PreferenceModel
    {
        public ProcessRoutePreference()
        {

        }

        bool _Concatenate;
        bool _HideOverlaps;
        bool _Offset;
        double _OffsetValue;

        List<string> _ATSRoutesC_Fields;

        List<string> _ATSRoutes_Fields;

        string _Route_Table;

        List<string> _Route_Fields;

        string _Carto_Table;

        List<string> _Carto_Fields;

        /// <summary>
        /// Concatenate and Offset carry no JsonPropertyName, so their JSON names follow the
        /// serializer's default for the property name, unlike the explicit lower-case names on the
        /// other properties.
        /// </summary>
        public bool Concatenate
        {
            get
            {
                return _Concatenate;
            }
            set
            {
                _Concatenate = value;
                CacheFieldValue("Concatenate", value);
            }
        }

        [JsonPropertyName("hideoverlaps")]
        public bool HideOverlaps
        {
            get
            {
                return _HideOverlaps;
            }
            set
            {
                _HideOverlaps = value;
                CacheFieldValue("HideOverlaps", value);
            }
        }

        public bool Offset
        {
            get
            {
                return _Offset;
            }
            set
            {
                _Offset = value;
                CacheFieldValue("Offset", value);
            }
        }

        [JsonPropertyName("offsetvalue")]
        public double OffsetValue
        {
            get
            {
                return _OffsetValue;
            }
            set
            {
                _OffsetValue = value;
                CacheFieldValue("OffsetValue", value);
            }
        }

        [JsonPropertyName("atsroute_c")]
        public List<string> ATSRoutesC_Fields
        {
            // An empty list reads back as null, the same as an unset one, so readers and
            // serialization see no difference between the two; the other field-list getters behave
            // the same way.
            get
            {
                if (_ATSRoutesC_Fields?.Count > 0)
                {
                    return _ATSRoutesC_Fields;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // The setter keeps and caches the list exactly as given, empty or not; only the
                // getter maps an empty list to null.
                _ATSRoutesC_Fields = value;
                CacheFieldValue("ATSRoutesC_Fields", value);
            }
        }

        [JsonPropertyName("atsroute")]
        public List<string> ATSRoutes_Fields
        {
            get
            {
                if (_ATSRoutes_Fields?.Count > 0)
                {
                    return _ATSRoutes_Fields;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                _ATSRoutes_Fields = value;
                CacheFieldValue("ATSRoutes_Fields", value);
            }
        }

        [JsonPropertyName("route_table")]
        public string Route_Table
        {
            get
            {
                return _Route_Table;
            }
            set
            {
                _Route_Table = value;
                CacheFieldValue("Route_Table", value);
            }
        }

        [JsonPropertyName("route_fields")]
        public List<string> Route_Fields
        {
            get
            {
                if (_Route_Fields?.Count > 0)
                {
                    return _Route_Fields;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                _Route_Fields = value;
                CacheFieldValue("Route_Fields", value);
            }
        }

        [JsonPropertyName("carto_table")]
        public string Carto_Table
        {
            get
            {
                return _Carto_Table;
            }
            set
            {
                _Carto_Table = value;
                CacheFieldValue("Carto_Table", value);
            }
        }

        [JsonPropertyName("carto_fields")]
        public List<string> Carto_Fields
        {
            get
            {
                if (_Carto_Fields?.Count > 0)
                {
                    return _Carto_Fields;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                _Carto_Fields = value;
                CacheFieldValue("Carto_Fields", value);
            }
        }

        /// <summary>
        /// All three checks must pass. E.g. Offset on with OffsetValue 0 fails even if other
        /// options are on, while HideOverlaps on with Offset off passes whatever OffsetValue holds.
        /// </summary>
        protected override bool CheckIfComplete()
        {
            return base.CheckIfComplete() && AtLeastOneChecked() && OffsetValueCheck();
        }

        private bool AtLeastOneChecked()
        {
            return HideOverlaps || Concatenate || Offset;
        }

        private bool OffsetValueCheck()
        {
            // A distance is required only when Offset is on, and then it must be greater than
            // zero, so negative values fail too.
            return !Offset || OffsetValue > 0;
        }
    }
}
