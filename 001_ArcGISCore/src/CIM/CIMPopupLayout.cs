/*
 * Describes a popup grid by its column widths, a border width and a border color, and moves those
 * three values through XML, JSON and a binary stream after the base class's data. Setters raise a
 * change notification named after the XML element, while the readers fill the fields directly. The
 * border width starts at 1.0, and the JSON writer is given that same 1.0 as its default value.
 */
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace ArcGIS.Core.CIM
{
  public class CIMPopupLayout : CIMObject
	{
		private const string _xml_element_ColumnWidths = "ColumnWidths";
		private const string _xml_element_BorderWidth = "BorderWidth";
		private const string _xml_element_BorderColor = "BorderColor";
		private const string _json_property_columnWidths = "columnWidths";
		private const string _json_property_borderWidth = "borderWidth";
		private const string _json_property_borderColor = "borderColor";
		private double[] _columnWidths;
		/// <summary>
		/// The initial width of 1.0 is repeated as the default passed to the JSON writer below, so
		/// the two numbers must change together.
		/// </summary>
		private double _borderWidth = 1.0;
		private CIMColor _borderColor;

		public double[] ColumnWidths
		{
			get
			{
				return _columnWidths;
			}
			set
			{
				_columnWidths = value;
				RaisePropertyChanged(_xml_element_ColumnWidths);
			}
		}

		public double BorderWidth
		{
			get
			{
				return _borderWidth;
			}
			set
			{
				_borderWidth = value;
				RaisePropertyChanged(_xml_element_BorderWidth);
			}
		}

		public CIMColor BorderColor
		{
			get
			{
				return _borderColor;
			}
			set
			{
				_borderColor = value;
				RaisePropertyChanged(_xml_element_BorderColor);
			}
		}

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_ColumnWidths)
			{
				_columnWidths = reader.ReadCIMSimpleArrayElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_BorderWidth)
			{
				_borderWidth = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_BorderColor)
			{
				_borderColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement(_xml_element_ColumnWidths, _columnWidths);
			writer.WriteElement(_xml_element_BorderWidth, _borderWidth);
			writer.WriteElement(_xml_element_BorderColor, _borderColor);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddSimpleArrayProperty(_json_property_columnWidths, _columnWidths);
			jObject.AddValueProperty(_json_property_borderWidth, _borderWidth, 1.0, settings);
			jObject.AddCIMObjectProperty(_json_property_borderColor, _borderColor, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleArrayMember(_json_property_columnWidths, ref _columnWidths);
			jObject.TrySetSimpleMember(_json_property_borderWidth, ref _borderWidth);
			// Unlike the other two members, the color is assigned from the helper's return value
			// rather than through a ref, so whatever that helper returns replaces the current
			// color.
			_borderColor = jObject.TryGetCIMColorMember(_json_property_borderColor, settings);
		}

		public static CIMPopupLayout FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMPopupLayout>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMPopupLayout Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		/// <summary>
		/// Reads the width array, an eight-byte double and then the color, in the order Serialize
		/// writes them. The array helpers on the two sides differ in name and must stay compatible,
		/// or the width and color are read from the wrong bytes.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			_columnWidths = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadDoubleArray(reader);
			_borderWidth = reader.ReadDouble();
			// A stored object of any other type becomes null through the as cast.
			_borderColor = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMColor;
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outer call writes the GUID; the base is told not to, so the GUID appears
			// once.
			if (writeCLSID)
			{
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_columnWidths, writer);
			writer.Write(_borderWidth);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_borderColor, writer);
		}

		internal static Guid CLSID { get; } = new Guid(639410959, 9549, 18270, 176, 11, 202, 49, 11, 63, 141, 92);
	}
}
