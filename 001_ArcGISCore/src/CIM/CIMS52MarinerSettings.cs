/*
 * Holds the mariner display settings for S-52 nautical chart symbology as a bag of enums, flags
 * and depth values, and persists them in XML, JSON and binary form. Each public property stores
 * into a private field and raises a change notification named by the matching XML element
 * constant, which carries the same text as the property name. Each format has a reader and a
 * writer that both call the base class first and then handle this class's fields. The binary
 * reader and writer must keep the same field sequence, because nothing in that stream marks where
 * one value ends. The XML and JSON readers match values by name and leave any field that is absent
 * at its initializer value.
 */
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;


namespace ArcGIS.Core.CIM
{
	///<summary>NOAA S52 Mariner Settings Symbology</summary>
	public class CIMS52MarinerSettings : CIMObject
	{
		/// <summary>
		/// The area symbolization type.
		/// </summary>
		public S52AreaSymbolizationType AreaSymbolizationType { get => _areaSymbolizationType; set { _areaSymbolizationType = value; RaisePropertyChanged(_xml_element_AreaSymbolizationType); } }
		/// <summary>
		/// Explicit initializer, so a new object and any format that omits this value both yield
		/// Symbolized. The JSON writer always emits it as the enum member name, for example
		/// "Symbolized".
		/// </summary>
		S52AreaSymbolizationType _areaSymbolizationType = S52AreaSymbolizationType.Symbolized;
		/// <summary>
		/// Each setting has two name constants: the XML element name, also used as the
		/// property-changed name, and the camel-cased JSON property name. Renaming either one
		/// changes the stored format and breaks reading of existing documents.
		/// </summary>
		private const string _xml_element_AreaSymbolizationType = "AreaSymbolizationType";
		private const string _json_property_areaSymbolizationType = "areaSymbolizationType";

		/// <summary>
		/// The color scheme.
		/// </summary>
		public S52ColorScheme ColorScheme { get => _colorScheme; set { _colorScheme = value; RaisePropertyChanged(_xml_element_ColorScheme); } }
		/// <summary>
		/// No initializer, so a new object holds the enum's zero value. DepthDisplayUnits and
		/// PointSymbolizationType below start the same way.
		/// </summary>
		S52ColorScheme _colorScheme;
		private const string _xml_element_ColorScheme = "ColorScheme";
		private const string _json_property_colorScheme = "colorScheme";

		/// <summary>
		/// Show/Hide Data Quality attribute
		/// </summary>
		public bool ShowDataQuality { get => _showDataQuality; set { _showDataQuality = value; RaisePropertyChanged(_xml_element_ShowDataQuality); } }
		bool _showDataQuality;
		private const string _xml_element_ShowDataQuality = "ShowDataQuality";
		private const string _json_property_showDataQuality = "showDataQuality";

		/// <summary>
		/// The Depth (meters) at which to draw Deep Water
		/// </summary>
		public double DeepContour { get => _deepContour; set { _deepContour = value; RaisePropertyChanged(_xml_element_DeepContour); } }
		/// <summary>
		/// Depth in meters per the summary; 30.0 is also the default value passed for this field to
		/// the JSON writer, so the two numbers must be changed together.
		/// </summary>
		double _deepContour = 30.0;
		private const string _xml_element_DeepContour = "DeepContour";
		private const string _json_property_deepContour = "deepContour";

		/// <summary>
		/// Show/Hide Display Base layers: Depth Areas, Coastline Lines, Coastline Areas, Nav Aids, 
		/// Hazards, Landmarks, Depth Contours, Depth Point Values, Spot Soundings
		/// </summary>
		public bool ShowDisplayBase { get => _showDisplayBase; set { _showDisplayBase = value; RaisePropertyChanged(_xml_element_ShowDisplayBase); } }
		bool _showDisplayBase = true;
		private const string _xml_element_ShowDisplayBase = "ShowDisplayBase";
		private const string _json_property_showDisplayBase = "showDisplayBase";

		/// <summary>
		/// Show/Hide Other information display layers
		/// </summary>
		public bool ShowOtherDisplay { get => _showOtherDisplay; set { _showOtherDisplay = value; RaisePropertyChanged(_xml_element_ShowOtherDisplay); } }
		bool _showOtherDisplay = true;
		private const string _xml_element_ShowOtherDisplay = "ShowOtherDisplay";
		private const string _json_property_showOtherDisplay = "showOtherDisplay";

