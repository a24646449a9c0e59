/*
 * Holds the settings of an elevation guide bar surround and converts them to and from XML, JSON
 * and a binary stream. The settings are an elevation band layer URI, a band count and six symbol
 * references. Each format goes through a pair of overrides that first hand the reader or writer to
 * the base class and then handle this class's own members, so base members always come before
 * these. Setters store the value and then raise a change notification named after the XML element.
 * The binary pair must read and write the same members in the same order, because the stream
 * carries no member names.
 */
using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
  public  class CIMTMElevationGuideBarElement : CIMMapProductSurround
  {
    /// <summary>
    /// XML element names, each identical to its property name, so passing one to
    /// RaisePropertyChanged names the property that changed.
    /// </summary>
    private const string _xml_element_ElevationBandLayerURI = "ElevationBandLayerURI";
    private const string _xml_element_NumberOfBands = "NumberOfBands";
    private const string _xml_element_TextSymbol = "TextSymbol";
    private const string _xml_element_LineSymbol = "LineSymbol";
    private const string _xml_element_HighestBandSymbol = "HighestBandSymbol";
    private const string _xml_element_HighBandSymbol = "HighBandSymbol";
    private const string _xml_element_MediumBandSymbol = "MediumBandSymbol";
    private const string _xml_element_LowBandSymbol = "LowBandSymbol";
    /// <summary>
    /// JSON names are the camel-case forms of the XML names; renaming one means JSON written under
    /// the old name is no longer matched on read.
    /// </summary>
    private const string _json_property_elevationBandLayerURI = "elevationBandLayerURI";
    private const string _json_property_numberOfBands = "numberOfBands";
    private const string _json_property_textSymbol = "textSymbol";
    private const string _json_property_lineSymbol = "lineSymbol";
    private const string _json_property_highestBandSymbol = "highestBandSymbol";
    private const string _json_property_highBandSymbol = "highBandSymbol";
    private const string _json_property_mediumBandSymbol = "mediumBandSymbol";
    private const string _json_property_lowBandSymbol = "lowBandSymbol";
    /// <summary>
    /// Field initializers are the values an instance has before any deserialization runs; the
    /// deserializers below overwrite only the members they find.
    /// </summary>
    private string _elevationBandLayerURI = null;
    /// <summary>
    /// Band count starts at 4; no setter or reader checks its range, so zero or negative values
    /// pass through every format unchanged.
    /// </summary>
    private int _numberOfBands = 4;
    /// <summary>
    /// Symbol references start as null, and the XML, JSON and binary writers are handed that null
    /// as is.
    /// </summary>
    private CIMSymbolReference _textSymbol = null;
    private CIMSymbolReference _lineSymbol = null;
    private CIMSymbolReference _highestBandSymbol = null;
    private CIMSymbolReference _highBandSymbol = null;
    private CIMSymbolReference _mediumBandSymbol = null;
    private CIMSymbolReference _lowBandSymbol = null;
    /// <summary>
    /// elevation band dataset uri
    /// </summary>
    public string ElevationBandLayerURI
    {
      get
      {
        return _elevationBandLayerURI;
      }
      set
      {
        // The notification is raised on every assignment, even when the new value equals the old
        // one; the readers below assign fields directly and so raise none.
        _elevationBandLayerURI = value;
        RaisePropertyChanged(_xml_element_ElevationBandLayerURI);
      }
    }
    /// <summary>
    /// numbers of elevation bands displayed
    /// </summary>
    public int NumberOfBands
    {
      get
      {
        return _numberOfBands;
      }
      set
      {
        _numberOfBands = value;
        RaisePropertyChanged(_xml_element_NumberOfBands);
      }
    }
    /// <summary>
    /// the label (text) symbol
    /// </summary>
    public CIMSymbolReference TextSymbol
    {
      get
      {
        return _textSymbol;
      }
      set
      {
        _textSymbol = value;
        RaisePropertyChanged(_xml_element_TextSymbol);
      }
    }
    /// <summary>
    /// elevation guidebar line symbol
    /// </summary>
    public CIMSymbolReference LineSymbol
    {
      get
      {
        return _lineSymbol;
      }
      set
      {
        _lineSymbol = value;
        RaisePropertyChanged(_xml_element_LineSymbol);
      }
    }
    /// <summary>
    /// symbol for the highest elevation band in the set
    /// </summary>
    public CIMSymbolReference HighestBandSymbol
    {
      get
      {
        return _highestBandSymbol;
      }
      set
      {
        _highestBandSymbol = value;
        RaisePropertyChanged(_xml_element_HighestBandSymbol);
      }
    }
    /// <summary>
    /// symbol for the high elevation bands in the set
    /// </summary>
    public CIMSymbolReference HighBandSymbol
    {
      get
      {
        return _highBandSymbol;
      }
      set
      {
        _highBandSymbol = value;
        RaisePropertyChanged(_xml_element_HighBandSymbol);
      }
    }
    /// <summary>
    /// symbol for the medium elevation bands in the set
    /// </summary>
    public CIMSymbolReference MediumBandSymbol
    {
      get
      {
        return _mediumBandSymbol;
      }
      set
      {
        _mediumBandSymbol = value;
        RaisePropertyChanged(_xml_element_MediumBandSymbol);
      }
    }
    /// <summary>
    /// symbol for the low elevation bands in the set
    /// </summary>
    public CIMSymbolReference LowBandSymbol
    {
      get
      {
        return _lowBandSymbol;
      }
      set
      {
        _lowBandSymbol = value;
        RaisePropertyChanged(_xml_element_LowBandSymbol);
      }
    }
    /// <summary>
    /// handle xml elements (specific to CIMTMElevationGuideBarElement)
    /// </summary>
    /// <returns>true if caller should continue, false to exit</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element; for example, with
      // <NumberOfBands>6</NumberOfBands> the base returns false, the second check below matches
      // and the field becomes 6.
      if (base.ReadXmlElement(reader))
        return true;

      // Each check compares the current element name and, on a match, reads the element into its
      // field and returns true, so elements may arrive in any order and a repeated element
      // overwrites the earlier value.
      if (reader.Name == _xml_element_ElevationBandLayerURI)
      {
        _elevationBandLayerURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_NumberOfBands)
      {
        _numberOfBands = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_TextSymbol)
      {
        _textSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_LineSymbol)
      {
        _lineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_HighestBandSymbol)
      {
        _highestBandSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_HighBandSymbol)
      {
        _highBandSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_MediumBandSymbol)
      {
        _mediumBandSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_LowBandSymbol)
      {
        _lowBandSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
    
      // False reports an element that neither this class nor its base recognises, leaving the
      // caller to decide what to do with it.
      return false;
    }
    /// <summary>
    /// write xml elements (specific to CIMTMElevationGuideBarElement)
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, then these eight in declaration order; reading does not
      // depend on that order.
      base.WriteXmlElements(writer);

      WriteElement(writer, _xml_element_ElevationBandLayerURI, _elevationBandLayerURI);            
      WriteElement(writer, _xml_element_NumberOfBands, _numberOfBands);      
      WriteElement(writer, _xml_element_TextSymbol, _textSymbol);      
      WriteElement(writer, _xml_element_LineSymbol, _lineSymbol);      
      WriteElement(writer, _xml_element_HighestBandSymbol, _highestBandSymbol);      
      WriteElement(writer, _xml_element_HighBandSymbol, _highBandSymbol);      
      WriteElement(writer, _xml_element_MediumBandSymbol, _mediumBandSymbol);      
      WriteElement(writer, _xml_element_LowBandSymbol, _lowBandSymbol);            
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);      
      jObject.AddValueProperty(_json_property_elevationBandLayerURI, _elevationBandLayerURI, true);      
      // The band count is handed 4 as its default, the same value as its initializer, along with
      // the settings; each symbol reference goes through the CIM-object helper, which also
      // receives the settings.
      jObject.AddValueProperty(_json_property_numberOfBands, _numberOfBands, 4, settings);      
      jObject.AddCIMObjectProperty(_json_property_textSymbol, _textSymbol, settings);      
      jObject.AddCIMObjectProperty(_json_property_lineSymbol, _lineSymbol, settings);      
      jObject.AddCIMObjectProperty(_json_property_highestBandSymbol, _highestBandSymbol, settings);      
      jObject.AddCIMObjectProperty(_json_property_highBandSymbol, _highBandSymbol, settings);      
      jObject.AddCIMObjectProperty(_json_property_mediumBandSymbol, _mediumBandSymbol, settings);      
      jObject.AddCIMObjectProperty(_json_property_lowBandSymbol, _lowBandSymbol, settings);      
      
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Every field is passed by ref, so it keeps its current value unless the helper assigns it.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_elevationBandLayerURI, ref _elevationBandLayerURI);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_numberOfBands, ref _numberOfBands);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_textSymbol, ref _textSymbol, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_lineSymbol, ref _lineSymbol, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_highestBandSymbol, ref _highestBandSymbol, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_highBandSymbol, ref _highBandSymbol, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_mediumBandSymbol, ref _mediumBandSymbol, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_lowBandSymbol, ref _lowBandSymbol, settings);      
    }

    /// <summary>
    /// Description copied from superclass
    /// <para/>(to reveal the type: CIMObject.GetType())
    /// <para/>(to reveal the type at runtime: CIMObject.ReflectedType())
    /// <para/>(to see the members: CIMObject.Debug())
    /// </summary>
    /// <returns>a <see cref="CIMTMElevationGuideBarElement" /> constructed from a JSON string</returns>
    /// <exception cref="System.ArgumentNullException">json is null (Nothing in Visual Basic)</exception>
    public static new CIMTMElevationGuideBarElement FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // The new modifier hides the inherited static FromJson, so calling it on this type returns a
      // CIMTMElevationGuideBarElement without a cast.
      return JsonUtils.FromJson<CIMTMElevationGuideBarElement>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null) 
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Deep clone
    /// </summary>
    /// <returns>A deep copy of the current instance</returns>
    public CIMTMElevationGuideBarElement Clone()
    {
      // The type argument makes the helper return this concrete class rather than a base type.
      return ProJsonUtils.Clone<CIMTMElevationGuideBarElement>(this);
    }    

    #region Binary Serialization

    /// <summary>
    /// Identifies this class in binary streams; it is written ahead of the members only when
    /// Serialize is asked to write it.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("A6977B4B-668B-4C8B-ACE7-848906C5639A"); //file-clsid { a6977b4b-668b-4c8b-ace7-848906c5639a}

    /// <summary>
    /// deserialize populates all properties in this object based on the input binary
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      // No GUID is read here, so the caller must already have consumed it. Fields then follow the
      // base in exactly the order Serialize writes them: the URI string, the 32-bit band count,
      // then the six symbol objects.
      base.Deserialize(reader);      
			_elevationBandLayerURI = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_numberOfBands = reader.ReadInt32();
			// The as cast turns an object of any other type into null instead of throwing, so a
			// mismatched entry yields a null symbol reference.
			_textSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_lineSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_highestBandSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_highBandSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_mediumBandSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_lowBandSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
		}

    /// <summary>
    /// serialize all the properties in this past object by writing to output binary
    /// </summary>
    /// <param name="writer">write to the binary output stream</param>
    /// <param name="writeCLSID">write the GUID of this class first</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID goes first only when requested; the base is then passed false so it adds no GUID
      // of its own partway through the stream.
      if(writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);	
			// These writes mirror the reads in Deserialize one for one. A new member must be added
			// at the same position in both, or every later field is read from the wrong bytes.
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_elevationBandLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			// BinaryWriter.Write with an int emits four bytes, the same width that ReadInt32
			// consumes on the read side.
			writer.Write(_numberOfBands);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_textSymbol, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_lineSymbol, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_highestBandSymbol, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_highBandSymbol, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_mediumBandSymbol, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_lowBandSymbol, writer);
		}
		#endregion					
	}
}
