/*
 * Keeps a method, an offset option and a width for a donut geometric effect and carries them
 * through XML, JSON and change notification. Setters notify using the XML element names, while the
 * readers assign fields directly. Base-class data is handled before these three fields in every
 * path.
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
	public partial class CIMGeometricEffectDonut : CIMGeometricEffect
	{
		private const string _xml_element_Method = "Method";
		private const string _xml_element_Option = "Option";
		private const string _xml_element_Width = "Width";

		private const string _json_property_method = "method";
		private const string _json_property_option = "option";
		private const string _json_property_width = "width";

		/// <summary>
		/// Has no initializer, so the method starts at the enum's zero value.
		/// </summary>
		private GeometricEffectDonutMethod _method;
		public GeometricEffectDonutMethod Method
		{
			get { return _method; }
			set { _method = value; RaisePropertyChanged(_xml_element_Method); }
		}
		/// <summary>
		/// Starts as Accurate. Serialize writes the option name whatever its value, so this default
		/// has no JSON counterpart to keep in step.
		/// </summary>
		private GeometricEffectOffsetOption _option = GeometricEffectOffsetOption.Accurate;
		public GeometricEffectOffsetOption Option
		{
			get { return _option; }
			set { _option = value; RaisePropertyChanged(_xml_element_Option); }
		}
		/// <summary>
		/// The 2 must match the default that Serialize passes for width.
		/// </summary>
		private double _width = 2;
		public double Width
		{
			get { return _width; }
			set { _width = value; RaisePropertyChanged(_xml_element_Width); }
		}

		/// <summary>
		/// Returns true for an element consumed by the base class or matched here, and false for
		/// any other name.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Method)
			{
				_method = reader.ReadBasicElement<GeometricEffectDonutMethod>();
				return true;
			}
			if (reader.Name == _xml_element_Option)
			{
				_option = reader.ReadBasicElement<GeometricEffectOffsetOption>();
				return true;
			}
			if (reader.Name == _xml_element_Width)
			{
				_width = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Writes method, option and width on every call, after the base elements.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Method, _method);
			writer.WriteElement(_xml_element_Option, _option);
			writer.WriteElement(_xml_element_Width, _width);
		}


		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The enums go to JSON as member names from ToString, while width goes through
			// AddValueProperty with its default.
			jObject[_json_property_method] = _method.ToString();
			jObject[_json_property_option] = _option.ToString();
			jObject.AddValueProperty(_json_property_width, _width, 2, settings);
		}
		/// <summary>
		/// Each ref helper updates its field in place, so a field it does not assign keeps its
		/// initializer value.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetEnumMember(_json_property_method, ref _method);
			jObject.TrySetEnumMember(_json_property_option, ref _option);
			jObject.TrySetSimpleMember(_json_property_width, ref _width);

		}
		public static new CIMGeometricEffectDonut FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGeometricEffectDonut>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Returns the typed result of ProJsonUtils.Clone.
		/// </summary>
		public CIMGeometricEffectDonut Clone()
		{
			return ProJsonUtils.Clone(this);
		}
	}
}
