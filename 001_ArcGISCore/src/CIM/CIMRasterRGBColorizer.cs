/*
 * Holds the display settings of a colorizer that builds red, green and blue output from three
 * chosen raster bands, with optional alpha. The settings cover per-channel stretch statistics,
 * gamma, lookup tables, background values, custom stretch limits and histogram edits. It
 * round-trips them through three formats: named XML elements, JSON properties on a JObject, and a
 * positional binary stream. Each reader and writer handles the base class first and then this
 * class's fields. XML and JSON match on names, so their order is free. The binary pair relies
 * purely on order, so its read and write sequences must stay identical.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Extends CIMRasterColorizer, whose read and write overrides run first. Field initializers
	/// define the state of a new object. The JSON writer passes the same values as its default
	/// arguments, so a changed initializer needs the matching default changed in Serialize.
	/// </summary>
	public class CIMRasterRGBColorizer : CIMRasterColorizer
	{
		#region private members

		/// <summary>
		/// Element names serve two roles: they are the XML element names, and they are the names
		/// passed to RaisePropertyChanged by the setters. ReadXmlElement and WriteXmlElements spell
		/// the same names as inline literals, so an element name lives in three places that must
		/// agree.
		/// </summary>
		private const string _xml_element_AlphaBandIndex = @"AlphaBandIndex";
		private const string _xml_element_BackgroundColor = @"BackgroundColor";
		private const string _xml_element_BackgroundValueBlue = @"BackgroundValueBlue";
		private const string _xml_element_BackgroundValueGreen = @"BackgroundValueGreen";
		private const string _xml_element_BackgroundValueRed = @"BackgroundValueRed";
		private const string _xml_element_BlueBandIndex = @"BlueBandIndex";
		private const string _xml_element_BlueLookup = @"BlueLookup";
		private const string _xml_element_DisplayBackgroundValue = @"DisplayBackgroundValue";
		private const string _xml_element_ESRIStretchContrastB = @"ESRIStretchContrastB";
		private const string _xml_element_ESRIStretchContrastG = @"ESRIStretchContrastG";
		private const string _xml_element_ESRIStretchContrastR = @"ESRIStretchContrastR";
		private const string _xml_element_ESRIStretchMeanB = @"ESRIStretchMeanB";
		private const string _xml_element_ESRIStretchMeanG = @"ESRIStretchMeanG";
		private const string _xml_element_ESRIStretchMeanR = @"ESRIStretchMeanR";
		private const string _xml_element_GammaB = @"GammaB";
		private const string _xml_element_GammaG = @"GammaG";
		private const string _xml_element_GammaR = @"GammaR";
		private const string _xml_element_GreenBandIndex = @"GreenBandIndex";
		private const string _xml_element_GreenLookup = @"GreenLookup";
		private const string _xml_element_Invert = @"Invert";
		private const string _xml_element_LumLookup = @"LumLookup";
		private const string _xml_element_MaxPercent = @"MaxPercent";
		private const string _xml_element_MinPercent = @"MinPercent";
		private const string _xml_element_PansharpeningFilter = @"PansharpeningFilter";
		private const string _xml_element_RedBandIndex = @"RedBandIndex";
		private const string _xml_element_RedLookup = @"RedLookup";
		private const string _xml_element_SpecificationHistogramBlue = @"SpecificationHistogramBlue";
		private const string _xml_element_SpecificationHistogramGreen = @"SpecificationHistogramGreen";
		private const string _xml_element_SpecificationHistogramRed = @"SpecificationHistogramRed";
		private const string _xml_element_StandardDeviationsParam = @"StandardDeviationsParam";
		private const string _xml_element_StretchStatsBlue = @"StretchStatsBlue";
		private const string _xml_element_StretchStatsGreen = @"StretchStatsGreen";
		private const string _xml_element_StretchStatsRed = @"StretchStatsRed";
		private const string _xml_element_StretchStatsType = @"StretchStatsType";
		private const string _xml_element_StretchType = @"StretchType";
		private const string _xml_element_UseAlphaBand = @"UseAlphaBand";
		private const string _xml_element_UseBlueBand = @"UseBlueBand";
		private const string _xml_element_UseDefaultMapping = @"UseDefaultMapping";
		private const string _xml_element_UseGammaStretch = @"UseGammaStretch";
		private const string _xml_element_UseGreenBand = @"UseGreenBand";
		private const string _xml_element_UseRedBand = @"UseRedBand";
		private const string _xml_element_Heading = @"Heading";
		private const string _xml_element_UseCustomStretchMinMax = @"UseCustomStretchMinMax";
		private const string _xml_element_CustomStretchMinRed = @"CustomStretchMinRed";
		private const string _xml_element_CustomStretchMinGreen = @"CustomStretchMinGreen";
		private const string _xml_element_CustomStretchMinBlue = @"CustomStretchMinBlue";
		private const string _xml_element_CustomStretchMaxRed = @"CustomStretchMaxRed";
		private const string _xml_element_CustomStretchMaxGreen = @"CustomStretchMaxGreen";
		private const string _xml_element_CustomStretchMaxBlue = @"CustomStretchMaxBlue";
		private const string _xml_element_HistogramEditInfoRed = @"HistogramEditInfoRed";
		private const string _xml_element_HistogramEditInfoGreen = @"HistogramEditInfoGreen";
		private const string _xml_element_HistogramEditInfoBlue = @"HistogramEditInfoBlue";
		private const string _xml_element_Saturation = @"Saturation";
		private const string _xml_element_Sharpening = @"Sharpening";

		/// <summary>
		/// JSON property names are the XML names with only the first character lowercased. That is
		/// why the stretch fields read "eSRI..." rather than an all-lowercase prefix. Serialize and
		/// Deserialize both use these constants, so renaming one changes the JSON key in both
		/// directions at once.
		/// </summary>
		private const string _json_property_alphaBandIndex = @"alphaBandIndex";
		private const string _json_property_backgroundColor = @"backgroundColor";
		private const string _json_property_backgroundValueBlue = @"backgroundValueBlue";
		private const string _json_property_backgroundValueGreen = @"backgroundValueGreen";
		private const string _json_property_backgroundValueRed = @"backgroundValueRed";
		private const string _json_property_blueBandIndex = @"blueBandIndex";
		private const string _json_property_blueLookup = @"blueLookup";
		private const string _json_property_displayBackgroundValue = @"displayBackgroundValue";
		private const string _json_property_eSRIStretchContrastB = @"eSRIStretchContrastB";
		private const string _json_property_eSRIStretchContrastG = @"eSRIStretchContrastG";
		private const string _json_property_eSRIStretchContrastR = @"eSRIStretchContrastR";
		private const string _json_property_eSRIStretchMeanB = @"eSRIStretchMeanB";
		private const string _json_property_eSRIStretchMeanG = @"eSRIStretchMeanG";
		private const string _json_property_eSRIStretchMeanR = @"eSRIStretchMeanR";
		private const string _json_property_gammaB = @"gammaB";
		private const string _json_property_gammaG = @"gammaG";
		private const string _json_property_gammaR = @"gammaR";
		private const string _json_property_greenBandIndex = @"greenBandIndex";
		private const string _json_property_greenLookup = @"greenLookup";
		private const string _json_property_invert = @"invert";
		private const string _json_property_lumLookup = @"lumLookup";
		private const string _json_property_maxPercent = @"maxPercent";
		private const string _json_property_minPercent = @"minPercent";
		private const string _json_property_pansharpeningFilter = @"pansharpeningFilter";
		private const string _json_property_redBandIndex = @"redBandIndex";
		private const string _json_property_redLookup = @"redLookup";
		private const string _json_property_specificationHistogramBlue = @"specificationHistogramBlue";
		private const string _json_property_specificationHistogramGreen = @"specificationHistogramGreen";
		private const string _json_property_specificationHistogramRed = @"specificationHistogramRed";
		private const string _json_property_standardDeviationsParam = @"standardDeviationsParam";
		private const string _json_property_stretchStatsBlue = @"stretchStatsBlue";
		private const string _json_property_stretchStatsGreen = @"stretchStatsGreen";
		private const string _json_property_stretchStatsRed = @"stretchStatsRed";
		private const string _json_property_stretchStatsType = @"stretchStatsType";
		private const string _json_property_stretchType = @"stretchType";
		private const string _json_property_useAlphaBand = @"useAlphaBand";
		private const string _json_property_useBlueBand = @"useBlueBand";
		private const string _json_property_useDefaultMapping = @"useDefaultMapping";
		private const string _json_property_useGammaStretch = @"useGammaStretch";
		private const string _json_property_useGreenBand = @"useGreenBand";
		private const string _json_property_useRedBand = @"useRedBand";
		private const string _json_property_heading = @"heading";
		private const string _json_property_useCustomStretchMinMax = @"useCustomStretchMinMax";
		private const string _json_property_customStretchMinRed = @"customStretchMinRed";
		private const string _json_property_customStretchMinGreen = @"customStretchMinGreen";
		private const string _json_property_customStretchMinBlue = @"customStretchMinBlue";
		private const string _json_property_customStretchMaxRed = @"customStretchMaxRed";
		private const string _json_property_customStretchMaxGreen = @"customStretchMaxGreen";
		private const string _json_property_customStretchMaxBlue = @"customStretchMaxBlue";
		private const string _json_property_histogramEditInfoRed = @"histogramEditInfoRed";
		private const string _json_property_histogramEditInfoGreen = @"histogramEditInfoGreen";
		private const string _json_property_histogramEditInfoBlue = @"histogramEditInfoBlue";
		private const string _json_property_saturation = @"saturation";
		private const string _json_property_sharpening = @"sharpening";

		/// <summary>
		/// The initial value -1 is distinct from the 0, 1 and 2 used by the three colour channels.
		/// Serialize passes -1 as the default for alphaBandIndex to match.
		/// </summary>
		private int _alphaBandIndex = -1;
		/// <summary>
		/// Null until set or read. Unlike the other object fields, JSON Deserialize overwrites it
		/// with the return value of TryGetCIMColorMember rather than passing it by ref.
		/// </summary>
		private CIMColor _backgroundColor;
		private double _backgroundValueBlue;
		private double _backgroundValueGreen;
		private double _backgroundValueRed;
		/// <summary>
		/// Together with green at 1 and red left at 0, a new object maps bands 0, 1 and 2 to red,
		/// green and blue. Serialize's defaults for the three indices are 0, 1 and 2 in the same
		/// way.
		/// </summary>
		private int _blueBandIndex = 2;
		/// <summary>
		/// The lookup arrays start null. They are written through array-specific helpers in every
		/// format, separately from the scalar fields.
		/// </summary>
		private int[] _blueLookup;
		private bool _displayBackgroundValue;
		private double _eSRIStretchContrastB;
		private double _eSRIStretchContrastG;
		private double _eSRIStretchContrastR;
		private double _eSRIStretchMeanB;
		private double _eSRIStretchMeanG;
		private double _eSRIStretchMeanR;
		/// <summary>
		/// All three gamma values start at 1. Serialize passes 1d as their default, so a change
		/// here needs a change there too.
		/// </summary>
		private double _gammaB = 1d;
		private double _gammaG = 1d;
		private double _gammaR = 1d;
		private int _greenBandIndex = 1;
		private int[] _greenLookup;
		private bool _invert;
		private int[] _lumLookup;
		/// <summary>
		/// Both percent values start at 2 and are matched by the 2d defaults in Serialize.
		/// StandardDeviationsParam below uses the same starting value.
		/// </summary>
		private double _maxPercent = 2d;
		private double _minPercent = 2d;
		private CIMPansharpeningFilter _pansharpeningFilter;
		/// <summary>
		/// No initializer, so the value is the int default 0. This is the red channel's band in the
		/// 0/1/2 default mapping, and Serialize's default argument for redBandIndex is 0.
		/// </summary>
		private int _redBandIndex;
		private int[] _redLookup;
		/// <summary>
		/// Specification and stretch-statistics histograms start null. They are nested objects,
		/// read and written through the CIM-object helpers in JSON and binary.
		/// </summary>
		private StatsHistogram _specificationHistogramBlue;
		private StatsHistogram _specificationHistogramGreen;
		private StatsHistogram _specificationHistogramRed;
		private double _standardDeviationsParam = 2d;
		private StatsHistogram _stretchStatsBlue;
		private StatsHistogram _stretchStatsGreen;
		private StatsHistogram _stretchStatsRed;
		/// <summary>
		/// Both enum fields have explicit starting members. Serialize writes these two as strings
		/// through the indexer instead of AddValueProperty, so no default argument exists to keep
		/// in sync for them.
		/// </summary>
		private RasterStretchStatsType _stretchStatsType = RasterStretchStatsType.Dataset;
		private RasterStretchType _stretchType = RasterStretchType.Count;
		private bool _useAlphaBand;
		/// <summary>
		/// The red, green and blue use flags start true and the alpha flag starts false. The
		/// matching Serialize calls pass true and false respectively as their defaults.
		/// </summary>
		private bool _useBlueBand = true;
		private bool _useDefaultMapping = true;
		private bool _useGammaStretch;
		private bool _useGreenBand = true;
		private bool _useRedBand = true;
		/// <summary>
		/// Starts null. This is the only string field, and each format uses a string-specific call
		/// for it.
		/// </summary>
		private string _heading;
		private bool _useCustomStretchMinMax;
		/// <summary>
		/// Custom stretch minimums start at 0 and maximums at 1. For example, a fresh object
		/// reports CustomStretchMinRed 0 and CustomStretchMaxRed 1, and Serialize passes 0d and 1d
		/// as the matching defaults.
		/// </summary>
		private double _customStretchMinRed;
		private double _customStretchMinGreen;
		private double _customStretchMinBlue;
		private double _customStretchMaxRed = 1d;
		private double _customStretchMaxGreen = 1d;
		private double _customStretchMaxBlue = 1d;
		private CIMRasterHistogramEditInfo _histogramEditInfoRed;
		private CIMRasterHistogramEditInfo _histogramEditInfoGreen;
		private CIMRasterHistogramEditInfo _histogramEditInfoBlue;
		/// <summary>
		/// Saturation starts at 100 and sharpening at 0. Serialize passes the same two numbers as
		/// their defaults.
		/// </summary>
		private int _saturation = 100;
		private int _sharpening = 0;

		#endregion

		#region public properties

		/// <summary>
		/// Every property follows the same pattern as this one. The getter returns the backing
		/// field and the setter stores the value, then calls RaisePropertyChanged with the XML
		/// element name. The setter raises the notification even when the new value equals the old
		/// one and applies no range check. The readers below assign the fields directly, so loading
		/// from XML, JSON or binary raises no notifications.
		/// </summary>
		public int AlphaBandIndex
		{
			get { return _alphaBandIndex; }
			set
			{
				_alphaBandIndex = value;
				RaisePropertyChanged(_xml_element_AlphaBandIndex);
			}
		}

		/// <summary>
		/// Stores the colour object by reference. A later change made to the same CIMColor instance
		/// by the caller is visible here without a property-changed notification.
		/// </summary>
		public CIMColor BackgroundColor
		{
			get { return _backgroundColor; }
			set
			{
				_backgroundColor = value;
				RaisePropertyChanged(_xml_element_BackgroundColor);
			}
		}

		public double BackgroundValueBlue
		{
			get { return _backgroundValueBlue; }
			set
			{
				_backgroundValueBlue = value;
				RaisePropertyChanged(_xml_element_BackgroundValueBlue);
			}
		}

		public double BackgroundValueGreen
		{
			get { return _backgroundValueGreen; }
			set
			{
				_backgroundValueGreen = value;
				RaisePropertyChanged(_xml_element_BackgroundValueGreen);
			}
		}

		public double BackgroundValueRed
		{
			get { return _backgroundValueRed; }
			set
			{
				_backgroundValueRed = value;
				RaisePropertyChanged(_xml_element_BackgroundValueRed);
			}
		}

		public int BlueBandIndex
		{
			get { return _blueBandIndex; }
			set
			{
				_blueBandIndex = value;
				RaisePropertyChanged(_xml_element_BlueBandIndex);
			}
		}

		/// <summary>
		/// The array reference is stored as given, not copied. Writing into the caller's array
		/// later changes this colorizer's lookup without any notification, and the same holds for
		/// the other lookup properties.
		/// </summary>
		public int[] BlueLookup
		{
			get { return _blueLookup; }
			set
			{
				_blueLookup = value;
				RaisePropertyChanged(_xml_element_BlueLookup);
			}
		}

		public bool DisplayBackgroundValue
		{
			get { return _displayBackgroundValue; }
			set
			{
				_displayBackgroundValue = value;
				RaisePropertyChanged(_xml_element_DisplayBackgroundValue);
			}
		}

		/// <summary>
		/// The six ESRIStretch values come in B, G and R variants. Each is an independent double
		/// with no coupling between channels in this class.
		/// </summary>
		public double ESRIStretchContrastB
		{
			get { return _eSRIStretchContrastB; }
			set
			{
				_eSRIStretchContrastB = value;
				RaisePropertyChanged(_xml_element_ESRIStretchContrastB);
			}
		}

		public double ESRIStretchContrastG
		{
			get { return _eSRIStretchContrastG; }
			set
			{
				_eSRIStretchContrastG = value;
				RaisePropertyChanged(_xml_element_ESRIStretchContrastG);
			}
		}

		public double ESRIStretchContrastR
		{
			get { return _eSRIStretchContrastR; }
			set
			{
				_eSRIStretchContrastR = value;
				RaisePropertyChanged(_xml_element_ESRIStretchContrastR);
			}
		}

		public double ESRIStretchMeanB
		{
			get { return _eSRIStretchMeanB; }
			set
			{
				_eSRIStretchMeanB = value;
				RaisePropertyChanged(_xml_element_ESRIStretchMeanB);
			}
		}

		public double ESRIStretchMeanG
		{
			get { return _eSRIStretchMeanG; }
			set
			{
				_eSRIStretchMeanG = value;
				RaisePropertyChanged(_xml_element_ESRIStretchMeanG);
			}
		}

		public double ESRIStretchMeanR
		{
			get { return _eSRIStretchMeanR; }
			set
			{
				_eSRIStretchMeanR = value;
				RaisePropertyChanged(_xml_element_ESRIStretchMeanR);
			}
		}

		public double GammaB
		{
			get { return _gammaB; }
			set
			{
				_gammaB = value;
				RaisePropertyChanged(_xml_element_GammaB);
			}
		}

		public double GammaG
		{
			get { return _gammaG; }
			set
			{
				_gammaG = value;
				RaisePropertyChanged(_xml_element_GammaG);
			}
		}

		public double GammaR
		{
			get { return _gammaR; }
			set
			{
				_gammaR = value;
				RaisePropertyChanged(_xml_element_GammaR);
			}
		}

		public int GreenBandIndex
		{
			get { return _greenBandIndex; }
			set
			{
				_greenBandIndex = value;
				RaisePropertyChanged(_xml_element_GreenBandIndex);
			}
		}

		public int[] GreenLookup
		{
			get { return _greenLookup; }
			set
			{
				_greenLookup = value;
				RaisePropertyChanged(_xml_element_GreenLookup);
			}
		}

		public bool Invert
		{
			get { return _invert; }
			set
			{
				_invert = value;
				RaisePropertyChanged(_xml_element_Invert);
			}
		}

		public int[] LumLookup
		{
			get { return _lumLookup; }
			set
			{
				_lumLookup = value;
				RaisePropertyChanged(_xml_element_LumLookup);
			}
		}

		public double MaxPercent
		{
			get { return _maxPercent; }
			set
			{
				_maxPercent = value;
				RaisePropertyChanged(_xml_element_MaxPercent);
			}
		}

		/// <summary>
		/// MinPercent and MaxPercent are separate doubles with no check that relates them to each
		/// other or bounds them to a range.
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

		public CIMPansharpeningFilter PansharpeningFilter
		{
			get { return _pansharpeningFilter; }
			set
			{
				_pansharpeningFilter = value;
				RaisePropertyChanged(_xml_element_PansharpeningFilter);
			}
		}

		/// <summary>
		/// Band indices are accepted as any int. Nothing here checks that they are distinct,
		/// non-negative or within the band count of a raster.
		/// </summary>
		public int RedBandIndex
		{
			get { return _redBandIndex; }
			set
			{
				_redBandIndex = value;
				RaisePropertyChanged(_xml_element_RedBandIndex);
			}
		}

		public int[] RedLookup
		{
			get { return _redLookup; }
			set
			{
				_redLookup = value;
				RaisePropertyChanged(_xml_element_RedLookup);
			}
		}

		public StatsHistogram SpecificationHistogramBlue
		{
			get { return _specificationHistogramBlue; }
			set
			{
				_specificationHistogramBlue = value;
				RaisePropertyChanged(_xml_element_SpecificationHistogramBlue);
			}
		}

		public StatsHistogram SpecificationHistogramGreen
		{
			get { return _specificationHistogramGreen; }
			set
			{
				_specificationHistogramGreen = value;
				RaisePropertyChanged(_xml_element_SpecificationHistogramGreen);
			}
		}

		public StatsHistogram SpecificationHistogramRed
		{
			get { return _specificationHistogramRed; }
			set
			{
				_specificationHistogramRed = value;
				RaisePropertyChanged(_xml_element_SpecificationHistogramRed);
			}
		}

		public double StandardDeviationsParam
		{
			get { return _standardDeviationsParam; }
			set
			{
				_standardDeviationsParam = value;
				RaisePropertyChanged(_xml_element_StandardDeviationsParam);
			}
		}

		public StatsHistogram StretchStatsBlue
		{
			get { return _stretchStatsBlue; }
			set
			{
				_stretchStatsBlue = value;
				RaisePropertyChanged(_xml_element_StretchStatsBlue);
			}
		}

		public StatsHistogram StretchStatsGreen
		{
			get { return _stretchStatsGreen; }
			set
			{
				_stretchStatsGreen = value;
				RaisePropertyChanged(_xml_element_StretchStatsGreen);
			}
		}

		public StatsHistogram StretchStatsRed
		{
			get { return _stretchStatsRed; }
			set
			{
				_stretchStatsRed = value;
				RaisePropertyChanged(_xml_element_StretchStatsRed);
			}
		}

		public RasterStretchStatsType StretchStatsType
		{
			get { return _stretchStatsType; }
			set
			{
				_stretchStatsType = value;
				RaisePropertyChanged(_xml_element_StretchStatsType);
			}
		}

		public RasterStretchType StretchType
		{
			get { return _stretchType; }
			set
			{
				_stretchType = value;
				RaisePropertyChanged(_xml_element_StretchType);
			}
		}

		/// <summary>
		/// The alpha use flag and AlphaBandIndex are set independently. Nothing here keeps them
		/// consistent, for example a true UseAlphaBand with index -1.
		/// </summary>
		public bool UseAlphaBand
		{
			get { return _useAlphaBand; }
			set
			{
				_useAlphaBand = value;
				RaisePropertyChanged(_xml_element_UseAlphaBand);
			}
		}

		public bool UseBlueBand
		{
			get { return _useBlueBand; }
			set
			{
				_useBlueBand = value;
				RaisePropertyChanged(_xml_element_UseBlueBand);
			}
		}

		public bool UseDefaultMapping
		{
			get { return _useDefaultMapping; }
			set
			{
				_useDefaultMapping = value;
				RaisePropertyChanged(_xml_element_UseDefaultMapping);
			}
		}

		public bool UseGammaStretch
		{
			get { return _useGammaStretch; }
			set
			{
				_useGammaStretch = value;
				RaisePropertyChanged(_xml_element_UseGammaStretch);
			}
		}

		public bool UseGreenBand
		{
			get { return _useGreenBand; }
			set
			{
				_useGreenBand = value;
				RaisePropertyChanged(_xml_element_UseGreenBand);
			}
		}

		public bool UseRedBand
		{
			get { return _useRedBand; }
			set
			{
				_useRedBand = value;
				RaisePropertyChanged(_xml_element_UseRedBand);
			}
		}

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
		/// The flag and the six custom minimum and maximum values are stored separately. Setting a
		/// minimum above its maximum is not rejected here.
		/// </summary>
		public bool UseCustomStretchMinMax
		{
			get { return _useCustomStretchMinMax; }
			set
			{
				_useCustomStretchMinMax = value;
				RaisePropertyChanged(_xml_element_UseCustomStretchMinMax);
			}
		}

		public double CustomStretchMinRed
		{
			get { return _customStretchMinRed; }
			set
			{
				_customStretchMinRed = value;
				RaisePropertyChanged(_xml_element_CustomStretchMinRed);
			}
		}

		public double CustomStretchMinGreen
		{
			get { return _customStretchMinGreen; }
			set
			{
				_customStretchMinGreen = value;
				RaisePropertyChanged(_xml_element_CustomStretchMinGreen);
			}
		}

		public double CustomStretchMinBlue
		{
			get { return _customStretchMinBlue; }
			set
			{
				_customStretchMinBlue = value;
				RaisePropertyChanged(_xml_element_CustomStretchMinBlue);
			}
		}

		public double CustomStretchMaxRed
		{
			get { return _customStretchMaxRed; }
			set
			{
				_customStretchMaxRed = value;
				RaisePropertyChanged(_xml_element_CustomStretchMaxRed);
			}
		}

		public double CustomStretchMaxGreen
		{
			get { return _customStretchMaxGreen; }
			set
			{
				_customStretchMaxGreen = value;
				RaisePropertyChanged(_xml_element_CustomStretchMaxGreen);
			}
		}

		public double CustomStretchMaxBlue
		{
			get { return _customStretchMaxBlue; }
			set
			{
				_customStretchMaxBlue = value;
				RaisePropertyChanged(_xml_element_CustomStretchMaxBlue);
			}
		}

		public CIMRasterHistogramEditInfo HistogramEditInfoRed
		{
			get { return _histogramEditInfoRed; }
			set
			{
				_histogramEditInfoRed = value;
				RaisePropertyChanged(_xml_element_HistogramEditInfoRed);
			}
		}

		public CIMRasterHistogramEditInfo HistogramEditInfoGreen
		{
			get { return _histogramEditInfoGreen; }
			set
			{
				_histogramEditInfoGreen = value;
				RaisePropertyChanged(_xml_element_HistogramEditInfoGreen);
			}
		}

		public CIMRasterHistogramEditInfo HistogramEditInfoBlue
		{
			get { return _histogramEditInfoBlue; }
			set
			{
				_histogramEditInfoBlue = value;
				RaisePropertyChanged(_xml_element_HistogramEditInfoBlue);
			}
		}

		/// <summary>
		/// Both Saturation and Sharpening are stored as plain ints without clamping. The only
		/// constraint is their starting values of 100 and 0.
		/// </summary>
		public int Saturation
		{
			get { return _saturation; }
			set
			{
				_saturation = value;
				RaisePropertyChanged(_xml_element_Saturation);
			}
		}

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

		#region Overridden Methods
		/// <summary>
		/// Called once per XML element. The base class gets the element first, and if it claims it
		/// (returns true) this method stops, so base element names take priority over names matched
		/// here. Otherwise the element is matched by exact, case-sensitive name against this
		/// class's fields. A match reads the value into the field and returns true. Because
		/// matching is by name, elements may arrive in any order, and a field whose element is
		/// absent keeps its current value.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == @"AlphaBandIndex")
			{
				this._alphaBandIndex = reader.ReadBasicElement<int>();
				return true;
			}

			// Nested CIM objects such as the background colour go through ReadCIMElement, paired
			// with WriteElement<CIMColor> in WriteXmlElements.
			if (reader.Name == @"BackgroundColor")
			{
				this._backgroundColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}

			if (reader.Name == @"BackgroundValueBlue")
			{
				this._backgroundValueBlue = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"BackgroundValueGreen")
			{
				this._backgroundValueGreen = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"BackgroundValueRed")
			{
				this._backgroundValueRed = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"BlueBandIndex")
			{
				this._blueBandIndex = reader.ReadBasicElement<int>();
				return true;
			}

			// Lookup tables are read with the simple-array reader, which pairs with
			// WriteArrayElement on the write side, not with WriteElement.
			if (reader.Name == @"BlueLookup")
			{
				this._blueLookup = reader.ReadCIMSimpleArrayElement<int>();
				return true;
			}

			if (reader.Name == @"DisplayBackgroundValue")
			{
				this._displayBackgroundValue = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == @"ESRIStretchContrastB")
			{
				this._eSRIStretchContrastB = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"ESRIStretchContrastG")
			{
				this._eSRIStretchContrastG = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"ESRIStretchContrastR")
			{
				this._eSRIStretchContrastR = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"ESRIStretchMeanB")
			{
				this._eSRIStretchMeanB = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"ESRIStretchMeanG")
			{
				this._eSRIStretchMeanG = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"ESRIStretchMeanR")
			{
				this._eSRIStretchMeanR = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"GammaB")
			{
				this._gammaB = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"GammaG")
			{
				this._gammaG = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"GammaR")
			{
				this._gammaR = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"GreenBandIndex")
			{
				this._greenBandIndex = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == @"GreenLookup")
			{
				this._greenLookup = reader.ReadCIMSimpleArrayElement<int>();
				return true;
			}

			if (reader.Name == @"Invert")
			{
				this._invert = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == @"LumLookup")
			{
				this._lumLookup = reader.ReadCIMSimpleArrayElement<int>();
				return true;
			}

			if (reader.Name == @"MaxPercent")
			{
				this._maxPercent = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"MinPercent")
			{
				this._minPercent = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"PansharpeningFilter")
			{
				this._pansharpeningFilter = reader.ReadCIMElement<CIMPansharpeningFilter>();
				return true;
			}

			if (reader.Name == @"RedBandIndex")
			{
				this._redBandIndex = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == @"RedLookup")
			{
				this._redLookup = reader.ReadCIMSimpleArrayElement<int>();
				return true;
			}

			// The StatsHistogram fields are read with ReadExternalElement, while WriteXmlElements
			// writes them with the generic WriteElement. A change to either call needs checking
			// against the other.
			if (reader.Name == @"SpecificationHistogramBlue")
			{
				this._specificationHistogramBlue = reader.ReadExternalElement<StatsHistogram>();
				return true;
			}

			if (reader.Name == @"SpecificationHistogramGreen")
			{
				this._specificationHistogramGreen = reader.ReadExternalElement<StatsHistogram>();
				return true;
			}

			if (reader.Name == @"SpecificationHistogramRed")
			{
				this._specificationHistogramRed = reader.ReadExternalElement<StatsHistogram>();
				return true;
			}

			if (reader.Name == @"StandardDeviationsParam")
			{
				this._standardDeviationsParam = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"StretchStatsBlue")
			{
				this._stretchStatsBlue = reader.ReadExternalElement<StatsHistogram>();
				return true;
			}

			if (reader.Name == @"StretchStatsGreen")
			{
				this._stretchStatsGreen = reader.ReadExternalElement<StatsHistogram>();
				return true;
			}

			if (reader.Name == @"StretchStatsRed")
			{
				this._stretchStatsRed = reader.ReadExternalElement<StatsHistogram>();
				return true;
			}

			// Enum values use the same basic-element reader as numbers and booleans, typed to the
			// enum.
			if (reader.Name == @"StretchStatsType")
			{
				this._stretchStatsType = reader.ReadBasicElement<RasterStretchStatsType>();
				return true;
			}

			if (reader.Name == @"StretchType")
			{
				this._stretchType = reader.ReadBasicElement<RasterStretchType>();
				return true;
			}

			if (reader.Name == @"UseAlphaBand")
			{
				this._useAlphaBand = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == @"UseBlueBand")
			{
				this._useBlueBand = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == @"UseDefaultMapping")
			{
				this._useDefaultMapping = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == @"UseGammaStretch")
			{
				this._useGammaStretch = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == @"UseGreenBand")
			{
				this._useGreenBand = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == @"UseRedBand")
			{
				this._useRedBand = reader.ReadBasicElement<bool>();
				return true;
			}

			// The heading is read as a string through the basic-element reader and written back
			// with WriteElement<string>.
			if (reader.Name == @"Heading")
			{
				this._heading = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == @"UseCustomStretchMinMax")
			{
				this._useCustomStretchMinMax = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == @"CustomStretchMinRed")
			{
				this._customStretchMinRed = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"CustomStretchMinGreen")
			{
				this._customStretchMinGreen = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"CustomStretchMinBlue")
			{
				this._customStretchMinBlue = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"CustomStretchMaxRed")
			{
				this._customStretchMaxRed = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"CustomStretchMaxGreen")
			{
				this._customStretchMaxGreen = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == @"CustomStretchMaxBlue")
			{
				this._customStretchMaxBlue = reader.ReadBasicElement<double>();
				return true;
			}

			// The per-channel histogram edit objects are nested CIM elements, read the same way as
			// the background colour and pansharpening filter.
			if (reader.Name == @"HistogramEditInfoRed")
			{
				this._histogramEditInfoRed = reader.ReadCIMElement<CIMRasterHistogramEditInfo>();
				return true;
			}

			if (reader.Name == @"HistogramEditInfoGreen")
			{
				this._histogramEditInfoGreen = reader.ReadCIMElement<CIMRasterHistogramEditInfo>();
				return true;
			}

			if (reader.Name == @"HistogramEditInfoBlue")
			{
				this._histogramEditInfoBlue = reader.ReadCIMElement<CIMRasterHistogramEditInfo>();
				return true;
			}

			if (reader.Name == @"Saturation")
			{
				this._saturation = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == @"Sharpening")
			{
				this._sharpening = reader.ReadBasicElement<int>();
				return true;
			}

			// A false result tells the caller that neither the base class nor this class
			// recognised the element. What happens to it next is up to the caller.
			return false;
		}

		/// <summary>
		/// Writes the base class's elements first and then one element per field of this class,
		/// every call unconditional. Read is name-based, so this order is not required for reading
		/// back. It is still what appears in the output, so keeping it stable keeps the XML output
		/// stable.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<int>(@"AlphaBandIndex", this._alphaBandIndex);

			writer.WriteElement<CIMColor>(@"BackgroundColor", this._backgroundColor);

			writer.WriteElement<double>(@"BackgroundValueBlue", this._backgroundValueBlue);

			writer.WriteElement<double>(@"BackgroundValueGreen", this._backgroundValueGreen);

			writer.WriteElement<double>(@"BackgroundValueRed", this._backgroundValueRed);

			writer.WriteElement<int>(@"BlueBandIndex", this._blueBandIndex);

			// Arrays use WriteArrayElement, which pairs with ReadCIMSimpleArrayElement in
			// ReadXmlElement.
			writer.WriteArrayElement<int>(@"BlueLookup", this._blueLookup);

			writer.WriteElement<bool>(@"DisplayBackgroundValue", this._displayBackgroundValue);

			writer.WriteElement<double>(@"ESRIStretchContrastB", this._eSRIStretchContrastB);

			writer.WriteElement<double>(@"ESRIStretchContrastG", this._eSRIStretchContrastG);

			writer.WriteElement<double>(@"ESRIStretchContrastR", this._eSRIStretchContrastR);

			writer.WriteElement<double>(@"ESRIStretchMeanB", this._eSRIStretchMeanB);

			writer.WriteElement<double>(@"ESRIStretchMeanG", this._eSRIStretchMeanG);

			writer.WriteElement<double>(@"ESRIStretchMeanR", this._eSRIStretchMeanR);

			writer.WriteElement<double>(@"GammaB", this._gammaB);

			writer.WriteElement<double>(@"GammaG", this._gammaG);

			writer.WriteElement<double>(@"GammaR", this._gammaR);

			writer.WriteElement<int>(@"GreenBandIndex", this._greenBandIndex);

			writer.WriteArrayElement<int>(@"GreenLookup", this._greenLookup);

			writer.WriteElement<bool>(@"Invert", this._invert);

			writer.WriteArrayElement<int>(@"LumLookup", this._lumLookup);

			writer.WriteElement<double>(@"MaxPercent", this._maxPercent);

			writer.WriteElement<double>(@"MinPercent", this._minPercent);

			writer.WriteElement<CIMPansharpeningFilter>(@"PansharpeningFilter", this._pansharpeningFilter);

			writer.WriteElement<int>(@"RedBandIndex", this._redBandIndex);

			writer.WriteArrayElement<int>(@"RedLookup", this._redLookup);

			// Histogram objects go out through the generic WriteElement; the matching read is
			// ReadExternalElement.
			writer.WriteElement<StatsHistogram>(@"SpecificationHistogramBlue", this._specificationHistogramBlue);

			writer.WriteElement<StatsHistogram>(@"SpecificationHistogramGreen", this._specificationHistogramGreen);

			writer.WriteElement<StatsHistogram>(@"SpecificationHistogramRed", this._specificationHistogramRed);

			writer.WriteElement<double>(@"StandardDeviationsParam", this._standardDeviationsParam);

			writer.WriteElement<StatsHistogram>(@"StretchStatsBlue", this._stretchStatsBlue);

			writer.WriteElement<StatsHistogram>(@"StretchStatsGreen", this._stretchStatsGreen);

			writer.WriteElement<StatsHistogram>(@"StretchStatsRed", this._stretchStatsRed);

			// Enums are written through the generic WriteElement typed to the enum, mirroring
			// ReadBasicElement with the same type.
			writer.WriteElement<RasterStretchStatsType>(@"StretchStatsType", this._stretchStatsType);

			writer.WriteElement<RasterStretchType>(@"StretchType", this._stretchType);

			writer.WriteElement<bool>(@"UseAlphaBand", this._useAlphaBand);

			writer.WriteElement<bool>(@"UseBlueBand", this._useBlueBand);

			writer.WriteElement<bool>(@"UseDefaultMapping", this._useDefaultMapping);

			writer.WriteElement<bool>(@"UseGammaStretch", this._useGammaStretch);

			writer.WriteElement<bool>(@"UseGreenBand", this._useGreenBand);

			writer.WriteElement<bool>(@"UseRedBand", this._useRedBand);

			// Heading is written like any other element, using the string variant of WriteElement.
			writer.WriteElement<string>(@"Heading", this._heading);

			writer.WriteElement<bool>(@"UseCustomStretchMinMax", this._useCustomStretchMinMax);

			writer.WriteElement<double>(@"CustomStretchMinRed", this._customStretchMinRed);

			writer.WriteElement<double>(@"CustomStretchMinGreen", this._customStretchMinGreen);

			writer.WriteElement<double>(@"CustomStretchMinBlue", this._customStretchMinBlue);

			writer.WriteElement<double>(@"CustomStretchMaxRed", this._customStretchMaxRed);

			writer.WriteElement<double>(@"CustomStretchMaxGreen", this._customStretchMaxGreen);

			writer.WriteElement<double>(@"CustomStretchMaxBlue", this._customStretchMaxBlue);

			writer.WriteElement<CIMRasterHistogramEditInfo>(@"HistogramEditInfoRed", this._histogramEditInfoRed);

			writer.WriteElement<CIMRasterHistogramEditInfo>(@"HistogramEditInfoGreen", this._histogramEditInfoGreen);

			writer.WriteElement<CIMRasterHistogramEditInfo>(@"HistogramEditInfoBlue", this._histogramEditInfoBlue);

			writer.WriteElement<int>(@"Saturation", this._saturation);

			writer.WriteElement<int>(@"Sharpening", this._sharpening);
		}

		/// <summary>
		/// Fills a JObject with this object's values after the base class has added its own.
		/// Scalars go through AddValueProperty with a default argument equal to the field
		/// initializer. For example, a fresh object passes _blueBandIndex 2 with default 2 and
		/// _saturation 100 with default 100. Nested objects use AddCIMObjectProperty and arrays use
		/// AddSimpleArrayProperty, neither of which takes a default.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_alphaBandIndex, _alphaBandIndex, -1, settings);
			jObject.AddCIMObjectProperty(_json_property_backgroundColor, _backgroundColor, settings);
			jObject.AddValueProperty(_json_property_backgroundValueBlue, _backgroundValueBlue, 0d, settings);
			jObject.AddValueProperty(_json_property_backgroundValueGreen, _backgroundValueGreen, 0d, settings);
			jObject.AddValueProperty(_json_property_backgroundValueRed, _backgroundValueRed, 0d, settings);
			jObject.AddValueProperty(_json_property_blueBandIndex, _blueBandIndex, 2, settings);
			// Lookup arrays use AddSimpleArrayProperty. It receives neither a default nor the
			// serialization settings, unlike the scalar calls.
			jObject.AddSimpleArrayProperty(_json_property_blueLookup, _blueLookup);
			jObject.AddValueProperty(_json_property_displayBackgroundValue, _displayBackgroundValue, false, settings);
			jObject.AddValueProperty(_json_property_eSRIStretchContrastB, _eSRIStretchContrastB, 0d, settings);
			jObject.AddValueProperty(_json_property_eSRIStretchContrastG, _eSRIStretchContrastG, 0d, settings);
			jObject.AddValueProperty(_json_property_eSRIStretchContrastR, _eSRIStretchContrastR, 0d, settings);
			jObject.AddValueProperty(_json_property_eSRIStretchMeanB, _eSRIStretchMeanB, 0d, settings);
			jObject.AddValueProperty(_json_property_eSRIStretchMeanG, _eSRIStretchMeanG, 0d, settings);
			jObject.AddValueProperty(_json_property_eSRIStretchMeanR, _eSRIStretchMeanR, 0d, settings);
			jObject.AddValueProperty(_json_property_gammaB, _gammaB, 1d, settings);
			jObject.AddValueProperty(_json_property_gammaG, _gammaG, 1d, settings);
			jObject.AddValueProperty(_json_property_gammaR, _gammaR, 1d, settings);
			jObject.AddValueProperty(_json_property_greenBandIndex, _greenBandIndex, 1, settings);
			jObject.AddSimpleArrayProperty(_json_property_greenLookup, _greenLookup);
			jObject.AddValueProperty(_json_property_invert, _invert, false, settings);
			jObject.AddSimpleArrayProperty(_json_property_lumLookup, _lumLookup);
			jObject.AddValueProperty(_json_property_maxPercent, _maxPercent, 2d, settings);
			jObject.AddValueProperty(_json_property_minPercent, _minPercent, 2d, settings);
			jObject.AddCIMObjectProperty(_json_property_pansharpeningFilter, _pansharpeningFilter, settings);
			// The default argument 0 matches the implicit 0 of _redBandIndex. It must follow any
			// initializer later given to that field.
			jObject.AddValueProperty(_json_property_redBandIndex, _redBandIndex, 0, settings);
			jObject.AddSimpleArrayProperty(_json_property_redLookup, _redLookup);
			jObject.AddCIMObjectProperty(_json_property_specificationHistogramBlue, _specificationHistogramBlue, settings);
			jObject.AddCIMObjectProperty(_json_property_specificationHistogramGreen, _specificationHistogramGreen, settings);
			jObject.AddCIMObjectProperty(_json_property_specificationHistogramRed, _specificationHistogramRed, settings);
			jObject.AddValueProperty(_json_property_standardDeviationsParam, _standardDeviationsParam, 2d, settings);
			jObject.AddCIMObjectProperty(_json_property_stretchStatsBlue, _stretchStatsBlue, settings);
			jObject.AddCIMObjectProperty(_json_property_stretchStatsGreen, _stretchStatsGreen, settings);
			jObject.AddCIMObjectProperty(_json_property_stretchStatsRed, _stretchStatsRed, settings);
			// The two enum properties are set directly through the JObject indexer with their
			// names as strings. They are present whatever their value and whatever the settings
			// say. For example, a fresh object writes "Dataset" for stretchStatsType. Deserialize
			// reads these back with TrySetEnumMember.
			jObject[_json_property_stretchStatsType] = _stretchStatsType.ToString();
			jObject[_json_property_stretchType] = _stretchType.ToString();
			jObject.AddValueProperty(_json_property_useAlphaBand, _useAlphaBand, false, settings);
			jObject.AddValueProperty(_json_property_useBlueBand, _useBlueBand, true, settings);
			jObject.AddValueProperty(_json_property_useDefaultMapping, _useDefaultMapping, true, settings);
			jObject.AddValueProperty(_json_property_useGammaStretch, _useGammaStretch, false, settings);
			jObject.AddValueProperty(_json_property_useGreenBand, _useGreenBand, true, settings);
			jObject.AddValueProperty(_json_property_useRedBand, _useRedBand, true, settings);
			// Heading uses an AddValueProperty overload that takes true as its third argument and
			// no settings, unlike the other scalar calls in this method.
			jObject.AddValueProperty(_json_property_heading, _heading, true);
			jObject.AddValueProperty(_json_property_useCustomStretchMinMax, _useCustomStretchMinMax, false, settings);
			jObject.AddValueProperty(_json_property_customStretchMinRed, _customStretchMinRed, 0d, settings);
			jObject.AddValueProperty(_json_property_customStretchMinGreen, _customStretchMinGreen, 0d, settings);
			jObject.AddValueProperty(_json_property_customStretchMinBlue, _customStretchMinBlue, 0d, settings);
			jObject.AddValueProperty(_json_property_customStretchMaxRed, _customStretchMaxRed, 1d, settings);
			jObject.AddValueProperty(_json_property_customStretchMaxGreen, _customStretchMaxGreen, 1d, settings);
			jObject.AddValueProperty(_json_property_customStretchMaxBlue, _customStretchMaxBlue, 1d, settings);
			jObject.AddCIMObjectProperty(_json_property_histogramEditInfoRed, _histogramEditInfoRed, settings);
			jObject.AddCIMObjectProperty(_json_property_histogramEditInfoGreen, _histogramEditInfoGreen, settings);
			jObject.AddCIMObjectProperty(_json_property_histogramEditInfoBlue, _histogramEditInfoBlue, settings);
			// Saturation's default argument 100 matches the field initializer. A change to either
			// value needs the other changed too.
			jObject.AddValueProperty(_json_property_saturation, _saturation, 100, settings);
			jObject.AddValueProperty(_json_property_sharpening, _sharpening, 0, settings);
		}

		/// <summary>
		/// Reads this class's JSON properties after the base class has read its own. Each field
		/// except the background colour is passed by ref to a TrySet helper, so the call starts
		/// from the field's current value. On a new object that is the initializer value. Property
		/// order in the JObject does not matter because each value is looked up by key.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Integer and double fields share the generic TrySetSimpleMember. The field's type
			// drives the conversion.
			jObject.TrySetSimpleMember(_json_property_alphaBandIndex, ref _alphaBandIndex);
			// This field alone is replaced by the helper's return value instead of being passed by
			// ref. Whatever TryGetCIMColorMember returns, including when the key is absent,
			// becomes the new background colour.
			_backgroundColor = jObject.TryGetCIMColorMember(_json_property_backgroundColor, settings);
			jObject.TrySetSimpleMember(_json_property_backgroundValueBlue, ref _backgroundValueBlue);
			jObject.TrySetSimpleMember(_json_property_backgroundValueGreen, ref _backgroundValueGreen);
			jObject.TrySetSimpleMember(_json_property_backgroundValueRed, ref _backgroundValueRed);
			jObject.TrySetSimpleMember(_json_property_blueBandIndex, ref _blueBandIndex);
			// Arrays are read with TrySetSimpleArrayMember, the counterpart of
			// AddSimpleArrayProperty in Serialize.
			jObject.TrySetSimpleArrayMember(_json_property_blueLookup, ref _blueLookup);
			jObject.TrySetSimpleMember(_json_property_displayBackgroundValue, ref _displayBackgroundValue);
			jObject.TrySetSimpleMember(_json_property_eSRIStretchContrastB, ref _eSRIStretchContrastB);
			jObject.TrySetSimpleMember(_json_property_eSRIStretchContrastG, ref _eSRIStretchContrastG);
			jObject.TrySetSimpleMember(_json_property_eSRIStretchContrastR, ref _eSRIStretchContrastR);
			jObject.TrySetSimpleMember(_json_property_eSRIStretchMeanB, ref _eSRIStretchMeanB);
			jObject.TrySetSimpleMember(_json_property_eSRIStretchMeanG, ref _eSRIStretchMeanG);
			jObject.TrySetSimpleMember(_json_property_eSRIStretchMeanR, ref _eSRIStretchMeanR);
			jObject.TrySetSimpleMember(_json_property_gammaB, ref _gammaB);
			jObject.TrySetSimpleMember(_json_property_gammaG, ref _gammaG);
			jObject.TrySetSimpleMember(_json_property_gammaR, ref _gammaR);
			jObject.TrySetSimpleMember(_json_property_greenBandIndex, ref _greenBandIndex);
			jObject.TrySetSimpleArrayMember(_json_property_greenLookup, ref _greenLookup);
			jObject.TrySetSimpleMember(_json_property_invert, ref _invert);
			jObject.TrySetSimpleArrayMember(_json_property_lumLookup, ref _lumLookup);
			jObject.TrySetSimpleMember(_json_property_maxPercent, ref _maxPercent);
			jObject.TrySetSimpleMember(_json_property_minPercent, ref _minPercent);
			jObject.TrySetCIMObjectMember(_json_property_pansharpeningFilter, ref _pansharpeningFilter, settings);
			jObject.TrySetSimpleMember(_json_property_redBandIndex, ref _redBandIndex);
			jObject.TrySetSimpleArrayMember(_json_property_redLookup, ref _redLookup);
			// Histogram and other nested objects use TrySetCIMObjectMember with the settings,
			// mirroring AddCIMObjectProperty on the write side.
			jObject.TrySetCIMObjectMember(_json_property_specificationHistogramBlue, ref _specificationHistogramBlue, settings);
			jObject.TrySetCIMObjectMember(_json_property_specificationHistogramGreen, ref _specificationHistogramGreen, settings);
			jObject.TrySetCIMObjectMember(_json_property_specificationHistogramRed, ref _specificationHistogramRed, settings);
			jObject.TrySetSimpleMember(_json_property_standardDeviationsParam, ref _standardDeviationsParam);
			jObject.TrySetCIMObjectMember(_json_property_stretchStatsBlue, ref _stretchStatsBlue, settings);
			jObject.TrySetCIMObjectMember(_json_property_stretchStatsGreen, ref _stretchStatsGreen, settings);
			jObject.TrySetCIMObjectMember(_json_property_stretchStatsRed, ref _stretchStatsRed, settings);
			// Enum properties written as name strings by Serialize are read back through
			// TrySetEnumMember into the typed fields.
			jObject.TrySetEnumMember(_json_property_stretchStatsType, ref _stretchStatsType);
			jObject.TrySetEnumMember(_json_property_stretchType, ref _stretchType);
			jObject.TrySetSimpleMember(_json_property_useAlphaBand, ref _useAlphaBand);
			jObject.TrySetSimpleMember(_json_property_useBlueBand, ref _useBlueBand);
			jObject.TrySetSimpleMember(_json_property_useDefaultMapping, ref _useDefaultMapping);
			jObject.TrySetSimpleMember(_json_property_useGammaStretch, ref _useGammaStretch);
			jObject.TrySetSimpleMember(_json_property_useGreenBand, ref _useGreenBand);
			jObject.TrySetSimpleMember(_json_property_useRedBand, ref _useRedBand);
			// The heading uses the same simple-member helper as the numeric fields, typed by the
			// string field.
			jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
			jObject.TrySetSimpleMember(_json_property_useCustomStretchMinMax, ref _useCustomStretchMinMax);
			jObject.TrySetSimpleMember(_json_property_customStretchMinRed, ref _customStretchMinRed);
			jObject.TrySetSimpleMember(_json_property_customStretchMinGreen, ref _customStretchMinGreen);
			jObject.TrySetSimpleMember(_json_property_customStretchMinBlue, ref _customStretchMinBlue);
			jObject.TrySetSimpleMember(_json_property_customStretchMaxRed, ref _customStretchMaxRed);
			jObject.TrySetSimpleMember(_json_property_customStretchMaxGreen, ref _customStretchMaxGreen);
			jObject.TrySetSimpleMember(_json_property_customStretchMaxBlue, ref _customStretchMaxBlue);
			jObject.TrySetCIMObjectMember(_json_property_histogramEditInfoRed, ref _histogramEditInfoRed, settings);
			jObject.TrySetCIMObjectMember(_json_property_histogramEditInfoGreen, ref _histogramEditInfoGreen, settings);
			jObject.TrySetCIMObjectMember(_json_property_histogramEditInfoBlue, ref _histogramEditInfoBlue, settings);
			jObject.TrySetSimpleMember(_json_property_saturation, ref _saturation);
			jObject.TrySetSimpleMember(_json_property_sharpening, ref _sharpening);
		}
		#endregion

		#region Overridden Methods
		/// <summary>
		/// Parses a JSON string into a new colorizer by delegating to JsonUtils.FromJson typed to
		/// this class. The settings argument may be left null.
		/// </summary>
		public static CIMRasterRGBColorizer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMRasterRGBColorizer>(json, settings);
		}

		/// <summary>
		/// Produces this object's JSON text through JsonUtils.ToJson, which is the public entry
		/// point that leads to the Serialize override above.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns a new colorizer produced by ProJsonUtils.Clone typed to this class. The copy is
		/// a separate instance from the one it was cloned from.
		/// </summary>
		public CIMRasterRGBColorizer Clone()
		{
			return ProJsonUtils.Clone<CIMRasterRGBColorizer>(this);
		}
		#endregion

		/// <summary>
		/// A fixed GUID that the binary Serialize writes before any field data when writeCLSID is
		/// true. Binary Deserialize does not read it.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("02e98fab-8caf-4920-b400-134a4f0bf757");

		#region Overridden Methods
		/// <summary>
		/// Reads the binary form positionally. The base class's data comes first, then every field
		/// of this class in exactly the order Serialize writes them. No names or lengths guard the
		/// fields, so adding, removing or reordering a field on one side without the other shifts
		/// every later read. The method reads no GUID, so the reader must already be past any CLSID
		/// that Serialize put in front of the data.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Int32 and double fields are read with BinaryReader's fixed-size calls: 4 bytes for
			// an int and 8 for a double. These mirror writer.Write on fields of the same static
			// type.
			_alphaBandIndex = reader.ReadInt32();
			// Nested objects come back through ReadCIMObject and are cast with as. An object of a
			// different type becomes null here instead of raising an exception.
			_backgroundColor = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMColor;
			_backgroundValueBlue = reader.ReadDouble();
			_backgroundValueGreen = reader.ReadDouble();
			_backgroundValueRed = reader.ReadDouble();
			_blueBandIndex = reader.ReadInt32();
			// Lookup arrays are read with ReadIntArray, paired with WriteSimpleArray in Serialize.
			_blueLookup = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadIntArray(reader);
			// Booleans use the variant-bool helper with true as its second argument, paired with
			// WriteVariantBool on the write side.
			_displayBackgroundValue = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_eSRIStretchContrastB = reader.ReadDouble();
			_eSRIStretchContrastG = reader.ReadDouble();
			_eSRIStretchContrastR = reader.ReadDouble();
			_eSRIStretchMeanB = reader.ReadDouble();
			_eSRIStretchMeanG = reader.ReadDouble();
			_eSRIStretchMeanR = reader.ReadDouble();
			_gammaB = reader.ReadDouble();
			_gammaG = reader.ReadDouble();
			_gammaR = reader.ReadDouble();
			_greenBandIndex = reader.ReadInt32();
			_greenLookup = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadIntArray(reader);
			_invert = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_lumLookup = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadIntArray(reader);
			_maxPercent = reader.ReadDouble();
			_minPercent = reader.ReadDouble();
			_pansharpeningFilter = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMPansharpeningFilter;
			_redBandIndex = reader.ReadInt32();
			_redLookup = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadIntArray(reader);
			_specificationHistogramBlue = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.StatsHistogram;
			_specificationHistogramGreen = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.StatsHistogram;
			_specificationHistogramRed = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.StatsHistogram;
			_standardDeviationsParam = reader.ReadDouble();
			_stretchStatsBlue = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.StatsHistogram;
			_stretchStatsGreen = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.StatsHistogram;
			_stretchStatsRed = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.StatsHistogram;
			// Enums travel as Int32 and are cast back directly. A C# enum cast does not check
			// membership, so an integer outside the defined members is kept as an unnamed enum
			// value.
			_stretchStatsType = (ArcGIS.Core.CIM.RasterStretchStatsType)reader.ReadInt32();
			_stretchType = (ArcGIS.Core.CIM.RasterStretchType)reader.ReadInt32();
			_useAlphaBand = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_useBlueBand = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_useDefaultMapping = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_useGammaStretch = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_useGreenBand = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_useRedBand = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			// The heading is read with CharacterCount as its size type, the same type Serialize
			// passes to WriteString. The two must match for the string length to be read
			// correctly.
			_heading = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			_useCustomStretchMinMax = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_customStretchMinRed = reader.ReadDouble();
			_customStretchMinGreen = reader.ReadDouble();
			_customStretchMinBlue = reader.ReadDouble();
			_customStretchMaxRed = reader.ReadDouble();
			_customStretchMaxGreen = reader.ReadDouble();
			_customStretchMaxBlue = reader.ReadDouble();
			_histogramEditInfoRed = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMRasterHistogramEditInfo;
			_histogramEditInfoGreen = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMRasterHistogramEditInfo;
			_histogramEditInfoBlue = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMRasterHistogramEditInfo;
			// The final two Int32 values close this class's data. Anything read after them belongs
			// to whatever follows in the stream.
			_saturation = reader.ReadInt32();
			_sharpening = reader.ReadInt32();
		}

		/// <summary>
		/// Writes the binary form. With writeCLSID true, which is the default, this class's GUID
		/// goes first. The base class is then always called with false, so the stream carries only
		/// this class's GUID at its head and not a second one from the base. Every field follows in
		/// the fixed order that Deserialize reads back.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// writer.Write picks its overload from the static type of the argument. The int fields
			// produce 4 bytes and the double fields 8, matching ReadInt32 and ReadDouble.
			writer.Write(_alphaBandIndex);
			// Nested objects are written through WriteCIMObject and read back by ReadCIMObject
			// with an as-cast to the expected type.
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_backgroundColor, writer);
			writer.Write(_backgroundValueBlue);
			writer.Write(_backgroundValueGreen);
			writer.Write(_backgroundValueRed);
			writer.Write(_blueBandIndex);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_blueLookup, writer);
			// Booleans go through WriteVariantBool rather than writer.Write(bool), so their stored
			// form is whatever that helper produces. Deserialize must keep using ReadVariantBool
			// for them.
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_displayBackgroundValue, writer);
			writer.Write(_eSRIStretchContrastB);
			writer.Write(_eSRIStretchContrastG);
			writer.Write(_eSRIStretchContrastR);
			writer.Write(_eSRIStretchMeanB);
			writer.Write(_eSRIStretchMeanG);
			writer.Write(_eSRIStretchMeanR);
			writer.Write(_gammaB);
			writer.Write(_gammaG);
			writer.Write(_gammaR);
			writer.Write(_greenBandIndex);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_greenLookup, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_invert, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_lumLookup, writer);
			writer.Write(_maxPercent);
			writer.Write(_minPercent);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_pansharpeningFilter, writer);
			writer.Write(_redBandIndex);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_redLookup, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_specificationHistogramBlue, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_specificationHistogramGreen, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_specificationHistogramRed, writer);
			writer.Write(_standardDeviationsParam);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_stretchStatsBlue, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_stretchStatsGreen, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_stretchStatsRed, writer);
			// Enums are cast to int before writing so they take 4 bytes, which ReadInt32 followed
			// by the enum cast in Deserialize reverses.
			writer.Write((int)_stretchStatsType);
			writer.Write((int)_stretchType);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useAlphaBand, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useBlueBand, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useDefaultMapping, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useGammaStretch, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useGreenBand, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useRedBand, writer);
			// The heading uses CharacterCount as its size type, identical to the read side.
			// Changing one without the other misreads the string's length.
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_heading, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useCustomStretchMinMax, writer);
			writer.Write(_customStretchMinRed);
			writer.Write(_customStretchMinGreen);
			writer.Write(_customStretchMinBlue);
			writer.Write(_customStretchMaxRed);
			writer.Write(_customStretchMaxGreen);
			writer.Write(_customStretchMaxBlue);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_histogramEditInfoRed, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_histogramEditInfoGreen, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_histogramEditInfoBlue, writer);
			// Saturation and sharpening are written last as plain ints, matching the last two
			// ReadInt32 calls in Deserialize.
			writer.Write(_saturation);
			writer.Write(_sharpening);
		}
		#endregion
	}
}
