/*
 * Keeps a style, a length and an angle for a geometric effect and converts them to and from XML
 * elements and JSON properties. The public setters store the value and raise a change notification
 * named after the matching XML element, while XML reading and JSON deserialization write the
 * fields directly and raise none. Both XML methods defer to the base class first, so its elements
 * are handled before these three, and the writer emits Style, Length and Angle in that order after
 * the base elements. JSON output always carries the style as its enum name and hands length and
 * angle to AddValueProperty with 50 and 0 as their defaults.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMGeometricEffectLocalizerFeather : CIMGeometricEffect
	{
		private const string _xml_element_Style = "Style";
		private const string _xml_element_Length = "Length";
		private const string _xml_element_Angle = "Angle";
		private const string _json_property_style = "style";
		private const string _json_property_length = "length";
		private const string _json_property_angle = "angle";

		private GeometricEffectLocalizerFeatherStyle _style;
		/// <summary>
		/// Starts at 50, the same default Serialize passes for length, so change both together.
		/// </summary>
		private double _length = 50.0;
		private double _angle;

		public GeometricEffectLocalizerFeatherStyle Style
		{
			get => _style;
			set
			{
				_style = value;
				RaisePropertyChanged(_xml_element_Style);
			}
		}

		public double Length
		{
			get => _length;
			set
			{
				_length = value;
				RaisePropertyChanged(_xml_element_Length);
			}
		}

		public double Angle
		{
			get => _angle;
			set
			{
				_angle = value;
				RaisePropertyChanged(_xml_element_Angle);
			}
		}

		/// <summary>
		/// Returns true when the current element was consumed; false leaves an unknown element for
		/// the caller.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_Style)
			{
				_style = reader.ReadBasicElement<GeometricEffectLocalizerFeatherStyle>();
				return true;
			}
			if (reader.Name == _xml_element_Length)
			{
				_length = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Angle)
			{
				_angle = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Style, _style, passXsiNil: false);
			writer.WriteElement(_xml_element_Length, _length, passXsiNil: false);
			writer.WriteElement(_xml_element_Angle, _angle, passXsiNil: false);
		}

		public static CIMGeometricEffectLocalizerFeather FromXml(string xml)
		{
			return xml.FromXml<CIMGeometricEffectLocalizerFeather>();
		}

		public override string ToXml()
		{
			return this.ToXml<CIMGeometricEffectLocalizerFeather>();
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Written as the member name, such as "TopHalf", which Deserialize parses back through
			// TrySetEnumMember.
			jObject[_json_property_style] = _style.ToString();
			jObject.AddValueProperty(_json_property_length, _length, 50.0);
			jObject.AddValueProperty(_json_property_angle, _angle, 0.0);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetEnumMember(_json_property_style, ref _style);
			jObject.TrySetSimpleMember(_json_property_length, ref _length);
			jObject.TrySetSimpleMember(_json_property_angle, ref _angle);
		}

		public static CIMGeometricEffectLocalizerFeather FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMGeometricEffectLocalizerFeather>(settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
	}
}
