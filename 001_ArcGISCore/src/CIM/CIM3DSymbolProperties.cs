using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using static ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions;
using static ArcGIS.Shared.Internal.CIM.JsonUtils;
namespace ArcGIS.Core.CIM
{
  /// <summary>3D Symbol Properties</summary>
  public class CIM3DSymbolProperties : CIMObject
  {
    #region XML element constants
    private const string _xml_element_DominantSizeAxis3D = "DominantSizeAxis3D";
    private const string _xml_element_RotationOrder3D = "RotationOrder3D";
    private const string _xml_element_ScaleZ = "ScaleZ";
    private const string _xml_element_ScaleY = "ScaleY";
    #endregion

    #region Properties

    /// <summary>
    /// Symbol size is determined by the specified axis.
    /// DominantSizeAxis3D is the 'DominantSizeAxis3D' element in XML or the 'dominantSizeAxis3D' property in CIM Json.
    /// Usually accessed with the methods of the Symbology API. Included herein for completeness
    /// <para>base type: none</para>  
    /// </summary>        
    private DominantSizeAxis _dominantSizeAxis3D;
    /// <summary>Gets or sets the dominantSizeAxis3D</summary> 
    public DominantSizeAxis DominantSizeAxis3D
    {
      get => _dominantSizeAxis3D;
      set
      {
        _dominantSizeAxis3D = value;
        // Listeners are notified on every assignment, even when the value is the same.
        RaisePropertyChanged(_xml_element_DominantSizeAxis3D);
      }
    }

    /// <summary>
    /// The order in which rotations are applied for 3D symbols.
    /// RotationOrder3D is the 'RotationOrder3D' element in XML or the 'rotationOrder3D' property in CIM Json.
    /// Usually accessed with the methods of the Symbology API. Included herein for completeness
    /// <para>base type: none</para>  
    /// <para>default value: YXZ</para> 
    /// </summary>      
    private RotationOrder _rotationOrder3D = RotationOrder.YXZ;
    /// <summary>Gets or sets the rotationOrder3D</summary> 
    public RotationOrder RotationOrder3D
    {
      get => _rotationOrder3D;
      set
      {
        _rotationOrder3D = value;
        RaisePropertyChanged(_xml_element_RotationOrder3D);
      }
    }

    /// <summary>
    /// The 3D Scale Z.
    /// ScaleZ is the 'ScaleZ' element in XML or the 'scaleZ' property in CIM Json.
    /// Usually accessed with the methods of the Symbology API. Included herein for completeness
    /// <para>base type: none</para>  
    /// <para>default value: 1</para> 
    /// </summary>      
    private double _scaleZ = 1.0;
    /// <summary>Gets or sets the scaleZ</summary>
    public double ScaleZ
    {
      get => _scaleZ;
      set
      {
        _scaleZ = value;
        RaisePropertyChanged(_xml_element_ScaleZ);
      }
    }

    /// <summary>
    /// The 3D Scale Y.
    /// ScaleY is the 'ScaleY' element in XML or the 'scaleY' property in CIM Json.
    /// Usually accessed with the methods of the Symbology API. Included herein for completeness
    /// <para>base type: none</para>  
    /// <para>default value: 1</para> 
    /// </summary>      
    private double _scaleY = 1.0;
    /// <summary>Gets or sets the scaleY</summary>
    public double ScaleY
    {
      get => _scaleY;
      set
      {
        _scaleY = value;
        RaisePropertyChanged(_xml_element_ScaleY);
      }
    }

    #endregion

    #region XML methods
    /// <summary>
    /// Read an XmlElement - reads one element if this object is represented by more than one.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
     //Read base class element(s) - return true if base element encountered..
     if (base.ReadXmlElement(reader))
       return true;

     if (reader.Name == _xml_element_DominantSizeAxis3D)
     {
       // XML reading assigns the fields directly, so no PropertyChanged event is raised while
       // loading.
       _dominantSizeAxis3D = reader.ReadBasicElement<DominantSizeAxis>();
       return true;
     }
     if (reader.Name == _xml_element_RotationOrder3D)
     {
       _rotationOrder3D = reader.ReadBasicElement<RotationOrder>();
       return true;
     }
     if (reader.Name == _xml_element_ScaleZ)
     {
       _scaleZ = reader.ReadBasicElement<double>();
       return true;
     }
     if (reader.Name == _xml_element_ScaleY)
     {
       _scaleY = reader.ReadBasicElement<double>();
       return true;
     }
     // Returning false hands an unrecognized element back to the caller; any element matched above
     // is consumed.
     return false;
    }

