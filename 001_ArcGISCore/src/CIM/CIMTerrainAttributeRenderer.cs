using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

// WARNING - DO NOT MODIFY !!!
// This file is auto-generated from the ArcGIS.Core API documentation and should not be modified.
// If you modify this file, your change will likely be overwritten !

namespace ArcGIS.Core.CIM
{
  /// <summary>A TIN attribute renderer is an abstract interface for implementations that colorize a TIN based on a specified attribute. In particular, the attribute can be either one of the TIN point attributes, such as elevation, or an empty string, in which case the renderer should treat the point's Z coordinate as a function used to compute a color. Derived class includes CIMTinColorRampRenderer, CIMTinStretchRenderer, CIMTinClassBreaksRenderer, and CIMTinUniqueValueRenderer.</summary>
  /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 1.1.0</para></remarks>
  public abstract class CIMTerrainAttributeRenderer : CIMTinRenderer
  {
    #region Class Constants
    /// <summary>
    /// This class is abstract, so it has no CLSID, FromJson or Clone. Concrete subclasses provide
    /// those.
    /// </summary>
    private const string _xml_element_AttributeFieldName = @"AttributeFieldName";
    private const string _xml_element_EmbeddedDataSources = @"EmbeddedDataSources";

    // Serialization Constants
    private const string _json_property_attributeFieldName = @"attributeFieldName";
    private const string _json_property_embeddedDataSources = @"embeddedDataSources";
    #endregion

    #region Class Fields
    private string _attributeFieldName;
    private int[] _embeddedDataSources;
    #endregion

    #region CIM Property Methods

    /// <summary>Gets or sets the name of the field (column) representing the coverage tile or dataset that provides the attribute; keeping this an empty string indicates that the value is an overview of all point attributes.</summary>
    /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 1.1.0</para></remarks>
    /// <value>A string enumerating the field name or an empty string.</value>
    public string AttributeFieldName
    {
      get
      {
        return _attributeFieldName;
      }
      set
      {
        // The name is not checked against any field list. Any string, including null, is stored as
        // given.
        _attributeFieldName = value;
        RaisePropertyChanged(_xml_element_AttributeFieldName);
      }
    }

    /// <summary>Gets or sets the indices of embedded data sources.</summary>
    /// <remarks><para><b>Version introduced:</b> ArcGIS Pro 1.1.0</para></remarks>
    /// <value>An int array specifying the indices of the embedded data sources as an index into the given CIMTin embedded data source table.</value>
    public int[] EmbeddedDataSources
    {
      get
      {
        return _embeddedDataSources;
      }
      set
      {
        // The indices are not checked against the embedded data source table. The caller's array
        // is kept by reference.
        _embeddedDataSources = value;
        RaisePropertyChanged(_xml_element_EmbeddedDataSources);
      }
    }
    #endregion

    #region Protected XML Serialization Support
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        { return true; }

      if (reader.Name == _xml_element_AttributeFieldName)
      {
                _attributeFieldName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;

      }
      if (reader.Name == _xml_element_EmbeddedDataSources)
      {
        _embeddedDataSources = XmlReaderExtensions.ReadCIMSimpleArrayElement<int>(reader);
        return true;

      }
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
            base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_AttributeFieldName, _attributeFieldName, false);
      XmlWriterExtensions.WriteArrayElement<int>(writer, _xml_element_EmbeddedDataSources, _embeddedDataSources, false);

    }

    #endregion

    #region Internal JSON Serialization Support
    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_attributeFieldName, _attributeFieldName, true);
      SharedJObjectExtensions.AddSimpleArrayProperty<int>(jObject, _json_property_embeddedDataSources, _embeddedDataSources);

    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_attributeFieldName, ref _attributeFieldName);
      JsonUtils.TrySetSimpleArrayMember<int>(jObject, _json_property_embeddedDataSources, ref _embeddedDataSources);

    }
  
    #endregion

    #region Internal Binary Serialization Support
    /// <exclude />
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The field name is read before the index array, mirroring Serialize. Any fields a subclass
      // adds come after these two.
      _attributeFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _embeddedDataSources = BinaryUtil.ReadIntArray(reader);
    }

    /// <exclude />
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The writeCLSID argument is ignored and nothing is written here. The concrete subclass
      // writes its own GUID first and passes false. An extra GUID at this point would shift every
      // field after it.
      base.Serialize(writer, writeCLSID: false);

      BinaryUtil.WriteString(_attributeFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteSimpleArray(_embeddedDataSources, writer);
    }
    #endregion
  }
}
