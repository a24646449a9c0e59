using System;
using System.IO;
using System.Linq;
using System.Collections.Concurrent;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Xml.Schema;
using ArcGIS.Core.Internal.CIM;
namespace ArcGIS.Core.CIM
{
/// <summary>
/// Class defining the settings for a Fence Geotrigger.
/// </summary>
/// <remarks>An instance of the CIMFenceGeotrigger class defines a special type of <see cref="T:ArcGIS.Core.CIM.CIMGeotrigger" /> referred to as a Fence Geotrigger.
///<para>It contains settings that are unique to a Fence Geotrigger including whether the Geotrigger fires upon entering/exiting the fence, a <see cref="T:ArcGIS.Core.CIM.CIMGeotriggerFeed" /> that defines a related GIS dataset, and fence-specific settings such as the distance buffer to use around the fence, and the fence shape type.
///</para><para>
///See <see cref="T:ArcGIS.Core.CIM.CIMGeotrigger" /> for more information.
///</para></remarks>

public class CIMFenceGeotrigger : CIMGeotrigger
{

	#region XML Element(s)
	/// <summary>
	/// Element names double as the property-change names raised by the setters, so renaming one
	/// changes both the XML tag and the notification name.
	/// </summary>
	private const string _xml_element_Feed = "Feed";
	private const string _xml_element_FenceNotificationRule = "FenceNotificationRule";
	private const string _xml_element_FeedAccuracyMode = "FeedAccuracyMode";
	private const string _xml_element_EnterExitRule = "EnterExitRule";
	private const string _xml_element_FenceParameters = "FenceParameters";
	private const string _xml_element_NotificationOptions = "NotificationOptions";
	#endregion

	#region Get & Set Properites
	#endregion

	#region Field(s)
	private CIMGeotriggerFeed _feed;
	/// <summary>
	/// The default applies only to instances built in code; JSON and XML readers overwrite it only
	/// when the element or property is present, while binary reading always overwrites it.
	/// </summary>
	private GeoFenceNotificationRule _fenceNotificationRule = GeoFenceNotificationRule.EnterOrExit;
	private GeotriggerAccuracyMode _feedAccuracyMode;
	private GeoFenceEnterExitRule _enterExitRule;
	private CIMGeotriggerFenceParameters _fenceParameters;
	private CIMGeotriggerNotificationProperties _notificationOptions;
	#endregion


	#region Property(s)
	/// <summary>
	/// The alerting feed for this Geotrigger.
	/// </summary>
	/// <remarks>A Geotrigger Feed defines the alerting dataset for a Geotrigger, as well as the actions of the Geotrigger against features within that dataset.
	/// </remarks>
	public CIMGeotriggerFeed Feed
	{
		get
		{
			return _feed;
		}
		set
		{
			_feed = value;
			RaisePropertyChanged(_xml_element_Feed);
		}
	}
	/// <summary>
	/// Specifies the action that will trigger this Geotrigger.
	/// </summary>
	/// <remarks>Specifies the action that will trigger this Geotrigger.</remarks>
	public GeoFenceNotificationRule FenceNotificationRule
	{
		get
		{
			return _fenceNotificationRule;
		}
		set
		{
			_fenceNotificationRule = value;
			RaisePropertyChanged(_xml_element_FenceNotificationRule);
		}
	}
	/// <summary>
	/// The desired accuracy of target feature geometry for detecting feature notification triggers.
	/// </summary>
	/// <remarks>When reviewing features to determine if a trigger has occurred in this Geotrigger's associated <see cref="P:ArcGIS.Core.CIM.CIMFenceGeotrigger.Feed" />, this rule defines the degree of resolution to be used.
	///<para>A higher resolution (for example, generalized) will reduce the number of calculations, and therefore improve performance.
	///</para><para>For example, a Geotrigger on a point feature class will first check whether a given event point is outside of the Fence's extent, then whether it is within the distance buffer of the Fence.
	///</para><para>By setting this property to <see cref="F:ArcGIS.Core.CIM.GeotriggerAccuracyMode.Generalized" />, the Geotrigger will no longer check whether the feature is outside the Fence's extent nor within the distance buffer, instead returning all features (the entire feature class) as a trigger.
	///</para><para>Note that this property also serves to further limit the features that are resolved - a feature must be triggered at the level of the specified detail, and also meet other requirements of the Geotrigger (such as a Filter Query).
	///</para></remarks>
	public GeotriggerAccuracyMode FeedAccuracyMode
	{
		get
		{
			return _feedAccuracyMode;
		}
		set
		{
			_feedAccuracyMode = value;
			RaisePropertyChanged(_xml_element_FeedAccuracyMode);
		}
	}
	/// <summary>
	/// Defines when the Geotrigger's event will fire, based on the Geotrigger's <see cref="P:ArcGIS.Core.CIM.CIMGeotrigger.NotificationStatus" />.
	/// </summary>
	public GeoFenceEnterExitRule EnterExitRule
	{
		get
		{
			return _enterExitRule;
		}
		set
		{
			_enterExitRule = value;
			RaisePropertyChanged(_xml_element_EnterExitRule);
		}
	}
	/// <summary>
	/// The various settings constituting this Geotrigger's definition in the <see cref="T:ArcGIS.Core.Geotriggers.GeotriggerService" />.
	/// </summary>
	public CIMGeotriggerFenceParameters FenceParameters
	{
		get
		{
			return _fenceParameters;
		}
		set
		{
			_fenceParameters = value;
			RaisePropertyChanged(_xml_element_FenceParameters);
		}
	}
	/// <summary>
	/// Settings for this Geotrigger's associated <see cref="P:ArcGIS.Core.CIM.CIMFenceGeotrigger.Feed" />'s data.
	/// </summary>
	/// <remarks>This property defines settings for including additional data in this Geotrigger's alerts, including including additional fields from the <see cref="P:ArcGIS.Core.CIM.CIMFenceGeotrigger.Feed" />, appending geometries, specifying spatial references for this data, and changing the webhook routing method.
	///<para>See <see cref="T:ArcGIS.Core.CIM.CIMGeotriggerNotificationProperties" /> for more information.
	///</para></remarks>
	public CIMGeotriggerNotificationProperties NotificationOptions
	{
		get
		{
			return _notificationOptions;
		}
		set
		{
			_notificationOptions = value;
			RaisePropertyChanged(_xml_element_NotificationOptions);
		}
	}
	#endregion



