using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using J = Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A Map Dimensions Layer is a layer created from a Map Dimension dataset.
  /// </summary>
  [DataContract(Namespace = "http://www.esri.com/schemas/ArcGIS/3.6.0")]
  public class CIMDimensionLayer : CIMBasicFeatureLayer
  { 
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMDimensionLayer"/> class.
    /// </summary>
    public CIMDimensionLayer() { }

    #region XmlElements
    /// <summary>
    /// These names are also the property-changed names raised by the setters.
    /// </summary>
    private const string _xml_element_BarrierWeight = "BarrierWeight";
    private const string _xml_element_Snappable = "Snappable";
    #endregion
    #region JsonProperties
    private const string _json_property_barrierWeight = "barrierWeight";
    private const string _json_property_snappable = "snappable";
		#endregion

		#region Members
    /// <summary>
    /// New layers start with a High barrier weight and snapping on; JSON deserialization keeps
    /// these when a property is absent.
    /// </summary>
    private BarrierWeight _barrierWeight = BarrierWeight.High;
    private bool _snappable = true;
		#endregion
		#region Properties
    /// <summary>
    /// Gets or sets the barrier weight of the layer.
    /// </summary>
    [DataMember(Name = "barrierWeight")]
    public BarrierWeight BarrierWeight
    {
      get
      {
        return _barrierWeight;
      }
      set
      {
        _barrierWeight = value;
        // Raises with the XML element name, matching the other setters in this family.
        RaisePropertyChanged(_xml_element_BarrierWeight);
			}
    }

    /// <summary>
    /// Gets or sets whether the layer is snappable.
    /// </summary>
    [DataMember(Name = "snappable")]
    public bool Snappable
    {
      get
      {
        return _snappable;
      }
      set
      {
        _snappable = value;
        RaisePropertyChanged(_xml_element_Snappable);
			}
    }
    #endregion

    #region reader
    /// <summary>
    /// Attempt to read the current xml element.
    /// </summary>
    /// <param name="reader">The XmlReader instance.</param>
    /// <returns></returns>
    /// <remarks>
    /// <para>This method will be automatically called by the parent CIMObject read method for each XmlElement read. Overriding methods
    /// should specify any custom element deserialization and return true, or call the base method if not.</para>
    /// </remarks>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base feature layer handles its own elements first; only unclaimed names fall through
      // to these checks.
      if (base.ReadXmlElement(reader)) return true;

      else if (reader.Name == _xml_element_BarrierWeight)
      {
        this._barrierWeight = reader.ReadBasicElement<BarrierWeight>();
        return true;
      }
      else if (reader.Name == _xml_element_Snappable)
      {
        this._snappable = reader.ReadBasicElement<System.Boolean>();
        return true;
      }

      return false;
    }
    #endregion

    #region writer
    /// <summary>
    /// Write member data to XmlWriter.
    /// </summary>
    /// <param name="writer">The XmlWriter instance.</param>
		/// <returns></returns>
    /// <remarks>
    /// <para>This method will be automatically called by the parent CIMObject write method.  Overriding methods
    /// should specify any custom element serialization, and then call the base method.</para>
    /// </remarks>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement<BarrierWeight>(_xml_element_BarrierWeight, this._barrierWeight);
      writer.WriteElement<System.Boolean>(_xml_element_Snappable, this._snappable);
    }
    #endregion

    #region Json
    /// <summary>
    /// Serializes the object to the specified JSON object.
    /// </summary>
    /// <param name="jObject">The JSON object to which to serialize.</param>
    /// <param name="settings">An optional serialization settings.</param>
    internal override void Serialize(J.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The enum is always written as its name, regardless of settings, and read back by name
      // through TrySetEnumMember.
      jObject[_json_property_barrierWeight] = _barrierWeight.ToString();
      // True is passed as the default, so snapping that is on may be left out and read back as the
      // field default.
      jObject.AddValueProperty(_json_property_snappable, _snappable, true, settings);
		}

    /// <summary>
    /// Deserializes the object from the specified JSON object.
    /// </summary>
    /// <param name="jObject">The JSON object from which to deserialize.</param>
    /// <param name="settings">An optional deserialization settings.</param>
    internal override void Deserialize(J.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetEnumMember<BarrierWeight>(_json_property_barrierWeight, ref _barrierWeight);
      jObject.TrySetSimpleMember<System.Boolean>(_json_property_snappable, ref _snappable);
		}

    /// <summary>
    /// Initializes a new instance of the <see cref="CIMDimensionLayer"/> class from a JSON string.
    /// </summary>
    /// <param name="json">A JSON string.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>A new instance of <see cref="CIMDimensionLayer"/>.</returns>
    public static CIMDimensionLayer FromJson(string json, JsonDeserializationSettings settings = null) =>
      JsonUtils.FromJson<CIMDimensionLayer>(json, settings);

    /// <summary>
    /// Serializes this instance of CIMDimensionLayer to a JSON string
    /// </summary>
    /// <param name="settings">Optional serialization settings.</param>
    /// <returns>A JSON string.</returns>
    public override string ToJson(JsonSerializationSettings settings = null) =>
      JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Clones this CIMDimensionLayer instance.
    /// </summary>
    /// <returns>A clone of this CIMDimensionLayer instance.</returns>
		public new CIMDimensionLayer Clone() => ProJsonUtils.Clone(this);
		#endregion

		#region BinaryCoding
		/// <summary>
		/// Hides the base layer's CLSID with this type's own identifier; the value must not change
		/// once streams exist.
		/// </summary>
		internal static new Guid CLSID { get; } = new Guid(0xc54b44b4, 0x8e4c, 0x4270, 0x95, 0x20, 0x4f, 0x9b, 0x81, 0xeb, 0x1c, 0xae);

		internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Stored as a plain 32-bit integer, so the numeric values of BarrierWeight members are part
      // of the binary format.
      _barrierWeight = (BarrierWeight)reader.ReadInt32();
      // The boolean uses the variant encoding with true as its default, matching the field's
      // initial value.
      _snappable = BinaryUtil.ReadVariantBool(reader, true);
		}

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // The base writes its fields without its own CLSID, then this type appends its two values in
      // the order Deserialize expects.
      base.Serialize(writer, false);

      writer.Write(Convert.ToInt32(_barrierWeight));
      BinaryUtil.WriteVariantBool(_snappable, writer);
		}
		#endregion

	}
}
