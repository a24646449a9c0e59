/*
 * Abstract base that adds one string, the geometry URI, to CIMObject and carries it through
 * binary, XML and JSON, each time after the base's own data. It has no CLSID. Its binary Serialize
 * ignores writeCLSID and passes false to the base, so a concrete subclass has to write its own
 * type marker before calling in.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
  public abstract class CIMLegendPatch : CIMObject
  {
    protected CIMLegendPatch()
    {
    }

    #region CIMObject

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _geometryURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// writeCLSID is unused here. The URI is placed after whatever the caller and the base have
    /// already written.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);

      BinaryUtil.WriteString(_geometryURI, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion

    #region Xml

    private const string _xml_element_GeometryURI = @"GeometryURI";

    /// <summary>
    /// Handles only the GeometryURI element, and only after the base declines it. Returning false
    /// hands any other element back to the caller, such as a subclass's own checks.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_GeometryURI)
      {
        _geometryURI = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_GeometryURI, _geometryURI);
    }

    #endregion

    #region JSON

    private const string _json_property_geometryURI = @"geometryURI";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_geometryURI, _geometryURI);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_geometryURI, ref _geometryURI);
    }

    #endregion
    #region Members

    private string _geometryURI;

    #endregion

    #region Properties

    /// <summary>
    /// The setter raises its notification under the name GeometryURI, taken from the XML element
    /// constant.
    /// </summary>
    public string GeometryURI
    {
      get { return _geometryURI; }
      set { _geometryURI = value; RaisePropertyChanged(_xml_element_GeometryURI); }
    }

    #endregion
  }
}
