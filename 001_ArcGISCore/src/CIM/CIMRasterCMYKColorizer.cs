/*
 * Holds the settings for drawing a raster through cyan, magenta, yellow and black bands, and
 * carries them through three persistence formats: XML, JSON and a binary stream. Public properties
 * wrap private fields, and each setter raises a change notification named by the matching XML
 * element constant. ReadXmlElement, the JSON Deserialize and the binary Deserialize write straight
 * into the fields, so loading raises no notifications. Every serializer calls its base-class
 * counterpart first, so inherited colorizer settings come before this class's own. The binary pair
 * relies on a fixed field order, while the XML reader matches elements by name.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
   /// <summary>
   /// Definition of how to colorize raster cells in the CMYK colorizer.
   /// </summary>
   public class CIMRasterCMYKColorizer : CIMRasterColorizer
   {
      /// <summary>
      /// Starts as null and stays null unless set or loaded. In all three formats this is the first
      /// field written after the base-class data.
      /// </summary>
      private CIMColor _backgroundColor;
      /// <summary>
      /// The four background values have no initializer, so a new instance holds 0.0 in each. JSON
      /// Serialize passes default(Double) as their default argument to match.
      /// </summary>
      private double _backgroundValueBlack;
      private double _backgroundValueCyan;
      private double _backgroundValueMagenta;
      private double _backgroundValueYellow;
      /// <summary>
      /// Has no initializer, so it starts at 0. With magenta at 1, yellow at 2 and black at 3, a
      /// new colorizer maps bands 0, 1, 2 and 3 to C, M, Y and K. Nothing in this class checks that
      /// the four indexes differ or that they fit a raster's band count.
      /// </summary>
      private int _cyanBandIndex;
      /// <summary>
      /// Starts false, matching the default(Boolean) default passed for it in JSON Serialize.
      /// </summary>
      private bool _invert;
      /// <summary>
      /// The eight histogram fields start as null and have no default argument in JSON Serialize.
      /// Each is read back through a StatsHistogram-typed helper in every format.
      /// </summary>
      private StatsHistogram _specificationHistogramBlack;
      private StatsHistogram _specificationHistogramCyan;
      private StatsHistogram _specificationHistogramMagenta;
      private StatsHistogram _specificationHistogramYellow;
      private StatsHistogram _stretchStatsBlack;
      private StatsHistogram _stretchStatsCyan;
      private StatsHistogram _stretchStatsMagenta;
      private StatsHistogram _stretchStatsYellow;
      /// <summary>
      /// The initializer 3 is repeated as the default argument in JSON Serialize. Change both
      /// together, or the two will disagree about the default.
      /// </summary>
      private int _blackBandIndex = 3;
      /// <summary>
      /// Starts true. JSON Serialize passes true as its default, and the binary reader passes true
      /// to ReadVariantBool for it.
      /// </summary>
      private bool _displayBackgroundValue = true;
      private int _magentaBandIndex = 1;
      /// <summary>
      /// The initializer 2 appears as 2.0 in JSON Serialize. Any change here must be made there
      /// too.
      /// </summary>
      private double _standardDeviationParam = 2;
      /// <summary>
      /// Starts at Dataset. JSON Serialize writes this field's name text whether or not it still
      /// equals this initial value.
      /// </summary>
      private RasterStretchStatsType _stretchStatsType = RasterStretchStatsType.Dataset;
      /// <summary>
      /// Starts at the Count member as it stands. Like the stats type, it is stored and written
      /// without any check against the other settings.
      /// </summary>
      private RasterStretchType _stretchType = RasterStretchType.Count;
      /// <summary>
      /// The five mapping flags all start true, and JSON Serialize passes true as the default for
      /// each one.
      /// </summary>
      private bool _useBlackMapping = true;
      private bool _useCyanMapping = true;
      private bool _useDefaultMapping = true;
      private bool _useMagentaMapping = true;
      private bool _useYellowMapping = true;
      private int _yellowBandIndex = 2;

      /// <summary>
      /// Color defined by color model which represents the color of RasterCMYKColorizer. 
      /// </summary>
      public CIMColor BackgroundColor
      {
         get { return _backgroundColor; }
         // Stores the reference as given, null included. The notification name is the XML element
         // constant, whose text equals the property name. There is no equality check, so assigning
         // the current value still raises the event.
         set { _backgroundColor = value; RaisePropertyChanged(_xml_element_BackgroundColor); }
      }

      /// <summary>
      /// The value of the black measurement of segmentation.
      /// </summary>
      public double BackgroundValueBlack
      {
         get { return _backgroundValueBlack; }
         set { _backgroundValueBlack = value; RaisePropertyChanged(_xml_element_BackgroundValueBlack); }
      }

      /// <summary>
      /// The value of the cyan measurement of segmentation.
      /// </summary>
      public double BackgroundValueCyan
      {
         get { return _backgroundValueCyan; }
         set { _backgroundValueCyan = value; RaisePropertyChanged(_xml_element_BackgroundValueCyan); }
      }

      /// <summary>
      /// The value of the magenta measurement of segmentation.
      /// </summary>
      public double BackgroundValueMagenta
      {
         get { return _backgroundValueMagenta; }
         set { _backgroundValueMagenta = value; RaisePropertyChanged(_xml_element_BackgroundValueMagenta); }
      }

      /// <summary>
      /// The value of the yellow measurement of segmentation.
      /// </summary>
      public double BackgroundValueYellow
      {
         get { return _backgroundValueYellow; }
         set { _backgroundValueYellow = value; RaisePropertyChanged(_xml_element_BackgroundValueYellow); }
      }

      /// <summary>
      /// The index of the black band.
      /// </summary>
      public int BlackBandIndex
      {
         get { return _blackBandIndex; }
         // Any int is accepted, negative values included, with no check against the band count or
         // the other three band indexes. The new value is in place before the notification fires,
         // so handlers read the updated index.
         set { _blackBandIndex = value; RaisePropertyChanged(_xml_element_BlackBandIndex); }
      }

      /// <summary>
      /// The index of the cyan band.
      /// </summary>
      public int CyanBandIndex
      {
         get { return _cyanBandIndex; }
         // Same rules as BlackBandIndex. Since the field defaults to 0, assigning 0 to a new
         // instance still raises a notification even though nothing changed.
         set { _cyanBandIndex = value; RaisePropertyChanged(_xml_element_CyanBandIndex); }
      }

      /// <summary>
      /// Whether or not to display the background value.
      /// </summary>
      public bool DisplayBackgroundValue
      {
         get { return _displayBackgroundValue; }
         // The stored value only affects the fields written by the serializers. The background
         // values are kept separately and are not cleared when this is set to false.
         set { _displayBackgroundValue = value; RaisePropertyChanged(_xml_element_DisplayBackgroundValue); }
      }

      /// <summary>
      /// Whether or not to invert the colorizer.
      /// </summary>
      public bool Invert
      {
         get { return _invert; }
         // A plain flag with no side effects beyond the notification.
         set { _invert = value; RaisePropertyChanged(_xml_element_Invert); }
      }

      /// <summary>
      /// The index of the magenta band.
      /// </summary>
      public int MagentaBandIndex
      {
         get { return _magentaBandIndex; }
         set { _magentaBandIndex = value; RaisePropertyChanged(_xml_element_MagentaBandIndex); }
      }

      /// <summary>
      /// Specification histogram of the black band.
      /// </summary>
      public StatsHistogram SpecificationHistogramBlack
      {
         get { return _specificationHistogramBlack; }
         // Assigning null clears the histogram, and the serializers then pass null to their write
         // helpers. The UseBlackMapping flag is stored independently, so the flag can be true
         // while this is null.
         set { _specificationHistogramBlack = value; RaisePropertyChanged(_xml_element_SpecificationHistogramBlack); }
      }

      /// <summary>
      /// Specification histogram of the cyan band.
      /// </summary>
      public StatsHistogram SpecificationHistogramCyan
      {
         get { return _specificationHistogramCyan; }
         set { _specificationHistogramCyan = value; RaisePropertyChanged(_xml_element_SpecificationHistogramCyan); }
      }

      /// <summary>
      /// Specification histogram of the magenta band.
      /// </summary>
      public StatsHistogram SpecificationHistogramMagenta
      {
         get { return _specificationHistogramMagenta; }
         set { _specificationHistogramMagenta = value; RaisePropertyChanged(_xml_element_SpecificationHistogramMagenta); }
      }

      /// <summary>
      /// Specification histogram of the yellow band.
      /// </summary>
      public StatsHistogram SpecificationHistogramYellow
      {
         get { return _specificationHistogramYellow; }
         set { _specificationHistogramYellow = value; RaisePropertyChanged(_xml_element_SpecificationHistogramYellow); }
      }

      /// <summary>
      /// Standard deviation to use with the standard deviation stretch type.
      /// </summary>
      public double StandardDeviationParam
      {
         get { return _standardDeviationParam; }
         // No range check is made; zero or negative values are stored as given. JSON Serialize
         // compares against 2.0 as its default.
         set { _standardDeviationParam = value; RaisePropertyChanged(_xml_element_StandardDeviationParam); }
      }

      /// <summary>
      /// Specifies the stats histogram of the black band.
      /// </summary>
      public StatsHistogram StretchStatsBlack
      {
         get { return _stretchStatsBlack; }
         set { _stretchStatsBlack = value; RaisePropertyChanged(_xml_element_StretchStatsBlack); }
      }

      /// <summary>
      /// Specifies the stats histogram of the cyan band.
      /// </summary>
      public StatsHistogram StretchStatsCyan
      {
         get { return _stretchStatsCyan; }
         set { _stretchStatsCyan = value; RaisePropertyChanged(_xml_element_StretchStatsCyan); }
      }

      /// <summary>
      /// Specifies the stats histogram of the magenta band.
      /// </summary>
      public StatsHistogram StretchStatsMagenta
      {
         get { return _stretchStatsMagenta; }
         set { _stretchStatsMagenta = value; RaisePropertyChanged(_xml_element_StretchStatsMagenta); }
      }

      /// <summary>
      /// Specifies the source of the data used to compute the stretch colorizer.
      /// </summary>
      public RasterStretchStatsType StretchStatsType
      {
         get { return _stretchStatsType; }
         // Any enum value is stored. JSON writes it with ToString, so a defined member such as
         // Dataset becomes the text "Dataset", and an undefined number becomes its digits.
         set { _stretchStatsType = value; RaisePropertyChanged(_xml_element_StretchStatsType); }
      }

      /// <summary>
      /// Specifies the stats histogram of the yellow band.
      /// </summary>
      public StatsHistogram StretchStatsYellow
      {
         get { return _stretchStatsYellow; }
         set { _stretchStatsYellow = value; RaisePropertyChanged(_xml_element_StretchStatsYellow); }
      }

      /// <summary>
      /// Specifies the type of stretch used for this color map.
      /// </summary>
      public RasterStretchType StretchType
      {
         get { return _stretchType; }
         // Any enum value is stored. Binary Serialize turns it into its underlying int with
         // Convert.ToInt32, and Deserialize casts that int back.
         set { _stretchType = value; RaisePropertyChanged(_xml_element_StretchType); }
      }

      /// <summary>
      /// Whether or not to use black mapping. When set to <b>true</b>, the specificationHistogramBlack will be used to do histogram mapping for this band; otherwise, don't use it.
      /// </summary>
      public bool UseBlackMapping
      {
         get { return _useBlackMapping; }
         // Each Use*Mapping flag is stored apart from its histogram. Setting it does not create,
         // check or clear the matching SpecificationHistogram field.
         set { _useBlackMapping = value; RaisePropertyChanged(_xml_element_UseBlackMapping); }
      }

      /// <summary>
      /// Whether or not to use cyan mapping. When set to <b>true</b>, the specificationHistogramCyan will be used to do histogram mapping for this band; otherwise, don't use it.
      /// </summary>
      public bool UseCyanMapping
      {
         get { return _useCyanMapping; }
         set { _useCyanMapping = value; RaisePropertyChanged(_xml_element_UseCyanMapping); }
      }

      /// <summary>
      /// Whether or not to use default mapping.
      /// </summary>
      public bool UseDefaultMapping
      {
         get { return _useDefaultMapping; }
         // Stored and notified like the per-band flags. No code here links it to those four flags
         // or to the histograms.
         set { _useDefaultMapping = value; RaisePropertyChanged(_xml_element_UseDefaultMapping); }
      }

      /// <summary>
      /// Whether or not to use magenta mapping. When set to <b>true</b>, the specificationHistogramMagenta will be used to do histogram mapping for this band; otherwise, don't use it.
      /// </summary>
      public bool UseMagentaMapping
      {
         get { return _useMagentaMapping; }
         set { _useMagentaMapping = value; RaisePropertyChanged(_xml_element_UseMagentaMapping); }
      }

      /// <summary>
      /// Whether or not to use yellow mapping. When set to <b>true</b>, the specificationHistogramYellow will be used to do histogram mapping for this band; otherwise, don't use it.
      /// </summary>
      public bool UseYellowMapping
      {
         get { return _useYellowMapping; }
         set { _useYellowMapping = value; RaisePropertyChanged(_xml_element_UseYellowMapping); }
      }

      /// <summary>
      /// The index of the yellow band.
      /// </summary>
      public int YellowBandIndex
      {
         get { return _yellowBandIndex; }
         // Same rules as the other band indexes; the default 2 is mirrored in JSON Serialize.
         set { _yellowBandIndex = value; RaisePropertyChanged(_xml_element_YellowBandIndex); }
      }

      #region XML serialization
      /// <summary>
      /// These constants serve twice: as the XML tag names in both ReadXmlElement and
      /// WriteXmlElements, and as the property-change names raised by the setters. Renaming one
      /// changes both the tag and the notification name, and XML already written with the old tag
      /// would no longer match any branch in ReadXmlElement.
      /// </summary>
      private const string _xml_element_BackgroundColor = "BackgroundColor";
      private const string _xml_element_BackgroundValueBlack = "BackgroundValueBlack";
      private const string _xml_element_BackgroundValueCyan = "BackgroundValueCyan";
      private const string _xml_element_BackgroundValueMagenta = "BackgroundValueMagenta";
      private const string _xml_element_BackgroundValueYellow = "BackgroundValueYellow";
      private const string _xml_element_BlackBandIndex = "BlackBandIndex";
      private const string _xml_element_CyanBandIndex = "CyanBandIndex";
      private const string _xml_element_DisplayBackgroundValue = "DisplayBackgroundValue";
      private const string _xml_element_Invert = "Invert";
      private const string _xml_element_MagentaBandIndex = "MagentaBandIndex";
      private const string _xml_element_SpecificationHistogramBlack = "SpecificationHistogramBlack";
      private const string _xml_element_SpecificationHistogramCyan = "SpecificationHistogramCyan";
      private const string _xml_element_SpecificationHistogramMagenta = "SpecificationHistogramMagenta";
      private const string _xml_element_SpecificationHistogramYellow = "SpecificationHistogramYellow";
      private const string _xml_element_StandardDeviationParam = "StandardDeviationParam";
      private const string _xml_element_StretchStatsBlack = "StretchStatsBlack";
      private const string _xml_element_StretchStatsCyan = "StretchStatsCyan";
      private const string _xml_element_StretchStatsMagenta = "StretchStatsMagenta";
      private const string _xml_element_StretchStatsType = "StretchStatsType";
      private const string _xml_element_StretchStatsYellow = "StretchStatsYellow";
      private const string _xml_element_StretchType = "StretchType";
      private const string _xml_element_UseBlackMapping = "UseBlackMapping";
      private const string _xml_element_UseCyanMapping = "UseCyanMapping";
      private const string _xml_element_UseDefaultMapping = "UseDefaultMapping";
      private const string _xml_element_UseMagentaMapping = "UseMagentaMapping";
      private const string _xml_element_UseYellowMapping = "UseYellowMapping";
      private const string _xml_element_YellowBandIndex = "YellowBandIndex";

      /// <returns>
      /// <b>true</b> if this object has parsed and found out the given XmlReader's current element and has read the entire element, including any nested children;
      /// <b>false</b> otherwise. Returning <b>false</b> lets the caller know it should continue to parse and handle things.
      /// </returns>
      protected override Boolean ReadXmlElement(XmlReader reader)
      {
         // The base class gets the first look at the current element. If it claims the element,
         // none of the branches below run, so a tag known at both levels is always handled by the
         // base. An element that never appears in the XML leaves its field untouched, which for a
         // fresh object means its initializer value, for example BlackBandIndex 3.
         if (base.ReadXmlElement(reader))
         {
            return true;
         }
         else if (reader.Name == _xml_element_BackgroundColor)
         {
            // Reads a nested CIM object typed as CIMColor directly into the field, bypassing the
            // setter, so no change notification fires while loading.
            _backgroundColor = reader.ReadCIMElement<CIMColor>();
            return true;
         }
         else if (reader.Name == _xml_element_BackgroundValueBlack)
         {
            // The type argument of ReadBasicElement must match the field type: Double here, Int32
            // for band indexes, Boolean for flags.
            _backgroundValueBlack = reader.ReadBasicElement<Double>();
            return true;
         }
         else if (reader.Name == _xml_element_BackgroundValueCyan)
         {
            _backgroundValueCyan = reader.ReadBasicElement<Double>();
            return true;
         }
         else if (reader.Name == _xml_element_BackgroundValueMagenta)
         {
            _backgroundValueMagenta = reader.ReadBasicElement<Double>();
            return true;
         }
         else if (reader.Name == _xml_element_BackgroundValueYellow)
         {
            _backgroundValueYellow = reader.ReadBasicElement<Double>();
            return true;
         }
         else if (reader.Name == _xml_element_BlackBandIndex)
         {
            // Band indexes are read as Int32, matching how WriteXmlElements writes the int fields.
            _blackBandIndex = reader.ReadBasicElement<Int32>();
            return true;
         }
         else if (reader.Name == _xml_element_CyanBandIndex)
         {
            _cyanBandIndex = reader.ReadBasicElement<Int32>();
            return true;
         }
         else if (reader.Name == _xml_element_DisplayBackgroundValue)
         {
            _displayBackgroundValue = reader.ReadBasicElement<Boolean>();
            return true;
         }
         else if (reader.Name == _xml_element_Invert)
         {
            _invert = reader.ReadBasicElement<Boolean>();
            return true;
         }
         else if (reader.Name == _xml_element_MagentaBandIndex)
         {
            _magentaBandIndex = reader.ReadBasicElement<Int32>();
            return true;
         }
         else if (reader.Name == _xml_element_SpecificationHistogramBlack)
         {
            // Histograms use ReadExternalElement rather than ReadCIMElement. The same helper and
            // type argument are used for all eight StatsHistogram fields.
            _specificationHistogramBlack = reader.ReadExternalElement<StatsHistogram>();
            return true;
         }
         else if (reader.Name == _xml_element_SpecificationHistogramCyan)
         {
            _specificationHistogramCyan = reader.ReadExternalElement<StatsHistogram>();
            return true;
         }
         else if (reader.Name == _xml_element_SpecificationHistogramMagenta)
         {
            _specificationHistogramMagenta = reader.ReadExternalElement<StatsHistogram>();
            return true;
         }
         else if (reader.Name == _xml_element_SpecificationHistogramYellow)
         {
            _specificationHistogramYellow = reader.ReadExternalElement<StatsHistogram>();
            return true;
         }
         else if (reader.Name == _xml_element_StandardDeviationParam)
         {
            _standardDeviationParam = reader.ReadBasicElement<Double>();
            return true;
         }
         else if (reader.Name == _xml_element_StretchStatsBlack)
         {
            _stretchStatsBlack = reader.ReadExternalElement<StatsHistogram>();
            return true;
         }
         else if (reader.Name == _xml_element_StretchStatsCyan)
         {
            _stretchStatsCyan = reader.ReadExternalElement<StatsHistogram>();
            return true;
         }
         else if (reader.Name == _xml_element_StretchStatsMagenta)
         {
            _stretchStatsMagenta = reader.ReadExternalElement<StatsHistogram>();
            return true;
         }
         else if (reader.Name == _xml_element_StretchStatsType)
         {
            // Enums go through ReadBasicElement with the enum type itself as the type argument,
            // just as WriteXmlElements hands the enum value straight to WriteElement.
            _stretchStatsType = reader.ReadBasicElement<RasterStretchStatsType>();
            return true;
         }
         else if (reader.Name == _xml_element_StretchStatsYellow)
         {
            _stretchStatsYellow = reader.ReadExternalElement<StatsHistogram>();
            return true;
         }
         else if (reader.Name == _xml_element_StretchType)
         {
            _stretchType = reader.ReadBasicElement<RasterStretchType>();
            return true;
         }
         else if (reader.Name == _xml_element_UseBlackMapping)
         {
            _useBlackMapping = reader.ReadBasicElement<Boolean>();
            return true;
         }
         else if (reader.Name == _xml_element_UseCyanMapping)
         {
            _useCyanMapping = reader.ReadBasicElement<Boolean>();
            return true;
         }
         else if (reader.Name == _xml_element_UseDefaultMapping)
         {
            _useDefaultMapping = reader.ReadBasicElement<Boolean>();
            return true;
         }
         else if (reader.Name == _xml_element_UseMagentaMapping)
         {
            _useMagentaMapping = reader.ReadBasicElement<Boolean>();
            return true;
         }
         else if (reader.Name == _xml_element_UseYellowMapping)
         {
            _useYellowMapping = reader.ReadBasicElement<Boolean>();
            return true;
         }
         else if (reader.Name == _xml_element_YellowBandIndex)
         {
            _yellowBandIndex = reader.ReadBasicElement<Int32>();
            return true;
         }
         // No branch at this level or the base matched, so nothing was read here. Returning false
         // tells the caller it still owns the current element.
         return false;
      }

      /// <summary>
      /// Generate our type's XML substructure corresponding to this object.
      /// </summary>
      protected override void WriteXmlElements(XmlWriter writer)
      {
         //Have our base write its elements
         base.WriteXmlElements(writer);

         //write this level's elements
         writer.WriteElement(_xml_element_BackgroundColor, _backgroundColor, false);
         // Every field is passed to WriteElement in alphabetical tag order, with false as the
         // third argument on each call. Because ReadXmlElement matches by tag name, the XML reader
         // does not depend on this order, unlike the binary format.
         writer.WriteElement(_xml_element_BackgroundValueBlack, _backgroundValueBlack, false);
         writer.WriteElement(_xml_element_BackgroundValueCyan, _backgroundValueCyan, false);
         writer.WriteElement(_xml_element_BackgroundValueMagenta, _backgroundValueMagenta, false);
         writer.WriteElement(_xml_element_BackgroundValueYellow, _backgroundValueYellow, false);
         // Band indexes are written as ints, matching the Int32 reads in ReadXmlElement.
         writer.WriteElement(_xml_element_BlackBandIndex, _blackBandIndex, false);
         writer.WriteElement(_xml_element_CyanBandIndex, _cyanBandIndex, false);
         writer.WriteElement(_xml_element_DisplayBackgroundValue, _displayBackgroundValue, false);
         writer.WriteElement(_xml_element_Invert, _invert, false);
         writer.WriteElement(_xml_element_MagentaBandIndex, _magentaBandIndex, false);
         // The histogram fields are handed over as they are, including while still null from their
         // initializers.
         writer.WriteElement(_xml_element_SpecificationHistogramBlack, _specificationHistogramBlack, false);
         writer.WriteElement(_xml_element_SpecificationHistogramCyan, _specificationHistogramCyan, false);
         writer.WriteElement(_xml_element_SpecificationHistogramMagenta, _specificationHistogramMagenta, false);
         writer.WriteElement(_xml_element_SpecificationHistogramYellow, _specificationHistogramYellow, false);
         writer.WriteElement(_xml_element_StandardDeviationParam, _standardDeviationParam, false);
         writer.WriteElement(_xml_element_StretchStatsBlack, _stretchStatsBlack, false);
         writer.WriteElement(_xml_element_StretchStatsCyan, _stretchStatsCyan, false);
         writer.WriteElement(_xml_element_StretchStatsMagenta, _stretchStatsMagenta, false);
         // The enum value is passed directly; reading it back relies on ReadBasicElement with the
         // same enum type.
         writer.WriteElement(_xml_element_StretchStatsType, _stretchStatsType, false);
         writer.WriteElement(_xml_element_StretchStatsYellow, _stretchStatsYellow, false);
         writer.WriteElement(_xml_element_StretchType, _stretchType, false);
         writer.WriteElement(_xml_element_UseBlackMapping, _useBlackMapping, false);
         writer.WriteElement(_xml_element_UseCyanMapping, _useCyanMapping, false);
         writer.WriteElement(_xml_element_UseDefaultMapping, _useDefaultMapping, false);
         writer.WriteElement(_xml_element_UseMagentaMapping, _useMagentaMapping, false);
         writer.WriteElement(_xml_element_UseYellowMapping, _useYellowMapping, false);
         // Last element of this level. A new field needs a write here, a constant above and a
         // branch in ReadXmlElement, or it will not survive an XML round trip.
         writer.WriteElement(_xml_element_YellowBandIndex, _yellowBandIndex, false);
      }
      #endregion

      #region JSON serialization
      /// <summary>
      /// The JSON keys are camelCase, while the XML tags are PascalCase. Serialize and Deserialize
      /// share these constants, so renaming one changes the key on both sides together.
      /// </summary>
      private const string _json_property_backgroundColor = "backgroundColor";
      private const string _json_property_backgroundValueBlack = "backgroundValueBlack";
      private const string _json_property_backgroundValueCyan = "backgroundValueCyan";
      private const string _json_property_backgroundValueMagenta = "backgroundValueMagenta";
      private const string _json_property_backgroundValueYellow = "backgroundValueYellow";
      private const string _json_property_blackBandIndex = "blackBandIndex";
      private const string _json_property_cyanBandIndex = "cyanBandIndex";
      private const string _json_property_displayBackgroundValue = "displayBackgroundValue";
      private const string _json_property_invert = "invert";
      private const string _json_property_magentaBandIndex = "magentaBandIndex";
      private const string _json_property_specificationHistogramBlack = "specificationHistogramBlack";
      private const string _json_property_specificationHistogramCyan = "specificationHistogramCyan";
      private const string _json_property_specificationHistogramMagenta = "specificationHistogramMagenta";
      private const string _json_property_specificationHistogramYellow = "specificationHistogramYellow";
      private const string _json_property_standardDeviationParam = "standardDeviationParam";
      private const string _json_property_stretchStatsBlack = "stretchStatsBlack";
      private const string _json_property_stretchStatsCyan = "stretchStatsCyan";
      private const string _json_property_stretchStatsMagenta = "stretchStatsMagenta";
      private const string _json_property_stretchStatsType = "stretchStatsType";
      private const string _json_property_stretchStatsYellow = "stretchStatsYellow";
      private const string _json_property_stretchType = "stretchType";
      private const string _json_property_useBlackMapping = "useBlackMapping";
      private const string _json_property_useCyanMapping = "useCyanMapping";
      private const string _json_property_useDefaultMapping = "useDefaultMapping";
      private const string _json_property_useMagentaMapping = "useMagentaMapping";
      private const string _json_property_useYellowMapping = "useYellowMapping";
      private const string _json_property_yellowBandIndex = "yellowBandIndex";

      /// <summary>
      /// The base class writes into the same JObject first, so inherited and local keys share one
      /// flat object rather than nesting.
      /// </summary>
      internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
      {
         // Serialize properties from base class
         base.Serialize(jObject, settings);

         // Serialize properties from this class
         jObject.AddCIMObjectProperty(_json_property_backgroundColor, _backgroundColor, settings);
         // Each AddValueProperty call receives the field and its class default. The defaults
         // mirror the initializers: 0.0 for the background values, 3 for black, 0 for cyan, true
         // for DisplayBackgroundValue, false for Invert, 1 for magenta, 2.0 for the standard
         // deviation, true for the mapping flags and 2 for yellow.
         jObject.AddValueProperty(_json_property_backgroundValueBlack, _backgroundValueBlack, default(Double), settings);
         jObject.AddValueProperty(_json_property_backgroundValueCyan, _backgroundValueCyan, default(Double), settings);
         jObject.AddValueProperty(_json_property_backgroundValueMagenta, _backgroundValueMagenta, default(Double), settings);
         jObject.AddValueProperty(_json_property_backgroundValueYellow, _backgroundValueYellow, default(Double), settings);
         // The 3 here repeats the _blackBandIndex initializer. If one changes without the other,
         // the helper is given a default the class no longer uses.
         jObject.AddValueProperty(_json_property_blackBandIndex, _blackBandIndex, 3, settings);
         jObject.AddValueProperty(_json_property_cyanBandIndex, _cyanBandIndex, default(Int32), settings);
         jObject.AddValueProperty(_json_property_displayBackgroundValue, _displayBackgroundValue, true, settings);
         jObject.AddValueProperty(_json_property_invert, _invert, default(Boolean), settings);
         jObject.AddValueProperty(_json_property_magentaBandIndex, _magentaBandIndex, 1, settings);
         // Object-valued fields use AddCIMObjectProperty, which takes no default argument and
         // receives the settings so nested objects follow the same options.
         jObject.AddCIMObjectProperty(_json_property_specificationHistogramBlack, _specificationHistogramBlack, settings);
         jObject.AddCIMObjectProperty(_json_property_specificationHistogramCyan, _specificationHistogramCyan, settings);
         jObject.AddCIMObjectProperty(_json_property_specificationHistogramMagenta, _specificationHistogramMagenta, settings);
         jObject.AddCIMObjectProperty(_json_property_specificationHistogramYellow, _specificationHistogramYellow, settings);
         jObject.AddValueProperty(_json_property_standardDeviationParam, _standardDeviationParam, 2.0, settings);
         jObject.AddCIMObjectProperty(_json_property_stretchStatsBlack, _stretchStatsBlack, settings);
         jObject.AddCIMObjectProperty(_json_property_stretchStatsCyan, _stretchStatsCyan, settings);
         jObject.AddCIMObjectProperty(_json_property_stretchStatsMagenta, _stretchStatsMagenta, settings);
         // The two enums skip the helpers. Indexer assignment always sets the key, replacing any
         // existing value, so "stretchStatsType" is present in every output, for example as
         // "Dataset" for a new instance.
         jObject[_json_property_stretchStatsType] = _stretchStatsType.ToString();
         jObject.AddCIMObjectProperty(_json_property_stretchStatsYellow, _stretchStatsYellow, settings);
         // Same pattern as the stats type: the member name text is always written, and
         // TrySetEnumMember in Deserialize reads it back.
         jObject[_json_property_stretchType] = _stretchType.ToString();
         jObject.AddValueProperty(_json_property_useBlackMapping, _useBlackMapping, true, settings);
         jObject.AddValueProperty(_json_property_useCyanMapping, _useCyanMapping, true, settings);
         jObject.AddValueProperty(_json_property_useDefaultMapping, _useDefaultMapping, true, settings);
         jObject.AddValueProperty(_json_property_useMagentaMapping, _useMagentaMapping, true, settings);
         jObject.AddValueProperty(_json_property_useYellowMapping, _useYellowMapping, true, settings);
         // Last key written. Adding a field means adding a constant, a call here and a matching
         // call in Deserialize.
         jObject.AddValueProperty(_json_property_yellowBandIndex, _yellowBandIndex, 2, settings);
      }

      /// <summary>
      /// The base reads first, then each field is passed by ref so a helper can overwrite it in
      /// place. Before each call the field holds its current value, which for a freshly built
      /// object is its initializer, for example 3 for the black band index.
      /// </summary>
      internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
      {
         // Deserialize properties from base class
         base.Deserialize(jObject, settings);

         // Deserialize properties from this class
         _backgroundColor = jObject.TryGetCIMColorMember(_json_property_backgroundColor, settings);
         // TrySetSimpleMember infers the value type from the ref field, so a double field reads a
         // double and a bool field reads a bool without a type argument.
         jObject.TrySetSimpleMember(_json_property_backgroundValueBlack, ref _backgroundValueBlack);
         jObject.TrySetSimpleMember(_json_property_backgroundValueCyan, ref _backgroundValueCyan);
         jObject.TrySetSimpleMember(_json_property_backgroundValueMagenta, ref _backgroundValueMagenta);
         jObject.TrySetSimpleMember(_json_property_backgroundValueYellow, ref _backgroundValueYellow);
         jObject.TrySetSimpleMember(_json_property_blackBandIndex, ref _blackBandIndex);
         jObject.TrySetSimpleMember(_json_property_cyanBandIndex, ref _cyanBandIndex);
         jObject.TrySetSimpleMember(_json_property_displayBackgroundValue, ref _displayBackgroundValue);
         jObject.TrySetSimpleMember(_json_property_invert, ref _invert);
         jObject.TrySetSimpleMember(_json_property_magentaBandIndex, ref _magentaBandIndex);
         // Histogram fields use the StatsHistogram-typed helper and receive the settings, unlike
         // the simple members.
         jObject.TrySetCIMObjectMember<StatsHistogram>(_json_property_specificationHistogramBlack, ref _specificationHistogramBlack, settings);
         jObject.TrySetCIMObjectMember<StatsHistogram>(_json_property_specificationHistogramCyan, ref _specificationHistogramCyan, settings);
         jObject.TrySetCIMObjectMember<StatsHistogram>(_json_property_specificationHistogramMagenta, ref _specificationHistogramMagenta, settings);
         jObject.TrySetCIMObjectMember<StatsHistogram>(_json_property_specificationHistogramYellow, ref _specificationHistogramYellow, settings);
         jObject.TrySetSimpleMember(_json_property_standardDeviationParam, ref _standardDeviationParam);
         jObject.TrySetCIMObjectMember<StatsHistogram>(_json_property_stretchStatsBlack, ref _stretchStatsBlack, settings);
         jObject.TrySetCIMObjectMember<StatsHistogram>(_json_property_stretchStatsCyan, ref _stretchStatsCyan, settings);
         jObject.TrySetCIMObjectMember<StatsHistogram>(_json_property_stretchStatsMagenta, ref _stretchStatsMagenta, settings);
         // Enum fields use TrySetEnumMember, the counterpart of the ToString text written in
         // Serialize.
         jObject.TrySetEnumMember(_json_property_stretchStatsType, ref _stretchStatsType);
         jObject.TrySetCIMObjectMember<StatsHistogram>(_json_property_stretchStatsYellow, ref _stretchStatsYellow, settings);
         jObject.TrySetEnumMember(_json_property_stretchType, ref _stretchType);
         jObject.TrySetSimpleMember(_json_property_useBlackMapping, ref _useBlackMapping);
         jObject.TrySetSimpleMember(_json_property_useCyanMapping, ref _useCyanMapping);
         jObject.TrySetSimpleMember(_json_property_useDefaultMapping, ref _useDefaultMapping);
         jObject.TrySetSimpleMember(_json_property_useMagentaMapping, ref _useMagentaMapping);
         jObject.TrySetSimpleMember(_json_property_useYellowMapping, ref _useYellowMapping);
         // Last member read. Keep this list in step with Serialize, or the added key is written
         // but never loaded.
         jObject.TrySetSimpleMember(_json_property_yellowBandIndex, ref _yellowBandIndex);
      }

      /// <summary>
      /// Create a new instance of an object by translating a JSON string.
      /// </summary>
      /// <param name="json">A JSON string representing an object of this type.</param>
      /// <param name="settings">Optional: Settings to control how the object is deserialized.</param>
      /// <returns>A new instance of this type being deserialized from the JSON string.</returns>
      public static CIMRasterCMYKColorizer FromJson(string json, JsonDeserializationSettings settings = null)
      {
         // A static entry point that hands the text to the generic JsonUtils.FromJson with this
         // concrete type, so the result needs no cast; null settings are passed on as given.
         return JsonUtils.FromJson<CIMRasterCMYKColorizer>(json, settings);
      }

      /// <summary>
      /// Create a JSON string that represents this object.
      /// </summary>
      /// <param name="settings">Optional: Settings to control how this object is serialized.</param>
      /// <returns>A JSON string representing this object.</returns>
      public override string ToJson(JsonSerializationSettings settings = null)
      {
         // Delegates to JsonUtils.ToJson with this instance, so the runtime type's Serialize
         // override decides which keys appear.
         return JsonUtils.ToJson(this, settings);
      } 

      /// <summary>
      /// Create a deep copy of this instance.
      /// </summary>
      /// <returns>Deep copy of this object.</returns>
      public CIMRasterCMYKColorizer Clone()
      {
         // Delegates to ProJsonUtils.Clone with this class as the type argument, so the copy comes
         // back typed as CIMRasterCMYKColorizer.
         return ProJsonUtils.Clone<CIMRasterCMYKColorizer>(this);
      }
      #endregion
      #region Serialize (binary)
      /// <summary>
      /// A unique identifier that is used in the binary serialization to identify this class.
      /// </summary>
      internal static Guid CLSID { get; } = new Guid(90659145, 26056, 16569, 188, 211, 154, 193, 247, 227, 75, 147);

      /// <summary>
      /// No GUID is read here, so the stream must already be positioned past any CLSID that
      /// Serialize wrote, with the base data next. After the base fields, values are read in
      /// exactly the order Serialize writes them, because the stream carries no names; reordering
      /// one side shifts every later read.
      /// </summary>
      internal override void Deserialize(System.IO.BinaryReader reader)
      {
         // Deserialize properties from base class
         base.Deserialize(reader);

         // Deserialize properties from this class
         _backgroundColor = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMColor;
         // Each background value takes 8 bytes, matching writer.Write(double). After the
         // background color object, these four fields take 32 bytes, and the black and cyan
         // indexes add 4 bytes each.
         _backgroundValueBlack = reader.ReadDouble();
         _backgroundValueCyan = reader.ReadDouble();
         _backgroundValueMagenta = reader.ReadDouble();
         _backgroundValueYellow = reader.ReadDouble();
         // ReadInt32 pairs with writer.Write(int), 4 bytes each, for all four band indexes.
         _blackBandIndex = reader.ReadInt32();
         _cyanBandIndex = reader.ReadInt32();
         // Flags go through ReadVariantBool with true as its second argument for every flag,
         // paired with WriteVariantBool on the write side.
         _displayBackgroundValue = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
         _invert = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
         _magentaBandIndex = reader.ReadInt32();
         // ReadCIMObject returns a general object, and the as cast yields null rather than
         // throwing when the object read is not a StatsHistogram.
         _specificationHistogramBlack = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as StatsHistogram;
         _specificationHistogramCyan = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as StatsHistogram;
         _specificationHistogramMagenta = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as StatsHistogram;
         _specificationHistogramYellow = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as StatsHistogram;
         // Read between the magenta histogram and the black stretch stats, the same position where
         // Serialize writes it.
         _standardDeviationParam = reader.ReadDouble();
         _stretchStatsBlack = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as StatsHistogram;
         _stretchStatsCyan = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as StatsHistogram;
         _stretchStatsMagenta = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as StatsHistogram;
         // The cast accepts any int, so a number outside the enum's defined members is stored as
         // that number without an error.
         _stretchStatsType = (RasterStretchStatsType)reader.ReadInt32();
         _stretchStatsYellow = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as StatsHistogram;
         // Pairs with the Convert.ToInt32 write of _stretchType, which sits after the yellow
         // stretch stats in both methods.
         _stretchType = (RasterStretchType)reader.ReadInt32();
         _useBlackMapping = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
         _useCyanMapping = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
         _useDefaultMapping = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
         _useMagentaMapping = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
         _useYellowMapping = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
         // The final read matches the final write of _yellowBandIndex, leaving the stream
         // positioned just past this object.
         _yellowBandIndex = reader.ReadInt32();
      }

      /// <summary>
      /// Serialize this instance to a binary writer.
      /// </summary>
      /// <param name="writer">A binary writer to receive the serialized data.</param>
      /// <param name="writeCLSID">Flag to indicate if the instance's <see cref="CLSID"/> should be serialized first.</param>
      internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
      {
         // The GUID comes first only when the caller asks for it. The base is always called with
         // false, so one serialized object carries at most one GUID, written by the most derived
         // class.
         if (writeCLSID) ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

         // Serialize properties from base class
         base.Serialize(writer, false);

         // Serialize properties from this class
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_backgroundColor, writer);
         // From here on the write order must match the binary Deserialize read for read, because
         // nothing in the stream marks where one field ends and the next begins.
         writer.Write(_backgroundValueBlack);
         writer.Write(_backgroundValueCyan);
         writer.Write(_backgroundValueMagenta);
         writer.Write(_backgroundValueYellow);
         writer.Write(_blackBandIndex);
         writer.Write(_cyanBandIndex);
         // Booleans are written with WriteVariantBool, not writer.Write(bool), to pair with
         // ReadVariantBool on the read side.
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_displayBackgroundValue, writer);
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_invert, writer);
         writer.Write(_magentaBandIndex);
         // Histograms are written with WriteCIMObject, which takes the field even while it is
         // still null, and are read back with ReadCIMObject.
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_specificationHistogramBlack, writer);
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_specificationHistogramCyan, writer);
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_specificationHistogramMagenta, writer);
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_specificationHistogramYellow, writer);
         writer.Write(_standardDeviationParam);
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_stretchStatsBlack, writer);
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_stretchStatsCyan, writer);
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_stretchStatsMagenta, writer);
         // Convert.ToInt32 writes the enum's underlying value in 4 bytes, which the read side
         // casts back with (RasterStretchStatsType).
         writer.Write(Convert.ToInt32(_stretchStatsType));
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_stretchStatsYellow, writer);
         // Same int encoding for the stretch type, placed after the yellow stretch stats to match
         // the read order.
         writer.Write(Convert.ToInt32(_stretchType));
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useBlackMapping, writer);
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useCyanMapping, writer);
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useDefaultMapping, writer);
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useMagentaMapping, writer);
         ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useYellowMapping, writer);
         // Last value written. A new field added anywhere in this method needs a read at the same
         // position in Deserialize.
         writer.Write(_yellowBandIndex);
      }
      #endregion
   }
}
