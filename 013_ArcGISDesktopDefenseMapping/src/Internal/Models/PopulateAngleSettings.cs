/*
 * Holds one setting, a comma-separated list of angle field names with a three-entry default,
 * backed by the generated PopulateAngleSettings defaults. Its setter flags any whitespace under
 * the property's name, or clears earlier errors, before storing the value, which is stored either
 * way.
 */
using System.Text.RegularExpressions;
using ArcGIS.Desktop.DefenseMapping.Internal.Resources;
using ArcGIS.Desktop.DefenseMapping.Models;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Models
{
	internal class PopulateAngleSettings : SettingsBase {
		#region constructor

		private string _angleFields = "AOO,DOF,FEO";

		public PopulateAngleSettings() {
		}

        #endregion constructor

        internal override System.Configuration.ApplicationSettingsBase ApplicationSettingsDefault
        {
            get { return ArcGIS.Desktop.DefenseMapping.Properties.PopulateAngleSettings.Default; }
        }

        #region properties

        public string AngleFields {
			get { return _angleFields; }
			set {
				ValidateAngleFields(value);
				base.SetProperty(ref _angleFields, value);
			}
		}

		#endregion properties

		#region methods

		private void ValidateAngleFields(string value) {
			var propertyName = GetPropertyName(() => AngleFields);
			// \s matches spaces, tabs and line breaks anywhere in the text, so "AOO, DOF" is
			// flagged.
			if (Regex.IsMatch(value, @"\s")) {
				AddErrorMessage(propertyName, PopulateAngleResource.ValidationNoSpaces);
			}
			else {
				RemoveErrorMessages(propertyName);
			}
		}

        #endregion methods
    }
}
