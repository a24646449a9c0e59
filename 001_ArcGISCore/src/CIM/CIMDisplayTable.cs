/*
 * Adds a table capability, a data source, a source label, a drawing reference scale and user
 * expressions to CIMBasicDisplayTable, and converts them to and from XML, JSON and a binary
 * stream. Setters store the value and raise a change notification under the XML element name,
 * while every reader assigns fields directly. Each format handles the base members first and then
 * these five. The binary stream holds no names, so Serialize and Deserialize must keep the same
 * member order.
 */
using System.Xml;

namespace ArcGIS.Core.CIM
{
	public class CIMDisplayTable : CIMBasicDisplayTable, ICIMDisplayTable
	{
		private const string _xml_element_Capability = "Capability";
		private const string _xml_element_Dataset = "Dataset";
		private const string _xml_element_DataSourceLabel = "DataSourceLabel";
		private const string _xml_element_DrawingReferenceScale = "DrawingReferenceScale";
		private const string _xml_element_UserExpressions = "UserExpressions";

		private CIMTableCapability _capability;
		private CIMDataSource _dataset;
		private string _dataSourceLabel;
		private double _drawingReferenceScale;
		private CIMUserExpressionsInfo _userExpressions;

		/// <summary>
		/// Each assignment raises the notification, even when the value is unchanged, and no setter
		/// validates its input.
		/// </summary>
		public CIMTableCapability Capability
		{
			get { return _capability; }
			set { _capability = value; RaisePropertyChanged(_xml_element_Capability); }
		}

		public CIMDataSource Dataset
		{
			get { return _dataset; }
			set { _dataset = value; RaisePropertyChanged(_xml_element_Dataset); }
		}

		public string DataSourceLabel
		{
			get { return _dataSourceLabel; }
			set { _dataSourceLabel = value; RaisePropertyChanged(_xml_element_DataSourceLabel); }
		}

		public double DrawingReferenceScale
		{
			get { return _drawingReferenceScale; }
			set { _drawingReferenceScale = value; RaisePropertyChanged(_xml_element_DrawingReferenceScale); }
		}

		public CIMUserExpressionsInfo UserExpressions
		{
			get { return _userExpressions; }
			set { _userExpressions = value; RaisePropertyChanged(_xml_element_UserExpressions); }
		}

		/// <summary>
		/// Returns true once the base or one of the five names below consumes the element, and
		/// false for any other name. Fields are set directly, so loading fires no notifications,
		/// and a repeated element overwrites the earlier value.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			else if (reader.Name == _xml_element_Capability)
			{
				_capability = reader.ReadCIMElement<CIMTableCapability>();
				return true;
			}
			else if (reader.Name == _xml_element_Dataset)
			{
				_dataset = reader.ReadCIMElement<CIMDataSource>();
				return true;
			}
			else if (reader.Name == _xml_element_DataSourceLabel)
			{
				_dataSourceLabel = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_DrawingReferenceScale)
			{
				_drawingReferenceScale = reader.ReadBasicElement<double>();
				return true;
			}
			else if (reader.Name == _xml_element_UserExpressions)
			{
				_userExpressions = reader.ReadCIMElement<CIMUserExpressionsInfo>();
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Base elements come first, then the five members; reading matches by name, so this order
		/// is not needed for XML loading.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Capability, _capability);
			writer.WriteElement(_xml_element_Dataset, _dataset);
			writer.WriteElement(_xml_element_DataSourceLabel, _dataSourceLabel);
			writer.WriteElement(_xml_element_DrawingReferenceScale, _drawingReferenceScale);
			writer.WriteElement(_xml_element_UserExpressions, _userExpressions);
		}

        #region JSON Serialization

        /// <summary>
        /// The JSON names are camelCase and separate from the XML constants, so each format's names
        /// can change independently.
        /// </summary>
        private const string _json_property_capability = "capability";
        private const string _json_property_dataset = "dataset";
        private const string _json_property_dataSourceLabel = "dataSourceLabel";
        private const string _json_property_drawingReferenceScale = "drawingReferenceScale";
        private const string _json_property_userExpressions = "userExpressions";

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddCIMObjectProperty(_json_property_capability, _capability, settings);
            jObject.AddCIMObjectProperty(_json_property_dataset, _dataset, settings);
            // The label uses the string overload that takes true and no settings, while the double
            // scale goes through the overload that takes settings.
            jObject.AddValueProperty(_json_property_dataSourceLabel, _dataSourceLabel, true);
            jObject.AddValueProperty(_json_property_drawingReferenceScale, _drawingReferenceScale, settings);
            jObject.AddCIMObjectProperty(_json_property_userExpressions, _userExpressions, settings);
        }

        /// <summary>
        /// Each member is looked up by name after the base members are read, passing the current
        /// field by ref to the matching TrySet helper.
        /// </summary>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetCIMObjectMember(_json_property_capability, ref _capability, settings);
            jObject.TrySetCIMObjectMember(_json_property_dataset, ref _dataset, settings);
            jObject.TrySetSimpleMember(_json_property_dataSourceLabel, ref _dataSourceLabel);
            jObject.TrySetSimpleMember(_json_property_drawingReferenceScale, ref _drawingReferenceScale);
            jObject.TrySetCIMObjectMember(_json_property_userExpressions, ref _userExpressions, settings);
        }

        #endregion

        #region Binary serialization

        /// <summary>
        /// Reads in exactly the order Serialize writes, because the stream carries no names; a
        /// mismatch shifts every later read.
        /// </summary>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);
            // The cast with as turns an object of an unexpected type into null instead of
            // throwing.
            _capability = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMTableCapability;
            _dataset = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMDataSource;
            _dataSourceLabel = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            // The scale is a raw 8-byte double, matching the writer.Write(double) call in
            // Serialize.
            _drawingReferenceScale = reader.ReadDouble();
            _userExpressions = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMUserExpressionsInfo;
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // Passes false as writeCLSID to the base, then writes the five members in the order
            // Deserialize expects.
            base.Serialize(writer, false);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_capability, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_dataset, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_dataSourceLabel, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(_drawingReferenceScale);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_userExpressions, writer);
        }

        #endregion

    }
}
