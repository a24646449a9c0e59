using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary><para>Class that describes a type of relationship and the direction of traversal for that relationship.</para></summary>
  public class CIMKGTraversalDirection : CIMObject
  {
    #region Private members
    private const string _xml_element_RelationshipTypeName = "RelationshipTypeName";
    private const string _xml_element_TraversalDirectionType = "TraversalDirectionType";
    private const string _json_property_relationshipTypeName = "relationshipTypeName";
    private const string _json_property_traversalDirectionType = "traversalDirectionType";

    /// <summary>
    /// A null or empty name is stored and serialized as is. No check that it names an existing
    /// relationship type is made here.
    /// </summary>
    private string _relationshipTypeName;
    private KGTraversalDirectionType _traversalDirectionType;
    #endregion

    /// <summary>
    /// The relationship type name.
    /// </summary>
    public string RelationshipTypeName
    {
      get
      {
        return this._relationshipTypeName;
      }
      set
      {
        this._relationshipTypeName = value;
        this.RaisePropertyChanged(_xml_element_RelationshipTypeName);
      }
    }

    /// <summary>
    /// The type of traversal direction from origin to destination nodes or the other way around.
    /// </summary>
    public KGTraversalDirectionType TraversalDirectionType
    {
      get
      {
        return this._traversalDirectionType;
      }
      set
      {
        this._traversalDirectionType = value;
        this.RaisePropertyChanged(_xml_element_TraversalDirectionType);
      }
    }

    /// <summary>
    ///<para>Reads the XML element.</para>
    ///</summary>
    ///<param name="reader"><para>The name of the XML file.</para></param>
    ///<returns>
    ///<para>bool</para>
    ///</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_RelationshipTypeName)
      {
        // Assigned directly, so XML loading raises no PropertyChanged.
        this._relationshipTypeName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_TraversalDirectionType)
      {
        this._traversalDirectionType = reader.ReadBasicElement<KGTraversalDirectionType>();
        return true;
      }

      return false;
    }

    /// <summary>
    ///<para>Writes the element values to the XML File.</para>
    ///</summary>
    ///<param name="writer"><para>The name of the XML file.</para></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_RelationshipTypeName, this._relationshipTypeName);
      writer.WriteElement(_xml_element_TraversalDirectionType, this._traversalDirectionType);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Unlike the JSON write in CIMKGTimeFilter, no settings object is passed here.
      jObject.AddValueProperty(_json_property_relationshipTypeName, this._relationshipTypeName, true);
      // Stored as the enum member name. Renaming a KGTraversalDirectionType member breaks existing
      // JSON.
      jObject[_json_property_traversalDirectionType] = this._traversalDirectionType.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_relationshipTypeName, ref this._relationshipTypeName);
      // If the property is absent, the direction keeps its prior value, which on a new object is
      // the enum's zero member.
      JsonUtils.TrySetEnumMember(jObject, _json_property_traversalDirectionType, ref this._traversalDirectionType);
    }

    /// <summary>
    ///<para>Creates an instance of a CIM object from JSON.</para>
    ///</summary>
    public static CIMKGTraversalDirection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMKGTraversalDirection>(json, settings);
    }

    /// <summary>
    ///<para>Converts a CIM object to its JSON string representation.</para>
    ///</summary>
    ///<param name="settings"><para>The settings to apply when converting to JSON.</para></param>
    ///<returns>
    ///<para>The JSON string.</para>
    ///</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    ///<para>Makes a deep copy of the CIM object. Note that this differs from a default copy made by memberwise closing.</para>
    ///</summary>
    ///<returns>
    ///<para>A copy of the current CIM object.</para>
    ///</returns>
    public CIMKGTraversalDirection Clone()
    {
      return ProJsonUtils.Clone<CIMKGTraversalDirection>(this);
    }

    internal static Guid CLSID { get; } = new Guid("b520291e-0f64-4da5-a0af-01e2071bf00c"); // {b520291e-0f64-4da5-a0af-01e2071bf00c}

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The string is length-prefixed by character count. The same size type must be used on
      // write, or the following Int32 is misread.
      this._relationshipTypeName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The direction is stored as its raw number. Reordering the enum's members changes the
      // meaning of saved data.
      this._traversalDirectionType = (KGTraversalDirectionType)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID goes first only for top-level writes. The base class is always called with
      // false.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(this._relationshipTypeName, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(Convert.ToInt32(this._traversalDirectionType));
    }
  }
}
