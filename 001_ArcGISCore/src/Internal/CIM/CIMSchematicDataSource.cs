using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Allows schematic diagram classes to access multiple data source in a geodatabase.
	/// </summary>
	[Obsolete("CIMSchematicDataSource is deprecated at 2.0. ")]
	public class CIMSchematicDataSource : CIMObject
	{
		#region Overridden members

		/// <summary>
		/// De-serializes a single XML element identified by its name. 
		/// </summary>
		/// <param name="reader">XML reader at the current element</param>
		/// <returns>true if de-serialization of element succeeded.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// Base elements are handled first; only elements the base rejects are matched here.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_DataSourceCLSID)
			{
				_dataSourceCLSID = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DataSourceID)
			{
				// DataSourceID is read as an int, so non-numeric element text will not parse into
				// this field.
				_dataSourceID = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_InitString)
			{
				_initString = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}

			// Unrecognised elements are reported to the caller by returning false.
			return false; // unknown element in input
		}

		/// <summary>
		/// Serializes the members of this class as XML elements.
		/// </summary>
		/// <param name="writer">XML target</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<string>(_xml_element_DataSourceCLSID, _dataSourceCLSID);
			// The ID is always written to XML, including the default of -2.
			writer.WriteElement<int>(_xml_element_DataSourceID, _dataSourceID);
			writer.WriteElement<string>(_xml_element_InitString, _initString);
			writer.WriteElement<string>(_xml_element_Name, _name);
		}

		/// <summary>
		/// De-serializes XML back to an object of this type.
		/// </summary>
		/// <param name="xml">Caller is responsible for ensuring that XML is well-formed</param>
		/// <returns>De-serialized object.</returns>
		public static CIMSchematicDataSource FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMSchematicDataSource>(xml);
		}

		/// <summary>
		/// Serializes this object to XML, including the root (tag) of this object.
		/// </summary>
		/// <returns></returns>
		public override string ToXml()
		{
			return this.ToXml<CIMSchematicDataSource>();
		}

		#endregion Overridden members
		#region Additional persistence

		/// <summary>
		/// Write all the simple member values from this object into the JSON object.
		/// </summary>
		/// <param name="jObject">The JSON Object.</param>
		/// <param name="settings">The JSON serialization settings.</param>
		/// <remarks>
		/// Do not call this method directly, instead call ToJson() either on the  
		/// object itself or through the JsonUtils class.
		/// </remarks>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_dataSourceCLSID, _dataSourceCLSID);
			// The third argument is the same -2 the field starts with, so passing the default
			// along lets the JSON writer treat an unset ID specially; changing the field's initial
			// value without changing this argument would make the two disagree.
			jObject.AddValueProperty(_json_property_dataSourceID, _dataSourceID, -2);
			jObject.AddValueProperty(_json_property_initString, _initString);
			jObject.AddValueProperty(_json_property_name, _name);
		}

		/// <summary>
		/// Update all the simple members on this object with the value found in the JSON object.
		/// </summary>
		/// <param name="jObject">The JSON Object.</param>
		/// <param name="settings">The JSON de-serialization settings.</param>
		/// <remarks>
		/// Do not call this method directly, instead call FromJson() either on the 
		/// object itself or through the JsonUtils class.
		/// </remarks>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember<string>(_json_property_dataSourceCLSID, ref _dataSourceCLSID);
			// When dataSourceID is absent from the JSON the field keeps its initial -2.
			jObject.TrySetSimpleMember<int>(_json_property_dataSourceID, ref _dataSourceID);
			jObject.TrySetSimpleMember<string>(_json_property_initString, ref _initString);
			jObject.TrySetSimpleMember<string>(_json_property_name, ref _name);
		}

		/// <summary>
		/// De-serializes JSON back to an object of this type.
		/// </summary>
		/// <param name="json">Caller is responsible for ensuring that JSON is well-formed</param>
		/// <param name="settings">The JSON de-serialization settings (all defaults used if null is specified).</param>
		/// <returns>De-serialized object.</returns>
		public static CIMSchematicDataSource FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMSchematicDataSource>(settings);
		}

		/// <summary>
		/// Serializes this object to JSON.
		/// </summary>
		/// <param name="settings">The JSON serialization settings (all defaults used if null is specified).</param>
		/// <returns></returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion Additional persistence
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CIMSchematicDataSource class.
		/// </summary>
		public CIMSchematicDataSource() { }

		#endregion Constructors
		#region Private members

		private const string _xml_element_DataSourceCLSID = "DataSourceCLSID";
		private const string _xml_element_DataSourceID = "DataSourceID";
		private const string _xml_element_InitString = "InitString";
		private const string _xml_element_Name = "Name";

		private const string _json_property_dataSourceCLSID = "dataSourceCLSID";
		private const string _json_property_dataSourceID = "dataSourceID";
		private const string _json_property_initString = "initString";
		private const string _json_property_name = "name";


		/// <summary>
		/// -2 marks an ID that has not been assigned, and matches the default passed to
		/// AddValueProperty in Serialize.
		/// </summary>
		private int _dataSourceID = -2;
		private string _dataSourceCLSID;
		private string _initString;
		private string _name;
		#endregion Private members
		#region Public properties

		/// <summary>
		/// GUID of the data source.
		/// </summary>
		public string DataSourceCLSID
		{
			get { return _dataSourceCLSID; }
			set
			{
				_dataSourceCLSID = value;
				RaisePropertyChanged(_xml_element_DataSourceCLSID);
			}
		}

		/// <summary>
		/// ID of the data source.
		/// </summary>
		public int DataSourceID
		{
			get { return _dataSourceID; }
			set
			{
				_dataSourceID = value;
				// Notification uses the XML element name, which matches the property name here.
				RaisePropertyChanged(_xml_element_DataSourceID);
			}
		}

		/// <summary>
		/// Connection to the underlying geodatabase.
		/// </summary>
		public string InitString
		{
			get { return _initString; }
			set
			{
				_initString = value;
				RaisePropertyChanged(_xml_element_InitString);
			}
		}

		/// <summary>
		/// Name of dataset.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}
		#endregion Public properties
	}
}
