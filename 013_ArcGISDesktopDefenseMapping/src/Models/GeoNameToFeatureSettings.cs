/*
 * Holds two comma-separated field-name lists, an NFI list and a name list. SettingsBase loads both
 * from, and saves both to, the GeoNameSettings application defaults. Each setter first checks its
 * value for whitespace and records or clears an error under the property's name. Only then does it
 * store the value with SetProperty, whose change notification lets SettingsBase save the value
 * unless an error is recorded.
 */
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.DefenseMapping.Properties;
using GeoNamesRes = ArcGIS.Desktop.DefenseMapping.Resources.GeoNameToFeatureRes;

namespace ArcGIS.Desktop.DefenseMapping.Models
{
    internal class GeoNameToFeatureSettings : SettingsBase
    {
        /// <summary>
        /// These are starting values only; Load replaces them from GeoNameSettings.Default wherever
        /// a property of the same name exists there.
        /// </summary>
        private string _nfiFields = "NFI,ZI005_NFI";
        private string _nameFields = "NAM,ZI005_FNA";

        public GeoNameToFeatureSettings() : base() { }

        /// <summary>
        /// Need to return the global defaults application.
        /// </summary>
        internal override System.Configuration.ApplicationSettingsBase ApplicationSettingsDefault
        {
            get
            {
                return ArcGIS.Desktop.DefenseMapping.Properties.GeoNameSettings.Default;
            }
        }

        public string NFIFields
        {
            get
            {
                return _nfiFields;
            }
            set
            {
                // Validation runs before SetProperty so the error entry is already current when
                // the change notification decides whether to mark the property dirty; a value with
                // whitespace is still stored on this object but not marked for saving.
                ValidateNFIFields(value);
                SetProperty(ref _nfiFields, value, "NFIFields");
            }
        }

        public string NameFields
        {
            get
            {
                return _nameFields;
            }
            set
            {
                ValidateNameFields(value);
                SetProperty(ref _nameFields, value, "NameFields");
            }
        }

        private void ValidateNFIFields(string value)
        {
            string propertyName = this.GetPropertyName(() => NFIFields);
            // Any whitespace character fails: "NFI, ZI005_NFI" gets the no-spaces error, while
            // "NFI,ZI005_NFI" removes every error for the property; a null value throws from
            // Regex.IsMatch before anything is stored.
            if (Regex.IsMatch(value, @"\s"))
                AddErrorMessage(propertyName, GeoNamesRes.ValidationNoSpaces);
            else
                RemoveErrorMessages(propertyName);
        }

        private void ValidateNameFields(string value)
        {
            string propertyName = this.GetPropertyName(() => NameFields);
            if (Regex.IsMatch(value, @"\s"))
                AddErrorMessage(propertyName, GeoNamesRes.ValidationNoSpaces);
            else
                RemoveErrorMessages(propertyName);
        }
    }
}
