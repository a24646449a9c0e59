/*
 * Describes a calculator that draws statistical data from a feature-based dataset. It holds a
 * dataset ID, a data connection, an array of field definitions and a second connection for
 * apportionment. It extends the abstract calculator, so every XML, JSON and binary reader and
 * writer first handles the inherited Name and then these four members in one fixed order. Unlike
 * its base it has a CLSID, which its binary Serialize writes ahead of the inherited data when
 * asked. Property setters raise change notifications named by the XML element constants, while the
 * readers write the backing fields directly.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
		/// <summary>
		/// Feature class based implementation of CIMStatisticalDataCollectionCalculator.
		/// </summary>
	public  class CIMStatisticalDataCollectionFeatureLayerCalculator: CIMStatisticalDataCollectionCalculator
	{
		#region Members

		/// <summary>
		/// The abstract base has no identifier of its own, so this is the only one written for a
		/// calculator of this kind, and only when writeCLSID is true.
		/// </summary>
		static internal Guid CLSID { get; } = new Guid(291641291u, 5768, 16458, 152, 220, 22, 23, 81, 123, 219, 92);

		public string DatasetID
		{
			get { return _datasetID; }
			set 
			{
				_datasetID = value; 
				RaisePropertyChanged(_xml_element_DatasetID);
			}
		}

		/// <summary>
		/// The connection object is stored by reference, so later changes to it show through here
		/// without raising a notification.
		/// </summary>
		public ArcGIS.Core.CIM.CIMDataConnection DataConnection
		{
			get { return _dataConnection; }
			set 
			{
				_dataConnection = value; 
				RaisePropertyChanged(_xml_element_DataConnection);
			}
		}

		/// <summary>
		/// The field array is kept by reference rather than copied. Each item is a CIM object, so
		/// it is serialized through the CIM array helpers rather than the simple ones.
		/// </summary>
		public ArcGIS.Core.CIM.CIMStatisticalDataCollectionField[] Fields
		{
			get { return _fields; }
			set 
			{
				_fields = value; 
				RaisePropertyChanged(_xml_element_Fields);
			}
		}

		/// <summary>
		/// A second connection of the same type as DataConnection, stored and serialized
		/// independently of it.
		/// </summary>
		public ArcGIS.Core.CIM.CIMDataConnection ApportionmentDatasetConnection
		{
			get { return _apportionmentDatasetConnection; }
			set 
			{
				_apportionmentDatasetConnection = value; 
				RaisePropertyChanged(_xml_element_ApportionmentDatasetConnection);
			}
		}
 
		#endregion

		#region XML Serialization
		private const string _xml_element_DatasetID = "DatasetID";
		private const string _xml_element_DataConnection = "DataConnection";
		private const string _xml_element_Fields = "Fields";
		private const string _xml_element_ApportionmentDatasetConnection = "ApportionmentDatasetConnection";

		/// <summary>
		/// The base check handles Name before these four names are tested. Unmatched names return
		/// false, and a repeated element overwrites the earlier value.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;
			if (reader.Name == _xml_element_DatasetID)
			{
				_datasetID = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DataConnection)
			{
				// The explicit cast throws InvalidCastException if the element produces something
				// other than a CIMDataConnection, whereas the binary reader turns that case into
				// null.
				_dataConnection = (ArcGIS.Core.CIM.CIMDataConnection)reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name == _xml_element_Fields)
			{
				_fields = XmlReaderExtensions.ReadCIMArrayElement<ArcGIS.Core.CIM.CIMStatisticalDataCollectionField>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ApportionmentDatasetConnection)
			{
				_apportionmentDatasetConnection = (ArcGIS.Core.CIM.CIMDataConnection)reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}

			return false;
		} 

		/// <summary>
		/// Writes Name through the base first, then the four members in declaration order, which
		/// fixes the element order in the output.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_DatasetID, _datasetID);

			writer.WriteElement(_xml_element_DataConnection, _dataConnection);

			XmlWriterExtensions.WriteArrayElement(writer, _xml_element_Fields, _fields);

			writer.WriteElement(_xml_element_ApportionmentDatasetConnection, _apportionmentDatasetConnection);
		}
		#endregion

		#region Json Serialization
		private const string _json_property_datasetID = "datasetID";
		private const string _json_property_dataConnection = "dataConnection";
		private const string _json_property_fields = "fields";
		private const string _json_property_apportionmentDatasetConnection = "apportionmentDatasetConnection";

		/// <summary>
		/// Adds the inherited name property first, then the dataset ID as a plain value and the
		/// connections and fields through the CIM helpers, which are handed the settings.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_datasetID, _datasetID, true);

			jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_fields, _fields, settings);

			jObject.AddCIMObjectProperty(_json_property_apportionmentDatasetConnection, _apportionmentDatasetConnection, settings);

		}

		/// <summary>
		/// Each TrySet call writes through ref straight into a backing field, bypassing the setters
		/// and their notifications.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_datasetID, ref _datasetID);

			jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);

			jObject.TrySetCIMObjectArrayMember(_json_property_fields, ref _fields, settings);

			jObject.TrySetCIMObjectMember(_json_property_apportionmentDatasetConnection, ref _apportionmentDatasetConnection, settings);

		}

		/// <summary>Create a CIMStatisticalDataCollectionFeatureLayerCalculator from a Json string</summary>
		/// <param name='json'>A Json string that represents a CIMStatisticalDataCollectionFeatureLayerCalculator.</param>
		/// <param name='settings'>Optional deserialization settings.</param>
		public static new CIMStatisticalDataCollectionFeatureLayerCalculator FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMStatisticalDataCollectionFeatureLayerCalculator>(json, settings);
		}

		/// <summary>Returns a Json string that represents the CIMStatisticalDataCollectionFeatureLayerCalculator.</summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>Creates a copy of the CIMStatisticalDataCollectionFeatureLayerCalculator object.</summary>
		public new CIMStatisticalDataCollectionFeatureLayerCalculator Clone()
		{
			return (CIMStatisticalDataCollectionFeatureLayerCalculator)ProJsonUtils.Clone<CIMStatisticalDataCollectionFeatureLayerCalculator>(this);
		}

		#endregion

		#region Binary Serialization

		/// <summary>
		/// Reads the inherited Name first, then these members in exactly the order Serialize writes
		/// them. A mismatch on either side misreads every value that follows.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_datasetID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The as operator yields null instead of throwing if the object read is not a
			// CIMDataConnection.
			_dataConnection = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMDataConnection;
			// Fills the field array through ref, between the two connections, to match the
			// position the writer gives it.
			BinaryUtil.ReadCIMObjectArray(ref _fields, reader);
			_apportionmentDatasetConnection = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMDataConnection;
		}

		/// <summary>
		/// The identifier goes first when requested, then the base with false, which writes Name
		/// without an identifier, then the four members.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID=true)
		{
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_datasetID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_dataConnection, writer);
			BinaryUtil.WriteCIMObjectArray(_fields, writer);
			BinaryUtil.WriteCIMObject(_apportionmentDatasetConnection, writer);
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// All four backing fields start null until a setter or one of the readers assigns them.
		/// </summary>
		private string _datasetID = null;
		private ArcGIS.Core.CIM.CIMDataConnection _dataConnection = null;
		private ArcGIS.Core.CIM.CIMStatisticalDataCollectionField[] _fields = null;
		private ArcGIS.Core.CIM.CIMDataConnection _apportionmentDatasetConnection = null;

		#endregion
	}

}
