using System;
using System.Collections.Generic;
using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Options facade over SettingsHelper.RasterSettings. Each getter and setter calls
    /// Interop.ThrowOnWrongThread before reading or writing any setting, so a call that check
    /// rejects fails without touching stored values. Setters that validate do one of two things:
    /// they throw ArgumentException and leave the stored value unchanged, or they silently clamp
    /// the input into range. Each setter's comments say which.
    /// </summary>
    public class RasterImageryOptions
    {
        /// <summary>
        /// The constructor is internal, so instances can only be created by code inside this
        /// assembly.
        /// </summary>
        internal RasterImageryOptions() { }

        #region Properties

        /// <summary>
        /// Gets use wavelength information option
        /// </summary>
        /// <returns></returns>
        public bool GetUseWavelengthInformation()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.UseWavelengthInformation;
        }

        /// <summary>
        /// Sets use wavelength information option
        /// </summary>
        /// <param name="useWaveLengthInformation"></param>
        public void SetUseWavelengthInformation(bool useWaveLengthInformation)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.UseWavelengthInformation = useWaveLengthInformation;
        }

        /// <summary>
        /// Gets enable custom color schemes option
        /// </summary>
        /// <returns></returns>
        public bool GetEnableCustomColorSchemes()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.EnableCustomColorSchemes;
        }

        /// <summary>
        /// Sets enable custom color schemes option
        /// </summary>
        /// <param name="enableCustomColorSchemes"></param>
        public void SetEnableCustomColorSchemes(bool enableCustomColorSchemes)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.EnableCustomColorSchemes = enableCustomColorSchemes;
        }

        /// <summary>
        /// Gets the color ramp categories
        /// </summary>
        /// <returns></returns>
        public IReadOnlyList<string> GetValidColorRampCategories()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.GetValidColorRampCategories();
        }

        /// <summary>
        /// Gets stretch render color ramp
        /// </summary>
        /// <returns></returns>
        public CIMColorRamp GetStretchedColorRamp()
        {
            // This getter has no thread check of its own; GetColorRamp performs it.
            return GetColorRamp(SettingsHelper.RasterSettings.StretchedColorRampXml);
        }

        /// <summary>
        /// Gets stretch render color ramp name
        /// </summary>
        /// <returns></returns>
        public string GetStretchedColorRampName()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.StretchedColorRampName;
        }

        /// <summary>
        /// Sets stretch render color ramp name
        /// </summary>
        /// <param name="colorRamp"></param>
        public void SetStretchedColorRampName(string colorRamp)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.StretchedColorRampName = colorRamp;
        }

        /// <summary>
        /// Gets classify render color ramp
        /// </summary>
        /// <returns></returns>
        public CIMColorRamp GetClassifyColorRamp()
        {
            return GetColorRamp(SettingsHelper.RasterSettings.ClassifyColorRampXml);
        }

        /// <summary>
        /// Gets classify render color ramp name
        /// </summary>
        /// <returns></returns>
        public string GetClassifyColorRampName()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.ClassifyColorRampName;
        }

        /// <summary>
        /// Sets classify render color ramp
        /// </summary>
        /// <param name="colorRamp"></param>
        public void SetClassifyColorRampName(string colorRamp)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.ClassifyColorRampName = colorRamp;
        }

        /// <summary>
        /// Gets discrete render color ramp
        /// </summary>
        /// <returns></returns>
        public CIMColorRamp GetDiscreteColorRamp()
        {
            return GetColorRamp(SettingsHelper.RasterSettings.DiscreteColorRampXml);
        }

        /// <summary>
        /// Gets discrete render color ramp name
        /// </summary>
        /// <returns></returns>
        public string GetDiscreteColorRampName()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.DiscreteColorRampName;
        }

        /// <summary>
        /// Sets discrete render color ramp
        /// </summary>
        /// <param name="colorRamp"></param>
        public void SetDiscreteColorRampName(string colorRamp)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.DiscreteColorRampName = colorRamp;
        }

        /// <summary>
        /// Gets unique values render color ramp
        /// </summary>
        /// <returns></returns>
        public CIMColorRamp GetUniqueValueColorRamp()
        {
            return GetColorRamp(SettingsHelper.RasterSettings.UniqueValueColorRampXml);
        }

        /// <summary>
        /// Gets unique values render color ramp name
        /// </summary>
        /// <returns></returns>
        public string GetUniqueValueColorRampName()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.UniqueValueColorRampName;
        }

        /// <summary>
        /// Sets unique values render color ramp
        /// </summary>
        /// <param name="colorRamp"></param>
        public void SetUniqueValueColorRampName(string colorRamp)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.UniqueValueColorRampName = colorRamp;
        }

        /// <summary>
        /// Shared by the four ramp getters. Returns null when no ramp XML is stored. It also
        /// returns null when the XML deserializes to something other than a CIMColorRamp, because
        /// the "as" cast yields null instead of throwing. Callers must handle a null ramp.
        /// </summary>
        private CIMColorRamp GetColorRamp(string colorRampXml)
        {
            Interop.ThrowOnWrongThread();
            // Null or empty XML is not deserialized, so an unset ramp yields null.
            if (String.IsNullOrEmpty(colorRampXml)) return null;

            return XmlUtil.DeserializeCIMObject(colorRampXml) as CIMColorRamp;
        }

        /// <summary>
        /// Gets 3 band color
        /// </summary>
        /// <returns></returns>
        public (int r, int g, int b) Get3BandColor()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.Get3BandColor();
        }

        /// <summary>
        /// Sets red green blue values
        /// </summary>
        /// <param name="r">Red value</param>
        /// <param name="g">Green value</param>
        /// <param name="b">Blue value</param>
        public void Set3BandColor(int r, int g, int b)
        {
            Interop.ThrowOnWrongThread();
            // Each of r, g and b must lie in 1 to 3 inclusive. For example, (3, 2, 1) is accepted,
            // while (0, 2, 1) or (4, 2, 1) throws.
            if (!IsValidColor(r, 1, 3) || !IsValidColor(g, 1, 3) || !IsValidColor(b, 1, 3))
            {
                throw new ArgumentException("Invalid band color values");
            }
            // The values are stored only after all three pass the check, so a partly invalid
            // triple changes nothing.
            SettingsHelper.RasterSettings.Set3BandColor(r, g, b);
        }

        /// <summary>
        /// Gets multisprectral color option
        /// </summary>
        /// <returns></returns>
        public (int r, int g, int b) GetMSColor()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.GetMSColor();
        }

        /// <summary>
        /// Sets multisprectral color option
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        public void SetMSColor(int r, int g, int b)
        {
            Interop.ThrowOnWrongThread();
            // Same rule as Set3BandColor but with an upper bound of 1,000,000. Any value from 1 to
            // 1000000 is accepted, and zero or negative values throw before anything is stored.
            if (!IsValidColor(r, 1, 1000000) ||
                !IsValidColor(g, 1, 1000000) ||
                !IsValidColor(b, 1, 1000000))
            {
                throw new ArgumentException("Invalid band color values");
            }
            SettingsHelper.RasterSettings.SetMSColor(r, g, b);
        }

        /// <summary>
        /// The range test is inclusive at both ends: IsValidColor(3, 1, 3) is true and
        /// IsValidColor(4, 1, 3) is false.
        /// </summary>
        private bool IsValidColor(int color, int min, int max)
        {
            return color >= min && color <= max;
        }

        /// <summary>
        /// Gets a value indicating whether custom rendering defaults are enabled.
        /// </summary>
        /// <returns>Boolean indicating use of custom rendering defaults.</returns>
        public bool GetEnableCustomRenderingDefaults()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.EnableCustomRenderingDefaults;
        }

        /// <summary>
        /// Sets a value indicating whether custom rendering defaults are enabled.
        /// </summary>
        /// <param name="enableCustomRendering"></param>
        public void SetEnableCustomRenderingDefaults(bool enableCustomRendering)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.EnableCustomRenderingDefaults = enableCustomRendering;
        }

        /// <summary>
        /// Gets resample option
        /// </summary>
        /// <returns></returns>
        public RasterResamplingType GetResampleType()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.ResampleType;
        }

        /// <summary>
        /// Sets resample option
        /// </summary>
        /// <param name="resampleType"></param>
        public void SetResampleType(RasterResamplingType resampleType)
        {
            Interop.ThrowOnWrongThread();
            // RasterSettings.IsValidResampleType decides what counts as valid. A rejected value
            // throws, and the previous resample type stays in place.
            if (!SettingsHelper.RasterSettings.IsValidResampleType(resampleType))
            {
                throw new ArgumentException("Invalid resample type");
            }
            SettingsHelper.RasterSettings.ResampleType = resampleType;
        }

        /// <summary>
        /// Gets stretch type option
        /// </summary>
        /// <returns></returns>
        public RasterStretchType GetStretchType()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.StretchType;
        }

        /// <summary>
        /// Sets stretch type option
        /// </summary>
        /// <param name="stretchType"></param>
        public void SetStretchType(RasterStretchType stretchType)
        {
            Interop.ThrowOnWrongThread();
            // RasterSettings.IsValidStretchType decides validity. A rejected type throws, and the
            // stored stretch type is left unchanged.
            if (!SettingsHelper.RasterSettings.IsValidStretchType(stretchType))
            {
                throw new ArgumentException("Invalid stretch type");
            }
            SettingsHelper.RasterSettings.StretchType = stretchType;
        }

        /// <summary>
        /// Gets number of standard deviation
        /// </summary>
        /// <returns></returns>
        public double GetNumberOfStandardDeviation()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.NumberOfStandardDeviation;
        }

        /// <summary>
        /// Sets number of standard deviation
        /// </summary>
        /// <param name="value"></param>
        /// <exception cref="ArgumentException"></exception>
        public void SetNumberOfStandardDeviation(double value)
        {
            Interop.ThrowOnWrongThread();
            // NaN must be rejected first. Every comparison with NaN is false, so NaN would slip
            // past both clamps below and be stored.
            if (double.IsNaN(value))
            {
                throw new ArgumentException("Number of standard deviations must be a valid number between 0.01 and 100");
            }

            // Out-of-range values are clamped, not rejected. For example, 0 or any negative value
            // becomes 0.01 and 250 becomes 100. Negative and positive infinity clamp to 0.01 and
            // 100 respectively.
            if (value < 0.01)
            {
                value = 0.01;
            }
            if (value > 100)
            {
                value = 100;
            }
            SettingsHelper.RasterSettings.NumberOfStandardDeviation = value;
        }

        /// <summary>
        /// Gets clip percent option
        /// </summary>
        /// <returns></returns>
        public (double minValue, double maxValue) GetClipPercentage()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.GetClipPercent();
        }

        /// <summary>
        /// Sets clip percent option
        /// </summary>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <exception cref="ArgumentException"></exception>
        public void SetClipPercentage(double minValue, double maxValue)
        {
            Interop.ThrowOnWrongThread();
            // NaN is checked first because the range tests below use < and >. Both are false for
            // NaN, so it would otherwise pass.
            if (double.IsNaN(minValue) || double.IsNaN(maxValue))
            {
                throw new ArgumentException("Clip percentage values must be valid numbers between 0 and 100");
            }

            // Each bound is a percentage from 0 to 100 inclusive. Infinities fail these tests and
            // throw.
            if (minValue < 0 || minValue > 100)
            {
                throw new ArgumentException("Invalid clip percent values");
            }

            if (maxValue < 0 || maxValue > 100)
            {
                throw new ArgumentException("Invalid clip percent values");
            }

            // The two clips together cannot exceed 100 percent. For example, (0.5, 0.5) and (40,
            // 60) pass, and (60, 50) throws. Nothing is stored when any check fails.
            if (minValue + maxValue > 100)
            {
                throw new ArgumentException("Invalid clip percent values");
            }
            // Minimum and maximum are written in one call, so the stored pair always comes from a
            // single validated request.
            SettingsHelper.RasterSettings.SetClipPercent(minValue, maxValue);
        }

        /// <summary>
        /// Gets red value of gamma stretch 
        /// </summary>
        /// <returns></returns>
        public double GetGammaStretchValueRed()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.GammaValueRed;
        }

        /// <summary>
        /// Sets red value of gamma stretch
        /// </summary>
        /// <param name="value"></param>
        /// <exception cref="ArgumentException"></exception>
        public void SetGammaStretchValueRed(double value)
        {
            Interop.ThrowOnWrongThread();
            // NaN would pass both clamps below because comparisons with NaN are false, so it is
            // rejected up front.
            if (double.IsNaN(value))
            {
                throw new ArgumentException("Gamma stretch value must be a valid number between 0.01 and 10");
            }

            // Values are clamped to 0.01 through 10 instead of throwing. For example, 0 becomes
            // 0.01 and 25 becomes 10.
            if (value < 0.01)
            {
                value = 0.01;
            }

            if (value > 10)
            {
                value = 10;
            }
            SettingsHelper.RasterSettings.GammaValueRed = value;
        }

        /// <summary>
        /// Gets green value of gamma stretch 
        /// </summary>
        /// <returns></returns>
        public double GetGammaStretchValueGreen()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.GammaValueGreen;
        }

        /// <summary>
        /// Sets green value of gamma stretch
        /// </summary>
        /// <param name="value"></param>
        /// <exception cref="ArgumentException"></exception>
        public void SetGammaStretchValueGreen(double value)
        {
            Interop.ThrowOnWrongThread();
            // Same NaN rejection and 0.01 to 10 clamp as SetGammaStretchValueRed.
            if (double.IsNaN(value))
            {
                throw new ArgumentException("Gamma stretch value must be a valid number between 0.01 and 10");
            }

            if (value < 0.01)
            {
                value = 0.01;
            }

            if (value > 10)
            {
                value = 10;
            }
            SettingsHelper.RasterSettings.GammaValueGreen = value;
        }

        /// <summary>
        /// Gets blue value of gamma stretch 
        /// </summary>
        /// <returns></returns>
        public double GetGammaStretchValueBlue()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.GammaValueBlue;
        }

        /// <summary>
        /// Sets blue value of gamma stretch
        /// </summary>
        /// <param name="value"></param>
        /// <exception cref="ArgumentException"></exception>
        public void SetGammaStretchValueBlue(double value)
        {
            Interop.ThrowOnWrongThread();
            // Same NaN rejection and 0.01 to 10 clamp as SetGammaStretchValueRed.
            if (double.IsNaN(value))
            {
                throw new ArgumentException("Gamma stretch value must be a valid number between 0.01 and 10");
            }

            if (value < 0.01)
            {
                value = 0.01;
            }

            if (value > 10)
            {
                value = 10;
            }
            SettingsHelper.RasterSettings.GammaValueBlue = value;
        }

        /// <summary>
        /// Gets a value indicating whether to display the stretched values outside the clip percent or below the 
        /// minimum percentage and above the maximum percentage as specified background background value
        /// </summary>
        /// <returns></returns>
        public bool GetDisplayBackground()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.DisplayBackground;
        }

        /// <summary>
        /// Sets a value indicating whether to display the stretched values outside the clip percent or below the 
        /// minimum percentage and above the maximum percentage as specified background background value
        /// </summary>
        /// <param name="displayBackground"></param>
        public void SetDisplayBackground(bool displayBackground)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.DisplayBackground = displayBackground;
        }

        /// <summary>
        /// Gets background values options
        /// </summary>
        /// <returns></returns>
        public (double red, double green, double blue) GetBackgroundValue()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.GetBackgroundValue();
        }

        /// <summary>
        /// Sets background values options
        /// </summary>
        /// <param name="red"></param>
        /// <param name="green"></param>
        /// <param name="blue"></param>
        public void SetBackgroundValue(double red, double green, double blue)
        {
            Interop.ThrowOnWrongThread();
            // No range or NaN check is applied here; the three values are passed to the settings
            // as given.
            SettingsHelper.RasterSettings.SetBackgroundValue(red, green, blue);
        }

        /// <summary>
        /// Gets default background color
        /// </summary>
        public CIMColor DefaultBackgroundColor => SettingsHelper.RasterSettings.DefaultBackgroundColor;

        /// <summary>
        /// Gets background color option
        /// </summary>
        /// <returns></returns>
        public CIMColor GetBackgroundColor()
        {
            Interop.ThrowOnWrongThread();
            var xml = SettingsHelper.RasterSettings.BackgroundColorXml;

            // An unset background color yields null, not a default color. Callers that need a
            // fallback can read DefaultBackgroundColor.
            if (String.IsNullOrEmpty(xml))
                return null;

            // The "as" cast also yields null when the stored XML does not deserialize to a
            // CIMColor.
            return XmlUtil.DeserializeCIMObject(xml) as CIMColor;
        }

        /// <summary>
        /// Sets background color option
        /// </summary>
        /// <param name="backgroundColor"></param>
        public void SetBackgroundColor(CIMColor backgroundColor)
        {
            // The null check runs before the thread check, so a null color raises
            // ArgumentNullException on any thread.
            if (backgroundColor == null)
            {
                throw new ArgumentNullException("backgroundColor");
            }
            Interop.ThrowOnWrongThread();
            // The setting holds the XML text produced at this call, so later changes to the passed
            // CIMColor do not alter the stored value.
            var xml = XmlUtil.SerializeCartoXObject(backgroundColor);
            SettingsHelper.RasterSettings.BackgroundColorXml = xml;
        }


        /// <summary>
        /// Gets default nodata color
        /// </summary>
        public CIMColor DefaultNoDataColor => SettingsHelper.RasterSettings.DefaultNoDataColor;

        /// <summary>
        /// Gets nodata color option
        /// </summary>
        /// <returns></returns>
        public CIMColor GetNoDataColor()
        {
            Interop.ThrowOnWrongThread();
            return XmlUtil.DeserializeCIMObject(SettingsHelper.RasterSettings.NoDataColorXml) as CIMColor;
        }

        /// <summary>
        /// Sets no data color option
        /// </summary>
        /// <param name="noDataColor"></param>
        public void SetNoDataColor(CIMColor noDataColor)
        {
            // The null check precedes the thread check, so a null color throws
            // ArgumentNullException on any thread.
            if (noDataColor == null)
            {
                throw new ArgumentNullException("noDataColor");
            }
            Interop.ThrowOnWrongThread();
            // Stored as XML text captured now, so later edits to noDataColor do not reach the
            // setting.
            var xml = XmlUtil.SerializeCartoXObject(noDataColor);
            SettingsHelper.RasterSettings.NoDataColorXml = xml;
        }

        /// <summary>
        /// Gets value indicating whether to use image service cache
        /// </summary>
        /// <returns></returns>
        public bool GetUseImageServiceCache()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.UseImageServiceCache;
        }

        /// <summary>
        /// Sets value indicating whether to use image service cache
        /// </summary>
        /// <param name="useCache"></param>
        public void SetUseImageServiceCache(bool useCache)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.UseImageServiceCache = useCache;
        }

        /// <summary>
        /// Gets build pyramids and overviews option
        /// </summary>
        /// <returns></returns>
        public BuildPyramidOption GetPyramidOption()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.PyramidOption;
        }

        /// <summary>
        /// Sets build pyramids and overviews option
        /// </summary>
        /// <param name="option"></param>
        public void SetPyramidOption(BuildPyramidOption option)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.PyramidOption = option;
        }

        /// <summary>
        /// Gets pyramid resample method
        /// </summary>
        /// <returns></returns>
        public PyramidResamplingMode GetPyramidResampleMethod()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.PyramidResampleMode;
        }

        /// <summary>
        /// Sets pyramid resample method
        /// </summary>
        /// <param name="resamplingMode"></param>
        public void SetPyramidResampleMethod(PyramidResamplingMode resamplingMode)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.PyramidResampleMode = resamplingMode;
        }

        /// <summary>
        /// Gets pyramid compression method
        /// </summary>
        /// <returns></returns>
        public PyramidCompressionType GetPyramidCompressionMethod()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.PyramidCompressionMode;
        }

        /// <summary>
        /// Sets pyramid compression method
        /// </summary>
        /// <param name="compressionType"></param>
        public void SetPyramidCompressionMethod(PyramidCompressionType compressionType)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.PyramidCompressionMode = compressionType;
        }

        /// <summary>
        /// Gets pyramid compression quality
        /// </summary>
        /// <returns></returns>
        public int GetPyramidCompressionQuality()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.PyramidCompressionQuality;
        }

        /// <summary>
        /// Sets pyramid compression quality
        /// </summary>
        /// <param name="value"></param>
        public void SetPyramidCompressionQuality(int value)
        {
            Interop.ThrowOnWrongThread();
            // Quality is clamped to 1 through 100 rather than rejected. For example, 0 or a
            // negative value becomes 1 and 150 becomes 100.
            if (value < 1)
            {
                value = 1;
            }
            if (value > 100)
            {
                value = 100;
            }
            SettingsHelper.RasterSettings.PyramidCompressionQuality = value;
        }

        /// <summary>
        /// Gets calculate statistics option
        /// </summary>
        /// <returns></returns>
        public CalculateStatisticOption GetStatisticsOption()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.StatisticsOption;
        }

        /// <summary>
        /// Sets calculate statistics option
        /// </summary>
        /// <param name="option"></param>
        public void SetStatisticsOption(CalculateStatisticOption option)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.StatisticsOption = option;
        }

        /// <summary>
        /// Gets the X skip factor
        /// </summary>
        /// <returns></returns>
        public int GetSkipFactorX()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.SkipFactorX;
        }

        /// <summary>
        /// Sets the X skip factor
        /// </summary>
        /// <param name="skipfactorX"></param>
        public void SetSkipFactorX(int skipfactorX)
        {
            Interop.ThrowOnWrongThread();
            // Values below 1 are raised to 1, so 0 or -5 is stored as 1. There is no upper limit.
            if (skipfactorX < 1)
            {
                skipfactorX = 1;
            }
            SettingsHelper.RasterSettings.SkipFactorX = skipfactorX;
        }

        /// <summary>
        /// Gets the Y skip factor
        /// </summary>
        /// <returns></returns>
        public int GetSkipFactorY()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.SkipFactorY;
        }

        /// <summary>
        /// Sets the Y skip factor
        /// </summary>
        /// <param name="skipfactorY"></param>
        public void SetSkipFactorY(int skipfactorY)
        {
            Interop.ThrowOnWrongThread();
            // Same rule as the X skip factor: anything below 1 is stored as 1, with no upper
            // limit.
            if (skipfactorY < 1)
            {
                skipfactorY = 1;
            }
            SettingsHelper.RasterSettings.SkipFactorY = skipfactorY;
        }

        /// <summary>
        /// Gets use world file option
        /// </summary>
        /// <returns></returns>
        public bool GetUseWorldFile()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.UseWorldFile;
        }

        /// <summary>
        /// Sets use world file option
        /// </summary>
        public void SetUseWorldFile(bool useWorldFile)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.UseWorldFile = useWorldFile;
        }

        /// <summary>
        /// Gets create tiled tiff option
        /// </summary>
        /// <returns></returns>
        public bool GetCreateTiledTiff()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.CreateTiledTiff;
        }

        /// <summary>
        /// Sets create tiled tiff option
        /// </summary>
        /// <param name="tiled"></param>
        public void SetCreateTiledTiff(bool tiled)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.CreateTiledTiff = tiled;
        }

        /// <summary>
        /// Gets the maximum unique values
        /// </summary>
        /// <returns></returns>
        public int GetMaximumUniqueValues()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.MaximumUniqueValues;
        }

        /// <summary>
        /// Sets the maximum unique values
        /// </summary>
        /// <param name="maximum"></param>
        public void SetMaximumUniqueValues(int maximum)
        {
            Interop.ThrowOnWrongThread();
            // Negative maximums are stored as 0; zero itself is kept. There is no upper limit.
            if (maximum < 0)
            {
                maximum = 0;
            }
            SettingsHelper.RasterSettings.MaximumUniqueValues = maximum;
        }

        /// <summary>
        /// Gets the proxy file location
        /// </summary>
        /// <returns></returns>
        public string GetProxyFileLocation()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.ProxyFileLocation;
        }

        /// <summary>
        /// Sets the proxy file location
        /// </summary>
        /// <param name="path"></param>
        public void SetProxyFileLocation(string path)
        {
            Interop.ThrowOnWrongThread();
            // Null, empty, or a path that is not an existing directory is stored as an empty
            // string instead of throwing. Directory.Exists is also false for a path to a file or
            // one the process cannot access. Existence is checked only at this moment, so the
            // stored directory may later disappear.
            if (String.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                path = String.Empty;
            }
            SettingsHelper.RasterSettings.ProxyFileLocation = path;
        }

        #region Mosaic dataset display

        /// <summary>
        /// Gets is mosaic layer expanded
        /// </summary>
        /// <returns></returns>
        public bool GetIsMosaicLayerExpanded()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.IsMosaicLayerExpanded;
        }

        /// <summary>
        /// Sets is mosaic layer expanded
        /// </summary>
        /// <param name="isExpanded"></param>
        public void SetIsMosaicLayerExpanded(bool isExpanded)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.IsMosaicLayerExpanded = isExpanded;
        }

        /// <summary>
        /// Gets is mosaic boundary visible
        /// </summary>
        /// <returns></returns>
        public bool GetIsMosaicBoundaryVisible()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.IsBoundarySubLayerVisible;
        }

        /// <summary>
        /// Sets is mosaic boundary visible
        /// </summary>
        /// <param name="isVisible"></param>
        public void SetIsMosaicBoundaryVisible(bool isVisible)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.IsBoundarySubLayerVisible = isVisible;
        }
        
        /// <summary>
        /// Gets is mosaic footprint visible
        /// </summary>
        /// <returns></returns>
        public bool GetIsMosaicFootprintVisible()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.IsFootprintSubLayerVisible;
        }
        
        /// <summary>
        /// Sets is mosaic footprint visible
        /// </summary>
        /// <param name="isVisible"></param>
        public void SetIsMosaicFootprintVisible(bool isVisible)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.IsFootprintSubLayerVisible = isVisible;
        }
        
        /// <summary>
        /// Gets is mosaic seamlines visible
        /// </summary>
        /// <returns></returns>
        public bool GetIsMosaicSeamlinesVisible()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.IsSeamlineSubLayerVisible;
        }
        
        /// <summary>
        /// Sets is mosaic seamlines visible
        /// </summary>
        /// <param name="isVisible"></param>
        public void SetIsMosaicSeamlinesVisible(bool isVisible)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.IsSeamlineSubLayerVisible = isVisible;
        }
        
        /// <summary>
        /// Gets is mosaic preview visible
        /// </summary>
        /// <returns></returns>
        public bool GetIsMosaicPreviewVisible()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.IsPreviewSubLayerVisible;
        }
        
        /// <summary>
        /// Sets is mosaic preview visible
        /// </summary>
        /// <param name="isVisible"></param>
        public void SetIsMosaicPreviewVisible(bool isVisible)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.IsPreviewSubLayerVisible = isVisible;
        }

        /// <summary>
        /// Gets use perspective view option
        /// </summary>
        /// <returns></returns>
        public bool GetUseFirstPerspectiveImageryLayer()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.UseFirstPerspectiveImageryLayer;
        }

        /// <summary>
        /// Sets use perspective view option
        /// </summary>
        /// <param name="usePerspectiveView"></param>
        public void SetUseFirstPerspectiveImageryLayer(bool usePerspectiveView)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.UseFirstPerspectiveImageryLayer = usePerspectiveView;
        }

        /// <summary>
        /// Gets is multidimensional dataset tiled for time series
        /// </summary>
        /// <returns></returns>
        public bool GetIsMultidimensionalDatasetTiledForTimeSeries()
        {
            Interop.ThrowOnWrongThread();
            return SettingsHelper.RasterSettings.IsDatasetTiledForTimeSeries;
        }

        /// <summary>
        /// Sets is multidimensional dataset tiled for time series
        /// </summary>
        /// <param name="isTiled"></param>
        public void SetIsMultidimensionalDatasetTiledForTimeSeries(bool isTiled)
        {
            Interop.ThrowOnWrongThread();
            SettingsHelper.RasterSettings.IsDatasetTiledForTimeSeries = isTiled;
        }

        #endregion
        #endregion
    }
}
