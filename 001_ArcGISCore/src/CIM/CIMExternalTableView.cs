using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Internal.Data;

namespace ArcGIS.Core.CIM
{	
	/// <summary>
	/// Represents a non-geographic table view on an data source defined by a CIMDataConnection.
	/// </summary>
	public class CIMExternalTableView : CIMTableView
	{
		#region XML Constants
		/// <summary>
		/// Used both as the XML element name and as the property-changed name raised by the
		/// DataConnection setter.
		/// </summary>
		private const string _xml_element_DataConnection = "DataConnection";
		#endregion

		#region JSON Constants
		private const string _json_property_dataConnection = "dataConnection";
		#endregion

		#region Fields
		private CIMDataConnection _dataConnection;
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets and sets the data connection definition for the source file containing the rows.
		/// </summary>
		public CIMDataConnection DataConnection { get => _dataConnection; set { _dataConnection = value; RaisePropertyChanged(_xml_element_DataConnection); } }

		#endregion

		#region XmlIO

		/// <summary>
		/// Reads a XmlElement from the specified XmlReader
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The inherited table view elements are handled first; only an element the base does
			// not claim is checked against the data connection name.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_DataConnection)
			{
				// Read as a nested CIM element, so the connection's own content is parsed by its
				// type rather than as a simple value.
				_dataConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Write XmlElements to the specified XmlWriter
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Written after all base elements, so in the output the connection follows the
			// inherited table view content.
			writer.WriteElement<CIMDataConnection>(_xml_element_DataConnection, _dataConnection);
		}
		#endregion

		#region JSON
		/// <summary>
		/// Serializes this instance of <see cref="CIMExternalTableView" /> to the given <see cref="JObject" />
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
		}

		/// <summary>
		/// Deserializes the specified <see cref="JObject" /> into this instance of <see cref="CIMExternalTableView" />
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// The connection is only replaced when the property is present; otherwise the current
			// value is kept.
			jObject.TrySetCIMObjectMember<CIMDataConnection>(_json_property_dataConnection, ref _dataConnection, settings);
		}

		/// <summary>
		/// Deserializes the specified json string into a new instance of <see cref="CIMExternalTableView" />
		/// </summary>
		public static CIMExternalTableView FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMExternalTableView>(json, settings);
		}

		/// <summary>
		/// Creates a JSON serialized string of this instance of <see cref="CIMExternalTableView" />
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a copy of this <see cref="CIMExternalTableView" />
		/// </summary>
		public CIMExternalTableView Clone()
		{
			// The copy goes through the JSON path, so the data connection in the clone is rebuilt
			// from its JSON form.
			return ProJsonUtils.Clone<CIMExternalTableView>(this);
		}
		#endregion

		#region Binary IO
		internal static Guid CLSID { get; } = new Guid("A98E74CC-ECB9-436E-8DE6-F84A32C96C63");

		/// <summary>
		/// Deserializes the given <paramref name="reader" /> using current version and assigns its property values to this instance of <see cref="CIMExternalTableView" />
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			
			// An object that is not a CIMDataConnection gives null here through the as cast
			// instead of throwing.
			_dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
		}

		/// <summary>
		/// Serializes the property values of this instance of <see cref="CIMExternalTableView" /> using current version to the given <paramref name="writer" />
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) /* writeCLSID */
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer); // write CLSID

			// The base writes without its own identifier, so just one identifier precedes the
			// object and the base data comes before the connection, matching Deserialize.
			base.Serialize(writer, false); /* writeCLSID */
			
			BinaryUtil.WriteCIMObject(_dataConnection, writer);
		}
		#endregion
	}
}
