using System;
using System.Linq;
using System.Xml;

using ArcGIS.Shared.Internal.CIM;
using A = ArcGIS.Core.Internal.CIM;
using N = Newtonsoft.Json.Linq;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM legends can be vertical or horizontal.
  /// </summary>
  public class CIMVerticalLegendItem : CIMLegendItem
  {
    #region Private Members
    // Names used in the XML serialization/deserialization process.
    private const string _xml_element_Arrangement = "Arrangement";
    private const string _xml_element_PatchAlignment = "PatchAlignment";
    // Names used in the JSON serialization/deserialization process.
    private const string _json_property_arrangement = "arrangement";
    private const string _json_property_patchAlignment = "patchAlignment";

    private LegendItemArrangement _arrangement;
    /// <summary>
    /// PatchAlignment starts at Center while Arrangement starts at its enum default, so a document
    /// that omits either value leaves these starting values in place.
    /// </summary>
    private HorizontalAlignment _patchAlignment = HorizontalAlignment.Center;
    #endregion

    #region Public Properties
    /// <summary>
    /// Indicates how labels and patches are arranged within the item.
    /// </summary>
    public LegendItemArrangement Arrangement
    {
      get
      {
        return _arrangement;
      }
      set
      {
        _arrangement = value;
        // The change notification uses the XML element name, so renaming that constant also
        // changes the name listeners receive.
        RaisePropertyChanged(_xml_element_Arrangement);
      }
    }

    /// <summary>
    /// Indicates where the patch is horizontally aligned within its layout slot.
    /// </summary>
    public HorizontalAlignment PatchAlignment
    {
      get
      {
        return _patchAlignment;
      }
      set
      {
        _patchAlignment = value;
        RaisePropertyChanged(_xml_element_PatchAlignment);
      }
    }
    #endregion

    #region XML Serialization
    /// <summary>
    /// Called during deserialization.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element; only names it does not claim are
      // matched here.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Arrangement)
      {
        _arrangement = (LegendItemArrangement)reader.ReadBasicElement<LegendItemArrangement>();
        return true;
      }
      else if (reader.Name == _xml_element_PatchAlignment)
      {
        _patchAlignment = (HorizontalAlignment)reader.ReadBasicElement<HorizontalAlignment>();
        return true;
      }

      // Returning false tells the caller that this element belongs to no level of the hierarchy.
      return false;
    }

    /// <summary>
    /// Called during serialization.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Write order matches the read side only by name, but keeping base elements first mirrors
      // the order used by the binary format.
      writer.WriteElement<LegendItemArrangement>(_xml_element_Arrangement, _arrangement);
      writer.WriteElement<HorizontalAlignment>(_xml_element_PatchAlignment, _patchAlignment);
    }
    #endregion

    #region JSON Serialization
    /// <summary>
    /// Called during serialization.
    /// </summary>
    internal override void Serialize(N.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Enums are stored by name in JSON, so renaming an enum member breaks documents already
      // written.
      jObject[_json_property_arrangement] = _arrangement.ToString();
      jObject[_json_property_patchAlignment] = _patchAlignment.ToString();
    }

    /// <summary>
    /// Called during deserialization.
    /// </summary>
    internal override void Deserialize(N.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A missing property leaves the current field value, so the field initializers serve as the
      // JSON defaults.
      jObject.TrySetEnumMember<LegendItemArrangement>(_json_property_arrangement, ref _arrangement);
      jObject.TrySetEnumMember<HorizontalAlignment>(_json_property_patchAlignment, ref _patchAlignment);
    }

    /// <summary>
    /// Create a CIM definition object from a JSON string.
    /// </summary>
    /// <param name="json">JSON string to deserialize.</param>
    /// <param name="settings">Deserialization settings.</param>
    /// <returns>Deserialized CIM definition object.</returns>
    /// <remarks>June 2021 - 3.0</remarks>
    public new static CIMVerticalLegendItem FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVerticalLegendItem>(json, settings);
    }

    /// <summary>
    /// Convert a CIM definition object to a JSON string.
    /// </summary>
    /// <param name="settings">Serialization settings.</param>
    /// <returns>JSON string representing the CIM object.</returns>
    /// <remarks>June 2021 - 3.0</remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a copy of the CIM definition object.
    /// </summary>
    /// <returns>Copied CIM definition object.</returns>
    /// <remarks>June 2021 - 3.0</remarks>
    public new CIMVerticalLegendItem Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion

    #region Binary Serialization
    // Do NOT remove this GUID. Used by Framework objects when (de)serializing.
    internal static Guid CLSID { get; } = new Guid(345434177u, 34984, 17871, 184, 36, 186, 153, 255, 67, 51, 238); // 1496E841-88A8-45CF-B824-BA99FF4333EE

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Binary fields have no names or tags; this order must match Serialize exactly or every
      // later field is read from the wrong offset.
      _arrangement = (LegendItemArrangement)reader.ReadInt32();
      _patchAlignment = (HorizontalAlignment)reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id is written only at the outermost level; base classes get false so that one
      // object never carries two ids.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      // Enums are stored as their integer values here, unlike JSON, so reordering or renumbering
      // enum members breaks binary documents while renaming them does not.
      writer.Write(Convert.ToInt32(_arrangement));
      writer.Write(Convert.ToInt32(_patchAlignment));
    }
    #endregion
  }
}
