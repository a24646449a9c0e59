using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Hatch fill.<para />
  /// A CIM HatchFill is defined by a LineSymbol which repeated with at the specified spacing separation to create the hatch fill<para />
  /// An offset X offset Y pair are the coordinates of the starting point (0,0) of the line through which the repeated lines are drawn.<para />
  /// The Rotation of the hatch fill are angle N of the repeating line symbols, measured clock-wise, where a positive angle turns the symbols clockwise. <para />
  /// </summary>
  public class CIMHatchFill : CIMFill
	{
		#region Members
		/// <summary>
		/// Element names are reused as property-change names in the setters. Renaming one changes
		/// both stored XML and change notifications.
		/// </summary>
		private const string _xml_element_LineSymbol = "LineSymbol";
		private const string _xml_element_OffsetX = "OffsetX";
		private const string _xml_element_Rotation = "Rotation";
		private const string _xml_element_Separation = "Separation";
		private const string _xml_element_OffsetY = "OffsetY";
		private const string _json_property_lineSymbol = "lineSymbol";
		private const string _json_property_offsetX = "offsetX";
		private const string _json_property_rotation = "rotation";
		private const string _json_property_separation = "separation";
		private const string _json_property_offsetY = "offsetY";
		// default property values
		private CIMLineSymbol _lineSymbol;
		/// <summary>
		/// The defaults 0.0, 0.0, 4.0 and 0.0 are repeated in the AddValueProperty calls in
		/// Serialize. Keep them in step.
		/// </summary>
		private double _offsetX = 0.0;
		private double _rotation = 0.0;
		private double _separation = 4.0;
		private double _offsetY = 0.0;
		#endregion

		#region Properties
		public CIMLineSymbol LineSymbol
		{
			get { return _lineSymbol; }
			set
			{
				_lineSymbol = value;
				RaisePropertyChanged(_xml_element_LineSymbol);
			}
		}

		public double OffsetX
		{
			get { return _offsetX; }
			set
			{
				_offsetX = value;
				RaisePropertyChanged(_xml_element_OffsetX);
			}
		}

		public double Rotation
		{
			get { return _rotation; }
			set
			{
				_rotation = value;
				RaisePropertyChanged(_xml_element_Rotation);
			}
		}

		public double Separation
		{
			get { return _separation; }
			set
			{
				_separation = value;
				RaisePropertyChanged(_xml_element_Separation);
			}
		}

		public double OffsetY
		{
			get { return _offsetY; }
			set
			{
				_offsetY = value;
				RaisePropertyChanged(_xml_element_OffsetY);
			}
		}
		#endregion

		#region Serialization

		/// <summary>
		/// The base handles its elements first. Matching is by name, so the XML may list these
		/// elements in any order.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_LineSymbol)
			{
				_lineSymbol = reader.ReadCIMElement<CIMLineSymbol>();
				return true;
			}

			if (reader.Name == _xml_element_OffsetX)
			{
				_offsetX = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_Rotation)
			{
				_rotation = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_Separation)
			{
				_separation = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_OffsetY)
			{
				_offsetY = reader.ReadBasicElement<double>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// OffsetY is written last, after Separation. The XML reader does not depend on that
			// order, but the binary layout below follows it and does depend on it.
			writer.WriteElement(_xml_element_LineSymbol, _lineSymbol, false);
			writer.WriteElement(_xml_element_OffsetX, _offsetX, false);
			writer.WriteElement(_xml_element_Rotation, _rotation, false);
			writer.WriteElement(_xml_element_Separation, _separation, false);
			writer.WriteElement(_xml_element_OffsetY, _offsetY, false);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_lineSymbol, _lineSymbol, settings);
			jObject.AddValueProperty(_json_property_offsetX, _offsetX, 0.0, settings);
			jObject.AddValueProperty(_json_property_rotation, _rotation, 0.0, settings);
			jObject.AddValueProperty(_json_property_separation, _separation, 4.0, settings);
			jObject.AddValueProperty(_json_property_offsetY, _offsetY, 0.0, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Fields are updated through ref. Whatever a helper leaves unassigned keeps its
			// initializer default on a new object.
			jObject.TrySetCIMObjectMember(_json_property_lineSymbol, ref _lineSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_offsetX, ref _offsetX);
			jObject.TrySetSimpleMember(_json_property_rotation, ref _rotation);
			jObject.TrySetSimpleMember(_json_property_separation, ref _separation);
			jObject.TrySetSimpleMember(_json_property_offsetY, ref _offsetY);
		}

		/// <summary>
		/// Creates an instance of CIMHatchFill from the specified JSON string.
		/// </summary>
		/// <param name="json">The JSON string representing the CIMHatchFill</param>
		/// <param name="settings">JSON deserialization settings</param>
		/// <returns>The newly created CIMHatchFill</returns>
		public static CIMHatchFill FromJson(string json, JsonDeserializationSettings settings = null) =>
			json.FromJson<CIMHatchFill>(settings);

		/// <summary>
		/// Serializes the CIMHatchFill to a string using JSON format.
		/// </summary>
		/// <param name="settings">JSON serialization settings</param>
		/// <returns>The CIMHatchFill serialized in JSON format.</returns>
		public override string ToJson(JsonSerializationSettings settings = null) => 
			ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);

		/// <summary>
		/// Creates a deep copy of this object.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		/// <remarks>If this object has been initialized from a default constructor it will be null cloned.</remarks>
		public CIMHatchFill Clone() => ProJsonUtils.Clone<CIMHatchFill>(this);
		#endregion

		#region Binary Serialization
		/// <summary>
		/// This identifier is written before the data to mark the concrete type. It must stay fixed
		/// for stored binary data to load.
		/// </summary>
		internal static Guid CLSID { get; } = new("9C232B82-868B-4002-A774-05E6C54B15E2");

    /// <summary>
    /// The layout is base data, the line symbol, then four 8-byte doubles in the order X offset,
    /// rotation, separation, Y offset (32 bytes). Reordering either method breaks stored data.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
			base.Deserialize(reader);
	    // The result is null rather than an exception when the stored object is not a
	    // CIMLineSymbol.
	    _lineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMLineSymbol;
	    _offsetX = reader.ReadDouble();
	    _rotation = reader.ReadDouble();
	    _separation = reader.ReadDouble();
	    _offsetY = reader.ReadDouble();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
	    if (writeCLSID)
	    {
		    BinaryUtil.WriteGuid(CLSID, writer);
	    }
	    // False suppresses base-class CLSIDs so only this type's identifier precedes the data.
	    base.Serialize(writer, false);
	    BinaryUtil.WriteCIMObject(_lineSymbol, writer);
	    writer.Write(_offsetX);
	    writer.Write(_rotation);
	    writer.Write(_separation);
	    writer.Write(_offsetY);
    }
    #endregion
  }
}
