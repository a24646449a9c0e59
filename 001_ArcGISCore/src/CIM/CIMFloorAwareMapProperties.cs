/*
 * Groups four nested settings objects for floor-aware maps: site layer, facility layer and level
 * layer properties, plus the map's default floor filter settings. It stores each as a CIM object
 * and carries them through XML, JSON and a binary stream. Every read and write method handles the
 * base class's data first and then these four objects in the same order: site, facility, level,
 * filter. Setters raise a change notification, while the readers assign fields directly and raise
 * none.
 */
using System;
using System.IO;
using System.Collections.Concurrent;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
namespace ArcGIS.Core.CIM
{
	/// <summary>
/// Properties controlling various aspects of when floor maps are shown and how they interact with the site, level, and facility maps
/// </summary>

public class CIMFloorAwareMapProperties : CIMObject
{

	#region XML Element(s)
	/// <summary>
	/// Each name is both the XML tag and the property name passed to RaisePropertyChanged, so a
	/// rename changes the stored XML as well as what listeners receive.
	/// </summary>
	private const string _xml_element_SiteLayerProperties = "SiteLayerProperties";
	private const string _xml_element_FacilityLayerProperties = "FacilityLayerProperties";
	private const string _xml_element_LevelLayerProperties = "LevelLayerProperties";
	private const string _xml_element_DefaultFloorFilterSettings = "DefaultFloorFilterSettings";
	#endregion

	#region Get & Set Properites
	#endregion

	#region Field(s)
	/// <summary>
	/// All four are references with no initializer, so they are null until set or read; a null
	/// value is passed as is to the XML, JSON and binary writers.
	/// </summary>
	private CIMSiteLayerProperties _siteLayerProperties;
	private CIMFacilityLayerProperties _facilityLayerProperties;
	private CIMLevelLayerProperties _levelLayerProperties;
	private CIMFloorFilterSettings _defaultFloorFilterSettings;
	#endregion


	#region Property(s)
	/// <summary>
	/// Properties related to when the floor map renderings appear on the map
	/// </summary>
	public CIMSiteLayerProperties SiteLayerProperties
	{
		get
		{
			return _siteLayerProperties;
		}
		set
		{
			// The value is stored without comparing it to the old one, so assigning the same
			// object again still raises a notification.
			_siteLayerProperties = value;
			RaisePropertyChanged(_xml_element_SiteLayerProperties);
		}
	}
	/// <summary>
	/// Properties related to when the floor map renderings appear on the map
	/// </summary>
	public CIMFacilityLayerProperties FacilityLayerProperties
	{
		get
		{
			return _facilityLayerProperties;
		}
		set
		{
			_facilityLayerProperties = value;
			RaisePropertyChanged(_xml_element_FacilityLayerProperties);
		}
	}
	/// <summary>
	/// Properties describing the level layer which will appear on the map when the site and/or facility renderings are displayed
	/// </summary>
	public CIMLevelLayerProperties LevelLayerProperties
	{
		get
		{
			return _levelLayerProperties;
		}
		set
		{
			_levelLayerProperties = value;
			RaisePropertyChanged(_xml_element_LevelLayerProperties);
		}
	}
	/// <summary>
	/// Defines the default floor filter settings of the map
	/// </summary>
	public CIMFloorFilterSettings DefaultFloorFilterSettings
	{
		get
		{
			return _defaultFloorFilterSettings;
		}
		set
		{
			_defaultFloorFilterSettings = value;
			RaisePropertyChanged(_xml_element_DefaultFloorFilterSettings);
		}
	}
	#endregion



	#region XML Serialization Interface Implementation
	/// <summary>
	/// Because the base class is asked first, a base element with the same tag as one of these
	/// would never reach the checks below.
	/// </summary>
	protected override bool ReadXmlElement(XmlReader reader)
	{
		if (base.ReadXmlElement(reader))
			return true;

		if (reader.Name == _xml_element_SiteLayerProperties)
		{
			_siteLayerProperties = XmlReaderExtensions.ReadCIMElement<CIMSiteLayerProperties>(reader);
			return true;
		}
		if (reader.Name == _xml_element_FacilityLayerProperties)
		{
			_facilityLayerProperties = XmlReaderExtensions.ReadCIMElement<CIMFacilityLayerProperties>(reader);
			return true;
		}
		if (reader.Name == _xml_element_LevelLayerProperties)
		{
			_levelLayerProperties = XmlReaderExtensions.ReadCIMElement<CIMLevelLayerProperties>(reader);
			return true;
		}
		if (reader.Name == _xml_element_DefaultFloorFilterSettings)
		{
			_defaultFloorFilterSettings = XmlReaderExtensions.ReadCIMElement<CIMFloorFilterSettings>(reader);
			return true;
		}
		// False tells the caller that the tag is none of the four, leaving fields read so far
		// unchanged.
		return false;
	}
	/// <summary>
	/// Base elements come first, then the four objects; the reader matches by tag name, so this
	/// order is not one it depends on.
	/// </summary>
	protected override void WriteXmlElements(XmlWriter writer)
	{
		base.WriteXmlElements(writer);

		XmlWriterExtensions.WriteElement<CIMSiteLayerProperties>(writer, _xml_element_SiteLayerProperties, SiteLayerProperties, false);
		XmlWriterExtensions.WriteElement<CIMFacilityLayerProperties>(writer, _xml_element_FacilityLayerProperties, FacilityLayerProperties, false);
		XmlWriterExtensions.WriteElement<CIMLevelLayerProperties>(writer, _xml_element_LevelLayerProperties, LevelLayerProperties, false);
		XmlWriterExtensions.WriteElement<CIMFloorFilterSettings>(writer, _xml_element_DefaultFloorFilterSettings, DefaultFloorFilterSettings, false);
	}
	#endregion

