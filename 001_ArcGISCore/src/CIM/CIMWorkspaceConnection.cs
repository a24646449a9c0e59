/*
 * Extends CIMDataConnection with three members, a workspace connection string, a WorkspaceFactory
 * value and a custom factory class id string, and carries them through XML, JSON and binary forms.
 * Each format handler lets the base class process its inherited members first, then reads or
 * writes these three in one fixed order: connection string, factory, custom class id. The binary
 * reader must consume fields in exactly the order the binary writer produced them. Each property
 * setter stores the new value and raises a change notification named after the member's XML
 * element.
 */
using System;
using System.Linq;
using System.IO;
using ArcGIS.Core.Geometry;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using ArcGIS.Core.Internal.CIM;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Deprecated in ArcGIS Pro 3.7. Please use CIMDataConnection instead.
  /// </summary>
  public class CIMWorkspaceConnection : CIMDataConnection
  {
    /// <summary>
    /// Written as a leading GUID by the binary Serialize method, but only when the caller passes
    /// writeCLSID as true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("269CB10E-BA83-4BBC-B27D-C7380395DDC5");

    private string _workspaceConnectionString;
    private WorkspaceFactory _workspaceFactory;
    private string _customWorkspaceFactoryCLSID;

    #region Xml

    private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
    private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
    private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";

    /// <summary>
    /// Returns true when the current element was consumed, either by the base class or by one of
    /// this class's three elements, and false when the name matched none of them.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance, so inherited element names are matched before this
      // class's names.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_WorkspaceConnectionString)
      {
        _workspaceConnectionString = reader.ReadBasicElement<string>( );
        return true;
      }
      if (reader.Name == _xml_element_WorkspaceFactory)
      {
        _workspaceFactory = reader.ReadBasicElement<WorkspaceFactory>( );
        return true;
      }
      if (reader.Name == _xml_element_CustomWorkspaceFactoryCLSID)
      {
        _customWorkspaceFactoryCLSID = reader.ReadBasicElement<string>( );
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written before this class's elements, which keeps the same order that
      // ReadXmlElement expects.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_WorkspaceConnectionString, _workspaceConnectionString, false);
      writer.WriteElement(_xml_element_WorkspaceFactory, _workspaceFactory, false);
      writer.WriteElement(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID, false);
    }

    #endregion

    #region Json
    
    private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
    private const string _json_property_workspaceFactory = "workspaceFactory";
    private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString);
      // Unlike the two string members, the factory is assigned through the indexer as its enum
      // name string, so this property is set in the JSON whatever its value, including the enum
      // default.
      jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString( );
      jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_workspaceConnectionString, ref _workspaceConnectionString);
      // The factory is restored through an enum-specific helper, which pairs with the name string
      // written by Serialize.
      jObject.TrySetEnumMember(_json_property_workspaceFactory, ref _workspaceFactory);
      jObject.TrySetSimpleMember(_json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
    }

    /// <summary>
    /// Deserialize this instance of <see cref="CIMWorkspaceConnection" /> from a JSON string.
    /// </summary>
    /// <param name="json">JSON string.</param>
    /// <param name="settings">The JSON deserialization settings.</param>
    /// <returns>The <see cref="CIMWorkspaceConnection" /> deserialized from the JSON string.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="json" /> is <c>null</c> (Nothing in Visual Basic).</exception>
    public static CIMWorkspaceConnection FromJson(string json, JsonDeserializationSettings settings = null) => json.FromJson<CIMWorkspaceConnection>(settings);

    /// <summary>
    /// Serialize this instance of <see cref="CIMWorkspaceConnection" /> to a JSON string.
    /// </summary>
    /// <param name="settings">Optional JSON serialization settings.</param>
    /// <returns>JSON string.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="settings" /> is <c>null</c> (Nothing in Visual Basic).</exception>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Create a deep clone of this instance of <see cref="CIMWorkspaceConnection" />.
    /// </summary>
    public CIMWorkspaceConnection Clone() => ProJsonUtils.Clone<CIMWorkspaceConnection>(this);

    #endregion

    #region Binary
    
    /// <summary>
    /// Reads must mirror Serialize step for step: base members, then the connection string, a
    /// 32-bit factory value and the custom class id string; changing the order on one side only
    /// would misalign every later field.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _workspaceConnectionString = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      // The Int32 is cast straight to the enum with no range check, so a number outside the
      // defined members still yields a WorkspaceFactory value rather than an exception.
      _workspaceFactory = (WorkspaceFactory)reader.ReadInt32( );
      _customWorkspaceFactoryCLSID = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // Passing false stops the base class from writing its own CLSID, so only this type's GUID
      // leads the payload.
      base.Serialize(writer, false);

      BinaryUtil.WriteString(_workspaceConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Convert.ToInt32 writes the enum's underlying number as four bytes, which is the width
      // ReadInt32 consumes on the way back.
      writer.Write( Convert.ToInt32( _workspaceFactory));
      BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
    
    #region Properties

    /// <summary>Gets/sets the connection string for the workspace.</summary>
    public string WorkspaceConnectionString
    {
      get
      {
        return _workspaceConnectionString;
      }
      // Each setter raises the notification under the XML element name, so listeners receive the
      // same names that the XML form uses.
      set
      {
        _workspaceConnectionString = value;
        RaisePropertyChanged(_xml_element_WorkspaceConnectionString);
      }
    }

    /// <summary>Gets/sets the workspace factory type.</summary>
    public WorkspaceFactory WorkspaceFactory
    {
      get
      {
        return _workspaceFactory;
      }
      set
      {
        _workspaceFactory = value;
        RaisePropertyChanged(_xml_element_WorkspaceFactory);
      }
    }

    /// <summary>Gets/sets the CLSID of the class of the custom workspace factory.</summary>
    public string CustomWorkspaceFactoryCLSID
    {
      get
      {
        return _customWorkspaceFactoryCLSID;
      }
      set
      {
        _customWorkspaceFactoryCLSID = value;
        RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID);
      }
    }
    #endregion


  }
}
