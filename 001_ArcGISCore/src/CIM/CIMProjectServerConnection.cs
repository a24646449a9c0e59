/*
 * Holds the settings of a project server connection: a connection mode, a name, a server type, a
 * staging folder, and a flag for using the default staging folder that starts true. It extends
 * CIMInternetServerConnectionBase and adds these five fields to each of three formats, XML, JSON
 * and binary, always after the base class's data. Both enums are written by member name in JSON
 * and as 32-bit integers in binary. The binary reader must take the fields in exactly the order
 * Serialize writes them: mode, name, server type, folder, flag.
 */
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using StringSizeType = ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType;
using ChartGeometryType = ArcGIS.Core.CIM.ChartGeometryType;
using EmptyChartDisplay = ArcGIS.Core.CIM.EmptyChartDisplay;
using VisualVariableType = ArcGIS.Core.CIM.VisualVariableType;
namespace ArcGIS.Core.CIM
{
	public class CIMProjectServerConnection : CIMInternetServerConnectionBase
	{

		#region Constructors

		public CIMProjectServerConnection()
		{
		}

		/// <summary>
		/// Type tag written ahead of the binary payload when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(4282457241u, 1163, 16728, 185, 96, 201, 183, 57, 178, 181, 173);

		#endregion

		#region Public properties

		/// <summary>
		/// Mode
		/// </summary>
		public ConnectionMode ConnectionMode
		{
			get { return _connectionMode; }
			set { _connectionMode = value; RaisePropertyChanged(_xml_element_ConnectionMode); }
		}

		/// <summary>
		/// Name of the connection.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; RaisePropertyChanged(_xml_element_Name); }
		}

		/// <summary>
		/// The type of the server.
		/// </summary>
		public ServerType ServerType
		{
			get { return _serverType; }
			set { _serverType = value; RaisePropertyChanged(_xml_element_ServerType); }
		}

		/// <summary>
		/// The staging folder.
		/// </summary>
		public string StagingFolder
		{
			get { return _stagingFolder; }
			set { _stagingFolder = value; RaisePropertyChanged(_xml_element_StagingFolder); }
		}

		/// <summary>
		/// Whether to use the default staging folder.
		/// </summary>
		public bool UseDefaultStagingFolder
		{
			get { return _useDefaultStagingFolder; }
			set { _useDefaultStagingFolder = value; RaisePropertyChanged(_xml_element_UseDefaultStagingFolder); }
		}

		#endregion

		#region Private Fields

		private const string _xml_element_ConnectionMode = "ConnectionMode";
		private const string _xml_element_Name = "Name";
		private const string _xml_element_ServerType = "ServerType";
		private const string _xml_element_StagingFolder = "StagingFolder";
		private const string _xml_element_UseDefaultStagingFolder = "UseDefaultStagingFolder";

		// Fields / backing properties
		private ConnectionMode _connectionMode;
		/// <summary>
		/// Null until it is set or read. The string writers receive the field as it stands.
		/// </summary>
		private string _name;
		/// <summary>
		/// Like the connection mode above, this field starts at the enum's zero value.
		/// </summary>
		private ServerType _serverType;
		private string _stagingFolder;
		/// <summary>
		/// Starts true, so a new connection reports true until the flag is set or read. The binary
		/// reader passes the same true to ReadVariantBool.
		/// </summary>
		private bool _useDefaultStagingFolder = true;

		#endregion

		#region XML Serialization

		// override called by DataReaderImpl
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base element names are matched first. Only the five names below are claimed here,
			// and anything else returns false to the caller.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ConnectionMode)
			{
				_connectionMode = reader.ReadBasicElement<ConnectionMode>();
				return true;
			}

			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_ServerType)
			{
				_serverType = reader.ReadBasicElement<ServerType>();
				return true;
			}

			if (reader.Name == _xml_element_StagingFolder)
			{
				_stagingFolder = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_UseDefaultStagingFolder)
			{
				_useDefaultStagingFolder = reader.ReadBasicElement<bool>();
				return true;
			}

			return false;
		}

		// override called by DataWriterImpl
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then the five fields in declaration order.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_ConnectionMode, _connectionMode);
			writer.WriteElement(_xml_element_Name, _name);
			writer.WriteElement(_xml_element_ServerType, _serverType);
			writer.WriteElement(_xml_element_StagingFolder, _stagingFolder);
			writer.WriteElement(_xml_element_UseDefaultStagingFolder, _useDefaultStagingFolder);
		}

		#endregion

		#region Json Serialization

		private const string _json_property_connectionMode = "connectionMode";
		private const string _json_property_name = "name";
		private const string _json_property_serverType = "serverType";
		private const string _json_property_stagingFolder = "stagingFolder";
		private const string _json_property_useDefaultStagingFolder = "useDefaultStagingFolder";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Enums are turned into their member names with ToString, and TrySetEnumMember in
			// Deserialize parses them back. Renaming an enum member therefore changes the stored
			// JSON.
			jObject[_json_property_connectionMode] = _connectionMode.ToString();
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject[_json_property_serverType] = _serverType.ToString();
			jObject.AddValueProperty(_json_property_stagingFolder, _stagingFolder, true);
			// Only the bool call passes settings to AddValueProperty; the string calls pass none.
			jObject.AddValueProperty(_json_property_useDefaultStagingFolder, _useDefaultStagingFolder, true, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each field is passed by ref so the helpers can assign it in place.
			jObject.TrySetEnumMember<ConnectionMode>(_json_property_connectionMode, ref _connectionMode);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetEnumMember<ServerType>(_json_property_serverType, ref _serverType);
			jObject.TrySetSimpleMember(_json_property_stagingFolder, ref _stagingFolder);
			jObject.TrySetSimpleMember(_json_property_useDefaultStagingFolder, ref _useDefaultStagingFolder);
		}

		public static CIMProjectServerConnection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMProjectServerConnection>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMProjectServerConnection Clone()
		{
			return ProJsonUtils.Clone<CIMProjectServerConnection>(this);
		}

		#endregion


		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The layout after the base data is: Int32 mode, character-counted name, Int32 server
			// type, character-counted folder, variant bool. Reordering either this method or
			// Serialize without the other misreads every later field.
			_connectionMode = (ConnectionMode)reader.ReadInt32();
			_name = BinaryUtil.ReadString(reader, StringSizeType.CharacterCount);
			_serverType = (ServerType)reader.ReadInt32();
			_stagingFolder = BinaryUtil.ReadString(reader, StringSizeType.CharacterCount);
			_useDefaultStagingFolder = BinaryUtil.ReadVariantBool(reader, true);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the CLSID, and base gets false, so one type tag
			// precedes the data. Deserialize does not read the tag, so the caller consumes it
			// first.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			// Enums are written as their underlying 32-bit value, so renumbering a member changes
			// the binary data, and the cast on read maps it back.
			writer.Write(Convert.ToInt32(_connectionMode));
			BinaryUtil.WriteString(_name, writer, StringSizeType.CharacterCount);
			writer.Write(Convert.ToInt32(_serverType));
			BinaryUtil.WriteString(_stagingFolder, writer, StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_useDefaultStagingFolder, writer);
		}

		#endregion

	}
}