	#region JSON Serialization Interface Implementation
	#region JSON Property Name(s)
	private const string _json_property_siteLayerProperties = "siteLayerProperties";
	private const string _json_property_facilityLayerProperties = "facilityLayerProperties";
	private const string _json_property_levelLayerProperties = "levelLayerProperties";
	private const string _json_property_defaultFloorFilterSettings = "defaultFloorFilterSettings";
	#endregion JSON Property Name(s)

	/// <summary>
	/// All four values are nested CIM objects, so each goes through AddCIMObjectProperty with the
	/// caller's settings.
	/// </summary>
	internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	{
		base.Serialize(jObject, settings);
		jObject.AddCIMObjectProperty(_json_property_siteLayerProperties, _siteLayerProperties, settings);
		jObject.AddCIMObjectProperty(_json_property_facilityLayerProperties, _facilityLayerProperties, settings);
		jObject.AddCIMObjectProperty(_json_property_levelLayerProperties, _levelLayerProperties, settings);
		jObject.AddCIMObjectProperty(_json_property_defaultFloorFilterSettings, _defaultFloorFilterSettings, settings);
	}

	/// <summary>
	/// Properties are looked up by key, so their order in the JSON text does not matter; the same
	/// settings are passed down to each nested object.
	/// </summary>
	internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	{
		base.Deserialize(jObject, settings);
		JsonUtils.TrySetCIMObjectMember(jObject, _json_property_siteLayerProperties, ref _siteLayerProperties, settings);
		JsonUtils.TrySetCIMObjectMember(jObject, _json_property_facilityLayerProperties, ref _facilityLayerProperties, settings);
		JsonUtils.TrySetCIMObjectMember(jObject, _json_property_levelLayerProperties, ref _levelLayerProperties, settings);
		JsonUtils.TrySetCIMObjectMember(jObject, _json_property_defaultFloorFilterSettings, ref _defaultFloorFilterSettings, settings);
	}

	/// <summary>
	/// Creates an instance of the class from a JSON string.
	/// </summary>
	/// <param name="json">The JSON string.</param>
	/// <returns>An instance of the class.</returns>
	public static CIMFloorAwareMapProperties FromJson(string json, JsonDeserializationSettings settings = null)
	{
		return JsonUtils.FromJson<CIMFloorAwareMapProperties>(json, settings);
	}

	/// <summary>
	/// Serializes the object to a JSON string.
	/// </summary>
	/// <returns>JSON.</returns>
	public override string ToJson(JsonSerializationSettings settings = null)
	{
		return JsonUtils.ToJson(this, settings);
	}
	
	/// <summary>
	/// Creates a deep copy of the object.
	/// </summary>
	/// <returns>Copy of object.</returns>
	public CIMFloorAwareMapProperties Clone()
	{
		return ProJsonUtils.Clone<CIMFloorAwareMapProperties>(this);
	}
	#endregion JSON Serialization Interface Implementation

	#region Binary Serialization Interface Implementation
	internal static Guid CLSID { get; } = new Guid(0xFF025470, 0xDA93, 0x4D91, 0x8B, 0x1D, 0x9F, 0x05, 0xE5,
									 0xEC, 0x92, 0xCE);

	/// <summary>
	/// The binary format has no tags, so the reads here must follow the write order in Serialize
	/// exactly; reordering either side would put objects in the wrong fields.
	/// </summary>
	internal override void Deserialize(BinaryReader reader) {
		base.Deserialize(reader);
		// Each as cast yields null instead of throwing when the stored object is of a different
		// type.
		_siteLayerProperties = BinaryUtil.ReadCIMObject(reader) as CIMSiteLayerProperties;
		_facilityLayerProperties = BinaryUtil.ReadCIMObject(reader) as CIMFacilityLayerProperties;
		_levelLayerProperties = BinaryUtil.ReadCIMObject(reader) as CIMLevelLayerProperties;
		_defaultFloorFilterSettings = BinaryUtil.ReadCIMObject(reader) as CIMFloorFilterSettings;
	}

	/// <summary>
	/// Only the outermost call writes the class GUID; passing false to the base keeps it from
	/// writing a second one after this.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) {
		if (writeCLSID)
			BinaryUtil.WriteGuid(CLSID, writer);
		base.Serialize(writer, false);
		BinaryUtil.WriteCIMObject(_siteLayerProperties, writer);
		BinaryUtil.WriteCIMObject(_facilityLayerProperties, writer);
		BinaryUtil.WriteCIMObject(_levelLayerProperties, writer);
		BinaryUtil.WriteCIMObject(_defaultFloorFilterSettings, writer);
	}
	#endregion Binary Serialization Interface Implementation
}
}
