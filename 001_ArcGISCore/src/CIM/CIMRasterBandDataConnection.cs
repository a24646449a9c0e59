/*
 * Holds six settings for a raster band data source (workspace connection string, workspace
 * factory, custom factory CLSID string, dataset name, dataset type and band name) and moves them
 * to and from XML, JSON and a binary stream. In every format, the read and write methods first
 * hand off to the base CIMDataConnection, so base data always comes before this class's fields.
 * Property setters raise a change notification, but the serialization methods assign the backing
 * fields directly and so raise none. The binary layout puts the band name first, unlike the XML
 * and JSON order, so the binary reader and writer must be changed together.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using CalciteChartNumber = System.Double;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Raster Band Data Connection
	/// </summary>
	public class CIMRasterBandDataConnection : CIMDataConnection
	{

		#region XML property names

		// ReSharper disable InconsistentNaming
		private const string _xml_element_WorkspaceConnectionString = "WorkspaceConnectionString";
		private const string _xml_element_WorkspaceFactory = "WorkspaceFactory";
		private const string _xml_element_CustomWorkspaceFactoryCLSID = "CustomWorkspaceFactoryCLSID";
		private const string _xml_element_Dataset = "Dataset";
		private const string _xml_element_DatasetType = "DatasetType";
		private const string _xml_element_RasterBandName = "RasterBandName";
		// ReSharper restore InconsistentNaming

		#endregion

		#region Json property names

		// ReSharper disable InconsistentNaming
		private const string _json_property_workspaceConnectionString = "workspaceConnectionString";
		/// <summary>
		/// These camelCase names are the JObject keys used by both Serialize and Deserialize, so
		/// renaming one breaks reading JSON written under the old key.
		/// </summary>
		private const string _json_property_workspaceFactory = "workspaceFactory";
		private const string _json_property_customWorkspaceFactoryCLSID = "customWorkspaceFactoryCLSID";
		private const string _json_property_dataset = "dataset";
		private const string _json_property_datasetType = "datasetType";
		private const string _json_property_rasterBandName = "rasterBandName";
		// ReSharper restore InconsistentNaming

		#endregion

		#region Properties

		internal static Guid CLSID { get; } = new Guid(0x162AA099u, 0x990B, 0x472E, 0xb2, 0x0f, 0xf1, 0x3a, 0x05, 0x9f, 0xfe, 0xd8);

		#endregion

		#region Private member variables
		// ReSharper disable InconsistentNaming

		private string _workspaceConnectionString;
		private WorkspaceFactory _workspaceFactory;
		private string _customWorkspaceFactoryCLSID;
		private string _dataset;
		private esriDatasetType _datasetType;
		private string _rasterBandName;
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the workspaceConnectionString
		/// </summary>
		/// <value>The workspaceConnectionString.</value>
		public string WorkspaceConnectionString
		{
			get { return _workspaceConnectionString; }
			// The notification passes the XML element constant, which is spelled the same as the
			// property, so renaming either one alone changes the name reported to listeners.
			set { _workspaceConnectionString = value; RaisePropertyChanged(_xml_element_WorkspaceConnectionString); }
		}

		/// <summary>
		/// Gets or sets the workspaceFactory
		/// </summary>
		/// <value>The workspaceFactory.</value>
		public WorkspaceFactory WorkspaceFactory
		{
			get { return _workspaceFactory; }
			set { _workspaceFactory = value; RaisePropertyChanged(_xml_element_WorkspaceFactory); }
		}

		/// <summary>
		/// Gets or sets the customWorkspaceFactoryCLSID
		/// </summary>
		/// <value>The customWorkspaceFactoryCLSID.</value>
		public string CustomWorkspaceFactoryCLSID
		{
			get { return _customWorkspaceFactoryCLSID; }
			set { _customWorkspaceFactoryCLSID = value; RaisePropertyChanged(_xml_element_CustomWorkspaceFactoryCLSID); }
		}

		/// <summary>
		/// Gets or sets the dataset
		/// </summary>
		/// <value>The dataset.</value>
		public string Dataset
		{
			get { return _dataset; }
			set { _dataset = value; RaisePropertyChanged(_xml_element_Dataset); }
		}

		/// <summary>
		/// Gets or sets the datasetType
		/// </summary>
		/// <value>The datasetType.</value>
		public esriDatasetType DatasetType
		{
			get { return _datasetType; }
			set { _datasetType = value; RaisePropertyChanged(_xml_element_DatasetType); }
		}

		/// <summary>
		/// Gets or sets the rasterBandName
		/// </summary>
		/// <value>The rasterBandName.</value>
		public string RasterBandName
		{
			get { return _rasterBandName; }
			set { _rasterBandName = value; RaisePropertyChanged(_xml_element_RasterBandName); }
		}
		#endregion

		#region XML Serialization

		/// <summary>
		/// Returns true only when the current element was consumed. The base class is asked first,
		/// so a base element name wins over any identical name here. An unrecognised name returns
		/// false with the reader left on that element.
		/// </summary>
		protected override Boolean ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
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
			if (reader.Name == _xml_element_RasterBandName)
			{
				_rasterBandName = reader.ReadBasicElement<string>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// All six elements are written on every call, including null strings, in a fixed order.
		/// Reading matches on element name, so the order here only has to follow the base elements.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{

			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_WorkspaceConnectionString, _workspaceConnectionString);

			writer.WriteElement(_xml_element_WorkspaceFactory, _workspaceFactory);

			writer.WriteElement(_xml_element_CustomWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID);

			writer.WriteElement(_xml_element_Dataset, _dataset);

			writer.WriteElement(_xml_element_DatasetType, _datasetType);

			writer.WriteElement(_xml_element_RasterBandName, _rasterBandName);
		}

		#endregion

		#region Json Serialization

		/// <summary>
		/// The four strings go through AddValueProperty, while the two enums are stored by their
		/// ToString text. A defined enum value therefore appears as its member name, and an
		/// undefined one as its number.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_workspaceConnectionString, _workspaceConnectionString, true);

			jObject[_json_property_workspaceFactory] = _workspaceFactory.ToString();

			jObject.AddValueProperty(_json_property_customWorkspaceFactoryCLSID, _customWorkspaceFactoryCLSID, true);

			jObject.AddValueProperty(_json_property_dataset, _dataset, true);

			jObject[_json_property_datasetType] = _datasetType.ToString();

			jObject.AddValueProperty(_json_property_rasterBandName, _rasterBandName, true);
		}

		/// <summary>
		/// Each call fills one field by reference and uses the same key that Serialize writes.
		/// Enums go through TrySetEnumMember to match the text form produced by ToString.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_workspaceConnectionString, ref _workspaceConnectionString);

			JsonUtils.TrySetEnumMember(jObject, _json_property_workspaceFactory, ref _workspaceFactory);

			JsonUtils.TrySetSimpleMember(jObject, _json_property_customWorkspaceFactoryCLSID, ref _customWorkspaceFactoryCLSID);

			JsonUtils.TrySetSimpleMember(jObject, _json_property_dataset, ref _dataset);

			JsonUtils.TrySetEnumMember(jObject, _json_property_datasetType, ref _datasetType);

			JsonUtils.TrySetSimpleMember(jObject, _json_property_rasterBandName, ref _rasterBandName);
		}

		/// <summary>
		/// Declared with new so that the static call returns this concrete type instead of the base
		/// type.
		/// </summary>
		public static new CIMRasterBandDataConnection FromJson(String json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMRasterBandDataConnection>(json, settings);
		}

		public override String ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Copies through ProJsonUtils, and new gives callers the concrete type without a cast.
		/// </summary>
		public new CIMRasterBandDataConnection Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion


		/// <summary>
		/// Reads fields in exactly the order Serialize writes them, starting with the band name.
		/// The GUID that Serialize can write before the base data is not read here, so the stream
		/// must already be past it.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_rasterBandName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_workspaceConnectionString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The workspace factory is cast straight from its stored integer, while the dataset
			// type is passed through TranslateNativeEnumValue. Each must mirror the matching write
			// below.
			_workspaceFactory = (WorkspaceFactory)reader.ReadInt32();
			_customWorkspaceFactoryCLSID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_dataset = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_datasetType = (esriDatasetType)BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriDatasetType));
		}

		/// <summary>
		/// When writeCLSID is true, this class's GUID comes first. Passing false to the base stops
		/// a second GUID from being written, so at most one tag, this class's own, comes before the
		/// data.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_rasterBandName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_workspaceConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Convert.ToInt32 on the enum writes its underlying number, which the reader casts
			// back unchanged.
			writer.Write(Convert.ToInt32(_workspaceFactory));
			BinaryUtil.WriteString(_customWorkspaceFactoryCLSID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_dataset, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Converts the managed value with TranslateManagedEnumValue, the reverse of the
			// TranslateNativeEnumValue step in Deserialize, so a value written here reads back as
			// the same member.
			writer.Write(BinaryUtil.TranslateManagedEnumValue(Convert.ToInt32(_datasetType), typeof(esriDatasetType)));
		}
	}
}
