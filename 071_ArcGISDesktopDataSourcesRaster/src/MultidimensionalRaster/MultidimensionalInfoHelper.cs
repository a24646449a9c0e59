/*
 * Parses a multidimensional raster's JSON description into lookup tables and answers queries about
 * its variables, dimensions and dimension values. Initialize, or InitializeAsync, which first
 * fetches the JSON for a raster or mosaic layer, calls Reset and then InitFromMdimInfo. That parse
 * fills the variable description maps, a variable-to-dimension-names map, a dimension-to-values
 * map and a bag of flags read through GetPropertyValue. IsValid becomes true only when the parse
 * runs to its end, and the query methods check it first, returning null or a sentinel otherwise.
 * Lookups in the two read-only maps ignore case; the description dictionaries use the default,
 * case-sensitive comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster
{
	internal partial class MultidimensionalInfoHelper2
    {
        /// <summary>
        /// Flags and names found during parsing, keyed by strings such as "HasRangeDimension",
        /// "RangeDimensionName", "TemplateName", "HasOneTimeValue" and "HasOneZValue"; only the
        /// keys set by InitFromMdimInfo ever appear here.
        /// </summary>
        private Dictionary<string, object> _mdimInfoProps = new Dictionary<string, object>();
        /// <summary>
        /// Variable name to its description, in parse order; a variable with a non-blank
        /// TemplateName attribute is stored under the template name instead.
        /// </summary>
        private Dictionary<string, string> _variableInfos = new Dictionary<string, string>();
        // Extended variable infos.
        private Dictionary<string, string> _variableXInfos = new Dictionary<string, string>();
        /// <summary>
        /// Root object of the deserialized JSON; it stays set even when parsing stops early, so
        /// IsValid, not this field, tells whether the maps are usable.
        /// </summary>
        private ReadOnlyDictionary<string, object> _mdimInfoJO = null;
        /// <summary>
        /// Variable name to its dimension names, compared ignoring case; variables without any
        /// named dimension have no entry.
        /// </summary>
        private ReadOnlyDictionary<string, string[]> _varToDimsMap = null;
        /// <summary>
        /// Dimension name to its parsed values, ignoring case; when several variables share a
        /// dimension, the first variable's values are kept.
        /// </summary>
        private ReadOnlyDictionary<string, DimensionValue[]> _perDimValues = null;

        public void Initialize(string mdimInfoJSONStr)
        {
            // Reset must run first because the parse appends to the description dictionaries with
            // Add, so stale entries would collide with the new ones.
            Reset();

            InitFromMdimInfo(mdimInfoJSONStr);
        }

        public async Task InitializeAsync(Layer layer)
        {
            // Other layer types return at once without calling Reset, so any earlier state and
            // IsValid value are kept.
            if (!(layer is BasicRasterLayer || layer is MosaicLayer))
                return;

            // The service query runs through the queued-task helper, and its JSON result is then
            // parsed on the caller's context by Initialize.
            var MdimInfoJSONStr = await DataSourcesRasterUtils.SafeQueuedTaskRunAsync(() =>
            { return DataSourcesRasterModule.RasterService.QueryLayerMultidimensionalInfo(layer.GetFullURI()); },
                "MultidimensionalInfoHelper", "InitializeAsync", null);

            Initialize(MdimInfoJSONStr);
        }

        public bool IsValid
        {
            get;
            private set;
        }

        public IEnumerable<string> GetVariablesList()
        {
            // Null here means "not initialized"; an initialized raster with no variables yields an
            // empty sequence rather than null.
            if (!IsValid)
                return null;

            var variables = _variableInfos;
            if (variables == null)
                return null;

            var variableNames = variables.Keys;
            if (variableNames == null)
                return null;

            return variableNames.AsEnumerable();
        }

        public IEnumerable<KeyValuePair<string, string>> GetVariableInfos(bool extended = false)
        {
            // Returns null when there are no variables at all; otherwise the plain map gives name
            // to description, and the extended map gives name to a line such as "temp [StdTime=12,
            // StdZ=5] (Temperature)".
            if (_mdimInfoJO == null || !IsValid || _variableInfos.Count == 0)
                return null;

            if (!extended)
                return _variableInfos.AsEnumerable();

            return _variableXInfos.AsEnumerable();
        }

        ///<summary>Gets the property value of the multidimensional raster.</summary>
        ///<param name="key">The key string for the property value to retrieve.</param>
        ///<returns>Property value of the given key.</returns>
        public T GetPropertyValue<T>(string key)
        {
            // Missing keys give default(T), so a flag that was never set reads as false; callers
            // cannot tell that apart from a stored false.
            T value = default(T);
            if (PortalUtils.TryGetMemberValue(_mdimInfoProps, key, out value))
                return value;

            return default(T);
        }

        public string ToTimeString(double timeValue)
        {
            // Treats the value as an OLE Automation date and formats it with the sortable "s"
            // pattern, yyyy-MM-ddTHH:mm:ss, with no time zone.
            return DateTime.FromOADate(timeValue).ToString("s");
        }

        public IEnumerable<DimensionValue> GetDimensionValues(string dimensionName, bool isRange)
        {
            if (!IsValid || string.IsNullOrEmpty(dimensionName))
                return null;

            DimensionValue[] dimValues = null;
            _perDimValues.TryGetValue(dimensionName, out dimValues);
            if (dimValues == null)
                return null;

            var resultDimValues = new List<DimensionValue>();
            // For single-value selection an empty placeholder entry is put first, so the result
            // holds one more item than the stored values; GetDimensionValuesInRange treats an
            // entry with an empty Min as "all values".
            if (!isRange)
            {
                resultDimValues.Add(new DimensionValue("", "", string.Compare(dimensionName, "StdTime", true) == 0));
            }

            resultDimValues.AddRange(dimValues);

            return resultDimValues.AsEnumerable();
        }

        public ReadOnlyCollection<DimensionValue> GetDimensionValuesExcept(string dimensionName, DimensionValue excludedValue = null)
        {
            if (!IsValid || string.IsNullOrEmpty(dimensionName))
                return null;

            DimensionValue[] dimValues = null;
            _perDimValues.TryGetValue(dimensionName, out dimValues);
            if (dimValues == null)
                return null;

            IEnumerable<DimensionValue> resultDimValues = new List<DimensionValue>(dimValues);
            if (excludedValue != null)
            {
                // Every entry for which the != comparison with excludedValue is false is dropped,
                // not just the first one.
                resultDimValues = resultDimValues.Where((dimValue) => dimValue != excludedValue)?.ToList();
            }

            // Both branches leave a List, so the cast succeeds and the caller gets a read-only
            // view of a fresh copy.
            return (resultDimValues as List<DimensionValue>)?.AsReadOnly();
        }

        public IEnumerable<DimensionValue> GetDimensionValuesFromInstant(string dimensionName, DimensionValue dimStartValue)
        {
            if (!IsValid || _perDimValues == null || string.IsNullOrEmpty(dimensionName))
                return null;

            DimensionValue[] dimValues = null;
            _perDimValues.TryGetValue(dimensionName, out dimValues);
            if (dimValues == null)
                return null;

            bool meetStartValue = false;
            var resultDimValues = new List<DimensionValue>();
            // Collects only the values strictly after the first match; for stored values [a, b, c]
            // and start b the result is [c]. A missing start or a start in last place yields null.
            foreach (var dimValue in dimValues)
            {
                if (dimValue == dimStartValue)
                    meetStartValue = true;
                else if (meetStartValue)
                    resultDimValues.Add(dimValue);
            }

            return (resultDimValues.Count == 0 ? null : resultDimValues.AsEnumerable());
        }

        public IEnumerable<DimensionValue> GetDimensionValuesInRange(string dimensionName, DimensionValue startVal, DimensionValue endVal)
        {
            if (!IsValid || string.IsNullOrEmpty(dimensionName) || startVal == null || _perDimValues == null)
                return null;

            DimensionValue[] dimValues = null;
            if (!_perDimValues.TryGetValue(dimensionName, out dimValues) || dimValues == null)
                return null;

            if (endVal == null)
            {
                // With no end value, the empty-Min placeholder from GetDimensionValues selects
                // every stored value; any other start value is returned alone.
                return string.IsNullOrEmpty(startVal.Min) ? dimValues.ToList() : new List<DimensionValue>(1) { startVal }.AsEnumerable();
            }
            if (startVal > endVal)
                return null;

            bool inRange = false;
            var resultList = new List<DimensionValue>();
            // Inclusive scan from the first match of startVal up to endVal; for [a, b, c, d] with
            // start b and end c the result is [b, c]. If startVal is never matched the list is
            // empty, and if endVal never follows it the list runs to the end.
            foreach (var dimValue in dimValues)
            {
                if (dimValue == startVal)
                    inRange = true;

                if (inRange) resultList.Add(dimValue);
                if (dimValue == endVal && inRange)
                {
                    inRange = false;
                    break;
                }
            }

            return resultList.AsEnumerable();
        }

        public IEnumerable<string> GetSupportedDimensions(string[] variableNames)
        {
            if (!IsValid || variableNames == null)
                return null;

            string[] resultDimNames = null;
            // Builds the union of dimension names over all listed variables, ignoring case and
            // keeping the first variable's order with new names appended; unknown or empty names
            // are skipped, and null comes back when none matched.
            foreach (var varName in variableNames)
            {
                string[] dimNames = null;
                if (!string.IsNullOrEmpty(varName) && _varToDimsMap.TryGetValue(varName, out dimNames))
                {
                    if (resultDimNames == null)
                        resultDimNames = dimNames;
                    else
                        resultDimNames = resultDimNames.Union(dimNames, StringComparer.OrdinalIgnoreCase).ToArray();
                }
            }

            return resultDimNames;
        }

        public IEnumerable<string> GetDimensionNames(string variableName)
        {
            if (!IsValid || _varToDimsMap == null || string.IsNullOrEmpty(variableName))
                return null;

            string[] dimNames = null;
            if (_varToDimsMap.TryGetValue(variableName, out dimNames))
                return dimNames.AsEnumerable();

            return null;
        }

        public ReadOnlyDictionary<string, string[]> GetDimensionsForAllVariables()
        {
            if (!IsValid || _varToDimsMap == null)
                return null;

            return new ReadOnlyDictionary<string, string[]>(_varToDimsMap);
        }

        public (double, double) GetFirstSliceDimensionValue(string dimensionName)
        {
            // (-999, -999) marks no result: not initialized, blank or unknown dimension name, or a
            // dimension with no values.
            if (!IsValid || string.IsNullOrWhiteSpace(dimensionName))
                return (-999, -999);

            DimensionValue[] dimValues = null;
            if (!_perDimValues.TryGetValue(dimensionName, out dimValues) || dimValues == null)
                return (-999, -999);

            var dimVal = dimValues.FirstOrDefault();
            if (dimVal == null)
                return (-999, -999);

            return (dimVal.MinDbl, dimVal.MaxDbl);
        }

        private void InitFromMdimInfo(string mdimInfoJSONStr)
        {
            try
            {
                // A JSON or deserialization failure is reported through ProcessException and
                // swallowed, leaving _mdimInfoJO null and IsValid false.
                _mdimInfoJO = new ReadOnlyDictionary<string, object>(RFxEditorUtils.CreateJsSerializer().Deserialize<Dictionary<string, object>>(mdimInfoJSONStr));
            }
            catch (Exception exp)
            {
                DataSourcesRasterUtils.ProcessException("MultidimensionalInfoHelper", "InitFromMdimInfo", exp, "");
            }
            if (_mdimInfoJO == null)
                return;

            var varToDimsMap = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            var perDimValues = new Dictionary<string, DimensionValue[]>(StringComparer.OrdinalIgnoreCase);
            ArrayList varList = null;
            // Without a "variables" array the maps stay null and IsValid stays false even though
            // the JSON parsed.
            if (!PortalUtils.TryGetMemberValue(_mdimInfoJO, "variables", out varList))
                return;

            foreach (var varItemObj in varList)
            {
                if (!(varItemObj is Dictionary<string, object> varItemJO))
                    continue;

                string varName;
                if (!PortalUtils.TryGetMemberValue(varItemJO, "name", out varName))
                    continue;

                string varDesc;
                PortalUtils.TryGetMemberValue(varItemJO, "description", out varDesc);

                Dictionary<string, object> attributes;
                if (PortalUtils.TryGetMemberValue(varItemJO, "attributes", out attributes))
                {
                    bool bOutputWithoutVariable;
                    if (PortalUtils.TryGetMemberValue(attributes, "IsOutputWithoutVariable", out bOutputWithoutVariable))
                        _mdimInfoProps["IsOutputWithoutVariable"] = bOutputWithoutVariable;

                    string templateName;
                    if (PortalUtils.TryGetMemberValue(attributes, "TemplateName", out templateName) && !string.IsNullOrWhiteSpace(templateName))
                        _mdimInfoProps["TemplateName"] = varName = templateName;
                }

                // Add throws on a repeated variable name; that exception is outside the try block
                // and propagates out of Initialize with IsValid still false.
                _variableInfos.Add(varName, varDesc);

                var dimsStrs = "";
                ArrayList dimList;
                if (PortalUtils.TryGetMemberValue(varItemJO, "dimensions", out dimList))
                {
                    var dimNames = new List<string>();
                    foreach (var dimItemObj in dimList)
                    {
                        var dimItemJO = dimItemObj as Dictionary<string, object>;
                        if (dimItemJO == null)
                            continue;

                        string dimName;
                        if (PortalUtils.TryGetMemberValue(dimItemJO, "name", out dimName))
                            dimNames.Add(dimName);

                        // Every dimension other than StdTime, compared ignoring case, is treated
                        // as a range dimension.
                        var hasRange = string.Compare(dimName, "StdTime", true) != 0;
                        var isTime = string.Compare(dimName, "StdTime", true) == 0;
                        bool isRecurring = false;
                        if (isTime && dimItemJO.ContainsKey("recurring"))
                            PortalUtils.TryGetMemberValue(dimItemJO, "recurring", out isRecurring);

                        // Only the first range dimension met across all variables sets
                        // HasRangeDimension and RangeDimensionName; later ones are ignored.
                        if (hasRange && !_mdimInfoProps.TryGetValue("HasRangeDimension", out _))
                        {
                            _mdimInfoProps["HasRangeDimension"] = hasRange;
                            _mdimInfoProps["RangeDimensionName"] = dimName;
                        }

                        bool isCustomized;
                        if (PortalUtils.TryGetMemberValue(dimItemJO, "hasRanges", out isCustomized))
                        {
                            // The value under "hasRanges" goes to IsRangeValueInterval for range
                            // dimensions and to IsTimeValueInterval for StdTime, the last one seen
                            // winning.
                            if (hasRange)
                                _mdimInfoProps["IsRangeValueInterval"] = isCustomized;
                            else
                                _mdimInfoProps["IsTimeValueInterval"] = isCustomized;
                        }

                        IList valList;
                        if (PortalUtils.TryGetMemberValue(dimItemJO, "values", out valList) &&
                            !perDimValues.ContainsKey(dimName))
                        {
                            var dimValueList = new List<DimensionValue>();
                            // Three value shapes are read: a string gives an instant with equal
                            // min and max, an int on a recurring time dimension gives a recurring
                            // value with the dimension's interval and unit, and a two-item array
                            // gives a min/max pair. Anything else is skipped.
                            foreach (var valueObj in valList)
                            {
                                if (valueObj is string strVal)
                                    dimValueList.Add(new DimensionValue(strVal, strVal, isTime));

                                if (isRecurring && valueObj?.GetType() == typeof(int))
                                {
                                    dimItemJO.TryGetValue("interval", out var interval);
                                    PortalUtils.TryGetMemberValue(dimItemJO, "intervalUnit", out string intervalUnit);
                                    dimValueList.Add(new DimensionValue(Convert.ToInt32(valueObj), Convert.ToDouble(interval),
                                        intervalUnit));
                                }

                                if (valueObj is ArrayList strValList && strValList.Count == 2)
                                    dimValueList.Add(new DimensionValue(strValList[0] as string, strValList[1] as string, isTime));
                            }

                            var dimValues = dimValueList.ToArray();
                            var isSingleValue = (dimValues.Length == 1);
                            string propKeyStr = isTime ? "HasOneTimeValue" : "HasOneZValue";
                            // Rewritten for each newly seen dimension, so with several time or Z
                            // dimensions the flag reflects the last one stored.
                            _mdimInfoProps[propKeyStr] = isSingleValue;
                            perDimValues.Add(dimName, dimValues);
                        }

                        if (!string.IsNullOrEmpty(dimsStrs))
                            dimsStrs += ", ";

                        // The count is the raw length of the JSON values array, counted even when
                        // the dimension's values were already stored or some items were skipped.
                        dimsStrs += $"{dimName}={(valList == null ? 0 : valList.Count)}";
                    }

                    _variableXInfos.Add(varName, string.Format("{0} [{1}] ({2})", varName, dimsStrs, varDesc));

                    // Add also throws on a repeated name here, since this map ignores case while
                    // _variableInfos does not.
                    if (dimNames.Count > 0)
                        varToDimsMap.Add(varName, dimNames.ToArray());
                }
            }

            // The maps are published and IsValid set only after every variable has parsed, so
            // readers never see a half-built state.
            _varToDimsMap = new ReadOnlyDictionary<string, string[]>(varToDimsMap);
            _perDimValues = new ReadOnlyDictionary<string, DimensionValue[]>(perDimValues);
            IsValid = true;
        }

        private void Reset()
        {
            // The mutable dictionaries are cleared in place, while the read-only maps are dropped
            // and rebuilt by the next parse.
            _variableInfos?.Clear();
            _mdimInfoProps?.Clear();
            _variableXInfos?.Clear();

            _perDimValues = null;
            _varToDimsMap = null;
            _mdimInfoJO = null;
            IsValid = false;
        }
    }
}