		/// <summary>
		/// Show/Hide Standard Display Layers: Fixed and Floating Aids to Navigation
		/// </summary>
		public bool ShowStandardDisplay { get => _showStandardDisplay; set { _showStandardDisplay = value; RaisePropertyChanged(_xml_element_ShowStandardDisplay); } }
		bool _showStandardDisplay = true;
		private const string _xml_element_ShowStandardDisplay = "ShowStandardDisplay";
		private const string _json_property_showStandardDisplay = "showStandardDisplay";

		/// <summary>
		/// The Depth Display Units, meters, feet, or fathoms
		/// </summary>
		public S52DepthDisplayUnits DepthDisplayUnits { get => _depthDisplayUnits; set { _depthDisplayUnits = value; RaisePropertyChanged(_xml_element_DepthDisplayUnits); } }
		/// <summary>
		/// Cast to Int32 in the binary stream and written by name in JSON, so the enum's numeric
		/// values and member names both form part of the stored format.
		/// </summary>
		S52DepthDisplayUnits _depthDisplayUnits;
		private const string _xml_element_DepthDisplayUnits = "DepthDisplayUnits";
		private const string _json_property_depthDisplayUnits = "depthDisplayUnits";

		/// <summary>
		/// Show/Hide National Object Name attribute of features containing NOBJNM attribute
		/// </summary>
		public bool ShowNOBJNM { get => _showNOBJNM; set { _showNOBJNM = value; RaisePropertyChanged(_xml_element_ShowNOBJNM); } }
		bool _showNOBJNM = true;
		private const string _xml_element_ShowNOBJNM = "ShowNOBJNM";
		private const string _json_property_showNOBJNM = "showNOBJNM";

		/// <summary>
		/// Honor Scale Minimum [SCAMIN] symbol attribute
		/// </summary>
		public bool HonorSCAMIN { get => _honorSCAMIN; set { _honorSCAMIN = value; RaisePropertyChanged(_xml_element_HonorSCAMIN); } }
		bool _honorSCAMIN = true;
		private const string _xml_element_HonorSCAMIN = "HonorSCAMIN";
		private const string _json_property_honorSCAMIN = "honorSCAMIN";

		/// <summary>
		/// Show/Hide Isolated Dangers in Water that may have a depth less than the safety contour 
		/// </summary>
		public bool ShowIsolatedDangers { get => _showIsolatedDangers; set { _showIsolatedDangers = value; RaisePropertyChanged(_xml_element_ShowIsolatedDangers); } }
		bool _showIsolatedDangers;
		private const string _xml_element_ShowIsolatedDangers = "ShowIsolatedDangers";
		private const string _json_property_showIsolatedDangers = "showIsolatedDangers";

		/// <summary>
		/// Show/Hide Contour Labels
		/// </summary>
		public bool LabelContours { get => _labelContours; set { _labelContours = value; RaisePropertyChanged(_xml_element_LabelContours); } }
		bool _labelContours = true;
		private const string _xml_element_LabelContours = "LabelContours";
		private const string _json_property_labelContours = "labelContours";

		/// <summary>
		/// Show/Hide Safety Contour Labels
		/// </summary>
		public bool LabelSafetyContours { get => _labelSafetyContours; set { _labelSafetyContours = value; RaisePropertyChanged(_xml_element_LabelSafetyContours); } }
		bool _labelSafetyContours = true;
		private const string _xml_element_LabelSafetyContours = "LabelSafetyContours";
		private const string _json_property_labelSafetyContours = "labelSafetyContours";

		/// <summary>
		/// Show/Hide Low accuracy symbols on Position_Accuracy [POSACC] dataset property
		/// </summary>
		public bool ShowLowAccuracy { get => _showLowAccuracy; set { _showLowAccuracy = value; RaisePropertyChanged(_xml_element_ShowLowAccuracy); } }
		bool _showLowAccuracy = true;
		private const string _xml_element_ShowLowAccuracy = "ShowLowAccuracy";
		private const string _json_property_showLowAccuracy = "showLowAccuracy";

