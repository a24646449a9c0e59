/*
 * Abstract base for weather effects that holds an on/off flag and an integer seed, with the same
 * XML, JSON and binary round-trip as other CIM objects. Each reader and writer runs the CIMObject
 * base first and then these two members, so derived effects handle their own members after these.
 * Setters raise change notifications named after the XML elements; readers set the fields without
 * notifications.
 */
using System;
using System.Xml;

using ArcGIS.Core.Internal.CIM;

using System.IO;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public abstract class CIMWeatherEffect : CIMObject
  {
    #region Xml Members

    private const string _xml_element_IsActive = "IsActive";
    private const string _xml_element_Seed = "Seed";

    /// <summary>
    /// Both fields start at the type defaults false and 0, which match the defaults the JSON
    /// Serialize passes to AddValueProperty.
    /// </summary>
    private bool _isActive;
    private int _seed;

    public bool IsActive
    {
      get
      {
        return _isActive;
      }
      set
      {
        _isActive = value;
        RaisePropertyChanged(_xml_element_IsActive);
      }
    }

    public int Seed
    {
      get
      {
        return _seed;
      }
      set
      {
        _seed = value;
        RaisePropertyChanged(_xml_element_Seed);
      }
    }

    #endregion

    #region Xml Reader

    /// <summary>
    /// Returns true when the base or one of the two name checks consumed the element, and false
    /// otherwise.
    /// </summary>
    protected override Boolean ReadXmlElement(XmlReader reader)
    {
      #region Handle Base Element

      if (base.ReadXmlElement(reader))
        return true;

      #endregion

      // Members of this class

      if (reader.Name == _xml_element_IsActive)
      {
        _isActive = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Seed)
      {
        _seed = reader.ReadBasicElement<int>();
        return true;
      }

      return false;
    }

    #endregion

    #region Xml Writer

    protected override void WriteXmlElements(XmlWriter writer)
    {
      #region Handle Base Elements

      base.WriteXmlElements(writer);

      #endregion

      // Member Fields of this class

      writer.WriteElement<bool>(_xml_element_IsActive, _isActive, false);
      writer.WriteElement<int>(_xml_element_Seed, _seed, false);
    }

    #endregion

    #region Json Property Keys

    private const string _json_property_isActive = "isActive";
    private const string _json_property_seed = "seed";

    #endregion

    #region Json Serialization

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      #region Handle Base Json

      base.Serialize(jObject, settings);

      #endregion

      // Members of this class

      jObject.AddValueProperty(_json_property_isActive, _isActive, false, settings);
      jObject.AddValueProperty(_json_property_seed, _seed, 0, settings);
    }

    #endregion

    #region Json Deserialization

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      #region Handle Base Json

      base.Deserialize(jObject, settings);

      #endregion

      // Members of this class

      jObject.TrySetSimpleMember<bool>(_json_property_isActive, ref _isActive);
      jObject.TrySetSimpleMember<int>(_json_property_seed, ref _seed);
    }

    #endregion

    #region Binary BWS Serialization

    internal override void Deserialize(BinaryReader reader)
    {
      #region Handle Base

      base.Deserialize(reader);

      #endregion

      // Reads the flag and then a 4-byte Int32 seed, in the same order and sizes that Serialize
      // writes.
      _isActive = BinaryUtil.ReadVariantBool(reader, true);
      _seed = reader.ReadInt32();
    }

    /// <summary>
    /// writeCLSID is ignored here: no identifier is written at this level whatever value is passed,
    /// and the base also receives false.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, Boolean writeCLSID = true)
    {
      #region Handle Base

      base.Serialize(writer, false);

      #endregion

      BinaryUtil.WriteVariantBool(_isActive, writer);
      writer.Write(_seed);
    }

    #endregion
  }
}
