/*
 * Holds the settings of a histogram chart series on top of the fields inherited from
 * CIMChartSeries: bin count, whether the mean, median, standard deviation and a comparison
 * distribution are shown, the symbol properties for the fill and each of those lines, a data
 * transformation type with its parameters, and a count field name. Each public property stores its
 * private field and then raises a change notification named after the member. The same thirteen
 * fields are carried in three formats: XML through ReadXmlElement and WriteXmlElements, JSON
 * through the Serialize/Deserialize pair on JObject, and a binary stream through the
 * Serialize/Deserialize pair on BinaryWriter and BinaryReader. Each format handles the base class
 * first and then these fields in one fixed order, and the readers assign the fields directly, so
 * loading raises no change notifications.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{

	public class CIMChartHistogramSeries : CIMChartSeries
	{
		#region Element/member name constants
		/// <summary>
		/// The setters reuse these XML element names as the change-notification name, so renaming
		/// one changes both the XML element and the name that listeners receive.
		/// </summary>
		private const string _xml_element_BinCount = "BinCount";
		private const string _xml_element_ShowMean = "ShowMean";
		private const string _xml_element_ShowMedian = "ShowMedian";
		private const string _xml_element_ShowStandardDeviation = "ShowStandardDeviation";
		private const string _xml_element_FillSymbolProperties = "FillSymbolProperties";
		private const string _xml_element_MeanLineSymbolProperties = "MeanLineSymbolProperties";
		private const string _xml_element_MedianLineSymbolProperties = "MedianLineSymbolProperties";
		private const string _xml_element_StandardDeviationLineSymbolProperties = "StandardDeviationLineSymbolProperties";
		private const string _xml_element_ShowComparisonDistribution = "ShowComparisonDistribution";
		private const string _xml_element_DataTransformationType = "DataTransformationType";
		private const string _xml_element_DataTransformationParameters = "DataTransformationParameters";
		private const string _xml_element_DistributionLineSymbolProperties = "DistributionLineSymbolProperties";
		private const string _xml_element_CountField = "CountField";
		#endregion

		/// <summary>
		/// Defaults to 8, and JSON Serialize passes the same 8 as this member's default, so change
		/// both literals together.
		/// </summary>
		private int _binCount = 8;
		/// <summary>
		/// The booleans start false, which is the default JSON Serialize passes for each of them.
		/// </summary>
		private Boolean _showMean;
		private Boolean _showMedian;
		private Boolean _showStandardDeviation;
		private CIMChartFillSymbolProperties _fillSymbolProperties;
		private CIMChartLineSymbolProperties _meanLineSymbolProperties;
		private CIMChartLineSymbolProperties _medianLineSymbolProperties;
		private CIMChartLineSymbolProperties _standardDeviationLineSymbolProperties;
		private Boolean _showComparisonDistribution;
		/// <summary>
		/// Stays at the enum's zero value until it is set or loaded.
		/// </summary>
		private ChartDataTransformationType _dataTransformationType;
		/// <summary>
		/// May stay null until set or loaded.
		/// </summary>
		private double[] _dataTransformationParameters;
		private CIMChartLineSymbolProperties _distributionLineSymbolProperties;
		private String _countField;

		/// <summary>
		/// Type identifier that binary Serialize writes ahead of the fields when writeCLSID is
		/// true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(2047507943, 15038, 20003, 187, 68, 32, 239, 89, 189, 220, 34);

		public CIMChartHistogramSeries()
		{
		}

		/// <summary>
		/// There is no range check, so zero or negative counts are stored and serialized as given.
		/// </summary>
		public int BinCount
		{
			get
			{
				return this._binCount;
			}
			set
			{
				// The notification is raised on every assignment, even when the new value equals
				// the old one.
				this._binCount = value;
				this.RaisePropertyChanged(_xml_element_BinCount);
			}
		}

		public Boolean ShowMean
		{
			get
			{
				return this._showMean;
			}
			set
			{
				this._showMean = value;
				this.RaisePropertyChanged(_xml_element_ShowMean);
			}
		}

		public Boolean ShowMedian
		{
			get
			{
				return this._showMedian;
			}
			set
			{
				this._showMedian = value;
				this.RaisePropertyChanged(_xml_element_ShowMedian);
			}
		}

		public Boolean ShowStandardDeviation
		{
			get
			{
				return this._showStandardDeviation;
			}
			set
			{
				this._showStandardDeviation = value;
				this.RaisePropertyChanged(_xml_element_ShowStandardDeviation);
			}
		}

		public CIMChartFillSymbolProperties FillSymbolProperties
		{
			get
			{
				return this._fillSymbolProperties;
			}
			set
			{
				this._fillSymbolProperties = value;
				this.RaisePropertyChanged(_xml_element_FillSymbolProperties);
			}
		}

		public CIMChartLineSymbolProperties MeanLineSymbolProperties
		{
			get
			{
				return this._meanLineSymbolProperties;
			}
			set
			{
				this._meanLineSymbolProperties = value;
				this.RaisePropertyChanged(_xml_element_MeanLineSymbolProperties);
			}
		}

		public CIMChartLineSymbolProperties MedianLineSymbolProperties
		{
			get
			{
				return this._medianLineSymbolProperties;
			}
			set
			{
				this._medianLineSymbolProperties = value;
				this.RaisePropertyChanged(_xml_element_MedianLineSymbolProperties);
			}
		}

		public CIMChartLineSymbolProperties StandardDeviationLineSymbolProperties
		{
			get
			{
				return this._standardDeviationLineSymbolProperties;
			}
			set
			{
				this._standardDeviationLineSymbolProperties = value;
				this.RaisePropertyChanged(_xml_element_StandardDeviationLineSymbolProperties);
			}
		}

		public Boolean ShowComparisonDistribution
		{
			get
			{
				return this._showComparisonDistribution;
			}
			set
			{
				this._showComparisonDistribution = value;
				this.RaisePropertyChanged(_xml_element_ShowComparisonDistribution);
			}
		}

		public ChartDataTransformationType DataTransformationType
		{
			get
			{
				return this._dataTransformationType;
			}
			set
			{
				this._dataTransformationType = value;
				this.RaisePropertyChanged(_xml_element_DataTransformationType);
			}
		}

		public double[] DataTransformationParameters
		{
			get
			{
				// The getter hands out the stored array itself, so changing its elements in place
				// raises no change notification.
				return this._dataTransformationParameters;
			}
			set
			{
				// Keeps the caller's array reference, so later edits the caller makes to that
				// array show through here without a notification.
				this._dataTransformationParameters = value;
				this.RaisePropertyChanged(_xml_element_DataTransformationParameters);
			}
		}

		public CIMChartLineSymbolProperties DistributionLineSymbolProperties
		{
			get
			{
				return this._distributionLineSymbolProperties;
			}
			set
			{
				this._distributionLineSymbolProperties = value;
				this.RaisePropertyChanged(_xml_element_DistributionLineSymbolProperties);
			}
		}

		public String CountField
		{
			get
			{
				return this._countField;
			}
			set
			{
				this._countField = value;
				this.RaisePropertyChanged(_xml_element_CountField);
			}
		}



		#region XML Serialization

		/// <summary>
		/// Called once per child element and returns true when the element was consumed. The base
		/// class gets the first claim, so a name it recognises never reaches the checks below.
		/// Because these names are all distinct, their order does not matter. An unknown name
		/// returns false without reading anything, which leaves the element for the caller to deal
		/// with.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// The general call pattern is: if (<parent>.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_BinCount)
			{
				this._binCount = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<int>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowMean)
			{
				this._showMean = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<Boolean>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowMedian)
			{
				this._showMedian = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<Boolean>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowStandardDeviation)
			{
				this._showStandardDeviation = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<Boolean>(reader);
				return true;
			}
			if (reader.Name == _xml_element_FillSymbolProperties)
			{
				this._fillSymbolProperties = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIM.CIMChartFillSymbolProperties>(reader);
				return true;
			}
			if (reader.Name == _xml_element_MeanLineSymbolProperties)
			{
				this._meanLineSymbolProperties = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIM.CIMChartLineSymbolProperties>(reader);
				return true;
			}
			if (reader.Name == _xml_element_MedianLineSymbolProperties)
			{
				this._medianLineSymbolProperties = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIM.CIMChartLineSymbolProperties>(reader);
				return true;
			}
			if (reader.Name == _xml_element_StandardDeviationLineSymbolProperties)
			{
				this._standardDeviationLineSymbolProperties = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIM.CIMChartLineSymbolProperties>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowComparisonDistribution)
			{
				this._showComparisonDistribution = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<Boolean>(reader);
				return true;
			}
			if (reader.Name == _xml_element_DataTransformationType)
			{
				// The enum goes through the same basic-element reader as the primitives, so its
				// text has to match what WriteElement emits for the enum.
				this._dataTransformationType = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<ChartDataTransformationType>(reader);
				return true;
			}
			if (reader.Name == _xml_element_DataTransformationParameters)
			{
				// The array has its own reader, which pairs with WriteArrayElement rather than
				// WriteElement.
				this._dataTransformationParameters = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMSimpleArrayElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_DistributionLineSymbolProperties)
			{
				this._distributionLineSymbolProperties = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIM.CIMChartLineSymbolProperties>(reader);
				return true;
			}
			if (reader.Name == _xml_element_CountField)
			{
				this._countField = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<String>(reader);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The base elements are written first, then every member of this class in the same order
		/// the binary format uses. The element names are the constants that ReadXmlElement tests,
		/// so renaming a constant changes the writer and the reader together.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Call base const in case the parent needs to write header info

			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_BinCount, this._binCount);
			writer.WriteElement(_xml_element_ShowMean, this._showMean);
			writer.WriteElement(_xml_element_ShowMedian, this._showMedian);
			writer.WriteElement(_xml_element_ShowStandardDeviation, this._showStandardDeviation);
			writer.WriteElement(_xml_element_FillSymbolProperties, this._fillSymbolProperties);
			writer.WriteElement(_xml_element_MeanLineSymbolProperties, this._meanLineSymbolProperties);
			writer.WriteElement(_xml_element_MedianLineSymbolProperties, this._medianLineSymbolProperties);
			writer.WriteElement(_xml_element_StandardDeviationLineSymbolProperties, this._standardDeviationLineSymbolProperties);
			writer.WriteElement(_xml_element_ShowComparisonDistribution, this._showComparisonDistribution);
			writer.WriteElement(_xml_element_DataTransformationType, this._dataTransformationType);
			writer.WriteArrayElement(_xml_element_DataTransformationParameters, this._dataTransformationParameters);
			writer.WriteElement(_xml_element_DistributionLineSymbolProperties, this._distributionLineSymbolProperties);
			writer.WriteElement(_xml_element_CountField, this._countField);
		}

		#endregion

		#region JSON Serialization

		#region Element/member name constants

		private const string _json_property_binCount = "binCount";
		private const string _json_property_showMean = "showMean";
		private const string _json_property_showMedian = "showMedian";
		private const string _json_property_showStandardDeviation = "showStandardDeviation";
		private const string _json_property_fillSymbolProperties = "fillSymbolProperties";
		private const string _json_property_meanLineSymbolProperties = "meanLineSymbolProperties";
		private const string _json_property_medianLineSymbolProperties = "medianLineSymbolProperties";
		private const string _json_property_standardDeviationLineSymbolProperties = "standardDeviationLineSymbolProperties";
		private const string _json_property_showComparisonDistribution = "showComparisonDistribution";
		private const string _json_property_dataTransformationType = "dataTransformationType";
		private const string _json_property_dataTransformationParameters = "dataTransformationParameters";
		private const string _json_property_distributionLineSymbolProperties = "distributionLineSymbolProperties";
		private const string _json_property_countField = "countField";

		#endregion


		/// <summary>
		/// The base properties are added first. The literal defaults passed here, 8 and false,
		/// mirror the field initializers and should be kept in step with them. Symbol properties go
		/// through AddCIMObjectProperty, which needs the settings so it can serialize the nested
		/// objects.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_binCount, this._binCount, 8, settings);
			jObject.AddValueProperty(_json_property_showMean, this._showMean, false, settings);
			jObject.AddValueProperty(_json_property_showMedian, this._showMedian, false, settings);
			jObject.AddValueProperty(_json_property_showStandardDeviation, this._showStandardDeviation, false, settings);
			jObject.AddCIMObjectProperty(_json_property_fillSymbolProperties, this._fillSymbolProperties, settings);
			jObject.AddCIMObjectProperty(_json_property_meanLineSymbolProperties, this._meanLineSymbolProperties, settings);
			jObject.AddCIMObjectProperty(_json_property_medianLineSymbolProperties, this._medianLineSymbolProperties, settings);
			jObject.AddCIMObjectProperty(_json_property_standardDeviationLineSymbolProperties, this._standardDeviationLineSymbolProperties, settings);
			jObject.AddValueProperty(_json_property_showComparisonDistribution, this._showComparisonDistribution, false, settings);
			// The transformation type is assigned unconditionally as its enum member name, so
			// renaming an enum member changes the JSON text.
			jObject[_json_property_dataTransformationType] = this._dataTransformationType.ToString();
			jObject.AddSimpleArrayProperty(_json_property_dataTransformationParameters, this._dataTransformationParameters);
			jObject.AddCIMObjectProperty(_json_property_distributionLineSymbolProperties, this._distributionLineSymbolProperties, settings);
			jObject.AddValueProperty(_json_property_countField, this._countField, true);
		}

		/// <summary>
		/// Reads the same property names that Serialize writes. The enum goes through
		/// TrySetEnumMember because Serialize stores it as a name string, and the array goes
		/// through TrySetSimpleArrayMember to match AddSimpleArrayProperty.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_binCount, ref this._binCount);
			jObject.TrySetSimpleMember(_json_property_showMean, ref this._showMean);
			jObject.TrySetSimpleMember(_json_property_showMedian, ref this._showMedian);
			jObject.TrySetSimpleMember(_json_property_showStandardDeviation, ref this._showStandardDeviation);
			jObject.TrySetCIMObjectMember(_json_property_fillSymbolProperties, ref this._fillSymbolProperties, settings);
			jObject.TrySetCIMObjectMember(_json_property_meanLineSymbolProperties, ref this._meanLineSymbolProperties, settings);
			jObject.TrySetCIMObjectMember(_json_property_medianLineSymbolProperties, ref this._medianLineSymbolProperties, settings);
			jObject.TrySetCIMObjectMember(_json_property_standardDeviationLineSymbolProperties, ref this._standardDeviationLineSymbolProperties, settings);
			jObject.TrySetSimpleMember(_json_property_showComparisonDistribution, ref this._showComparisonDistribution);
			jObject.TrySetEnumMember(_json_property_dataTransformationType, ref this._dataTransformationType);
			jObject.TrySetSimpleArrayMember(_json_property_dataTransformationParameters, ref this._dataTransformationParameters);
			jObject.TrySetCIMObjectMember(_json_property_distributionLineSymbolProperties, ref this._distributionLineSymbolProperties, settings);
			jObject.TrySetSimpleMember(_json_property_countField, ref this._countField);
		}

		/// <summary>
		/// Static factory that returns the result already typed as this class. The settings
		/// argument may be left null.
		/// </summary>
		public static CIMChartHistogramSeries FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartHistogramSeries>(json, settings);
		}

		public override String ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Cloning

		public CIMChartHistogramSeries Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Serialization

		/// <summary>
		/// Reads the fields in exactly the order that Serialize below writes them, so inserting,
		/// removing or moving a field on only one side misaligns every later read. No CLSID is read
		/// here, so the identifier that Serialize writes first must already have been consumed
		/// before this method runs.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			// BinCount is a raw Int32, written with writer.Write on the other side.
			this._binCount = reader.ReadInt32();
			this._showMean = Internal.CIM.BinaryUtil.ReadVariantBool(reader);
			this._showMedian = Internal.CIM.BinaryUtil.ReadVariantBool(reader);
			this._showStandardDeviation = Internal.CIM.BinaryUtil.ReadVariantBool(reader);
			// If the stored object is of another type, the as cast turns it into null instead of
			// throwing.
			this._fillSymbolProperties = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIM.CIMChartFillSymbolProperties;
			this._meanLineSymbolProperties = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIM.CIMChartLineSymbolProperties;
			this._medianLineSymbolProperties = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIM.CIMChartLineSymbolProperties;
			this._standardDeviationLineSymbolProperties = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIM.CIMChartLineSymbolProperties;
			this._showComparisonDistribution = Internal.CIM.BinaryUtil.ReadVariantBool(reader);
			// The raw Int32 is cast without a range check, so an unknown number becomes an enum
			// value with no named member.
			this._dataTransformationType = (ChartDataTransformationType)reader.ReadInt32();
			this._dataTransformationParameters = Internal.CIM.BinaryUtil.ReadDoubleArray(reader);
			this._distributionLineSymbolProperties = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIM.CIMChartLineSymbolProperties;
			// Strings carry a character-count length prefix, matching the WriteString call in
			// Serialize.
			this._countField = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Writes the CLSID only when asked, then calls the base with writeCLSID set to false
		/// before writing this class's fields in the order Deserialize expects.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, Boolean writeCLSID = true)
		{
			if (writeCLSID) Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			writer.Write(this._binCount);
			Internal.CIM.BinaryUtil.WriteVariantBool(this._showMean, writer);
			Internal.CIM.BinaryUtil.WriteVariantBool(this._showMedian, writer);
			Internal.CIM.BinaryUtil.WriteVariantBool(this._showStandardDeviation, writer);
			Internal.CIM.BinaryUtil.WriteCIMObject(this._fillSymbolProperties, writer);
			Internal.CIM.BinaryUtil.WriteCIMObject(this._meanLineSymbolProperties, writer);
			Internal.CIM.BinaryUtil.WriteCIMObject(this._medianLineSymbolProperties, writer);
			Internal.CIM.BinaryUtil.WriteCIMObject(this._standardDeviationLineSymbolProperties, writer);
			Internal.CIM.BinaryUtil.WriteVariantBool(this._showComparisonDistribution, writer);
			// The enum is stored as its underlying Int32, so renumbering
			// ChartDataTransformationType changes the binary data, while renaming its members does
			// not.
			writer.Write(Convert.ToInt32(this._dataTransformationType));
			Internal.CIM.BinaryUtil.WriteSimpleArray(this._dataTransformationParameters, writer);
			Internal.CIM.BinaryUtil.WriteCIMObject(this._distributionLineSymbolProperties, writer);
			Internal.CIM.BinaryUtil.WriteString(this._countField, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion
	}

}
