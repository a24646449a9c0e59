/*
 * Holds the leader line symbol, gap and leader line style shared by line-based callouts, and
 * raises a property-changed notification named after the field's XML element on each set. XML,
 * JSON and binary each handle the base class's data first and then these three fields in the same
 * order. Readers assign the fields directly, so loading raises no notifications. The binary reader
 * and writer must stay in step field by field, because the binary stream carries no names.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Specifies a callout with a Line
  /// A LineCallout marks a feature with a callout line leading to the feature.<para />
  /// </summary>
  public abstract class CIMLineCallout : CIMCallout
	{
		#region Members
		private const string _xml_element_LeaderLineSymbol = "LeaderLineSymbol";
		private const string _xml_element_Gap = "Gap";
		private const string _xml_element_LineStyle = "LineStyle";

		private const string _json_property_leaderLineSymbol = "leaderLineSymbol";
		private const string _json_property_gap = "gap";
		private const string _json_property_lineStyle = "lineStyle";

		// default property values
		private CIMLineSymbol _leaderLineSymbol;
		private double _gap;
		private LeaderLineStyle _lineStyle;
		#endregion

		#region Properties
		public CIMLineSymbol LeaderLineSymbol
		{
			get { return _leaderLineSymbol; }
			set
			{
				_leaderLineSymbol = value;
				RaisePropertyChanged(_xml_element_LeaderLineSymbol);
			}
		}

		public double Gap
		{
			get { return _gap; }
			set
			{
				_gap = value;
				RaisePropertyChanged(_xml_element_Gap);
			}
		}

		public LeaderLineStyle LineStyle
		{
			get { return _lineStyle; }
			set
			{
				_lineStyle = value;
				RaisePropertyChanged(_xml_element_LineStyle);
			}
		}
		#endregion

		#region Serialization

		/// <summary>
		/// The base class gets the first chance at each element; any name other than the three here
		/// returns false, so the element is left for the caller.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_LeaderLineSymbol)
			{
				_leaderLineSymbol = reader.ReadCIMElement<CIMLineSymbol>();
				return true;
			}

			if (reader.Name == _xml_element_Gap)
			{
				_gap = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_LineStyle)
			{
				_lineStyle = reader.ReadBasicElement<LeaderLineStyle>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_LeaderLineSymbol, _leaderLineSymbol, false);
			writer.WriteElement(_xml_element_Gap, _gap, false);
			writer.WriteElement(_xml_element_LineStyle, _lineStyle, false);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			
			jObject.AddCIMObjectProperty(_json_property_leaderLineSymbol, _leaderLineSymbol, settings);
			// 0.0 is passed as the default because it is the unset value of the _gap field.
			jObject.AddValueProperty(_json_property_gap, _gap, 0.0, settings);
			// Unlike gap, the line style is always written, as the enum's name rather than its
			// number.
			jObject[_json_property_lineStyle] = _lineStyle.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectMember(_json_property_leaderLineSymbol, ref _leaderLineSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_gap, ref _gap);
			jObject.TrySetEnumMember(_json_property_lineStyle, ref _lineStyle);
		}
		#endregion

		#region Binary Serialization
		/// <summary>
		/// The read order must exactly mirror Serialize: base data, then the symbol object, gap as
		/// a double and style as a 32-bit integer.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
    {
			base.Deserialize(reader);
	    // The as cast yields null if the object read is not a CIMLineSymbol.
	    _leaderLineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMLineSymbol;
	    _gap = reader.ReadDouble();
	    _lineStyle = (LeaderLineStyle)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
			// note this is an abstract class so we can't really write out the GUID here 
	    // but if we need it, a derived class should do it explicitly
	    base.Serialize(writer, false);
	    BinaryUtil.WriteCIMObject(_leaderLineSymbol, writer);
	    writer.Write(_gap);
	    // The enum is stored as its 32-bit integer value, which Deserialize casts back.
	    writer.Write(Convert.ToInt32(_lineStyle));
    }
    #endregion
  }
}
