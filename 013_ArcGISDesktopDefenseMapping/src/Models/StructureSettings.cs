/*
 * Holds the settings for structure creation: area thresholds for point, line and polygon output,
 * the chosen point and line templates, comma-separated field-name lists, two flags and a unit
 * name. Each threshold and field-list setter first runs a validator that records or clears error
 * messages for that property through SettingsBase. It then stores the value through SetProperty,
 * so a value is kept even when it fails validation, and the error state tells whether it is
 * usable. ApplicationSettingsDefault ties the instance to the generated
 * Properties.StructureSettings defaults.
 */
using System.Configuration;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.DefenseMapping.Resources;

namespace ArcGIS.Desktop.DefenseMapping.Models
{
	internal class StructureSettings : SettingsBase
	{
		internal StructureSettings() { } // Prevent external instantiation.

		#region ApplicationSettingsDefault

		/// <summary>
		/// Supplies SettingsBase with the generated ApplicationSettingsBase instance for this
		/// settings group.
		/// </summary>
		internal override ApplicationSettingsBase ApplicationSettingsDefault
		{
			get { return Properties.StructureSettings.Default; }
		}

		#endregion ApplicationSettingsDefault

		#region Properties

		/// <summary>
		/// Public so other code can name units by constant; the default of _unitsOfMeasure is the
		/// same text as _areaUnitStringMeters.
		/// </summary>
		public const string _areaUnitStringAcres = "Acres";
		public const string _areaUnitStringAres = "Ares";
		public const string _areaUnitStringHectares = "Hectares";

		public const string _areaUnitStringCentimeters = "Centimeters";
		public const string _areaUnitStringDecimeters = "Decimeters";
		public const string _areaUnitStringFeet = "Feet";
		public const string _areaUnitStringInches = "Inches";
		public const string _areaUnitStringKilometers = "Kilometers";
		public const string _areaUnitStringMeters = "Meters";
		public const string _areaUnitStringMiles = "Miles";
		public const string _areaUnitStringMilimeters = "Milimeters";
		public const string _areaUnitStringYards = "Yards";

		#endregion

		#region Private Members

		private bool _squareBuildings = false;
		private bool _alwaysCreate = false;
		/// <summary>
		/// Thresholds are stored as text; only ValidateDouble checks that each parses as a
		/// non-negative number, and no check relates one threshold to another.
		/// </summary>
		private string _pointAreaLessThan = @"625";
		private string _selectedPointEditingTemplateName = string.Empty;
		private string _selectedPointTemplateLayerURI = string.Empty;
		private string _lineAreaGreaterThan = @"0";
		private string _lineAreaLessThan = @"0";
		private string _selectedLineEditingTemplateName = string.Empty;
		private string _selectedLineTemplateLayerURI = string.Empty;
		private string _polygonAreaGreaterThan = @"0";
		/// <summary>
		/// Default lists are comma-separated with no spaces, which is what the field-list
		/// validators accept, since they flag any whitespace.
		/// </summary>
		private string _areaFields = "ARA,ARE,ARE_";
		private string _angleOfOrientationFields = "AOO,DOF,FEO";
		private string _lengthFields = "LEG,LEN,LEN_,LZN,LGN";
		private string _widthFields = "WID,WID_,WGP";
		private string _unitsOfMeasure = "Meters";

		#endregion Private Members

		#region Public Properties

		public string PointAreaLessThan
		{
			get { return _pointAreaLessThan; }
			set
			{
				// The validator's result is not checked, so the value is stored whether or not an
				// error was recorded; the other validated setters behave the same way.
				ValidatePointAreaLessThan(value);
				SetProperty(ref _pointAreaLessThan, value);
			}
		}

		public string SelectedPointEditingTemplateName
		{
			get { return _selectedPointEditingTemplateName; }
			set { SetProperty(ref _selectedPointEditingTemplateName, value); }
		}

		public string SelectedPointTemplateLayerURI
		{
			get { return _selectedPointTemplateLayerURI; }
			// This setter and SelectedLineTemplateLayerURI use the SetProperty overload that also
			// takes an expression selecting the property, unlike the other setters.
			set { SetProperty(ref _selectedPointTemplateLayerURI, value, () => SelectedPointTemplateLayerURI); }
		}

		public string LineAreaGreaterThan
		{
			get { return _lineAreaGreaterThan; }
			set
			{
				ValidateLineAreaGreaterThan(value);
				SetProperty(ref _lineAreaGreaterThan, value);
			}
		}

		public string LineAreaLessThan
		{
			get { return _lineAreaLessThan; }
			set
			{
				ValidateLineAreaLessThan(value);
				SetProperty(ref _lineAreaLessThan, value);
			}
		}

		public string SelectedLineEditingTemplateName
		{
			get { return _selectedLineEditingTemplateName; }
			set { SetProperty(ref _selectedLineEditingTemplateName, value); }
		}

		public string SelectedLineTemplateLayerURI
		{
			get { return _selectedLineTemplateLayerURI; }
			set { SetProperty(ref _selectedLineTemplateLayerURI, value, () => SelectedLineTemplateLayerURI); }
		}

