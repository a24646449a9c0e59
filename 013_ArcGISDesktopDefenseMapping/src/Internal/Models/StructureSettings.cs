/*
 * Holds settings for point, line and polygon handling: area thresholds, the editing template and
 * layer chosen for points and lines, lists of candidate field names for area, orientation, length
 * and width, two flags and a unit name. The settings are backed by the generated StructureSettings
 * defaults. Setters for the thresholds and field lists validate first and then store the value
 * through the base class, which happens even when validation records an error. Threshold
 * validation clears the property's errors and then runs the shared number check, while field-list
 * validation only checks for whitespace.
 */
using System;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.DefenseMapping.Internal.Resources;
using ArcGIS.Desktop.DefenseMapping.Models;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Models
{
    internal class StructureSettings : SettingsBase
    {

        #region constants

        /// <summary>The string constant for acres where &quot;Acres&quot; is the string constant</summary>
        public const string _areaUnitStringAcres = "Acres";
        /// <summary>The string constant for ares where &quot;Ares&quot; is the string constant</summary>
        public const string _areaUnitStringAres = "Ares";
        /// <summary>The string constant for hectares where &quot;Hectares&quot; is the string constant</summary>
        public const string _areaUnitStringHectares = "Hectares";
        /// <summary>The string constant for centimeters where &quot;Centimeters&quot; is the string constant</summary>
        public const string _areaUnitStringCentimeters = "Centimeters";
        /// <summary>The string constant for decimeters where &quot;Decimeters&quot; is the string constant</summary>
        public const string _areaUnitStringDecimeters = "Decimeters";
        /// <summary>The string constant for feet where &quot;Feet&quot; is the string constant</summary>
        public const string _areaUnitStringFeet = "Feet";
        /// <summary>The string constant for inches where &quot;Inches&quot; is the string constant</summary>
        public const string _areaUnitStringInches = "Inches";
        /// <summary>The string constant for kilometers where &quot;Kilometers&quot; is the string constant</summary>
        public const string _areaUnitStringKilometers = "Kilometers";
        /// <summary>The string constant for meters where &quot;Meters&quot; is the string constant</summary>
        public const string _areaUnitStringMeters = "Meters";
        /// <summary>The string constant for miles where &quot;Miles&quot; is the string constant</summary>
        public const string _areaUnitStringMiles = "Miles";
        /// <summary>The string constant for milimeters where &quot;Milimeters&quot; is the string constant</summary>
        public const string _areaUnitStringMilimeters = "Milimeters";
        /// <summary>The string constant for yards where &quot;Yards&quot; is the string constant</summary>
        public const string _areaUnitStringYards = "Yards";

        #endregion constants

        #region constructor

        /// <summary>
        /// The constructor is internal, so only code in this assembly creates instances, and every
        /// field starts from the initializers below.
        /// </summary>
        internal StructureSettings() { }

        #endregion constructor


        /// <summary>
        /// Returns the shared Default instance of the generated StructureSettings settings class,
        /// overriding the SettingsBase member.
        /// </summary>
        internal override System.Configuration.ApplicationSettingsBase ApplicationSettingsDefault
        {
            get { return ArcGIS.Desktop.DefenseMapping.Properties.StructureSettings.Default; }
        }
        #region properties
        //point area range: >=0 is less than a value
        private string _pointAreaLessThan = "625";
        /// <summary>
        /// Kept as text, so unparsable input is stored and flagged rather than rejected: "625"
        /// passes, "-1" is flagged as below zero and "abc" as not a number.
        /// </summary>
        public string PointAreaLessThan
        {
            get { return _pointAreaLessThan; }
            set
            {
                // Validation runs before the store so the error entry is updated for the new text,
                // and the value is assigned whatever the outcome.
                ValidatePointAreaLessThan(value);
                base.SetProperty(ref _pointAreaLessThan, value);
            }
        }

        //point template name
        private string _selectedPointEditingTemplateName = string.Empty;
        /// <summary>
        /// Stored without validation, so any text is accepted, the empty default included.
        /// </summary>
        public string SelectedPointEditingTemplateName
        {
            get { return _selectedPointEditingTemplateName; }
            set
            {
                base.SetProperty(ref _selectedPointEditingTemplateName, value);
            }
        }

        //point template layer URI
        private string _selectedPointTemplateLayerURI = string.Empty;
        /// <summary>
        /// Stored without checks like the template name, and nothing here keeps it consistent with
        /// SelectedPointEditingTemplateName.
        /// </summary>
        public string SelectedPointTemplateLayerURI {
            get { return _selectedPointTemplateLayerURI; }
            set { base.SetProperty(ref _selectedPointTemplateLayerURI, value); }
        }

        //line area range: > and < a value
        private string _lineAreaGreaterThan = "0";
        /// <summary>
        /// Both line bounds default to "0" and each is checked alone against the non-negative rule;
        /// the two bounds are not compared with each other here.
        /// </summary>
        public string LineAreaGreaterThan
        {
            get { return _lineAreaGreaterThan; }
            set
            {
                ValidateLineAreaGreaterThan(value);
                base.SetProperty(ref _lineAreaGreaterThan, value);
            }
        }

        private string _lineAreaLessThan = "0";
        public string LineAreaLessThan
        {
            get { return _lineAreaLessThan; }
            set
            {
                ValidateLineAreaLessThan(value);
                base.SetProperty(ref _lineAreaLessThan, value);
            }
        }

        //line template name
        private string _selectedLineEditingTemplateName = string.Empty;
        public string SelectedLineEditingTemplateName
        {
            get { return _selectedLineEditingTemplateName; }
            set
            {
                base.SetProperty(ref _selectedLineEditingTemplateName, value);
            }
        }

        //line template layer URI
        private string _selectedLineTemplateLayerURI = string.Empty;
        public string SelectedLineTemplateLayerURI
        {
            get { return _selectedLineTemplateLayerURI; }
            set { base.SetProperty(ref _selectedLineTemplateLayerURI, value); }
        }

        //polygon area range: >= than value
        private string _polygonAreaGreaterThan = "0";
        /// <summary>
        /// Polygons have only this lower bound, unlike the two-sided line range, and it is
        /// validated the same way as the other thresholds.
        /// </summary>
        public string PolygonAreaGreaterThan
        {
            get { return _polygonAreaGreaterThan; }
            set
            {
                ValidatePolygonAreaGreaterThan(value);
                base.SetProperty(ref _polygonAreaGreaterThan, value);
            }
        }

        //area fields
        private string _areaFields = "ARA,ARE,ARE_";
        /// <summary>
        /// Candidate field names, comma separated with no spaces: the setter flags "ARA, ARE"
        /// because of the space after the comma, but it accepts an empty string.
        /// </summary>
        public string AreaFields {
            get { return _areaFields; }
            set {
                ValidateAreaFields(value);
                base.SetProperty(ref _areaFields, value); }
        }

        //angle of orientation fields
        private string _angleOfOrientationFields = "AOO,DOF,FEO";
        /// <summary>
        /// Has the same default list as PopulateAngleSettings.AngleFields but is kept separately,
        /// so changing one does not change the other.
        /// </summary>
        public string AOOFields {
            get { return _angleOfOrientationFields; }
            set {
                ValidateAOOFields(value);
                base.SetProperty(ref _angleOfOrientationFields, value); }
        }

        //length fields
        private string _lengthFields = "LEG,LEN,LEN_,LZN,LGN";
        public string LengthFields {
            get { return _lengthFields; }
            set {
                ValidateLengthFields(value);
                base.SetProperty(ref _lengthFields, value); }
        }

        //width fields
        private string _widthFields = "WID,WID_,WGP";
        public string WidthFields {
            get { return _widthFields; }
            set {
                ValidateWidthFields(value);
                base.SetProperty(ref _widthFields, value); }
        }

        //square buildings checkbox
        private bool _squareBuildings = false;
        /// <summary>
        /// Plain flags, stored without validation.
        /// </summary>
        public bool SquareBuildings {
            get { return _squareBuildings; }
            set {
                base.SetProperty(ref _squareBuildings, value); }
        }

        //always create a polygon
        private bool _alwaysCreate = false;
        public bool AlwaysCreate {
            get { return _alwaysCreate; }
            set {
                base.SetProperty(ref _alwaysCreate, value);
            }
        }

        //units of measure
        private string _unitsOfMeasure = _areaUnitStringMeters;
        /// <summary>
        /// Defaults to the Meters constant, and the setter does not check the text against the unit
        /// constants above, so any string is stored.
        /// </summary>
        public string UnitsOfMeasure {
            get { return _unitsOfMeasure; }
            set { base.SetProperty(ref _unitsOfMeasure, value); }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Adds errors for value under propertyName and reports whether an entry for it exists in
        /// _validationErrors afterwards. It checks in order: whitespace anywhere, then parsing as a
        /// double, then sign. Callers clear the property's errors first. Example: "1 0" gets only
        /// the no-spaces error and is never parsed, "-2.5" parses and gets the below-zero error,
        /// and "0" passes because only values under zero are flagged.
        /// </summary>
        private bool ValidateDouble(string propertyName, string value)
        {
            if (Regex.IsMatch(value, @"\s"))
            {
                AddErrorMessage(propertyName, CreateStructureViewRes.ValidationNoSpaces);
            }
            else
            {
                double d;
                // Double.TryParse uses the current culture and allows thousands separators, so
                // whether a comma or point reads as the decimal mark depends on the machine's
                // settings.
                if (!Double.TryParse(value, out d))
                {
                    AddErrorMessage(propertyName, CreateStructureViewRes.ValidationMustBeANumber);
                    // Returns straight away so an unparsable value gets only the not-a-number
                    // error; d is 0 here and is not range checked.
                    return _validationErrors.ContainsKey(propertyName);
                }
                // Zero passes, and only negative numbers are flagged.
                if (d < 0)
                {
                    AddErrorMessage(propertyName, CreateStructureViewRes.ValidationLessThanZero);
                }
            }

            return _validationErrors.ContainsKey(propertyName);
        }
        /// <summary>
        /// Clears the property's old errors before the shared check, since ValidateDouble only adds
        /// messages; the other three threshold validators follow the same pattern with their own
        /// property names.
        /// </summary>
        private bool ValidatePointAreaLessThan(string value)
        {
            string propertyName = GetPropertyName(() => PointAreaLessThan);
            RemoveErrorMessages(propertyName);
            return ValidateDouble(propertyName, value);
        }

        private bool ValidateLineAreaLessThan(string value)
        {
            string propertyName = GetPropertyName(() => LineAreaLessThan);
            RemoveErrorMessages(propertyName);
            return ValidateDouble(propertyName, value);
        }

        private bool ValidateLineAreaGreaterThan(string value)
        {
            string propertyName = GetPropertyName(() => LineAreaGreaterThan);
            RemoveErrorMessages(propertyName);
            return ValidateDouble(propertyName, value);
        }

        private bool ValidatePolygonAreaGreaterThan(string value)
        {
            string propertyName = GetPropertyName(() => PolygonAreaGreaterThan);
            RemoveErrorMessages(propertyName);
            return ValidateDouble(propertyName, value);
        }

        /// <summary>
        /// Unlike the threshold validators, this clears errors only when the text has no
        /// whitespace, and it adds the message without clearing first; the other field-list
        /// validators below do the same.
        /// </summary>
        private void ValidateAreaFields(string value) {

            var propertyName = GetPropertyName(() => AreaFields);

            if (Regex.IsMatch(value, @"\s")) {
                AddErrorMessage(propertyName, CreateStructureViewRes.ValidationNoSpaces);
            }
            else {
                RemoveErrorMessages(propertyName);
            }
        }

        private void ValidateAOOFields(string value) {

            var propertyName = GetPropertyName(() => AOOFields);

            if (Regex.IsMatch(value, @"\s")) {
                AddErrorMessage(propertyName, CreateStructureViewRes.ValidationNoSpaces);
            }
            else {
                RemoveErrorMessages(propertyName);
            }
        }

        private void ValidateLengthFields(string value) {

            var propertyName = GetPropertyName(() => LengthFields);

            if (Regex.IsMatch(value, @"\s")) {
                AddErrorMessage(propertyName, CreateStructureViewRes.ValidationNoSpaces);
            }
            else {
                RemoveErrorMessages(propertyName);
            }
        }

        /// <summary>
        /// Width names are checked only for whitespace, so empty entries between commas, as in
        /// "WID,,WGP", pass.
        /// </summary>
        private void ValidateWidthFields(string value) {

            var propertyName = GetPropertyName(() => WidthFields);

            if (Regex.IsMatch(value, @"\s")) {
                AddErrorMessage(propertyName, CreateStructureViewRes.ValidationNoSpaces);
            }
            else {
                RemoveErrorMessages(propertyName);
            }
        }

        #endregion methods
    }
}
