using System;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Time display settings of a map.
	/// </summary>
	public class CIMMapTimeDisplay : CIMObject
	{
		#region protected

		#region overriden from XmlSerializableObject
		/// <summary>
		/// Check the reader for data that matches known members for this class type.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns><b>true</b> if a known member is found, <b>false</b> if not.
		/// If the node is not handled then the base class XmlReadElement should be called.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base-class elements are tried first, so a member element sharing a name with a base
			// element would never reach the checks below.
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_CurrentTimeExtent)
			{
				// Each matched element is consumed here and true tells the caller not to skip it;
				// an element missing from the document leaves its field at its current value.
				_currentTimeExtent = reader.ReadExternalElement<TimeExtent>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultTimeInterval)
			{
				_defaultTimeInterval = reader.ReadBasicElement<System.Double>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultTimeIntervalUnits)
			{
				_defaultTimeIntervalUnits = reader.ReadBasicElement<esriTimeUnits>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultTimeWindow)
			{
				_defaultTimeWindow = reader.ReadBasicElement<System.Double>();
				return true;
			}
			if (reader.Name == _xml_element_FullTimeExtent)
			{
				_fullTimeExtent = reader.ReadExternalElement<TimeExtent>();
				return true;
			}
			if (reader.Name == _xml_element_TimeReference)
			{
				_timeReference = reader.ReadExternalElement<TimeReference>();
				return true;
			}
			if (reader.Name == _xml_element_TimeValue)
			{
				_timeValue = reader.ReadExternalElement<TimeValue>();
				return true;
			}
			if (reader.Name == _xml_element_HasLiveData)
			{
				_hasLiveData = reader.ReadBasicElement<System.Boolean>();
				return true;
			}
			if (reader.Name == _xml_element_TimeRelation)
			{
				_timeRelation = reader.ReadBasicElement<esriTimeRelation>();
				return true;
			}
			if (reader.Name == _xml_element_UniqueTimes)
			{
				// An absent UniqueTimes element leaves the array as it was, which for a new
				// instance is null rather than empty.
				_uniqueTimes = reader.ReadCIMSimpleArrayElement<System.Double>();
				return true;
			}
			if (reader.Name == _xml_element_DisplayDatesInMapTimeZone)
			{
				_displayDatesInMapTimeZone = reader.ReadBasicElement<System.Boolean>();
				return true;
			}
			// Returning false hands an unknown element back to the caller, so new elements can
			// appear in older documents without failing the read.
			return false;
		}

		/// <summary>
		/// Write the class members to xml.
		/// </summary>
		/// <param name="writer">The <see cref="System.Xml.XmlWriter"/> to which you want to write.</param>
		/// <remarks>The base class method should always be called.</remarks>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written before this class's elements, matching the order the
			// reader tries them in.
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_CurrentTimeExtent, _currentTimeExtent, false);
			writer.WriteElement(_xml_element_DefaultTimeInterval, _defaultTimeInterval, false);
			writer.WriteElement(_xml_element_DefaultTimeIntervalUnits, _defaultTimeIntervalUnits, false);
			writer.WriteElement(_xml_element_DefaultTimeWindow, _defaultTimeWindow, false);
			writer.WriteElement(_xml_element_FullTimeExtent, _fullTimeExtent, false);
			writer.WriteElement(_xml_element_TimeReference, _timeReference, false);
			writer.WriteElement(_xml_element_TimeValue, _timeValue, false);
			writer.WriteElement(_xml_element_HasLiveData, _hasLiveData, false);
			writer.WriteElement(_xml_element_TimeRelation, _timeRelation, false);
			// The unique times go out as an array element and are read back with the simple-array
			// reader, so the two calls must stay paired.
			writer.WriteArrayElement(_xml_element_UniqueTimes, _uniqueTimes, false);
			writer.WriteElement(_xml_element_DisplayDatesInMapTimeZone, _displayDatesInMapTimeZone, false);
		}
		#endregion overriden from XmlSerializableObject

		#region overriden from JsonSerializationBase
		/// <summary>
		/// Serialize the object to a json JObject.
		/// </summary>
		/// <param name="jObject">The root json JObject object to which this object will be serialized.</param>
		/// <param name="settings">The JsonSerializationSettings used for serialization.</param>
		/// <remarks>This method is not meant to be called directly. The base class implementation should
		/// always be called.</remarks>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{ 
			// Base properties are added first so that the base class and this class share one
			// JObject.
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_currentTimeExtent, _currentTimeExtent, settings);
			// The 0.0 passed here is the default for the defaulting helper; whether a zero
			// interval is left out depends on the settings passed in.
			jObject.AddValueProperty(_json_property_defaultTimeInterval, _defaultTimeInterval, 0.0, settings);
			// Enum values are stored by name, and TrySetEnumMember reads them back by name, so
			// renaming an enum member breaks existing JSON.
			jObject[_json_property_defaultTimeIntervalUnits] = _defaultTimeIntervalUnits.ToString();
			jObject.AddValueProperty(_json_property_defaultTimeWindow, _defaultTimeWindow, 0.0, settings);
			jObject.AddCIMObjectProperty(_json_property_fullTimeExtent, _fullTimeExtent, settings);
			jObject.AddCIMObjectProperty(_json_property_timeReference, _timeReference, settings);
			jObject.AddCIMObjectProperty(_json_property_timeValue, _timeValue, settings);
			jObject.AddValueProperty(_json_property_hasLiveData, _hasLiveData, false, settings);
			// The relation is also stored as a name, unlike the binary form, which stores the
			// integer value.
			jObject[_json_property_timeRelation] = _timeRelation.ToString();
			jObject.AddSimpleArrayProperty<double>(_json_property_uniqueTimes, _uniqueTimes);
			jObject.AddValueProperty(_json_property_displayDatesInMapTimeZone, _displayDatesInMapTimeZone, false, settings);
		}

		/// <summary>
		/// Populate the object from a json JObject.
		/// </summary>
		/// <param name="jObject">The json JObject object to populate this object.</param>
		/// <param name="settings">The JsonDeserializationSettings used for the deserialization.</param>
		/// <remarks>This method is not meant to be called directly. The base class implementation should
		/// always be called.</remarks>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{ 
			// Each TrySet call assigns only when its property is present, so a partial JSON object
			// keeps the current values for the missing members.
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember<TimeExtent>(_json_property_currentTimeExtent, ref _currentTimeExtent, settings);
			jObject.TrySetSimpleMember<double>(_json_property_defaultTimeInterval, ref _defaultTimeInterval);
			jObject.TrySetEnumMember<esriTimeUnits>(_json_property_defaultTimeIntervalUnits, ref _defaultTimeIntervalUnits);
			jObject.TrySetSimpleMember<double>(_json_property_defaultTimeWindow, ref _defaultTimeWindow);
			jObject.TrySetCIMObjectMember<TimeExtent>(_json_property_fullTimeExtent, ref _fullTimeExtent, settings);
			jObject.TrySetCIMObjectMember<TimeReference>(_json_property_timeReference, ref _timeReference, settings);
			jObject.TrySetCIMObjectMember<TimeValue>(_json_property_timeValue, ref _timeValue, settings);
			jObject.TrySetSimpleMember<bool>(_json_property_hasLiveData, ref _hasLiveData);
			jObject.TrySetEnumMember<esriTimeRelation>(_json_property_timeRelation, ref _timeRelation);
			jObject.TrySetSimpleArrayMember<double>(_json_property_uniqueTimes, ref _uniqueTimes);
			jObject.TrySetSimpleMember<bool>(_json_property_displayDatesInMapTimeZone, ref _displayDatesInMapTimeZone);
		}
		#endregion overriden from JsonSerializationBase
		#endregion protected

		#region public

		#region static
		/// <summary>
		/// Deserialize a json string to a CIMMapTimeDisplay object.
		/// </summary>
		/// <param name="json">The string to be deserialized.</param>
		/// <param name="settings">Optional JsonDeserializationSettings.</param>
		/// <returns>The deserialized CIMMapTimeDisplay.</returns>
		/// <remarks>If json is corrupt, any populated members will be left as they currently are, in other words no rollback.</remarks>
		public static CIMMapTimeDisplay FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Members filled before a failure stay set, because nothing here rolls them back.
			return JsonUtils.FromJson<CIMMapTimeDisplay>(json, settings);
		}

		/// <summary>
		/// CLSID for CIMMapTimeDisplay
		/// </summary>
		internal static new readonly Guid CLSID = new Guid("4c978766-e99b-47d6-b266-e3fbb75152ff");
		#endregion static

		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CIMMapTimeDisplay"/> class.
		/// </summary>
		public CIMMapTimeDisplay()
		{
		}
		#endregion constructor

		#region overriden from CIMObject
		/// <summary>
		/// Deserialize the data of this object from a BinaryReader.
		/// </summary>
		/// <param name="reader">The BinaryReader to use</param>
		internal override void Deserialize(BinaryReader reader)
		{
			// The read order must match Serialize(BinaryWriter) field for field, since the stream
			// carries no names; swapping two lines shifts every later value.
			base.Deserialize(reader);
			// A stored object of another type becomes null through the as cast instead of
			// throwing.
			_currentTimeExtent = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.TimeExtent;
			_defaultTimeInterval = reader.ReadDouble();
			// Enums are read back as raw Int32 values, so renumbering an enum member changes the
			// meaning of existing binary data.
			_defaultTimeIntervalUnits = (ArcGIS.Core.CIM.esriTimeUnits)reader.ReadInt32();
			_defaultTimeWindow = reader.ReadDouble();
			_fullTimeExtent = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.TimeExtent;
			_timeReference = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.TimeReference;
			_timeValue = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.TimeValue;
			// The hasLiveData flag uses the variant-bool helper on both sides rather than a plain
			// bool write.
			_hasLiveData = BinaryUtil.ReadVariantBool(reader, true);
			_timeRelation = (ArcGIS.Core.CIM.esriTimeRelation)reader.ReadInt32();
			_uniqueTimes = BinaryUtil.ReadDoubleArray(reader);
			_displayDatesInMapTimeZone = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// Serialize data to a BinaryWriter
		/// </summary>
		/// <param name="writer">The BinaryWriter to use</param>
		/// <param name="writeCLSID">True to write out a GUID ID for this object. This is an internal method - setting the value for this parameter to false is likely an error.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is written only by the outermost call, and the base is told to skip its own
			// GUID, so the stream holds one identifier ahead of this object's data.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_currentTimeExtent, writer);
			// Doubles and Int32 enum values go out at fixed width, which keeps them in step with
			// ReadDouble and ReadInt32 in Deserialize.
			writer.Write(_defaultTimeInterval);
			writer.Write(Convert.ToInt32(_defaultTimeIntervalUnits));
			writer.Write(_defaultTimeWindow);
			BinaryUtil.WriteCIMObject(_fullTimeExtent, writer);
			BinaryUtil.WriteCIMObject(_timeReference, writer);
			BinaryUtil.WriteCIMObject(_timeValue, writer);
			BinaryUtil.WriteVariantBool(_hasLiveData, writer);
			writer.Write(Convert.ToInt32(_timeRelation));
			BinaryUtil.WriteSimpleArray(_uniqueTimes, writer);
			BinaryUtil.WriteVariantBool(_displayDatesInMapTimeZone, writer);
		}
		#endregion overriden from CIMObject

		#region overrides of JsonSerializationBase
		/// <summary>
		/// Serialize the object into a json string.
		/// </summary>
		/// <param name="settings">Optional JsonSerializationSettings.</param>
		/// <returns>The serialized json string.</returns>
		/// <remarks>If any errors occur during serialization, null is returned.</remarks>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Errors during serialization give null rather than an exception.
			return JsonUtils.ToJson(this, settings);
		}
		#endregion overrides of JsonSerializationBase

		/// <summary>
		/// Performs a deep copy operation on a <see cref="ArcGIS.Core.CIM.CIMMapTimeDisplay"/> object.
		/// </summary>
		/// <returns>A deep copy of this object.</returns>
		public CIMMapTimeDisplay Clone()
		{
			// The copy is made through JSON, so only state that survives a JSON round trip is
			// carried into the clone.
			return ProJsonUtils.Clone<CIMMapTimeDisplay>(this);
		}

		#endregion public

		#region members

		#region xml serialization vars
		/// <summary>
		/// These names serve as XML element names and also as the property-changed names raised by
		/// the setters below.
		/// </summary>
		private const string _xml_element_CurrentTimeExtent = "CurrentTimeExtent";
		private const string _xml_element_DefaultTimeInterval = "DefaultTimeInterval";
		private const string _xml_element_DefaultTimeIntervalUnits = "DefaultTimeIntervalUnits";
		private const string _xml_element_DefaultTimeWindow = "DefaultTimeWindow";
		private const string _xml_element_FullTimeExtent = "FullTimeExtent";
		private const string _xml_element_TimeReference = "TimeReference";
		private const string _xml_element_TimeValue = "TimeValue";
		private const string _xml_element_HasLiveData = "HasLiveData";
		private const string _xml_element_TimeRelation = "TimeRelation";
		private const string _xml_element_UniqueTimes = "UniqueTimes";
		private const string _xml_element_DisplayDatesInMapTimeZone = "DisplayDatesInMapTimeZone";
		#endregion xml serialization vars
		#region json serialization vars
		/// <summary>
		/// JSON property names are camel-cased and kept apart from the XML names; changing either
		/// set breaks documents already stored in that format.
		/// </summary>
		private const string _json_property_currentTimeExtent = "currentTimeExtent";
		private const string _json_property_defaultTimeInterval = "defaultTimeInterval";
		private const string _json_property_defaultTimeIntervalUnits = "defaultTimeIntervalUnits";
		private const string _json_property_defaultTimeWindow = "defaultTimeWindow";
		private const string _json_property_fullTimeExtent = "fullTimeExtent";
		private const string _json_property_timeReference = "timeReference";
		private const string _json_property_timeValue = "timeValue";
		private const string _json_property_hasLiveData = "hasLiveData";
		private const string _json_property_timeRelation = "timeRelation";
		private const string _json_property_uniqueTimes = "uniqueTimes";
		private const string _json_property_displayDatesInMapTimeZone = "displayDatesInMapTimeZone";
		#endregion json serialization vars
		#region properties

		/// <summary>
		/// A temporal subset of the full extent of the data in each layer in the map. 
		/// </summary>
		public TimeExtent CurrentTimeExtent
		{
			get { return _currentTimeExtent; }
			set
			{
				// The setters assign without any checks, so null extents and out-of-range values
				// are accepted and only reported through the change notification.
				_currentTimeExtent = value;
				RaisePropertyChanged(_xml_element_CurrentTimeExtent);
			}
		}
		/// <summary>
		/// The default time interval.
		/// </summary>
		public double DefaultTimeInterval
		{
			get { return _defaultTimeInterval; }
			set
			{
				_defaultTimeInterval = value;
				RaisePropertyChanged(_xml_element_DefaultTimeInterval);
			}
		}
		/// <summary>
		/// The unit of measurement for the default time interval.
		/// </summary>
		public esriTimeUnits DefaultTimeIntervalUnits
		{
			get { return _defaultTimeIntervalUnits; }
			set
			{
				_defaultTimeIntervalUnits = value;
				RaisePropertyChanged(_xml_element_DefaultTimeIntervalUnits);
			}
		}
		/// <summary>
		/// The width of the time window used for time filtering.
		/// </summary>
		public double DefaultTimeWindow
		{
			get { return _defaultTimeWindow; }
			set
			{
				_defaultTimeWindow = value;
				RaisePropertyChanged(_xml_element_DefaultTimeWindow);
			}
		}
		/// <summary>
		/// Gets the full extent of all time-based data in the map. This is the overall time extent within which you can set the value of the <see cref="CurrentTimeExtent"/> object.
		/// </summary>
		public TimeExtent FullTimeExtent
		{
			get { return _fullTimeExtent; }
			set
			{
				_fullTimeExtent = value;
				RaisePropertyChanged(_xml_element_FullTimeExtent);
			}
		}
		/// <summary>
		/// Gets the default time reference for the map.
		/// </summary>
		public TimeReference TimeReference
		{
			get { return _timeReference; }
			set
			{
				_timeReference = value;
				RaisePropertyChanged(_xml_element_TimeReference);
			}
		}
		/// <summary>
		/// The timestamp, or point in time, assigned as the current time.
		/// </summary>
		public TimeValue TimeValue
		{
			get { return _timeValue; }
			set
			{
				_timeValue = value;
				RaisePropertyChanged(_xml_element_TimeValue);
			}
		}
		/// <summary>
		/// Indicates whether the map has at least one layer referencing live data.
		/// </summary>
		public bool HasLiveData
		{
			get { return _hasLiveData; }
			set
			{
				_hasLiveData = value;
				RaisePropertyChanged(_xml_element_HasLiveData);
			}
		}
		/// <summary>
		/// The time relation used for time filtering.
		/// </summary>
		public esriTimeRelation TimeRelation
		{
			get { return _timeRelation; }
			set
			{
				_timeRelation = value;
				RaisePropertyChanged(_xml_element_TimeRelation);
			}
		}
		/// <summary>
		/// An array of Julian dates representing unique points in time.
		/// </summary>
		public double[] UniqueTimes
		{
			get { return _uniqueTimes; }
			set
			{
				_uniqueTimes = value;
				RaisePropertyChanged(_xml_element_UniqueTimes);
			}
		}
		/// <summary>
		/// A flag for determining how date time values are set.
		/// </summary>
		public bool DisplayDatesInMapTimeZone
		{
			get { return _displayDatesInMapTimeZone; }
			set
			{
				_displayDatesInMapTimeZone = value;
				RaisePropertyChanged(_xml_element_DisplayDatesInMapTimeZone);
			}
		}
		#endregion properties

		#region fields
		private ArcGIS.Core.CIM.TimeExtent _currentTimeExtent;
		private double _defaultTimeInterval;
		private ArcGIS.Core.CIM.esriTimeUnits _defaultTimeIntervalUnits;
		private double _defaultTimeWindow;
		private ArcGIS.Core.CIM.TimeExtent _fullTimeExtent;
		private ArcGIS.Core.CIM.TimeReference _timeReference;
		private ArcGIS.Core.CIM.TimeValue _timeValue;
		private bool _hasLiveData = false;
		private ArcGIS.Core.CIM.esriTimeRelation _timeRelation;
		/// <summary>
		/// The field starts as null, and getters hand out the stored array itself, so a caller that
		/// changes its elements raises no change notification.
		/// </summary>
		private System.Double[] _uniqueTimes;
		private bool _displayDatesInMapTimeZone = false;
		#endregion fields
		#endregion members
	}
}
