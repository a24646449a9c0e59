/*
 * Holds the settings for a data connection to a tracking-server dataset: workspace connection
 * string, workspace factory, dataset name and type, and the purge settings (auto-purge flag,
 * threshold, percentage, records kept per track, purge rule). It converts them to and from XML,
 * JSON and a binary stream. Each format's override first lets the base connection class handle its
 * own members and then handles the ten fields here in a fixed order. The binary reader and writer
 * must keep the same order. Property setters raise change notifications, but every reader assigns
 * the backing fields directly, so loading raises none.
 */
using System;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <remarks>
	/// This CIM class inherits from <see cref="CIMDataConnection"/> .
	/// </remarks>
	public class CIMTrackingServerDataConnection : CIMDataConnection
	{
		#region Constructors
		/// <summary>
		/// The purge defaults come from the field initializers rather than this constructor:
		/// AutoPurge true, PurgeThreshold 5000, PurgePercentage 0.2, KeepPerTrack 1 and PurgeRule
		/// PurgeOldest.
		/// </summary>
		public CIMTrackingServerDataConnection() : base() { }
		#endregion

		/// <summary>
		/// Hides the base class identifier. The binary writer puts this GUID at the start of the
		/// stream when it is the outermost call, so a reader can tell which concrete type follows.
		/// </summary>
		internal new static Guid CLSID
		{ get; } = new Guid(0x5BD570F2, 0xAD73, 0x4430, 0xAF, 0xA9, 0xB2, 0x3D, 0xAC, 0x6D, 0x7A, 0x58);

		#region XML Constants

		/// <summary>
		/// These element names also serve as the property names passed to RaisePropertyChanged,
		/// because each string matches the name of its property.
		/// </summary>
		private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
		private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
		private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
		private const string _xml_element_Dataset = "Dataset";
		private const string _xml_element_DatasetType = "DatasetType";
		private const string _xml_element_AutoPurge = "AutoPurge";
		private const string _xml_element_PurgeThreshold = "PurgeThreshold";
		private const string _xml_element_PurgePercentage = "PurgePercentage";
		private const string _xml_element_KeepPerTrack = "KeepPerTrack";
		private const string _xml_element_PurgeRule = "PurgeRule";

		#endregion

		#region JSON Constants

		/// <summary>
		/// The JSON names are the XML names with a lower-case first letter, so JSON and XML use
		/// separate constants.
		/// </summary>
		private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
		private const string _json_property_workspaceFactory = "workspaceFactory";
		private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
		private const string _json_property_dataset = "dataset";
		private const string _json_property_datasetType = "datasetType";
		private const string _json_property_autoPurge = "autoPurge";
		private const string _json_property_purgeThreshold = "purgeThreshold";
		private const string _json_property_purgePercentage = "purgePercentage";
		private const string _json_property_keepPerTrack = "keepPerTrack";
		private const string _json_property_purgeRule = "purgeRule";

		#endregion

		#region Properties & Fields

		#region WorkspaceConnectionString

		private string _workspaceConnectionString;
		public string WorkspaceConnectionString
		{
			get
			{
				return _workspaceConnectionString;
			}
			set
			{
				_workspaceConnectionString = value;
				// Every setter stores the value unchecked and then notifies, so null, empty and
				// out-of-range values are accepted as given.
				RaisePropertyChanged(_xml_element_WorkspaceConnectionString);
			}
		}

		#endregion

		#region WorkspaceFactory

		private WorkspaceFactory _workspaceFactory;
		public WorkspaceFactory WorkspaceFactory
		{
			get
			{
				return _workspaceFactory;
			}
			set
			{
				_workspaceFactory = value;
				RaisePropertyChanged(_xml_element_WorkspaceFactory);
			}
		}

		#endregion

		#region CustomWorkspaceFactoryCLSID

		private string _customWorkspaceFactoryCLSID;
		public string CustomWorkspaceFactoryCLSID
		{
			get
			{
				return _customWorkspaceFactoryCLSID;
			}
			set
			{
				_customWorkspaceFactoryCLSID = value;
				RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID);
			}
		}

		#endregion

		#region Dataset

		private string _dataset;
		public string Dataset
		{
			get
			{
				return _dataset;
			}
			set
			{
				_dataset = value;
				RaisePropertyChanged(_xml_element_Dataset);
			}
		}

		#endregion

		#region DatasetType

		private esriDatasetType _datasetType;
		public esriDatasetType DatasetType
		{
			get
			{
				return _datasetType;
			}
			set
			{
				_datasetType = value;
				RaisePropertyChanged(_xml_element_DatasetType);
			}
		}

		#endregion

		#region AutoPurge

		/// <summary>
		/// Initialised to true so that XML input lacking an AutoPurge element keeps this default,
		/// since ReadXmlElement assigns a field only when its element is present.
		/// </summary>
		private bool _autoPurge = true;
		public bool AutoPurge
		{
			get
			{
				return _autoPurge;
			}
			set
			{
				_autoPurge = value;
				RaisePropertyChanged(_xml_element_AutoPurge);
			}
		}

		#endregion

		#region PurgeThreshold

		/// <summary>
		/// No setter or reader checks the range, so zero or negative thresholds are stored as
		/// given.
		/// </summary>
		private Int32 _purgeThreshold = 5000;
		public Int32 PurgeThreshold
		{
			get
			{
				return _purgeThreshold;
			}
			set
			{
				_purgeThreshold = value;
				RaisePropertyChanged(_xml_element_PurgeThreshold);
			}
		}

		#endregion

		#region PurgePercentage

		/// <summary>
		/// Kept as a double; JSON serialization passes 0.2 as this field's default, so that value
		/// must change together with this initializer.
		/// </summary>
		private double _purgePercentage = 0.2;
		public double PurgePercentage
		{
			get
			{
				return _purgePercentage;
			}
			set
			{
				_purgePercentage = value;
				RaisePropertyChanged(_xml_element_PurgePercentage);
			}
		}

		#endregion

		#region KeepPerTrack

		private Int32 _keepPerTrack = 1;
		public Int32 KeepPerTrack
		{
			get
			{
				return _keepPerTrack;
			}
			set
			{
				_keepPerTrack = value;
				RaisePropertyChanged(_xml_element_KeepPerTrack);
			}
		}

		#endregion

		#region PurgeRule

		/// <summary>
		/// Like the other enum fields, this is written by name in JSON but as a raw Int32 in
		/// binary.
		/// </summary>
		private TemporalFeatureClassPurgeRule _purgeRule = TemporalFeatureClassPurgeRule.PurgeOldest;
		public TemporalFeatureClassPurgeRule PurgeRule
		{
			get
			{
				return _purgeRule;
			}
			set
			{
				_purgeRule = value;
				RaisePropertyChanged(_xml_element_PurgeRule);
			}
		}

		#endregion

		#endregion

		#region Methods

		#region XML

		#region Reading

		/// <summary>
		/// Method that should be overriden to allow a concrete class reads its schema
		/// </summary>
		/// <returns>true if the reader completely consumed its element; false if the element was not recognized by the concrete class</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class sees each element first. If it claims the element, this override
			// stops, so an inherited element with the same name as one of these would never reach
			// the checks below.
			Boolean result = base.ReadXmlElement(reader);

			if (result)
				return true;

			// Matching uses exact, case-sensitive string equality on the current element name, and
			// each branch returns at once after consuming the element.
			if (reader.Name == _xml_element_WorkspaceConnectionString)
			{
				_workspaceConnectionString = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_WorkspaceFactory)
			{
				_workspaceFactory = reader.ReadBasicElement<WorkspaceFactory>();
				return true;
			}
			if (reader.Name == _xml_element_CustomWorkspaceFactoryCLSID)
			{
				_customWorkspaceFactoryCLSID = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Dataset)
			{
				_dataset = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DatasetType)
			{
				_datasetType = reader.ReadBasicElement<esriDatasetType>();
				return true;
			}
			if (reader.Name == _xml_element_AutoPurge)
			{
				_autoPurge = reader.ReadBasicElement<Boolean>();
				return true;
			}
			if (reader.Name == _xml_element_PurgeThreshold)
			{
				_purgeThreshold = reader.ReadBasicElement<Int32>();
				return true;
			}
			if (reader.Name == _xml_element_PurgePercentage)
			{
				_purgePercentage = reader.ReadBasicElement<Double>();
				return true;
			}
			if (reader.Name == _xml_element_KeepPerTrack)
			{
				_keepPerTrack = reader.ReadBasicElement<Int32>();
				return true;
			}
			if (reader.Name == _xml_element_PurgeRule)
			{
				_purgeRule = reader.ReadBasicElement<TemporalFeatureClassPurgeRule>();
				return true;
			}

			// If the object itself didn;t recognize this current XML element, return false for the caller  to handle it
			return false;
		}

		#endregion

		#region Writing

		/// <summary>
		/// Method that should be overriden by concrete classes to allow them write their schema
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written before these. Reading dispatches by element name, so a
			// document with these elements in another order still reads correctly.
			base.WriteXmlElements(writer);

			writer.WriteElement<string>(_xml_element_WorkspaceConnectionString, _workspaceConnectionString);
			writer.WriteElement<WorkspaceFactory>(_xml_element_WorkspaceFactory, _workspaceFactory);
			writer.WriteElement<string>(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
			writer.WriteElement<string>(_xml_element_Dataset, _dataset);
			writer.WriteElement<esriDatasetType>(_xml_element_DatasetType, _datasetType);
			writer.WriteElement<Boolean>(_xml_element_AutoPurge, _autoPurge);
			writer.WriteElement<Int32>(_xml_element_PurgeThreshold, _purgeThreshold);
			writer.WriteElement<Double>(_xml_element_PurgePercentage, _purgePercentage);
			writer.WriteElement<Int32>(_xml_element_KeepPerTrack, _keepPerTrack);
			writer.WriteElement<TemporalFeatureClassPurgeRule>(_xml_element_PurgeRule, _purgeRule);
		}

		#endregion

		#endregion
		#region JSON

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString);
			// Enums are stored as their ToString text. For a value with no named member, .NET
			// yields the number as text, which the enum reader must then accept.
			jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString() as string;
			jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);
			jObject.AddValueProperty(_json_property_dataset, _dataset);
			jObject[_json_property_datasetType] = _datasetType.ToString() as string;
			// The third argument repeats the field's initial value (true, 5000, 0.2, 1). It has to
			// stay equal to the initializers above or the default passed here will no longer
			// describe the real default.
			jObject.AddValueProperty(_json_property_autoPurge, _autoPurge, true, settings);
			jObject.AddValueProperty(_json_property_purgeThreshold, _purgeThreshold, 5000, settings);
			jObject.AddValueProperty(_json_property_purgePercentage, _purgePercentage, 0.2, settings);
			jObject.AddValueProperty(_json_property_keepPerTrack, _keepPerTrack, 1, settings);
			jObject[_json_property_purgeRule] = _purgeRule.ToString() as string;
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Base members are read first, mirroring Serialize. Each TrySet call receives the
			// field by ref so the helper can assign it in place.
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember<string>(_json_property_workspaceConnectionString, ref _workspaceConnectionString);
			jObject.TrySetEnumMember<WorkspaceFactory>(_json_property_workspaceFactory, ref _workspaceFactory);
			jObject.TrySetSimpleMember<string>(_json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);
			jObject.TrySetSimpleMember<string>(_json_property_dataset, ref _dataset);
			jObject.TrySetEnumMember<esriDatasetType>(_json_property_datasetType, ref _datasetType);
			jObject.TrySetSimpleMember<Boolean>(_json_property_autoPurge, ref _autoPurge);
			jObject.TrySetSimpleMember<Int32>(_json_property_purgeThreshold, ref _purgeThreshold);
			jObject.TrySetSimpleMember<Double>(_json_property_purgePercentage, ref _purgePercentage);
			jObject.TrySetSimpleMember<Int32>(_json_property_keepPerTrack, ref _keepPerTrack);
			jObject.TrySetEnumMember<TemporalFeatureClassPurgeRule>(_json_property_purgeRule, ref _purgeRule);
		}

		/// <summary>
		/// Constructs a new instance of <see cref="CIMTrackingServerDataConnection"/> from a JSON string.
		/// </summary>
		/// <param name="json">The JSON string.</param>
		/// <returns>
		/// A new instance of <see cref="CIMTrackingServerDataConnection"/>
		/// </returns>
		public new static CIMTrackingServerDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Declared with new to hide the base FromJson and return this concrete type instead of
			// the base type.
			return JsonUtils.FromJson<CIMTrackingServerDataConnection>(json, settings);
		}

		/// <summary>
		/// Converts the instance to a JSON string representation.
		/// </summary>
		/// <param name="settings">The <see cref="JsonSerializationSettings"/> to use.</param>
		/// <returns>The JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Performs a deep copy of this instance.
		/// </summary>
		/// <returns>The clone.</returns>
		public new CIMTrackingServerDataConnection Clone()
		{
			// Hides the base Clone so callers get this concrete type back without a cast.
			return ProJsonUtils.Clone<CIMTrackingServerDataConnection>(this);
		}

		#endregion
		#region Binary

		#region Reading

		/// <summary>
		/// Virtual method to permit a concrete class to read its schema
		/// </summary>
		/// <param name="reader">The binary reader</param>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// The stream carries no field names, so these reads must follow exactly the order and
			// types written at the end of Serialize. Adding or reordering a field on one side only
			// shifts every later value.
			base.Deserialize(reader);

			_workspaceConnectionString = BinaryUtil.ReadString(reader);
			// WorkspaceFactory and PurgeRule are cast straight from Int32. DatasetType alone goes
			// through TranslateNativeEnumValue, matching TranslateManagedEnumValue in the writer.
			_workspaceFactory = (WorkspaceFactory)reader.ReadInt32();
			_customWorkspaceFactoryCLSID = BinaryUtil.ReadString(reader);
			_dataset = BinaryUtil.ReadString(reader);
			_datasetType = (esriDatasetType)BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriDatasetType));
			// The boolean uses the variant encoding from BinaryUtil rather than
			// BinaryReader.ReadBoolean, so both sides must use the variant helpers.
			_autoPurge = BinaryUtil.ReadVariantBool(reader);
			_purgeThreshold = reader.ReadInt32();
			_purgePercentage = reader.ReadDouble();
			_keepPerTrack = reader.ReadInt32();
			_purgeRule = (TemporalFeatureClassPurgeRule)reader.ReadInt32();
		}

		#endregion

		#region Writing

		/// <summary>
		/// Writes the schema for this type to the binary file
		/// </summary>
		/// <param name="writer">An open binary stream positioned at the correct byte position</param>
		/// <param name="writeCLSID">if set to <c>true</c> this should be the first method call writing this instance</param>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the GUID. The base call passes false so that exactly
			// one identifier precedes the combined base and derived data.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, writeCLSID: false);

			BinaryUtil.WriteString(_workspaceConnectionString, writer);
			writer.Write(Convert.ToInt32(_workspaceFactory));
			BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer);
			BinaryUtil.WriteString(_dataset, writer);
			// Converts the managed enum value back to its native numbering, the inverse of the
			// translation applied when reading DatasetType.
			writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_datasetType), typeof(esriDatasetType)));
			BinaryUtil.WriteVariantBool(_autoPurge, writer);
			writer.Write(_purgeThreshold);
			// The percentage is written as an 8-byte double and read back with ReadDouble. The two
			// Int32 fields either side take four bytes each.
			writer.Write(_purgePercentage);
			writer.Write(_keepPerTrack);
			writer.Write(Convert.ToInt32(_purgeRule));
		}

		#endregion

		#endregion
		#endregion
	}
}
