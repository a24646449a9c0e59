/*
 * Holds the dash pattern and ending settings for a line effect and moves them through XML, JSON
 * and property-change notification. The template is an array of doubles and goes through the array
 * helpers rather than the scalar ones. The two ending values use the LineDashEnding enum and are
 * written to JSON as member names. Setters notify with the XML element name, while deserializers
 * assign fields directly without notifying, and each path handles the base class before its own
 * fields.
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
	public partial class CIMGeometricEffectDashes : CIMGeometricEffect
	{
		private const string _xml_element_CustomEndingOffset = "CustomEndingOffset";
		private const string _xml_element_DashTemplate = "DashTemplate";
		private const string _xml_element_LineDashEnding = "LineDashEnding";
		private const string _xml_element_OffsetAlongLine = "OffsetAlongLine";
		private const string _xml_element_ControlPointEnding = "ControlPointEnding";

		private const string _json_property_customEndingOffset = "customEndingOffset";
		private const string _json_property_dashTemplate = "dashTemplate";
		private const string _json_property_lineDashEnding = "lineDashEnding";
		private const string _json_property_offsetAlongLine = "offsetAlongLine";
		private const string _json_property_controlPointEnding = "controlPointEnding";


		/// <summary>
		/// Starts at 0, which matches the default Serialize passes for customEndingOffset.
		/// </summary>
		private double _customEndingOffset;
		public double CustomEndingOffset
		{
			get { return _customEndingOffset; }
			set { _customEndingOffset = value; RaisePropertyChanged(_xml_element_CustomEndingOffset); }
		}
		/// <summary>
		/// Null until it is set or loaded, since the field has no initializer.
		/// </summary>
		private double[] _dashTemplate;
		/// <summary>
		/// The getter and setter hand over the array reference itself, so changing an element in
		/// place alters this effect without raising PropertyChanged.
		/// </summary>
		public double[] DashTemplate
		{
			get { return _dashTemplate; }
			set { _dashTemplate = value; RaisePropertyChanged(_xml_element_DashTemplate); }
		}
		/// <summary>
		/// Both ending fields start at the enum's zero value.
		/// </summary>
		private LineDashEnding _lineDashEnding;
		public LineDashEnding LineDashEnding
		{
			get { return _lineDashEnding; }
			set { _lineDashEnding = value; RaisePropertyChanged(_xml_element_LineDashEnding); }
		}
		private double _offsetAlongLine;
		public double OffsetAlongLine
		{
			get { return _offsetAlongLine; }
			set { _offsetAlongLine = value; RaisePropertyChanged(_xml_element_OffsetAlongLine); }
		}
		private LineDashEnding _controlPointEnding;
		public LineDashEnding ControlPointEnding
		{
			get { return _controlPointEnding; }
			set { _controlPointEnding = value; RaisePropertyChanged(_xml_element_ControlPointEnding); }
		}

		/// <summary>
		/// Matches element names in any order once the base class declines them. A name it does not
		/// know returns false.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_CustomEndingOffset)
			{
				_customEndingOffset = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_DashTemplate)
			{
				_dashTemplate = reader.ReadCIMSimpleArrayElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_LineDashEnding)
			{
				_lineDashEnding = reader.ReadBasicElement<LineDashEnding>();
				return true;
			}
			if (reader.Name == _xml_element_OffsetAlongLine)
			{
				_offsetAlongLine = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ControlPointEnding)
			{
				_controlPointEnding = reader.ReadBasicElement<LineDashEnding>();
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_CustomEndingOffset, _customEndingOffset);
			writer.WriteArrayElement(_xml_element_DashTemplate, _dashTemplate);
			writer.WriteElement(_xml_element_LineDashEnding, _lineDashEnding);
			writer.WriteElement(_xml_element_OffsetAlongLine, _offsetAlongLine);
			writer.WriteElement(_xml_element_ControlPointEnding, _controlPointEnding);
		}


		/// <summary>
		/// The scalars pass 0 as their default to AddValueProperty. The template goes through
		/// AddSimpleArrayProperty with no default or settings. Both endings are assigned as name
		/// strings whatever their value.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_customEndingOffset, _customEndingOffset, 0, settings);
			jObject.AddSimpleArrayProperty(_json_property_dashTemplate, _dashTemplate);
			jObject[_json_property_lineDashEnding] = _lineDashEnding.ToString();
			jObject.AddValueProperty(_json_property_offsetAlongLine, _offsetAlongLine, 0, settings);
			jObject[_json_property_controlPointEnding] = _controlPointEnding.ToString();
		}
		/// <summary>
		/// Each field is updated through a ref helper matched to its kind: simple, array or enum.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_customEndingOffset, ref _customEndingOffset);
			jObject.TrySetSimpleArrayMember(_json_property_dashTemplate, ref _dashTemplate);
			jObject.TrySetEnumMember(_json_property_lineDashEnding, ref _lineDashEnding);
			jObject.TrySetSimpleMember(_json_property_offsetAlongLine, ref _offsetAlongLine);
			jObject.TrySetEnumMember(_json_property_controlPointEnding, ref _controlPointEnding);

		}
		/// <summary>
		/// Hides the base FromJson with new, so the result comes back typed as
		/// CIMGeometricEffectDashes.
		/// </summary>
		public static new CIMGeometricEffectDashes FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGeometricEffectDashes>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Returns the typed result of ProJsonUtils.Clone.
		/// </summary>
		public CIMGeometricEffectDashes Clone()
		{
			return ProJsonUtils.Clone(this);
		}
	}
}
