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
  /// Describes a set of plume sources.
  /// </summary>
  public class CIMPlumeSimulationStorage : CIMObject
  {
    #region private constants
    /// <summary>
    /// These XML and JSON names are stored in saved documents, so renaming one stops existing data
    /// from loading. The XML names are also raised as the changed property names, so they must stay
    /// equal to the property names.
    /// </summary>
    private const string _xml_element_PlumeSourcePoints = "PlumeSourcePoints";
    private const string _xml_element_PlumeSourceLines = "PlumeSourceLines";
    private const string _xml_element_PlumeSourceAreas = "PlumeSourceAreas";
    private const string _json_property_plumeSourcePoints = "plumeSourcePoints";
    private const string _json_property_plumeSourceLines = "plumeSourceLines";
    private const string _json_property_plumeSourceAreas = "plumeSourceAreas";
    #endregion

    #region private members
    /// <summary>
    /// Each array is null until it is set or read. All three formats handle points first, then
    /// lines, then areas.
    /// </summary>
    private CIMSimulationPlumeSourcePoint[] _plumeSourcePoints;
    private CIMSimulationPlumeSourceLine[] _plumeSourceLines;
    private CIMSimulationPlumeSourceArea[] _plumeSourceAreas;
    #endregion


    /// <summary>
    /// Gets or sets PlumeSourcePoints.
    /// </summary>
    /// <remarks>If the object is a Null Object, the value is null.</remarks>
    ///<seealso cref="CIMSimulationPlumeSourcePoint"/>
    public CIMSimulationPlumeSourcePoint[] PlumeSourcePoints
    {
      get { return _plumeSourcePoints; }
      set
      {
        _plumeSourcePoints = value;
        RaisePropertyChanged(_xml_element_PlumeSourcePoints);
      }
    }

    /// <summary>
    /// Gets or sets PlumeSourceLines.
    /// </summary>
    /// <remarks>If the object is a Null Object, the value is null.</remarks>
    ///<seealso cref="CIMSimulationPlumeSourceLine"/>
    public CIMSimulationPlumeSourceLine[] PlumeSourceLines
    {
      get { return _plumeSourceLines; }
      set
      {
        _plumeSourceLines = value;
        RaisePropertyChanged(_xml_element_PlumeSourceLines);
      }
    }

    /// <summary>
    /// Gets or sets PlumeSourceAreas.
    /// </summary>
    /// <remarks>If the object is a Null Object, the value is null.</remarks>
    ///<seealso cref="CIMSimulationPlumeSourceArea"/>
    public CIMSimulationPlumeSourceArea[] PlumeSourceAreas
    {
      get { return _plumeSourceAreas; }
      set
      {
        _plumeSourceAreas = value;
        RaisePropertyChanged(_xml_element_PlumeSourceAreas);
      }
    }

    #region CIMObject Overrides

    /// <exclude />
    /// <summary />

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Elements the base class recognises are consumed there and never reach the name checks
      // below.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_PlumeSourcePoints)
      {
        // The field is assigned directly, so loading raises no PropertyChanged.
        _plumeSourcePoints = reader.ReadCIMArrayElement<CIMSimulationPlumeSourcePoint>();
        return true;
      }

      if (reader.Name == _xml_element_PlumeSourceLines)
      {
        _plumeSourceLines = reader.ReadCIMArrayElement<CIMSimulationPlumeSourceLine>();
        return true;
      }

      if (reader.Name == _xml_element_PlumeSourceAreas)
      {
        _plumeSourceAreas = reader.ReadCIMArrayElement<CIMSimulationPlumeSourceArea>();
        return true;
      }


      // False reports that no level of this class handled the element.
      return false;
    }

    /// <exclude />
    /// <summary />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Reading matches elements by name, so the read side does not depend on this write order.
      writer.WriteArrayElement(_xml_element_PlumeSourcePoints, _plumeSourcePoints);
      writer.WriteArrayElement(_xml_element_PlumeSourceLines, _plumeSourceLines);
      writer.WriteArrayElement(_xml_element_PlumeSourceAreas, _plumeSourceAreas);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectArrayProperty(_json_property_plumeSourcePoints, _plumeSourcePoints, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_plumeSourceLines, _plumeSourceLines, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_plumeSourceAreas, _plumeSourceAreas, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // The JSON member names must match those used in Serialize above, or a round trip drops the
      // arrays.
      jObject.TrySetCIMObjectArrayMember(_json_property_plumeSourcePoints, ref _plumeSourcePoints, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_plumeSourceLines, ref _plumeSourceLines, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_plumeSourceAreas, ref _plumeSourceAreas, settings);
    }

    ///<summary>Deserializes CIMPlumeSimulationStorage from a JSON.</summary>
    ///<param name="json">The json string to deserialize into a CIMPlumeSimulationStorage.</param>
    ///<param name="settings">The optional settings instance that can modify deserialization.</param>
    ///<returns>An instance of CIMPlumeSimulationStorage.</returns>
    ///<exception cref="ArgumentNullException">Thrown when the json is null.</exception>
    ///<exception cref="ArgumentException">Thrown when the json cannot be deserialized into a CIMPlumeSimulationStorage.</exception>
    public static CIMPlumeSimulationStorage FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMPlumeSimulationStorage>(settings);
    }
    ///<summary>Serializes CIMPlumeSimulationStorage to a JSON.</summary>
    ///<param name="settings">The optional settings instance that can modify serialization.</param>
    ///<returns>A JSON representation of CIMPlumeSimulationStorage.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    ///<summary>Creates a deep copy of this CIMPlumeSimulationStorage object.</summary>
    ///<returns>A CIMPlumeSimulationStorage object that is a deep copy of this CIMPlumeSimulationStorage instance.</returns>
    public CIMPlumeSimulationStorage Clone()
    {
      return ProJsonUtils.Clone<CIMPlumeSimulationStorage>(this);
    }

    /// <summary>
    /// This is the identifier of this type in the binary format. It is persisted, so it must stay
    /// fixed.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{139fea3a-2665-4d85-9df7-62442970af25}");

    /// <summary>
    /// No CLSID is read here, so the stream must already be past it. Fields are read in the exact
    /// order Serialize writes them: base fields, then points, lines and areas. Changing one side
    /// alone misaligns every field that follows.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      BinaryUtil.ReadCIMObjectArray(ref _plumeSourcePoints, reader);
      BinaryUtil.ReadCIMObjectArray(ref _plumeSourceLines, reader);
      BinaryUtil.ReadCIMObjectArray(ref _plumeSourceAreas, reader);

    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the CLSID. The base is passed false, so the identifier
      // appears once, ahead of all fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);


      // The order must stay points, lines, areas to match Deserialize.
      BinaryUtil.WriteCIMObjectArray(_plumeSourcePoints, writer);
      BinaryUtil.WriteCIMObjectArray(_plumeSourceLines, writer);
      BinaryUtil.WriteCIMObjectArray(_plumeSourceAreas, writer);
    }

    #endregion
  }
}
