using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Abstract base for tab grid lines; subclasses add their own fields after these three in every
  /// format.
  /// </summary>
  public abstract class CIMTabGridLine : CIMGridLine
  {
    private const string _xml_element_AlternatingSymbols = "AlternatingSymbols";
    private const string _xml_element_AlternatingSymbol = "AlternatingSymbol";
    private const string _xml_element_Height = "Height";
    private const string _json_property_alternatingSymbols = "alternatingSymbols";
    private const string _json_property_alternatingSymbol = "alternatingSymbol";
    private const string _json_property_height = "height";
    private bool _alternatingSymbols = false;
    private CIMSymbolReference _alternatingSymbol = null;
    /// <summary>
    /// Default height is 1.0; JSON writing treats 1.0 as the default, so both values must stay
    /// equal.
    /// </summary>
    private double _height = 1.0;
    /// <summary>
    /// alternating symbols or a constant symbol
    /// </summary>
    public bool AlternatingSymbols
    {
      get
      {
        return _alternatingSymbols;
      }
      set
      {
        _alternatingSymbols = value;
        RaisePropertyChanged(_xml_element_AlternatingSymbols);
      }
    }
    /// <summary>
    /// if <seealso cref="AlternatingSymbols"/> is true then <c>AlternatingSymbol</c> represents the opposite corners of a checker board pattern
    /// </summary>
    public CIMSymbolReference AlternatingSymbol
    {
      get
      {
        return _alternatingSymbol;
      }
      set
      {
        _alternatingSymbol = value;
        RaisePropertyChanged(_xml_element_AlternatingSymbol);
      }
    }
    /// <summary>
    /// height
    /// </summary>
    public double Height
    {
      get
      {
        return _height;
      }
      set
      {
        _height = value;
        RaisePropertyChanged(_xml_element_Height);
      }
    }
    /// <summary>
    /// handle xml elements (specific to CIMTabGridLine)
    /// </summary>
    /// <returns>true if caller should continue, false to exit</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Inherited elements are checked first; true means the element was consumed here or by the
      // base.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_AlternatingSymbols)
      {
        _alternatingSymbols = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_AlternatingSymbol)
      {
        _alternatingSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_Height)
      {
        _height = reader.ReadBasicElement<double>();
        return true;
      }
    
      return false;
    }
    /// <summary>
    /// write xml elements (specific to CIMTabGridLine)
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      WriteElement(writer, _xml_element_AlternatingSymbols, _alternatingSymbols);      
      WriteElement(writer, _xml_element_AlternatingSymbol, _alternatingSymbol);      
      WriteElement(writer, _xml_element_Height, _height);            
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);      
      jObject.AddValueProperty(_json_property_alternatingSymbols, _alternatingSymbols, false, settings);      
      jObject.AddCIMObjectProperty(_json_property_alternatingSymbol, _alternatingSymbol, settings);      
      // Defaults of false and 1.0 here must match the field initializers above.
      jObject.AddValueProperty(_json_property_height, _height, 1.0, settings);            
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A missing JSON member leaves the field at its current value.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_alternatingSymbols, ref _alternatingSymbols);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_alternatingSymbol, ref _alternatingSymbol, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_height, ref _height);      
    }

    #region Binary Serialization

    /// <summary>
    /// deserialize populates all properties in this object based on the input binary
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);      
			// Booleans are stored as variant bools through BinaryUtil, not with
			// BinaryReader.ReadBoolean, and the writer uses the matching call.
			_alternatingSymbols = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
			_alternatingSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_height = reader.ReadDouble();
		}

    /// <summary>
    /// serialize all the properties in this past object by writing to output binary
    /// </summary>
    /// <param name="writer">write to the binary output stream</param>
    /// <param name="writeCLSID">write the GUID of this class first</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // No CLSID is written here; writeCLSID is ignored and false is passed to the base, so the
      // concrete subclass owns the class id.
      base.Serialize(writer, false);	
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_alternatingSymbols, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_alternatingSymbol, writer);
			writer.Write(_height);
		}
		#endregion					
	}
}
