/*
 * Defines two data classes for describing temporal data: a connection that names a workspace, a
 * dataset, the time fields, their formats and a caching mode, and a definition that says whether
 * and how time is used, through a time reference, an optional custom extent and several flags.
 * Each class keeps its state in private fields behind properties whose setters raise a change
 * notification. Each class reads and writes those fields in three formats: XML elements matched by
 * name, a Newtonsoft JObject, and a positional binary stream. Every reader and writer first
 * delegates to the base class, so base members come before this class's members. The binary writer
 * can put the class GUID in front, and it tells the base not to write its own.
 */
#nullable disable
using System;
using System.Linq;
using System.Windows;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A data connection object that provides temporal dataset information.
	/// </summary>
	public class CIMTemporalDataConnection : CIMDataConnection
	{
		#region private constants
		/// <summary>
		/// XML element names, one per field. The setters also pass them to RaisePropertyChanged,
		/// and because each one spells its property's name exactly, change notifications carry the
		/// property name; renaming a property without its constant would make the two disagree.
		/// </summary>
		private const string _xml_element_WorkspaceConnectionString = @"WorkspaceConnectionString";
		private const string _xml_element_WorkspaceFactory = @"WorkspaceFactory";
		private const string _xml_element_CustomWorkspaceFactoryCLSID = @"CustomWorkspaceFactoryCLSID";
		private const string _xml_element_Dataset = @"Dataset";
		private const string _xml_element_DatasetType = @"DatasetType";
		private const string _xml_element_TimeFieldLocaleID = @"TimeFieldLocaleID";
		private const string _xml_element_TimeFieldAmFormat = @"TimeFieldAmFormat";
		private const string _xml_element_TimeFieldPmFormat = @"TimeFieldPmFormat";
		private const string _xml_element_CachingMode = @"CachingMode";
		private const string _xml_element_StartTimeField = @"StartTimeField";
		private const string _xml_element_EndTimeField = @"EndTimeField";
		private const string _xml_element_TimeValueFormat = @"TimeValueFormat";
		private const string _xml_element_TrackIDField = @"TrackIDField";
		#endregion

		#region private properties
		/// <summary>
		/// JSON property names, the camel-case forms of the XML element names; Serialize and
		/// Deserialize must use the same constant for a field or a round trip loses it.
		/// </summary>
		private const string _json_property_workspaceConnectionString = @"workspaceConnectionString";
		private const string _json_property_workspaceFactory = @"workspaceFactory";
		private const string _json_property_customWorkspaceFactoryCLSID = @"customWorkspaceFactoryCLSID";
		private const string _json_property_dataset = @"dataset";
		private const string _json_property_datasetType = @"datasetType";
		private const string _json_property_timeFieldLocaleID = @"timeFieldLocaleID";
		private const string _json_property_timeFieldAmFormat = @"timeFieldAmFormat";
		private const string _json_property_timeFieldPmFormat = @"timeFieldPmFormat";
		private const string _json_property_cachingMode = @"cachingMode";
		private const string _json_property_startTimeField = @"startTimeField";
		private const string _json_property_endTimeField = @"endTimeField";
		private const string _json_property_timeValueFormat = @"timeValueFormat";
		private const string _json_property_trackIDField = @"trackIDField";
		/// <summary>
		/// Backing fields. The XML, JSON and binary readers assign these directly rather than going
		/// through the setters, so loading an instance raises no property-change notifications.
		/// </summary>
		private string _workspaceConnectionString;
		private WorkspaceFactory _workspaceFactory;
		private string _customWorkspaceFactoryCLSID;
		private string _dataset;
		private esriDatasetType _datasetType;
		private int _timeFieldLocaleID;
		private string _timeFieldAmFormat;
		private string _timeFieldPmFormat;
		private TemporalFeatureClassCachingMode _cachingMode;
		private string _startTimeField;
		private string _endTimeField;
		private string _timeValueFormat;
		private string _trackIDField;

		/// <summary>
		/// GUID that the binary Serialize writes ahead of the field data when writeCLSID is true;
		/// the value is fixed for the class and must not change once streams containing it exist.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("8B7760E8-2804-440E-87EB-250ED87B8AFA");
		#endregion

		#region public properties
		/// <summary>
		/// The source workspace connection string.
		/// </summary>
		public string WorkspaceConnectionString
		{
			get { return _workspaceConnectionString; }
			// Assigns first and notifies second, so a handler reading WorkspaceConnectionString
			// during the notification already sees the new value; every setter in the file follows
			// this order, and none compares old with new, so setting an unchanged value still
			// notifies.
			set { _workspaceConnectionString = value; RaisePropertyChanged(_xml_element_WorkspaceConnectionString); }
		}
		/// <summary>
		/// The specific workspace is represented as a dataset type constant.
		/// </summary>
		public WorkspaceFactory WorkspaceFactory
		{
			get { return _workspaceFactory; }
			// WorkspaceFactory is an enum: JSON stores its member name as text, while the binary
			// stream stores its plain integer value with no translation.
			set { _workspaceFactory = value; RaisePropertyChanged(_xml_element_WorkspaceFactory); }
		}
		/// <summary>
		/// The custom CLSID if the workspace type is custom.
		/// </summary>
		public string CustomWorkspaceFactoryCLSID
		{
			get { return _customWorkspaceFactoryCLSID; }
			// Kept as a string rather than a Guid, and written as a string in all three formats,
			// so no format checks that it holds a well-formed GUID.
			set { _customWorkspaceFactoryCLSID = value; RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID); }
		}
		/// <summary>
		/// The dataset name.
		/// </summary>
		public string Dataset
		{
			get { return _dataset; }
			set { _dataset = value; RaisePropertyChanged(_xml_element_Dataset); }
		}
		/// <summary>
		/// The dataset type.
		/// </summary>
		public esriDatasetType DatasetType
		{
			get { return _datasetType; }
			// The dataset type is the only enum in this class that is translated between managed
			// and native values in the binary stream; see Deserialize and Serialize below.
			set { _datasetType = value; RaisePropertyChanged(_xml_element_DatasetType); }
		}
		/// <summary>
		/// The field locale id.
		/// </summary>
		public int TimeFieldLocaleID
		{
			get { return _timeFieldLocaleID; }
			// An int with no range check; JSON Serialize passes 0 alongside it, while the binary
			// and XML forms always write it.
			set { _timeFieldLocaleID = value; RaisePropertyChanged(_xml_element_TimeFieldLocaleID); }
		}
		/// <summary>
		/// The AM format string.
		/// </summary>
		public string TimeFieldAmFormat
		{
			get { return _timeFieldAmFormat; }
			set { _timeFieldAmFormat = value; RaisePropertyChanged(_xml_element_TimeFieldAmFormat); }
		}
		/// <summary>
		/// The PM format string.
		/// </summary>
		public string TimeFieldPmFormat
		{
			get { return _timeFieldPmFormat; }
			set { _timeFieldPmFormat = value; RaisePropertyChanged(_xml_element_TimeFieldPmFormat); }
		}
		/// <summary>
		/// The caching mode.
		/// </summary>
		public TemporalFeatureClassCachingMode CachingMode
		{
			get { return _cachingMode; }
			// Written to JSON as the enum member name and to binary as its raw int, just like
			// WorkspaceFactory.
			set { _cachingMode = value; RaisePropertyChanged(_xml_element_CachingMode); }
		}
		/// <summary>
		/// The start time field.
		/// </summary>
		public string StartTimeField
		{
			get { return _startTimeField; }
			set { _startTimeField = value; RaisePropertyChanged(_xml_element_StartTimeField); }
		}
		/// <summary>
		/// The end time field.
		/// </summary>
		public string EndTimeField
		{
			get { return _endTimeField; }
			set { _endTimeField = value; RaisePropertyChanged(_xml_element_EndTimeField); }
		}
		/// <summary>
		/// The time format.
		/// </summary>
		public string TimeValueFormat
		{
			get { return _timeValueFormat; }
			set { _timeValueFormat = value; RaisePropertyChanged(_xml_element_TimeValueFormat); }
		}
		/// <summary>
		/// Field used to identify samples that belong to the same track.
		/// </summary>
		public string TrackIDField
		{
			get { return _trackIDField; }
			set { _trackIDField = value; RaisePropertyChanged(_xml_element_TrackIDField); }
		}
		#endregion

		#region internal/protected methods
		///<summary>Populates the instance from an xml stream that was written with WriteXml</summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets first chance at the current element; if it consumed it, this
			// class must not read it again. Returning false at the end leaves an element neither
			// class recognizes to the caller.
			if (base.ReadXmlElement(reader))
				return true;
			// Each branch compares reader.Name with one constant and reads exactly one element.
			// Because matching is by name, elements may arrive in any order, and a field whose
			// element is missing keeps the value it already had.
			if (reader.Name == CIMTemporalDataConnection._xml_element_WorkspaceConnectionString)
			{
				_workspaceConnectionString = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == CIMTemporalDataConnection._xml_element_WorkspaceFactory)
			{
				// The same ReadBasicElement helper reads strings, ints and enums, with the target
				// type given by the generic argument; it must match the type passed to
				// WriteElement in WriteXmlElements.
				_workspaceFactory = reader.ReadBasicElement<WorkspaceFactory>();
				return true;
			}
			if (reader.Name == CIMTemporalDataConnection._xml_element_CustomWorkspaceFactoryCLSID)
			{
				_customWorkspaceFactoryCLSID = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == CIMTemporalDataConnection._xml_element_Dataset)
			{
				_dataset = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == CIMTemporalDataConnection._xml_element_DatasetType)
			{
				// Unlike the binary reader, the XML path applies no native-to-managed enum
				// translation to the dataset type.
				_datasetType = reader.ReadBasicElement<esriDatasetType>();
				return true;
			}
			if (reader.Name == CIMTemporalDataConnection._xml_element_TimeFieldLocaleID)
			{
				_timeFieldLocaleID = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == CIMTemporalDataConnection._xml_element_TimeFieldAmFormat)
			{
				_timeFieldAmFormat = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == CIMTemporalDataConnection._xml_element_TimeFieldPmFormat)
			{
				_timeFieldPmFormat = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == CIMTemporalDataConnection._xml_element_CachingMode)
			{
				_cachingMode = reader.ReadBasicElement<TemporalFeatureClassCachingMode>();
				return true;
			}
			if (reader.Name == CIMTemporalDataConnection._xml_element_StartTimeField)
			{
				_startTimeField = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == CIMTemporalDataConnection._xml_element_EndTimeField)
			{
				_endTimeField = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == CIMTemporalDataConnection._xml_element_TimeValueFormat)
			{
				_timeValueFormat = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == CIMTemporalDataConnection._xml_element_TrackIDField)
			{
				_trackIDField = reader.ReadBasicElement<string>();
				return true;
			}
			// Reached only when no name matched here or in the base.
			return false;
		}

		///<summary>Writes the instance to an xml stream.</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then this class's elements in field declaration
			// order; the reader does not depend on that order because it dispatches by name.
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(CIMTemporalDataConnection._xml_element_WorkspaceConnectionString, _workspaceConnectionString);
			writer.WriteElement<WorkspaceFactory>(CIMTemporalDataConnection._xml_element_WorkspaceFactory, _workspaceFactory);
			writer.WriteElement<string>(CIMTemporalDataConnection._xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
			writer.WriteElement<string>(CIMTemporalDataConnection._xml_element_Dataset, _dataset);
			writer.WriteElement<esriDatasetType>(CIMTemporalDataConnection._xml_element_DatasetType, _datasetType);
			// The locale id is written as an int element even when it is 0.
			writer.WriteElement<int>(CIMTemporalDataConnection._xml_element_TimeFieldLocaleID, _timeFieldLocaleID);
			writer.WriteElement<string>(CIMTemporalDataConnection._xml_element_TimeFieldAmFormat, _timeFieldAmFormat);
			writer.WriteElement<string>(CIMTemporalDataConnection._xml_element_TimeFieldPmFormat, _timeFieldPmFormat);
			writer.WriteElement<TemporalFeatureClassCachingMode>(CIMTemporalDataConnection._xml_element_CachingMode, _cachingMode);
			writer.WriteElement<string>(CIMTemporalDataConnection._xml_element_StartTimeField, _startTimeField);
			writer.WriteElement<string>(CIMTemporalDataConnection._xml_element_EndTimeField, _endTimeField);
			writer.WriteElement<string>(CIMTemporalDataConnection._xml_element_TimeValueFormat, _timeValueFormat);
			writer.WriteElement<string>(CIMTemporalDataConnection._xml_element_TrackIDField, _trackIDField);
		}

		///<summary>Populate a json object from the instance.</summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// The base members are added first so that the JObject holds both the inherited and
			// the subclass properties.
			base.Serialize(jObject, settings);
			// Strings go through AddValueProperty with a true flag; the same flag is used for
			// every string member of this class.
			jObject.AddValueProperty(CIMTemporalDataConnection._json_property_workspaceConnectionString, _workspaceConnectionString, true);
			// Enums are assigned directly as their ToString text, which is the member name, or the
			// number in text form when the value is not a named member. These three keys are
			// therefore set on every call, whatever the value.
			jObject[CIMTemporalDataConnection._json_property_workspaceFactory] = _workspaceFactory.ToString();
			jObject.AddValueProperty(CIMTemporalDataConnection._json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID, true);
			jObject.AddValueProperty(CIMTemporalDataConnection._json_property_dataset, _dataset, true);
			jObject[CIMTemporalDataConnection._json_property_datasetType] = _datasetType.ToString();
			// For the int locale id the call takes 0 and the settings instead of the boolean flag
			// the strings use.
			jObject.AddValueProperty(CIMTemporalDataConnection._json_property_timeFieldLocaleID, _timeFieldLocaleID, 0, settings);
			jObject.AddValueProperty(CIMTemporalDataConnection._json_property_timeFieldAmFormat, _timeFieldAmFormat, true);
			jObject.AddValueProperty(CIMTemporalDataConnection._json_property_timeFieldPmFormat, _timeFieldPmFormat, true);
			jObject[CIMTemporalDataConnection._json_property_cachingMode] = _cachingMode.ToString();
			jObject.AddValueProperty(CIMTemporalDataConnection._json_property_startTimeField, _startTimeField, true);
			jObject.AddValueProperty(CIMTemporalDataConnection._json_property_endTimeField, _endTimeField, true);
			jObject.AddValueProperty(CIMTemporalDataConnection._json_property_timeValueFormat, _timeValueFormat, true);
			jObject.AddValueProperty(CIMTemporalDataConnection._json_property_trackIDField, _trackIDField, true);
		}
		///<summary>Populate the instance from a json object.</summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// The base is read first, matching the order Serialize writes in.
			base.Deserialize(jObject, settings);
			// Each field is passed by ref so the helper can assign it in place; the helper is
			// chosen by kind: simple members for strings and ints, enum members for the three enum
			// fields, which pairs with the ToString form Serialize writes.
			jObject.TrySetSimpleMember<string>(CIMTemporalDataConnection._json_property_workspaceConnectionString, ref _workspaceConnectionString);
			jObject.TrySetEnumMember<WorkspaceFactory>(CIMTemporalDataConnection._json_property_workspaceFactory, ref _workspaceFactory);
			jObject.TrySetSimpleMember<string>(CIMTemporalDataConnection._json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
			jObject.TrySetSimpleMember<string>(CIMTemporalDataConnection._json_property_dataset, ref _dataset);
			jObject.TrySetEnumMember<esriDatasetType>(CIMTemporalDataConnection._json_property_datasetType, ref _datasetType);
			// Read as int to match the int written by Serialize.
			jObject.TrySetSimpleMember<int>(CIMTemporalDataConnection._json_property_timeFieldLocaleID, ref _timeFieldLocaleID);
			jObject.TrySetSimpleMember<string>(CIMTemporalDataConnection._json_property_timeFieldAmFormat, ref _timeFieldAmFormat);
			jObject.TrySetSimpleMember<string>(CIMTemporalDataConnection._json_property_timeFieldPmFormat, ref _timeFieldPmFormat);
			jObject.TrySetEnumMember<TemporalFeatureClassCachingMode>(CIMTemporalDataConnection._json_property_cachingMode, ref _cachingMode);
			jObject.TrySetSimpleMember<string>(CIMTemporalDataConnection._json_property_startTimeField, ref _startTimeField);
			jObject.TrySetSimpleMember<string>(CIMTemporalDataConnection._json_property_endTimeField, ref _endTimeField);
			jObject.TrySetSimpleMember<string>(CIMTemporalDataConnection._json_property_timeValueFormat, ref _timeValueFormat);
			jObject.TrySetSimpleMember<string>(CIMTemporalDataConnection._json_property_trackIDField, ref _trackIDField);
		}

		#endregion
		#region public methods
		/// <summary>
		/// Create an instance of CIMTemporalDataConnection object from a json string.
		/// </summary>
		/// <param name="json">A json encoded string that represents a CIMTemporalDataConnection object.</param>
		/// <param name="settings">Json deserialization settings to control deserialization of the object.</param>
		public static CIMTemporalDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Generic parsing is left to JsonUtils, with this class as the type argument, so the
			// result is typed CIMTemporalDataConnection.
			return JsonUtils.FromJson<CIMTemporalDataConnection>(json, settings);
		}

		/// <summary>
		/// Encode a CIMTemporalDataConnection object as a json string.
		/// </summary>
		/// <param name="settings">Json serialization settings to control encoding of the CIMTemporalDataConnection.</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Passes this instance to the shared JsonUtils encoder with the caller's settings,
			// which may be null.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a deep clone of the CIMTemporalDataConnection object.
		/// </summary>
		public CIMTemporalDataConnection Clone()
		{
			// The deep copy is delegated to ProJsonUtils.Clone with this class as the type
			// argument.
			return ProJsonUtils.Clone<CIMTemporalDataConnection>(this);
		}
		#endregion
		#region internal binary
		///<summary>Populate the instance from a binary stream.</summary>
		internal override void Deserialize(BinaryReader reader)
		{
			// The binary form is positional, with no names or tags: after the base data, the
			// fields are read in exactly the order Serialize writes them. Any change to one
			// method's order, count or value types must be made in the other too, or every field
			// after the change is misread.
			base.Deserialize(reader);
			// Strings carry a character-count length prefix; Serialize uses the same
			// StringSizeType, and the two must agree.
			_workspaceConnectionString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// A plain cast of the stored int, with no check that the number is a defined
			// WorkspaceFactory member.
			_workspaceFactory = (WorkspaceFactory)reader.ReadInt32();
			_customWorkspaceFactoryCLSID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_dataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The stored int is a native value and is mapped to the managed esriDatasetType.
			// Serialize applies the reverse mapping, TranslateManagedEnumValue, so a round trip
			// gives back the original member.
			_datasetType = (esriDatasetType)BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriDatasetType));
			_timeFieldLocaleID = reader.ReadInt32();
			_timeFieldAmFormat = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_timeFieldPmFormat = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Read as a raw int and cast, the mirror of Convert.ToInt32 in Serialize.
			_cachingMode = (TemporalFeatureClassCachingMode)reader.ReadInt32();
			_startTimeField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_endTimeField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_timeValueFormat = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_trackIDField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}
		///<summary>Writes the instance to a binary stream.</summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the GUID. The base is called with false, so the
			// stream holds this class's GUID once, followed by the base data and then these
			// fields.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CIMTemporalDataConnection.CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_workspaceConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Convert.ToInt32 turns the enum into the four-byte int that Deserialize reads with
			// ReadInt32.
			writer.Write(Convert.ToInt32(_workspaceFactory));
			BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_dataset, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Converts the managed dataset type to its native number before writing; this is the
			// inverse of the translation in Deserialize.
			writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_datasetType), typeof(esriDatasetType)));
			// The locale id is written as a raw four-byte int, read back with ReadInt32.
			writer.Write(_timeFieldLocaleID);
			BinaryUtil.WriteString(_timeFieldAmFormat, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_timeFieldPmFormat, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(Convert.ToInt32(_cachingMode));
			BinaryUtil.WriteString(_startTimeField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_endTimeField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_timeValueFormat, writer, BinaryUtil.StringSizeType.CharacterCount);
			// This is the last field, and it is the last one Deserialize reads as well.
			BinaryUtil.WriteString(_trackIDField, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
		#endregion
	}

	/// <summary>
	/// The CIMTimeDataDefinition object is a class that describes the time support details of a Temporal object.
	///
	/// </summary>
	public class CIMTimeDataDefinition : CIMObject
	{
		#region private constants
		/// <summary>
		/// XML element names, which also serve as change-notification names and match the property
		/// names exactly.
		/// </summary>
		private const string _xml_element_UseTime = @"UseTime";
		private const string _xml_element_TimeReference = @"TimeReference";
		private const string _xml_element_CustomTimeExtent = @"CustomTimeExtent";
		private const string _xml_element_HasLiveData = @"HasLiveData";
		private const string _xml_element_TimeExtentCanChange = @"TimeExtentCanChange";
		private const string _xml_element_ApplyTimeReferenceToAllFields = @"ApplyTimeReferenceToAllFields";
		#endregion

		#region private properties
		/// <summary>
		/// JSON names for the same six members, used by both Serialize and Deserialize.
		/// </summary>
		private const string _json_property_useTime = @"useTime";
		private const string _json_property_timeReference = @"timeReference";
		private const string _json_property_customTimeExtent = @"customTimeExtent";
		private const string _json_property_hasLiveData = @"hasLiveData";
		private const string _json_property_timeExtentCanChange = @"timeExtentCanChange";
		private const string _json_property_applyTimeReferenceToAllFields = @"applyTimeReferenceToAllFields";
		/// <summary>
		/// Backing fields, assigned directly by every reader, so loading raises no change
		/// notifications.
		/// </summary>
		private bool _useTime;
		private TimeReference _timeReference;
		private TimeExtent _customTimeExtent;
		private bool _hasLiveData;
		private bool _timeExtentCanChange;
		/// <summary>
		/// The only field with a non-default initial value: a new instance starts with true, and it
		/// stays true after an XML read that lacks the ApplyTimeReferenceToAllFields element, since
		/// the XML reader sets only the fields whose elements it finds.
		/// </summary>
		private bool _applyTimeReferenceToAllFields = true;

		/// <summary>
		/// GUID written ahead of the binary data when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("AE69226C-5A29-40BC-B5BF-71B333F560C1");
		#endregion

		#region public properties
		/// <summary>
		/// Indicates if time is supported.
		/// This should be set using TimeSetting.UseTime
		/// </summary>
		public bool UseTime
		{
			get { return _useTime; }
			// Stores and then notifies, like every setter here; there is no equality check, so
			// assigning the same value notifies again.
			set { _useTime = value; RaisePropertyChanged(_xml_element_UseTime); }
		}
		/// <summary>
		/// Sets the time refererence. This is the time relationship between fields and time.
		/// This should be set using TimeSetting.TimeReference
		/// </summary>
		public TimeReference TimeReference
		{
			get { return _timeReference; }
			// Holds an object reference; the setter stores the caller's instance itself, so later
			// changes to that object show through this property.
			set { _timeReference = value; RaisePropertyChanged(_xml_element_TimeReference); }
		}
		/// <summary>
		/// Sets a time extent that overrides the time extent of the object.
		/// This should be set using TimeSetting.CustomTimeExtent
		/// </summary>
		public TimeExtent CustomTimeExtent
		{
			get { return _customTimeExtent; }
			// Same storage as TimeReference: the caller's TimeExtent instance is stored, and it is
			// serialized as a nested object in every format.
			set { _customTimeExtent = value; RaisePropertyChanged(_xml_element_CustomTimeExtent); }
		}
		/// <summary>
		/// Indicates if the layer contains live data.
		/// This is a read-only properties set by the provider.
		/// </summary>
		public bool HasLiveData
		{
			get { return _hasLiveData; }
			// The setter is public, so any caller can change HasLiveData and trigger a
			// notification.
			set { _hasLiveData = value; RaisePropertyChanged(_xml_element_HasLiveData); }
		}
		/// <summary>
		/// Indicates if the time extent can change.
		/// This is a read-only properties set by the provider.
		/// </summary>
		public bool TimeExtentCanChange
		{
			get { return _timeExtentCanChange; }
			set { _timeExtentCanChange = value; RaisePropertyChanged(_xml_element_TimeExtentCanChange); }
		}
		/// <summary>
		/// Indicates that the <see cref="TimeValueField"/> specified in the <see cref="TimeReference"/> should be applied to all time fields
		/// This is a read-only properties set by the provider.
		/// </summary>
		public bool ApplyTimeReferenceToAllFields
		{
			get { return _applyTimeReferenceToAllFields; }
			set { _applyTimeReferenceToAllFields = value; RaisePropertyChanged(_xml_element_ApplyTimeReferenceToAllFields); }
		}
		#endregion

		#region internal/protected methods
		///<summary>Populates the instance from an xml stream that was written with WriteXml</summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class reads first; false is returned only when neither it nor any branch
			// below matched the element name.
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == CIMTimeDataDefinition._xml_element_UseTime)
			{
				_useTime = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == CIMTimeDataDefinition._xml_element_TimeReference)
			{
				// Object-valued members use ReadExternalElement, while the boolean members use
				// ReadBasicElement; each must pair with the WriteElement call of the same type.
				_timeReference = reader.ReadExternalElement<TimeReference>();
				return true;
			}
			if (reader.Name == CIMTimeDataDefinition._xml_element_CustomTimeExtent)
			{
				_customTimeExtent = reader.ReadExternalElement<TimeExtent>();
				return true;
			}
			if (reader.Name == CIMTimeDataDefinition._xml_element_HasLiveData)
			{
				_hasLiveData = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == CIMTimeDataDefinition._xml_element_TimeExtentCanChange)
			{
				_timeExtentCanChange = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == CIMTimeDataDefinition._xml_element_ApplyTimeReferenceToAllFields)
			{
				// Overwrites the true from the field initializer whenever the element is present.
				_applyTimeReferenceToAllFields = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}

		///<summary>Writes the instance to an xml stream.</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements first, then the six members in declaration order.
			base.WriteXmlElements(writer);
			writer.WriteElement<bool>(CIMTimeDataDefinition._xml_element_UseTime, _useTime);
			writer.WriteElement<TimeReference>(CIMTimeDataDefinition._xml_element_TimeReference, _timeReference);
			writer.WriteElement<TimeExtent>(CIMTimeDataDefinition._xml_element_CustomTimeExtent, _customTimeExtent);
			writer.WriteElement<bool>(CIMTimeDataDefinition._xml_element_HasLiveData, _hasLiveData);
			writer.WriteElement<bool>(CIMTimeDataDefinition._xml_element_TimeExtentCanChange, _timeExtentCanChange);
			writer.WriteElement<bool>(CIMTimeDataDefinition._xml_element_ApplyTimeReferenceToAllFields, _applyTimeReferenceToAllFields);
		}

		///<summary>Populate a json object from the instance.</summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// For each bool, the flag passed matches the field's initial value: false here, and
			// true for ApplyTimeReferenceToAllFields, which is initialized to true.
			jObject.AddValueProperty(CIMTimeDataDefinition._json_property_useTime, _useTime, false, settings);
			// Nested objects are added with AddCIMObjectProperty, and the settings are passed on
			// to the nested object's own serialization.
			jObject.AddCIMObjectProperty(CIMTimeDataDefinition._json_property_timeReference, _timeReference, settings);
			jObject.AddCIMObjectProperty(CIMTimeDataDefinition._json_property_customTimeExtent, _customTimeExtent, settings);
			jObject.AddValueProperty(CIMTimeDataDefinition._json_property_hasLiveData, _hasLiveData, false, settings);
			jObject.AddValueProperty(CIMTimeDataDefinition._json_property_timeExtentCanChange, _timeExtentCanChange, false, settings);
			// True is passed here, matching the field's initializer, unlike the other three bools,
			// which pass false.
			jObject.AddValueProperty(CIMTimeDataDefinition._json_property_applyTimeReferenceToAllFields, _applyTimeReferenceToAllFields, true, settings);
		}
		///<summary>Populate the instance from a json object.</summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// The base members are read before this class's members.
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember<bool>(CIMTimeDataDefinition._json_property_useTime, ref _useTime);
			// Nested objects are read with TrySetCIMObjectMember, typed to the field, with the
			// settings passed along.
			jObject.TrySetCIMObjectMember<TimeReference>(CIMTimeDataDefinition._json_property_timeReference, ref _timeReference, settings);
			jObject.TrySetCIMObjectMember<TimeExtent>(CIMTimeDataDefinition._json_property_customTimeExtent, ref _customTimeExtent, settings);
			jObject.TrySetSimpleMember<bool>(CIMTimeDataDefinition._json_property_hasLiveData, ref _hasLiveData);
			jObject.TrySetSimpleMember<bool>(CIMTimeDataDefinition._json_property_timeExtentCanChange, ref _timeExtentCanChange);
			jObject.TrySetSimpleMember<bool>(CIMTimeDataDefinition._json_property_applyTimeReferenceToAllFields, ref _applyTimeReferenceToAllFields);
		}

		#endregion
		#region public methods
		/// <summary>
		/// Create an instance of CIMTimeDataDefinition object from a json string.
		/// </summary>
		/// <param name="json">A json encoded string that represents a CIMTimeDataDefinition object.</param>
		/// <param name="settings">Json deserialization settings to control deserialization of the object.</param>
		public static CIMTimeDataDefinition FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Parses the JSON into a CIMTimeDataDefinition using JsonUtils, with the caller's
			// settings, which may be null.
			return JsonUtils.FromJson<CIMTimeDataDefinition>(json, settings);
		}

		/// <summary>
		/// Encode a CIMTimeDataDefinition object as a json string.
		/// </summary>
		/// <param name="settings">Json serialization settings to control encoding of the CIMTimeDataDefinition.</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Encodes through the same JsonUtils path that FromJson reads back.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a deep clone of the CIMTimeDataDefinition object.
		/// </summary>
		public CIMTimeDataDefinition Clone()
		{
			// The deep copy is delegated to ProJsonUtils.Clone.
			return ProJsonUtils.Clone<CIMTimeDataDefinition>(this);
		}
		#endregion
		#region internal binary
		///<summary>Populate the instance from a binary stream.</summary>
		internal override void Deserialize(BinaryReader reader)
		{
			// A positional read that mirrors Serialize step for step: base data first, then six
			// members in a fixed order.
			base.Deserialize(reader);
			// Booleans are stored as variant booleans; every bool is read with ReadVariantBool and
			// written with WriteVariantBool, and the two must stay paired.
			_useTime = BinaryUtil.ReadVariantBool(reader, true);
			// The `as` cast yields null instead of throwing when the object read is of another
			// type, so a mismatched object leaves the field null.
			_timeReference = BinaryUtil.ReadCIMObject(reader) as TimeReference;
			_customTimeExtent = BinaryUtil.ReadCIMObject(reader) as TimeExtent;
			_hasLiveData = BinaryUtil.ReadVariantBool(reader, true);
			_timeExtentCanChange = BinaryUtil.ReadVariantBool(reader, true);
			// Always read from the stream, so the true initializer does not survive a binary load.
			_applyTimeReferenceToAllFields = BinaryUtil.ReadVariantBool(reader, true);
		}
		///<summary>Writes the instance to a binary stream.</summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// As in the connection class, the GUID goes first only when requested, and the base is
			// told not to write its own.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CIMTimeDataDefinition.CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteVariantBool(_useTime, writer);
			// Nested objects are written with WriteCIMObject, which pairs with ReadCIMObject in
			// Deserialize.
			BinaryUtil.WriteCIMObject(_timeReference, writer);
			BinaryUtil.WriteCIMObject(_customTimeExtent, writer);
			BinaryUtil.WriteVariantBool(_hasLiveData, writer);
			BinaryUtil.WriteVariantBool(_timeExtentCanChange, writer);
			// The last member written, and the last one Deserialize reads; new members must be
			// added at the same position in both methods.
			BinaryUtil.WriteVariantBool(_applyTimeReferenceToAllFields, writer);
		}
		#endregion
	}
}
