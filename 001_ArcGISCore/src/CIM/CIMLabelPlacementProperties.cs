/*
 * Holds the label feature type for abstract label placement properties and moves it through XML,
 * JSON and binary forms. Each reader and writer calls the base class first and then handles the
 * feature type, so its position after the base data must stay the same in every format. The
 * default is Line.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.IO;
using ArcGIS.Shared.Internal.CIM;

using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  ///Properties that all label placement properties must have.
  ///This abstract class is the base class for any classes that specify how a particular type of label is to be placed.
  /// </summary>
  public abstract class CIMLabelPlacementProperties : CIMObject
  {
    #region XMLMembers
    private const string _xml_element_FeatureType = "FeatureType";

    private LabelFeatureType _featureType = LabelFeatureType.Line;

    /// <summary>
    ///The type of geometry being labeled.
    /// </summary>
    public LabelFeatureType FeatureType
    {
      get
      {
        return _featureType;
      }
      set
      {
        _featureType = value;
        RaisePropertyChanged(_xml_element_FeatureType);
      }
    }
    #endregion

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_FeatureType)
      {
        _featureType = reader.ReadBasicElement<LabelFeatureType>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_FeatureType, _featureType, false);
    }

    #region Json members
    private const string _json_property_featureType = "featureType";

    #endregion
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The enum is written by name here, but as an integer in the binary form, so renaming
      // members affects JSON and renumbering them affects binary data.
      jObject[_json_property_featureType] = _featureType.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetEnumMember(_json_property_featureType, ref _featureType);
    }
    #region Binary Members
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // Must read the same Int32 that Serialize writes, in the same order.
      _featureType = (LabelFeatureType)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // writeCLSID is ignored and false goes to the base, so no GUID is written at this level.
      base.Serialize(writer, false);
      writer.Write(Convert.ToInt32(_featureType));
    }
    #endregion
  }
}
