/*
 * Stores a trace configuration's name and identifier string and moves them through XML, JSON and
 * binary forms, each time after the base CIMObject data. The writers emit name before ID, and the
 * binary reader reads them back in that order. Setters raise change notifications named after the
 * XML elements, while deserialization writes the fields directly and raises none.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMNetworkTraceConfiguration : CIMObject
	{
		private const string _xml_element_Name = @"Name";
		private const string _xml_element_ID = @"ID";

		private string _name;
		public string Name
		{
			get { return _name; }
			set
			{
				this._name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		private string _iD;
		public string ID
		{
			get { return _iD; }
			set
			{
				this._iD = value;
				RaisePropertyChanged(_xml_element_ID);
			}
		}

		#region XmlIO
		/// <summary>
		/// Base elements are tried first; an element matched by neither the base nor these two
		/// branches yields false.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ID)
			{
				_iD = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Name, _name, false);
			writer.WriteElement(_xml_element_ID, _iD, false);
		}
		#endregion

		#region JSON IO

		private const string _json_property_name = @"name";
		/// <summary>
		/// The key is spelled iD, following the field name, and Deserialize looks up this exact
		/// spelling, so a property keyed id or ID would not set the field.
		/// </summary>
		private const string _json_property_iD = @"iD";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_iD, _iD, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_iD, ref _iD);
		}

		public static new CIMNetworkTraceConfiguration FromJson(string json, JsonDeserializationSettings settings = null) { return JsonUtils.FromJson<CIMNetworkTraceConfiguration>(json, settings); }

		public override string ToJson(JsonSerializationSettings settings = null) { return JsonUtils.ToJson(this, settings); }
		public new CIMNetworkTraceConfiguration Clone() { return ProJsonUtils.Clone(this); }
		#endregion

		#region Binary IO
		/// <summary>
		/// Expects the stream to sit after any CLSID; it reads name, then ID, mirroring Serialize,
		/// so swapping either side's order would exchange the two values.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			this._name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._iD = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Passing false to the base keeps the stream to a single leading GUID.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_iD, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		internal static new Guid CLSID { get; } = new Guid(2466982932U, 13001, 19587, 173, 240, 209, 21, 166, 77, 101, 105);
		#endregion
	}
}
