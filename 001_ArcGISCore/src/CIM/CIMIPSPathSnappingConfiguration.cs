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
  /// Represents the configuration options for path snapping which is used to control
  /// the location heading.
  /// </summary>
  public class CIMIPSPathSnappingConfiguration : CIMObject
  {
    #region Implementation


	  #region XML Serialization ivars & constants
	  /// <summary>
	  /// Element names double as property-changed names.
	  /// </summary>
	  private const string _xml_element_Enabled = "Enabled";
	  private const string _xml_element_Distance = "Distance";
	  private const string _xml_element_DistanceUnit = "DistanceUnit";

	  #endregion

	  #region JSON Serialization ivars & constants
	  private const string _json_property_enabled = "enabled";
	  private const string _json_property_distance = "distance";
	  private const string _json_property_distanceUnit = "distanceUnit";

	  #endregion

  
	  #region Member variables

	  private bool _enabled = true;
	  /// <summary>
	  /// Default snap distance is 5 in DistanceUnit; the same 5 appears as the JSON default in
	  /// Serialize and must change with it.
	  /// </summary>
	  private double _distance = 5;
	  /// <summary>
	  /// Null until set or loaded, so Distance has no unit unless one is assigned.
	  /// </summary>
	  private ArcGIS.Core.Geometry.LinearUnit _distanceUnit;

	  #endregion

	  #endregion

	  

	  #region Public properties

	  /// <summary>
	  /// Enables path snapping.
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

	  /// <summary>
	  /// The distance at which to trigger path snapping.
	  /// </summary>
	  public double Distance
	  {
	  get{return _distance;}
	  set
	  {
		_distance = value;
		// No range check is applied: zero or negative distances are stored as given.
		RaisePropertyChanged(_xml_element_Distance);
		}
	  }

	  /// <summary>
	  /// The distance unit used in the Distance to snap.
	  /// </summary>
	  public ArcGIS.Core.Geometry.LinearUnit DistanceUnit
	  {
	  get{return _distanceUnit;}
	  set
	  {
		_distanceUnit = value;
		RaisePropertyChanged(_xml_element_DistanceUnit);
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
        _enabled = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Distance)
      {
        // Double parsing follows the reader extension; the field keeps 5 if the element is absent.
        _distance = XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }
      if (reader.Name == _xml_element_DistanceUnit)
      {
        // The unit is read through the geometry reader because LinearUnit is not a CIM object.
        _distanceUnit = XmlReaderExtensions.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>(reader);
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

		XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_Enabled, _enabled, false);
		XmlWriterExtensions.WriteElement<double>(writer, _xml_element_Distance, _distance, false);
		// The unit is written through the geometry writer to match ReadGeometryElement.
		XmlWriterExtensions.WriteGeometryElement<ArcGIS.Core.Geometry.LinearUnit>(writer, _xml_element_DistanceUnit, _distanceUnit, false);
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
		// 5d must equal the field initializer; otherwise values may be omitted or restored
		// inconsistently on a round trip.
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_distance, _distance, 5d, settings);

		// Add external object properties.
		ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddExternalObjectProperty(jObject, _json_property_distanceUnit, _distanceUnit, settings);
	  }	

	  /// <summary>
	  /// Reads the derived members from a JSON Object.
	  /// </summary>
	  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	  {
		base.Deserialize(jObject, settings);

		// Set value type members.
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_enabled, ref _enabled);
		// An absent distance leaves 5, or the current value.
		ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_distance, ref _distance);

		// External object members.
		ProJsonUtils.TrySetExternalObjectMember<ArcGIS.Core.Geometry.LinearUnit>(jObject, _json_property_distanceUnit, ref _distanceUnit);
	  }
	  public static new CIMIPSPathSnappingConfiguration FromJson(string json, JsonDeserializationSettings settings = null)
	  {
		  return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMIPSPathSnappingConfiguration>(json, settings);
		}

	  public override string ToJson(JsonSerializationSettings settings = null)
	  {
	    return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
	  }

	  public new CIMIPSPathSnappingConfiguration Clone()
	  {
	    return ProJsonUtils.Clone<CIMIPSPathSnappingConfiguration>(this);
	  }
	  #endregion

	  #region Binary Serialization

	  // Binary Serialization ID
	  internal static Guid CLSID { get; } = new Guid(1578615419u, 53633, 17678, 129, 230, 158, 173, 217, 108, 207, 137);

	  /// <summary>
	  /// Reads the derived members of this object from a binary reader.
	  /// </summary>
	  internal override void Deserialize(BinaryReader reader)
	  {
		base.Deserialize(reader);

		_enabled = BinaryUtil.ReadVariantBool(reader, true);
		// Distance is a raw 8-byte double, positioned between the bool and the unit; this order
		// must match Serialize.
		_distance = reader.ReadDouble();
		// The unit is filled by reference into the existing field.
		BinaryUtil.ReadUnit<ArcGIS.Core.Geometry.LinearUnit>(ref _distanceUnit, reader);
	  }
	  
	  /// <summary>
	  /// Writes the derived members of this object to a binary writer.
	  /// </summary>
	  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
	  {
		if (writeCLSID)
		  BinaryUtil.WriteGuid(CLSID, writer);
		base.Serialize(writer, false);

		BinaryUtil.WriteVariantBool(_enabled, writer);
		// Written with BinaryWriter.Write(double) to pair with ReadDouble.
		writer.Write(_distance);
		BinaryUtil.WriteUnit(_distanceUnit, writer);
	  }
	  #endregion
	  #endregion
	}
}
