/*
 * Holds a rule and a width for this geometric effect and carries them through XML, JSON and
 * property-change notification. Public setters raise RaisePropertyChanged with the XML element
 * name, while the XML and JSON readers assign the fields directly, so loading raises no
 * notifications. Each reader and writer calls the base class first, so base data comes before Rule
 * and Width.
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
	public partial class CIMGeometricEffectControlMeasureLine : CIMGeometricEffect
	{
		private const string _xml_element_Rule = "Rule";
		private const string _xml_element_Width = "Width";

		private const string _json_property_rule = "rule";
		private const string _json_property_width = "width";

		/// <summary>
		/// Left at the enum's zero value until it is set or loaded.
		/// </summary>
		private GeometricEffectControlMeasureLineRule _rule;
		public GeometricEffectControlMeasureLineRule Rule
		{
			get { return _rule; }
			set { _rule = value; RaisePropertyChanged(_xml_element_Rule); }
		}
		/// <summary>
		/// The 25 here must match the default that Serialize passes to AddValueProperty for width.
		/// </summary>
		private double _width = 25;
		public double Width
		{
			get { return _width; }
			set { _width = value; RaisePropertyChanged(_xml_element_Width); }
		}

		/// <summary>
		/// Returns true once an element is consumed here or by the base class. An unknown name
		/// returns false so the caller can deal with it.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Rule)
			{
				_rule = reader.ReadBasicElement<GeometricEffectControlMeasureLineRule>();
				return true;
			}
			if (reader.Name == _xml_element_Width)
			{
				_width = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Rule, _rule);
			writer.WriteElement(_xml_element_Width, _width);
		}


		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The rule is written as its member name through ToString rather than as its number,
			// and it is written whatever its value.
			jObject[_json_property_rule] = _rule.ToString();
			jObject.AddValueProperty(_json_property_width, _width, 25, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The fields are passed by ref, so a field the helper leaves untouched keeps its
			// initializer value.
			jObject.TrySetEnumMember(_json_property_rule, ref _rule);
			jObject.TrySetSimpleMember(_json_property_width, ref _width);

		}
		/// <summary>
		/// The new modifier hides the base FromJson, so callers get this type directly.
		/// </summary>
		public static new CIMGeometricEffectControlMeasureLine FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGeometricEffectControlMeasureLine>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		public CIMGeometricEffectControlMeasureLine Clone()
		{
			return ProJsonUtils.Clone(this);
		}
	}
}
