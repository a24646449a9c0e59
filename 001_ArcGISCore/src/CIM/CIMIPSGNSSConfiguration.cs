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
  /// Represents the configuration options for GPS / GNSS data
  /// </summary>
  public class CIMIPSGNSSConfiguration : CIMObject
  {
    #region Implementation


	  #region XML Serialization ivars & constants
	  /// <summary>
	  /// Element name and notification name are the same constant.
	  /// </summary>
	  private const string _xml_element_Enabled = "Enabled";

	  #endregion

	  #region JSON Serialization ivars & constants
	  private const string _json_property_enabled = "enabled";

	  #endregion

  
	  #region Member variables

	  /// <summary>
	  /// GNSS handling defaults to on for new objects and when the value is absent from JSON.
	  /// </summary>
	  private bool _enabled = true;

	  #endregion

	  #endregion

	  

	  #region Public properties

	  /// <summary>
	  /// Defines whether or not IPS Aware Map handles GPS / GNSS data.
	  /// </summary>
	  public bool Enabled
	  {
	  get{return _enabled;}
	  set
	  {
		_enabled = value;
		RaisePropertyChanged(_xml_element_Enabled);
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
		if (base.ReadXmlElement(reader))
		  return true;

      if (reader.Name == _xml_element_Enabled)
      {
        // XML Enabled replaces the default only when the element is present.
        _enabled = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }

		return false;
	  }
	
	  /// <summary>
	  /// Writes the derived elements to an XML stream.
	  /// </summary>
	  protected override void WriteXmlElements(XmlWriter writer)
	  {
		base.WriteXmlElements(writer);

		// Enabled is written even when true.
		XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_Enabled, _enabled, false);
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
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_enabled, _enabled, true, settings);
	  }	

	  /// <summary>
	  /// Reads the derived members from a JSON Object.
	  /// </summary>
	  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	  {
		base.Deserialize(jObject, settings);

		// Set value type members.
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_enabled, ref _enabled);
	  }
	  public static new CIMIPSGNSSConfiguration FromJson(string json, JsonDeserializationSettings settings = null)
	  {
		  return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMIPSGNSSConfiguration>(json, settings);
		}

	  public override string ToJson(JsonSerializationSettings settings = null)
	  {
	    return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
	  }

	  public new CIMIPSGNSSConfiguration Clone()
	  {
	    return ProJsonUtils.Clone<CIMIPSGNSSConfiguration>(this);
	  }
	  #endregion

	  #region Binary Serialization

	  // Binary Serialization ID
	  internal static Guid CLSID { get; } = new Guid(3503086477u, 14719, 18187, 137, 91, 164, 241, 27, 171, 67, 95);

	  /// <summary>
	  /// Reads the derived members of this object from a binary reader.
	  /// </summary>
	  internal override void Deserialize(BinaryReader reader)
	  {
		base.Deserialize(reader);

		// The second argument matches the field's default of true.
		_enabled = BinaryUtil.ReadVariantBool(reader, true);
	  }
	  
	  /// <summary>
	  /// Writes the derived members of this object to a binary writer.
	  /// </summary>
	  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
	  {
		if (writeCLSID)
		  BinaryUtil.WriteGuid(CLSID, writer);
		base.Serialize(writer, false);

		// Stored as a variant bool to match ReadVariantBool in Deserialize.
		BinaryUtil.WriteVariantBool(_enabled, writer);
	  }
	  #endregion
	  #endregion
	}
}
