/*
 * Holds point sizing settings: a sizing method, a minimum splat size, a splat scale, a splat
 * highlight flag and a point size, with field defaults of FixedAutoScale, 4.0, 1, false and 4.0.
 * CIMLASPointElevationRenderer keeps one of these in its PointSplatter property and writes it as
 * part of its own serializers. The class reads and writes the five values as XML elements, JSON
 * properties and binary data, each time after the base CIMObject data and in the same field order.
 * The binary reader relies on that order since it has no names to go by.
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
  /// LAS point splatter
  /// </summary> 
  public class CIMLASPointSplatter : CIMObject
  {
    #region Private members	
    private const string _xml_element_PointSizingMethod = "PointSizingMethod";
    private const string _xml_element_SplatMinimumSize = "SplatMinimumSize";
    private const string _xml_element_SplatScale = "SplatScale";
    private const string _xml_element_UseSplatHighlight = "UseSplatHighlight";
    private const string _xml_element_PointSize = "PointSize";
    private const string _json_property_pointSizingMethod = "pointSizingMethod";
    private const string _json_property_splatMinimumSize = "splatMinimumSize";
    private const string _json_property_splatScale = "splatScale";
    private const string _json_property_useSplatHighlight = "useSplatHighlight";
    private const string _json_property_pointSize = "pointSize";

    /// <summary>
    /// These initializers are what a new instance holds. The XML reader assigns a field only when
    /// its element is present, so an absent element leaves the initializer value in place.
    /// </summary>
    private LASPointSizingMethod _pointSizingMethod = LASPointSizingMethod.FixedAutoScale;
    private double _splatMinimumSize = 4.0;
    private double _splatScale = 1;
    private bool _useSplatHighlight;
    private double _pointSize = 4.0;
    #endregion

    #region Public properties	
    public LASPointSizingMethod PointSizingMethod
    {
      get
      {
        return _pointSizingMethod;
      }
      set
      {
        _pointSizingMethod = value;
        RaisePropertyChanged(_xml_element_PointSizingMethod);
      }
    }


    public double SplatMinimumSize
    {
      get
      {
        return _splatMinimumSize;
      }
      set
      {
        _splatMinimumSize = value;
        RaisePropertyChanged(_xml_element_SplatMinimumSize);
      }
    }


    public double SplatScale
    {
      get
      {
        return _splatScale;
      }
      set
      {
        _splatScale = value;
        RaisePropertyChanged(_xml_element_SplatScale);
      }
    }


    public bool UseSplatHighlight
    {
      get
      {
        return _useSplatHighlight;
      }
      set
      {
        _useSplatHighlight = value;
        RaisePropertyChanged(_xml_element_UseSplatHighlight);
      }
    }


    public double PointSize
    {
      get
      {
        return _pointSize;
      }
      set
      {
        _pointSize = value;
        RaisePropertyChanged(_xml_element_PointSize);
      }
    }

    #endregion

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Names are matched exactly against the element constants. The base class is asked first,
      // and false tells the caller the element was not one of these five.
      if (base.ReadXmlElement(reader))
      {
          return true;
      }
      if( reader.Name == _xml_element_PointSizingMethod)  
      {
        _pointSizingMethod = reader.ReadBasicElement<LASPointSizingMethod>(); 
        return true;
      }

      if( reader.Name == _xml_element_SplatMinimumSize)  
      {
        _splatMinimumSize = reader.ReadBasicElement<double>(); 
        return true;
      }

      if( reader.Name == _xml_element_SplatScale)  
      {
        _splatScale = reader.ReadBasicElement<double>(); 
        return true;
      }

      if( reader.Name == _xml_element_UseSplatHighlight)  
      {
        _useSplatHighlight = reader.ReadBasicElement<bool>(); 
        return true;
      }

      if( reader.Name == _xml_element_PointSize)  
      {
        _pointSize = reader.ReadBasicElement<double>(); 
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    { 
      base.WriteXmlElements(writer);

      // Written in declaration order after the base elements, the same order the binary writer
      // uses.
      writer.WriteElement<LASPointSizingMethod>(_xml_element_PointSizingMethod, _pointSizingMethod,false);
      writer.WriteElement<double>(_xml_element_SplatMinimumSize, _splatMinimumSize,false);
      writer.WriteElement<double>(_xml_element_SplatScale, _splatScale,false);
      writer.WriteElement<bool>(_xml_element_UseSplatHighlight, _useSplatHighlight,false);
      writer.WriteElement<double>(_xml_element_PointSize, _pointSize,false);
    }

    #region Json serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    { 
      base.Serialize(jObject, settings);

      // The sizing method is always stored as the text form from EnumText, not as a number. The
      // other four values use AddValueProperty with constants equal to their field initializers:
      // 4.0, 1.0, false and 4.0.
      jObject[_json_property_pointSizingMethod] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_pointSizingMethod);
      jObject.AddValueProperty(_json_property_splatMinimumSize, _splatMinimumSize, 4.0, settings);
      jObject.AddValueProperty(_json_property_splatScale, _splatScale, 1.0, settings);
      jObject.AddValueProperty(_json_property_useSplatHighlight, _useSplatHighlight, false, settings);
      jObject.AddValueProperty(_json_property_pointSize, _pointSize, 4.0, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

			// The enum is read back by TrySetEnumMember, which pairs with the text written by
			// Serialize, rather than by TrySetSimpleMember as the doubles and the flag are.
			jObject.TrySetEnumMember(_json_property_pointSizingMethod, ref _pointSizingMethod);
			jObject.TrySetSimpleMember(_json_property_splatMinimumSize, ref _splatMinimumSize);
			jObject.TrySetSimpleMember(_json_property_splatScale, ref _splatScale);
			jObject.TrySetSimpleMember(_json_property_useSplatHighlight, ref _useSplatHighlight);
			jObject.TrySetSimpleMember(_json_property_pointSize, ref _pointSize);
    }

    /// <summary>
    /// Deserializes a json string to a CIMLASPointSplatter
    /// </summary>
    public static CIMLASPointSplatter FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMLASPointSplatter>(json, settings);
    }

    /// <summary>
    /// Serializes this CIMLASPointSplatter to a json string
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a copy of the object
    /// </summary>
    public CIMLASPointSplatter Clone()
    {
      return this.Clone<CIMLASPointSplatter>();
    }
    #endregion

    #region Binary serialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // After the base data the layout is an Int32 for the method, two doubles, a variant bool and
      // a double, in exactly the order Serialize writes them. The Int32 is cast straight to the
      // enum, so whatever integer is stored becomes the field value.
      _pointSizingMethod = (LASPointSizingMethod) reader.ReadInt32();
      _splatMinimumSize = reader.ReadDouble();
      _splatScale = reader.ReadDouble();
      _useSplatHighlight = reader.ReadVariantBool(true);
      _pointSize = reader.ReadDouble();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id precedes the base data only at the top level. base.Serialize gets false so
      // the id appears once.
      if (writeCLSID)
          BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      // Convert.ToInt32 turns the enum into its underlying number, which Deserialize reads back
      // with ReadInt32 and casts.
      writer.Write(Convert.ToInt32(_pointSizingMethod));
      writer.Write(_splatMinimumSize);
      writer.Write(_splatScale);
      BinaryUtil.WriteVariantBool(_useSplatHighlight, writer);
      writer.Write(_pointSize);
    }

    /// <summary>
    /// Identifier written ahead of this type's binary data.
    /// </summary>
    internal static readonly Guid CLSID = new Guid(3714884086, 41395, 19951, 131, 239, 130, 21, 162, 211, 204, 54);

    #endregion
    #region Constructors
    public CIMLASPointSplatter() { }
    #endregion
  }
}
