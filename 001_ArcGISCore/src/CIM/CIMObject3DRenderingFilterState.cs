/*
 * Records one user-facing filter state: a filter type string and the array of values selected for
 * it. The pair is read and written as XML elements, JSON properties and a binary stream, with base
 * data first in each format. The selected values are a plain string array. They therefore use the
 * simple-array helpers rather than the CIM object-array helpers used for nested CIM types.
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
	public class CIMObject3DRenderingFilterState : CIMObject
	{

		#region Constructors

		public CIMObject3DRenderingFilterState()
		{
		}

		/// <summary>
		/// Type tag that identifies this class ahead of its binary payload.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3613159517u, 15454, 18124, 128, 62, 148, 243, 247, 179, 229, 115);

		#endregion

		#region Public properties

		/// <summary>
		/// Filter type to be applied.
		/// </summary>
		public string FilterType
		{
			get { return _filterType; }
			set { _filterType = value; RaisePropertyChanged(_xml_element_FilterType); }
		}

		/// <summary>
		/// Values of the filter that are selected.
		/// </summary>
		public string[] SelectedValues
		{
			get { return _selectedValues; }
			set { _selectedValues = value; RaisePropertyChanged(_xml_element_SelectedValues); }
		}

		#endregion

		#region Private Fields

		private const string _xml_element_FilterType = "FilterType";
		private const string _xml_element_SelectedValues = "SelectedValues";

		// Fields / backing properties
		private string _filterType;
		/// <summary>
		/// Has no initializer, so it is null until it is set or read.
		/// </summary>
		private string[] _selectedValues;

		#endregion

		#region XML Serialization

		// override called by DataReaderImpl
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Inherited names are tried first. A false result reports an element unknown at every
			// level of this class.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_FilterType)
			{
				_filterType = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_SelectedValues)
			{
				// Reads primitive string items, unlike the ReadCIMArrayElement calls that build
				// nested CIM objects.
				_selectedValues = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			return false;
		}

		// override called by DataWriterImpl
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then the type and then the values.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_FilterType, _filterType);
			writer.WriteArrayElement(_xml_element_SelectedValues, _selectedValues);
		}

		#endregion

		#region Json Serialization

		private const string _json_property_filterType = "filterType";
		private const string _json_property_selectedValues = "selectedValues";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_filterType, _filterType, true);
			// Strings go through AddSimpleArrayProperty because they are plain values, not CIM
			// objects with their own Serialize.
			jObject.AddSimpleArrayProperty(_json_property_selectedValues, _selectedValues);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_filterType, ref _filterType);
			// Each field is passed by ref so the helper can assign it in place.
			jObject.TrySetSimpleArrayMember(_json_property_selectedValues, ref _selectedValues);
		}

		public static CIMObject3DRenderingFilterState FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMObject3DRenderingFilterState>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMObject3DRenderingFilterState Clone()
		{
			return ProJsonUtils.Clone<CIMObject3DRenderingFilterState>(this);
		}

		#endregion


		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The filter type uses a character-count size prefix, and the array uses BinaryUtil's
			// own string-array layout. Both must match the writers in Serialize, in the same
			// order.
			_filterType = BinaryUtil.ReadString(reader, StringSizeType.CharacterCount);
			_selectedValues = BinaryUtil.ReadStringArray(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the CLSID, and base gets false, so the stream holds
			// one type tag. The caller reads that tag before calling Deserialize.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteString(_filterType, writer, StringSizeType.CharacterCount);
			BinaryUtil.WriteSimpleArray(_selectedValues, writer);
		}

		#endregion

	}
}
