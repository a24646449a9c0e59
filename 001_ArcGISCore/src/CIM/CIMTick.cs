using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a tick which is used in several other base types (CIMMarkerGrid,
	/// CIMTopoNorthArrow, CIMTopoCompassRose) to help build grids
	/// </summary>
	public abstract class CIMTick : CIMObject
	{
		/// <summary>
		/// These names are the XML element names and also the property names raised on change. They
		/// match the public property names.
		/// </summary>
		private const string _xml_element_Length = "Length";
		private const string _xml_element_Offset = "Offset";
		private const string _xml_element_IsVisible = "IsVisible";
		private const string _xml_element_Symbol = "Symbol";
		private const string _xml_element_GridEndpoint = "GridEndpoint";

		private const string _json_property_length = "length";
		private const string _json_property_offset = "offset";
		private const string _json_property_isVisible = "isVisible";
		private const string _json_property_symbol = "symbol";
		private const string _json_property_gridEndpoint = "gridEndpoint";

		/// <summary>
		/// These defaults must equal the defaults passed to AddValueProperty in the JSON Serialize:
		/// 1, 0 and true. A value left out of the JSON as a default is read back from these
		/// initializers.
		/// </summary>
		private double _length = 1d;
		private double _offset = 0d;
		private bool _isVisible = true;
		private CIMSymbolReference _symbol = null;
		private CIMGridEndpoint _gridEndpoint = null;

		/// <summary>
		/// The tick length as a percentage of the symbol's height when the tick is
		/// located along the width of the symbol or as a percentage of its width
		/// when the tick is located along the height of the symbol.
		/// </summary>
		public double Length
		{
			get { return this._length; }
			// There is no range check: any double, including negative values or NaN, is stored as
			// given. The change notification fires even when the value is unchanged.
			set { this._length = value; RaisePropertyChanged(_xml_element_Length); }
		}

		/// <summary>
		/// Distance the start of the tick is from the start or end of the symbol as a
		/// percentage of the total length of either the height or width of the symbol
		/// when the tick is located along the length or height of the symbol, respectively
		/// depending on the GridEndpoint.
		/// </summary>
		public double Offset
		{
			get { return this._offset; }
			set { this._offset = value; RaisePropertyChanged(_xml_element_Offset); }
		}

		/// <summary>
		/// If the tick should be visible or not.
		/// </summary>
		public bool IsVisible
		{
			get { return this._isVisible; }
			set { this._isVisible = value; RaisePropertyChanged(_xml_element_IsVisible); }
		}

		/// <summary>
		/// Symbol to use for the tick.
		/// </summary>
		public CIMSymbolReference Symbol
		{
			get { return this._symbol; }
			set { this._symbol = value; RaisePropertyChanged(_xml_element_Symbol); }
		}

		/// <summary>
		/// Identifies which endpoint of the height or width of the symbol the tick should
		/// be located along. For example, if the width endpoint is selected, the tick
		/// will be vertical and located along the width of the symbol. One marker grid
		/// property determines if it is located along its width or height.
		/// </summary>
		public CIMGridEndpoint GridEndpoint
		{
			get { return this._gridEndpoint; }
			set { this._gridEndpoint = value; RaisePropertyChanged(_xml_element_GridEndpoint); }
		}

		/// <summary>
		/// Read the cim object from Xml.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets each element first; returning false leaves an unknown element to
			// the caller.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Length)
			{
				this._length = reader.ReadBasicElement<double>();
				return true;
			}
			else if (reader.Name == _xml_element_Offset)
			{
				this._offset = reader.ReadBasicElement<double>();
				return true;
			}
			else if (reader.Name == _xml_element_IsVisible)
			{
				this._isVisible = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_Symbol)
			{
				this._symbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			else if (reader.Name == _xml_element_GridEndpoint)
			{
				this._gridEndpoint = reader.ReadCIMElement<CIMGridEndpoint>();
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

			writer.WriteElement(_xml_element_Length, this._length, false);
			writer.WriteElement(_xml_element_Offset, this._offset, false);
			writer.WriteElement(_xml_element_IsVisible, this._isVisible, false);
			writer.WriteElement(_xml_element_Symbol, this._symbol, false);
			writer.WriteElement(_xml_element_GridEndpoint, this._gridEndpoint, false);
		}

		/// <summary>
		/// Serializes the CIMTick into a JObject.
		/// Optionally takes in serialization settings. If a property setting is 
		/// set to <see cref="PropertyDefaultHandling.Serialize"/> then it will serialized
		/// regardless of whether or not it matches its default value. If the setting
		/// is <see cref="PropertyDefaultHandling.AutoDetect"/> or left unspecified then
		/// it is only serialized if the property value does not match its default.
		/// </summary>
		/// <param name="jObject">The JObject to serialize the CIMTick into.</param>
		/// <param name="settings">Optional serialization settings. If not specified, the default <see cref="JsonSerializationSettings"/> will be used.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// base properties
			base.Serialize(jObject, settings);
			// Under default handling, a tick with Length 1, Offset 0 and visible writes none of
			// these three properties. The reader then falls back to the same values from the field
			// initializers.
			jObject.AddValueProperty(_json_property_length, _length, 1, settings);
			jObject.AddValueProperty(_json_property_offset, _offset, 0, settings);
			jObject.AddValueProperty(_json_property_isVisible, _isVisible, true, settings);
			jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
			jObject.AddCIMObjectProperty(_json_property_gridEndpoint, _gridEndpoint, settings);
		}

		/// <summary>
		/// Deserializes the JObject into a CIMTick.
		/// Optionally takes in deserialization settings. If a property setting is
		/// set to <see cref="PropertyDefaultHandling.Serialize"/> then it will serialized
		/// regardless of whether or not it matches its default value. If the setting
		/// is <see cref="PropertyDefaultHandling.AutoDetect"/> or left unspecified then
		/// it is only serialized if the property value does not match its default.
		/// </summary>
		/// <param name="jObject">The JObject containing the json representation of the CIMTick</param>
		/// <param name="settings">Optional deserialization settings. If not specified <see cref="JsonDeserializationSettings"/> will be used. </param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// base properties
			base.Deserialize(jObject, settings);
			// Absent properties leave their fields as they were; nothing is reset.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_length, ref _length);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_offset, ref _offset);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_isVisible, ref _isVisible);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_symbol, ref _symbol, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_gridEndpoint, ref _gridEndpoint, settings);
		}

		/// <summary>
		/// Creates a CIMTick from a BinaryReader.
		/// </summary>
		/// <param name="reader"></param>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// The order must match Serialize exactly. Length and Offset are raw 8-byte doubles
			// read back to back, then the flag, then the two objects.
			this._length = reader.ReadDouble();
			this._offset = reader.ReadDouble();
			this._isVisible = reader.ReadVariantBool(true);
			this._symbol = reader.ReadCIMObject() as CIMSymbolReference;
			this._gridEndpoint = reader.ReadCIMObject() as CIMGridEndpoint;
		}

		/// <summary>
		/// This class writes no type tag of its own, and writeCLSID has no effect here. Any tag
		/// must already have been written by the concrete subclass before it calls this method.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// serialize base cim class
			base.Serialize(writer, false);

			writer.Write(this._length);
			writer.Write(this._offset);
			writer.WriteVariantBool(this._isVisible);
			writer.WriteCIMObject(this._symbol);
			writer.WriteCIMObject(this._gridEndpoint);
		}
	}
}
