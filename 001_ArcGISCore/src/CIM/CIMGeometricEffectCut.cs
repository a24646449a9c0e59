/*
 * Carries four cut settings for a geometric effect and moves them through XML, JSON and change
 * notification. Setters raise RaisePropertyChanged with the XML element name, which equals the
 * property name, while the readers set fields directly and raise nothing. Every reader and writer
 * runs the base class first, so base data comes before the cut fields. The JSON defaults mirror
 * the field initializers.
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
	public partial class CIMGeometricEffectCut : CIMGeometricEffect
	{
		private const string _xml_element_BeginCut = "BeginCut";
		private const string _xml_element_EndCut = "EndCut";
		private const string _xml_element_MiddleCut = "MiddleCut";
		private const string _xml_element_Invert = "Invert";

		private const string _json_property_beginCut = "beginCut";
		private const string _json_property_endCut = "endCut";
		private const string _json_property_middleCut = "middleCut";
		private const string _json_property_invert = "invert";


		/// <summary>
		/// BeginCut and EndCut start at 1 and MiddleCut starts at 0. Serialize passes the same 1, 1
		/// and 0 to AddValueProperty, so changing an initializer means changing its Serialize
		/// default too.
		/// </summary>
		private double _beginCut = 1;
		public double BeginCut
		{
			get { return _beginCut; }
			set { _beginCut = value; RaisePropertyChanged(_xml_element_BeginCut); }
		}
		private double _endCut = 1;
		public double EndCut
		{
			get { return _endCut; }
			set { _endCut = value; RaisePropertyChanged(_xml_element_EndCut); }
		}
		private double _middleCut;
		public double MiddleCut
		{
			get { return _middleCut; }
			set { _middleCut = value; RaisePropertyChanged(_xml_element_MiddleCut); }
		}
		/// <summary>
		/// Defaults to false, which matches the default given for invert in Serialize.
		/// </summary>
		private bool _invert;
		public bool Invert
		{
			get { return _invert; }
			set { _invert = value; RaisePropertyChanged(_xml_element_Invert); }
		}

		/// <summary>
		/// Tries the base element names first. A name that matches none of them or these four
		/// returns false, and the element stays with the caller.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_BeginCut)
			{
				_beginCut = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_EndCut)
			{
				_endCut = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MiddleCut)
			{
				_middleCut = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Invert)
			{
				_invert = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Writes all four elements on every call. ReadXmlElement matches by name, so it does not
		/// depend on this order.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_BeginCut, _beginCut);
			writer.WriteElement(_xml_element_EndCut, _endCut);
			writer.WriteElement(_xml_element_MiddleCut, _middleCut);
			writer.WriteElement(_xml_element_Invert, _invert);
		}


		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_beginCut, _beginCut, 1, settings);
			jObject.AddValueProperty(_json_property_endCut, _endCut, 1, settings);
			jObject.AddValueProperty(_json_property_middleCut, _middleCut, 0, settings);
			jObject.AddValueProperty(_json_property_invert, _invert, false, settings);
		}
		/// <summary>
		/// Each field is handed to its helper by ref, so a property missing from the JSON can leave
		/// its field at the initializer value.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_beginCut, ref _beginCut);
			jObject.TrySetSimpleMember(_json_property_endCut, ref _endCut);
			jObject.TrySetSimpleMember(_json_property_middleCut, ref _middleCut);
			jObject.TrySetSimpleMember(_json_property_invert, ref _invert);

		}
		public static new CIMGeometricEffectCut FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGeometricEffectCut>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Delegates to ProJsonUtils.Clone and returns a CIMGeometricEffectCut rather than the base
		/// type.
		/// </summary>
		public CIMGeometricEffectCut Clone()
		{
			return ProJsonUtils.Clone(this);
		}
	}
}