		/// <summary>
		/// The Point Symbolization Type
		/// </summary>
		public S52PointSymbolizationType PointSymbolizationType { get => _pointSymbolizationType; set { _pointSymbolizationType = value; RaisePropertyChanged(_xml_element_PointSymbolizationType); } }
		S52PointSymbolizationType _pointSymbolizationType;
		private const string _xml_element_PointSymbolizationType = "PointSymbolizationType";
		private const string _json_property_pointSymbolizationType = "pointSymbolizationType";

		/// <summary>
		/// The Safety Contour, the depth (meters) of the contour with the areas deeper than this contour drawn as Deep and areas shallower than this contour drawn with Shallow/Medium
		/// </summary>
		public double SafetyContour { get => _safetyContour; set { _safetyContour = value; RaisePropertyChanged(_xml_element_SafetyContour); } }
		/// <summary>
		/// Shares the 30.0 initial value with DeepContour; the JSON writer is passed the same 30.0
		/// for this field.
		/// </summary>
		double _safetyContour = 30.0;
		private const string _xml_element_SafetyContour = "SafetyContour";
		private const string _json_property_safetyContour = "safetyContour";

		/// <summary>
		/// The depth (meters) of the contour to draw with Shallow color rather than Medium color, in a two-color depth display
		/// </summary>
		public double ShallowContour { get => _shallowContour; set { _shallowContour = value; RaisePropertyChanged(_xml_element_ShallowContour); } }
		/// <summary>
		/// Initial value 2.0 m, repeated as the default argument in the JSON writer, which must
		/// stay in step with this initializer.
		/// </summary>
		double _shallowContour = 2.0;
		private const string _xml_element_ShallowContour = "ShallowContour";
		private const string _json_property_shallowContour = "shallowContour";

		/// <summary>
		/// Show/Hide the shallow depth pattern for shallow shades.
		/// </summary>
		public bool ShowShallowDepthPattern { get => _showShallowDepthPattern; set { _showShallowDepthPattern = value; RaisePropertyChanged(_xml_element_ShowShallowDepthPattern); } }
		bool _showShallowDepthPattern;
		private const string _xml_element_ShowShallowDepthPattern = "ShowShallowDepthPattern";
		private const string _json_property_showShallowDepthPattern = "showShallowDepthPattern";

		/// <summary>
		/// Show/Hide Two Depth shades, deeper than safety contour, shallower than or equal to safety contour
		/// </summary>
		public bool ShowTwoDepthShades { get => _showTwoDepthShades; set { _showTwoDepthShades = value; RaisePropertyChanged(_xml_element_ShowTwoDepthShades); } }
		bool _showTwoDepthShades = true;
		private const string _xml_element_ShowTwoDepthShades = "ShowTwoDepthShades";
		private const string _json_property_showTwoDepthShades = "showTwoDepthShades";

		/// <summary>
		/// Called once per child element. It returns true when the element was consumed and false
		/// so the caller can handle or skip a name it does not recognize. Element order in the XML
		/// does not matter, because each check compares names.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets first claim on the element, so an inherited element name is
			// never captured by the checks below.
			if (base.ReadXmlElement(reader))
				return true;
			// Writes the field directly rather than through the property, so loading from XML
			// raises no property-changed notifications.
			if (reader.Name == _xml_element_AreaSymbolizationType)
			{
				_areaSymbolizationType = XmlReaderExtensions.ReadBasicElement<S52AreaSymbolizationType>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ColorScheme)
			{
				_colorScheme = XmlReaderExtensions.ReadBasicElement<S52ColorScheme>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowDataQuality)
			{
				_showDataQuality = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_DeepContour)
			{
				_deepContour = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowDisplayBase)
			{
				_showDisplayBase = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowOtherDisplay)
			{
				_showOtherDisplay = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowStandardDisplay)
			{
				_showStandardDisplay = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_DepthDisplayUnits)
			{
				_depthDisplayUnits = XmlReaderExtensions.ReadBasicElement<S52DepthDisplayUnits>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowNOBJNM)
			{
				_showNOBJNM = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_HonorSCAMIN)
			{
				_honorSCAMIN = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowIsolatedDangers)
			{
				_showIsolatedDangers = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_LabelContours)
			{
				_labelContours = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_LabelSafetyContours)
			{
				_labelSafetyContours = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowLowAccuracy)
			{
				_showLowAccuracy = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_PointSymbolizationType)
			{
				_pointSymbolizationType = XmlReaderExtensions.ReadBasicElement<S52PointSymbolizationType>(reader);
				return true;
			}
			if (reader.Name == _xml_element_SafetyContour)
			{
				_safetyContour = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShallowContour)
			{
				_shallowContour = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowShallowDepthPattern)
			{
				_showShallowDepthPattern = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowTwoDepthShades)
			{
				_showTwoDepthShades = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			// An unrecognized name falls through to false. Fields whose elements never appear keep
			// their initializer values, for example ShallowContour stays 2.0.
			return false;
		}

