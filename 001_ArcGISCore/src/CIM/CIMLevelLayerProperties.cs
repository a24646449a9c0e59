/*
 * Holds a layer URI, a sub-layer number and six field-name strings, and carries them through XML,
 * JSON and binary serialization. Each format handler lets the base class handle its own data first
 * and then handles these eight values in one fixed order: URI, sub-layer ID, then the six field
 * names. The public setters assign a value and raise PropertyChanged with the property's name. The
 * readers fill the private fields directly, so loading an object raises no notifications. Clone,
 * FromJson and ToJson delegate to shared helpers typed to this class.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using static ArcGIS.Core.Internal.CIM.BinaryUtil;
namespace ArcGIS.Core.CIM
{
	public class CIMLevelLayerProperties : CIMObject
	{
		/// <exclude/>
		#region XML Element Name constants
		private const string _xml_element_LayerURI = "LayerURI";
		private const string _xml_element_SubLayerID = "SubLayerID";
		private const string _xml_element_FacilityIDField = "FacilityIDField";
		private const string _xml_element_LevelIDField = "LevelIDField";
		private const string _xml_element_ShortNameField = "ShortNameField";
		private const string _xml_element_LongNameField = "LongNameField";
		private const string _xml_element_LevelNumberField = "LevelNumberField";
		private const string _xml_element_VerticalOrderField = "VerticalOrderField";
		#endregion
		/// <exclude/>
		#region Json Element Name and Default value constants
		private const string _json_property_layerURI = "layerURI";
		private const string _json_property_subLayerID = "subLayerID";
		private const string _json_property_facilityIDField = "facilityIDField";
		private const string _json_property_levelIDField = "levelIDField";
		private const string _json_property_shortNameField = "shortNameField";
		private const string _json_property_longNameField = "longNameField";
		private const string _json_property_levelNumberField = "levelNumberField";
		private const string _json_property_verticalOrderField = "verticalOrderField";
		#endregion Json Element Name and Default value constants

		/// <summary>
		/// Like the other string fields, this one starts as null because it has no initializer.
		/// </summary>
		private string _layerURI;
		public string LayerURI 
		{
			get { return _layerURI; }
			set
			{
				_layerURI = value;
				RaisePropertyChanged(_xml_element_LayerURI);
			}
		}
		/// <summary>
		/// Starts at -1, the only member with a non-default initial value. The JSON serializer
		/// passes -1 as its default, so the two match.
		/// </summary>
		private int _subLayerID = -1;
		public int SubLayerID 
		{
			get { return _subLayerID; }
			set
			{
				_subLayerID = value;
				// The name raised is the XML element constant, whose text is the same as the
				// property name, "SubLayerID".
				RaisePropertyChanged(_xml_element_SubLayerID);
			}
		}
		private string _facilityIDField;
		public string FacilityIDField 
		{
			get { return _facilityIDField; }
			set
			{
				_facilityIDField = value;
				RaisePropertyChanged(_xml_element_FacilityIDField);
			}
		}
		private string _levelIDField;
		public string LevelIDField 
		{
			get { return _levelIDField; }
			set
			{
				_levelIDField = value;
				RaisePropertyChanged(_xml_element_LevelIDField);
			}
		}
		private string _shortNameField;
		public string ShortNameField 
		{
			get { return _shortNameField; }
			set
			{
				_shortNameField = value;
				RaisePropertyChanged(_xml_element_ShortNameField);
			}
		}
		private string _longNameField;
		public string LongNameField 
		{
			get { return _longNameField; }
			set
			{
				_longNameField = value;
				RaisePropertyChanged(_xml_element_LongNameField);
			}
		}
		private string _levelNumberField;
		public string LevelNumberField 
		{
			get { return _levelNumberField; }
			set
			{
				_levelNumberField = value;
				RaisePropertyChanged(_xml_element_LevelNumberField);
			}
		}
		private string _verticalOrderField;
		public string VerticalOrderField 
		{
			get { return _verticalOrderField; }
			set
			{
				_verticalOrderField = value;
				RaisePropertyChanged(_xml_element_VerticalOrderField);
			}
		}

		#region Xml Serialization
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class is asked first. If it claims the element, this method returns true
			// without comparing any of the names below.
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_LayerURI) { _layerURI = reader.ReadBasicElement<string>(); return true; }
			// The only non-string element, so the element's text is read as an int instead of a
			// string.
			if (reader.Name == _xml_element_SubLayerID) { _subLayerID = reader.ReadBasicElement<int>(); return true; }
			if (reader.Name == _xml_element_FacilityIDField) { _facilityIDField = reader.ReadBasicElement<string>(); return true; }
			if (reader.Name == _xml_element_LevelIDField) { _levelIDField = reader.ReadBasicElement<string>(); return true; }
			if (reader.Name == _xml_element_ShortNameField) { _shortNameField = reader.ReadBasicElement<string>(); return true; }
			if (reader.Name == _xml_element_LongNameField) { _longNameField = reader.ReadBasicElement<string>(); return true; }
			if (reader.Name == _xml_element_LevelNumberField) { _levelNumberField = reader.ReadBasicElement<string>(); return true; }
			if (reader.Name == _xml_element_VerticalOrderField) { _verticalOrderField = reader.ReadBasicElement<string>(); return true; }
			// Returns false for an element that neither this class nor the base class recognizes,
			// and the field values stay unchanged.
			return false;
		}

		/// <exclude/>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// The base class's elements are written before this class's elements. The read side
			// matches elements by name, so it does not depend on this order.
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_LayerURI, _layerURI, false);
			writer.WriteElement<int>(_xml_element_SubLayerID, _subLayerID, false);
			writer.WriteElement<string>(_xml_element_FacilityIDField, _facilityIDField, false);
			writer.WriteElement<string>(_xml_element_LevelIDField, _levelIDField, false);
			writer.WriteElement<string>(_xml_element_ShortNameField, _shortNameField, false);
			writer.WriteElement<string>(_xml_element_LongNameField, _longNameField, false);
			writer.WriteElement<string>(_xml_element_LevelNumberField, _levelNumberField, false);
			writer.WriteElement<string>(_xml_element_VerticalOrderField, _verticalOrderField, false);
		}
		#endregion Xml Serialization

		#region Json (De)Serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The string members use an AddValueProperty overload that takes true and no settings.
			// The int member on the next line uses one that takes its -1 default and the settings,
			// so the two kinds of member go through different overloads.
			jObject.AddValueProperty(_json_property_layerURI, _layerURI, true);
			jObject.AddValueProperty(_json_property_subLayerID, _subLayerID, -1, settings);
			jObject.AddValueProperty(_json_property_facilityIDField, _facilityIDField, true);
			jObject.AddValueProperty(_json_property_levelIDField, _levelIDField, true);
			jObject.AddValueProperty(_json_property_shortNameField, _shortNameField, true);
			jObject.AddValueProperty(_json_property_longNameField, _longNameField, true);
			jObject.AddValueProperty(_json_property_levelNumberField, _levelNumberField, true);
			jObject.AddValueProperty(_json_property_verticalOrderField, _verticalOrderField, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
			// The field is passed by ref, so the helper can write the backing field directly. This
			// bypasses the SubLayerID setter and its notification.
			jObject.TrySetSimpleMember(_json_property_subLayerID, ref _subLayerID);
			jObject.TrySetSimpleMember(_json_property_facilityIDField, ref _facilityIDField);
			jObject.TrySetSimpleMember(_json_property_levelIDField, ref _levelIDField);
			jObject.TrySetSimpleMember(_json_property_shortNameField, ref _shortNameField);
			jObject.TrySetSimpleMember(_json_property_longNameField, ref _longNameField);
			jObject.TrySetSimpleMember(_json_property_levelNumberField, ref _levelNumberField);
			jObject.TrySetSimpleMember(_json_property_verticalOrderField, ref _verticalOrderField);
		}

		public static CIMLevelLayerProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLevelLayerProperties>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <exclude/>
		public CIMLevelLayerProperties Clone()
		{
			// Delegates to the generic Clone extension, typed to this class.
			return this.Clone<CIMLevelLayerProperties>();

		}
		#endregion Json (De)Serialization

		#region Binary (De)Serialization
		/// <summary>
		/// A fixed GUID that Serialize writes ahead of this object's binary data when writeCLSID is
		/// true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("{BA0E4BED-A115-4646-9A75-CAE61511532F}");
		internal override void Deserialize(BinaryReader reader)
		{
			// The CLSID is not read here, so the caller must already have consumed it. After the
			// base data, the layout is one string, one 4-byte Int32, then six strings. Reading any
			// value out of this order would shift every value after it.
			base.Deserialize(reader);
			// Every string read uses StringSizeType.CharacterCount, and it must match the size
			// type that Serialize uses for the same value, or the bytes after it are misread.
			_layerURI = reader.ReadString(StringSizeType.CharacterCount);
			_subLayerID = reader.ReadInt32();
			_facilityIDField = reader.ReadString(StringSizeType.CharacterCount);
			_levelIDField = reader.ReadString(StringSizeType.CharacterCount);
			_shortNameField = reader.ReadString(StringSizeType.CharacterCount);
			_longNameField = reader.ReadString(StringSizeType.CharacterCount);
			_levelNumberField = reader.ReadString(StringSizeType.CharacterCount);
			_verticalOrderField = reader.ReadString(StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passes false so the base class writes no GUID of its own. At most one CLSID, this
			// class's, comes before the data.
			base.Serialize(writer, writeCLSID: false);
			BinaryUtil.WriteString(_layerURI, writer, StringSizeType.CharacterCount);
			// Writes the 4 bytes that ReadInt32 consumes in Deserialize. A default object
			// therefore puts -1 into this slot.
			writer.Write(_subLayerID);
			BinaryUtil.WriteString(_facilityIDField, writer, StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_levelIDField, writer, StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_shortNameField, writer, StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_longNameField, writer, StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_levelNumberField, writer, StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_verticalOrderField, writer, StringSizeType.CharacterCount);
		}

		#endregion Binary (De)Serialization

		#region ToString

		#endregion ToString
	}
}
