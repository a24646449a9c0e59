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
  /// Represents the Indoor Positioning Service Data Service configuration. This
  /// includes configuration for loading positioning providers (ex. SubMeter) and
  /// configuring how their data is loaded into the map. This option is only available
  /// for loading CPD data
  /// </summary>
  public class CIMIPSPositioningDataServiceProperties : CIMObject
  {
    #region Implementation


	  #region XML Serialization ivars & constants
	  /// <summary>
	  /// Both names are persisted and also used as change-notification names.
	  /// </summary>
	  private const string _xml_element_PortalItem = "PortalItem";
	  private const string _xml_element_WorkspaceConnection = "WorkspaceConnection";

	  #endregion

	  #region JSON Serialization ivars & constants
	  private const string _json_property_portalItem = "portalItem";
	  private const string _json_property_workspaceConnection = "workspaceConnection";

	  #endregion

  
	  #region Member variables

	  /// <summary>
	  /// Portal item and workspace connection are independent fields; nothing here stops both, or
	  /// neither, from being set.
	  /// </summary>
	  private CIMPortalItem _portalItem;
	  private CIMWorkspaceConnection _workspaceConnection;

	  #endregion

	  #endregion

	  

	  #region Public properties

	  /// <summary>
	  /// Represents the portal item used to load IPS Aware Data content.
	  /// Currently this only works with Portal, though in the future it may be extendable
	  /// to other source types that can also be represented via a Portal Item.
	  /// </summary>
	  public CIMPortalItem PortalItem
	  {
	  get{return _portalItem;}
	  set
	  {
		_portalItem = value;
		// Setting one source does not clear the other.
		RaisePropertyChanged(_xml_element_PortalItem);
		}
	  }

	  /// <summary>
	  /// Represents the source workspace connection used to load IPS Aware Data content.
	  /// </summary>
	  public CIMWorkspaceConnection WorkspaceConnection
	  {
	  get{return _workspaceConnection;}
	  set
	  {
		_workspaceConnection = value;
		RaisePropertyChanged(_xml_element_WorkspaceConnection);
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

      if (reader.Name == _xml_element_PortalItem)
      {
        // Each source is read by element name, in any order.
        _portalItem = XmlReaderExtensions.ReadCIMElement<CIMPortalItem>(reader);
        return true;
      }
      if (reader.Name == _xml_element_WorkspaceConnection)
      {
        _workspaceConnection = XmlReaderExtensions.ReadCIMElement<CIMWorkspaceConnection>(reader);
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

		// Both sources are always written, so a null one still goes to the XML writer.
		XmlWriterExtensions.WriteElement<CIMPortalItem>(writer, _xml_element_PortalItem, _portalItem, false);
		XmlWriterExtensions.WriteElement<CIMWorkspaceConnection>(writer, _xml_element_WorkspaceConnection, _workspaceConnection, false);
	  }
	  #endregion

	  #region JSON Serialization
	  /// <summary>
	  /// Writes the derived members to a JSON Object.
	  /// </summary>
	  internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	  {
		base.Serialize(jObject, settings);

		// Add CIMObject properties.
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_portalItem, _portalItem, settings);
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_workspaceConnection, _workspaceConnection, settings);
	  }	

	  /// <summary>
	  /// Reads the derived members from a JSON Object.
	  /// </summary>
	  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	  {
		// Absent properties leave the existing source unchanged instead of clearing it.
		base.Deserialize(jObject, settings);

		// CIMObject members.
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMPortalItem>(jObject, _json_property_portalItem, ref _portalItem, settings);
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMWorkspaceConnection>(jObject, _json_property_workspaceConnection, ref _workspaceConnection, settings);
	  }
	  public static new CIMIPSPositioningDataServiceProperties FromJson(string json, JsonDeserializationSettings settings = null)
	  {
		  return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMIPSPositioningDataServiceProperties>(json, settings);
		}

	  public override string ToJson(JsonSerializationSettings settings = null)
	  {
	    return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
	  }

	  /// <summary>
	  /// Clone is a deep copy through JSON, so both sources are duplicated, not shared.
	  /// </summary>
	  public new CIMIPSPositioningDataServiceProperties Clone()
	  {
	    return ProJsonUtils.Clone<CIMIPSPositioningDataServiceProperties>(this);
	  }
	  #endregion

	  #region Binary Serialization

	  // Binary Serialization ID
	  internal static Guid CLSID { get; } = new Guid(3703278765u, 6667, 16920, 179, 233, 111, 23, 222, 118, 117, 161);

	  /// <summary>
	  /// Reads the derived members of this object from a binary reader.
	  /// </summary>
	  internal override void Deserialize(BinaryReader reader)
	  {
		// The portal item is read first, then the workspace connection; this must match Serialize.
		base.Deserialize(reader);

		// An unexpected type in the stream becomes null rather than an error.
		_portalItem = BinaryUtil.ReadCIMObject(reader) as CIMPortalItem;
		_workspaceConnection = BinaryUtil.ReadCIMObject(reader) as CIMWorkspaceConnection;
	  }
	  
	  /// <summary>
	  /// Writes the derived members of this object to a binary writer.
	  /// </summary>
	  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
	  {
		// The type ID is written only by the outermost call; the base is told not to repeat it.
		if (writeCLSID)
		  BinaryUtil.WriteGuid(CLSID, writer);
		base.Serialize(writer, false);

		BinaryUtil.WriteCIMObject(_portalItem, writer);
		BinaryUtil.WriteCIMObject(_workspaceConnection, writer);
	  }
	  #endregion
	  #endregion
	}
}