		public string PolygonAreaGreaterThan
		{
			get { return _polygonAreaGreaterThan; }
			set
			{
				ValidatePolygonAreaGreaterThan(value);
				SetProperty(ref _polygonAreaGreaterThan, value);
			}
		}

		public string AreaFields
		{
			get { return _areaFields; }
			set { ValidateAreaFields(value);
				SetProperty(ref _areaFields, value);
			}
		}

		public string AOOFields
		{
			get { return _angleOfOrientationFields; }
			set { ValidateAOOFields(value);
				SetProperty(ref _angleOfOrientationFields, value);
			}
		}

		public string LengthFields
		{
			get { return _lengthFields; }
			set { ValidateLengthFields(value);
				SetProperty(ref _lengthFields, value);
			}
		}

		public string WidthFields
		{
			get { return _widthFields; }
			set { ValidateWidthFields(value);
				SetProperty(ref _widthFields, value);
			}
		}

		public bool SquareBuildings
		{
			get { return _squareBuildings; }
			set { SetProperty(ref _squareBuildings, value); }
		}

		public bool AlwaysCreate
		{
			get { return _alwaysCreate; }
			set { SetProperty(ref _alwaysCreate, value); }
		}

		public string UnitsOfMeasure
		{
			get { return _unitsOfMeasure; }
			set { SetProperty(ref _unitsOfMeasure, value); }
		}

		#endregion Public Properties

		#region Private Methods

		/// <summary>
		/// Checks whitespace, then parsing, then sign, recording at most one message and stopping
		/// at the first failure. The return value is whether _validationErrors holds an entry for
		/// the property, so it is true after a failure. For example, "12.5" and "0" pass, "1 0"
		/// gets ValidationNoSpaces, "" and "abc" fail TryParse and get ValidationMustBeANumber, and
		/// "-3" parses but gets ValidationLessThanZero. double.TryParse uses the current culture,
		/// so which decimal separator is accepted depends on it.
		/// </summary>
		private bool ValidateDouble(string propertyName, string value)
		{
			if (Regex.IsMatch(value, @"\s")) // spaces
			{
				AddErrorMessage(propertyName, CreateStructureViewRes.ValidationNoSpaces);
				return _validationErrors.ContainsKey(propertyName);
			}
			double res;
			if (!double.TryParse(value, out res))
			{
				AddErrorMessage(propertyName, CreateStructureViewRes.ValidationMustBeANumber);
				return _validationErrors.ContainsKey(propertyName);
			}

			if (res < 0)
				AddErrorMessage(propertyName, CreateStructureViewRes.ValidationLessThanZero);
			return _validationErrors.ContainsKey(propertyName);
		}

		/// <summary>
		/// Clears the property's earlier messages before ValidateDouble runs, so the result
		/// reflects only the new value; the other three numeric validators follow the same pattern.
		/// </summary>
		private bool ValidatePointAreaLessThan(string value)
		{
			var property = GetPropertyName(() => PointAreaLessThan);

			RemoveErrorMessages(property);
			return ValidateDouble(property, value);
		}

		private bool ValidateLineAreaLessThan(string value)
		{
			var property = GetPropertyName(() => LineAreaLessThan);

			RemoveErrorMessages(property);
			return ValidateDouble(property, value);
		}

		private bool ValidateLineAreaGreaterThan(string value)
		{
			var property = GetPropertyName(() => LineAreaGreaterThan);

			RemoveErrorMessages(property);
			return ValidateDouble(property, value);
		}

		private bool ValidatePolygonAreaGreaterThan(string value)
		{
			var property = GetPropertyName(() => PolygonAreaGreaterThan);

			RemoveErrorMessages(property);
			return ValidateDouble(property, value);
		}

		/// <summary>
		/// Only whitespace is rejected; any other text, including empty text, passes. Earlier
		/// messages are cleared only on success, so a value with whitespace adds ValidationNoSpaces
		/// without clearing first. For example, "ARA, ARE" fails because of the space after the
		/// comma. The other field-list validators do the same.
		/// </summary>
		private void ValidateAreaFields(string value)
		{
			var property = GetPropertyName(() => AreaFields);

			if (Regex.IsMatch(value, @"\s"))
			{
				AddErrorMessage(property, CreateStructureViewRes.ValidationNoSpaces);
				return;
			}
			RemoveErrorMessages(property);
		}

		private void ValidateAOOFields(string value)
		{
			var property = GetPropertyName(() => AOOFields);

			if (Regex.IsMatch(value, @"\s"))
			{
				AddErrorMessage(property, CreateStructureViewRes.ValidationNoSpaces);
				return;
			}
			RemoveErrorMessages(property);
		}

		private void ValidateLengthFields(string value)
		{
			var property = GetPropertyName(() => LengthFields);

			if (Regex.IsMatch(value, @"\s"))
			{
				AddErrorMessage(property, CreateStructureViewRes.ValidationNoSpaces);
				return;
			}

			RemoveErrorMessages(property);
		}

		private void ValidateWidthFields(string value)
		{
			var property = GetPropertyName(() => WidthFields);
			if (Regex.IsMatch(value, @"\s"))
			{
				AddErrorMessage(property, CreateStructureViewRes.ValidationNoSpaces);
				return;
			}

			RemoveErrorMessages(property);
		}

		#endregion Private Methods
	}
}
