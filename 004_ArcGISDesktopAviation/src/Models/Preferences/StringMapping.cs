/*
 * Editable key/value string pair that remembers the values it was created with, so Modified can
 * report whether either has changed since.
 */
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Text.Json;

namespace ArcGIS.Desktop.Aviation.Models.Preferences
{
    class StringMapping
    {
        string _Original_Key;
        string _Original_Value;
        string _Key;
        string _Value;

        /// <summary>
        /// This form leaves the originals null while Key and Value start empty. Null and empty do
        /// not compare equal, so such a mapping reports Modified as true from the start.
        /// </summary>
        public StringMapping()
        {
            _Key = "";
            _Value = "";
        }

        public StringMapping(string k, string v)
        {
            _Original_Key = k;
            _Original_Value = v;
            _Key = k;
            _Value = v;
        }

        public bool Modified
        {
            get
            {
                // The comparison ignores case, so changing "RWY" to "rwy" does not count as a
                // modification, and setting both back to their originals clears the flag.
                if (string.Equals(_Original_Value, Value, StringComparison.OrdinalIgnoreCase) && string.Equals(_Original_Key, Key, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                return true;
            }
        }

        public string Key
        {
            get
            {
                return _Key;
            }
            set
            {
                _Key = value;
            }
        }

        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }
    }
}