		/// <summary>
		/// Writes base elements first, then one element per setting in a fixed order. Every field
		/// is written on each call, including those still at their initial values.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// The trailing false is passed identically for every element; its meaning lives in
			// XmlWriterExtensions.WriteElement.
			XmlWriterExtensions.WriteElement<S52AreaSymbolizationType>(writer, _xml_element_AreaSymbolizationType, _areaSymbolizationType, false);
			XmlWriterExtensions.WriteElement<S52ColorScheme>(writer, _xml_element_ColorScheme, _colorScheme, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowDataQuality, _showDataQuality, false);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_DeepContour, _deepContour, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowDisplayBase, _showDisplayBase, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowOtherDisplay, _showOtherDisplay, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowStandardDisplay, _showStandardDisplay, false);
			XmlWriterExtensions.WriteElement<S52DepthDisplayUnits>(writer, _xml_element_DepthDisplayUnits, _depthDisplayUnits, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowNOBJNM, _showNOBJNM, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_HonorSCAMIN, _honorSCAMIN, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowIsolatedDangers, _showIsolatedDangers, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_LabelContours, _labelContours, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_LabelSafetyContours, _labelSafetyContours, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowLowAccuracy, _showLowAccuracy, false);
			XmlWriterExtensions.WriteElement<S52PointSymbolizationType>(writer, _xml_element_PointSymbolizationType, _pointSymbolizationType, false);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_SafetyContour, _safetyContour, false);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_ShallowContour, _shallowContour, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowShallowDepthPattern, _showShallowDepthPattern, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowTwoDepthShades, _showTwoDepthShades, false);
		}

		/// <summary>
		/// Adds this class's properties to a JSON object that the base has already filled. Enums
		/// are assigned unconditionally as strings, while bools and doubles go through
		/// AddValueProperty together with their initializer value and the settings.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Enum.ToString yields the member name, or a bare number string for a value with no
			// named member, so the JSON stays readable when enum numbers are reordered.
			jObject[_json_property_areaSymbolizationType] = _areaSymbolizationType.ToString();
			jObject[_json_property_colorScheme] = _colorScheme.ToString();
			// Each default argument here mirrors a field initializer: false for fields with none,
			// true or 30.0 or 2.0 where one is set. Changing an initializer without changing its
			// default here would make the two disagree.
			jObject.AddValueProperty(_json_property_showDataQuality, _showDataQuality, false, settings);
			jObject.AddValueProperty(_json_property_deepContour, _deepContour, 30.0, settings);
			jObject.AddValueProperty(_json_property_showDisplayBase, _showDisplayBase, true, settings);
			jObject.AddValueProperty(_json_property_showOtherDisplay, _showOtherDisplay, true, settings);
			jObject.AddValueProperty(_json_property_showStandardDisplay, _showStandardDisplay, true, settings);
			jObject[_json_property_depthDisplayUnits] = _depthDisplayUnits.ToString();
			jObject.AddValueProperty(_json_property_showNOBJNM, _showNOBJNM, true, settings);
			jObject.AddValueProperty(_json_property_honorSCAMIN, _honorSCAMIN, true, settings);
			jObject.AddValueProperty(_json_property_showIsolatedDangers, _showIsolatedDangers, false, settings);
			jObject.AddValueProperty(_json_property_labelContours, _labelContours, true, settings);
			jObject.AddValueProperty(_json_property_labelSafetyContours, _labelSafetyContours, true, settings);
			jObject.AddValueProperty(_json_property_showLowAccuracy, _showLowAccuracy, true, settings);
			jObject[_json_property_pointSymbolizationType] = _pointSymbolizationType.ToString();
			jObject.AddValueProperty(_json_property_safetyContour, _safetyContour, 30.0, settings);
			jObject.AddValueProperty(_json_property_shallowContour, _shallowContour, 2.0, settings);
			jObject.AddValueProperty(_json_property_showShallowDepthPattern, _showShallowDepthPattern, false, settings);
			jObject.AddValueProperty(_json_property_showTwoDepthShades, _showTwoDepthShades, true, settings);
		}

		/// <summary>
		/// Lets the base read its members first, then tries each of this class's members by JSON
		/// name. Judging by the TrySet names, a missing property leaves the field untouched, so the
		/// initializer value survives.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The literal names here must match the _json_property constants used by the writer,
			// or a value written by Serialize would not be read back.
			jObject.TrySetEnumMember<S52AreaSymbolizationType>("areaSymbolizationType", ref _areaSymbolizationType);
			jObject.TrySetEnumMember<S52ColorScheme>("colorScheme", ref _colorScheme);
			// Bools and doubles go through TrySetSimpleMember, while the three enums use
			// TrySetEnumMember to pair with the string form the writer emits.
			jObject.TrySetSimpleMember<bool>("showDataQuality", ref _showDataQuality);
			jObject.TrySetSimpleMember<double>("deepContour", ref _deepContour);
			jObject.TrySetSimpleMember<bool>("showDisplayBase", ref _showDisplayBase);
			jObject.TrySetSimpleMember<bool>("showOtherDisplay", ref _showOtherDisplay);
			jObject.TrySetSimpleMember<bool>("showStandardDisplay", ref _showStandardDisplay);
			jObject.TrySetEnumMember<S52DepthDisplayUnits>("depthDisplayUnits", ref _depthDisplayUnits);
			jObject.TrySetSimpleMember<bool>("showNOBJNM", ref _showNOBJNM);
			jObject.TrySetSimpleMember<bool>("honorSCAMIN", ref _honorSCAMIN);
			jObject.TrySetSimpleMember<bool>("showIsolatedDangers", ref _showIsolatedDangers);
			jObject.TrySetSimpleMember<bool>("labelContours", ref _labelContours);
			jObject.TrySetSimpleMember<bool>("labelSafetyContours", ref _labelSafetyContours);
			jObject.TrySetSimpleMember<bool>("showLowAccuracy", ref _showLowAccuracy);
			jObject.TrySetEnumMember<S52PointSymbolizationType>("pointSymbolizationType", ref _pointSymbolizationType);
			jObject.TrySetSimpleMember<double>("safetyContour", ref _safetyContour);
			jObject.TrySetSimpleMember<double>("shallowContour", ref _shallowContour);
			jObject.TrySetSimpleMember<bool>("showShallowDepthPattern", ref _showShallowDepthPattern);
			jObject.TrySetSimpleMember<bool>("showTwoDepthShades", ref _showTwoDepthShades);
		}

		/// <summary>
		/// Returns a CIMS52MarinerSettings object from a json string.
		/// </summary>
		/// <param name="json">The json string of the single CIMS52MarinerSettings object.</param>
		/// <param name="settings">The optional settings.</param>
		/// <returns>CIMS52MarinerSettings</returns>
		public static CIMS52MarinerSettings FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Returns whatever JsonUtils.FromJson builds from the text; null input, malformed JSON
			// and unknown properties are all handled there.
			return JsonUtils.FromJson<CIMS52MarinerSettings>(json, settings);
		}

		/// <summary>
		/// Returns a json string representation of the CIMS52MarinerSettings object.
		/// </summary>
		/// <param name="settings">The optional settings.</param>
		/// <returns>string</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Serialization runs through the shared JsonUtils helper, which is expected to reach
			// the Serialize override above.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns a deep clone of the CIMS52MarinerSettings.
		/// </summary>
		public CIMS52MarinerSettings Clone()
		{
			// The copy is produced by ProJsonUtils.Clone. This class's own fields are all enums,
			// bools and doubles, so none of them can share a reference with the source.
			return ProJsonUtils.Clone<CIMS52MarinerSettings>(this);
		}

		/// <summary>
		/// Fixed identifier written ahead of this type's binary data when Serialize is called with
		/// writeCLSID true; changing it breaks reading of existing streams.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("{8BF018EB-D680-45B8-B061-0EAC65B59330}");
		/// <summary>
		/// Reads no GUID itself and starts with the base class data, so the stream must already be
		/// positioned past any CLSID. The read sequence mirrors the binary Serialize below one
		/// field at a time.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			// The base data comes first because the writer emits it first. Reading this class's
			// fields before it would misread every value that follows.
			base.Deserialize(reader);
			// Each enum is read as a 4-byte Int32 and cast back. For example, an area type written
			// as its numeric value 1 comes back as whichever member has value 1.
			this._areaSymbolizationType = (S52AreaSymbolizationType)reader.ReadInt32();
			this._colorScheme = (S52ColorScheme)reader.ReadInt32();
			this._showDataQuality = BinaryUtil.ReadVariantBool(reader);
			// BinaryReader.ReadDouble consumes exactly 8 bytes, matching
			// BinaryWriter.Write(double) in the serializer.
			this._deepContour = reader.ReadDouble();
			this._showDisplayBase = BinaryUtil.ReadVariantBool(reader);
			this._showOtherDisplay = BinaryUtil.ReadVariantBool(reader);
			this._showStandardDisplay = BinaryUtil.ReadVariantBool(reader);
			this._depthDisplayUnits = (S52DepthDisplayUnits)reader.ReadInt32();
			this._showNOBJNM = BinaryUtil.ReadVariantBool(reader);
			this._honorSCAMIN = BinaryUtil.ReadVariantBool(reader);
			this._showIsolatedDangers = BinaryUtil.ReadVariantBool(reader);
			this._labelContours = BinaryUtil.ReadVariantBool(reader);
			this._labelSafetyContours = BinaryUtil.ReadVariantBool(reader);
			this._showLowAccuracy = BinaryUtil.ReadVariantBool(reader);
			this._pointSymbolizationType = (S52PointSymbolizationType)reader.ReadInt32();
			this._safetyContour = reader.ReadDouble();
			this._shallowContour = reader.ReadDouble();
			this._showShallowDepthPattern = BinaryUtil.ReadVariantBool(reader);
			this._showTwoDepthShades = BinaryUtil.ReadVariantBool(reader);
		}

		/// <summary>
		/// Writes the CLSID only when asked. It then writes the base data with writeCLSID false, so
		/// a single GUID precedes the whole object rather than one per class level.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Callers that already record the type by other means pass false, and then the stream
			// starts directly with base data.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			// Passing false keeps the base from writing its own identifier; the GUID, if any, has
			// already been written just above.
			base.Serialize(writer, writeCLSID: false);
			// Convert.ToInt32 stores the enum's numeric value, not its name, so in binary form
			// renaming a member is harmless but renumbering one changes how older data reads.
			writer.Write(Convert.ToInt32(_areaSymbolizationType));
			writer.Write(Convert.ToInt32(_colorScheme));
			BinaryUtil.WriteVariantBool(_showDataQuality, writer);
			// Written as 8 raw bytes; DeepContour, SafetyContour and ShallowContour are the only
			// doubles, at the same positions that Deserialize reads them.
			writer.Write(_deepContour);
			BinaryUtil.WriteVariantBool(_showDisplayBase, writer);
			BinaryUtil.WriteVariantBool(_showOtherDisplay, writer);
			BinaryUtil.WriteVariantBool(_showStandardDisplay, writer);
			writer.Write(Convert.ToInt32(_depthDisplayUnits));
			BinaryUtil.WriteVariantBool(_showNOBJNM, writer);
			BinaryUtil.WriteVariantBool(_honorSCAMIN, writer);
			BinaryUtil.WriteVariantBool(_showIsolatedDangers, writer);
			BinaryUtil.WriteVariantBool(_labelContours, writer);
			BinaryUtil.WriteVariantBool(_labelSafetyContours, writer);
			BinaryUtil.WriteVariantBool(_showLowAccuracy, writer);
			writer.Write(Convert.ToInt32(_pointSymbolizationType));
			writer.Write(_safetyContour);
			writer.Write(_shallowContour);
			BinaryUtil.WriteVariantBool(_showShallowDepthPattern, writer);
			// Last field in the stream. A new setting has to be added at matching positions in
			// both binary methods, or every later value is read from the wrong bytes.
			BinaryUtil.WriteVariantBool(_showTwoDepthShades, writer);
		}
	}
}
