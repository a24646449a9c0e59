/*
 * Extends the unique value renderer authoring settings with bivariate options: a sample size, an
 * array of per-field settings, three grid enums for size, legend orientation and label strategy,
 * and a template symbol reference. Setters store the value and raise a change notification named
 * after the XML element. The XML, JSON and binary paths each run the base class first and then
 * this type's members. The binary pair writes the sample size last, unlike the XML and JSON order,
 * and reader and writer must keep the same sequence.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMBivariateRendererAuthoringInfo : CIMUniqueValueRendererAuthoringInfo
	{
		public CIMBivariateRendererAuthoringInfo(){}

		#region xml names
		/// <summary>
		/// These element names also serve as the notification names raised by the setters.
		/// </summary>
		private const string _xml_element_SampleSize = "SampleSize";
		private const string _xml_element_FieldInfos = "FieldInfos";
		private const string _xml_element_GridSize = "GridSize";
		private const string _xml_element_GridOrientation = "GridOrientation";
		private const string _xml_element_GridLabelOption = "GridLabelOption";
		private const string _xml_element_TemplateSymbol = "TemplateSymbol";
		#endregion

		#region json property names
		private const string _json_property_sampleSize = "sampleSize";
		private const string _json_property_fieldInfos = "fieldInfos";
		private const string _json_property_gridSize = "gridSize";
		private const string _json_property_gridOrientation = "gridOrientation";
		private const string _json_property_gridLabelOption = "gridLabelOption";
		private const string _json_property_templateSymbol = "templateSymbol";
		#endregion

		#region Private fields
		/// <summary>
		/// Serialize repeats 10000 as the JSON default argument for this property, so keep the two
		/// values equal.
		/// </summary>
		private int _sampleSize = 10000;
		/// <summary>
		/// The property hands out this array by reference, so edits to its elements raise no
		/// notification here.
		/// </summary>
		private CIMBivariateFieldInfo[] _fieldInfos;
		/// <summary>
		/// These three enums have no initializer, so they start at the enum value whose number is
		/// 0.
		/// </summary>
		private BivariateGridSizeOption _gridSize;
		private BivariateGridLegendOrientationType _gridOrientation;
		private BivariateGridLegendLabelStrategy _gridLabelOption;
		private CIMSymbolReference _templateSymbol;
		#endregion

		#region Public Properties
		public int SampleSize
		{
			get { return _sampleSize; }
			set
			{
				_sampleSize = value;
				RaisePropertyChanged(_xml_element_SampleSize);
			}
		}
		public CIMBivariateFieldInfo[] FieldInfos
		{
			get { return _fieldInfos; }
			set
			{
				_fieldInfos = value;
				RaisePropertyChanged(_xml_element_FieldInfos);
			}
		}
		public BivariateGridSizeOption GridSize
		{
			get { return _gridSize; }
			set
			{
				_gridSize = value;
				RaisePropertyChanged(_xml_element_GridSize);
			}
		}
		public BivariateGridLegendOrientationType GridOrientation
		{
			get { return _gridOrientation; }
			set
			{
				_gridOrientation = value;
				RaisePropertyChanged(_xml_element_GridOrientation);
			}
		}
		public BivariateGridLegendLabelStrategy GridLabelOption
		{
			get { return _gridLabelOption; }
			set
			{
				_gridLabelOption = value;
				RaisePropertyChanged(_xml_element_GridLabelOption);
			}
		}
		public CIMSymbolReference TemplateSymbol
		{
			get { return _templateSymbol; }
			set
			{
				_templateSymbol = value;
				RaisePropertyChanged(_xml_element_TemplateSymbol);
			}
		}
		#endregion

		#region XML serialization

		/// <summary>
		/// Returns true when the base class or this type consumed the element, and false otherwise.
		/// FieldInfos is read as an array of CIMBivariateFieldInfo objects. Values go straight to
		/// the fields, bypassing the setters, so loading raises no notifications.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) { return true; }

			if (reader.Name == _xml_element_SampleSize)
			{
				_sampleSize = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_FieldInfos)
			{
				_fieldInfos = reader.ReadCIMArrayElement<CIMBivariateFieldInfo>();
				return true;
			}

			if (reader.Name == _xml_element_GridSize)
			{
				_gridSize = reader.ReadBasicElement<BivariateGridSizeOption>();
				return true;
			}

			if (reader.Name == _xml_element_GridOrientation)
			{
				_gridOrientation = reader.ReadBasicElement<BivariateGridLegendOrientationType>();
				return true;
			}

			if (reader.Name == _xml_element_GridLabelOption)
			{
				_gridLabelOption = reader.ReadBasicElement<BivariateGridLegendLabelStrategy>();
				return true;
			}

			if (reader.Name == _xml_element_TemplateSymbol)
			{
				_templateSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the base elements, then sample size, field infos, the three grid enums and the
		/// symbol, in that order.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_SampleSize, _sampleSize);

			writer.WriteArrayElement(_xml_element_FieldInfos, _fieldInfos);

			writer.WriteElement(_xml_element_GridSize, _gridSize);

			writer.WriteElement(_xml_element_GridOrientation, _gridOrientation);

			writer.WriteElement(_xml_element_GridLabelOption, _gridLabelOption);

			writer.WriteElement(_xml_element_TemplateSymbol, _templateSymbol);
		}
		#endregion

		#region Json serialization

		/// <summary>
		/// The sample size passes 10000 as its default argument. The three grid enums are always
		/// written as name strings. Settings are passed to the field infos and the symbol so that
		/// nested objects are written under the same settings.
		/// </summary>
		internal override void Serialize(JObject jObject,
		                                 JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_sampleSize, _sampleSize, 10000, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_fieldInfos, _fieldInfos, settings);

			jObject[_json_property_gridSize] = _gridSize.ToString();
			jObject[_json_property_gridOrientation] = _gridOrientation.ToString();
			jObject[_json_property_gridLabelOption] = _gridLabelOption.ToString();

			jObject.AddCIMObjectProperty(_json_property_templateSymbol, _templateSymbol, settings);
		}

		/// <summary>
		/// Mirrors Serialize member for member. Each field is passed by ref so the helper can
		/// assign it in place.
		/// </summary>
		internal override void Deserialize(JObject jObject,
		                                   JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_sampleSize,
			                           ref _sampleSize);

			// Settings are passed down so that each nested field info is read under the same
			// deserialization settings.
			jObject.TrySetCIMObjectArrayMember(_json_property_fieldInfos,
			                                   ref _fieldInfos, settings);

			jObject.TrySetEnumMember(_json_property_gridSize,
			                         ref _gridSize);

			jObject.TrySetEnumMember(_json_property_gridOrientation,
			                         ref _gridOrientation);

			jObject.TrySetEnumMember(_json_property_gridLabelOption,
			                         ref _gridLabelOption);

			jObject.TrySetCIMObjectMember(_json_property_templateSymbol,
			                              ref _templateSymbol, settings);
		}

		public static CIMBivariateRendererAuthoringInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBivariateRendererAuthoringInfo>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMBivariateRendererAuthoringInfo Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary serialization
		/// <summary>
		/// Fixed GUID identifying this type in binary streams. It is written before the data only
		/// when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("82516B57-F428-494C-BD6F-537560F3925C");

		/// <summary>
		/// Reads no GUID, so the stream must already be past the CLSID. The order is field infos,
		/// the three grid enums as Int32, the template symbol, then the sample size last. Serialize
		/// must write exactly this sequence, or the values that follow are read out of place.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The array is filled through a ref argument rather than returned.
			BinaryUtil.ReadCIMObjectArray(ref _fieldInfos, reader);
			_gridSize = (BivariateGridSizeOption)reader.ReadInt32();
			_gridOrientation = (BivariateGridLegendOrientationType)reader.ReadInt32();
			_gridLabelOption = (BivariateGridLegendLabelStrategy)reader.ReadInt32();
			// The `as` cast yields null when the stored object is not a CIMSymbolReference.
			_templateSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_sampleSize = reader.ReadInt32();
		}

		/// <summary>
		/// Writes the GUID only when asked, then calls the base with false so that only one
		/// identifier leads the data.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObjectArray(_fieldInfos, writer);
			writer.Write(Convert.ToInt32(_gridSize));
			writer.Write(Convert.ToInt32(_gridOrientation));
			writer.Write(Convert.ToInt32(_gridLabelOption));
			BinaryUtil.WriteCIMObject(_templateSymbol, writer);
			// The sample size goes last to match the final ReadInt32 in Deserialize.
			writer.Write(_sampleSize);
		}
		#endregion
	}
}
