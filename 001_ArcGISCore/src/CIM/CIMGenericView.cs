using System;
using System.Collections.Generic;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using JsonUtils = ArcGIS.Shared.Internal.CIM.JsonUtils;
using BinaryUtil = ArcGIS.Core.Internal.CIM.BinaryUtil;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a generic view.
  /// </summary>
  /// <remarks>
  /// <para>
  /// CIMGenericView is a <see cref="ArcGIS.Core.CIM.CIMView"/> holding a set of view properties.
  /// </para>
  /// </remarks>
  /// <seealso cref="ArcGIS.Core.CIM.CIMView"/>
  public class CIMGenericView : CIMView
  {
    private Dictionary<String, Object> _viewProperties;

		#region Public Properties

    /// <summary>
    /// Gets or sets the view properties.
    /// </summary>
    public IDictionary<String, Object> ViewProperties
    {
      // The getter hands out the stored dictionary, and edits made through it raise no property
      // change.
      get => _viewProperties;
      set
      {
        // The setter stores a copy of the incoming dictionary, so later changes to the caller's
        // dictionary do not show up here. A null value clears the properties.
        _viewProperties = value == null ? null : new Dictionary<String, Object>(value);
        RaisePropertyChanged(_xml_element_ViewProperties);
      }
    }

		#endregion

		#region XML Serialization

    private const string _xml_element_ViewProperties = "ViewProperties";

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // handled by the base class? then done.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_ViewProperties)
      {
        // Loads directly into the field, skipping the copy and the change notification done by the
        // setter.
        _viewProperties = reader.ReadCIMPropertySetElement();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WritePropertySet(_xml_element_ViewProperties, _viewProperties);
    }

		#endregion

		#region JSON Serialization

    private const string _json_property_viewProperties = "viewProperties";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Serialize properties
      jObject.AddDictionaryProperty(_json_property_viewProperties, _viewProperties, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetDictionaryMember(jObject, _json_property_viewProperties, ref _viewProperties, settings);
    }

    public static CIMGenericView FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMGenericView>(json, settings);
    }

		#endregion

		#region Virtual Methods

    /// <summary>
    /// Serializes the properties and values of a <see cref="ArcGIS.Core.CIM.CIMGenericView"/> to a JSON formatted string.
    /// </summary>
    /// <param name="settings">Serialization settings.</param>
    /// <returns>A JSON formatted string.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep clone of this object.
    /// </summary>
    /// <returns>A deep clone.</returns>    
    public CIMGenericView Clone()
    {
      return ProJsonUtils.Clone<CIMGenericView>(this);
    }

		#endregion

		#region Binary Serialization

    /// <summary>
    /// Identifies this type in the binary stream and is kept separate from the base view's id.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("912B6345-E843-4928-8B08-FC97F7E8F195");

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // This must be read after the base fields, matching the order Serialize writes them.
      _viewProperties = BinaryUtil.ReadPropertySet(reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WritePropertySet(_viewProperties, writer);
    }

		#endregion
  }
}
