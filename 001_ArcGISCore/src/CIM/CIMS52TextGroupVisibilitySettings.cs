/*
 * Holds ten on/off flags, each starting as true, that choose which groups of chart text are shown,
 * and carries them through three encodings: XML, JSON and a binary stream. Each property setter
 * stores its flag and raises a change notification named with the matching XML element constant.
 * The XML, JSON and binary paths all call the base CIMObject implementation first, then handle the
 * ten flags in one fixed order. The binary reader has no field names to go by, so it must consume
 * the flags in exactly the order the binary writer emits them. Adding a flag means touching every
 * one of these paths, plus the constants and the property.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data.Exceptions; 
using ArcGIS.Core.Internal.CIM; 
using ArcGIS.Shared.Internal.CIM;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Core.CIM
{
	public class CIMS52TextGroupVisibilitySettings : CIMObject
	{	
		#region Member Variables
		/// <summary>
		/// XML element names. The property setters below also pass these strings to
		/// RaisePropertyChanged, so renaming one changes both the XML tag and the name listeners
		/// receive in the notification.
		/// </summary>
		private const string _xml_element_ShowBerthNumber = "ShowBerthNumber";
		private const string _xml_element_ShowCurrentVelocity = "ShowCurrentVelocity";
		private const string _xml_element_ShowGeographicNames = "ShowGeographicNames";
		private const string _xml_element_ShowHeightOfIsletOrLandFeature = "ShowHeightOfIsletOrLandFeature";
		private const string _xml_element_ShowImportantText = "ShowImportantText";
		private const string _xml_element_ShowLightDescription = "ShowLightDescription";
		private const string _xml_element_ShowMagneticVariationAndSweptDepth = "ShowMagneticVariationAndSweptDepth";
		private const string _xml_element_ShowNamesForPositionReporting = "ShowNamesForPositionReporting";
		private const string _xml_element_ShowNatureOfSeabed = "ShowNatureOfSeabed";
		private const string _xml_element_ShowNoteOnChartData = "ShowNoteOnChartData";
		
		// json property name constants
		private const string _json_property_showBerthNumber = "showBerthNumber";
		private const string _json_property_showCurrentVelocity = "showCurrentVelocity";
		private const string _json_property_showGeographicNames = "showGeographicNames";
		private const string _json_property_showHeightOfIsletOrLandFeature = "showHeightOfIsletOrLandFeature";
		private const string _json_property_showImportantText = "showImportantText";
		private const string _json_property_showLightDescription = "showLightDescription";
		private const string _json_property_showMagneticVariationAndSweptDepth = "showMagneticVariationAndSweptDepth";
		private const string _json_property_showNamesForPositionReporting = "showNamesForPositionReporting";
		private const string _json_property_showNatureOfSeabed = "showNatureOfSeabed";
		private const string _json_property_showNoteOnChartData = "showNoteOnChartData";

		
		/// <summary>
		/// Every flag starts as true, so a new instance shows all text groups. In ReadXmlElement a
		/// field is only assigned when its element is actually met. An XML input that omits an
		/// element therefore leaves that flag at true rather than false.
		/// </summary>
		private bool _showBerthNumber = true;
		private bool _showCurrentVelocity = true;
		private bool _showGeographicNames = true;
		private bool _showHeightOfIsletOrLandFeature = true;
		private bool _showImportantText = true;
		private bool _showLightDescription = true;
		private bool _showMagneticVariationAndSweptDepth = true;
		private bool _showNamesForPositionReporting = true;
		private bool _showNatureOfSeabed = true;
		private bool _showNoteOnChartData = true;

		#endregion
		
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the CIMS52TextGroupVisibilitySettings class.
		/// </summary>
		[SuppressMessage("Style", "IDE0021:Use expression body for constructor", Justification = "<Pending>")]
		public CIMS52TextGroupVisibilitySettings()
		{
		}
		#endregion

		/// <summary>
		/// Gets the GUID for the CIMS52TextGroupVisibilitySettings class.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xCC38A8FE, 0x0845, 0x4F90, 0xB8, 0x69, 0x7C, 0x00, 0xF4, 0xFA, 0xB0, 0xD6);
		/// <summary>
		/// The setters have no equality check, so they raise the notification on every assignment,
		/// even when the new value equals the old one. The notification carries the XML element
		/// name, not the camel-case JSON name.
		/// </summary>
		public bool ShowBerthNumber
		{
			get { return _showBerthNumber; }
			set{ _showBerthNumber = value;RaisePropertyChanged(_xml_element_ShowBerthNumber);}}
		
		public bool ShowCurrentVelocity
		{
			get { return _showCurrentVelocity; }
			set{ _showCurrentVelocity = value;RaisePropertyChanged(_xml_element_ShowCurrentVelocity);}}
		
		public bool ShowGeographicNames
		{
			get { return _showGeographicNames; }
			set{ _showGeographicNames = value;RaisePropertyChanged(_xml_element_ShowGeographicNames);}}
		
		public bool ShowHeightOfIsletOrLandFeature
		{
			get { return _showHeightOfIsletOrLandFeature; }
			set{ _showHeightOfIsletOrLandFeature = value;RaisePropertyChanged(_xml_element_ShowHeightOfIsletOrLandFeature);}}
		
		public bool ShowImportantText
		{
			get { return _showImportantText; }
			set{ _showImportantText = value;RaisePropertyChanged(_xml_element_ShowImportantText);}}
		
		public bool ShowLightDescription
		{
			get { return _showLightDescription; }
			set{ _showLightDescription = value;RaisePropertyChanged(_xml_element_ShowLightDescription);}}
		
		public bool ShowMagneticVariationAndSweptDepth
		{
			get { return _showMagneticVariationAndSweptDepth; }
			set{ _showMagneticVariationAndSweptDepth = value;RaisePropertyChanged(_xml_element_ShowMagneticVariationAndSweptDepth);}}
		
		public bool ShowNamesForPositionReporting
		{
			get { return _showNamesForPositionReporting; }
			set{ _showNamesForPositionReporting = value;RaisePropertyChanged(_xml_element_ShowNamesForPositionReporting);}}
		
		public bool ShowNatureOfSeabed
		{
			get { return _showNatureOfSeabed; }
			set{ _showNatureOfSeabed = value;RaisePropertyChanged(_xml_element_ShowNatureOfSeabed);}}
		
		public bool ShowNoteOnChartData
		{
			get { return _showNoteOnChartData; }
			set{ _showNoteOnChartData = value;RaisePropertyChanged(_xml_element_ShowNoteOnChartData);}}


		#region Serialization
		/// <summary>
		/// Called once per child element while reading. It returns true when the element was
		/// consumed here or by the base class, and false so the caller can treat the element as
		/// unrecognized. The base class is asked first, so a base element with the same name as one
		/// below would be taken by the base. Fields are assigned directly rather than through the
		/// properties, so reading XML raises no change notifications.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;
			
			// Matching uses ordinary case-sensitive string equality against the element name. For
			// example, a reader on <ShowBerthNumber>false</ShowBerthNumber> matches here and
			// ReadBasicElement<bool> yields false, leaving the other nine flags unchanged. A tag
			// spelled showBerthNumber would not match any branch and would fall through to return
			// false.
			if (reader.Name == _xml_element_ShowBerthNumber)
			{
				_showBerthNumber = reader.ReadBasicElement<bool>();
				return true;
			}
			
			
			if (reader.Name == _xml_element_ShowCurrentVelocity)
			{
				_showCurrentVelocity = reader.ReadBasicElement<bool>();
				return true;
			}
			
			
			if (reader.Name == _xml_element_ShowGeographicNames)
			{
				_showGeographicNames = reader.ReadBasicElement<bool>();
				return true;
			}
			
			
			if (reader.Name == _xml_element_ShowHeightOfIsletOrLandFeature)
			{
				_showHeightOfIsletOrLandFeature = reader.ReadBasicElement<bool>();
				return true;
			}
			
			
			if (reader.Name == _xml_element_ShowImportantText)
			{
				_showImportantText = reader.ReadBasicElement<bool>();
				return true;
			}
			
			
			if (reader.Name == _xml_element_ShowLightDescription)
			{
				_showLightDescription = reader.ReadBasicElement<bool>();
				return true;
			}
			
			
			if (reader.Name == _xml_element_ShowMagneticVariationAndSweptDepth)
			{
				_showMagneticVariationAndSweptDepth = reader.ReadBasicElement<bool>();
				return true;
			}
			
			
			if (reader.Name == _xml_element_ShowNamesForPositionReporting)
			{
				_showNamesForPositionReporting = reader.ReadBasicElement<bool>();
				return true;
			}
			
			
			if (reader.Name == _xml_element_ShowNatureOfSeabed)
			{
				_showNatureOfSeabed = reader.ReadBasicElement<bool>();
				return true;
			}
			
			
			if (reader.Name == _xml_element_ShowNoteOnChartData)
			{
				_showNoteOnChartData = reader.ReadBasicElement<bool>();
				return true;
			}

			// None of the ten names and nothing in the base matched. The element is left to the
			// caller rather than skipped here.
			return false;
		}

		/// <summary>
		/// Writes the base elements before the ten flags, in the same order as the fields are
		/// declared. Because all ten are always written, a round trip through XML keeps false
		/// values even though reading defaults to true.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_ShowBerthNumber, _showBerthNumber, false);
			writer.WriteElement(_xml_element_ShowCurrentVelocity, _showCurrentVelocity, false);
			writer.WriteElement(_xml_element_ShowGeographicNames, _showGeographicNames, false);
			writer.WriteElement(_xml_element_ShowHeightOfIsletOrLandFeature, _showHeightOfIsletOrLandFeature, false);
			writer.WriteElement(_xml_element_ShowImportantText, _showImportantText, false);
			writer.WriteElement(_xml_element_ShowLightDescription, _showLightDescription, false);
			writer.WriteElement(_xml_element_ShowMagneticVariationAndSweptDepth, _showMagneticVariationAndSweptDepth, false);
			writer.WriteElement(_xml_element_ShowNamesForPositionReporting, _showNamesForPositionReporting, false);
			writer.WriteElement(_xml_element_ShowNatureOfSeabed, _showNatureOfSeabed, false);
			writer.WriteElement(_xml_element_ShowNoteOnChartData, _showNoteOnChartData, false);
		}
		#endregion

		#region JSON Serialization
		
		/// <summary>
		/// Serialize a CIMS52TextGroupVisibilitySettings object to JSON
		/// </summary>
		internal override  void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// The base properties go into the JSON object before these ten. Each flag is written
			// under its camel-case name, which differs from its XML element name only in the first
			// letter.
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_showBerthNumber, _showBerthNumber, true, settings);
			jObject.AddValueProperty(_json_property_showCurrentVelocity, _showCurrentVelocity, true, settings);
			jObject.AddValueProperty(_json_property_showGeographicNames, _showGeographicNames, true, settings);
			jObject.AddValueProperty(_json_property_showHeightOfIsletOrLandFeature, _showHeightOfIsletOrLandFeature, true, settings);
			jObject.AddValueProperty(_json_property_showImportantText, _showImportantText, true, settings);
			jObject.AddValueProperty(_json_property_showLightDescription, _showLightDescription, true, settings);
			jObject.AddValueProperty(_json_property_showMagneticVariationAndSweptDepth, _showMagneticVariationAndSweptDepth, true, settings);
			jObject.AddValueProperty(_json_property_showNamesForPositionReporting, _showNamesForPositionReporting, true, settings);
			jObject.AddValueProperty(_json_property_showNatureOfSeabed, _showNatureOfSeabed, true, settings);
			jObject.AddValueProperty(_json_property_showNoteOnChartData, _showNoteOnChartData, true, settings);
		}

		/// <summary>
		/// Deserialize a CIMS52TextGroupVisibilitySettings object from JSON
		/// </summary>
		internal override  void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// TrySetSimpleMember receives each field by ref, so it writes the backing field
			// directly and bypasses the setters. No property-changed notifications fire while JSON
			// is applied.
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_showBerthNumber, ref _showBerthNumber);
			jObject.TrySetSimpleMember(_json_property_showCurrentVelocity, ref _showCurrentVelocity);
			jObject.TrySetSimpleMember(_json_property_showGeographicNames, ref _showGeographicNames);
			jObject.TrySetSimpleMember(_json_property_showHeightOfIsletOrLandFeature, ref _showHeightOfIsletOrLandFeature);
			jObject.TrySetSimpleMember(_json_property_showImportantText, ref _showImportantText);
			jObject.TrySetSimpleMember(_json_property_showLightDescription, ref _showLightDescription);
			jObject.TrySetSimpleMember(_json_property_showMagneticVariationAndSweptDepth, ref _showMagneticVariationAndSweptDepth);
			jObject.TrySetSimpleMember(_json_property_showNamesForPositionReporting, ref _showNamesForPositionReporting);
			jObject.TrySetSimpleMember(_json_property_showNatureOfSeabed, ref _showNatureOfSeabed);
			jObject.TrySetSimpleMember(_json_property_showNoteOnChartData, ref _showNoteOnChartData);
		}

		/// <summary>
		/// Construct a CIMS52TextGroupVisibilitySettings object from JSON
		/// </summary>
		/// <returns>A new instance of the CIMS52TextGroupVisibilitySettings class </returns>
		public static CIMS52TextGroupVisibilitySettings FromJson(string json, JsonDeserializationSettings settings = null) =>
			JsonUtils.FromJson<CIMS52TextGroupVisibilitySettings>(json, settings);

		/// <summary>
		/// Create the JSON representationof the CIMS52TextGroupVisibilitySettings object
		/// </summary>
		/// <returns>JSON</returns>
		public override string ToJson(JsonSerializationSettings settings = null) =>JsonUtils.ToJson(this, settings);
		/// <summary>
		/// clone the CIMS52TextGroupVisibilitySettings object
		/// </summary>
		/// <returns>new instance of the CIMS52TextGroupVisibilitySettings class</returns>
		public CIMS52TextGroupVisibilitySettings Clone() => ProJsonUtils.Clone<CIMS52TextGroupVisibilitySettings>(this);
		#endregion
		
		#region binary serialize
		/// <summary>
		/// Reads the base data first, then the ten flags in exactly the order Serialize writes
		/// them. The stream carries no names, so swapping two lines on one side and not the other
		/// would silently assign each value to the wrong flag. This method does not read the class
		/// GUID that Serialize may write first.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Each call consumes the next flag value from the stream in sequence. Removing or
			// skipping one call would shift every later flag and misalign whatever follows this
			// object in the stream.
			_showBerthNumber = BinaryUtil.ReadVariantBool(reader, true);
			_showCurrentVelocity = BinaryUtil.ReadVariantBool(reader, true);
			_showGeographicNames = BinaryUtil.ReadVariantBool(reader, true);
			_showHeightOfIsletOrLandFeature = BinaryUtil.ReadVariantBool(reader, true);
			_showImportantText = BinaryUtil.ReadVariantBool(reader, true);
			_showLightDescription = BinaryUtil.ReadVariantBool(reader, true);
			_showMagneticVariationAndSweptDepth = BinaryUtil.ReadVariantBool(reader, true);
			_showNamesForPositionReporting = BinaryUtil.ReadVariantBool(reader, true);
			_showNatureOfSeabed = BinaryUtil.ReadVariantBool(reader, true);
			_showNoteOnChartData = BinaryUtil.ReadVariantBool(reader, true);
		}
		/// <summary>
		/// When writeCLSID is true, the class GUID goes in front of the object's data, ahead of
		/// everything the base writes. This is the normal case for a top-level write.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passing false keeps the base class from writing a GUID of its own. That way at most
			// one GUID, this class's, precedes the object data.
			base.Serialize(writer, false);
			// Same ten flags in the same order as Deserialize reads them back. The two lists must
			// be kept in step whenever a flag is added, removed or reordered.
			BinaryUtil.WriteVariantBool(_showBerthNumber, writer);
			BinaryUtil.WriteVariantBool(_showCurrentVelocity, writer);
			BinaryUtil.WriteVariantBool(_showGeographicNames, writer);
			BinaryUtil.WriteVariantBool(_showHeightOfIsletOrLandFeature, writer);
			BinaryUtil.WriteVariantBool(_showImportantText, writer);
			BinaryUtil.WriteVariantBool(_showLightDescription, writer);
			BinaryUtil.WriteVariantBool(_showMagneticVariationAndSweptDepth, writer);
			BinaryUtil.WriteVariantBool(_showNamesForPositionReporting, writer);
			BinaryUtil.WriteVariantBool(_showNatureOfSeabed, writer);
			BinaryUtil.WriteVariantBool(_showNoteOnChartData, writer);
		}
		#endregion

	}
}
