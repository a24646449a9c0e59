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
  /// Represents the configuration of Map IPS properties.
  /// </summary>
  public class CIMIPSConfiguration : CIMObject
  {
    #region Implementation


	  #region XML Serialization ivars & constants
	  /// <summary>
	  /// These names serve as both XML element names and change-notification property names.
	  /// </summary>
	  private const string _xml_element_PathSnapping = "PathSnapping";
	  private const string _xml_element_Smoothing = "Smoothing";
	  private const string _xml_element_GNSS = "GNSS";
	  private const string _xml_element_AppleIPS = "AppleIPS";

	  #endregion

	  #region JSON Serialization ivars & constants
	  private const string _json_property_pathSnapping = "pathSnapping";
	  private const string _json_property_smoothing = "smoothing";
	  private const string _json_property_gNSS = "gNSS";
	  private const string _json_property_appleIPS = "appleIPS";

	  #endregion

  
	  #region Member variables

	  /// <summary>
	  /// All four sub-configurations start as null; nothing here creates defaults for them.
	  /// </summary>
	  private CIMIPSPathSnappingConfiguration _pathSnapping;
	  private CIMIPSSmoothingConfiguration _smoothing;
	  private CIMIPSGNSSConfiguration _gNSS;
	  private CIMIPSAppleIPSConfiguration _appleIPS;

	  #endregion

	  #endregion

	  

	  #region Public properties

	  /// <summary>
	  /// Represents the settings that will control the behavior of path snapping.
	  /// </summary>
	  public CIMIPSPathSnappingConfiguration PathSnapping
	  {
	  get{return _pathSnapping;}
	  set
	  {
		_pathSnapping = value;
		// Listeners receive the XML element name as the changed property name.
		RaisePropertyChanged(_xml_element_PathSnapping);
		}
	  }

	  /// <summary>
	  /// Represents the settings used to control how a smoothened positions will be
	  /// resolved when provided with an UncertaintyContext
	  /// </summary>
	  public CIMIPSSmoothingConfiguration Smoothing
	  {
	  get{return _smoothing;}
	  set
	  {
		_smoothing = value;
		RaisePropertyChanged(_xml_element_Smoothing);
		}
	  }

	  /// <summary>
	  /// Represents the settings that control the information necessary for working with
	  /// GNSS data
	  /// </summary>
	  public CIMIPSGNSSConfiguration GNSS
	  {
	  get{return _gNSS;}
	  set
	  {
		_gNSS = value;
		RaisePropertyChanged(_xml_element_GNSS);
		}
	  }

	  /// <summary>
	  /// Represents the settings that will control the behavior of handling Apple-specific
	  /// data when working with Indoor Positioning Services
	  /// </summary>
	  public CIMIPSAppleIPSConfiguration AppleIPS
	  {
	  get{return _appleIPS;}
	  set
	  {
		_appleIPS = value;
		RaisePropertyChanged(_xml_element_AppleIPS);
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
		// Base elements are offered to the base class first; only unrecognized names fall through
		// to the checks below.
		if (base.ReadXmlElement(reader))
		  return true;

      if (reader.Name == _xml_element_PathSnapping)
      {
        // Elements are matched by name, so their order in the XML does not matter; a repeated
        // element replaces the earlier one.
        _pathSnapping = XmlReaderExtensions.ReadCIMElement<CIMIPSPathSnappingConfiguration>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Smoothing)
      {
        _smoothing = XmlReaderExtensions.ReadCIMElement<CIMIPSSmoothingConfiguration>(reader);
        return true;
      }
      if (reader.Name == _xml_element_GNSS)
      {
        _gNSS = XmlReaderExtensions.ReadCIMElement<CIMIPSGNSSConfiguration>(reader);
        return true;
      }
      if (reader.Name == _xml_element_AppleIPS)
      {
        _appleIPS = XmlReaderExtensions.ReadCIMElement<CIMIPSAppleIPSConfiguration>(reader);
        return true;
      }

		// False signals the element belongs to neither this class nor its base.
		return false;
	  }
	
	  /// <summary>
	  /// Writes the derived elements to an XML stream.
	  /// </summary>
	  protected override void WriteXmlElements(XmlWriter writer)
	  {
		// Base elements precede this class's own elements in the output.
		base.WriteXmlElements(writer);

		XmlWriterExtensions.WriteElement<CIMIPSPathSnappingConfiguration>(writer, _xml_element_PathSnapping, _pathSnapping, false);
		XmlWriterExtensions.WriteElement<CIMIPSSmoothingConfiguration>(writer, _xml_element_Smoothing, _smoothing, false);
		XmlWriterExtensions.WriteElement<CIMIPSGNSSConfiguration>(writer, _xml_element_GNSS, _gNSS, false);
		XmlWriterExtensions.WriteElement<CIMIPSAppleIPSConfiguration>(writer, _xml_element_AppleIPS, _appleIPS, false);
	  }
	  #endregion

	  #region JSON Serialization
	  /// <summary>
	  /// Writes the derived members to a JSON Object.
	  /// </summary>
	  internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	  {
		// Each sub-configuration is added under its JSON name; settings are passed down so nested
		// objects use the same options.
		base.Serialize(jObject, settings);

		// Add CIMObject properties.
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_pathSnapping, _pathSnapping, settings);
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_smoothing, _smoothing, settings);
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_gNSS, _gNSS, settings);
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_appleIPS, _appleIPS, settings);
	  }	

	  /// <summary>
	  /// Reads the derived members from a JSON Object.
	  /// </summary>
	  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	  {
		// Absent JSON properties leave the corresponding field unchanged.
		base.Deserialize(jObject, settings);

		// CIMObject members.
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMIPSPathSnappingConfiguration>(jObject, _json_property_pathSnapping, ref _pathSnapping, settings);
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMIPSSmoothingConfiguration>(jObject, _json_property_smoothing, ref _smoothing, settings);
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMIPSGNSSConfiguration>(jObject, _json_property_gNSS, ref _gNSS, settings);
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMIPSAppleIPSConfiguration>(jObject, _json_property_appleIPS, ref _appleIPS, settings);
	  }
	  public static new CIMIPSConfiguration FromJson(string json, JsonDeserializationSettings settings = null)
	  {
		  return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMIPSConfiguration>(json, settings);
		}

	  public override string ToJson(JsonSerializationSettings settings = null)
	  {
	    return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
	  }

	  /// <summary>
	  /// Clone is a deep copy made by a JSON round trip.
	  /// </summary>
	  public new CIMIPSConfiguration Clone()
	  {
	    return ProJsonUtils.Clone<CIMIPSConfiguration>(this);
	  }
	  #endregion

	  #region Binary Serialization

	  // Binary Serialization ID
	  internal static Guid CLSID { get; } = new Guid(3461943320u, 4004, 17436, 141, 44, 60, 248, 239, 209, 95, 164);

	  /// <summary>
	  /// Reads the derived members of this object from a binary reader.
	  /// </summary>
	  internal override void Deserialize(BinaryReader reader)
	  {
		// Members are read in the same fixed order they are written; any change to either method
		// must be mirrored in the other.
		base.Deserialize(reader);

		_pathSnapping = BinaryUtil.ReadCIMObject(reader) as CIMIPSPathSnappingConfiguration;
		_smoothing = BinaryUtil.ReadCIMObject(reader) as CIMIPSSmoothingConfiguration;
		_gNSS = BinaryUtil.ReadCIMObject(reader) as CIMIPSGNSSConfiguration;
		// A mismatched object type in the stream yields null through the as cast.
		_appleIPS = BinaryUtil.ReadCIMObject(reader) as CIMIPSAppleIPSConfiguration;
	  }
	  
	  /// <summary>
	  /// Writes the derived members of this object to a binary writer.
	  /// </summary>
	  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
	  {
		// The type ID is written at most once; the base is told not to write its own.
		if (writeCLSID)
		  BinaryUtil.WriteGuid(CLSID, writer);
		base.Serialize(writer, false);

		BinaryUtil.WriteCIMObject(_pathSnapping, writer);
		BinaryUtil.WriteCIMObject(_smoothing, writer);
		BinaryUtil.WriteCIMObject(_gNSS, writer);
		BinaryUtil.WriteCIMObject(_appleIPS, writer);
	  }
	  #endregion
	  #endregion
	}
}
