/*
 * Carries four settings added on top of CIMTinColorRampRenderer: an intensity modulation flag, a
 * splat switch, an optional point splatter object and optional color modulation info. Each value
 * moves through three formats: XML through ReadXmlElement and WriteXmlElements, JSON through the
 * JObject Serialize and Deserialize pair, and binary through the BinaryReader and BinaryWriter
 * pair. In every format the base class data is handled first, then the four fields in one fixed
 * order. The binary reader depends on that order because it has no names to match on. Property
 * setters store the value and raise a change notice.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using System.Xml.Serialization;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization.Json;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// LAS point elevation renderer
  /// </summary> 
  public class CIMLASPointElevationRenderer : CIMTinColorRampRenderer
  {
    #region Private members	
    /// <summary>
    /// Each XML element name is also the name passed to RaisePropertyChanged, and it equals the
    /// public property name, so change notices carry the property name.
    /// </summary>
    private const string _xml_element_ModulateIntensity = "ModulateIntensity";
    private const string _xml_element_PointSplatter = "PointSplatter";
    private const string _xml_element_UseSplat = "UseSplat";
    private const string _xml_element_ColorModulation = "ColorModulation";
    private const string _json_property_modulateIntensity = "modulateIntensity";
    private const string _json_property_pointSplatter = "pointSplatter";
    private const string _json_property_useSplat = "useSplat";
    private const string _json_property_colorModulation = "colorModulation";

    private bool _modulateIntensity;
    /// <summary>
    /// Both object-valued fields start as null and stay null unless a setter or one of the readers
    /// assigns them.
    /// </summary>
    private CIMLASPointSplatter _pointSplatter;
    private bool _useSplat;
    private CIMColorModulationInfo _colorModulation;
    #endregion

    #region Public properties	
    public bool ModulateIntensity
    {
      get
      {
        return _modulateIntensity;
      }
      set
      {
        _modulateIntensity = value;
        RaisePropertyChanged(_xml_element_ModulateIntensity);
      }
    }


    public CIMLASPointSplatter PointSplatter
    {
      get
      {
        return _pointSplatter;
      }
      set
      {
        _pointSplatter = value;
        RaisePropertyChanged(_xml_element_PointSplatter);
      }
    }


    public bool UseSplat
    {
      get
      {
        return _useSplat;
      }
      set
      {
        _useSplat = value;
        RaisePropertyChanged(_xml_element_UseSplat);
      }
    }


    public CIMColorModulationInfo ColorModulation
    {
      get
      {
        return _colorModulation;
      }
      set
      {
        _colorModulation = value;
        RaisePropertyChanged(_xml_element_ColorModulation);
      }
    }

    #endregion

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element. The four local names are checked
      // only when the base declines, and any other name returns false so the caller can deal with
      // it.
      if (base.ReadXmlElement(reader))
      {
          return true;
      }
      if( reader.Name == _xml_element_ModulateIntensity)  
      {
        // The XML reader assigns a field only when its element is present, so an absent element
        // leaves the current value in place.
        _modulateIntensity = reader.ReadBasicElement<bool>(); 
        return true;
      }

      if( reader.Name == _xml_element_PointSplatter)  
      {
        _pointSplatter = reader.ReadCIMElement<CIMLASPointSplatter>(); 
        return true;
      }

      if( reader.Name == _xml_element_UseSplat)  
      {
        _useSplat = reader.ReadBasicElement<bool>(); 
        return true;
      }

      if( reader.Name == _xml_element_ColorModulation)  
      {
        _colorModulation = reader.ReadCIMElement<CIMColorModulationInfo>(); 
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    { 
      // Base elements come first, then the four fields in declaration order.
      base.WriteXmlElements(writer);

      writer.WriteElement<bool>(_xml_element_ModulateIntensity, _modulateIntensity,false);
      writer.WriteElement<CIMLASPointSplatter>(_xml_element_PointSplatter, _pointSplatter,false);
      writer.WriteElement<bool>(_xml_element_UseSplat, _useSplat,false);
      writer.WriteElement<CIMColorModulationInfo>(_xml_element_ColorModulation, _colorModulation,false);
    }

    #region Json serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    { 
      base.Serialize(jObject, settings);

      // The booleans go through AddValueProperty with false as an extra argument, while the two
      // object fields go through AddCIMObjectProperty, which takes no such argument.
      jObject.AddValueProperty(_json_property_modulateIntensity, _modulateIntensity, false, settings);
      jObject.AddCIMObjectProperty(_json_property_pointSplatter, _pointSplatter, settings);
      jObject.AddValueProperty(_json_property_useSplat, _useSplat, false, settings);
      jObject.AddCIMObjectProperty(_json_property_colorModulation, _colorModulation, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

			// Fields are passed by ref so each helper can write straight into them, using the same
			// property names that Serialize writes.
			jObject.TrySetSimpleMember(_json_property_modulateIntensity, ref _modulateIntensity);
			jObject.TrySetCIMObjectMember(_json_property_pointSplatter, ref _pointSplatter, settings);
			jObject.TrySetSimpleMember(_json_property_useSplat, ref _useSplat);
			jObject.TrySetCIMObjectMember(_json_property_colorModulation, ref _colorModulation, settings);
    }

    /// <summary>
    /// Deserializes a json string to a CIMLASPointElevationRenderer
    /// </summary>
    public static CIMLASPointElevationRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMLASPointElevationRenderer>(json, settings);
    }

    /// <summary>
    /// Serializes this CIMLASPointElevationRenderer to a json string
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a copy of the object
    /// </summary>
    public CIMLASPointElevationRenderer Clone()
    {
      return this.Clone<CIMLASPointElevationRenderer>();
    }
    #endregion

    #region Binary serialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // Reads must mirror Serialize exactly: base data, bool, splatter, bool, color modulation.
      // The as casts leave a field null when the object read is null or of another type.
      _modulateIntensity = reader.ReadVariantBool(true);
      _pointSplatter = reader.ReadCIMObject() as CIMLASPointSplatter;
      _useSplat = reader.ReadVariantBool(true);
      _colorModulation = reader.ReadCIMObject() as CIMColorModulationInfo;
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id is written only by the outermost call. The base is called with false so the
      // id appears once, and Deserialize here reads no id.
      if (writeCLSID)
          BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteVariantBool(_modulateIntensity, writer);
      BinaryUtil.WriteCIMObject(_pointSplatter, writer);
      BinaryUtil.WriteVariantBool(_useSplat, writer);
      BinaryUtil.WriteCIMObject(_colorModulation, writer);
    }

    /// <summary>
    /// Identifies this type in the binary stream written by Serialize.
    /// </summary>
    internal static readonly Guid CLSID = new Guid(439595780, 31033, 18955, 136, 188, 83, 8, 51, 34, 48, 191);

    #endregion
    #region Constructors
    public CIMLASPointElevationRenderer() { }
    #endregion
  }
}
