/*
 * Holds the settings of a raster stretch colorizer: the band, color ramp, stretch type and its
 * parameters, statistics, histograms, background handling, labeling and sharpening. It converts
 * them to and from XML, JSON and a binary stream. Each property setter stores its field and raises
 * a change notification, while all three serialization paths read and write the private fields
 * directly, so loading raises no notifications. Every path first hands off to the base colorizer,
 * so inherited members come before this type's members. XML is matched by element name and
 * tolerates any element order, but the binary form is positional, so its reader and writer must
 * list the same fields in the same order with matching encodings.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using System.Text.Json;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonProperty = System.Text.Json.Serialization.JsonPropertyNameAttribute;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Definition that stretches a color ramp across the pixel values of a raster band.
	/// </summary>
	public class CIMRasterStretchColorizer : CIMRasterColorizer
	{
		/// <summary>
		/// XML element names. Setters also pass these constants to RaisePropertyChanged, and each
		/// one equals its property's name, so renaming a constant changes both the XML element
		/// written and the name reported in change notifications.
		/// </summary>
		private const string _xml_element_BackgroundColor = @"BackgroundColor";
		private const string _xml_element_BackgroundValue = @"BackgroundValue";
		private const string _xml_element_BandIndex = @"BandIndex";
		private const string _xml_element_ColorRamp = @"ColorRamp";
		private const string _xml_element_ColorScheme = @"ColorScheme";
		private const string _xml_element_CustomStretchMax = @"CustomStretchMax";
		private const string _xml_element_CustomStretchMin = @"CustomStretchMin";
		private const string _xml_element_DisplayBackgroundValue = @"DisplayBackgroundValue";
		private const string _xml_element_ESRIStretchContrast = @"ESRIStretchContrast";
		private const string _xml_element_ESRIStretchMean = @"ESRIStretchMean";
		private const string _xml_element_GammaValue = @"GammaValue";
		private const string _xml_element_Invert = @"Invert";
		private const string _xml_element_Lookup = @"Lookup";
		private const string _xml_element_MaxPercent = @"MaxPercent";
		private const string _xml_element_MinPercent = @"MinPercent";
		private const string _xml_element_StandardDeviationParam = @"StandardDeviationParam";
		private const string _xml_element_StatsType = @"StatsType";
		private const string _xml_element_StretchClasses = @"StretchClasses";
		private const string _xml_element_StretchStats = @"StretchStats";
		private const string _xml_element_StretchType = @"StretchType";
		private const string _xml_element_UseCustomStretchMinMax = @"UseCustomStretchMinMax";
		private const string _xml_element_UseGammaStretch = @"UseGammaStretch";
		private const string _xml_element_NumberFormat = @"NumberFormat";
		private const string _xml_element_Heading = @"Heading";
		private const string _xml_element_SpecificationHistogram = @"SpecificationHistogram";
		private const string _xml_element_HistogramEditInfo = @"HistogramEditInfo";
		private const string _xml_element_UseAdvancedLabeling = @"UseAdvancedLabeling";
		private const string _xml_element_Sharpening = @"Sharpening";
		/// <summary>
		/// JSON keys are the XML names with the first letter lowercased, so "ESRIStretchContrast"
		/// becomes "eSRIStretchContrast". Existing JSON only loads into these fields while the keys
		/// stay the same.
		/// </summary>
		private const string _json_property_backgroundColor = @"backgroundColor";
		private const string _json_property_backgroundValue = @"backgroundValue";
		private const string _json_property_bandIndex = @"bandIndex";
		private const string _json_property_colorRamp = @"colorRamp";
		private const string _json_property_colorScheme = @"colorScheme";
		private const string _json_property_customStretchMax = @"customStretchMax";
		private const string _json_property_customStretchMin = @"customStretchMin";
		private const string _json_property_displayBackgroundValue = @"displayBackgroundValue";
		private const string _json_property_eSRIStretchContrast = @"eSRIStretchContrast";
		private const string _json_property_eSRIStretchMean = @"eSRIStretchMean";
		private const string _json_property_gammaValue = @"gammaValue";
		private const string _json_property_invert = @"invert";
		private const string _json_property_lookup = @"lookup";
		private const string _json_property_maxPercent = @"maxPercent";
		private const string _json_property_minPercent = @"minPercent";
		private const string _json_property_standardDeviationParam = @"standardDeviationParam";
		private const string _json_property_statsType = @"statsType";
		private const string _json_property_stretchClasses = @"stretchClasses";
		private const string _json_property_stretchStats = @"stretchStats";
		private const string _json_property_stretchType = @"stretchType";
		private const string _json_property_useCustomStretchMinMax = @"useCustomStretchMinMax";
		private const string _json_property_useGammaStretch = @"useGammaStretch";
		private const string _json_property_numberFormat = @"numberFormat";
		private const string _json_property_heading = @"heading";
		private const string _json_property_specificationHistogram = @"specificationHistogram";
		private const string _json_property_histogramEditInfo = @"histogramEditInfo";
		private const string _json_property_useAdvancedLabeling = @"useAdvancedLabeling";
		private const string _json_property_sharpening = @"sharpening";
	
		#region Field Variables
		
		/// <summary>
		/// Backing fields. A new instance starts with these initial values, and the same numbers
		/// appear again as the defaults in the JSON Serialize calls: 0.0 for _backgroundValue, 1.0
		/// for _customStretchMax and _gammaValue, and 2.0 for both percents and
		/// _standardDeviationParam. Change a value in both places or the two will disagree.
		/// </summary>
		private CIMColor _backgroundColor;
		private double _backgroundValue = 0.0;
		private int _bandIndex = 0;
		private CIMColorRamp _colorRamp;
		private string _colorScheme;
		private double _customStretchMax = 1.0;
		private double _customStretchMin = 0.0;
		private bool _displayBackgroundValue = false;
		private double _eSRIStretchContrast = 0.0;
		private double _eSRIStretchMean = 0.0;
		private double _gammaValue = 1.0;
		private bool _invert = false;
		/// <summary>
		/// Null until it is set or loaded. The Lookup setter stores the caller's array reference,
		/// so later edits to that array change this object without raising any notification.
		/// </summary>
		private int[] _lookup;
		private double _maxPercent = 2.0;
		private double _minPercent = 2.0;
		private double _standardDeviationParam = 2.0;
		/// <summary>
		/// Defaults to Dataset statistics. JSON writes this value by name whether or not it is the
		/// default.
		/// </summary>
		private RasterStretchStatsType _statsType = RasterStretchStatsType.Dataset;
		/// <summary>
		/// Array of CIM objects, stored by reference like _lookup. It is serialized with the array
		/// helpers for CIM objects rather than the ones for simple values.
		/// </summary>
		private CIMRasterStretchClass[] _stretchClasses;
		private StatsHistogram _stretchStats;
		/// <summary>
		/// Starts as the Count member. JSON serialization writes it out as the string "Count"
		/// unless it is changed.
		/// </summary>
		private RasterStretchType _stretchType = RasterStretchType.Count;
		private bool _useCustomStretchMinMax = false;
		private bool _useGammaStretch = false;
		private CIMNumberFormat _numberFormat;
		private string _heading;
		private StatsHistogram _specificationHistogram;
		private CIMRasterHistogramEditInfo _histogramEditInfo;
		private bool _useAdvancedLabeling = false;
		/// <summary>
		/// Plain integer with no range check in this class. In the binary form it is written last,
		/// as 4 bytes.
		/// </summary>
		private int _sharpening = 0;

		#endregion
	
		#region Properties
		
		/// <summary>
		/// Display color for areas where the source raster has no data.
		/// </summary>
		public CIMColor BackgroundColor
		{
			// Every property below follows the same pattern: the getter returns the field, and the
			// setter assigns it and then notifies using the matching XML element name.
			get { return _backgroundColor; }
			set
			{
				// The setter does not compare old and new values, so assigning the current value
				// still raises a change notification.
				_backgroundColor = value;
				RaisePropertyChanged(_xml_element_BackgroundColor);
			}
		}
		/// <summary>
		/// Display pixel value for missing or invalid pixel data.
		/// </summary>
		public double BackgroundValue
		{
			get { return _backgroundValue; }
			set
			{
				_backgroundValue = value;
				RaisePropertyChanged(_xml_element_BackgroundValue);
			}
		}
		/// <summary>
		/// The index of the band to stretch.
		/// </summary>
		public int BandIndex
		{
			// Any int is accepted, including negative values. Nothing here checks the index
			// against the raster's bands.
			get { return _bandIndex; }
			set
			{
				_bandIndex = value;
				RaisePropertyChanged(_xml_element_BandIndex);
			}
		}
		/// <summary>
		/// The color ramp to be applied to the source raster to determine the display color of each pixel.
		/// </summary>
		public CIMColorRamp ColorRamp
		{
			// Returns the stored ramp object itself, so changing its members does not raise this
			// object's notification.
			get { return _colorRamp; }
			set
			{
				_colorRamp = value;
				RaisePropertyChanged(_xml_element_ColorRamp);
			}
		}
		/// <summary>
		/// Color scheme used to fill raster data.
		/// </summary>
		public string ColorScheme
		{
			get { return _colorScheme; }
			set
			{
				_colorScheme = value;
				RaisePropertyChanged(_xml_element_ColorScheme);
			}
		}
		/// <summary>
		/// Maximum pixel value corresponding to the last value in the color ramp.
		/// </summary>
		public double CustomStretchMax
		{
			// CustomStretchMax and CustomStretchMin are stored independently. Nothing here
			// requires max to be greater than min. They start at 1.0 and 0.0.
			get { return _customStretchMax; }
			set
			{
				_customStretchMax = value;
				RaisePropertyChanged(_xml_element_CustomStretchMax);
			}
		}
		/// <summary>
		/// Minimum pixel value corresponding to the first value in the color ramp.
		/// </summary>
		public double CustomStretchMin
		{
			get { return _customStretchMin; }
			set
			{
				_customStretchMin = value;
				RaisePropertyChanged(_xml_element_CustomStretchMin);
			}
		}
		/// <summary>
		/// Whether or not the Background Value should be displayed with the Background Color. If false, the pixels with back ground value will be rendered transparent.
		/// </summary>
		public bool DisplayBackgroundValue
		{
			// Defaults to false, and only the flag is stored. How background pixels are drawn is
			// decided by whoever reads it.
			get { return _displayBackgroundValue; }
			set
			{
				_displayBackgroundValue = value;
				RaisePropertyChanged(_xml_element_DisplayBackgroundValue);
			}
		}
		/// <summary>
		/// ESRI stretch contrast value.
		/// </summary>
		public double ESRIStretchContrast
		{
			get { return _eSRIStretchContrast; }
			set
			{
				_eSRIStretchContrast = value;
				RaisePropertyChanged(_xml_element_ESRIStretchContrast);
			}
		}
		/// <summary>
		/// ESRI stretch mean value.
		/// </summary>
		public double ESRIStretchMean
		{
			get { return _eSRIStretchMean; }
			set
			{
				_eSRIStretchMean = value;
				RaisePropertyChanged(_xml_element_ESRIStretchMean);
			}
		}
		/// <summary>
		/// Gamma correction value.
		/// </summary>
		public double GammaValue
		{
			// Starts at 1.0. It is kept separate from the UseGammaStretch flag, so setting one
			// does not change the other.
			get { return _gammaValue; }
			set
			{
				_gammaValue = value;
				RaisePropertyChanged(_xml_element_GammaValue);
			}
		}
		/// <summary>
		/// Whether or not to flip the order of colors in the color ramp.
		/// </summary>
		public bool Invert
		{
			get { return _invert; }
			set
			{
				_invert = value;
				RaisePropertyChanged(_xml_element_Invert);
			}
		}
		/// <summary>
		/// Lookup table mapping raster pixel values to colors.
		/// </summary>
		public int[] Lookup
		{
			// Returns the internal array, not a copy. Writes through it skip RaisePropertyChanged.
			get { return _lookup; }
			set
			{
				_lookup = value;
				RaisePropertyChanged(_xml_element_Lookup);
			}
		}
		/// <summary>
		/// Maximum percentage value used with the percent clip stretch types.
		/// </summary>
		public double MaxPercent
		{
			// MaxPercent and MinPercent both start at 2.0. They are independent doubles with no
			// range check.
			get { return _maxPercent; }
			set
			{
				_maxPercent = value;
				RaisePropertyChanged(_xml_element_MaxPercent);
			}
		}
		/// <summary>
		/// Minimum percentage value used with the percent clip stretch types.
		/// </summary>
		public double MinPercent
		{
			get { return _minPercent; }
			set
			{
				_minPercent = value;
				RaisePropertyChanged(_xml_element_MinPercent);
			}
		}
		/// <summary>
		/// The standard deviation from the mean used with the StandardDeviations and ESRIStandardDeviations raster stretch types. Each such stretch of N standard deviations will map the raster pixel data within N standard deviations of the mean.
		/// </summary>
		public double StandardDeviationParam
		{
			get { return _standardDeviationParam; }
			set
			{
				_standardDeviationParam = value;
				RaisePropertyChanged(_xml_element_StandardDeviationParam);
			}
		}
		/// <summary>
		/// Type of statistics used in stretch computation; RasterStretchStatsType.
		/// </summary>
		public RasterStretchStatsType StatsType
		{
			get { return _statsType; }
			set
			{
				_statsType = value;
				RaisePropertyChanged(_xml_element_StatsType);
			}
		}
		/// <summary>
		/// Stretch class definitions for classified color maps.
		/// </summary>
		public CIMRasterStretchClass[] StretchClasses
		{
			get { return _stretchClasses; }
			set
			{
				_stretchClasses = value;
				RaisePropertyChanged(_xml_element_StretchClasses);
			}
		}
		/// <summary>
		/// The StatsHistogram instance holding processing statistics and a corresponding pixel value histogram.
		/// </summary>
		public StatsHistogram StretchStats
		{
			get { return _stretchStats; }
			set
			{
				_stretchStats = value;
				RaisePropertyChanged(_xml_element_StretchStats);
			}
		}
		/// <summary>
		/// The algorithm for computing the stretch function is specified by a RasterStretchType property.
		/// </summary>
		public RasterStretchType StretchType
		{
			// Assigning a new stretch type does not reset or validate the parameters that belong
			// to other stretch types, such as the percents or StandardDeviationParam.
			get { return _stretchType; }
			set
			{
				_stretchType = value;
				RaisePropertyChanged(_xml_element_StretchType);
			}
		}
		/// <summary>
		/// True when the custom minimum and maximum values are used in place of the values detected from the source data.
		/// </summary>
		public bool UseCustomStretchMinMax
		{
			// Only a flag. CustomStretchMin and CustomStretchMax keep their values whether it is
			// true or false.
			get { return _useCustomStretchMinMax; }
			set
			{
				_useCustomStretchMinMax = value;
				RaisePropertyChanged(_xml_element_UseCustomStretchMinMax);
			}
		}
		/// <summary>
		/// True when the gamma stretch correction value that was computed from the histogram of the raster should be applied to the colormap.
		/// </summary>
		public bool UseGammaStretch
		{
			get { return _useGammaStretch; }
			set
			{
				_useGammaStretch = value;
				RaisePropertyChanged(_xml_element_UseGammaStretch);
			}
		}
		/// <summary>
		/// The format used to display stretch values.
		/// </summary>
		public CIMNumberFormat NumberFormat
		{
			get { return _numberFormat; }
			set
			{
				_numberFormat = value;
				RaisePropertyChanged(_xml_element_NumberFormat);
			}
		}
		/// <summary>
		/// Heading for editing the stretch statistics.
		/// </summary>
		public string Heading
		{
			// Free-form string, null by default. XML, JSON and binary each serialize it with the
			// string helpers.
			get { return _heading; }
			set
			{
				_heading = value;
				RaisePropertyChanged(_xml_element_Heading);
			}
		}
		/// <summary>
		/// Histogram that defines the specification (user edited) portion of the histogram.
		/// </summary>
		public StatsHistogram SpecificationHistogram
		{
			// Kept separate from StretchStats even though both hold a StatsHistogram. Each is
			// serialized under its own name.
			get { return _specificationHistogram; }
			set
			{
				_specificationHistogram = value;
				RaisePropertyChanged(_xml_element_SpecificationHistogram);
			}
		}
		/// <summary>
		/// Stretch parameters resulting from the user editing the histogram.
		/// </summary>
		public CIMRasterHistogramEditInfo HistogramEditInfo
		{
			get { return _histogramEditInfo; }
			set
			{
				_histogramEditInfo = value;
				RaisePropertyChanged(_xml_element_HistogramEditInfo);
			}
		}
		/// <summary>
		/// Indicates whether custom stretch labels have been applied.
		/// </summary>
		public bool UseAdvancedLabeling
		{
			get { return _useAdvancedLabeling; }
			set
			{
				_useAdvancedLabeling = value;
				RaisePropertyChanged(_xml_element_UseAdvancedLabeling);
			}
		}
		/// <summary>
		/// The factor determine how sharpening is applied to the data
		/// </summary>
		public int Sharpening
		{
			get { return _sharpening; }
			set
			{
				_sharpening = value;
				RaisePropertyChanged(_xml_element_Sharpening);
			}
		}

		#endregion
		#region XML Serialization

		#region XmlReader
		
		/// <summary>
		/// Called once for each XML child element. It returns true when the element was consumed by
		/// the base class or by one of the branches below.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets first chance, so an element name it recognises is never matched
			// against this class's names.
			if (base.ReadXmlElement(reader)) { return true; }
			
			// Each branch compares reader.Name with ordinal string equality, which is
			// case-sensitive. Because every name is distinct, the order of the checks does not
			// matter. Fields are assigned directly, so loading raises no change notifications.
			if (reader.Name == _xml_element_BackgroundColor)
			{
				_backgroundColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			if (reader.Name == _xml_element_BackgroundValue)
			{
				// Scalar values go through ReadBasicElement with the field's own type. Using the
				// wrong type argument here would mismatch what WriteElement produced.
				_backgroundValue = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_BandIndex)
			{
				_bandIndex = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_ColorRamp)
			{
				_colorRamp = reader.ReadCIMElement<CIMColorRamp>();
				return true;
			}
			if (reader.Name == _xml_element_ColorScheme)
			{
				_colorScheme = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_CustomStretchMax)
			{
				_customStretchMax = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_CustomStretchMin)
			{
				_customStretchMin = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_DisplayBackgroundValue)
			{
				_displayBackgroundValue = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ESRIStretchContrast)
			{
				_eSRIStretchContrast = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ESRIStretchMean)
			{
				_eSRIStretchMean = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_GammaValue)
			{
				_gammaValue = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Invert)
			{
				_invert = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Lookup)
			{
				// Value arrays and arrays of CIM objects use different reader helpers,
				// ReadCIMSimpleArrayElement here and ReadCIMArrayElement for StretchClasses. Each
				// must pair with WriteArrayElement on the writing side.
				_lookup = reader.ReadCIMSimpleArrayElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_MaxPercent)
			{
				_maxPercent = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MinPercent)
			{
				_minPercent = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_StandardDeviationParam)
			{
				_standardDeviationParam = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_StatsType)
			{
				// The enum is read as RasterStretchStatsType, matching the raw enum that
				// WriteXmlElements passes.
				_statsType = reader.ReadBasicElement<RasterStretchStatsType>();
				return true;
			}
			if (reader.Name == _xml_element_StretchClasses)
			{
				_stretchClasses = reader.ReadCIMArrayElement<CIMRasterStretchClass>();
				return true;
			}
			if (reader.Name == _xml_element_StretchStats)
			{
				// Both StatsHistogram members are read with ReadExternalElement, unlike the other
				// object members, which use ReadCIMElement. They are written with the generic
				// WriteElement<StatsHistogram>.
				_stretchStats = reader.ReadExternalElement<StatsHistogram>();
				return true;
			}
			if (reader.Name == _xml_element_StretchType)
			{
				_stretchType = reader.ReadBasicElement<RasterStretchType>();
				return true;
			}
			if (reader.Name == _xml_element_UseCustomStretchMinMax)
			{
				_useCustomStretchMinMax = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_UseGammaStretch)
			{
				_useGammaStretch = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_NumberFormat)
			{
				_numberFormat = reader.ReadCIMElement<CIMNumberFormat>();
				return true;
			}
			if (reader.Name == _xml_element_Heading)
			{
				_heading = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_SpecificationHistogram)
			{
				_specificationHistogram = reader.ReadExternalElement<StatsHistogram>();
				return true;
			}
			if (reader.Name == _xml_element_HistogramEditInfo)
			{
				_histogramEditInfo = reader.ReadCIMElement<CIMRasterHistogramEditInfo>();
				return true;
			}
			if (reader.Name == _xml_element_UseAdvancedLabeling)
			{
				_useAdvancedLabeling = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Sharpening)
			{
				_sharpening = reader.ReadBasicElement<int>();
				return true;
			}
		
			// False tells the caller that neither this class nor its bases recognised the element,
			// leaving the caller to decide what to do with it.
			return false;
		}
	
		#endregion XmlReader
		
		#region XmlWriter
		
		/// <summary>
		/// Writes the base elements, then one element for each field of this class.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base members are written first, so inherited elements come before this class's
			// elements in the output.
			base.WriteXmlElements(writer);
			
			// This call order sets the element order in the XML. The reader matches by name, so
			// reordering is harmless, but a field left out here would be lost on an XML round
			// trip.
			writer.WriteElement<CIMColor>(_xml_element_BackgroundColor, _backgroundColor);
			writer.WriteElement(_xml_element_BackgroundValue, _backgroundValue);
			writer.WriteElement(_xml_element_BandIndex, _bandIndex);
			writer.WriteElement<CIMColorRamp>(_xml_element_ColorRamp, _colorRamp);
			writer.WriteElement(_xml_element_ColorScheme, _colorScheme);
			writer.WriteElement(_xml_element_CustomStretchMax, _customStretchMax);
			writer.WriteElement(_xml_element_CustomStretchMin, _customStretchMin);
			writer.WriteElement(_xml_element_DisplayBackgroundValue, _displayBackgroundValue);
			writer.WriteElement(_xml_element_ESRIStretchContrast, _eSRIStretchContrast);
			writer.WriteElement(_xml_element_ESRIStretchMean, _eSRIStretchMean);
			writer.WriteElement(_xml_element_GammaValue, _gammaValue);
			writer.WriteElement(_xml_element_Invert, _invert);
			// Both arrays go through WriteArrayElement, even though they are read back by two
			// different helpers.
			writer.WriteArrayElement(_xml_element_Lookup, _lookup);
			writer.WriteElement(_xml_element_MaxPercent, _maxPercent);
			writer.WriteElement(_xml_element_MinPercent, _minPercent);
			writer.WriteElement(_xml_element_StandardDeviationParam, _standardDeviationParam);
			// Enums are passed as their own types and read back with ReadBasicElement using the
			// same enum type.
			writer.WriteElement(_xml_element_StatsType, _statsType);
			writer.WriteArrayElement(_xml_element_StretchClasses, _stretchClasses);
			writer.WriteElement<StatsHistogram>(_xml_element_StretchStats, _stretchStats);
			writer.WriteElement(_xml_element_StretchType, _stretchType);
			writer.WriteElement(_xml_element_UseCustomStretchMinMax, _useCustomStretchMinMax);
			writer.WriteElement(_xml_element_UseGammaStretch, _useGammaStretch);
			writer.WriteElement<CIMNumberFormat>(_xml_element_NumberFormat, _numberFormat);
			writer.WriteElement(_xml_element_Heading, _heading);
			writer.WriteElement<StatsHistogram>(_xml_element_SpecificationHistogram, _specificationHistogram);
			writer.WriteElement<CIMRasterHistogramEditInfo>(_xml_element_HistogramEditInfo, _histogramEditInfo);
			writer.WriteElement(_xml_element_UseAdvancedLabeling, _useAdvancedLabeling);
			writer.WriteElement(_xml_element_Sharpening, _sharpening);
		}
	
		#endregion XmlWriter
		
		#endregion XML Serialization
		#region JSON Serialization
				
		/// <summary>
		/// Builds the JSON form by adding properties to the JObject that the base class has already
		/// filled.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// The base populates jObject first, so the keys added here sit alongside the inherited
			// ones.
			base.Serialize(jObject, settings);
			
			jObject.AddCIMObjectProperty(_json_property_backgroundColor, _backgroundColor, settings);
			// The third argument of each AddValueProperty call repeats the field's initializer
			// value, for example 0.0 here and 1.0 for customStretchMax.
			jObject.AddValueProperty(_json_property_backgroundValue, _backgroundValue, 0.0, settings);
			jObject.AddValueProperty(_json_property_bandIndex, _bandIndex, 0, settings);
			jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
			// The string members colorScheme and heading pass a trailing true instead of a default
			// value and the settings.
			jObject.AddValueProperty(_json_property_colorScheme, _colorScheme, true);
			jObject.AddValueProperty(_json_property_customStretchMax, _customStretchMax, 1.0, settings);
			jObject.AddValueProperty(_json_property_customStretchMin, _customStretchMin, 0.0, settings);
			jObject.AddValueProperty(_json_property_displayBackgroundValue, _displayBackgroundValue, false, settings);
			jObject.AddValueProperty(_json_property_eSRIStretchContrast, _eSRIStretchContrast, 0.0, settings);
			jObject.AddValueProperty(_json_property_eSRIStretchMean, _eSRIStretchMean, 0.0, settings);
			jObject.AddValueProperty(_json_property_gammaValue, _gammaValue, 1.0, settings);
			jObject.AddValueProperty(_json_property_invert, _invert, false, settings);
			// The lookup array is added without the settings argument that the CIM object helpers
			// receive.
			jObject.AddSimpleArrayProperty(_json_property_lookup, _lookup);
			jObject.AddValueProperty(_json_property_maxPercent, _maxPercent, 2.0, settings);
			jObject.AddValueProperty(_json_property_minPercent, _minPercent, 2.0, settings);
			jObject.AddValueProperty(_json_property_standardDeviationParam, _standardDeviationParam, 2.0, settings);
			// statsType and stretchType are assigned through the indexer, so they are always
			// present, written as enum names. An int with no named member would appear as its
			// digits instead.
			jObject[_json_property_statsType] = _statsType.ToString();
			jObject.AddCIMObjectArrayProperty(_json_property_stretchClasses, _stretchClasses, settings);
			jObject.AddCIMObjectProperty(_json_property_stretchStats, _stretchStats, settings);
			jObject[_json_property_stretchType] = _stretchType.ToString();
			jObject.AddValueProperty(_json_property_useCustomStretchMinMax, _useCustomStretchMinMax, false, settings);
			jObject.AddValueProperty(_json_property_useGammaStretch, _useGammaStretch, false, settings);
			jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
			jObject.AddValueProperty(_json_property_heading, _heading, true);
			jObject.AddCIMObjectProperty(_json_property_specificationHistogram, _specificationHistogram, settings);
			jObject.AddCIMObjectProperty(_json_property_histogramEditInfo, _histogramEditInfo, settings);
			jObject.AddValueProperty(_json_property_useAdvancedLabeling, _useAdvancedLabeling, false, settings);
			jObject.AddValueProperty(_json_property_sharpening, _sharpening, 0, settings);
		}
	
		/// <summary>
		/// Reads this class's members from a JObject after the base has read its own.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			
			// backgroundColor is replaced with whatever the call returns, while every other member
			// passes its field by ref and leaves the update to the helper.
			_backgroundColor = jObject.TryGetCIMColorMember(_json_property_backgroundColor, settings);
			jObject.TrySetSimpleMember(_json_property_backgroundValue, ref _backgroundValue);
			jObject.TrySetSimpleMember(_json_property_bandIndex, ref _bandIndex);
			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
			jObject.TrySetSimpleMember(_json_property_colorScheme, ref _colorScheme);
			jObject.TrySetSimpleMember(_json_property_customStretchMax, ref _customStretchMax);
			jObject.TrySetSimpleMember(_json_property_customStretchMin, ref _customStretchMin);
			jObject.TrySetSimpleMember(_json_property_displayBackgroundValue, ref _displayBackgroundValue);
			jObject.TrySetSimpleMember(_json_property_eSRIStretchContrast, ref _eSRIStretchContrast);
			jObject.TrySetSimpleMember(_json_property_eSRIStretchMean, ref _eSRIStretchMean);
			jObject.TrySetSimpleMember(_json_property_gammaValue, ref _gammaValue);
			jObject.TrySetSimpleMember(_json_property_invert, ref _invert);
			// The int array reader pairs with AddSimpleArrayProperty in Serialize.
			jObject.TrySetSimpleArrayMember(_json_property_lookup, ref _lookup);
			jObject.TrySetSimpleMember(_json_property_maxPercent, ref _maxPercent);
			jObject.TrySetSimpleMember(_json_property_minPercent, ref _minPercent);
			jObject.TrySetSimpleMember(_json_property_standardDeviationParam, ref _standardDeviationParam);
			// Enum members are read with TrySetEnumMember, pairing with the ToString names written
			// by Serialize.
			jObject.TrySetEnumMember<RasterStretchStatsType>(_json_property_statsType, ref _statsType);
			// The stretch classes come back through the CIM object array helper, which receives
			// the settings just as on the writing side.
			jObject.TrySetCIMObjectArrayMember(_json_property_stretchClasses, ref _stretchClasses, settings);
			jObject.TrySetCIMObjectMember(_json_property_stretchStats, ref _stretchStats, settings);
			jObject.TrySetEnumMember<RasterStretchType>(_json_property_stretchType, ref _stretchType);
			jObject.TrySetSimpleMember(_json_property_useCustomStretchMinMax, ref _useCustomStretchMinMax);
			jObject.TrySetSimpleMember(_json_property_useGammaStretch, ref _useGammaStretch);
			jObject.TrySetCIMObjectMember(_json_property_numberFormat, ref _numberFormat, settings);
			jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
			jObject.TrySetCIMObjectMember(_json_property_specificationHistogram, ref _specificationHistogram, settings);
			jObject.TrySetCIMObjectMember(_json_property_histogramEditInfo, ref _histogramEditInfo, settings);
			jObject.TrySetSimpleMember(_json_property_useAdvancedLabeling, ref _useAdvancedLabeling);
			jObject.TrySetSimpleMember(_json_property_sharpening, ref _sharpening);
		}
	
		/// <summary>
		/// Constructs a CIM definition using a JSON string representation.
		/// </summary>
		/// <param name="json">The JSON string.</param>
		/// <param name="settings">The deserialization settings.</param>
		/// <returns>The CIM definition.</returns>
		public new static CIMRasterStretchColorizer FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMRasterStretchColorizer>(json, settings);
	
		/// <summary>
		/// Serializes a CIM definition to a JSON string.
		/// </summary>
		/// <param name="settings">The serialization settings.</param>
		/// <returns>The JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
	
		/// <summary>
		/// Clone this CIM definition. This is quicker than having to use FromJson(ToJson()).
		/// </summary>
		/// <returns>A new CIM definition which is the clone of this one.</returns>
		public new CIMRasterStretchColorizer Clone() => ProJsonUtils.Clone<CIMRasterStretchColorizer>(this);
	
		#endregion
		#region Binary Serialization
		
		/// <summary>
		/// Identifies this type in the binary format. Serialize writes it ahead of the fields when
		/// writeCLSID is true.
		/// </summary>
		private static readonly Guid _clsID = new Guid("4EA4E48C-3D9C-4E60-B7D9-BAA382ACBF71");
				/// <summary>
				/// Exposes the same Guid held in _clsID.
				/// </summary>
				internal static Guid CLSID { get; } = _clsID;
		
		/// <summary>
		/// Reads the fields in exactly the order that Serialize writes them. The format has no
		/// names or lengths to recover from, so one mismatched read shifts every later field. This
		/// method reads no Guid itself.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			
			// The `as` casts give null, rather than throwing, when the stored object has a
			// different type than the field expects.
			_backgroundColor = Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMColor;
			// A double takes 8 bytes and an Int32 takes 4, so _backgroundValue followed by
			// _bandIndex occupy 12 bytes of the stream.
			_backgroundValue = reader.ReadDouble();
			_bandIndex = reader.ReadInt32();
			_colorRamp = Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			// Strings use the CharacterCount size type on both the reading and the writing side.
			// Using a different size type on either side would misread the length prefix.
			_colorScheme = Core.Internal.CIM.BinaryUtil.ReadString(reader, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			_customStretchMax = reader.ReadDouble();
			_customStretchMin = reader.ReadDouble();
			// Booleans use the variant encoding, not BinaryReader.ReadBoolean, and must pair with
			// WriteVariantBool in Serialize.
			_displayBackgroundValue = Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_eSRIStretchContrast = reader.ReadDouble();
			_eSRIStretchMean = reader.ReadDouble();
			_gammaValue = reader.ReadDouble();
			_invert = Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			// Pairs with WriteSimpleArray in Serialize.
			_lookup = Core.Internal.CIM.BinaryUtil.ReadIntArray(reader);
			_maxPercent = reader.ReadDouble();
			_minPercent = reader.ReadDouble();
			_standardDeviationParam = reader.ReadDouble();
			// The enum is cast from a raw Int32, so any integer is accepted, including values with
			// no named member.
			_statsType = (RasterStretchStatsType)reader.ReadInt32();
			// The stretch class array is filled through a ref parameter rather than a return
			// value, unlike the other object members.
			Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _stretchClasses, reader);
			_stretchStats = Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as StatsHistogram;
			// Read in the same slot where Serialize writes (int)_stretchType, directly after
			// _stretchStats.
			_stretchType = (RasterStretchType)reader.ReadInt32();
			_useCustomStretchMinMax = Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_useGammaStretch = Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_numberFormat = Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
			_heading = Core.Internal.CIM.BinaryUtil.ReadString(reader, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			_specificationHistogram = Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as StatsHistogram;
			_histogramEditInfo = Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMRasterHistogramEditInfo;
			_useAdvancedLabeling = Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			// The final 4-byte field. Any member added to this class needs a read here and a write
			// in Serialize at the same position.
			_sharpening = reader.ReadInt32();
		}
		
		/// <summary>
		/// Writes the optional Guid, then the base members, then this class's fields.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes a Guid. The base is called with false, so each object
			// carries a single identifier, which is this type's.
			if (writeCLSID) { Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer); }
			base.Serialize(writer, false);
			
			// Must match the read order in Deserialize field for field, including which helper
			// encodes each value.
			Core.Internal.CIM.BinaryUtil.WriteCIMObject(_backgroundColor, writer);
			writer.Write(_backgroundValue);
			writer.Write(_bandIndex);
			Core.Internal.CIM.BinaryUtil.WriteCIMObject(_colorRamp, writer);
			Core.Internal.CIM.BinaryUtil.WriteString(_colorScheme, writer, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_customStretchMax);
			writer.Write(_customStretchMin);
			// Variant booleans here must pair with ReadVariantBool calls at the same positions in
			// Deserialize.
			Core.Internal.CIM.BinaryUtil.WriteVariantBool(_displayBackgroundValue, writer);
			writer.Write(_eSRIStretchContrast);
			writer.Write(_eSRIStretchMean);
			writer.Write(_gammaValue);
			Core.Internal.CIM.BinaryUtil.WriteVariantBool(_invert, writer);
			// The array written here is read back by ReadIntArray.
			Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_lookup, writer);
			writer.Write(_maxPercent);
			writer.Write(_minPercent);
			writer.Write(_standardDeviationParam);
			// Enums are written as 4-byte ints, mirroring the casts in Deserialize.
			writer.Write((int)_statsType);
			// The stretch class array goes through WriteCIMObjectArray and is read back with
			// ReadCIMObjectArray.
			Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_stretchClasses, writer);
			Core.Internal.CIM.BinaryUtil.WriteCIMObject(_stretchStats, writer);
			writer.Write((int)_stretchType);
			Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useCustomStretchMinMax, writer);
			Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useGammaStretch, writer);
			Core.Internal.CIM.BinaryUtil.WriteCIMObject(_numberFormat, writer);
			// The heading uses the same CharacterCount string encoding as _colorScheme.
			Core.Internal.CIM.BinaryUtil.WriteString(_heading, writer, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			Core.Internal.CIM.BinaryUtil.WriteCIMObject(_specificationHistogram, writer);
			Core.Internal.CIM.BinaryUtil.WriteCIMObject(_histogramEditInfo, writer);
			Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useAdvancedLabeling, writer);
			// Sharpening is written last, as an Int32, matching the final ReadInt32 in
			// Deserialize.
			writer.Write(_sharpening);
		}
		
		#endregion
	}
}
