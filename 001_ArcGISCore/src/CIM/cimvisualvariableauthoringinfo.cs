using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Contains properties detailing how a visual variable should be configured 
  /// using the Data Driven Pages user interface. 
  /// </summary>  
  public class CIMVisualVariableAuthoringInfo : CIMObject
  {
    #region XML

		private const string _xml_element_MinSliderValue = "MinSliderValue";
		private const string _xml_element_MaxSliderValue = "MaxSliderValue";
		private const string _xml_element_Theme = "Theme";
		private const string _xml_element_ShowLegend = "ShowLegend";
		private const string _xml_element_Heading = "Heading";
		private const string _xml_element_NumberOfHistogramBins = "NumberOfHistogramBins";

		private double _minSliderValue;
		/// <summary>
		/// The value of the minimal slider tick in the authoring UI. 
		///</summary>
		public double MinSliderValue
		{
			get { return _minSliderValue; }
			set
			{
				_minSliderValue = value;
				RaisePropertyChanged(_xml_element_MinSliderValue);
			}
		}

		private double _maxSliderValue;
		/// <summary>
		/// The value of the maximal slider tick in the authoring UI. 
		///</summary>
		public double MaxSliderValue
		{
			get { return _maxSliderValue; }
			set
			{
				_maxSliderValue = value;
				RaisePropertyChanged(_xml_element_MaxSliderValue);
			}
		}

		private string _theme;
		/// <summary>
		/// The theme used for generating this visual variable information. Usually 
		/// generated from the style item naming scheme. 
		///</summary>
		public string Theme
		{
			get { return _theme; }
			set
			{
				_theme = value;
				RaisePropertyChanged(_xml_element_Theme);
			}
		}

		private bool _showLegend;
		/// <summary>
		/// Whether to show the visual variable in the map's legend. Usually false 
		/// to prevent duplicates in the legend. 
		///</summary>
		public bool ShowLegend
		{
			get { return _showLegend; }
			set
			{
				_showLegend = value;
				RaisePropertyChanged(_xml_element_ShowLegend);
			}
		}

		private string _heading;
		/// <summary>
		/// The heading of this visual variable's group in the Data Driven Pages 
		/// user interface. 
		///</summary>
		public string Heading
		{
			get { return _heading; }
			set
			{
				_heading = value;
				RaisePropertyChanged(_xml_element_Heading);
			}
		}

		/// <summary>
		/// Defaults to 10, matching the default passed to the JSON writer, so an object at its
		/// default writes no bin count to JSON.
		/// </summary>
		private int _numberOfHistogramBins = 10;
		/// <summary>
		/// The number of histogram bins to be used when calculating this visual variable. 
		/// Usually 10. 
		///</summary>
		public int NumberOfHistogramBins
		{
			get { return _numberOfHistogramBins; }
			set
			{
				_numberOfHistogramBins = value;
				RaisePropertyChanged(_xml_element_NumberOfHistogramBins);
			}
		}

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_MinSliderValue)
			{
				_minSliderValue = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MaxSliderValue)
			{
				_maxSliderValue = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Theme)
			{
				_theme = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ShowLegend)
			{
				_showLegend = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Heading)
			{
				_heading = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_NumberOfHistogramBins)
			{
				_numberOfHistogramBins = reader.ReadBasicElement<int>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_MinSliderValue, _minSliderValue);
			writer.WriteElement(_xml_element_MaxSliderValue, _maxSliderValue);
			writer.WriteElement(_xml_element_Theme, _theme);
			writer.WriteElement(_xml_element_ShowLegend, _showLegend);
			writer.WriteElement(_xml_element_Heading, _heading);
			writer.WriteElement(_xml_element_NumberOfHistogramBins, _numberOfHistogramBins);
		}
    #endregion
    #region JSON

		private const string _json_property_minSliderValue = "minSliderValue";
		private const string _json_property_maxSliderValue = "maxSliderValue";
		private const string _json_property_theme = "theme";
		private const string _json_property_showLegend = "showLegend";
		private const string _json_property_heading = "heading";
		private const string _json_property_numberOfHistogramBins = "numberOfHistogramBins";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The third argument is the default; a value equal to it is left out of the JSON, and
			// on reading a missing key leaves the field at its initializer. Both must stay equal,
			// or a round trip changes the value.
			jObject.AddValueProperty(_json_property_minSliderValue, _minSliderValue, 0d,settings);
			jObject.AddValueProperty(_json_property_maxSliderValue, _maxSliderValue, 0d,settings);
			// The strings pass a flag instead of a default and skip the settings.
			jObject.AddValueProperty(_json_property_theme, _theme, true);
			jObject.AddValueProperty(_json_property_showLegend, _showLegend, false,settings);
			jObject.AddValueProperty(_json_property_heading, _heading, true);
			jObject.AddValueProperty(_json_property_numberOfHistogramBins, _numberOfHistogramBins, 10,settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

		// Each TrySet call only assigns when the key is present, so absent keys keep the values
		// the constructor set, such as 10 bins.
		jObject.TrySetSimpleMember(_json_property_minSliderValue, ref _minSliderValue);
		jObject.TrySetSimpleMember(_json_property_maxSliderValue, ref _maxSliderValue);
		jObject.TrySetSimpleMember(_json_property_theme, ref _theme);
		jObject.TrySetSimpleMember(_json_property_showLegend, ref _showLegend);
		jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
		jObject.TrySetSimpleMember(_json_property_numberOfHistogramBins, ref _numberOfHistogramBins);
}
		/// <summary>
		/// Deserialize from JSON.
		/// </summary>
		/// <param name="json">The json to be deserialized.</param>
		/// <param name="settings">Settings for the deserialization.</param>
		public static CIMVisualVariableAuthoringInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMVisualVariableAuthoringInfo>(json, settings);
		}

		/// <summary>
		/// Serialize to JSON.
		/// </summary>
		/// <param name="settings">Settings for the serialization.</param>
		/// <returns>A json representation of this class.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep-clone of this CIMVisualVariableAuthoringInfo object.
		/// </summary>
		/// <returns>A deep-clone of this object.</returns>
		public CIMVisualVariableAuthoringInfo Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion
		#region Binary

		/// <summary>
		/// Field order must match Serialize exactly: two doubles, a character-counted string, a
		/// variant bool, a second string, then an int.
		/// </summary>
		internal override void Deserialize(BinaryReader reader){
			base.Deserialize(reader);

			_minSliderValue = reader.ReadDouble(); 
			_maxSliderValue = reader.ReadDouble(); 
			_theme = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount); 
			// The bool goes through the variant encoding rather than BinaryReader.ReadBoolean, so
			// it must stay paired with WriteVariantBool.
			_showLegend = BinaryUtil.ReadVariantBool(reader, true); 
			_heading = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount); 
			_numberOfHistogramBins = reader.ReadInt32(); 
		}

		/// <summary>
		/// Identifies this type in binary streams; changing it makes streams that are already
		/// written unreadable as this class.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("B18A7C11-4C68-4457-92C2-1CABC0EC5987");
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The class id is written only when this is the outermost type; subclasses pass false
			// so the id appears once, before all base fields.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);

			writer.Write(_minSliderValue); 
			writer.Write(_maxSliderValue); 
			BinaryUtil.WriteString(_theme, writer, BinaryUtil.StringSizeType.CharacterCount); 
			BinaryUtil.WriteVariantBool(_showLegend, writer); 
			BinaryUtil.WriteString(_heading, writer, BinaryUtil.StringSizeType.CharacterCount); 
			writer.Write(_numberOfHistogramBins); 
		}
    #endregion
  }
}
