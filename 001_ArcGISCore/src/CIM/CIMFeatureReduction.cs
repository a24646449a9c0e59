using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// General abstract class.
  /// </summary>
  [CIMDefinitionCodeGen()]
  public abstract class CIMFeatureReduction : CIMObject
  {
    #region Constructors

    /// <summary>
    /// Constructs a new instance of a <see cref="CIMFeatureReduction"/> object.
    /// </summary>
    protected CIMFeatureReduction() { }
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the enabled property.
    /// </summary>
    /// <value>
    /// A Boolean value indicating whether or not the reduction is enabled.
    /// Default value = True.
    /// </value>
    public bool Enabled
    {
      get { return _enabled; }
      set
      {
        _enabled = value;
        RaisePropertyChanged(_xml_element_Enabled);
      }
    }

    /// <summary>
    /// Defaults to true, so an instance read from XML or JSON that lacks this member keeps
    /// reduction enabled.
    /// </summary>
    private bool _enabled = true;

    #endregion Properties

    #region ReadXml
    private const string _xml_element_Enabled = "Enabled";

    /// <summary>
    /// Reads the xml element.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>
    /// <c>true</c> if reader knew the element; otherwise <c>false</c>
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Only elements the base class did not claim reach this check; unknown names return false so
      // the caller can skip them.
      if (reader.Name == _xml_element_Enabled)
      {
        _enabled = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }
    #endregion ReadXml

    #region WriteXml
    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Enabled, _enabled, false);
    }
    #endregion WriteXml

    #region Json Serialization

    private const string _json_property_enabled = "enabled";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_enabled, _enabled, true, settings);
    }

    #endregion Json Serialization

    #region Json Deserialization

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember<bool>(_json_property_enabled, ref _enabled);
    }

    #endregion Json Deserialization

    #region Binary Deserialization

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete(ObsoleteMessages.MethodIsForInternalUseDoNotCallDirectly)]
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Must stay in the same position as the write in Serialize; the binary stream has no field
      // names, so reads are matched purely by order.
      _enabled = BinaryUtil.ReadVariantBool(reader, true);
    }
    #endregion Binary Deserialization

    #region Binary Serialization
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete(ObsoleteMessages.MethodIsForInternalUseDoNotCallDirectly)]
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // No class identifier is written for this abstract type; the concrete subclass writes its
      // own before calling down here.
      base.Serialize(writer, false);

      BinaryUtil.WriteVariantBool(_enabled, writer);
    }
    #endregion Binary Serialization
  }
}
