using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Defines a related document section which integrates related items to the element.
	/// </summary>
	public class CIMRelatedReportSection : CIMReportSectionElement
	{
		/// <summary>
		/// Element names are also used as property change keys.
		/// </summary>
		private const string _xml_element_DataSource = "DataSource";
		private const string _xml_element_RelateName = "RelateName";
		private const string _xml_element_Expressions = "Expressions";
		private const string _json_property_dataSource = "dataSource";
		private const string _json_property_relateName = "relateName";
		private const string _json_property_expressions = "expressions";

		private CIMReportDataSource _dataSource;
		private string _relateName;
		private CIMExpressionInfo[] _expressions;

        /// <summary>
        /// Binary type tag for this section; the value must stay fixed for saved reports to load.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(510814348u, 12261, 17035, 145, 209, 136, 14, 134, 159, 120, 139);

		/// <summary>
		/// The CIM report data source defining the layout data source of the section.
		/// </summary>
		public CIMReportDataSource DataSource
		{
			get => _dataSource;
            set
            {
                _dataSource = value;
                RaisePropertyChanged(_xml_element_DataSource);
            }
		}

		/// <summary>
		/// Name of the relate which exists on the parent section that is used to populate the items in this section
		/// </summary>
		public string RelateName
		{
			get => _relateName;
            set
            {
                _relateName = value;
                RaisePropertyChanged(_xml_element_RelateName);
            }
		}

		/// <summary>
		/// Expressions defining report properties that will be controlled/set by these expressions.
		/// </summary>
		public CIMExpressionInfo[] Expressions
		{
			get => _expressions;
            set
            {
                _expressions = value;
                RaisePropertyChanged(_xml_element_Expressions);
            }
		}

		#region Protected members

		/// <summary>
		/// Checks for the know local elements and reads their values from the descendant reader
		/// </summary>
		/// <param name="reader">An XML reader positioned in an element</param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if (reader.Name == _xml_element_DataSource)
			{
				// A data source of another type in XML is rejected or converted by ReadCIMElement,
				// not here.
				_dataSource = reader.ReadCIMElement<CIMReportDataSource>();
				return true;
			}
			else if (reader.Name == _xml_element_RelateName)
			{
				_relateName = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Expressions)
			{
				_expressions = reader.ReadCIMArrayElement<CIMExpressionInfo>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes out the elements to the XML writer, including the
		/// base class elements.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_DataSource, _dataSource, false);
			writer.WriteElement(_xml_element_RelateName, _relateName, false);
			writer.WriteArrayElement(_xml_element_Expressions, _expressions, false);
		}

		#endregion

		#region Methods

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_dataSource, _dataSource, settings);
			// True is passed for the relate name string.
			jObject.AddValueProperty(_json_property_relateName, _relateName, true);
			jObject.AddCIMObjectArrayProperty(_json_property_expressions, _expressions, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_dataSource, ref _dataSource, settings);
			// An absent relateName keeps its current value.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_relateName, ref _relateName);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_expressions, ref _expressions, settings);
		}

		/// <summary>
		/// Creates a CIMRelatedReportSection object from the supplied JSON string.
		/// </summary>
		/// <param name="json">A JSON string to be converted into a CIMRelatedReportSection object</param>
		/// <param name="settings">Specifies JSON deserialization settings</param>
		/// <returns>Returns a <see cref="CIMRelatedReportSection"/>.</returns>
		/// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the string could not be converted</exception>
		public static CIMRelatedReportSection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMRelatedReportSection>(json, settings);
		}

		/// <summary>
		/// Returns a string that represents this object structure in JSON format.
		/// </summary>
		/// <param name="settings">Specifies JSON serialization settings</param>
		/// <returns>The string that represents this object in JSON format.</returns>
		/// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the object could not be converted</exception>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

        /// <summary>
        /// Creates a deep copy of the CIMRelatedReportSection object.
        /// </summary>
        /// <returns>Returns a <see cref="CIMRelatedReportSection"/>.</returns>
        /// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the object could not be cloned</exception>
        public CIMRelatedReportSection Clone()
        {
            return ProJsonUtils.Clone(this);
        }

        internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The data source comes first in binary order and the "as" cast yields null for any
			// other type.
			_dataSource = BinaryUtil.ReadCIMObject(reader) as CIMReportDataSource;
			// The string uses a character count prefix, the same as WriteString in Serialize.
			_relateName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The expressions array is filled through a ref argument and must stay last to match
			// the write order.
			BinaryUtil.ReadCIMObjectArray(ref _expressions, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			 BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_dataSource, writer);
			BinaryUtil.WriteString(_relateName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObjectArray(_expressions, writer);
		}

		#endregion Methods

    }
}
