/*
 * Holds the Label text shared by the concrete timeline indicators and handles its persistence in
 * XML, JSON and binary. Subclasses call these overrides first and then append their own fields, so
 * Label always comes before their values in each format. Being abstract, it writes no CLSID of its
 * own; the subclass writes its GUID before calling in.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Base class for video timeline indicators.
  /// </summary>
  public abstract class CIMVideoTimelineIndicator : CIMObject
  {
    #region XML Declarations
    private const string _xml_element_Label = "Label";
    private string _label;

    /// <summary>
    /// Text label to be displayed with the indicator.
    /// </summary>
    public string Label
    {
      get { return _label; }
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }

    /// <summary>
    /// Returns true only when this level or the base consumed the element.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Label, _label);
    }
    #endregion
    #region Json Declarations
    private const string _json_property_label = "label";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_label, this._label, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_label, ref _label);
    }
    #endregion
    #region Core Declarations

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // The string is read with a character-count size prefix, the same form WriteString uses
      // below, so both calls must keep the same StringSizeType or the following fields would be
      // read from the wrong offset.
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // writeCLSID is ignored here and false is passed on, so the CIMObject base adds no
      // identifier between the subclass GUID and the fields.
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Parameterless constructor.
    /// </summary>
    protected CIMVideoTimelineIndicator() { }
    #endregion

  }
}
