/*
 * Holds a string-to-string property table filled by a caller-supplied loader, which is either run
 * directly or awaited, and answers typed lookups that fall back to a given default. A load method
 * must run before any GetValue call, and loading again replaces the whole table.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
    //Functionality to load the configuration properties table using a loader method. The values can be queried
    //using GetValue with various types. The dictionary is not exposed directly on purpose.
    internal class ConfigurationProperties
    {
        /// <summary>
        /// Null until one of the load methods runs.
        /// </summary>
        private Dictionary<string, string> properties;

        internal async Task LoadPropertiesAsync(Func<Task<Dictionary<string, string>>> propertyLoader)
        {
            if (propertyLoader == null)
            {
                throw new ArgumentNullException("propertyLoader");
            }
            properties = await propertyLoader();
        }

        internal void LoadProperties(Func<Dictionary<string, string>> propertyLoader)
        {
            if (propertyLoader == null)
            {
                throw new ArgumentNullException("propertyLoader");
            }
            properties = propertyLoader();
        }

        public int GetValue(string key, int defaultValue)
        {
            int propertyValue;
            // A missing key, or text that does not parse as an integer such as "12a", yields
            // defaultValue.
            if (properties.ContainsKey(key) && int.TryParse(properties[key], out propertyValue))
            {
                return propertyValue;
            }
            return defaultValue;
        }

        public bool GetValue(string key, bool defaultValue)
        {
            bool propertyValue;
            // Text other than true or false (in any letter case), such as "yes", yields
            // defaultValue.
            if (properties.ContainsKey(key) && Boolean.TryParse(properties[key], out propertyValue))
            {
                return propertyValue;
            }
            return defaultValue;
        }

        public string GetValue(string key, string defaultValue)
        {
            // Stored text is returned as is, even when empty, so defaultValue applies only to a
            // missing key.
            if (properties.ContainsKey(key))
            {
                return properties[key];
            }
            return defaultValue;
        }
    }
}