	#region XML Serialization Interface Implementation
	protected override bool ReadXmlElement(XmlReader reader)
	{
		// The base class gets first refusal on each element; returning false tells the caller the
		// element belongs to neither level.
		if (base.ReadXmlElement(reader))
			return true;

		if (reader.Name == _xml_element_Feed)
		{
			_feed = XmlReaderExtensions.ReadCIMElement<CIMGeotriggerFeed>(reader);
			return true;
		}
		if (reader.Name == _xml_element_FenceNotificationRule)
		{
			_fenceNotificationRule = XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.GeoFenceNotificationRule>(reader);
			return true;
		}
		if (reader.Name == _xml_element_FeedAccuracyMode)
		{
			_feedAccuracyMode = XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.GeotriggerAccuracyMode>(reader);
			return true;
		}
		if (reader.Name == _xml_element_EnterExitRule)
		{
			_enterExitRule = XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.GeoFenceEnterExitRule>(reader);
			return true;
		}
		if (reader.Name == _xml_element_FenceParameters)
		{
			_fenceParameters = XmlReaderExtensions.ReadCIMElement<CIMGeotriggerFenceParameters>(reader);
			return true;
		}
		if (reader.Name == _xml_element_NotificationOptions)
		{
			_notificationOptions = XmlReaderExtensions.ReadCIMElement<CIMGeotriggerNotificationProperties>(reader);
			return true;
		}
		return false;
	}
	protected override void WriteXmlElements(XmlWriter writer)
	{
		// Base elements are written before this class's, matching the order the reader expects
		// when the base handles its own elements first.
		base.WriteXmlElements(writer);

		XmlWriterExtensions.WriteElement<CIMGeotriggerFeed>(writer, _xml_element_Feed, Feed, false);
		XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.GeoFenceNotificationRule>(writer, _xml_element_FenceNotificationRule, FenceNotificationRule, false);
		XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.GeotriggerAccuracyMode>(writer, _xml_element_FeedAccuracyMode, FeedAccuracyMode, false);
		XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.GeoFenceEnterExitRule>(writer, _xml_element_EnterExitRule, EnterExitRule, false);
		XmlWriterExtensions.WriteElement<CIMGeotriggerFenceParameters>(writer, _xml_element_FenceParameters, FenceParameters, false);
		XmlWriterExtensions.WriteElement<CIMGeotriggerNotificationProperties>(writer, _xml_element_NotificationOptions, NotificationOptions, false);
	}
	#endregion

	#region JSON Serialization Interface Implementation
	#region JSON Property Name(s)
	private const string _json_property_feed = "feed";
	private const string _json_property_fenceNotificationRule = "fenceNotificationRule";
	private const string _json_property_feedAccuracyMode = "feedAccuracyMode";
	private const string _json_property_enterExitRule = "enterExitRule";
	private const string _json_property_fenceParameters = "fenceParameters";
	private const string _json_property_notificationOptions = "notificationOptions";
	#endregion JSON Property Name(s)

	internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
	{
		base.Serialize(jObject, settings);
		jObject.AddCIMObjectProperty(_json_property_feed, _feed, settings);
		// Enums are stored by name, not number, so renaming an enum member breaks reading of
		// previously saved JSON while reordering members does not.
		jObject[_json_property_fenceNotificationRule] = _fenceNotificationRule.ToString();
		jObject[_json_property_feedAccuracyMode] = _feedAccuracyMode.ToString();
		jObject[_json_property_enterExitRule] = _enterExitRule.ToString();
		jObject.AddCIMObjectProperty(_json_property_fenceParameters, _fenceParameters, settings);
		jObject.AddCIMObjectProperty(_json_property_notificationOptions, _notificationOptions, settings);
	}

	internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
	{
		base.Deserialize(jObject, settings);
		// Each TrySet call leaves the field unchanged when the property is absent, so missing
		// members keep their current values.
		JsonUtils.TrySetCIMObjectMember(jObject, _json_property_feed, ref _feed, settings);
		JsonUtils.TrySetEnumMember<ArcGIS.Core.CIM.GeoFenceNotificationRule>(jObject, _json_property_fenceNotificationRule, ref _fenceNotificationRule);
		JsonUtils.TrySetEnumMember<ArcGIS.Core.CIM.GeotriggerAccuracyMode>(jObject, _json_property_feedAccuracyMode, ref _feedAccuracyMode);
		JsonUtils.TrySetEnumMember<ArcGIS.Core.CIM.GeoFenceEnterExitRule>(jObject, _json_property_enterExitRule, ref _enterExitRule);
		JsonUtils.TrySetCIMObjectMember(jObject, _json_property_fenceParameters, ref _fenceParameters, settings);
		JsonUtils.TrySetCIMObjectMember(jObject, _json_property_notificationOptions, ref _notificationOptions, settings);
	}

	/// <summary>
	/// Creates an instance of the class from a JSON string.
	/// </summary>
	/// <param name="json">The JSON string.</param>
	/// <returns>An instance of the class.</returns>
	public static CIMFenceGeotrigger FromJson(string json, JsonDeserializationSettings settings = null)
	{
		return JsonUtils.FromJson<CIMFenceGeotrigger>(json, settings);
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
	public CIMFenceGeotrigger Clone()
	{
		// The copy is made by a JSON round trip, so any field left out of Serialize and
		// Deserialize is lost in the clone.
		return ProJsonUtils.Clone<CIMFenceGeotrigger>(this);
	}
	#endregion JSON Serialization Interface Implementation

	#region Binary Serialization Interface Implementation
	/// <summary>
	/// This identifier tags the binary stream with the concrete type; changing it makes previously
	/// written binary data unreadable as this class.
	/// </summary>
	internal static Guid CLSID { get; } = new Guid(0xDDE9C37E, 0x2A78, 0x475B, 0x92, 0x38, 0xFF, 0x1F, 0x42,
									 0xC7, 0xC3, 0x39);

	internal override void Deserialize(BinaryReader reader) {
		base.Deserialize(reader);
		// A stored object of another type becomes null here through the as cast rather than
		// throwing.
		_feed = BinaryUtil.ReadCIMObject(reader) as CIMGeotriggerFeed;
		// The binary form stores enums as raw Int32 values, so here reordering enum members, not
		// renaming them, breaks stored data; an unknown number is cast through without checking.
		_fenceNotificationRule = (ArcGIS.Core.CIM.GeoFenceNotificationRule) reader.ReadInt32();
		_feedAccuracyMode = (ArcGIS.Core.CIM.GeotriggerAccuracyMode) reader.ReadInt32();
		_enterExitRule = (ArcGIS.Core.CIM.GeoFenceEnterExitRule) reader.ReadInt32();
		_fenceParameters = BinaryUtil.ReadCIMObject(reader) as CIMGeotriggerFenceParameters;
		_notificationOptions = BinaryUtil.ReadCIMObject(reader) as CIMGeotriggerNotificationProperties;
	}

	/// <summary>
	/// Field order must match Deserialize exactly, since the binary form has no names to realign
	/// fields.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) {
		if (writeCLSID)
			BinaryUtil.WriteGuid(CLSID, writer);
		// False is passed so the base does not write a second identifier; only the outermost call
		// writes one.
		base.Serialize(writer, false);
		BinaryUtil.WriteCIMObject(_feed, writer);
		writer.Write(Convert.ToInt32(_fenceNotificationRule));
		writer.Write(Convert.ToInt32(_feedAccuracyMode));
		writer.Write(Convert.ToInt32(_enterExitRule));
		BinaryUtil.WriteCIMObject(_fenceParameters, writer);
		BinaryUtil.WriteCIMObject(_notificationOptions, writer);
	}
	#endregion Binary Serialization Interface Implementation
}
}
