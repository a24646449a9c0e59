/*
 * Helpers that read, write and normalize the key/value array of a PropertySet, treating a null
 * array as empty. String lookups and updates match keys case-insensitively and return or report
 * only string values. A small extension lets a native property set add a key or overwrite it
 * through one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal static class PropertySetExtensions
    {
        internal static PropertySet QueryDefault()
        {
            // Gives a non-null, zero-length property array, so callers can compare or enumerate it
            // without null checks.
            return new PropertySet()                                         // empty connection props
                { PropertyArray = Array.Empty<PropertySetProperty>() };
        }

        // When a comparison is made, it needs to be after normalized against a valid default.
        internal static PropertySet QueryNormalized(this PropertySet subjectPropSet)
        {
            // This returns a new PropertySet that shares the same array, or an empty array when
            // the set or its array is null.
            var workPropArray = subjectPropSet?.PropertyArray ?? Array.Empty<PropertySetProperty>();
            return new PropertySet() { PropertyArray = workPropArray };
        }

        internal static Dictionary<string, object> QueryDictionary(this PropertySet subjectPropSet)
        {
            // Dictionary keys here are compared case-sensitively, unlike the lookups below. Two
            // properties with the same key make ToDictionary throw.
            return QueryNormalized(subjectPropSet).PropertyArray
                            .ToDictionary(static ps => ps.Key, static ps => ps.Value);
        }

        internal static int GetLength(this PropertySet connectionProps)
        {
            return connectionProps.PropertyArray?.Length ?? 0;
        }

        internal static string GetStringPropValue(this PropertySet connectionProps, string key)
        {
            // The match ignores case. A missing key, a null array or a non-string value all yield
            // null.
            var psp = connectionProps.PropertyArray?.FirstOrDefault((psp) => String.Equals(psp.Key, key, StringComparison.InvariantCultureIgnoreCase));
            string value = psp?.Value as string;
            return value;
        }

        /// <summary>
        /// Returns true only when a non-null string was stored that differs, case-sensitively, from
        /// the previous string value. A missing key is inserted at the front of a new array only
        /// when bCreateIfDoesntExist is set.
        /// </summary>
        internal static bool SetStringPropValue(this PropertySet connectionProps,
                                                string key,
                                                string stringValue,
                                                bool bCreateIfDoesntExist)   // adds the key if NOT present!
        {
            bool changed = false;
            var workPropArray = connectionProps.PropertyArray;
            var psp = workPropArray?.FirstOrDefault((psp) => String.Equals(psp.Key, key, StringComparison.InvariantCultureIgnoreCase));

            if (psp == null)
            {
                if (!bCreateIfDoesntExist)
                    return false;

                // Add property to the array of properties.
                psp = new PropertySetProperty() { Key = key, Value = stringValue };

                if (workPropArray == null)
                    workPropArray = new PropertySetProperty[] { psp };
                else
                {
                    var list = workPropArray.ToList();
                    list.Insert(0, psp);
                    workPropArray = list.ToArray();
                }

                connectionProps.PropertyArray = workPropArray;

                // A new key with a null value is still added, but it is reported as unchanged.
                changed = stringValue != null;
            }
            else
            {
                // An existing entry set to null is overwritten with null, yet false is returned.
                if (stringValue == null)
                    changed = false;
                else
                    changed = !(psp.Value is string currentValue
                        && String.Equals(stringValue, currentValue, StringComparison.InvariantCulture));

                psp.Value = stringValue;
            }

            return changed;
        }
    }

    internal static class NativePropertySetExtensions
    {
        /// <summary>
        /// This checks for the key first, so the same call works whether or not the key already
        /// exists.
        /// </summary>
        internal static void SetValueEx(this INativePropertySet subjectPropSet, string key, object value)
        {
            if (!subjectPropSet.ContainsKey(key))                   // key not found?
                subjectPropSet.AddKeyValue(key, value);             // add key w/ value
            else
                subjectPropSet.SetValue(key, value);                // modify it's value
        }
    }
}
