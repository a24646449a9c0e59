using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml.Serialization;
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Security.Principal;
using ArcGIS.Core.Geometry;

using XmlElementAttribute = System.Xml.Serialization.XmlElementAttribute;
using XmlInclude = System.Xml.Serialization.XmlIncludeAttribute;
using XmlRootAttribute = System.Xml.Serialization.XmlRootAttribute;
using XmlTypeAttribute = System.Xml.Serialization.XmlTypeAttribute;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Describes a polygon plume source.
  /// </summary>
  public class CIMSimulationPlumeSourceArea : CIMSimulationPlumeSourceObject
  {
    #region private constants
    /// <summary>
    /// These are the stored names of the polygon in XML and JSON, and renaming one breaks existing
    /// documents. The XML name is also the property name raised on change.
    /// </summary>
    private const string _xml_element_Area = "Area";
    private const string _json_property_area = "area";
    #endregion

    #region private members
    /// <summary>
    /// This is null until it is set or read.
    /// </summary>
    private ArcGIS.Core.Geometry.Polygon _area;
    #endregion


    /// <summary>
    /// Gets or sets Area.
    /// </summary>
    /// <remarks>If the object is a Null Object, the value is null.</remarks>
    ///<seealso cref="ArcGIS.Core.Geometry.Polygon"/>
    public ArcGIS.Core.Geometry.Polygon Area
    {
      get { return _area; }
      set
      {
        _area = value;
        RaisePropertyChanged(_xml_element_Area);
      }
    }

    #region CIMSimulationPlumeSourceObject Overrides

    /// <exclude />
    /// <summary />

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Name, visibility and any fields of CIMSimulationPlumeSourceObject are handled through the
      // base chain before the polygon is tested.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Area)
      {
        // The field is assigned directly, so loading raises no PropertyChanged.
        _area = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Polygon>();
        return true;
      }


      return false;
    }

    /// <exclude />
    /// <summary />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteGeometryElement(_xml_element_Area, _area);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The polygon is written with the external-object helper rather than a CIM-object one. It is
      // read back with the matching TrySetExternalObjectMember.
      jObject.AddExternalObjectProperty(_json_property_area, _area, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetExternalObjectMember(_json_property_area, ref _area);
    }

    ///<summary>Deserializes CIMSimulationPlumeSourceArea from a JSON.</summary>
    ///<param name="json">The json string to deserialize into a CIMSimulationPlumeSourceArea.</param>
    ///<param name="settings">The optional settings instance that can modify deserialization.</param>
    ///<returns>An instance of CIMSimulationPlumeSourceArea.</returns>
    ///<exception cref="ArgumentNullException">Thrown when the json is null.</exception>
    ///<exception cref="ArgumentException">Thrown when the json cannot be deserialized into a CIMSimulationPlumeSourceArea.</exception>
    public static CIMSimulationPlumeSourceArea FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMSimulationPlumeSourceArea>(settings);
    }
    ///<summary>Serializes CIMSimulationPlumeSourceArea to a JSON.</summary>
    ///<param name="settings">The optional settings instance that can modify serialization.</param>
    ///<returns>A JSON representation of CIMSimulationPlumeSourceArea.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    ///<summary>Creates a deep copy of this CIMSimulationPlumeSourceArea object.</summary>
    ///<returns>A CIMSimulationPlumeSourceArea object that is a deep copy of this CIMSimulationPlumeSourceArea instance.</returns>
    public CIMSimulationPlumeSourceArea Clone()
    {
      return ProJsonUtils.Clone<CIMSimulationPlumeSourceArea>(this);
    }

    /// <summary>
    /// This is the persisted identifier of this type in the binary format, so it must stay fixed.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{59bc1cec-6b6a-4442-8c7c-c0c5c6db9095}");

    /// <summary>
    /// No CLSID is read, so the stream must already be past it. Base fields come first and the
    /// polygon last, matching Serialize.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadGeometry(ref _area, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier is written once, by the outermost type. The base gets false, so it adds
      // none of its own.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteGeometry(_area, writer);
    }
    #endregion
  }
}
