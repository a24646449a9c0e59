/*
 * Keeps a size and an offset for a geometric effect and converts them to and from XML elements and
 * JSON properties. The setters store the value and raise a change notification named after the XML
 * element, while XML reading and JSON deserialization assign the fields directly and raise none.
 * Reading asks the base class first and then matches Size and Offset. Writing emits the base
 * elements followed by Size, then Offset.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMGeometricEffectSpecialUseAirspace : CIMGeometricEffect
	{
		private const string _xml_element_Size = "Size";
		private const string _xml_element_Offset = "Offset";
		private const string _json_property_size = "size";
		private const string _json_property_offset = "offset";

		/// <summary>
		/// The defaults of 5 and 2.5 match the defaults Serialize passes to AddValueProperty; keep
		/// them paired.
		/// </summary>
		private double _size = 5.0;
		private double _offset = 2.5;

		public double Size
		{
			get => _size;
			set
			{
				_size = value;
				RaisePropertyChanged(_xml_element_Size);
			}
		}

		public double Offset
		{
			get => _offset;
			set
			{
				_offset = value;
				RaisePropertyChanged(_xml_element_Offset);
			}
		}

		/// <summary>
		/// An element the base class claims is never matched here; false signals an unrecognized
		/// name.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_Size)
			{
				_size = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Offset)
			{
				_offset = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Size, _size, passXsiNil: false);
			writer.WriteElement(_xml_element_Offset, _offset, passXsiNil: false);
		}

		public static CIMGeometricEffectSpecialUseAirspace FromXml(string xml)
		{
			return xml.FromXml<CIMGeometricEffectSpecialUseAirspace>();
		}

		public override string ToXml()
		{
			return this.ToXml<CIMGeometricEffectSpecialUseAirspace>();
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_size, _size, 5.0);
			jObject.AddValueProperty(_json_property_offset, _offset, 2.5);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Passing the fields by ref assigns them without going through the setters, so no
			// change notification fires.
			jObject.TrySetSimpleMember(_json_property_size, ref _size);
			jObject.TrySetSimpleMember(_json_property_offset, ref _offset);
		}

		public static CIMGeometricEffectSpecialUseAirspace FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMGeometricEffectSpecialUseAirspace>(settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
	}
}