    /// <summary>
    /// Write the XML elements of class to the writer.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      //write base class elements...
      base.WriteXmlElements(writer);
      // All four elements are always written; the same constants serve as property-change names,
      // so renaming one changes both the XML and the notification name.
      writer.WriteElement(_xml_element_DominantSizeAxis3D, _dominantSizeAxis3D, false);
      writer.WriteElement(_xml_element_RotationOrder3D, _rotationOrder3D, false);
      writer.WriteElement(_xml_element_ScaleZ, _scaleZ, false);
      writer.WriteElement(_xml_element_ScaleY, _scaleY, false);
    }
    #endregion

    #region JSON methods

    #region JSON constants
    private const string _json_property_dominantSizeAxis3D = "dominantSizeAxis3D";
    private const string _json_property_rotationOrder3D = "rotationOrder3D";
    private const string _json_property_scaleZ = "scaleZ";
    private const string _json_property_scaleY = "scaleY";
    #endregion

    #region Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {     
      base.Serialize(jObject, settings);

      // Enums are always written by name, even at their defaults, while the scales go through
      // AddValueProperty with the default 1.0, which may let the settings leave out unchanged
      // values.
      jObject[_json_property_dominantSizeAxis3D] = _dominantSizeAxis3D.ToString();
      jObject[_json_property_rotationOrder3D] = _rotationOrder3D.ToString();
      jObject.AddValueProperty(_json_property_scaleZ, _scaleZ, 1.0, settings);
      jObject.AddValueProperty(_json_property_scaleY, _scaleY, 1.0, settings);
    }
    #endregion

    #region Deserialization
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
     
      // Each TrySet call leaves the field untouched when the property is absent, so missing JSON
      // keeps the defaults: YXZ rotation and scale 1.0 on both axes.
      jObject.TrySetEnumMember(_json_property_dominantSizeAxis3D, ref _dominantSizeAxis3D);
      jObject.TrySetEnumMember(_json_property_rotationOrder3D, ref _rotationOrder3D);
      jObject.TrySetSimpleMember(_json_property_scaleZ, ref _scaleZ);
      jObject.TrySetSimpleMember(_json_property_scaleY, ref _scaleY);
    }
    #endregion

    /// <summary>
    /// Creates a new instance of <see cref="CIM3DSymbolProperties"/> from its JSON representation.
    /// </summary>
    public static new CIM3DSymbolProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIM3DSymbolProperties>(settings);
    }

    /// <summary>
    /// Gets the JSON representation of this instance.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Gets the clone of this instance.
    /// </summary>
    public CIM3DSymbolProperties Clone()
    {
      // The copy is made through the JSON round trip, so only what Serialize(JObject) writes
      // survives cloning.
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary methods

    /// <summary>
    /// Identifies this type in binary streams; changing it makes previously written records
    /// unreadable as this type.
    /// </summary>
    internal static System.Guid CLSID { get; } = new("8477ed58-0678-430c-8519-f2e4a117a17b");

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Enum values are cast straight from the stored integer with no range check, so an unknown
      // number becomes an undefined enum value rather than an error.
      _dominantSizeAxis3D = (DominantSizeAxis)reader.ReadInt32();
      _rotationOrder3D = (RotationOrder)reader.ReadInt32();

      // ScaleZ precedes ScaleY here and in every other format; keep the order in step with
      // Serialize(BinaryWriter).
      _scaleZ = reader.ReadDouble();
      _scaleY = reader.ReadDouble();
    }

    /// <summary>
    /// Binary layout is fixed: optional CLSID, base fields, then dominant axis and rotation order
    /// as Int32, then ScaleZ and ScaleY as doubles. Deserialize(BinaryReader) reads the same order
    /// without a CLSID, so any reordering or type change here breaks existing data.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The base is always written without its own CLSID, because this object's CLSID (when
      // requested) already identifies the whole record.
      base.Serialize(writer, false);

      writer.Write(Convert.ToInt32(_dominantSizeAxis3D));
      writer.Write(Convert.ToInt32(_rotationOrder3D));

      writer.Write(_scaleZ);
      writer.Write(_scaleY);
    }
    #endregion
  }
}
