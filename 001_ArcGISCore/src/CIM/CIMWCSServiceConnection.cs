/*
 * Holds the settings of a WCS service connection and moves them between XML, JSON and binary
 * forms: a coverage name, a version, a nested server connection and a capabilities property set.
 * Each format has a pair of overrides that call the base class first and then handle these four
 * fields, so base data always comes before them. The XML reader is called once per element and
 * reports whether it used that element. The binary reader depends on the fields arriving in
 * exactly the order the binary writer emits them. Property setters raise change notifications
 * named after the XML element constants.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core;
using System.IO;




namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Public interface of CIMWCSServiceConnection.
	/// </summary>
	public class CIMWCSServiceConnection : CIMServiceConnection
	{
		#region XML constants
		/// <summary>
		/// These element names are also the property names that the setters below pass to
		/// RaisePropertyChanged.
		/// </summary>
		private const string _xml_element_CoverageName = "CoverageName";
		private const string _xml_element_Version = "Version";
		private const string _xml_element_ServerConnection = "ServerConnection";
		private const string _xml_element_CapabilitiesParameters = "CapabilitiesParameters";
		#endregion
		#region JSON constants
		private const string _json_property_coverageName = "coverageName";
		private const string _json_property_version = "version";
		private const string _json_property_serverConnection = "serverConnection";
		private const string _json_property_capabilitiesParameters = "capabilitiesParameters";
		#endregion
		#region private variables
		private string _coverageName;
		private string _version;
		private CIMInternetServerConnectionBase _serverConnection;
		/// <summary>
		/// Kept as a concrete Dictionary even though the property exposes IDictionary; the XML and
		/// binary readers assign the result of their property-set helpers directly to this field.
		/// </summary>
		private Dictionary<string, object> _capabilitiesParameters;
		#endregion
		#region properties
		/// <summary>
		/// Identifies and describes a WCS coverage. See section 7 of the WCS 1.0.0 specification.
		/// </summary>
		public string CoverageName
		{
			get { return _coverageName; }
			set { _coverageName = value; RaisePropertyChanged(_xml_element_CoverageName); }
		}

		/// <summary>
		/// String describing the version of the WCS to be used .
		/// </summary>
		public string Version
		{
			get { return _version; }
			set { _version = value; RaisePropertyChanged(_xml_element_Version); }
		}

		public CIMInternetServerConnectionBase ServerConnection
		{
			get { return _serverConnection; }
			set { _serverConnection = value; RaisePropertyChanged(_xml_element_ServerConnection); }
		}

		public IDictionary<string, Object> CapabilitiesParameters
		{
			get { return _capabilitiesParameters; }
			// A non-null value is copied into a new Dictionary, so later edits to the caller's
			// dictionary do not reach this object; null stays null.
			set { _capabilitiesParameters = value == null ? null : new Dictionary<string, Object>(value); RaisePropertyChanged(_xml_element_CapabilitiesParameters); }
		}

		#endregion

		#region XML serialization
		/// <summary>
		/// Written ahead of the binary payload when Serialize is asked to write a class id.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("EDAA64FF-C253-40F3-866D-A771663F21AD");
		
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at every element; this class checks its own
			// four names only when the base declines.
			if (base.ReadXmlElement(reader))
				return true;
			
			if (reader.Name == _xml_element_CoverageName)
			{
				_coverageName = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Version)
			{
				_version = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_ServerConnection)
			{
				_serverConnection = XmlReaderExtensions.ReadCIMElement<CIMInternetServerConnectionBase>(reader);
				return true;
			}

			if (reader.Name == _xml_element_CapabilitiesParameters)
			{
				_capabilitiesParameters = reader.ReadCIMPropertySetElement();
				return true;
			}

			// Returning false tells the caller that the current element belongs neither to this
			// class nor to its bases.
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			
			// These elements follow the base elements in a fixed order: coverage name, version,
			// server connection, then capabilities.
			writer.WriteElement<string>(_xml_element_CoverageName, _coverageName, false);
			writer.WriteElement<string>(_xml_element_Version, _version, false);
			writer.WriteElement<CIMInternetServerConnectionBase>(_xml_element_ServerConnection, _serverConnection, false);
			writer.WritePropertySet(_xml_element_CapabilitiesParameters, _capabilitiesParameters, false);
		}
		#endregion
		#region JSON serialization
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The two strings go through the simple value helper, while the connection and
			// dictionary use settings-aware helpers for nested CIM objects and property sets.
			jObject.AddValueProperty(_json_property_coverageName, _coverageName, true);
			jObject.AddValueProperty(_json_property_version, _version, true);
			jObject.AddCIMObjectProperty(_json_property_serverConnection, _serverConnection, settings);
			jObject.AddDictionaryProperty(_json_property_capabilitiesParameters, _capabilitiesParameters, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			
			// Each field is passed by ref so the helper can assign it directly.
			JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_coverageName, ref _coverageName);
			JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_version, ref _version);
			JsonUtils.TrySetCIMObjectMember<CIMInternetServerConnectionBase>(jObject, _json_property_serverConnection, ref _serverConnection, settings);
			JsonUtils.TrySetDictionaryMember(jObject, _json_property_capabilitiesParameters, ref _capabilitiesParameters, settings);
		}
        /// <summary>
        /// Deserialize a JSON string to CIMObject.
        /// </summary>
        /// <param name="json">A JSON string.</param>
        /// <param name="settings">An optional JsonDeserializationSettings object.</param>
        /// <returns>A CIMObject object.</returns>
        public static CIMWCSServiceConnection FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMWCSServiceConnection>(json, settings);

        /// <summary>
        /// Serialize a CIMObject to JSON string.
        /// </summary>
        /// <param name="settings">An optional JsonSerializationSettings object.</param>
        /// <returns>A JSON string.</returns>
        public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

        /// <summary>
        /// Create a deep copy of this CIMObject.
        /// </summary>
        public CIMWCSServiceConnection Clone() => ProJsonUtils.Clone<CIMWCSServiceConnection>(this);
		#endregion
		#region Binary serialization
		/// <summary>
		/// Reads the base fields, then the four fields in the same order Serialize writes them, so
		/// changing the order in only one of the two methods breaks round trips. This method reads
		/// no class id. The server connection is cast with as, so a stored object of another type
		/// becomes null instead of throwing.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_coverageName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_version = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_serverConnection = BinaryUtil.ReadCIMObject(reader) as CIMInternetServerConnectionBase;
			_capabilitiesParameters = BinaryUtil.ReadPropertySet(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes this class's GUID; the base is called with false so
			// the stream holds a single class id. The resulting layout is the GUID, then the base
			// fields, then coverage name, version, server connection and property set.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			
			BinaryUtil.WriteString(_coverageName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_version, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_serverConnection, writer);
			BinaryUtil.WritePropertySet(_capabilitiesParameters, writer);
		}
		#endregion
	}
}
