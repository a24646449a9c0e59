/*
 * Evaluates one of thirteen transform curves over a range of input values, rescales each result
 * onto a target scale, and converts transform IDs and names between English and localized text.
 * GetTransformCurve stores the scale, then for each evenly spaced sample builds a fresh
 * ThresholdInfo, fills it with InitFunctionParameters (which asks GetFunctionLimit for a magnitude
 * cap), and calls the matching ComputeFunctionValue_ method. Each compute method works out the raw
 * value and the curve's bounds over the threshold range, and every one ends in ApplyThresholds,
 * which does the scaling and applies the low and high cuts. Exponential, Logarithm and Power also
 * cap values that run toward infinity with UpdateFuncLimitRef. The scale is instance state, so
 * SetScaleValues must run before any compute method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// Holds the target scale in _fromScale and _toScale as instance state, so each
    /// ComputeFunctionValue_ method and ApplyThresholds use whatever scale the last SetScaleValues
    /// call left. Before any call both are 0, which makes difScales 0 in the capping steps.
    /// </summary>
    class TransformUtil
    {
        /// <summary>
        /// Mutable state shared by InitFunctionParameters, one ComputeFunctionValue_ method and
        /// ApplyThresholds for a single input value. The compute methods overwrite lVal, hVal,
        /// lowCut, the bounds and several flags, so reusing an instance would start the next
        /// evaluation from already modified values; GetTransformCurve builds a new one for each
        /// sample.
        /// </summary>
        public class ThresholdInfo
        {
            /// <summary>
            /// Read only when bLowCutNodata is set: true sends inputs at or below lowCut to NaN,
            /// false only inputs strictly below it.
            /// </summary>
            public bool bLowCutNodataInclusive { get; set; }
            /// <summary>
            /// When set, ApplyThresholds replaces the value of any input below lowCutDef with the
            /// low default value the compute method passes in.
            /// </summary>
            public bool bLowCutDefault { get; set; }
            /// <summary>
            /// When set, inputs above highCutDef take the high default value the compute method
            /// passes in.
            /// </summary>
            public bool bHighCutDefault { get; set; }
            /// <summary>
            /// When set, inputs below lowCut (or at it, when inclusive) become NaN after scaling.
            /// </summary>
            public bool bLowCutNodata { get; set; }
            /// <summary>
            /// When set, inputs above highCut become NaN after scaling.
            /// </summary>
            public bool bHighCutNodata { get; set; }
            /// <summary>
            /// When set, inputs below lowCut take lowCutVal; this stage runs last in
            /// ApplyThresholds.
            /// </summary>
            public bool bLowCutValue { get; set; }
            /// <summary>
            /// When set, inputs above highCut take highCutVal.
            /// </summary>
            public bool bHighCutValue { get; set; }
            /// <summary>
            /// Whether the low cut is switched on; Small reads it when moving lowCut to 0.
            /// </summary>
            public bool bLowCut { get; set; }
            public bool bHighCut { get; set; }
            /// <summary>
            /// Whether ApplyThresholds maps values onto the scale. Compute methods clear it when no
            /// usable bounds exist, and ApplyThresholds clears it when funcMin equals funcMax.
            /// </summary>
            public bool bScaleIt { get; set; }
            /// <summary>
            /// Data minimum, set by GetTransformCurve; several compute methods compare the
            /// threshold ends against it and MaxValue.
            /// </summary>
            public double MinValue { get; set; }
            public double MaxValue { get; set; }
            /// <summary>
            /// Function-value bounds that ApplyThresholds maps onto _fromScale and _toScale;
            /// InitFunctionParameters starts them at 0 and 1.
            /// </summary>
            public double funcMin { get; set; }
            public double funcMax { get; set; }
            /// <summary>
            /// Input positions past which the default cut values apply; they start equal to lowCut
            /// and highCut.
            /// </summary>
            public double lowCutDef { get; set; }
            public double highCutDef { get; set; }
            /// <summary>
            /// Replacement outputs for inputs beyond lowCut and highCut when bLowCutValue or
            /// bHighCutValue is set.
            /// </summary>
            public double lowCutVal { get; set; }
            public double highCutVal { get; set; }
            /// <summary>
            /// Cut positions in input units; Small, Large, Logarithm and Power may move lowCut to 0
            /// or to inputShift.
            /// </summary>
            public double lowCut { get; set; }
            public double highCut { get; set; }
            /// <summary>
            /// Ends of the threshold range, the cut positions or the data range; Gaussian, Near and
            /// SymmetricLinear replace them with curve values, and the shifted functions measure
            /// them from inputShift.
            /// </summary>
            public double lVal { get; set; }
            public double hVal { get; set; }
            /// <summary>
            /// Magnitude cap from GetFunctionLimit that Exponential, Logarithm and Power pass to
            /// UpdateFuncLimitRef.
            /// </summary>
            public double limit { get; set; }
        };

        /// <summary>
        /// Scale value that funcMin maps to; also the plateau output Linear and SymmetricLinear use
        /// when a range misses the rising part of the curve.
        /// </summary>
        private double _fromScale
        {
            get; set;
        }

        /// <summary>
        /// Scale value that funcMax maps to; the difference to _fromScale also sets difScales in
        /// the capping methods.
        /// </summary>
        private double _toScale
        {
            get; set;
        }

        /// <summary>
        /// Transform ID to English name; IDs 0 to 12 match the range GetTransformCurve accepts.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> _dic_ID_ENGName = new System.Collections.Generic.Dictionary<int, string>()
        {
            {0 ,"Gaussian"}, {1 ,"Small"}, {2 ,"Large"}, {3 ,"Near"},
            {4 ,"MSSmall"}, {5 ,"MSLarge"}, {6 ,"Linear"}, {7 ,"SymmetricLinear"},{8 ,"Exponential"},
            {9 ,"Logarithm"}, {10 ,"Power"}, {11 ,"LogisticGrowth"}, {12 ,"LogisticDecay"}
        };

        /// <summary>
        /// Same IDs mapped to localized display strings from the resources; GetTransformName reads
        /// this table by default.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> _dic_ID_LCName = new System.Collections.Generic.Dictionary<int, string>()
        {
            {0 ,LocalResources.SaModelsResources.ContFuncGaussian}, { 1 ,LocalResources.SaModelsResources.ContFuncSmall}, { 2 ,LocalResources.SaModelsResources.ContFuncLarge}, { 3 ,LocalResources.SaModelsResources.ContFuncNear},
            { 4 ,LocalResources.SaModelsResources.ContFuncMSSmall}, { 5 ,LocalResources.SaModelsResources.ContFuncMSLarge}, { 6 ,LocalResources.SaModelsResources.ContFuncLinear}, { 7 ,LocalResources.SaModelsResources.ContFuncSymLinear},
            { 8 ,LocalResources.SaModelsResources.ContFuncExpo}, { 9 ,LocalResources.SaModelsResources.ContFuncLog}, { 10 ,LocalResources.SaModelsResources.ContFuncPower}, { 11 ,LocalResources.SaModelsResources.ContFuncLogGrow}, { 12 ,LocalResources.SaModelsResources.ContFuncLogDecay}
        };

        /// <summary>
        /// Localized display name to English name. Collection initializers call Add, so two
        /// resource strings with the same text would make constructing TransformUtil throw
        /// ArgumentException.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> _dic_LCName_ENGName = new System.Collections.Generic.Dictionary<string, string>()
        {
            {LocalResources.SaModelsResources.ContFuncGaussian, "Gaussian"}, { LocalResources.SaModelsResources.ContFuncSmall, "Small"}, { LocalResources.SaModelsResources.ContFuncLarge, "Large"}, { LocalResources.SaModelsResources.ContFuncNear, "Near"},
            { LocalResources.SaModelsResources.ContFuncMSSmall, "MSSmall"}, { LocalResources.SaModelsResources.ContFuncMSLarge, "MSLarge"}, { LocalResources.SaModelsResources.ContFuncLinear, "Linear"}, { LocalResources.SaModelsResources.ContFuncSymLinear, "SymmetricLinear"},
            { LocalResources.SaModelsResources.ContFuncExpo, "Exponential"}, { LocalResources.SaModelsResources.ContFuncLog, "Logarithm"}, { LocalResources.SaModelsResources.ContFuncPower, "Power"}, { LocalResources.SaModelsResources.ContFuncLogGrow, "LogisticGrowth"}, { LocalResources.SaModelsResources.ContFuncLogDecay, "LogisticDecay"}
        };

        /// <summary>
        /// English name to localized display name; GetAlternateTransformName tries it only after
        /// the localized-to-English lookup fails.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> _dic_ENGName_LCName = new System.Collections.Generic.Dictionary<string, string>()
        {
            {"Gaussian", LocalResources.SaModelsResources.ContFuncGaussian }, {"Small", LocalResources.SaModelsResources.ContFuncSmall }, {"Large", LocalResources.SaModelsResources.ContFuncLarge }, {"Near", LocalResources.SaModelsResources.ContFuncNear },
            {"MSSmall", LocalResources.SaModelsResources.ContFuncMSSmall }, {"MSLarge", LocalResources.SaModelsResources.ContFuncMSLarge }, {"Linear", LocalResources.SaModelsResources.ContFuncLinear }, {"SymmetricLinear", LocalResources.SaModelsResources.ContFuncSymLinear }, {"Exponential", LocalResources.SaModelsResources.ContFuncExpo },
            {"Logarithm", LocalResources.SaModelsResources.ContFuncLog }, {"Power", LocalResources.SaModelsResources.ContFuncPower }, {"LogisticGrowth", LocalResources.SaModelsResources.ContFuncLogGrow }, {"LogisticDecay", LocalResources.SaModelsResources.ContFuncLogDecay }
        };


        /// <summary>
        /// Looks id up in the localized or English table. An id outside 0 to 12 returns null rather
        /// than string.Empty, because TryGetValue assigns default to its out argument when the key
        /// is missing.
        /// </summary>
        internal string GetTransformName(int id, bool byLocale = true)
        {
            string name = string.Empty;
            if (byLocale)
            {
                _dic_ID_LCName.TryGetValue(id, out name);

            }
            else
            {
                _dic_ID_ENGName.TryGetValue(id, out name);
            }
            return name;
        }

        /// <summary>
        /// Returns the English name for a localized one, otherwise the localized name for an
        /// English one. The first table is tried first, so a localized string that equals an
        /// English name maps to the English side. A name in neither table returns null, since the
        /// second TryGetValue writes null to altname and the initial copy of name never survives.
        /// </summary>
        internal string GetAlternateTransformName(string name)
        {
            string altname = name;
            if (!_dic_LCName_ENGName.TryGetValue(name, out altname))
            {
                _dic_ENGName_LCName.TryGetValue(name, out altname);
            }
            return altname;
        }

        /// <summary>
        /// Straight-line map taking fromMin to toMin and fromMax to toMax, extrapolating outside
        /// that span. Example: 0..10 onto 1..9 gives slope 0.8 and intercept 1, so v = 5 maps to 5.
        /// A zero-width source span returns toMin for every v instead of dividing by zero.
        /// </summary>
        internal double LinearTransform(double v, double fromMin, double fromMax, double toMin, double toMax)
        {
            if (fromMin == fromMax)
            {
                return toMin;
            }
            double slope = (toMin - toMax) / (fromMin - fromMax);
            double intercept = toMin - slope * fromMin;
            return slope * v + intercept;
        }

        /// <summary>
        /// Stores the target scale read by ApplyThresholds, by Linear and SymmetricLinear for
        /// out-of-range plateaus, and by the capping steps through difScales. It must run before
        /// any ComputeFunctionValue_ call; GetTransformCurve calls it itself.
        /// </summary>
        internal void SetScaleValues(double fromScale, double toScale)
        {
            _fromScale = fromScale;
            _toScale = toScale;
        }

        /// <summary>
        /// Samples the chosen transform at nSamples evenly spaced inputs for plotting and returns
        /// inputs, outputs and 20 tick indices. lowerLimit and upperLimit are the cut positions,
        /// belowLimit and aboveLimit their replacement values, and enableUpdate holds four inverted
        /// switches read by InitFunctionParameters. funcParam3 is read only by the two logistic
        /// functions. Returns null for fewer than 2 samples, an ID outside 0 to 12, or a null or
        /// short enableUpdate.
        /// </summary>
        internal System.Tuple<double[], double[], int[]> GetTransformCurve(int funcID, int nSamples, double dataMin, double dataMax, double dataMean, double dataStdv, double fromScale,
            double toScale, double funcParam1, double funcParam2, double funcParam3, double lowerLimit, double belowLimit, double upperLimit, double aboveLimit, bool[] enableUpdate)
        {            
            //sanity checks
            if (nSamples < 2 || funcID < 0 || funcID > 12)
            {
                return null;  //invalid number of samples or function ID
            }

            SetScaleValues(fromScale, toScale);

            // funcID is known to lie in 0 to 12 here. If the cast gives a value none of the
            // branches below matches, outVals[i] keeps its default of 0.
            SuitabilityParameters.XForm xform = (SuitabilityParameters.XForm)funcID;

            // The sampled span covers both the data range and the cut positions, so cuts outside
            // the data still appear on the curve. Example: dataMin 0, dataMax 100, lowerLimit -20,
            // upperLimit 80 and 13 samples give startVal -20 and step 10, so inputs run -20, -10,
            // ..., 100.
            double startVal = Math.Min(dataMin, lowerLimit);
            double step = (Math.Max(dataMax, upperLimit) - startVal) / (nSamples - 1);

            double[] inVals = new double[nSamples];
            double[] outVals = new double[nSamples];
            // Indices of the first samples at or above dataMin and dataMax; -1 until found.
            int minDataInd = -1;
            int maxDataInd = -1;
            for (int i = 0; i < nSamples; ++i)
            {
                // A new ThresholdInfo for every sample, because each compute method rewrites its
                // ends, cuts and bounds while evaluating one input.
                TransformUtil.ThresholdInfo thresholdInfo = new TransformUtil.ThresholdInfo();
                // InitFunctionParameters does not set these two members, and Small, Large,
                // Gaussian, Near and Power read them, so they are filled here first.
                thresholdInfo.MinValue = dataMin;
                thresholdInfo.MaxValue = dataMax;
                
                //sanity check
                if (!InitFunctionParameters(funcID, lowerLimit, belowLimit, upperLimit, aboveLimit, thresholdInfo, dataMin, dataMax, funcParam1, funcParam2, enableUpdate))
                {
                    // The enableUpdate check gives the same answer on every pass, so a bad array
                    // returns null on the first sample.
                    return null;
                }

                // Each input is computed from startVal and i rather than by adding step
                // repeatedly, so rounding error does not build up along the curve.
                inVals[i] = startVal + i * step;
                // Each branch passes funcParam1 and funcParam2 as that function's own two
                // parameters; the MS functions also receive dataMean and dataStdv and the logistic
                // ones funcParam3.
                if (xform == SuitabilityParameters.XForm.Small)
                {                    
                    outVals[i] = ComputeFunctionValue_Small(thresholdInfo, inVals[i], funcParam1, funcParam2);
                }
                else if (xform == SuitabilityParameters.XForm.Large)
                {
                    outVals[i] = ComputeFunctionValue_Large(thresholdInfo, inVals[i], funcParam1, funcParam2);
                }
                else if (xform == SuitabilityParameters.XForm.MSSmall)
                {
                    outVals[i] = ComputeFunctionValue_MSSmall(thresholdInfo, inVals[i], funcParam1, funcParam2, dataMean, dataStdv);
                }
                else if (xform == SuitabilityParameters.XForm.MSLarge)
                {                    
                    outVals[i] = ComputeFunctionValue_MSLarge(thresholdInfo, inVals[i], funcParam1, funcParam2, dataMean, dataStdv);
                }
                else if (xform == SuitabilityParameters.XForm.Gaussian)
                {
                    outVals[i] = ComputeFunctionValue_Gaussian(thresholdInfo, inVals[i], funcParam1, funcParam2);
                }
                else if (xform == SuitabilityParameters.XForm.Near)
                {
                    outVals[i] = ComputeFunctionValue_Near(thresholdInfo, inVals[i], funcParam1, funcParam2);
                }
                else if (xform == SuitabilityParameters.XForm.Linear)
                {
                    outVals[i] = ComputeFunctionValue_Linear(thresholdInfo, inVals[i], funcParam1, funcParam2);
                }
                else if (xform == SuitabilityParameters.XForm.Symmetric_Linear)
                {
                    outVals[i] = ComputeFunctionValue_SymmetricLinear(thresholdInfo, inVals[i], funcParam1, funcParam2);
                }
                else if (xform == SuitabilityParameters.XForm.Exponential)
                {
                    outVals[i] = ComputeFunctionValue_Exponential(thresholdInfo, inVals[i], funcParam1, funcParam2);
                }
                else if (xform == SuitabilityParameters.XForm.Logarithm)
                {
                    outVals[i] = ComputeFunctionValue_Logarithm(thresholdInfo, inVals[i], funcParam1, funcParam2);
                }
                else if (xform == SuitabilityParameters.XForm.Power)
                {
                    outVals[i] = ComputeFunctionValue_Power(thresholdInfo, inVals[i], funcParam1, funcParam2);
                }
                else if (xform == SuitabilityParameters.XForm.Logistic_Growth)
                {
                    outVals[i] = ComputeFunctionValue_LogisticGrowth(thresholdInfo, inVals[i], funcParam1, funcParam2, funcParam3);
                }
                else if (xform == SuitabilityParameters.XForm.Logistic_Decay)
                {
                    outVals[i] = ComputeFunctionValue_LogisticDecay(thresholdInfo, inVals[i], funcParam1, funcParam2, funcParam3);
                }

                // minDataInd becomes the first sample at or above dataMin and maxDataInd the first
                // at or above dataMax; later samples leave them unchanged.
                if (minDataInd < 0 && inVals[i] >= dataMin)
                {
                    minDataInd = i;
                }
                if (maxDataInd < 0 && inVals[i] >= dataMax)
                {
                    maxDataInd = i;
                }
            }

            // Rounding can leave the last sample a little below dataMax, so the last index serves
            // as the data end when no sample reached it.
            if (maxDataInd < 0)
            {
                maxDataInd = nSamples - 1;
            }

            // Twenty tick indices spread evenly from minDataInd to maxDataInd. Example: data
            // indices 10 to 90 give dataStep 81 / 20 = 4 and ticks 10, 14, ..., 86. With fewer
            // than 20 samples inside the data span, integer division makes dataStep 0 and every
            // tick equals minDataInd.
            int ticks = 20;
            int dataStep = (maxDataInd - minDataInd + 1) / ticks;
            int[] ticksArr = new int[ticks];
            for (int i = minDataInd, idx = 0; i <= maxDataInd && idx < ticks; ++idx)
            {
                ticksArr[idx] = i;
                i += dataStep;
            }
            return new Tuple<double[], double[], int[]>(inVals, outVals, ticksArr);
        }

        /// <summary>
        /// Fills threshInfo from the cut settings and data range before a compute method runs. Each
        /// enableUpdate entry is inverted: false at index 0 or 2 turns the low or high cut on, and
        /// false at index 1 or 3 makes that cut replace outputs with lowCutVal or highCutVal.
        /// Returns false, leaving threshInfo untouched, when enableUpdate is null or has fewer than
        /// 4 entries.
        /// </summary>
        internal bool InitFunctionParameters(int funcID, double lowCut, double lowCutVal, double highCut, double highCutVal, TransformUtil.ThresholdInfo threshInfo, double min, double max, double xfmParam1, double xfmParam2, bool[] enableUpdate)
        {
            if (enableUpdate == null)
            {
                return false;
            }
            if (enableUpdate.Length < 4)
            {
                return false;
            }

            bool lowCutEnabled = !enableUpdate[0];
            // With the low cut off, the low end of the threshold range falls back to the data
            // minimum; the high end does the same with the data maximum.
            double lVal = lowCutEnabled ? lowCut : min;
            bool bLowCutNoData = !enableUpdate[1];

            bool highCutEnabled = !enableUpdate[2];
            double hVal = highCutEnabled ? highCut : max;
            bool bHighCutNoData = !enableUpdate[3];
            bool bLowCutNoDataInclusive = true;

            bool bLowCutLVal = false;
            bool bHighCutLVal = false;
            bool bLowCutNoDataVal = false;
            bool bHighCutNoDataVal = false;
            bool bLowCutDefault = false;
            bool bHighCutDefault = false;

            // A cut with its replacement switch on sends inputs below lowCut to lowCutVal.
            // Otherwise an enabled cut above the data minimum becomes a default cut, where
            // ApplyThresholds substitutes the compute method's bound value; a cut at or below the
            // minimum sets neither flag. Example: min 0, lowCut 5 and enableUpdate of false, true
            // gives bLowCutDefault.
            if (bLowCutNoData && lowCutEnabled)
            {
                bLowCutLVal = true;
            }
            else if (lowCutEnabled && lowCut > min)
            {
                bLowCutDefault = true;
            }

            // The high side mirrors this, with a default cut only when highCut lies below the data
            // maximum.
            if (bHighCutNoData && highCutEnabled)
            {
                bHighCutLVal = true;
            }
            else if (highCutEnabled && highCut < max)
            {
                bHighCutDefault = true;
            }

            // The default cuts start at the cut positions; Exponential, Logarithm and Power may
            // move them to where the curve meets its cap.
            double lowCutDef = lowCut;
            double highCutDef = highCut;
            // GetFunctionLimit receives lVal and hVal after the fallback to the data range, so a
            // switched-off cut still yields a cap from the data ends.
            double limit = GetFunctionLimit(funcID, lVal, hVal, xfmParam1, xfmParam2);
            // Bounds start at 0 and 1; MSSmall and MSLarge keep these for any end at or below k.
            double funcMin = 0.0;
            double funcMax = 1.0;
            bool bScaleIt = true;

            threshInfo.funcMin = funcMin;
            threshInfo.funcMax = funcMax;
            threshInfo.bLowCutNodataInclusive = bLowCutNoDataInclusive;
            threshInfo.bLowCutDefault = bLowCutDefault;
            threshInfo.bHighCutDefault = bHighCutDefault;
            // Both NoData flags start false here; Large, Logarithm and Power can switch the low
            // one on.
            threshInfo.bLowCutNodata = bLowCutNoDataVal;
            threshInfo.bHighCutNodata = bHighCutNoDataVal;
            threshInfo.bLowCutValue = bLowCutLVal;
            threshInfo.bHighCutValue = bHighCutLVal;
            threshInfo.bLowCut = lowCutEnabled;
            threshInfo.bHighCut = highCutEnabled;
            threshInfo.bScaleIt = bScaleIt;
            threshInfo.lowCutDef = lowCutDef;
            threshInfo.highCutDef = highCutDef;
            threshInfo.lowCutVal = lowCutVal;
            threshInfo.highCutVal = highCutVal;
            threshInfo.lowCut = lowCut;
            threshInfo.highCut = highCut;
            threshInfo.lVal = lVal;
            threshInfo.hVal = hVal;
            threshInfo.limit = limit;
            return true;
        }

        /// <summary>
        /// Get function limit.
        /// </summary>
        /// <returns>The function limit.</returns>
        /// <param name="funcID">Function identifier.</param>
        /// <param name="lVal">L value.</param>
        /// <param name="hVal">H value.</param>
        /// <param name="xfmParam1">Xfm param1.</param>
        /// <param name="xfmParam2">Xfm param2.</param>
        private double GetFunctionLimit(int funcID, double lVal, double hVal, double xfmParam1, double xfmParam2)
        {
            int LIMIT_METHOD_SPECIFIED = 1;
            double MAX_FLOAT_VALUE = 1.7014117331926443e+38F;
            double LARGE_FLOAT_VALUE = 10000.0;

            // All three epsilons equal MAX_FLOAT_VALUE, about 1.7e38, and negEpsilon is its
            // negative.
            double epsilon = MAX_FLOAT_VALUE;
            double epsilon2 = epsilon;
            double epsilon3 = epsilon;
            double negEpsilon = 0 - epsilon;

            // LIMIT_METHOD_SPECIFIED is 1, so limit starts at epsilon; every function except
            // Logarithm ends with this positive cap.
            double limit = (LIMIT_METHOD_SPECIFIED != 0) ? epsilon : LARGE_FLOAT_VALUE;
            double defLimitEncoded = double.MaxValue;
            // lValLogs is set from hVal, so the Logarithm test below uses the high end of the
            // threshold range.
            double lValLogs = hVal;
            double xfmParam1_logs;
            double xfmParam2_logs;

            SuitabilityParameters.XForm xform = (SuitabilityParameters.XForm)funcID;

            if (xform == SuitabilityParameters.XForm.Exponential)
            {
                limit = epsilon2;
            }
            else if (xform == SuitabilityParameters.XForm.Logarithm)
            {
                // The Logarithm cap is negative, matching a log curve that runs toward negative
                // infinity near inputShift. It stays at -MAX_FLOAT_VALUE unless both parameters
                // differ from double.MaxValue and hVal differs from double.MinValue.
                limit = negEpsilon;

                xfmParam1_logs = xfmParam1;
                xfmParam2_logs = xfmParam2;
                if (xfmParam1_logs != defLimitEncoded && xfmParam2_logs != defLimitEncoded && lValLogs != Double.MinValue)
                {
                    // aa is factor times (hVal - inputShift), the log argument at the high end.
                    // Above ln(MAX_FLOAT_VALUE), about 88.03, the cap becomes -1; above e it is
                    // -MAX_FLOAT_VALUE divided by exp(hVal) - ln(hVal); above 1 the divisor is
                    // hVal^e - ln(hVal); otherwise the cap keeps its full size.
                    double aa = xfmParam2_logs * (lValLogs - xfmParam1_logs);
                    if (aa > Math.Log(MAX_FLOAT_VALUE))
                    {
                        limit = -1.0;
                    }
                    else if (aa > 2.718281828459045)
                    {
                        limit = negEpsilon / (Math.Exp(lValLogs) - Math.Log(lValLogs));
                    }
                    else if (aa > 1.0)
                    {
                        limit = negEpsilon / (Math.Pow(lValLogs, 2.718281828459045) - Math.Log(lValLogs));
                    }
                    else
                    {
                        limit = negEpsilon;
                    }
                }
            }
            else if (xform == SuitabilityParameters.XForm.Power)
            {
                limit = epsilon3;
            }
            return limit;
        }

        /// <summary>
        /// Decreasing curve 1 / (1 + (x / midpoint)^spread). Example: midpoint 10, spread 2 give 0.5 at x = 10
        /// and 0.2 at x = 20. Because the curve decreases, funcMax comes from lVal, funcMin from
        /// hVal, and the low-cut default receives funcMax.
        /// </summary>
        internal double ComputeFunctionValue_Small(TransformUtil.ThresholdInfo threshInfo, double inValue, double midpoint, double spread)
        {
            double funcLoCutVal = 1.0 / (1.0 + Math.Pow((inValue / midpoint), spread));
            // When the low end and the data both reach 0 or below, the top bound is 1, the curve's
            // value at x = 0 for a positive spread, and a switched-off or negative low cut is
            // moved to 0.
            if (threshInfo.lVal <= 0 && threshInfo.MinValue <= 0)
            {
                if (!(threshInfo.bLowCut) || threshInfo.lowCut < 0)
                {
                    threshInfo.lowCut = 0;
                }
                if (threshInfo.lowCut == 0)
                {
                    // Inputs at or below 0 are forced to 1; with a positive midpoint, a negative
                    // ratio and a fractional spread would make Math.Pow return NaN.
                    funcLoCutVal = (inValue <= 0) ? 1 : funcLoCutVal;
                    // An existing NoData low cut at 0 becomes exclusive, so an input of exactly 0
                    // keeps its value of 1 instead of turning NaN.
                    if (threshInfo.bLowCutNodata)
                    {
                        threshInfo.bLowCutNodataInclusive = false;
                    }
                }
                threshInfo.funcMax = 1.0;
            }
            else
            {
                // Otherwise the top is the curve at lVal. Example: midpoint 10, spread 2, lVal 5
                // gives 1 / (1 + 0.25) = 0.8.
                threshInfo.funcMax = 1.0 / (1.0 + Math.Pow((threshInfo.lVal / midpoint), spread));
            }

            double funcHiCutVal = threshInfo.funcMax;
            // The bottom is 0 when the high end and the data are at or below 0, else the curve at
            // hVal; hVal 20 in the same example gives 1 / (1 + 4) = 0.2.
            if (threshInfo.hVal <= 0 && threshInfo.MaxValue <= 0)
            {
                if (!(threshInfo.bLowCutNodata) || threshInfo.lowCut < 0)
                {
                    threshInfo.lowCut = 0;
                }
                threshInfo.funcMin = 0.0;
            }
            else
            {
                threshInfo.funcMin = 1.0 / (1.0 + Math.Pow((threshInfo.hVal / midpoint), spread));
            }

            double funcMinVal = threshInfo.funcMin;
            // Inputs above highCutDef receive funcMinVal, the curve's value at the high end.
            return ApplyThresholds(threshInfo, inValue, funcLoCutVal, funcHiCutVal, funcMinVal);
        }

        /// <summary>
        /// Increasing mirror of Small, 1 / (1 + (x / midpoint)^-spread). Example: midpoint 10, spread 2 give
        /// 0.8 at x = 20. When the low cut is at 0, inputs at or below 0 take 0.
        /// </summary>
        internal double ComputeFunctionValue_Large(TransformUtil.ThresholdInfo threshInfo, double inValue, double midpoint, double spread)
        {
            double funcLoCutVal = 1.0 / (1.0 + Math.Pow((inValue / midpoint), (-spread)));
            // A range reaching 0 or below is handled like Small, but the bottom becomes 0, inputs
            // at or below 0 give 0, and the low cut is reset according to bLowCutNodata rather
            // than bLowCut.
            if (threshInfo.lVal <= 0 && threshInfo.MinValue <= 0)
            {
                if (!(threshInfo.bLowCutNodata) || threshInfo.lowCut < 0)
                {
                    threshInfo.lowCut = 0;
                }
                if (threshInfo.lowCut == 0)
                {
                    funcLoCutVal = (inValue <= 0) ? 0 : funcLoCutVal;
                    if (threshInfo.bLowCutNodata)
                    {
                        threshInfo.bLowCutNodataInclusive = false;
                    }
                }
                threshInfo.funcMin = 0.0;
            }
            else
            {
                // Otherwise funcMin is the curve at lVal. Example: midpoint 10, spread 2, lVal 5
                // gives 1 / (1 + 4) = 0.2, and hVal 20 below gives funcMax 1 / (1 + 0.25) = 0.8.
                threshInfo.funcMin = 1.0 / (1.0 + Math.Pow((threshInfo.lVal / midpoint), (-spread)));
            }

            double funcMinVal = threshInfo.funcMin;
            double aa = 0.0;
            // With the high end and the data at or below 0, funcMax is 0 and the low cut becomes a
            // NoData cut at lowCut; if funcMin is also 0, ApplyThresholds sees equal bounds and
            // leaves values unscaled.
            if (threshInfo.hVal <= 0 && threshInfo.MaxValue <= 0)
            {
                if (!(threshInfo.bLowCutNodata) || threshInfo.lowCut < 0)
                {
                    threshInfo.lowCut = aa;
                }
                threshInfo.bLowCutNodata = true;
                threshInfo.funcMax = 0.0;
            }
            else
            {
                threshInfo.funcMax = 1.0 / (1.0 + Math.Pow((threshInfo.hVal / midpoint), (-spread)));
            }

            double funcHiCutVal = threshInfo.funcMax;
            // For this rising curve funcMinVal fills the low-default slot and funcHiCutVal the
            // high one, the reverse of Small.
            return ApplyThresholds(threshInfo, inValue, funcLoCutVal, funcMinVal, funcHiCutVal);
        }

        /// <summary>
        /// k = meanMultiplier * mean and aa = stdvMultiplier * stdv. The curve is aa / (x - k + aa) above k and 1 at or
        /// below it. Example: mean 50, stdv 10, meanMultiplier = stdvMultiplier = 1 give k 50, aa 10, and 0.5 at x =
        /// 60. An end at or below k leaves that bound at the value InitFunctionParameters set: 1
        /// for funcMax, 0 for funcMin.
        /// </summary>
        internal double ComputeFunctionValue_MSSmall(TransformUtil.ThresholdInfo threshInfo, double inValue, double meanMultiplier, double stdvMultiplier, double mean, double stdv)
        {
            double k = meanMultiplier * mean;
            double aa = stdvMultiplier * stdv;
            double denom = (inValue - k) + aa;
            double funcLCutVal = aa / denom;
            // Inputs at or below k take 1, which also keeps the pole at x = k - aa, where denom is
            // 0, out of the curve when aa is positive.
            double funcLCutValSmall = (inValue > k) ? funcLCutVal : 1;
            // A low end above k lowers funcMax to the curve there; with k 50 and aa 10, lVal 60
            // gives 10 / 20 = 0.5.
            if (threshInfo.lVal > k)
            {
                threshInfo.funcMax = aa / (threshInfo.lVal - k + aa);
            }
            double funcHCutVal = threshInfo.funcMax;
            // A high end above k raises funcMin to the curve there; hVal 90 in the same example
            // gives 10 / 50 = 0.2.
            if (threshInfo.hVal > k)
            {
                threshInfo.funcMin = aa / (threshInfo.hVal - k + aa);
            }
            double funcMinVal = threshInfo.funcMin;

            // The falling curve sends funcMax to the low-default slot and funcMin to the high one.
            return ApplyThresholds(threshInfo, inValue, funcLCutValSmall, funcHCutVal, funcMinVal);
        }

        /// <summary>
        /// Mirror of MSSmall: 1 - aa / (x - k + aa) above k = meanMultiplier * mean and 0 at or
        /// below it, with aa = stdvMultiplier * stdv. Example: mean 50, stdv 10 and both
        /// multipliers 1 give 0.5 at x = 60 and 0.75 at x = 80. funcMin comes from lVal and funcMax
        /// from hVal only when they lie above k; otherwise they keep 0 and 1 from
        /// InitFunctionParameters.
        /// </summary>
        internal double ComputeFunctionValue_MSLarge(TransformUtil.ThresholdInfo threshInfo, double inValue, double meanMultiplier, double stdvMultiplier, double mean, double stdv)
        {
            double k = meanMultiplier * mean;
            double aa = stdvMultiplier * stdv;
            double denom = (inValue - k) + aa;
            double funcLCutVal = 1 - (aa / denom);
            double funcLCutValSmall = (inValue > k) ? funcLCutVal : 0;
            if (threshInfo.lVal > k)
            {
                threshInfo.funcMin = 1 - aa / (threshInfo.lVal - k + aa);
            }
            double funcMinVal = threshInfo.funcMin;
            if (threshInfo.hVal > k)
            {
                threshInfo.funcMax = 1 - aa / (threshInfo.hVal - k + aa);
            }
            double funcHCutVal = threshInfo.funcMax;

            // The rising curve sends funcMin to the low-default slot and funcMax to the high one.
            return ApplyThresholds(threshInfo, inValue, funcLCutValSmall, funcMinVal, funcHCutVal);
        }

        /// <summary>
        /// Gaussian curve exp(-spread * (x - midpoint)^2). Example: midpoint 5, spread 0.5 give exp(-2), about
        /// 0.135, at x = 7. lVal and hVal are overwritten with the curve values at the two ends and
        /// put in ascending order. When midpoint lies inside the range the peak is reached, so funcMax
        /// is 1. The smaller end value becomes the low-cut default and the larger the high-cut
        /// default, whichever side each came from.
        /// </summary>
        internal double ComputeFunctionValue_Gaussian(TransformUtil.ThresholdInfo threshInfo, double inValue, double midpoint, double spread)
        {
            double funcInVal = Math.Exp(-spread * ((inValue - midpoint) * (inValue - midpoint)));
            double funcMinValue = double.NaN;
            double funcMaxValue = double.NaN;
            // decreasing is 2 when midpoint lies within [lVal, hVal], so the peak of 1 is inside
            // the range; it must be computed before lVal and hVal are replaced by curve values.
            int decreasing = (threshInfo.lVal > midpoint || threshInfo.hVal < midpoint) ? 1 : 2;
            // A threshold range wholly outside the data range turns scaling off; funcMinValue and
            // funcMaxValue stay NaN, and ApplyThresholds reads them only while scaling.
            if (threshInfo.lVal > threshInfo.MaxValue || threshInfo.hVal < threshInfo.MinValue)
            {
                threshInfo.bScaleIt = false;
            }
            else
            {
                double aa = Math.Pow((threshInfo.lVal - midpoint), 2);
                // A non-finite squared distance maps that end to 0, the curve's value far from
                // midpoint.
                threshInfo.lVal = double.IsNaN(aa) || !double.IsFinite(aa) ? 0 : Math.Exp(-spread * aa);

                // Example: midpoint 5, spread 0.5, lVal 3 and hVal 9 give exp(-2), about 0.135,
                // and exp(-8), about 0.00034; the swap below orders them, and with midpoint inside
                // the range funcMax becomes 1.
                aa = Math.Pow((threshInfo.hVal - midpoint), 2);
                threshInfo.hVal = double.IsNaN(aa) || !double.IsFinite(aa) ? 0 : Math.Exp(-spread * aa);

                // diff is taken before the swap and negated with it, so afterwards it is the upper
                // minus the lower end value.
                double diff = threshInfo.hVal - threshInfo.lVal;
                if (threshInfo.lVal > threshInfo.hVal)
                {
                    aa = threshInfo.lVal;
                    threshInfo.lVal = threshInfo.hVal;
                    threshInfo.hVal = aa;
                    diff = 0 - diff;
                }
                threshInfo.funcMin = threshInfo.lVal;
                threshInfo.funcMax = decreasing == 2 ? 1 : threshInfo.hVal;
                funcMinValue = diff > 0 ? threshInfo.lVal : threshInfo.hVal;
                funcMaxValue = diff > 0 ? threshInfo.hVal : threshInfo.lVal;
            }
            return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
        }

        /// <summary>
        /// Curve 1 / (1 + spread * (x - midpoint)^2), with ends and bounds handled as in Gaussian.
        /// Example: midpoint 5, spread 1 give 0.2 at x = 7.
        /// </summary>
        internal double ComputeFunctionValue_Near(TransformUtil.ThresholdInfo threshInfo, double inValue, double midpoint, double spread)
        {
            double funcInVal = 1.0 / (1.0 + spread * Math.Pow((inValue - midpoint), 2));
            double funcMinValue = double.NaN;
            double funcMaxValue = double.NaN;
            // As in Gaussian, this flag must be taken before lVal and hVal are replaced by curve
            // values.
            int decreasing = (threshInfo.lVal > midpoint || threshInfo.hVal < midpoint) ? 1 : 2;
            if (threshInfo.lVal > threshInfo.MaxValue || threshInfo.hVal < threshInfo.MinValue)
            {
                threshInfo.bScaleIt = false;
            }
            else
            {
                double aa = Math.Pow((threshInfo.lVal - midpoint), 2);
                // Example: midpoint 5, spread 1, lVal 3 and hVal 9 give 1 / 5 = 0.2 and 1 / 17,
                // about 0.059, which the swap below puts in ascending order.
                threshInfo.lVal = double.IsNaN(aa) || !double.IsFinite(aa) ? 0 : 1.0 / (1.0 + spread * aa);

                aa = Math.Pow((threshInfo.hVal - midpoint), 2);
                threshInfo.hVal = double.IsNaN(aa) || !double.IsFinite(aa) ? 0 : 1.0 / (1.0 + spread * aa);

                double diff = threshInfo.hVal - threshInfo.lVal;
                if (threshInfo.lVal > threshInfo.hVal)
                {
                    aa = threshInfo.lVal;
                    threshInfo.lVal = threshInfo.hVal;
                    threshInfo.hVal = aa;
                    diff = 0 - diff;
                }
                threshInfo.funcMin = threshInfo.lVal;
                threshInfo.funcMax = decreasing == 2 ? 1 : threshInfo.hVal;
                funcMinValue = diff > 0 ? threshInfo.lVal : threshInfo.hVal;
                funcMaxValue = diff > 0 ? threshInfo.hVal : threshInfo.lVal;
            }
            return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
        }

        /// <summary>
        /// Ramp from 0 at minimum to 1 at maximum, clamped outside that span. maximum &lt; minimum gives a
        /// falling ramp: 1 at or below maximum and 0 at or above minimum. Example: minimum 10, maximum 30 give
        /// 0.5 at x = 20; minimum 30, maximum 10 give 0.75 at x = 15.
        /// </summary>
        internal double ComputeFunctionValue_Linear(TransformUtil.ThresholdInfo threshInfo, double inValue, double minimum, double maximum)
        {
            double funcInVal = double.NaN;
            double funcMinValue = double.NaN;
            double funcMaxValue = double.NaN;
            // The sign of maximum - minimum selects a rising or falling ramp; maximum equal to
            // minimum goes to the falling branch.
            double diff = maximum - minimum;
            if (diff > 0)
            {
                // A threshold range wholly above maximum or below minimum lies on one flat part of
                // the ramp. Both bounds become the scale end of that plateau, _toScale above and
                // _fromScale below, and the bScaleIt check further down returns that scale value
                // directly.
                if (threshInfo.lVal > maximum || threshInfo.hVal < minimum)
                {
                    threshInfo.bScaleIt = false;
                    threshInfo.funcMin = (threshInfo.funcMax = (threshInfo.lVal > maximum) ? _toScale : _fromScale);
                }
                else
                {
                    // Otherwise the ends are clipped to the ramp and mapped through it. Example:
                    // minimum 10, maximum 30, lVal 15, hVal 40 give lVal 15, hVal 30, funcMin 0.25
                    // and funcMax 1.
                    threshInfo.lVal = (threshInfo.lVal < minimum) ? minimum : threshInfo.lVal;
                    threshInfo.hVal = (threshInfo.hVal < maximum) ? threshInfo.hVal : maximum;
                    threshInfo.funcMin = (threshInfo.lVal - minimum) / diff;
                    threshInfo.funcMax = (threshInfo.hVal - minimum) / diff;

                    double aa = (inValue > maximum) ? 1.0 : (inValue - minimum) / diff;
                    funcInVal = (inValue < minimum) ? 0.0 : aa;
                }
            }
            else
            {
                // Falling ramp: a range wholly above minimum sits on the 0 plateau and maps to
                // _fromScale; one wholly below maximum sits on the 1 plateau and maps to _toScale.
                if (threshInfo.lVal > minimum || threshInfo.hVal < maximum)
                {
                    threshInfo.bScaleIt = false;
                    threshInfo.funcMin = (threshInfo.funcMax = (threshInfo.lVal > minimum ? _fromScale : _toScale));
                }
                else
                {
                    // Clipping to [maximum, minimum] puts the larger ramp value at lVal. Example:
                    // minimum 30, maximum 10, lVal 5, hVal 25 give lVal 10, hVal 25, funcMax 1 and
                    // funcMin 0.25.
                    threshInfo.lVal = (threshInfo.lVal < maximum) ? maximum : threshInfo.lVal;
                    threshInfo.hVal = (threshInfo.hVal < minimum) ? threshInfo.hVal : minimum;
                    threshInfo.funcMax = (threshInfo.lVal - minimum) / diff;
                    threshInfo.funcMin = (threshInfo.hVal - minimum) / diff;

                    double aa = (inValue < maximum) ? 1.0 : (inValue - minimum) / diff;
                    funcInVal = (inValue > minimum) ? 0.0 : aa;
                }
            }
            // Without scaling the plateau value stored in funcMin is returned, and both default
            // cuts are dropped.
            if (!(threshInfo.bScaleIt))
            {
                funcInVal = threshInfo.funcMin;
                threshInfo.bLowCutDefault = threshInfo.bHighCutDefault = false;
            }
            else
            {
                // Rising sends funcMin to the low-default slot and falling sends funcMax, so
                // inputs below lowCutDef take the ramp's value at the low end in both directions.
                funcMinValue = (diff > 0) ? threshInfo.funcMin : threshInfo.funcMax;
                funcMaxValue = (diff > 0) ? threshInfo.funcMax : threshInfo.funcMin;
            }
            return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
        }


        /// <summary>
        /// Triangle between minimum and maximum that peaks at 1 at their midpoint and is 0 outside. When
        /// maximum &lt; minimum it becomes an inverted V, 0 at the midpoint and 1 outside. Example: minimum
        /// 0, maximum 10 give 0.4 at both x = 2 and x = 8; with minimum 10, maximum 0 both give 0.6.
        /// </summary>
        internal double ComputeFunctionValue_SymmetricLinear(TransformUtil.ThresholdInfo threshInfo, double inValue, double minimum, double maximum)
        {
            double funcInVal = double.NaN;
            double funcMinValue = double.NaN;
            double funcMaxValue = double.NaN;

            double diff = maximum - minimum;
            // diffHalf is half the span, negative for an inverted V, and mid is the centre; every
            // fraction below divides by diffHalf, so its sign keeps the results positive.
            double diffHalf = 0.5 * diff;
            double range = diffHalf;
            double mid = minimum + range;

            int goodRange;
            bool bWithinScaleLimits = true;

            if (diff > 0)
            {
                double aa = (maximum - inValue) / diffHalf;
                double bb = (inValue > maximum) ? 0 : aa;
                double cc = (inValue - minimum) / diffHalf;
                double dd = (inValue < mid) ? cc : bb;
                funcInVal = (inValue < minimum) ? 0.0 : dd;

                // A threshold range off the triangle sets both bounds to _fromScale; with equal
                // bounds ApplyThresholds skips scaling and the raw curve value is returned.
                if (threshInfo.lVal > maximum || threshInfo.hVal < minimum)
                {
                    goodRange = 0;
                    threshInfo.funcMax = threshInfo.funcMin = _fromScale;
                    bWithinScaleLimits = false;
                }
                else
                {
                    // goodRange is 2 when mid lies in [lVal, hVal], so the range holds the peak;
                    // it is taken before the ends are clipped and converted.
                    goodRange = (threshInfo.lVal > mid || threshInfo.hVal < mid) ? 1 : 2;

                    threshInfo.lVal = (threshInfo.lVal < minimum) ? minimum : threshInfo.lVal;
                    threshInfo.hVal = (threshInfo.hVal < maximum) ? threshInfo.hVal : maximum;
                    // The clipped ends become their triangle values. Example: minimum 0, maximum
                    // 10, lVal 2, hVal 9 give 0.4 and 0.2, and because mid 5 lies between them
                    // funcMax becomes 1 below.
                    threshInfo.lVal = (threshInfo.lVal < mid) ? (threshInfo.lVal - minimum) / diffHalf : (maximum - threshInfo.lVal) / diffHalf;
                    threshInfo.hVal = (threshInfo.hVal < mid) ? (threshInfo.hVal - minimum) / diffHalf : (maximum - threshInfo.hVal) / diffHalf;
                }
            }
            else
            {
                double aa = (mid - inValue) / diffHalf;
                double bb = (inValue > minimum) ? 1 : aa;
                double cc = (inValue - mid) / diffHalf;
                double dd = (inValue < mid) ? cc : bb;
                funcInVal = (inValue < maximum) ? 1.0 : dd;

                // Inverted V: a range off the span sits where the curve is 1, so both bounds
                // become _toScale.
                if (threshInfo.lVal > minimum || threshInfo.hVal < maximum)
                {
                    goodRange = 0;
                    threshInfo.funcMax = threshInfo.funcMin = _toScale;
                    bWithinScaleLimits = false;
                }
                else
                {
                    goodRange = (threshInfo.lVal > mid || threshInfo.hVal < mid) ? 1 : 2;
                    threshInfo.lVal = (threshInfo.lVal < maximum) ? maximum : threshInfo.lVal;
                    threshInfo.hVal = (threshInfo.hVal < minimum) ? threshInfo.hVal : minimum;
                    // Example: minimum 10, maximum 0 (mid 5, diffHalf -5) turn lVal 2 into (2 - 5)
                    // / -5 = 0.6.
                    threshInfo.lVal = (threshInfo.lVal < mid) ? (threshInfo.lVal - mid) / diffHalf : (mid - threshInfo.lVal) / diffHalf;

                    threshInfo.hVal = (threshInfo.hVal < mid) ? (threshInfo.hVal - mid) / diffHalf : (mid - threshInfo.hVal) / diffHalf;
                }
            }
            if (bWithinScaleLimits)
            {

                // The low-default slot gets the curve value at the low end and the high-default
                // slot the value at the high end, whichever is larger; funcMin and funcMax hold
                // the same two values in order.
                funcMinValue = threshInfo.lVal;
                funcMaxValue = threshInfo.hVal;
                threshInfo.funcMin = (threshInfo.lVal < threshInfo.hVal) ? threshInfo.lVal : threshInfo.hVal;
                threshInfo.funcMax = (threshInfo.lVal < threshInfo.hVal) ? threshInfo.hVal : threshInfo.lVal;

                // A range containing mid reaches the peak of 1 on a triangle or the trough of 0 on
                // an inverted V, so that bound replaces the end value.
                if (goodRange == 2)
                {
                    if (diff > 0)
                    {
                        threshInfo.funcMax = 1.0;
                    }
                    else
                    {
                        threshInfo.funcMin = 0.0;
                    }
                }
            }
            return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
        }


        /// <summary>
        /// Exponential curve exp((x - inputShift) * baseFactor). Threshold ends and default cuts are shifted by
        /// inputShift while the bounds are computed, then shifted back before ApplyThresholds. The early
        /// returns skip the shift back. This does not change the result, because those returns turn
        /// scaling off and ApplyThresholds reads lowCutDef and highCutDef only while scaling.
        /// </summary>
        internal double ComputeFunctionValue_Exponential(TransformUtil.ThresholdInfo threshInfo, double inValue, double inputShift, double baseFactor)
        {
            double funcInVal = double.NaN;
            double funcMinValue = double.NaN;
            double funcMaxValue = double.NaN;
            double defLimitEncoded = double.MaxValue;
            double inputVal = inValue;
            double offset = 0;
            // difScales, the width of the target scale, can narrow the cap inside
            // UpdateFuncLimitRef.
            double difScales = Math.Abs(_toScale - _fromScale);
            if (inputShift != 0)
            {
                offset = inputShift;
                inputVal = inValue - offset;
            }
            // Both branches compute exp(inputVal * baseFactor); a factor of 1 only skips the
            // multiply.
            if (baseFactor == 1)
            {
                funcInVal = Math.Exp(inputVal);
            }
            else
            {
                funcInVal = Math.Exp(inputVal * baseFactor);
            }

            // From here lVal, hVal and both default cuts are measured from inputShift, the same
            // frame as inputVal.
            threshInfo.lVal -= offset;
            threshInfo.hVal -= offset;
            threshInfo.lowCutDef -= offset;
            threshInfo.highCutDef -= offset;
            // A positive baseFactor makes the curve rise, so funcMin comes from lVal; if even that
            // value is NaN or beyond the cap, scaling is turned off and the method returns at
            // once.
            if (baseFactor > 0)
            {
                threshInfo.funcMin = Math.Exp(threshInfo.lVal * baseFactor);
                double locFuncMin = threshInfo.funcMin;

                if (UpdateFuncLimitRef(ref locFuncMin, threshInfo.limit, difScales))
                {
                    threshInfo.funcMin = locFuncMin;
                    threshInfo.bScaleIt = false;
                    return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
                }
                threshInfo.funcMax = Math.Exp(threshInfo.hVal * baseFactor);
                double locFuncMax = threshInfo.funcMax;
                // When the high end exceeds the cap, funcMax is capped. highCutDef becomes the
                // shifted x at which the curve reaches the cap, ln(cap) / baseFactor, unless the user's
                // cut is lower. Example: baseFactor = 2 with a cap of 1000 gives about 3.45 above inputShift.
                if (UpdateFuncLimitRef(ref locFuncMax, threshInfo.limit, difScales) || threshInfo.bHighCutDefault)
                {
                    threshInfo.funcMax = locFuncMax;
                    defLimitEncoded = Math.Log(threshInfo.funcMax) / baseFactor;
                    threshInfo.highCutDef = threshInfo.bHighCutDefault ? (threshInfo.highCutDef < defLimitEncoded ? threshInfo.highCutDef : defLimitEncoded) : defLimitEncoded;
                    threshInfo.bHighCutDefault = true;
                    funcMaxValue = Math.Exp(threshInfo.highCutDef * baseFactor);
                    // If the curve at the chosen cut is itself beyond the cap, the capped funcMax
                    // is used instead.
                    if (UpdateFuncLimitRef(ref funcMaxValue, threshInfo.limit, difScales))
                    {
                        funcMaxValue = threshInfo.funcMax;
                    }
                }
                funcMinValue = threshInfo.funcMin;
            }
            else if (baseFactor < 0)
            {
                // A negative baseFactor makes the curve fall, so funcMin comes from hVal and
                // funcMax from lVal, both narrowed to float.
                threshInfo.funcMin = (float)Math.Exp(threshInfo.hVal * baseFactor);
                double locFuncMin = threshInfo.funcMin;

                if (UpdateFuncLimitRef(ref locFuncMin, threshInfo.limit, difScales))
                {
                    threshInfo.funcMin = locFuncMin;
                    threshInfo.bScaleIt = false;
                    return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
                }
                threshInfo.funcMax = (float)Math.Exp(threshInfo.lVal * baseFactor);
                double locFuncMax = threshInfo.funcMax;
                // The steep end is now the low one, so the low-cut default moves to ln(cap) /
                // baseFactor, the shifted x where the curve reaches the cap, unless the user's low
                // default is higher; inputs below it take funcMinValue. Example: baseFactor -2
                // with a cap of 1000 gives about -3.45.
                if (UpdateFuncLimitRef(ref locFuncMax, threshInfo.limit, difScales) || threshInfo.bLowCutDefault)
                {
                    threshInfo.funcMax = locFuncMax;
                    defLimitEncoded = Math.Log(threshInfo.funcMax) / baseFactor;
                    threshInfo.lowCutDef = threshInfo.bLowCutDefault ? (threshInfo.lowCutDef > defLimitEncoded ? threshInfo.lowCutDef : defLimitEncoded) : defLimitEncoded;
                    threshInfo.bLowCutDefault = true;
                    funcMinValue = Math.Exp(threshInfo.lowCutDef * baseFactor);
                    // If the curve at that cut is still beyond the cap, the capped funcMax is used
                    // instead.
                    if (UpdateFuncLimitRef(ref funcMinValue, threshInfo.limit, difScales))
                    {
                        funcMinValue = threshInfo.funcMax;
                    }
                }
                funcMaxValue = threshInfo.funcMin;
            }
            else
            {
                // baseFactor == 0 gives a constant curve of 1, which cannot be scaled.
                threshInfo.bScaleIt = false;
            }

            // The default cuts go back to input units before ApplyThresholds compares them with
            // inValue.
            threshInfo.lowCutDef += offset;
            threshInfo.highCutDef += offset;
            return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
        }

        /// <summary>
        /// Logarithm curve ln((x - inputShift) * factor), shifted by inputShift in the same way as Exponential.
        /// </summary>
        internal double ComputeFunctionValue_Logarithm(TransformUtil.ThresholdInfo threshInfo, double inValue, double inputShift, double factor)
        {
            double funcInVal = double.NaN;
            double funcMinValue = double.NaN;
            double funcMaxValue = double.NaN;
            double defLimitEncoded = double.MaxValue;
            double inputVal = inValue;
            // Fixed cap, about 1.7e38, used for the high end in place of threshInfo.limit.
            double MAX_FLOAT_VALUE = 1.7014117331926443e+38F;
            double offset = 0;
            double difScales = Math.Abs(_toScale - _fromScale);
            if (inputShift != 0)
            {
                offset = inputShift;
                inputVal = inValue - offset;
            }
            if (factor == 1)
            {
                funcInVal = Math.Log(inputVal);
            }
            else
            {
                funcInVal = Math.Log(inputVal * factor);
            }
            // As in Exponential, the ends and default cuts are measured from inputShift until the
            // shift back below.
            threshInfo.lVal -= offset;
            threshInfo.hVal -= offset;
            threshInfo.lowCutDef -= offset;
            threshInfo.highCutDef -= offset;
            // The log is undefined at or left of inputShift. If the whole shifted range lies there,
            // nothing can be scaled.
            if (threshInfo.hVal <= 0)
            {
                threshInfo.bScaleIt = false;
                return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
            }
            // A range crossing inputShift is clipped at 0, and an inclusive NoData cut is placed at x =
            // inputShift, so every input at or below inputShift gives NaN. An existing NoData cut that is
            // already higher is kept.
            if (threshInfo.lVal < 0)
            {
                threshInfo.lVal = 0;
                if (!threshInfo.bLowCutNodata || threshInfo.lowCut < offset)
                {
                    threshInfo.lowCut = offset;
                }
                threshInfo.bLowCutNodata = true;
                threshInfo.bLowCutNodataInclusive = true;
            }
            // A positive factor makes the log rise, so funcMax comes from hVal; funcMin starts at
            // the negative cap from GetFunctionLimit.
            if (factor > 0)
            {
                threshInfo.funcMax = (float)Math.Log(threshInfo.hVal * factor);
                threshInfo.funcMin = threshInfo.limit;
                defLimitEncoded = Math.Exp(threshInfo.funcMin) / factor;
                double locFuncMax = threshInfo.funcMax;
                // A NaN or oversized log at the high end turns scaling off, and the low end is
                // then not evaluated.
                if (UpdateFuncLimitRef(ref locFuncMax, MAX_FLOAT_VALUE, difScales))
                {
                    threshInfo.funcMax = locFuncMax;
                    threshInfo.bScaleIt = false;
                }
                else
                {
                    threshInfo.funcMin = (float)Math.Log(threshInfo.lVal * factor);
                    double locFuncMin = threshInfo.funcMin;
                    // ln(0) is negative infinity, so a low end at inputShift is caught here with bNeg
                    // and replaced by the negative cap. lowCutDef then becomes the x at which the
                    // curve equals that cap, exp(funcMin) / factor, unless the user's cut is higher.
                    if (UpdateFuncLimitRef(ref locFuncMin, threshInfo.limit, difScales, true) || threshInfo.bLowCutDefault)
                    {
                        threshInfo.funcMin = locFuncMin;
                        defLimitEncoded = Math.Exp(threshInfo.funcMin) / factor;
                        threshInfo.lowCutDef = threshInfo.bLowCutDefault ? (threshInfo.lowCutDef > defLimitEncoded ? threshInfo.lowCutDef : defLimitEncoded) : defLimitEncoded;
                        threshInfo.bLowCutDefault = true;
                        // The curve at the chosen default cut fills the low slot; if that value is
                        // itself beyond the negative cap, the capped funcMin is used.
                        funcMinValue = Math.Log(threshInfo.lowCutDef * factor);
                        if (UpdateFuncLimitRef(ref funcMinValue, threshInfo.limit, difScales, true))
                        {
                            funcMinValue = threshInfo.funcMin;
                        }
                    }
                    funcMaxValue = threshInfo.funcMax;
                }
            }
            else
            {
                // For positive inputs, the log of a zero or negative multiple is undefined, so
                // factor <= 0 disables scaling.
                threshInfo.bScaleIt = false;
            }
            // The default cuts return to input units before ApplyThresholds compares them with
            // inValue.
            threshInfo.lowCutDef += offset;
            threshInfo.highCutDef += offset;
            return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
        }

        /// <summary>
        /// Power curve (x - inputShift)^exponent. Threshold ends are shifted by inputShift first, so every zero
        /// test below refers to x = inputShift. The branches split on three things, because together they
        /// decide whether the curve is monotonic, bottoms out at zero or has a pole there: the sign
        /// of the exponent, whether it is an integer (2.0 even, 3.0 odd, 2.5 neither), and whether
        /// the shifted range straddles zero.
        /// </summary>
        internal double ComputeFunctionValue_Power(TransformUtil.ThresholdInfo threshInfo, double inValue, double inputShift, double exponent)
        {
            double funcInVal = double.NaN;
            double funcMinValue = double.NaN;
            double funcMaxValue = double.NaN;
            double defLimitEncoded = double.MaxValue;
            double defLimitEncoded2 = double.MinValue;
            double offset = 0;
            double inputVal = inValue;
            double difScales = Math.Abs(_toScale - _fromScale);

            // The cast truncates toward zero, so expIsInteger holds only for whole exponents: 2.5
            // gives 2 and is not an integer, while -3.0 gives -3, whose remainder is -1, so it
            // counts as odd.
            int intExp = (int)exponent;
            Boolean expIsInteger = intExp == exponent;
            Boolean expIsEvenInteger = expIsInteger && intExp % 2 == 0;
            Boolean expIsOddInteger = expIsInteger && !expIsEvenInteger;

            // Status codes for the negative-exponent branch; each value above THEORETICALLY_OK
            // selects a window around x = inputShift where the curve is replaced by the cap.
            int THEORETICALLY_OK = 0;
            int WIDE_THRESH_EVEN_INTEGER_EXP = 1;
            int NARROW_THRESH_EVEN_INTEGER_EXP = 2;
            int NEGATIVE_NARROW_THRESH_EVEN_INTEGER_EXP = 4;
            int EVEN_INTEGER_EXP_ZERO_CENTERED_LOW = 3;
            int NEGATIVE_EVEN_INTEGER_EXP_ZERO_CENTERED_LOW = 5;

            if (inputShift != 0)
            {
                offset = inputShift;
                inputVal = inValue - offset;
            }
            funcInVal = Math.Pow(inputVal, exponent);

            // locLVal and locHVal keep the ends before the shift for the limit calculation below.
            double locLVal = threshInfo.lVal;
            double locHVal = threshInfo.hVal;
            threshInfo.lVal -= offset;
            threshInfo.hVal -= offset;

            // True when the threshold range or the data range reaches x = inputShift from both sides.
            // For negative integer exponents this marks the pole at inputShift.
            Boolean threshLEpsilon =
              (threshInfo.lVal <= 0 || threshInfo.MinValue - offset <= 0)
                && (threshInfo.hVal >= 0 || threshInfo.MaxValue - offset >= 0);

            double limit = threshInfo.limit;
            // For exponents within [-1, 1], the limit comes from the larger absolute threshold
            // end, capped at MaxValue - inputShift, instead of from GetFunctionLimit.
            if (Math.Abs(exponent) <= 1)
            {
                locLVal = Math.Abs(locLVal + offset);
                locHVal = Math.Abs(locHVal + offset);
                limit = (locLVal > locHVal) ? locLVal : locHVal;
                if (limit > threshInfo.MaxValue - offset)
                {
                    limit = threshInfo.MaxValue - offset;
                }
            }

            // Math.Pow of a negative base with a fractional exponent is NaN. A range wholly left
            // of inputShift therefore cannot be scaled, and a range crossing inputShift is clipped there with
            // a NoData cut at inputShift.
            if (!expIsInteger)
            {   // not integer exponent
                if (threshInfo.hVal < 0)
                {
                    threshInfo.bScaleIt = false;
                    return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
                }
                if (threshInfo.lVal < 0)
                {
                    threshInfo.lVal = 0;
                    if (!threshInfo.bLowCutNodata || threshInfo.lowCut < offset)
                    {
                        threshInfo.lowCut = offset;
                    }
                    threshInfo.bLowCutNodata = true;
                    // With a positive exponent, 0^exponent is 0, so x = inputShift keeps its value. With a
                    // zero or negative exponent the result is 1 or infinite, so x = inputShift is
                    // dropped as well.
                    threshInfo.bLowCutNodataInclusive = (exponent <= 0);
                }
            }

            double locFuncMin = double.NaN;
            double locFuncMax = double.NaN;
            if (exponent > 0)
            {   // positive exponent
                // histoThreshStatus is 2 when the shifted range strictly straddles inputShift, 1
                // otherwise.
                long histoThreshStatus = (threshInfo.lVal < 0 && threshInfo.hVal > 0)
                    ? 2
                    : 1;

                // Bounds start as the curve at the two ends, narrowed to float; the branches below
                // reorder or cap them where the curve is not simply rising.
                threshInfo.funcMin = (float)Math.Pow(threshInfo.lVal, exponent);
                threshInfo.funcMax = (float)Math.Pow(threshInfo.hVal, exponent);
                // defLimitEncoded starts as limit^(1/exponent), the distance from inputShift at
                // which the curve reaches the limit (limit 100 with exponent 2 gives 10), and
                // defLimitEncoded2 mirrors it on the negative side. Both then have offset removed,
                // as do the default cuts.
                defLimitEncoded = Math.Pow(limit, 1.0 / exponent);
                defLimitEncoded2 = -defLimitEncoded - offset;
                defLimitEncoded -= offset;
                threshInfo.lowCutDef -= offset;
                threshInfo.highCutDef -= offset;

                // For exponents below 1 the cut candidates are simply the shifted ends.
                if (exponent < 1)
                {
                    defLimitEncoded2 = threshInfo.lVal;
                    defLimitEncoded = threshInfo.hVal;
                }
                if (expIsEvenInteger)
                {
                    if (histoThreshStatus == 2)
                    {
                        // A NaN or oversized value at the low end is capped; then, or when the
                        // user has a low default, lowCutDef moves to funcMin^(1/exponent) unless
                        // the user's cut is higher, and inputs below it take funcMinValue.
                        locFuncMin = threshInfo.funcMin;
                        if (UpdateFuncLimitRef(ref locFuncMin, limit, difScales)
                            || threshInfo.bLowCutDefault)
                        {
                            threshInfo.funcMin = locFuncMin;
                            defLimitEncoded2 = Math.Pow(threshInfo.funcMin, 1.0 / exponent);
                            threshInfo.lowCutDef = (threshInfo.bLowCutDefault && threshInfo.lowCutDef > defLimitEncoded2)
                                ? threshInfo.lowCutDef
                                : defLimitEncoded2;
                            threshInfo.bLowCutDefault = true;
                            funcMinValue = Math.Pow(threshInfo.lowCutDef, exponent);
                            if (UpdateFuncLimitRef(ref funcMinValue, limit, difScales))
                            {
                                funcMinValue = threshInfo.funcMin;
                            }
                        }

                        // The high end is handled the same way: highCutDef moves to
                        // funcMax^(1/exponent) unless the user's cut is lower, and inputs above it
                        // take funcMaxValue.
                        locFuncMax = threshInfo.funcMax;
                        if (UpdateFuncLimitRef(ref locFuncMax, limit, difScales)
                            || threshInfo.bHighCutDefault)
                        {
                            threshInfo.funcMax = locFuncMax;
                            defLimitEncoded = Math.Pow(threshInfo.funcMax, 1.0 / exponent);
                            threshInfo.highCutDef = (threshInfo.bHighCutDefault && threshInfo.highCutDef < defLimitEncoded)
                                ? threshInfo.highCutDef
                                : defLimitEncoded;
                            threshInfo.bHighCutDefault = true;
                            funcMaxValue = Math.Pow(threshInfo.highCutDef, exponent);
                            if (UpdateFuncLimitRef(ref funcMaxValue, limit, difScales))
                            {
                                funcMaxValue = threshInfo.funcMax;
                            }
                        }
                        // An even power over a range straddling zero bottoms out at 0 and peaks at
                        // the larger end. Example: exponent = 2 with shifted ends -3 and 2 gives 9 and
                        // 4, so funcMax is 9 and funcMin is 0.
                        threshInfo.funcMax = threshInfo.funcMax > threshInfo.funcMin
                            ? threshInfo.funcMax
                            : threshInfo.funcMin;
                        threshInfo.funcMin = 0.0;

                    }
                    else if (threshInfo.hVal < 0)
                    {
                        // Over a wholly negative range an even power decreases, so the end values
                        // swap, with lVal reused as the temporary. Example: exponent = 2 with ends -4
                        // and -1 gives funcMin 1 and funcMax 16.
                        threshInfo.lVal = threshInfo.funcMin;
                        threshInfo.funcMin = threshInfo.funcMax;
                        threshInfo.funcMax = threshInfo.lVal;

                        locFuncMin = threshInfo.funcMin;
                        if (UpdateFuncLimitRef(ref locFuncMin, limit, difScales))
                        {
                            threshInfo.funcMin = locFuncMin;
                            threshInfo.bScaleIt = false;
                        }

                        locFuncMax = threshInfo.funcMax;
                        if (UpdateFuncLimitRef(ref locFuncMax, limit, difScales)
                            || threshInfo.bLowCutDefault)
                        {
                            threshInfo.funcMax = locFuncMax;
                            defLimitEncoded = Math.Pow(threshInfo.funcMax, 1.0 / exponent);
                            threshInfo.lowCutDef = (threshInfo.bLowCutDefault && threshInfo.lowCutDef > defLimitEncoded2)
                                ? threshInfo.lowCutDef
                                : defLimitEncoded2;
                            threshInfo.bLowCutDefault = true;
                            funcMinValue = Math.Pow(threshInfo.lowCutDef, exponent);
                            if (UpdateFuncLimitRef(ref funcMinValue, limit, difScales))
                            {
                                funcMinValue = threshInfo.funcMax;
                            }
                        }
                    }
                    else
                    {
                        // A wholly non-negative range makes an even power rise: an oversized
                        // funcMin turns scaling off, otherwise an oversized funcMax sets the high
                        // default at defLimitEncoded unless the user's cut is lower.
                        locFuncMin = threshInfo.funcMin;
                        locFuncMax = threshInfo.funcMax;

                        if (UpdateFuncLimitRef(ref locFuncMin, limit, difScales))
                        {
                            threshInfo.funcMin = locFuncMin;
                            threshInfo.bScaleIt = false;
                        }
                        else if (UpdateFuncLimitRef(ref locFuncMax, limit, difScales)
                            || threshInfo.bHighCutDefault)
                        {
                            threshInfo.funcMax = locFuncMax;
                            threshInfo.highCutDef = (threshInfo.bHighCutDefault && threshInfo.highCutDef < defLimitEncoded)
                                ? threshInfo.highCutDef
                                : defLimitEncoded;
                            threshInfo.bHighCutDefault = true;
                            funcMaxValue = Math.Pow(threshInfo.highCutDef, exponent);
                            if (UpdateFuncLimitRef(ref funcMaxValue, limit, difScales))
                            {
                                funcMaxValue = threshInfo.funcMax;
                            }
                        }
                        funcMinValue = threshInfo.funcMin;
                    }
                }
                else
                { // not EVEN_INTEGER_EXP
                    // Reached only by odd exponents, because a fractional exponent has already
                    // clipped lVal to 0. The low end is negative here, and an oversized funcMin is
                    // capped and switches the low default on.
                    if (histoThreshStatus == 2)
                    {
                        locFuncMin = threshInfo.funcMin;
                        if (UpdateFuncLimitRef(ref locFuncMin, -limit, difScales))
                        {
                            threshInfo.funcMin = locFuncMin;
                            threshInfo.bLowCutDefault = true;
                        }
                        if (threshInfo.bLowCutDefault)
                        {
                            funcMinValue = Math.Pow(threshInfo.lowCutDef, exponent);
                            if (UpdateFuncLimitRef(ref funcMinValue, limit, difScales))
                            {
                                funcMinValue = threshInfo.funcMin;
                            }
                        }
                        locFuncMax = threshInfo.funcMax;
                        if (UpdateFuncLimitRef(ref locFuncMax, limit, difScales)
                            || threshInfo.bHighCutDefault)
                        {
                            threshInfo.funcMax = locFuncMax;
                            defLimitEncoded = Math.Pow(threshInfo.funcMax, 1.0 / exponent);
                            threshInfo.highCutDef = (threshInfo.bHighCutDefault && threshInfo.highCutDef < defLimitEncoded)
                                ? threshInfo.highCutDef
                                : defLimitEncoded;
                            threshInfo.bHighCutDefault = true;
                            funcMaxValue = Math.Pow(threshInfo.highCutDef, exponent);
                            if (UpdateFuncLimitRef(ref funcMaxValue, limit, difScales))
                            {
                                funcMaxValue = threshInfo.funcMax;
                            }
                        }
                    }
                    else if (threshInfo.hVal < 0)
                    {
                        // A wholly negative range: only odd exponents arrive here, since
                        // fractional ones returned earlier. An oversized funcMax turns scaling off
                        // and returns; an oversized funcMin moves the low default to
                        // funcMin^(1/exponent) unless the user's cut is higher.
                        locFuncMax = threshInfo.funcMax;

                        if (UpdateFuncLimitRef(ref locFuncMax, -limit, difScales))
                        {
                            threshInfo.funcMax = locFuncMax;
                            threshInfo.bScaleIt = false;
                            return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
                        }
                        locFuncMin = threshInfo.funcMin;

                        if (UpdateFuncLimitRef(ref locFuncMin, -limit, difScales))
                        {
                            threshInfo.funcMin = locFuncMin;
                            defLimitEncoded2 = Math.Pow(threshInfo.funcMin, 1.0 / exponent);
                            threshInfo.lowCutDef = (threshInfo.bLowCutDefault && threshInfo.lowCutDef > defLimitEncoded2)
                                ? threshInfo.lowCutDef
                                : defLimitEncoded2;
                            threshInfo.bLowCutDefault = true;
                            funcMinValue = Math.Pow(threshInfo.lowCutDef, exponent);
                            if (UpdateFuncLimitRef(ref funcMinValue, -limit, difScales))
                            {
                                funcMinValue = threshInfo.funcMax;
                            }
                        }
                        funcMaxValue = threshInfo.funcMin;
                    }
                    else
                    {
                        // A non-negative range with an odd or fractional exponent rises: an
                        // oversized funcMin returns unscaled, and an oversized funcMax moves the
                        // high default to funcMax^(1/exponent) unless the user's cut is lower.
                        locFuncMin = threshInfo.funcMin;
                        locFuncMax = threshInfo.funcMax;

                        if (UpdateFuncLimitRef(ref locFuncMin, limit, difScales))
                        {
                            threshInfo.funcMin = locFuncMin;
                            threshInfo.bScaleIt = false;
                            return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
                        }
                        if (UpdateFuncLimitRef(ref locFuncMax, limit, difScales)
                            || threshInfo.bHighCutDefault)
                        {
                            threshInfo.funcMax = locFuncMax;
                            defLimitEncoded = Math.Pow(threshInfo.funcMax, 1.0 / exponent);
                            threshInfo.highCutDef = (threshInfo.bHighCutDefault && threshInfo.highCutDef < defLimitEncoded)
                                ? threshInfo.highCutDef
                                : defLimitEncoded;
                            threshInfo.bHighCutDefault = true;
                            funcMaxValue = Math.Pow(threshInfo.highCutDef, exponent);
                            if (UpdateFuncLimitRef(ref funcMaxValue, limit, difScales))
                            {
                                funcMaxValue = threshInfo.funcMax;
                            }
                        }
                        funcMinValue = threshInfo.funcMin;
                    }
                }
                // The default cuts return to input units.
                threshInfo.lowCutDef += offset;
                threshInfo.highCutDef += offset;
            }
            else if (exponent < 0)
            { // negative exponent
                // Stays NaN unless an integer exponent has its pole at x = inputShift inside the
                // threshold or data range. In that case the final step turns an input exactly at
                // inputShift into NaN.
                double funcLoCutVal = double.NaN;
                int evenIntervalStatus = THEORETICALLY_OK;
                if (expIsInteger && threshLEpsilon)
                {
                    funcLoCutVal = (inputVal == 0) ? 1 : 0;
                }

                // Here the straddle case needs an integer exponent as well as a range strictly
                // around inputShift.
                long histoThreshStatus = expIsInteger && threshInfo.lVal < 0 && threshInfo.hVal > 0
                    ? 2
                    : 1;
                // On the positive side a negative power falls, so funcMin comes from hVal and
                // funcMax from lVal.
                threshInfo.funcMin = (float)Math.Pow(threshInfo.hVal, exponent);
                threshInfo.funcMax = (float)Math.Pow(threshInfo.lVal, exponent);

                double negLimit = -limit;
                double positLimit = limit;
                // Only the capped value is used; the returned flag is ignored. defLimitEncoded is
                // then the distance from inputShift at which the curve reaches that cap. Example: exponent =
                // -2 with a cap of 100 gives 100^(-1/2) = 0.1.
                UpdateFuncLimitRef(ref positLimit, limit, difScales);
                defLimitEncoded = Math.Pow(positLimit, 1.0 / exponent);
                defLimitEncoded2 = -defLimitEncoded;

                if (expIsEvenInteger)
                {
                    // Straddling with an even exponent, the curve climbs to +infinity at
                    // inputShift from both sides. An oversized funcMin is capped, and scaling
                    // stops only if funcMax is oversized too. Otherwise the end values fill the
                    // default slots, the smaller becomes funcMin, funcMax becomes the cap, and a
                    // window status is set from the ends.
                    if (histoThreshStatus == 2)
                    {
                        locFuncMin = threshInfo.funcMin;
                        if (UpdateFuncLimitRef(ref locFuncMin, limit, difScales))
                        {
                            threshInfo.funcMin = locFuncMin;
                            locFuncMax = threshInfo.funcMax;
                            if (UpdateFuncLimitRef(ref locFuncMax, limit, difScales))
                            {
                                threshInfo.funcMax = locFuncMax;
                                threshInfo.bScaleIt = false;
                            }
                        }
                        else
                        {
                            funcMinValue = threshInfo.funcMin;
                            funcMaxValue = threshInfo.funcMax;
                            if (threshInfo.funcMin > threshInfo.funcMax)
                            {
                                threshInfo.funcMin = threshInfo.funcMax;
                            }
                            threshInfo.funcMax = positLimit;

                            if (threshInfo.hVal == 0)
                            {
                                evenIntervalStatus = WIDE_THRESH_EVEN_INTEGER_EXP;
                            }
                            else if (threshInfo.lVal == 0)
                            {
                                evenIntervalStatus = NARROW_THRESH_EVEN_INTEGER_EXP;
                            }
                            else
                            {
                                evenIntervalStatus = EVEN_INTEGER_EXP_ZERO_CENTERED_LOW;
                            }
                        }
                    }
                    else if (threshInfo.lVal < 0)
                    {
                        // A wholly negative range with an even exponent rises toward the pole, so
                        // the bounds swap with lVal as the temporary. An oversized funcMin stops
                        // scaling; an oversized funcMax is capped and selects the window just left
                        // of inputShift.
                        threshInfo.lVal = threshInfo.funcMin;
                        threshInfo.funcMin = threshInfo.funcMax;
                        threshInfo.funcMax = threshInfo.lVal;

                        locFuncMin = threshInfo.funcMin;
                        if (UpdateFuncLimitRef(ref locFuncMin, limit, difScales))
                        {
                            threshInfo.funcMin = locFuncMin;
                            threshInfo.bScaleIt = false;
                        }
                        else
                        {
                            locFuncMax = threshInfo.funcMax;
                            if (UpdateFuncLimitRef(ref locFuncMax, limit, difScales))
                            {
                                threshInfo.funcMax = locFuncMax;
                                evenIntervalStatus = WIDE_THRESH_EVEN_INTEGER_EXP;
                            }
                            funcMinValue = threshInfo.funcMin;
                            funcMaxValue = threshInfo.funcMax;
                        }
                    }
                    else
                    {
                        // A non-negative range falls away from the pole at inputShift; an
                        // oversized funcMax selects the window just right of it.
                        locFuncMin = threshInfo.funcMin;
                        if (UpdateFuncLimitRef(ref locFuncMin, limit, difScales))
                        {
                            threshInfo.funcMin = locFuncMin;
                            threshInfo.bScaleIt = false;
                        }
                        else
                        {
                            locFuncMax = threshInfo.funcMax;
                            if (UpdateFuncLimitRef(ref locFuncMax, limit, difScales))
                            {
                                threshInfo.funcMax = locFuncMax;
                                evenIntervalStatus = NARROW_THRESH_EVEN_INTEGER_EXP;
                            }
                            funcMinValue = threshInfo.funcMin;
                            funcMaxValue = threshInfo.funcMax;
                        }
                    }
                }
                else if (expIsOddInteger)
                {
                    // With an odd exponent the curve runs to -infinity just left of inputShift and
                    // +infinity just right, so a straddling range takes the two caps as bounds and
                    // a window status covering both sides.
                    if (histoThreshStatus == 2)
                    {
                        threshInfo.funcMin = negLimit;
                        threshInfo.funcMax = positLimit;
                        evenIntervalStatus = NEGATIVE_EVEN_INTEGER_EXP_ZERO_CENTERED_LOW;
                    }
                    else if (threshInfo.lVal < 0)
                    {
                        // A wholly negative range swaps the bounds. An oversized funcMin stops
                        // scaling; an oversized funcMax, checked as a negative value, selects the
                        // negative-side window.
                        threshInfo.lVal = threshInfo.funcMin;
                        threshInfo.funcMin = threshInfo.funcMax;
                        threshInfo.funcMax = threshInfo.lVal;

                        locFuncMin = threshInfo.funcMin;
                        if (UpdateFuncLimitRef(ref locFuncMin, -limit, difScales))
                        {
                            threshInfo.bScaleIt = false;
                        }
                        else
                        {
                            locFuncMax = threshInfo.funcMax;
                            if (UpdateFuncLimitRef(ref locFuncMax, -limit, difScales, true))
                            {
                                threshInfo.funcMax = locFuncMax;
                                evenIntervalStatus = NEGATIVE_NARROW_THRESH_EVEN_INTEGER_EXP;
                            }
                        }
                    }
                    else
                    {
                        // A non-negative range behaves as in the even case, falling from the pole
                        // at inputShift.
                        locFuncMin = threshInfo.funcMin;
                        locFuncMax = threshInfo.funcMax;

                        if (UpdateFuncLimitRef(ref locFuncMin, limit, difScales))
                        {
                            threshInfo.funcMin = locFuncMin;
                            threshInfo.bScaleIt = false;
                        }
                        else if (UpdateFuncLimitRef(ref locFuncMax, limit, difScales))
                        {
                            threshInfo.funcMax = locFuncMax;
                            evenIntervalStatus = NARROW_THRESH_EVEN_INTEGER_EXP;
                        }
                    }
                    funcMinValue = threshInfo.funcMin;
                    funcMaxValue = threshInfo.funcMax;
                }
                else
                { // not expIsInteger
                    // A fractional negative exponent only meets a non-negative range here, which
                    // falls from the pole; an oversized funcMax selects the right-side window.
                    locFuncMin = threshInfo.funcMin;
                    if (UpdateFuncLimitRef(ref locFuncMin, limit, difScales))
                    {
                        threshInfo.funcMin = locFuncMin;
                        threshInfo.bScaleIt = false;
                    }
                    else
                    {
                        locFuncMax = threshInfo.funcMax;
                        if (UpdateFuncLimitRef(ref locFuncMax, limit, difScales))
                        {
                            threshInfo.funcMax = locFuncMax;
                            evenIntervalStatus = NARROW_THRESH_EVEN_INTEGER_EXP;
                        }
                        funcMinValue = threshInfo.funcMin;
                        funcMaxValue = threshInfo.funcMax;
                    }
                }
                // Without scaling the raw value is returned at once and no window replacement is
                // made.
                if (!threshInfo.bScaleIt)
                {
                    return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
                }
                double locFuncLoCutVal = double.NaN;
                // Near the pole the curve is replaced by the cap. In the example above, every x
                // within 0.1 of inputShift on the flagged side gets positLimit instead of a huge value;
                // the negative-side cases get negLimit.
                if (evenIntervalStatus > THEORETICALLY_OK)
                {
                    if (evenIntervalStatus == EVEN_INTEGER_EXP_ZERO_CENTERED_LOW)
                    {
                        Boolean inLowerIntegerWindow = inputVal >= defLimitEncoded2;
                        Boolean inUpperIntegerWindow = inputVal <= defLimitEncoded;
                        locFuncLoCutVal = inLowerIntegerWindow && inUpperIntegerWindow
                            ? positLimit
                            : funcInVal;
                    }
                    else if (evenIntervalStatus == WIDE_THRESH_EVEN_INTEGER_EXP)
                    {
                        locFuncLoCutVal = inputVal >= defLimitEncoded2
                            ? positLimit
                            : funcInVal;
                    }
                    else if (evenIntervalStatus == NARROW_THRESH_EVEN_INTEGER_EXP)
                    {
                        locFuncLoCutVal = inputVal <= defLimitEncoded
                            ? positLimit
                            : funcInVal;
                    }
                    else if (evenIntervalStatus == NEGATIVE_EVEN_INTEGER_EXP_ZERO_CENTERED_LOW)
                    {
                        // For odd exponents the two sides get caps of opposite sign; an input
                        // exactly at inputShift matches neither window and keeps funcInVal, which
                        // the step below turns into NaN.
                        Boolean inIntegerWindow = inputVal >= defLimitEncoded2
                            && inputVal < 0;
                        Boolean offsetGTZ = inputVal > 0;
                        Boolean isWithinUpperWindow = inputVal <= defLimitEncoded
                            && offsetGTZ;
                        double tmp2 = isWithinUpperWindow
                            ? positLimit
                            : funcInVal;
                        locFuncLoCutVal = inIntegerWindow
                            ? negLimit
                            : tmp2;
                    }
                    else if (evenIntervalStatus == NEGATIVE_NARROW_THRESH_EVEN_INTEGER_EXP)
                    {
                        locFuncLoCutVal = inputVal >= defLimitEncoded2
                            ? negLimit
                            : funcInVal;
                    }
                    funcInVal = locFuncLoCutVal;
                }

                if (!double.IsNaN(funcLoCutVal))
                {
                    locFuncLoCutVal = inputVal == 0
                        ? double.NaN
                        : funcInVal;
                    funcInVal = locFuncLoCutVal;
                }
            }
            return ApplyThresholds(threshInfo, inValue, funcInVal, funcMinValue, funcMaxValue);
        }

        /// <summary>
        /// yMin = 100 / yInterceptPercent - 1 and rate = -ln(yMin) / ((maximum - minimum) / 2), so the curve passes
        /// yInterceptPercent at minimum, 50 midway, and 100 - yInterceptPercent at maximum. Example: minimum 0, maximum 10, yInterceptPercent 1 give
        /// yMin 99, rate about -0.919, and values 1, 50 and 99 at x = 0, 5 and 10. yInterceptPercent must lie in
        /// (0, 100) for the log to be defined. yInterceptPercent = 50 gives rate 0 and a flat 50. maximum equal to
        /// minimum leaves the rate non-finite.
        /// </summary>
        internal double ComputeFunctionValue_LogisticGrowth(TransformUtil.ThresholdInfo threshInfo, double inValue, double minimum, double maximum, double yInterceptPercent)
        {
            double funcInVal = double.NaN;
            double inputVal = inValue;
            double yMax = 100.0, yMin = 100.0 / (yInterceptPercent) - 1.0;
            // rate starts as the half-width (maximum - minimum) / 2 and then becomes -ln(yMin)
            // divided by it.
            double rate = 0.5 * (maximum + minimum);
            rate -= minimum;
            rate = 0 - Math.Log(yMin) / rate;

            // inputVal is measured from minimum, where the curve equals yInterceptPercent.
            if (minimum != 0)
            {
                inputVal = inValue - minimum;
            }
            funcInVal = yMax / (1 + yMin * Math.Exp(rate * inputVal));

            // With yInterceptPercent below 50 the curve rises, so funcMin comes from lVal and
            // funcMax from hVal; in the example above, lVal 0 and hVal 10 give 1 and 99.
            threshInfo.funcMin = yMax / (1 + yMin * Math.Exp(rate * (threshInfo.lVal - minimum)));
            threshInfo.funcMax = yMax / (1 + yMin * Math.Exp(rate * (threshInfo.hVal - minimum)));
            double funcMin = threshInfo.funcMin;
            double funcMax = threshInfo.funcMax;

            // funcMin fills the low-default slot and funcMax the high one.
            return ApplyThresholds(threshInfo, inValue, funcInVal, funcMin, funcMax);
        }

        /// <summary>
        /// Same formula as LogisticGrowth; with yInterceptPercent above 50 the curve falls. Example: minimum 0,
        /// maximum 10, yInterceptPercent 99 give 99, 50 and 1 at x = 0, 5 and 10. funcMin comes from hVal and
        /// funcMax from lVal, and the low-cut default receives funcMax.
        /// </summary>
        internal double ComputeFunctionValue_LogisticDecay(TransformUtil.ThresholdInfo threshInfo, double inValue, double minimum, double maximum, double yInterceptPercent)
        {
            double funcInVal = double.NaN;
            double inputVal = inValue;
            double yMax = 100.0, yMin = 100.0 / (yInterceptPercent) - 1.0;
            double rate = 0.5 * (maximum + minimum);
            rate -= minimum;
            rate = (0 - Math.Log(yMin)) / rate;

            if (minimum != 0)
            {
                inputVal = inValue - minimum;
            }
            funcInVal = yMax / (1 + yMin * Math.Exp(rate * inputVal));

            // Bounds are read from the opposite ends to LogisticGrowth: in the falling example,
            // hVal 10 gives funcMin 1 and lVal 0 gives funcMax 99.
            threshInfo.funcMin = yMax / (1 + yMin * Math.Exp(rate * (threshInfo.hVal - minimum)));
            threshInfo.funcMax = yMax / (1 + yMin * Math.Exp(rate * (threshInfo.lVal - minimum)));

            double funcMax = threshInfo.funcMax;
            double funcMin = threshInfo.funcMin;

            return ApplyThresholds(threshInfo, inValue, funcInVal, funcMax, funcMin);
        }

        /// <summary>
        /// UpdateFuncLimitRef updates a variable passed by reference if it is a NaN or is outside some pre-determined limit. To be used in
        /// situations where infinity, or values too far towards it, are to be avoided. Returns true if the value is updated, which
        /// may only mean that it was NaN.
        /// </summary>
        /// <param name="value">Variable is passed by reference</param>
            /// <param name="funcLimit">Function limit</param>
                /// <param name="difScales">Relates function limit to limit on suit scores</param>
                    /// <param name="bNeg">Limit value is negative</param>
                        private bool UpdateFuncLimitRef(ref double value, double funcLimit, double difScales, bool bNeg = false)
        {
            // Narrowing to float turns any value beyond float range into infinity, so such values
            // count as out of limit.
            float _value = (float)value;

            // With bNeg only negative values and NaN or infinity are checked; a finite value at or
            // above 0 is left alone.
            if (bNeg && !double.IsNaN(_value) && double.IsFinite(_value) && _value >= 0)
            {
                return false;
            }

            double funcLimitAbs = Math.Abs(funcLimit);
            // The cap is the smaller of |funcLimit| and difScales / 4 times it. Example: funcLimit
            // 1000 with scale width 9 gives AA 2250 and a cap of 1000; with width 2, AA 500 is the
            // cap. A scale width of 0 makes the cap 0, so any nonzero value is replaced.
            double AA = difScales / 4.0 * funcLimitAbs;
            double funcLimitUsed = funcLimitAbs < AA ? funcLimitAbs : AA;

            if (!double.IsNaN(_value) && double.IsFinite(_value) && Math.Abs(_value) <= funcLimitUsed)
            {
                return false;
            }

            // The replacement is the cap itself, negated when bNeg is set.
            value = bNeg ? 0 - funcLimitUsed : funcLimitUsed;
            return true;
        }

        /// <summary>
        /// Turns a raw curve value into the output in stages: the high and then the low default
        /// cuts replace the value beyond highCutDef or lowCutDef with the supplied bound values,
        /// the result is mapped linearly from [funcMin, funcMax] onto [_fromScale, _toScale], then
        /// the high NoData and replacement cuts apply, and last the low ones. Later stages win
        /// where cuts overlap. Equal funcMin and funcMax turn scaling off, and the raw value then
        /// only passes through the cuts.
        /// </summary>
        private double ApplyThresholds(TransformUtil.ThresholdInfo threshInfo, double inValue, double funcValue, double defFuncLCutVal, double defFuncHCutVal)
        {
            if (threshInfo.funcMax == threshInfo.funcMin)
            {
                threshInfo.bScaleIt = false;
            }

            double locFuncValue = funcValue;

            float LocFloatEpsilon = 1.1920929e-07F;

            if (threshInfo.bScaleIt)
            {
                if (threshInfo.bHighCutDefault)
                {
                    funcValue = locFuncValue;
                    locFuncValue = inValue > threshInfo.highCutDef
                        ? defFuncHCutVal
                        : funcValue;
                }

                if (threshInfo.bLowCutDefault)
                {
                    funcValue = locFuncValue;
                    locFuncValue = inValue < threshInfo.lowCutDef
                        ? defFuncLCutVal
                        : funcValue;
                }

                // funcMin is narrowed to float; when rounding pushed it above the original value,
                // float epsilon is taken off to move it back down.
                double aa = threshInfo.funcMin;
                float bb = (float)threshInfo.funcMin;
                threshInfo.funcMin = bb;
                if (threshInfo.funcMin > aa)
                {
                    threshInfo.funcMin = bb - LocFloatEpsilon;
                }

                // When subtracting funcMin leaves funcMax unchanged, as with funcMin 0, funcMax is
                // lowered by float epsilon.
                aa = threshInfo.funcMax - threshInfo.funcMin;
                if (aa == threshInfo.funcMax)
                {
                    threshInfo.funcMax = threshInfo.funcMax - LocFloatEpsilon;
                }

                // aa is the scale factor. Example: funcMin 0.2, funcMax 0.8 and scale 1 to 10 give
                // aa about 15, and a value of 0.5 maps to about 1 + 0.3 * 15 = 5.5.
                aa = (_toScale - _fromScale) / (threshInfo.funcMax - threshInfo.funcMin);
                string diffConverted = Convert.ToString(aa);
                // A factor of exactly 0 leaves the value unmapped.
                if (!(aa == 0 || diffConverted == "0"))
                {
                    // A reversed scale (from above to) keeps its order: the factor is negative, so
                    // funcMin maps to _fromScale and funcMax to _toScale, for every sample alike.
                    funcValue = locFuncValue;
                    locFuncValue = double.NaN;
                    // Every branch computes _fromScale + (funcValue - funcMin) * aa; the special
                    // cases only skip adding 0 or multiplying by 1.
                    if (_fromScale == 0)
                    {
                        if (diffConverted == "1")
                        {
                            locFuncValue = funcValue - threshInfo.funcMin;
                        }
                        else
                        {
                            locFuncValue = (funcValue - threshInfo.funcMin) * aa;
                        }
                    }
                    else
                    {
                        if (diffConverted == "1")
                        {
                            locFuncValue = _fromScale + (funcValue - threshInfo.funcMin);
                        }
                        else
                        {
                            locFuncValue = _fromScale + (funcValue - threshInfo.funcMin) * aa;
                        }
                    }
                }
            }

            // The cut stages compare inValue, not the scaled value, with the cut positions, so the
            // cuts work in input units.
            if (threshInfo.bHighCutNodata)
            {
                funcValue = locFuncValue;
                locFuncValue = inValue > threshInfo.highCut
                    ? double.NaN
                    : funcValue;
            }
            if (threshInfo.bHighCutValue)
            {
                funcValue = locFuncValue;
                locFuncValue = inValue > threshInfo.highCut
                    ? threshInfo.highCutVal
                    : funcValue;
            }

            if (threshInfo.bLowCutNodata)
            {
                funcValue = locFuncValue;
                locFuncValue = double.NaN;

                // Inclusive mode also sends a value equal to lowCut to NaN. Logarithm turns it on
                // so that x = inputShift, where the log is undefined, is dropped.
                if (threshInfo.bLowCutNodataInclusive)
                {
                    locFuncValue = inValue <= threshInfo.lowCut
                        ? double.NaN
                        : funcValue;
                }
                else
                {
                    locFuncValue = inValue < threshInfo.lowCut
                        ? double.NaN
                        : funcValue;
                }

            }
            // Run last, the low replacement value also overrides a NaN set by the low NoData stage
            // for the same input.
            if (threshInfo.bLowCutValue)
            {
                funcValue = locFuncValue;
                locFuncValue = inValue < threshInfo.lowCut
                    ? threshInfo.lowCutVal
                    : funcValue;
            }
            return locFuncValue;
        }
    }
}
