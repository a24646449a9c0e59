using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A type of CIMTopoNorthArrow that displays divisions that can represent true, grid, or magnetic
	/// north. Provides degree, division, and subdivision properties to control how the angle markings
	/// are defined. Degree marks will be drawn at every degree along the tick and will be drawn last, so
	/// it adjusts based on the other marks and symbols. Division marks split the compass rose into a
	/// number of equal parts. Subdivision marks split each of the divisions into a number of equal parts.
	/// Angle labels are drawn every degree along the arc of the compass rose.
	/// </summary>
	public class CIMTopoCompassRose : CIMTopoNorthArrow
	{
		private const string _xml_element_DegreeLabelFrequency = "DegreeLabelFrequency";
		private const string _xml_element_DivisionMarkSymbol = "DivisionMarkSymbol";
		private const string _xml_element_SubdivisionMarkSymbol = "SubdivisionMarkSymbol";
		private const string _xml_element_DegreeMarkSymbol = "DegreeMarkSymbol";
		private const string _xml_element_Divisions = "Divisions";
		private const string _xml_element_Subdivisions = "Subdivisions";

		private const string _json_property_degreeLabelFrequency = "degreeLabelFrequency";
		private const string _json_property_divisionMarkSymbol = "divisionMarkSymbol";
		private const string _json_property_subdivisionMarkSymbol = "subdivisionMarkSymbol";
		private const string _json_property_degreeMarkSymbol = "degreeMarkSymbol";
		private const string _json_property_divisions = "divisions";
		private const string _json_property_subdivisions = "subdivisions";

		/// <summary>
		/// Type tag for the binary form. The u suffix picks the uint/ushort Guid overload; the
		/// resulting GUID is the same as with the int overload. Changing the value makes existing
		/// binary data unreadable as this type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x41b05b3cu, 0xa2f0, 0x4538, 0x8f, 0x42, 0xf5, 0x05, 0xcd, 0x26, 0x70, 0x59);

		/// <summary>
		/// With the default of 30 on a full 360° rose, labels fall at 0, 30, …, 330, which gives 12
		/// labels.
		/// </summary>
		private int _degreeLabelFrequency = 30;
		private CIMSymbolReference _divisionMarkSymbol = null;
		private CIMSymbolReference _subdivisionMarkSymbol = null;
		private CIMSymbolReference _degreeMarkSymbol = null;
		/// <summary>
		/// If the rose spans 360°, the defaults give 10 divisions of 36° each. Each division is
		/// split into 5 subdivisions of 7.2°, so there are 50 subdivision steps around the circle.
		/// </summary>
		private int _divisions = 10;
		/// <summary>
		/// These defaults must equal the values passed to AddValueProperty in the JSON Serialize:
		/// 30, 10 and 5. Values omitted as defaults are restored from these initializers.
		/// </summary>
		private int _subdivisions = 5;

		/// <summary>
		/// The size of the number of space between each degree label.
		/// </summary>
		public int DegreeLabelFrequency
		{
			get { return this._degreeLabelFrequency; }
			// Any int is stored unchecked, including zero and negative values. A change
			// notification is raised on every set.
			set { this._degreeLabelFrequency = value; RaisePropertyChanged(_xml_element_DegreeLabelFrequency); }
		}

		/// <summary>
		/// This marker is displayed at the division angles of the compass rose.
		/// </summary>
		public CIMSymbolReference DivisionMarkSymbol
		{
			get { return this._divisionMarkSymbol; }
			set { this._divisionMarkSymbol = value; RaisePropertyChanged(_xml_element_DivisionMarkSymbol); }
		}

		/// <summary>
		/// This marker is displayed at the subdivision angles of the compass rose.
		/// </summary>
		public CIMSymbolReference SubdivisionMarkSymbol
		{
			get { return this._subdivisionMarkSymbol; }
			set { this._subdivisionMarkSymbol = value; RaisePropertyChanged(_xml_element_SubdivisionMarkSymbol); }
		}

		/// <summary>
		/// This marker is displayed at every degree of the compass rose.
		/// </summary>
		public CIMSymbolReference DegreeMarkSymbol
		{
			get { return this._degreeMarkSymbol; }
			set { this._degreeMarkSymbol = value; RaisePropertyChanged(_xml_element_DegreeMarkSymbol); }
		}

		/// <summary>
		/// The number of divisions in compass rose.
		/// </summary>
		public int Divisions
		{
			get { return this._divisions; }
			// Zero or negative counts are accepted here without a guard.
			set { this._divisions = value; RaisePropertyChanged(_xml_element_Divisions); }
		}

		/// <summary>
		/// The number of subdivisions within each division.
		/// </summary>
		public int Subdivisions
		{
			get { return this._subdivisions; }
			set { this._subdivisions = value; RaisePropertyChanged(_xml_element_Subdivisions); }
		}

		/// <summary>
		/// Read the cim object from Xml.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class consumes its own elements first; false returns an unknown element to
			// the caller.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_DegreeLabelFrequency)
			{
				this._degreeLabelFrequency = reader.ReadBasicElement<int>();
				return true;
			}
			else if (reader.Name == _xml_element_DivisionMarkSymbol)
			{
				this._divisionMarkSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			else if (reader.Name == _xml_element_SubdivisionMarkSymbol)
			{
				this._subdivisionMarkSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			else if (reader.Name == _xml_element_DegreeMarkSymbol)
			{
				this._degreeMarkSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			else if (reader.Name == _xml_element_Divisions)
			{
				this._divisions = reader.ReadBasicElement<int>();
				return true;
			}
			else if (reader.Name == _xml_element_Subdivisions)
			{
				this._subdivisions = reader.ReadBasicElement<int>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Serializes cim object xml elements.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// The reader matches elements by name, so this order only shapes the XML output.
			writer.WriteElement(_xml_element_DegreeLabelFrequency, this._degreeLabelFrequency, false);
			writer.WriteElement(_xml_element_DivisionMarkSymbol, this._divisionMarkSymbol, false);
			writer.WriteElement(_xml_element_SubdivisionMarkSymbol, this._subdivisionMarkSymbol, false);
			writer.WriteElement(_xml_element_DegreeMarkSymbol, this._degreeMarkSymbol, false);
			writer.WriteElement(_xml_element_Divisions, this._divisions, false);
			writer.WriteElement(_xml_element_Subdivisions, this._subdivisions, false);
		}

		/// <summary>
		/// Serializes the CIMTopoCompassRose into a JObject.
		/// Optionally takes in serialization settings. If a property setting is 
		/// set to <see cref="PropertyDefaultHandling.Serialize"/> then it will serialized
		/// regardless of whether or not it matches its default value. If the setting
		/// is <see cref="PropertyDefaultHandling.AutoDetect"/> or left unspecified then
		/// it is only serialized if the property value does not match its default.
		/// </summary>
		/// <param name="jObject">The JObject to serialize the CIMTopoCompassRose into.</param>
		/// <param name="settings">Optional serialization settings. If not specified, the default <see cref="JsonSerializationSettings"/> will be used.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// base properties
			base.Serialize(jObject, settings);
			// Under default handling, 30, 10 and 5 are left out of the JSON output. The reader
			// keeps the initializers for absent members, so defaults round-trip.
			jObject.AddValueProperty(_json_property_degreeLabelFrequency, _degreeLabelFrequency, 30, settings);
			jObject.AddCIMObjectProperty(_json_property_divisionMarkSymbol, _divisionMarkSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_subdivisionMarkSymbol, _subdivisionMarkSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_degreeMarkSymbol, _degreeMarkSymbol, settings);
			jObject.AddValueProperty(_json_property_divisions, _divisions, 10, settings);
			jObject.AddValueProperty(_json_property_subdivisions, _subdivisions, 5, settings);
		}

		/// <summary>
		/// Deserializes the JObject into a CIMTopoCompassRose.
		/// Optionally takes in deserialization settings. If a property setting is
		/// set to <see cref="PropertyDefaultHandling.Serialize"/> then it will serialized
		/// regardless of whether or not it matches its default value. If the setting
		/// is <see cref="PropertyDefaultHandling.AutoDetect"/> or left unspecified then
		/// it is only serialized if the property value does not match its default.
		/// </summary>
		/// <param name="jObject">The JObject containing the json representation of the CIMTopoCompassRose</param>
		/// <param name="settings">Optional deserialization settings. If not specified <see cref="JsonDeserializationSettings"/> will be used. </param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// base properties
			base.Deserialize(jObject, settings);
			// A missing property leaves its field as it was.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_degreeLabelFrequency, ref _degreeLabelFrequency);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_divisionMarkSymbol, ref _divisionMarkSymbol, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_subdivisionMarkSymbol, ref _subdivisionMarkSymbol, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_degreeMarkSymbol, ref _degreeMarkSymbol, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_divisions, ref _divisions);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_subdivisions, ref _subdivisions);
		}

		/// <summary>
		/// Deserialize a CIMTopoCompassRose from a JSON string
		/// </summary>
		/// <param name="json">The string json representation of an CIMTopoCompassRose</param>
		/// <param name="settings">Optional deserialization settings. If not specified <see cref="JsonDeserializationSettings"/> will be used. </param>
		public static CIMTopoCompassRose FromJson(string json, JsonDeserializationSettings settings = default)
		{
			return JsonUtils.FromJson<CIMTopoCompassRose>(json, settings);
		}

		/// <summary>
		/// Serializes the CIMTopoCompassRose into a JSON string.
		/// </summary>
		/// <param name="settings">The JSON string containing the CIMTopoCompassRose.</param>
		public override string ToJson(JsonSerializationSettings settings = default)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep copy of the CIMTopoCompassRose.
		/// </summary>
		public CIMTopoCompassRose Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		/// <summary>
		/// Creates a CIMTopoCompassRose from a BinaryReader.
		/// </summary>
		/// <param name="reader"></param>
		internal override void Deserialize(BinaryReader reader)
		{
			// The base class's fields precede this class's fields in the stream.
			base.Deserialize(reader);
			// The integers and symbols are interleaved, not grouped. This read sequence must match
			// Serialize field for field, including the 4-byte ints before and after the three
			// symbols.
			this._degreeLabelFrequency = reader.ReadInt32();
			this._divisionMarkSymbol = reader.ReadCIMObject() as CIMSymbolReference;
			this._subdivisionMarkSymbol = reader.ReadCIMObject() as CIMSymbolReference;
			this._degreeMarkSymbol = reader.ReadCIMObject() as CIMSymbolReference;
			this._divisions = reader.ReadInt32();
			this._subdivisions = reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The tag is written once, before all fields. The base is called with false so it does
			// not add its own.
			if (writeCLSID)
				writer.WriteGuid(CLSID);

			// serialize base cim class
			base.Serialize(writer, false);

			// This write order is the binary format; Deserialize reads it back in exactly this
			// sequence.
			writer.Write(this._degreeLabelFrequency);
			writer.WriteCIMObject(this._divisionMarkSymbol);
			writer.WriteCIMObject(this._subdivisionMarkSymbol);
			writer.WriteCIMObject(this._degreeMarkSymbol);
			writer.Write(this._divisions);
			writer.Write(this._subdivisions);
		}
	}
}
