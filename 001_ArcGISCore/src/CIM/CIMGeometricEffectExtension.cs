/*
 * Holds a deflection, an origin and a length for the extension effect and moves them through XML,
 * JSON and property-change notification. Setters notify with the XML element names, while the
 * readers set fields directly. Each path handles the base class before these fields. The JSON
 * writer mirrors the deflection and length initializers as defaults.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
	public partial class CIMGeometricEffectExtension : CIMGeometricEffect
	{
		private const string _xml_element_Deflection = "Deflection";
		private const string _xml_element_Origin = "Origin";
		private const string _xml_element_Length = "Length";

		private const string _json_property_deflection = "deflection";
		private const string _json_property_origin = "origin";
		private const string _json_property_length = "length";

		/// <summary>
		/// Starts at 45. Serialize also passes 45 as the deflection default, so change both
		/// together.
		/// </summary>
		private double _deflection = 45;
		public double Deflection
		{
			get { return _deflection; }
			set { _deflection = value; RaisePropertyChanged(_xml_element_Deflection); }
		}
		/// <summary>
		/// Starts at EndOfLine, and JSON always carries the origin name.
		/// </summary>
		private GeometricEffectExtensionOrigin _origin = GeometricEffectExtensionOrigin.EndOfLine;
		public GeometricEffectExtensionOrigin Origin
		{
			get { return _origin; }
			set { _origin = value; RaisePropertyChanged(_xml_element_Origin); }
		}
		/// <summary>
		/// Starts at 5, which matches the length default in Serialize.
		/// </summary>
		private double _length = 5;
		public double Length
		{
			get { return _length; }
			set { _length = value; RaisePropertyChanged(_xml_element_Length); }
		}

		/// <summary>
		/// Returns true for any element taken by the base class or matched here. Other names return
		/// false and stay with the caller.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Deflection)
			{
				_deflection = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Origin)
			{
				_origin = reader.ReadBasicElement<GeometricEffectExtensionOrigin>();
				return true;
			}
			if (reader.Name == _xml_element_Length)
			{
				_length = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Writes all three elements on each call, after the base elements.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Deflection, _deflection);
			writer.WriteElement(_xml_element_Origin, _origin);
			writer.WriteElement(_xml_element_Length, _length);
		}


		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_deflection, _deflection, 45, settings);
			// Origin goes to JSON as its member name from ToString.
			jObject[_json_property_origin] = _origin.ToString();
			jObject.AddValueProperty(_json_property_length, _length, 5, settings);
		}
		/// <summary>
		/// The fields go to the helpers by ref, so a field a helper leaves unassigned keeps its
		/// initializer value.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_deflection, ref _deflection);
			jObject.TrySetEnumMember(_json_property_origin, ref _origin);
			jObject.TrySetSimpleMember(_json_property_length, ref _length);

		}
		public static new CIMGeometricEffectExtension FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGeometricEffectExtension>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		public CIMGeometricEffectExtension Clone()
		{
			return ProJsonUtils.Clone(this);
		}
	}
}
