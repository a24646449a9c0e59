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
  /// Describes a polyline plume source.
  /// </summary>
  public class CIMSimulationPlumeSourceLine : CIMSimulationPlumeSourceObject
  {
    #region private constants
    /// <summary>
    /// These are the stored names of the polyline in XML and JSON, and renaming one breaks existing
    /// documents. The XML name is also the property name raised on change.
    /// </summary>
    private const string _xml_element_Line = "Line";
    private const string _json_property_line = "line";
    #endregion

    #region private members
    /// <summary>
    /// This is null until it is set or read.
    /// </summary>
    private ArcGIS.Core.Geometry.Polyline _line;
    #endregion


    /// <summary>
    /// Gets or sets Line.
    /// </summary>
    /// <remarks>If the object is a Null Object, the value is null.</remarks>
    ///<seealso cref="ArcGIS.Core.Geometry.Polyline"/>
    public ArcGIS.Core.Geometry.Polyline Line
    {
      get { return _line; }
      set
      {
        _line = value;
        RaisePropertyChanged(_xml_element_Line);
      }
    }

    #region CIMSimulationPlumeSourceObject Overrides

    /// <exclude />
    /// <summary />

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Name, visibility and any fields of CIMSimulationPlumeSourceObject are handled through the
      // base chain before the polyline is tested.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Line)
      {
        // The field is assigned directly, so loading raises no PropertyChanged.
        _line = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Polyline>();
        return true;
      }


      return false;
    }

    /// <exclude />
    /// <summary />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteGeometryElement(_xml_element_Line, _line);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The polyline is written with the external-object helper rather than a CIM-object one. It
      // is read back with the matching TrySetExternalObjectMember.
      jObject.AddExternalObjectProperty(_json_property_line, _line, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetExternalObjectMember(_json_property_line, ref _line);
    }

    ///<summary>Deserializes CIMSimulationPlumeSourceLine from a JSON.</summary>
    ///<param name="json">The json string to deserialize into a CIMSimulationPlumeSourceLine.</param>
    ///<param name="settings">The optional settings instance that can modify deserialization.</param>
    ///<returns>An instance of CIMSimulationPlumeSourceLine.</returns>
    ///<exception cref="ArgumentNullException">Thrown when the json is null.</exception>
    ///<exception cref="ArgumentException">Thrown when the json cannot be deserialized into a CIMSimulationPlumeSourceLine.</exception>
    public static CIMSimulationPlumeSourceLine FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMSimulationPlumeSourceLine>(settings);
    }
    ///<summary>Serializes CIMSimulationPlumeSourceLine to a JSON.</summary>
    ///<param name="settings">The optional settings instance that can modify serialization.</param>
    ///<returns>A JSON representation of CIMSimulationPlumeSourceLine.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    ///<summary>Creates a deep copy of this CIMSimulationPlumeSourceLine object.</summary>
    ///<returns>A CIMSimulationPlumeSourceLine object that is a deep copy of this CIMSimulationPlumeSourceLine instance.</returns>
    public CIMSimulationPlumeSourceLine Clone()
    {
      return ProJsonUtils.Clone<CIMSimulationPlumeSourceLine>(this);
    }

    /// <summary>
    /// This is the persisted identifier of this type in the binary format, so it must stay fixed.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{fd954787-bf46-40a5-89c8-f80c159511ae}");

    /// <summary>
    /// No CLSID is read, so the stream must already be past it. Base fields come first and the
    /// polyline last, matching Serialize.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadGeometry(ref _line, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier is written once, by the outermost type. The base gets false, so it adds
      // none of its own.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteGeometry(_line, writer);
    }
    #endregion
  }
}
