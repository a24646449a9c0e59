/*
 * Describes a map series whose pages come from an array of bookmark pages, together with scale
 * rounding, an extent fit mode and a margin given by type, linear unit and size. The class moves
 * these settings between XML, JSON and a binary stream. Setters store the value and raise a change
 * notification named after the XML element. Each serializer handles the base map series members
 * first. The binary writer can prefix a fixed CLSID, and the binary reader must take fields in the
 * order the writer emits them.
 */
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMBookmarkMapSeries : CIMMapSeries
  {
    public CIMBookmarkMapSeries()
    { }

    #region CLSID
    /// <summary>
    /// A fixed type identifier, written ahead of the binary data when Serialize is called with
    /// writeCLSID true.
    /// </summary>
    internal static Guid CLSID
    {
      get;
    } = new Guid(4229546000u, 36501, 16712, 166, 113, 14, 78, 251, 60, 65, 6);

    #endregion

    #region Serialized Properties
    #region xml serialization element names
    private const string _xml_element_Pages = "Pages";
    private const string _xml_element_ScaleRounding = "ScaleRounding";
    private const string _xml_element_ExtentOptions = "ExtentOptions";
    private const string _xml_element_MarginType = "MarginType";
    private const string _xml_element_MarginUnits = "MarginUnits";
    private const string _xml_element_Margin = "Margin";
    #endregion

    #region json serialization property names
    private const string _json_property_pages = "pages";
    private const string _json_property_scaleRounding = "scaleRounding";
    private const string _json_property_extentOptions = "extentOptions";
    private const string _json_property_marginType = "marginType";
    private const string _json_property_marginUnits = "marginUnits";
    private const string _json_property_margin = "margin";
    #endregion

    #region fields
    /// <summary>
    /// All fields start at their type defaults: null for the pages and the unit, 0.0 for the
    /// doubles and the zero member for the enums. JSON Serialize passes 0.0 as the default for the
    /// two doubles, in line with this.
    /// </summary>
    private CIMBookmarkMapSeriesPage[] _pages = default;
    private double _scaleRounding = default;
    private ExtentFitType _extentOptions = default;
    private UnitType _marginType = default;
    /// <summary>
    /// LinearUnit is a geometry-library type, so it goes through the geometry, external-object and
    /// unit helpers rather than the CIM object ones.
    /// </summary>
    private LinearUnit _marginUnits = default;
    private double _margin = default;
    #endregion

    #region properties
    public CIMBookmarkMapSeriesPage[] Pages
    {
      get { return _pages; }
      set
      {
        _pages = value;
        RaisePropertyChanged(_xml_element_Pages);
      }
    }

    public double ScaleRounding
    {
      get { return _scaleRounding; }
      set
      {
        _scaleRounding = value;
        RaisePropertyChanged(_xml_element_ScaleRounding);
      }
    }

    public ExtentFitType ExtentOptions
    {
      get { return _extentOptions; }
      set
      {
        _extentOptions = value;
        RaisePropertyChanged(_xml_element_ExtentOptions);
      }
    }

    public UnitType MarginType
    {
      get { return _marginType; }
      set
      {
        _marginType = value;
        RaisePropertyChanged(_xml_element_MarginType);
      }
    }

    public LinearUnit MarginUnits
    {
      get { return _marginUnits; }
      set
      {
        _marginUnits = value;
        RaisePropertyChanged(_xml_element_MarginUnits);
      }
    }

    public double Margin
    {
      get { return _margin; }
      set
      {
        _margin = value;
        RaisePropertyChanged(_xml_element_Margin);
      }
    }
    #endregion
    #endregion

    #region Xml Serialization
    /// <summary>
    /// Base elements are tried first, then this class's six elements, and any other name returns
    /// false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) // check to see if this is us by calling base.ReadXmlElement().
        return true;
      else if (reader.Name == _xml_element_Pages)
      {
        _pages = reader.ReadCIMArrayElement<CIMBookmarkMapSeriesPage>();
        return true;
      }
      else if (reader.Name == _xml_element_ScaleRounding)
      {
        _scaleRounding = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_ExtentOptions)
      {
        _extentOptions = reader.ReadBasicElement<ExtentFitType>();
        return true;
      }
      else if (reader.Name == _xml_element_MarginType)
      {
        _marginType = reader.ReadBasicElement<UnitType>();
        return true;
      }
      else if (reader.Name == _xml_element_MarginUnits)
      {
        // MarginUnits uses ReadGeometryElement, pairing with WriteGeometryElement in
        // WriteXmlElements.
        _marginUnits = reader.ReadGeometryElement<LinearUnit>();
        return true;
      }
      else if (reader.Name == _xml_element_Margin)
      {
        _margin = reader.ReadBasicElement<double>();
        return true;
      }
      else
      {
        return false;
      }
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteArrayElement(_xml_element_Pages, _pages);
      writer.WriteElement(_xml_element_ScaleRounding, _scaleRounding);
      writer.WriteElement(_xml_element_ExtentOptions, _extentOptions);
      writer.WriteElement(_xml_element_MarginType, _marginType);
      writer.WriteGeometryElement(_xml_element_MarginUnits, _marginUnits);
      writer.WriteElement(_xml_element_Margin, _margin);
    }

    #endregion

    #region Json Serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectArrayProperty(_json_property_pages, _pages, settings);
      jObject.AddValueProperty(_json_property_scaleRounding, _scaleRounding, 0.0, settings);
      // Both enums are written unconditionally as their member-name strings, and TrySetEnumMember
      // reads them back in Deserialize.
      jObject[_json_property_extentOptions] = _extentOptions.ToString();
      jObject[_json_property_marginType] = _marginType.ToString();
      // The unit goes through the external-object helper and is matched by
      // TrySetExternalObjectMember in Deserialize.
      jObject.AddExternalObjectProperty(_json_property_marginUnits, _marginUnits, settings);
      jObject.AddValueProperty(_json_property_margin, _margin, 0.0, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectArrayMember(_json_property_pages, ref _pages, settings);
      jObject.TrySetSimpleMember(_json_property_scaleRounding, ref _scaleRounding);
      jObject.TrySetEnumMember(_json_property_extentOptions, ref _extentOptions);
      jObject.TrySetEnumMember(_json_property_marginType, ref _marginType);
      jObject.TrySetExternalObjectMember(_json_property_marginUnits, ref _marginUnits);
      jObject.TrySetSimpleMember(_json_property_margin, ref _margin);
    }

    /// <summary>
    /// A static entry point, so callers can build a series from JSON text without an existing
    /// instance. Settings may be left null.
    /// </summary>
    public static CIMBookmarkMapSeries FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBookmarkMapSeries>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// The copy is made entirely by ProJsonUtils.Clone, and no members are copied by hand here.
    /// </summary>
    public CIMBookmarkMapSeries Clone()
    {
      return ProJsonUtils.Clone<CIMBookmarkMapSeries>(this);
    }

    #endregion

    #region CIM Serialization
    /// <summary>
    /// Reads in exactly the writer's order: the page array, a double, two Int32 enums, the unit and
    /// a double. The CLSID is not read here, so for a stream written with writeCLSID true it must
    /// already have been consumed before this call.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      BinaryUtil.ReadCIMObjectArray(ref _pages, reader);
      _scaleRounding = reader.ReadDouble();
      _extentOptions = (ExtentFitType)reader.ReadInt32();
      _marginType = (UnitType)reader.ReadInt32();
      BinaryUtil.ReadUnit(ref _marginUnits, reader);
      _margin = reader.ReadDouble();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID goes first, before any base data, and only when requested. base.Serialize
      // receives false, so no second identifier is written for the base type.
      if (writeCLSID)
        Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObjectArray(_pages, writer);
      writer.Write(_scaleRounding);
      writer.Write((int)_extentOptions);
      writer.Write((int)_marginType);
      BinaryUtil.WriteUnit(_marginUnits, writer);
      writer.Write(_margin);
    }
    #endregion
  }
}
