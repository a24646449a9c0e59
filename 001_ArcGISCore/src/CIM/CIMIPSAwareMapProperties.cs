using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// IPSAware Map CIM Properties
  /// </summary>
  public class CIMIPSAwareMapProperties : CIMObject
  {
    #region Implementation


	  #region XML Serialization ivars & constants
	  /// <summary>
	  /// XML element names are the persisted contract and double as the property names raised in
	  /// change notifications, so renaming one breaks both saved documents and listeners.
	  /// </summary>
	  private const string _xml_element_IPSRecordingsLayerURI = "IPSRecordingsLayerURI";
	  private const string _xml_element_IPSPositioningTableProperties = "IPSPositioningTableProperties";
	  private const string _xml_element_IPSPositioningDataServiceProperties = "IPSPositioningDataServiceProperties";
	  private const string _xml_element_IPSConfiguration = "IPSConfiguration";

	  #endregion

	  #region JSON Serialization ivars & constants
	  /// <summary>
	  /// JSON property names are stored in saved documents; changing a string here makes existing
	  /// JSON lose that member on load.
	  /// </summary>
	  private const string _json_property_iPSRecordingsLayerURI = "iPSRecordingsLayerURI";
	  private const string _json_property_iPSPositioningTableProperties = "iPSPositioningTableProperties";
	  private const string _json_property_iPSPositioningDataServiceProperties = "iPSPositioningDataServiceProperties";
	  private const string _json_property_iPSConfiguration = "iPSConfiguration";

	  #endregion

  
	  #region Member variables

	  /// <summary>
	  /// Null means no recordings layer is set.
	  /// </summary>
	  private string _iPSRecordingsLayerURI;
	  // The CIM.CIMIPSPositioningTableProperties class is marked as obsolete at 3.3.
	  // We need to use the obsolete class here to preserve serialization of it,
	  // if it already exists.
	  #pragma warning disable CS0618
	  private CIMIPSPositioningTableProperties _iPSPositioningTableProperties;
	  #pragma warning restore CS0618
	  private CIMIPSPositioningDataServiceProperties _iPSPositioningDataServiceProperties;
	  private CIMIPSConfiguration _iPSConfiguration;

	  #endregion

	  #endregion

	  

	  #region Public properties

	  /// <summary>
	  /// returns the IPS recordings are saved to. If the layer doesn't exist then an empty table will be added with that uri.
	  /// </summary>
	  public string IPSRecordingsLayerURI
	  {
	  get{return _iPSRecordingsLayerURI;}
	  set
	  {
		_iPSRecordingsLayerURI = value;
		// The notification uses the XML element name rather than nameof, so listeners must match
		// on this constant.
		RaisePropertyChanged(_xml_element_IPSRecordingsLayerURI);
		}
	  }

	  /// <summary>
	  /// Represents the Positioning Table configuration.
	  /// Deprecated at 3.3. Please use IPSPositioningDataServiceProperties instead.
	  /// </summary>
	  [Obsolete("IPSPositioningTableProperties is deprecated at 3.3. Use IPSPositioningDataServiceProperties instead")]
	  public CIMIPSPositioningTableProperties IPSPositioningTableProperties
	  {
	  get{return _iPSPositioningTableProperties;}
	  set
	  {
		_iPSPositioningTableProperties = value;
		RaisePropertyChanged(_xml_element_IPSPositioningTableProperties);
		}
	  }

	  /// <summary>
	  /// Represents the Indoor Positioning Service Data
	  /// Service configuration. This includes configuration for loading positioning
	  /// providers (ex. SubMeter) and configuring how their data is loaded into the
	  /// map. This option is only available for loading CPD data
	  /// </summary>
	  public CIMIPSPositioningDataServiceProperties IPSPositioningDataServiceProperties
	  {
	  get{return _iPSPositioningDataServiceProperties;}
	  set
	  {
		_iPSPositioningDataServiceProperties = value;
		RaisePropertyChanged(_xml_element_IPSPositioningDataServiceProperties);
		}
	  }

	  /// <summary>
	  /// Represents shared settings used by IPS Aware Map to configure data
	  /// processing, data collection, and visualization.
	  /// </summary>
	  public CIMIPSConfiguration IPSConfiguration
	  {
	  get{return _iPSConfiguration;}
	  set
	  {
		_iPSConfiguration = value;
		RaisePropertyChanged(_xml_element_IPSConfiguration);
		}
	  }

	  #endregion

	  #region Serialization
	  #region XML Serialization
	  /// <summary>
	  /// Reads the derived element from an XML stream.
	  /// </summary>
	  protected override bool ReadXmlElement(XmlReader reader)
	  {
		// The base class gets the first chance at each element; only names it declines reach the
		// checks below.
		if (base.ReadXmlElement(reader))
		  return true;

      if (reader.Name == _xml_element_IPSRecordingsLayerURI)
      {
        // Element order does not matter when reading; each element is matched by name, and a
        // repeated element overwrites the earlier value.
        _iPSRecordingsLayerURI = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_IPSPositioningTableProperties)
      {
        #pragma warning disable CS0618
        _iPSPositioningTableProperties = XmlReaderExtensions.ReadCIMElement<CIMIPSPositioningTableProperties>(reader);
        #pragma warning restore CS0618
        return true;
      }
      if (reader.Name == _xml_element_IPSPositioningDataServiceProperties)
      {
        _iPSPositioningDataServiceProperties = XmlReaderExtensions.ReadCIMElement<CIMIPSPositioningDataServiceProperties>(reader);
        return true;
      }
      if (reader.Name == _xml_element_IPSConfiguration)
      {
        _iPSConfiguration = XmlReaderExtensions.ReadCIMElement<CIMIPSConfiguration>(reader);
        return true;
      }

		// Returning false tells the caller this element is not handled here.
		return false;
	  }
	
	  /// <summary>
	  /// Writes the derived elements to an XML stream.
	  /// </summary>
	  protected override void WriteXmlElements(XmlWriter writer)
	  {
		// Base elements are written first, before this class's own elements.
		base.WriteXmlElements(writer);

		// Every member is written on each save, including the deprecated table properties, so
		// documents that still carry them keep them.
		XmlWriterExtensions.WriteElement<string>(writer, _xml_element_IPSRecordingsLayerURI, _iPSRecordingsLayerURI, false);
		#pragma warning disable CS0618
		XmlWriterExtensions.WriteElement<CIMIPSPositioningTableProperties>(writer, _xml_element_IPSPositioningTableProperties, _iPSPositioningTableProperties, false);
		#pragma warning restore CS0618
		XmlWriterExtensions.WriteElement<CIMIPSPositioningDataServiceProperties>(writer, _xml_element_IPSPositioningDataServiceProperties, _iPSPositioningDataServiceProperties, false);
		XmlWriterExtensions.WriteElement<CIMIPSConfiguration>(writer, _xml_element_IPSConfiguration, _iPSConfiguration, false);
	  }
	  #endregion

	  #region JSON Serialization
	  /// <summary>
	  /// Writes the derived members to a JSON Object.
	  /// </summary>
	  internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	  {
		base.Serialize(jObject, settings);

		// Add value type properties.
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_iPSRecordingsLayerURI, _iPSRecordingsLayerURI, true);

		// Add CIMObject properties.
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_iPSPositioningTableProperties, _iPSPositioningTableProperties, settings);
		// The deprecated table properties are written to JSON alongside the data service
		// properties; both can be present at once.
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_iPSPositioningDataServiceProperties, _iPSPositioningDataServiceProperties, settings);
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_iPSConfiguration, _iPSConfiguration, settings);
	  }	

	  /// <summary>
	  /// Reads the derived members from a JSON Object.
	  /// </summary>
	  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	  {
		// Members whose JSON property is absent keep their current value, so a fresh object keeps
		// its field initializers.
		base.Deserialize(jObject, settings);

		// Set value type members.
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_iPSRecordingsLayerURI, ref _iPSRecordingsLayerURI);

		// CIMObject members.
		#pragma warning disable CS0618
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMIPSPositioningTableProperties>(jObject, _json_property_iPSPositioningTableProperties, ref _iPSPositioningTableProperties, settings);
		#pragma warning restore CS0618
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMIPSPositioningDataServiceProperties>(jObject, _json_property_iPSPositioningDataServiceProperties, ref _iPSPositioningDataServiceProperties, settings);
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMIPSConfiguration>(jObject, _json_property_iPSConfiguration, ref _iPSConfiguration, settings);
	  }
	  /// <summary>
	  /// Hides the base FromJson so callers get this concrete type without casting.
	  /// </summary>
	  public static new CIMIPSAwareMapProperties FromJson(string json, JsonDeserializationSettings settings = null)
	  {
		  return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMIPSAwareMapProperties>(json, settings);
		}

	  public override string ToJson(JsonSerializationSettings settings = null)
	  {
	    return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
	  }

	  /// <summary>
	  /// Cloning goes through a JSON round trip, so only members handled by Serialize and
	  /// Deserialize are copied.
	  /// </summary>
	  public new CIMIPSAwareMapProperties Clone()
	  {
	    return ProJsonUtils.Clone<CIMIPSAwareMapProperties>(this);
	  }
	  #endregion

	  #region Binary Serialization

	  // Binary Serialization ID
	  internal static Guid CLSID { get; } = new Guid(2363699629u, 19912, 19871, 152, 236, 43, 64, 247, 84, 183, 248);

	  /// <summary>
	  /// Reads the derived members of this object from a binary reader.
	  /// </summary>
	  internal override void Deserialize(BinaryReader reader)
	  {
		// Binary reads are strictly positional: they must follow the exact order used in
		// Serialize, and adding or reordering a member breaks older streams.
		base.Deserialize(reader);

    _iPSRecordingsLayerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		#pragma warning disable CS0618
		// A stored object of another type becomes null through the as cast rather than throwing.
		_iPSPositioningTableProperties = BinaryUtil.ReadCIMObject(reader) as CIMIPSPositioningTableProperties;
		#pragma warning restore CS0618
		_iPSPositioningDataServiceProperties = BinaryUtil.ReadCIMObject(reader) as CIMIPSPositioningDataServiceProperties;
		_iPSConfiguration = BinaryUtil.ReadCIMObject(reader) as CIMIPSConfiguration;
	  }
	  
	  /// <summary>
	  /// Writes the derived members of this object to a binary writer.
	  /// </summary>
	  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
	  {
		// The CLSID is written only when requested; the base is called with false so the type ID
		// appears once, ahead of the base members.
		if (writeCLSID)
		  BinaryUtil.WriteGuid(CLSID, writer);
		base.Serialize(writer, false);

    // Write order here must mirror the read order in Deserialize.
    BinaryUtil.WriteString(_iPSRecordingsLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
		BinaryUtil.WriteCIMObject(_iPSPositioningTableProperties, writer);
		BinaryUtil.WriteCIMObject(_iPSPositioningDataServiceProperties, writer);
		BinaryUtil.WriteCIMObject(_iPSConfiguration, writer);
	  }
	  #endregion
	  #endregion
	}
}
