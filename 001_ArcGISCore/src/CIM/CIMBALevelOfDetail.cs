/*
 * Records one level of detail as an identifier string, two data connections and a status value on
 * top of the base CIMObject state, and carries them through XML, JSON and a binary stream. Each
 * format has a write and a read method that handle the base first and then these four members in
 * one fixed order. The connection typed to CIMStandardDataConnection is marked obsolete for
 * callers, yet it is still written and read in every format, so data that holds it keeps it across
 * a round trip. LevelOfDetailDataConnection accepts any CIMDataConnection.
 */
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.CIM
{
	#region CIM Class
	public class CIMBALevelOfDetail : CIMObject
	{
		#region Constants

		private const string _xml_element_LevelID = "LevelID";

		private const string _xml_element_DataConnection = "DataConnection";

		private const string _xml_element_LevelOfDetailDataConnection = "LevelOfDetailDataConnection";

		private const string _xml_element_LevelOfDetailStatus = "LevelOfDetailStatus";

		private const string _json_property_levelID = "levelID";

		private const string _json_property_dataConnection = "dataConnection";

		private const string _json_property_levelOfDetailDataConnection = "levelOfDetailDataConnection";

		private const string _json_property_levelOfDetailStatus = "levelOfDetailStatus";

		#endregion

		#region Private Members

		private string _levelID;

		/// <summary>
		/// Obsolete connection; serialization reads and writes this field directly, so the Obsolete
		/// attribute on its property does not affect persistence.
		/// </summary>
		private CIMStandardDataConnection _dataConnection;

		/// <summary>
		/// Typed to the base connection class, so any connection subtype can be stored here.
		/// </summary>
		private CIMDataConnection _levelOfDetailDataConnection;

		/// <summary>
		/// No initializer: starts at the enum's zero value until set or read.
		/// </summary>
		private BAColorCodedLayerLODStatus _levelOfDetailStatus;

		#endregion

		#region Public APIs

		/// <template g="proxy" g_prop="LevelID" />
		public string LevelID
		{
			get { return _levelID; }
			set
			{
				_levelID = value;
				// Change notices use the XML element name, which equals the property name.
				RaisePropertyChanged(_xml_element_LevelID);
			}
		}

		/// <template g="proxy" g_prop="DataConnection" />
		[Obsolete("DataConnection is deprecated at 3.5. Use LevelOfDetailDataConnection instead.")]
		public CIMStandardDataConnection DataConnection
		{
			get { return _dataConnection; }
			set
			{
				_dataConnection = value;
				RaisePropertyChanged(_xml_element_DataConnection);
			}
		}

		/// <template g="proxy" g_prop="LevelOfDetailDataConnection" />
		public CIMDataConnection LevelOfDetailDataConnection
		{
			get { return _levelOfDetailDataConnection; }
			set
			{
				_levelOfDetailDataConnection = value;
				RaisePropertyChanged(_xml_element_LevelOfDetailDataConnection);
			}
		}

		/// <template g="proxy" g_prop="LevelOfDetailStatus" />
		public BAColorCodedLayerLODStatus LevelOfDetailStatus
		{
			get { return _levelOfDetailStatus; }
			set
			{
				_levelOfDetailStatus = value;
				RaisePropertyChanged(_xml_element_LevelOfDetailStatus);
			}
		}

		#endregion

		#region Xml Read/Write

		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Each branch matches one element name and returns true once read, so the two
			// connection elements may appear in any order or alone; a name matching none returns
			// false.
			if (base.ReadXmlElement(reader))
				return true;

			/// <template g="member" n="String" g_prop="LevelID" />
			if (reader.Name == _xml_element_LevelID)
			{
				_levelID = reader.ReadBasicElement<string>();
				return true;
			}

			/// <template g="member" n="CIMObject" g_subtype="CIMStandardDataConnection" g_prop="DataConnection">
			if (reader.Name == _xml_element_DataConnection)
			{
				// Still read when present, so documents carrying the obsolete connection keep it.
				_dataConnection = reader.ReadCIMElement<CIMStandardDataConnection>();
				return true;
			}

			/// <template g="member" n="CIMObject" g_subtype="CIMDataConnection" g_prop="LevelOfDetailDataConnection" />
			if (reader.Name == _xml_element_LevelOfDetailDataConnection)
			{
				_levelOfDetailDataConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}

			/// <template g="member" n="Enum" g_prop="LevelOfDetailStatus" />
			if (reader.Name == _xml_element_LevelOfDetailStatus)
			{
				_levelOfDetailStatus = reader.ReadBasicElement<BAColorCodedLayerLODStatus>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements first, then LevelID, both connections and the status, the same order
			// the binary form uses.
			base.WriteXmlElements(writer);

			/// <template g="writeMember" type="String" g_prop="LevelID" />
			writer.WriteElement(_xml_element_LevelID, _levelID);

			/// <template g="writeMember" type="CIMStandardDataConnection" g_prop="DataConnection" />
			writer.WriteElement(_xml_element_DataConnection, _dataConnection);

			/// <template g="writeMember" type="CIMDataConnection" g_prop="LevelOfDetailDataConnection" />
			writer.WriteElement(_xml_element_LevelOfDetailDataConnection, _levelOfDetailDataConnection);

			/// <template g="writeMember" type="BAColorCodedLayerLODStatus" g_prop="LevelOfDetailStatus" />
			writer.WriteElement(_xml_element_LevelOfDetailStatus, _levelOfDetailStatus);
		}

		#endregion

		#region JSON Serialization

		/// <summary>
		/// Serializes this to JSON.
		/// </summary>
		/// <param name="jObject">The JObject to be serialized to Json</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// Keys are camelCase versions of the XML names; the status enum is stored by name
			// through ToString, while the binary form writes its Int32 value.
			base.Serialize(jObject, settings);

			/// <template type="member" g="" g_prop="LevelID"/>
			jObject.AddValueProperty(_json_property_levelID, _levelID, true);

			/// <template type="member" g="CIMObject" g_prop="DataConnection"/>
			jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);

			/// <template type="member" g="CIMObject" g_prop="LevelOfDetailDataConnection"/>
			jObject.AddCIMObjectProperty(_json_property_levelOfDetailDataConnection, _levelOfDetailDataConnection, settings);

			/// <template type="member" g="Enum" g_prop="LevelOfDetailStatus"/>
			jObject[_json_property_levelOfDetailStatus] = _levelOfDetailStatus.ToString();
		}

		/// <summary>
		/// Deserializes from JSON.
		/// </summary>
		/// <param name="jObject">The JObject to be deserialized from Json</param>
		/// <param name="settings">The deserialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Try helpers write through ref into each field; the status is parsed back from its
			// name, mirroring Serialize.
			base.Deserialize(jObject, settings);

			/// <template g="member" n="String" ge="" g_prop="LevelID" />
			JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_levelID, ref _levelID);

			/// <template g="member" n="CIMObject" ge="" g_subtype="CIMStandardDataConnection" g_prop="DataConnection" />
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_dataConnection, ref _dataConnection, settings);

			/// <template g="member" n="CIMObject" ge="" g_subtype="CIMDataConnection" g_prop="LevelOfDetailDataConnection" />
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_levelOfDetailDataConnection, ref _levelOfDetailDataConnection, settings);

			/// <template g="member" n="Enum" g_prop="LevelOfDetailStatus" ge="BAColorCodedLayerLODStatus" g_subtype="BAColorCodedLayerLODStatus" />
			JsonUtils.TrySetEnumMember<BAColorCodedLayerLODStatus>(jObject, _json_property_levelOfDetailStatus, ref _levelOfDetailStatus);
		}

		//List support for FromJson/EncodeToJson
		public static CIMBALevelOfDetail FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Builds a fresh instance from JSON text; settings may stay null.
			return JsonUtils.FromJson<CIMBALevelOfDetail>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Clone

		public CIMBALevelOfDetail Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Encoding

		internal override void Deserialize(BinaryReader reader)
		{
			// Order must match Serialize: base, the ID string, obsolete connection, new
			// connection, then the Int32 status; reordering one side shifts every later value.
			base.Deserialize(reader);
			_levelID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The as casts give null when the stored object is of some other type, rather than
			// throwing.
			_dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMStandardDataConnection;
			_levelOfDetailDataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
			// The Int32 is cast unchecked, so a number outside the named statuses is kept as is.
			_levelOfDetailStatus = (BAColorCodedLayerLODStatus)(reader.ReadInt32());
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the type GUID; the base gets false so the GUID
			// appears once, before all members.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_levelID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_dataConnection, writer);
			BinaryUtil.WriteCIMObject(_levelOfDetailDataConnection, writer);
			writer.Write(Convert.ToInt32(_levelOfDetailStatus));
		}

		#endregion

		public CIMBALevelOfDetail()
		{
		}

		/// <summary>
		/// Fixed per-type identifier leading the binary form when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("373f3c75-dfcd-40e5-a692-10f280548db9");

		#region 2D Extent 
		#endregion
	}

	#endregion

}
