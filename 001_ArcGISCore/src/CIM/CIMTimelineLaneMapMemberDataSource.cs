using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	// <summary>
	/// Describes configuration of a lane that is data driven by Time Data from a local features store.
	/// </summary>
	/// <ENVers>2.3</ENVers>
	public class CIMTimelineLaneMapMemberDataSource : CIMTimelineLaneDataSource
	{
		/// <summary>
		/// Identifier written ahead of the binary record of this data source; changing it would
		/// make earlier binary data unreadable as this type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x3B8FFF10, 0xA14C, 0x4FCF, 0x99, 0xAF, 0x51, 0x94, 0xEC, 0xBA, 0x40, 0x30);

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		public CIMTimelineLaneMapMemberDataSource() { }

		#endregion Constructors

		#region XML Serialization/Deserialization Elements

		private const string _xml_element_MapMemberURI = "MapMemberURI";
		private const string _xml_element_DisplayField = "DisplayField";
		private const string _xml_element_CategoryField = "CategoryField";
		private const string _xml_element_CategoryValue = "CategoryValue";
		private const string _xml_element_CategoryValueType = "CategoryValueType";

		private const string _json_property_mapMemberURI = "mapMemberURI";
		private const string _json_property_displayField = "displayField";
		private const string _json_property_categoryField = "categoryField";
		private const string _json_property_categoryValue = "categoryValue";
		private const string _json_property_categoryValueType = "categoryValueType";


		private string _mapMemberURI;
		private string _displayField;
		private string _categoryField;
		/// <summary>
		/// Held as object because the category value can be of any field type; CategoryValueType
		/// records which type it is meant to be.
		/// </summary>
		private object _categoryValue;
		/// <summary>
		/// Defaults to the string field type so a value of unstated type is treated as a string,
		/// matching the remark on the CategoryValueType property.
		/// </summary>
		private esriFieldType _categoryValueType = esriFieldType.esriFieldTypeString;

		#endregion XML Serialization/Deserialization Elements

		#region Public CIM Properties

		/// <summary>
		/// The URI of the feature layer that has data driven by time within this local data store.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		///
		public string MapMemberURI
		{
			get => _mapMemberURI;
			set { _mapMemberURI = value; RaisePropertyChanged(_xml_element_MapMemberURI); }
		}

		/// <summary>
		/// The field within the feature layer that includes the time to display within this lane.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		///
		public string DisplayField
		{
			get => _displayField;
			set { _displayField = value; RaisePropertyChanged(_xml_element_DisplayField); }
		}

		/// <summary>
		/// A field used to categorize the features being displayed on the timeline.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		///
		public string CategoryField
		{
			get => _categoryField;
			set { _categoryField = value; RaisePropertyChanged(_xml_element_CategoryField); }
		}

		/// <summary>
		/// The fieldName and value pair for categorizing the features displayed on this lane. It is expected that the categoryValueType property matches the actual native type of the categoryValue.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		///
		public object CategoryValue
		{
			get => _categoryValue;
			set { _categoryValue = value; RaisePropertyChanged(_xml_element_CategoryValue); }
		}

		///<summary>
		/// The CategoryValueType is used to force the serialization of the type of the categoryValue property. It is esriFieldType.esriFieldTypeString by default. 
		/// </summary>
		public esriFieldType CategoryValueType
		{
			get => _categoryValueType;
			set { _categoryValueType = value; RaisePropertyChanged(_xml_element_CategoryValueType); }
		}
		#endregion Public CIM Properties

		#region serialization/deserialization
		/// <summary>
		/// Translate the contents of this CIM object's XML element. 
		/// </summary>
		/// <remarks>Overrides must call the base class before performing member translation.</remarks>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{

			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_MapMemberURI)
			{
				_mapMemberURI = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_DisplayField)
			{
				_displayField = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_CategoryField)
			{
				_categoryField = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_CategoryValue)
			{
				// Read as an untyped basic element, so the runtime type of the value depends on
				// what the XML reader produces, not on CategoryValueType, which may be read before
				// or after it.
				_categoryValue = reader.ReadBasicElement<object>();
				return true;
			}

			if (reader.Name == _xml_element_CategoryValueType)
			{
				_categoryValueType = reader.ReadBasicElement<esriFieldType>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Write members in XML format. 
		/// </summary>
		/// <remarks>Overrides must call the base class before performing member translation.</remarks>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_MapMemberURI, _mapMemberURI);
			writer.WriteElement(_xml_element_DisplayField, _displayField);
			writer.WriteElement(_xml_element_CategoryField, _categoryField);
			writer.WriteElement(_xml_element_CategoryValue, _categoryValue);
			writer.WriteElement(_xml_element_CategoryValueType, _categoryValueType);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The true argument is passed for each string property; the category value goes
			// through AddObjectProperty because its type is not fixed.
			jObject.AddValueProperty(_json_property_mapMemberURI, _mapMemberURI, true);
			jObject.AddValueProperty(_json_property_displayField, _displayField, true);
			jObject.AddValueProperty(_json_property_categoryField, _categoryField, true);
			jObject.AddObjectProperty(_json_property_categoryValue, _categoryValue);
			// The type is written by name alongside the value so a reader can tell how to
			// interpret categoryValue.
			jObject[_json_property_categoryValueType] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_categoryValueType);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_mapMemberURI, ref _mapMemberURI);
			jObject.TrySetSimpleMember(_json_property_displayField, ref _displayField);
			jObject.TrySetSimpleMember(_json_property_categoryField, ref _categoryField);
			// The untyped value is restored on its own; nothing here checks that it agrees with
			// categoryValueType.
			jObject.TrySetObjectMember(_json_property_categoryValue, ref _categoryValue);
			jObject.TrySetEnumMember(_json_property_categoryValueType, ref _categoryValueType);
		}

		/// <summary>
		/// Create an instance of <see cref="CIMTimelineLaneMapMemberDataSource"/> from a JSON string representation.
		/// </summary>
		/// <param name="json">The JSON string representation</param>
		/// <param name="settings">The optional deserialization settings</param>
		public static CIMTimelineLaneMapMemberDataSource FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMTimelineLaneMapMemberDataSource>(json, settings);
		}

		/// <summary>
		/// Create a Json string representation of this instance.
		/// </summary>
		/// <param name="settings">The optional serialization settings</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Prepare a deep copy of this <see cref="CIMTimelineLaneMapMemberDataSource"/>.
		/// </summary>
		/// <returns>A deep copy of the object</returns>
		public CIMTimelineLaneMapMemberDataSource Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			// Strings are stored with a character-count length prefix; the write side must use the
			// same size type or the following fields are read from the wrong offset.
			_mapMemberURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_displayField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_categoryField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The variant carries its own type tag in the stream, and the same flags must be used
			// on both the read and the write side.
			_categoryValue = BinaryUtil.ReadVariant(reader, BinaryUtil.VariantFlags.Default);
			// Read last because it is written last; the binary fields are positional and must keep
			// the same order as Serialize.
			_categoryValueType = (esriFieldType)reader.ReadInt32();
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_mapMemberURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_displayField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_categoryField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariant(_categoryValue, writer, BinaryUtil.VariantFlags.Default);
			writer.Write(Convert.ToInt32(_categoryValueType));
		}


		#endregion
	}
}
