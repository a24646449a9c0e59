/*
 * Holds two settings, each a comma-separated list of field names, backed by the generated
 * GeoNameSettings defaults. Each setter first checks the new text for whitespace and files or
 * clears an error under the property's name. It then stores the value through the base class, so a
 * flagged value is kept as well.
 */
using System.Text.RegularExpressions;
using ArcGIS.Desktop.DefenseMapping.Internal.Resources;
using ArcGIS.Desktop.DefenseMapping.Models;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Models
{
	internal class GeoNameToFeatureSettings : SettingsBase {

		private string _nfiFields = "NFI,ZI005_NFI";
		private string _nameFields = "NAM,ZI005_FNA";

		#region constructor

		public GeoNameToFeatureSettings() {
		}

        #endregion constructor

        internal override System.Configuration.ApplicationSettingsBase ApplicationSettingsDefault
        {
            get { return ArcGIS.Desktop.DefenseMapping.Properties.GeoNameSettings.Default; }
        }

		#region properties

		public string NFIFields {
			get { return _nfiFields; }
			set {
				// A null value makes Regex.IsMatch throw an ArgumentNullException, so the field is
				// left unchanged.
				ValidateNFIFields(value);
				base.SetProperty(ref _nfiFields, value);
			}
		}

		public string NameFields {
			get { return _nameFields; }
			set {
				ValidateNameFields(value);
				base.SetProperty(ref _nameFields, value);
			}
		}

		#endregion properties

		#region methods

		private void ValidateNFIFields(string value) {

			var propertyName = GetPropertyName(() => NFIFields);

			if (Regex.IsMatch(value, @"\s")) {
				AddErrorMessage(propertyName, GeoNameToFeatureRes.ValidationNoSpaces);
			}
			else {
				RemoveErrorMessages(propertyName);
			}
		}

		private void ValidateNameFields(string value) {

			var propertyName = GetPropertyName(() => NameFields);

			if (Regex.IsMatch(value, @"\s")) {
				AddErrorMessage(propertyName, GeoNameToFeatureRes.ValidationNoSpaces);
			}
			else {
				RemoveErrorMessages(propertyName);
			}
		}

		#endregion methods

	}
}
