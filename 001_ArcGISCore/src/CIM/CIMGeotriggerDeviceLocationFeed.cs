using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
	// ======================================================================
	/// <summary>
	/// 
	/// Geotrigger feed configuration for the data source of a device location
	/// </summary>
	public class CIMGeotriggerDeviceLocationFeed : CIMGeotriggerFeed
	{
		#region Static Constructor
		/// <summary>
		/// Binary type identifier for this feed; it is written only when the caller asks for it,
		/// and must not change once data exists.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid("e7fe9381-abbc-4899-99ac-fbc422aa7b35");
		#endregion

		#region Xml constants
		private const string _xml_element_FilterExpression = "FilterExpression";
		#endregion

		#region Json constants
		private const string _json_property_filterExpression = "filterExpression";
		#endregion

		#region Member Variables
		/// <summary>
		/// Held as a nested CIM object, so XML, JSON and binary all save it through the
		/// object-aware helpers rather than as a simple value.
		/// </summary>
		private CIMExpressionInfo _filterExpression;
		#endregion

		#region Properties

		/// <summary>
		/// <para>Expression used to filter device locations.</para>
		/// </summary>
		public CIMExpressionInfo FilterExpression
		{
			get { return _filterExpression; }
			set
			{
				// Stores the given reference without copying it; changes made later inside the
				// expression object raise no notification from this feed.
				_filterExpression = value;
				RaisePropertyChanged(_xml_element_FilterExpression);
			}
		}
		#endregion

		#region Read Xml

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_FilterExpression)
			{
				// Reads the nested element as a full CIMExpressionInfo, including whatever the
				// base class of that object reads.
				_filterExpression = reader.ReadCIMElement<CIMExpressionInfo>();
				return true;
			}
			return false;
		}
		#endregion

		#region Write Xml

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_FilterExpression, _filterExpression);
		}
		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_filterExpression, _filterExpression, settings);
		}
		#endregion

		#region Json Deserialization
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember(_json_property_filterExpression, ref _filterExpression, settings);
		}
		#endregion

		#region Json FromJson
		/// <summary>
		/// Creates a instance of CIMGeotriggerDeviceLocationFeed class from its JSON representation
		/// <para><see cref="CIMGeotriggerDeviceLocationFeed"/> class, <seealso cref="JsonDeserializationSettings"/></para>
		/// <para>See SDKHelp for an example of how to manually deserialize a list of objects.</para>
		/// </summary>
		/// <param name="json">A Json string representation of CIMGeotriggerDeviceLocationFeed</param>
		/// <param name="settings">Additional deserialization-specific settings</param>
		/// <returns>
		/// The class instance
		/// </returns>
		public static CIMGeotriggerDeviceLocationFeed FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGeotriggerDeviceLocationFeed>(json, settings);
		}
		#endregion

		#region Json ToJson
		/// <summary>
		/// Returns a JSON representation of an instance of the CIMGeotriggerDeviceLocationFeed class
		/// <para><see cref="CIMGeotriggerDeviceLocationFeed"/> class, <seealso cref="JsonSerializationSettings"/></para>
		/// <para>See SDKHelp for an example of how to manually serialize a list of objects.</para>
		/// </summary>
		/// <param name="settings">Additional serialization-specific settings</param>
		/// <returns>
		/// JSON representation of CIMGeotriggerDeviceLocationFeed class object
		/// </returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion

		#region Clone
		/// <summary>
		/// Returns a clone3 of the specified CIMGeotriggerDeviceLocationFeed object
		/// <para><see cref="CIMGeotriggerDeviceLocationFeed"/> class</para>
		/// </summary>
		/// <returns>
		/// Returns a new object that is a clone of this instance.
		/// </returns>
		public CIMGeotriggerDeviceLocationFeed Clone()
		{
			return ProJsonUtils.Clone< CIMGeotriggerDeviceLocationFeed>(this);
		}
		#endregion
		#region Binary Read
		/// <exclude />
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The "as" cast leaves the field null when the stored object is missing or of another
			// type, so callers must allow for a null filter.
			_filterExpression = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
		}
		#endregion

		#region Binary Write
		/// <exclude />
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			// Fields from CIMGeotriggerFeed are written first, and Deserialize reads the base
			// first for the same reason.
			base.Serialize(writer, false);
			// Writes the nested object through WriteCIMObject, which ReadCIMObject reads back into
			// an object.
			BinaryUtil.WriteCIMObject(_filterExpression, writer);
		}
		#endregion
	}
}
