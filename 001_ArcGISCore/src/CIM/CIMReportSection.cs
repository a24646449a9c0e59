/*
 * Describes a report section that carries a report data source and an array of expression infos in
 * addition to the inherited section settings. XML, JSON and binary handling each let
 * CIMReportSectionElement handle its members first, then add the data source and then the
 * expressions. The XML and JSON readers store values directly into the fields, so loading raises
 * no change notifications; only the public setters raise them.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{

	public class CIMReportSection : CIMReportSectionElement
	{
		#region Fields
		private CIMReportDataSource _dataSource;
		private CIMExpressionInfo[] _expressions;
		#endregion

		#region XmlElement_Names
		private const string _xml_element_DataSource = "DataSource";
		private const string _xml_element_Expressions = "Expressions";
		#endregion

		#region Json_PropertyNames
		private const string _json_property_dataSource = "dataSource";
		private const string _json_property_expressions = "expressions";
		#endregion

		#region Public Properties
		public CIMReportDataSource DataSource
		{
			get => _dataSource;
			set { _dataSource = value; RaisePropertyChanged(_xml_element_DataSource); }
		}

		/// <summary>
		/// The setter keeps the caller's array reference itself. Later edits to that array's items
		/// are seen by this object without any notification.
		/// </summary>
		public CIMExpressionInfo[] Expressions
		{
			get => _expressions;
			set { _expressions = value; RaisePropertyChanged(_xml_element_Expressions); }
		}
		#endregion

		#region Xml Serialization
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			else if (reader.Name == _xml_element_DataSource)
			{
				_dataSource = reader.ReadCIMElement<CIMReportDataSource>();
				return true;
			}

			else if (reader.Name == _xml_element_Expressions)
			{
				// The whole array is replaced by what the element holds; it is not merged with any
				// existing entries.
				_expressions = reader.ReadCIMArrayElement<CIMExpressionInfo>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<CIMReportDataSource>(_xml_element_DataSource, _dataSource);
			writer.WriteArrayElement<CIMExpressionInfo>(_xml_element_Expressions, _expressions);
		}

		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_dataSource, _dataSource, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_expressions, _expressions, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectMember<CIMReportDataSource>(_json_property_dataSource, ref _dataSource, settings);
			// The array field is passed by ref so the helper can replace it in place.
			jObject.TrySetCIMObjectArrayMember<CIMExpressionInfo>(_json_property_expressions, ref _expressions, settings);
		}

		#endregion Json Serialization


		#region Public Methods

		public static CIMReportSection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMReportSection>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMReportSection Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary Serialization

		internal static Guid CLSID { get; } = new Guid("2EF88527-70F8-4481-8220-CB427DB4AD92");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The as cast yields null, not an exception, if the stored object is of another type.
			_dataSource = BinaryUtil.ReadCIMObject(reader) as CIMReportDataSource;
			// The array is filled through ref rather than returned, so the helper assigns the
			// field itself. It must be read after the data source to match the write order.
			BinaryUtil.ReadCIMObjectArray(ref _expressions, reader);
		}

		internal override void Serialize(BinaryWriter writer, Boolean writeCLSID = true)
		{
			// The GUID written is this class's CLSID. base.Serialize receives false, so
			// CIMReportSectionElement adds no GUID of its own before its fields.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(_dataSource, writer);
			BinaryUtil.WriteCIMObjectArray(_expressions, writer);
		}

		#endregion
	}
}
