using System;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Shared settings for internet server connections. The same six fields go out in the same order
  /// in XML, JSON and binary, and each reader has to mirror that order.
  /// </summary>
  public abstract class CIMInternetServerConnectionBase : CIMServerConnection
  {
    #region Member variables
    /// <summary>
    /// A new object is anonymous with the user property hidden until a reader or setter changes it;
    /// these defaults also hold when a field is missing from XML or JSON.
    /// </summary>
    private bool _anonymous = true;
    private bool _hideUserProperty = true;
    private string _password;
    private string _uRL;
    private string _user;
    private string _authenticationInfo;

    private const string _xml_element_Anonymous = "Anonymous";
    private const string _xml_element_HideUserProperty = "HideUserProperty";
    private const string _xml_element_Password = "Password";
    private const string _xml_element_URL = "URL";
    private const string _xml_element_User = "User";
    private const string _xml_element_AuthenticationInfo = "AuthenticationInfo";

    private const string _json_property_anonymous = "anonymous";
    private const string _json_property_hideUserProperty = "hideUserProperty";
    private const string _json_property_password = "password";
    private const string _json_property_url = "url";
    private const string _json_property_user = "user";
    private const string _json_property_authenticationInfo = "authenticationInfo";
    #endregion Member variables

    #region Properties

    /// <summary>
    /// Gets or sets whether the connection is anonymous.
    /// </summary>
    public bool Anonymous
    {
      get { return _anonymous; }
      set
      {
        _anonymous = value;
        // The change notice carries the XML element name, so renaming an element constant also
        // changes the name listeners receive.
        RaisePropertyChanged(_xml_element_Anonymous);
      }
    }

    /// <summary>
    /// Gets or sets whether the user property is hidden.
    /// </summary>
    public bool HideUserProperty
    {
      get { return _hideUserProperty; }
      set
      {
        _hideUserProperty = value;
        RaisePropertyChanged(_xml_element_HideUserProperty);
      }
    }

    /// <summary>
    /// Gets or sets the password.
    /// </summary>
    public string Password
    {
      get { return _password; }
      set
      {
        _password = value;
        RaisePropertyChanged(_xml_element_Password);
      }
    }

    /// <summary>
    /// Gets or sets the URL.
    /// </summary>
    public string URL
    {
      get { return _uRL; }
      set
      {
        _uRL = value;
        RaisePropertyChanged(_xml_element_URL);
      }
    }

    /// <summary>
    /// Gets or sets the user.
    /// </summary>
    public string User
    {
      get { return _user; }
      set
      {
        _user = value;
        RaisePropertyChanged(_xml_element_User);
      }
    }

    /// <summary>
    /// Gets or sets the authentication info.
    /// </summary>
    public string AuthenticationInfo
    {
      get { return _authenticationInfo; }
      set
      {
        _authenticationInfo = value;
        RaisePropertyChanged(_xml_element_AuthenticationInfo);
      }
    }
    #endregion Properties

    #region XML serialization

    /// <summary>
    /// Reads child element data from an XML element.
    /// </summary>
    /// <param name="reader">XML Reader.</param>
    /// <returns><c>True</c> if the child element was successfully read.<c>False</c> otherwise.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are tried first; a field name here that matches a base element would never
      // be reached.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Anonymous)
      {
        _anonymous = reader.ReadBasicElement<System.Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_HideUserProperty)
      {
        _hideUserProperty = reader.ReadBasicElement<System.Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_Password)
      {
        _password = reader.ReadBasicElement<System.String>();
        return true;
      }
      if (reader.Name == _xml_element_URL)
      {
        _uRL = reader.ReadBasicElement<System.String>();
        return true;
      }
      if (reader.Name == _xml_element_User)
      {
        _user = reader.ReadBasicElement<System.String>();
        return true;
      }
      if (reader.Name == _xml_element_AuthenticationInfo)
      {
        _authenticationInfo = reader.ReadBasicElement<System.String>();
        return true;
      }
      // False tells the caller this element belongs to no level of the hierarchy.
      return false;
    }

    /// <summary>
    /// Writes child element data to an XML writer.
    /// </summary>
    /// <param name="writer">XML Writer.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Elements are written in this order after the base elements; reading goes by element name,
      // so reordering changes the output but not what reads back.
      writer.WriteElement(_xml_element_Anonymous, _anonymous, false);
      writer.WriteElement(_xml_element_HideUserProperty, _hideUserProperty, false);
      writer.WriteElement(_xml_element_Password, _password, false);
      writer.WriteElement(_xml_element_URL, _uRL, false);
      writer.WriteElement(_xml_element_User, _user, false);
      writer.WriteElement(_xml_element_AuthenticationInfo, _authenticationInfo, false);
    }
    #endregion XML serialization

    #region JSON serialization

    /// <summary>
    /// Serializes the CIMInternetServerConnectionBase object to the specified <see cref="Newtonsoft.Json.Linq.JObject"/>.
    /// </summary>
    /// <param name="jObject"><see cref="Newtonsoft.Json.Linq.JObject"/> to write to.</param>
    /// <param name="settings">Settings when writing to Json.</param>
    /// <remarks>Internal Use Only.</remarks>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The true passed here and to the string properties lines up with the field defaults,
      // presumably to control how values equal to the default are written.
      jObject.AddValueProperty(_json_property_anonymous, _anonymous, true, settings); 
      jObject.AddValueProperty(_json_property_hideUserProperty, _hideUserProperty, true, settings); 
      // Password and authentication info are written as plain strings into JSON, XML and binary,
      // so serialized output carries them as held in memory.
      jObject.AddValueProperty(_json_property_password, _password, true); 
      jObject.AddValueProperty(_json_property_url, _uRL, true); 
      jObject.AddValueProperty(_json_property_user, _user, true); 
      jObject.AddValueProperty(_json_property_authenticationInfo, _authenticationInfo, true); 
    }

    /// <summary>
    /// Deserializes the specified <paramref name="jObject"/> to this instance of the <see cref="CIMInternetServerConnectionBase"/>.
    /// </summary>
    /// <remarks>Internal Use Only.</remarks>
    /// <param name="jObject"><see cref="Newtonsoft.Json.Linq.JObject"/> to read from.</param>
    /// <param name="settings">Settings when reading from Json.</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A property missing from the JSON leaves the field unchanged, so the constructor defaults
      // apply to older or trimmed input.
      jObject.TrySetSimpleMember(_json_property_anonymous, ref _anonymous);
      jObject.TrySetSimpleMember(_json_property_hideUserProperty, ref _hideUserProperty);
      jObject.TrySetSimpleMember(_json_property_password, ref _password);
      jObject.TrySetSimpleMember(_json_property_url, ref _uRL);
      jObject.TrySetSimpleMember(_json_property_user, ref _user);
      jObject.TrySetSimpleMember(_json_property_authenticationInfo, ref _authenticationInfo);
    }
    #endregion JSON serialization

    #region Binary serialization

    /// <summary>
    /// Deserializes the specified <paramref name="reader"/> to this instance of the <see cref="CIMInternetServerConnectionBase"/>.
    /// </summary>
    /// <remarks>Internal Use Only.</remarks>
    /// <param name="reader">Binary reader to read from.</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Binary reads have no names and go strictly by position: this order must match Serialize
      // exactly, or every later field is read from the wrong bytes.
      base.Deserialize(reader);
      _anonymous = BinaryUtil.ReadVariantBool(reader, true);
      _hideUserProperty = BinaryUtil.ReadVariantBool(reader, true);
      // String lengths are stored as a character count, and the writer has to use the same size
      // type.
      _password = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _uRL = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _user = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _authenticationInfo = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Serializes this instance of the <see cref="CIMInternetServerConnectionBase"/> to the specified <paramref name="writer"/>.
    /// </summary>
    /// <param name="writer">Binary writer to write to.</param>
    /// <param name="writeCLSID">Option for external class id writing.</param>
    /// <remarks>Internal Use Only.</remarks>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // False is passed because any class id is written by the concrete subclass before this
      // point.
      base.Serialize(writer, false);
      BinaryUtil.WriteVariantBool(_anonymous, writer);
      BinaryUtil.WriteVariantBool(_hideUserProperty, writer);
      BinaryUtil.WriteString(_password, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_uRL, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_user, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_authenticationInfo, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion Binary serialization
  }
}
