/*
 * Holds one comma-separated list of angle field names, which SettingsBase loads from, and saves
 * to, the PopulateAngleSettings application defaults. The setter records a no-spaces error for any
 * whitespace before storing the value. A value with an error is kept on the object but not marked
 * for saving.
 */
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.DefenseMapping.Properties;
using PopulateAngleRes = ArcGIS.Desktop.DefenseMapping.Resources.PopulateAngleResource;

namespace ArcGIS.Desktop.DefenseMapping.Models
{
    internal class PopulateAngleSettings : SettingsBase
    {
        private string _angleFields = "AOO,DOF,FEO";

        public PopulateAngleSettings() : base() { }

        /// <summary>
        /// Need to return the global defaults application.
        /// </summary>
        internal override System.Configuration.ApplicationSettingsBase ApplicationSettingsDefault
        {
            get
            {
                return ArcGIS.Desktop.DefenseMapping.Properties.PopulateAngleSettings.Default;
            }
        }

        public string AngleFields
        {
            get
            {
                return _angleFields;
            }
            set
            {
                ValidateAngleFields(value);
                SetProperty(ref _angleFields, value, "AngleFields");
            }
        }

        private void ValidateAngleFields(string value)
        {
            string propertyName = this.GetPropertyName(() => AngleFields);
            // For example "AOO, DOF" fails on the space, while "AOO,DOF,FEO" removes any earlier
            // error for AngleFields.
            if (Regex.IsMatch(value, @"\s"))
                AddErrorMessage(propertyName, PopulateAngleRes.ValidationNoSpaces);
            else
                RemoveErrorMessages(propertyName);
        }
    }
}
