/*
 * Holds a single method setting for the enclosing-polygon effect and moves it through XML, JSON
 * and change notification, with base-class data handled first in each path.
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
	public partial class CIMGeometricEffectEnclosingPolygon : CIMGeometricEffect
	{
		private const string _xml_element_Method = "Method";

		private const string _json_property_method = "method";

		/// <summary>
		/// Defaults to RectangularBox. Serialize always writes the method name, so this default has
		/// no JSON counterpart.
		/// </summary>
		private GeometricEffectEnclosingPolygonMethod _method = GeometricEffectEnclosingPolygonMethod.RectangularBox;
		public GeometricEffectEnclosingPolygonMethod Method
		{
			get { return _method; }
			set { _method = value; RaisePropertyChanged(_xml_element_Method); }
		}

		/// <summary>
		/// Consumes the Method element once the base class declines it, and returns false for any
		/// other name.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Method)
			{
				_method = reader.ReadBasicElement<GeometricEffectEnclosingPolygonMethod>();
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Method, _method);
		}


		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Written as the member name, not the number used by the binary format.
			jObject[_json_property_method] = _method.ToString();
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// The field is passed by ref, so it stays RectangularBox unless the helper assigns it.
			jObject.TrySetEnumMember(_json_property_method, ref _method);
		}
		public static new CIMGeometricEffectEnclosingPolygon FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGeometricEffectEnclosingPolygon>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		public CIMGeometricEffectEnclosingPolygon Clone()
		{
			return ProJsonUtils.Clone(this);
		}
	}
}
