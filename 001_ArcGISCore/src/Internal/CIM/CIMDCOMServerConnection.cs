/*
 * Holds six connection settings: domain, machine, manager URL, user, password and a flag for
 * hiding the user property. It carries them through XML, JSON and binary forms. Each path lets the
 * base class handle its own members first, then reads or writes these fields in one fixed order,
 * so the base and derived parts stay in step. Property setters raise a change notification named
 * after the XML element, but every deserializer assigns the backing fields directly, so loading
 * raises no notifications.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMDCOMServerConnection : CIMServerConnection
  {
    #region Constructors
    public CIMDCOMServerConnection() { }
    #endregion

    #region CLSID
    /// <summary>
    /// Type identifier for the binary form; Serialize writes it ahead of all field data when
    /// writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x381A3F80, 0x68D6, 0x439D, 0xAB, 0x04, 0x58, 0xD6, 0x4C, 0xD4, 0x7A, 0xFF);
    #endregion

    #region CIM Properties
    /// <summary>
    /// XML element names. The setters also use these strings as property-change names, so renaming
    /// one changes both the XML layout and the notification.
    /// </summary>
    private const string _xml_element_Domain = "Domain";
    private const string _xml_element_HideUserProperty = "HideUserProperty";
    private const string _xml_element_Machine = "Machine";
    private const string _xml_element_ManagerURL = "ManagerURL";
    private const string _xml_element_Password = "Password";
    private const string _xml_element_User = "User";

    /// <summary>
    /// JSON uses its own camel-cased names, separate from the XML element names above.
    /// </summary>
    private const string _json_property_domain = "domain";
    private const string _json_property_hideUserProperty = "hideUserProperty";
    private const string _json_property_machine = "machine";
    private const string _json_property_managerURL = "managerURL";
    private const string _json_property_password = "password";
    private const string _json_property_user = "user";

    private string _domain;
    public string Domain
    {
      get { return _domain; }
      // Assigns unconditionally and raises the notification even when the new value equals the old
      // one.
      set { 
           _domain = value; 
           RaisePropertyChanged(_xml_element_Domain);
      }
    }
    /// <summary>
    /// Defaults to true, so an XML document with no HideUserProperty element leaves the flag true
    /// rather than false.
    /// </summary>
    private bool _hideUserProperty = true;
    public bool HideUserProperty
    {
      get { return _hideUserProperty; }
      set { 
           _hideUserProperty = value; 
           RaisePropertyChanged(_xml_element_HideUserProperty);
      }
    }
    private string _machine;
    public string Machine
    {
      get { return _machine; }
      set { 
           _machine = value; 
           RaisePropertyChanged(_xml_element_Machine);
      }
    }
    private string _managerURL;
    public string ManagerURL
    {
      get { return _managerURL; }
      set { 
           _managerURL = value; 
           RaisePropertyChanged(_xml_element_ManagerURL);
      }
    }
    private string _password;
    public string Password
    {
      get { return _password; }
      set { 
           _password = value; 
           RaisePropertyChanged(_xml_element_Password);
      }
    }
    private string _user;
    public string User
    {
      get { return _user; }
      set { 
           _user = value; 
           RaisePropertyChanged(_xml_element_User);
      }
    }
    #endregion

    #region XML Serialization
    /// <summary>
    /// Called once per child element. It returns true when the element was consumed, either by the
    /// base class or by one of the six names here, and false for any other name. It assigns fields
    /// rather than properties, so no change notifications fire during a load.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) 
        return true;

      if (reader.Name == _xml_element_Domain)
      {
         _domain = reader.ReadBasicElement<string>();
         return true;
      }
      if (reader.Name == _xml_element_HideUserProperty)
      {
         _hideUserProperty = reader.ReadBasicElement<bool>();
         return true;
      }
      if (reader.Name == _xml_element_Machine)
      {
         _machine = reader.ReadBasicElement<string>();
         return true;
      }
      if (reader.Name == _xml_element_ManagerURL)
      {
         _managerURL = reader.ReadBasicElement<string>();
         return true;
      }
      if (reader.Name == _xml_element_Password)
      {
         _password = reader.ReadBasicElement<string>();
         return true;
      }
      if (reader.Name == _xml_element_User)
      {
         _user = reader.ReadBasicElement<string>();
         return true;
      }

      return false;
    }

    /// <summary>
    /// Writes the base elements first, then the six elements in declaration order; ReadXmlElement
    /// matches by name, so it accepts them in any order.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Domain,_domain,false);
      writer.WriteElement(_xml_element_HideUserProperty,_hideUserProperty,false);
      writer.WriteElement(_xml_element_Machine,_machine,false);
      writer.WriteElement(_xml_element_ManagerURL,_managerURL,false);
      writer.WriteElement(_xml_element_Password,_password,false);
      writer.WriteElement(_xml_element_User,_user,false);
    }
    #endregion

    #region JSON Serialization
    /// <summary>
    /// Base properties come first, then the six members under their camel-cased names.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_domain, _domain, true);
      jObject.AddValueProperty(_json_property_hideUserProperty, _hideUserProperty, true, settings);
      jObject.AddValueProperty(_json_property_machine, _machine, true);
      jObject.AddValueProperty(_json_property_managerURL, _managerURL, true);
      jObject.AddValueProperty(_json_property_password, _password, true);
      jObject.AddValueProperty(_json_property_user, _user, true);
    }

    /// <summary>
    /// Restores the base members first, then looks up each member by its JSON name and writes it
    /// straight into the backing field, bypassing the setters.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_domain, ref _domain);
      jObject.TrySetSimpleMember(_json_property_hideUserProperty, ref _hideUserProperty);
      jObject.TrySetSimpleMember(_json_property_machine, ref _machine);
      jObject.TrySetSimpleMember(_json_property_managerURL, ref _managerURL);
      jObject.TrySetSimpleMember(_json_property_password, ref _password);
      jObject.TrySetSimpleMember(_json_property_user, ref _user);
    }

    /// <summary>
    /// Static entry point that builds a new instance from JSON text through the shared JsonUtils
    /// helper; pairs with ToJson for a round trip.
    /// </summary>
    public static CIMDCOMServerConnection FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMDCOMServerConnection>(json, settings);

    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Typed copy through the generic Clone helper, so callers need no cast.
    /// </summary>
    public CIMDCOMServerConnection Clone() => this.Clone<CIMDCOMServerConnection>();
    #endregion

    #region Binary Serialization

    /// <summary>
    /// Must read exactly the sequence Serialize writes: base data, domain, hide flag, machine,
    /// manager URL, password, user. Adding, removing or reordering a field on one side only shifts
    /// every later read. This method reads no CLSID, but Serialize may write one first, so that
    /// GUID has to be consumed before this is called.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize (reader);
      _domain = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _hideUserProperty = BinaryUtil.ReadVariantBool(reader, true);
      _machine = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _managerURL = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _password = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _user = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Writes the CLSID only when writeCLSID is true, then calls the base with false so the base
    /// adds no GUID of its own. The stream therefore starts with at most one identifier: that of
    /// this type.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) 
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize (writer, false);
      // Strings are length-prefixed by character count, matching the StringSizeType passed to
      // ReadString in Deserialize.
      BinaryUtil.WriteString(_domain, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_hideUserProperty, writer);
      BinaryUtil.WriteString(_machine, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_managerURL, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_password, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_user, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
