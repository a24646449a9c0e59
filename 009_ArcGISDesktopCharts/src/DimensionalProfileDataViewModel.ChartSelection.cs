/*
 * Applies a point picked on a dimensional profile chart back to the selected raster layer, so the
 * map shows the data behind that point. For a raster that is not multidimensional, an image
 * service layer is locked to one raster through its mosaic rule. For a multidimensional raster,
 * the point is matched against the chart's data JSON and the chart's CIM metadata to build a
 * display definition of variable, range dimension and time. The rule or definition that is built
 * is cached in _mosaicRule or _mdDefinition, and a call that does not name exactly one point
 * reapplies that cached value instead.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Raster;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Charts.Ribbon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Charts
{
    internal partial class DimensionalProfileDataViewModel : ChartViewModelBase
    {
        /// <summary>
        /// objID_List holds comma-separated "a:b" items and data is the chart's JSON. Only a single
        /// non-empty item selects a new target; an empty list or several items fall through to the
        /// cached rule or definition.
        /// </summary>
        public async Task ChangeIDField(string objID_List, string data)
        {
            // Both the mosaic path and the multidimensional path need the basic raster interface,
            // so any other map member ends the call with nothing changed.
            var basicRasterLayer = SelectedMapMember as IInternalBasicRasterLayer;
            if (basicRasterLayer == null)
                return;
            // An empty objID_List splits into one empty item, which the guard lets through so the
            // cached value is reapplied; a lone item such as "2:" or ":5" ends the call.
            var objIDItems = objID_List.Split(',');
            if ((objIDItems.Count() == 1 && objIDItems[0] != string.Empty) && (string.IsNullOrEmpty(objIDItems[0].Split(':')[0]) || string.IsNullOrEmpty(objIDItems[0].Split(':')[1])))
                return;

            // A non-multidimensional raster is steered through its mosaic rule, which only an
            // image service layer exposes.
            if (!basicRasterLayer.IsMultidimensional)
            {

                CIMMosaicRule mosaicRule = null;
                var imgserv = SelectedMapMember as IInternalImageServiceLayer;
                if (imgserv == null)
                    return;

                mosaicRule = null;
                // For one item, the part after the colon becomes the LockRaster id, so "0:17"
                // locks the service to raster 17.
                if (objIDItems.Count() == 1 && objIDItems[0] != string.Empty)
                {
                    mosaicRule = await imgserv.GetMosaicRuleAsync();
                    mosaicRule.MosaicMethod = RasterMosaicMethod.LockRaster;
                    mosaicRule.LockRasterID = objIDItems[0].Split(':')[1];
                    // The edited rule is stored so that a later call with no single item can apply
                    // it again.
                    _mosaicRule = await QueuedTask.Run(() => mosaicRule);
                }
                else
                    mosaicRule = _mosaicRule;

                // The rule is null when nothing has been cached yet, and then the layer's mosaic
                // rule stays as it is.
                if (mosaicRule != null)
                    await imgserv.SetMosaicRuleAsync(mosaicRule);
            }
            else
            {
                CIMRasterMultidimensionalDisplayDefinition mdDefitnition = null;
                mdDefitnition = null;
                // In the multidimensional case, an item "x:y" means series index x and point id y;
                // "1:4" selects the point whose id is 4 in the second series.
                if (objIDItems.Count() == 1 && objIDItems[0] != string.Empty)
                {
                    if (!int.TryParse(objIDItems[0].Split(':')[0], out int xValue))
                        return;

                    if (!int.TryParse(objIDItems[0].Split(':')[1], out int yValue))
                        return;

                    // The data JSON must carry a "series" array of arrays of point dictionaries,
                    // indexed the same way as the series in the chart metadata.
                    var dict = JsonSerializer.Deserialize<Dictionary<string, object>>(data);
                    if (dict == null || !dict.TryGetValue("series", out var series))
                        return;
                    var seriesItems = JsonSerializer.Deserialize<IEnumerable<IEnumerable<Dictionary<string, object>>>>(series.ToString());
                    if (seriesItems == null)
                        return;
                    // This scans the points of series x for the one whose id equals y. Every point
                    // must have an integer "id"; the first one that does not ends the whole call,
                    // even if a match would come later.
                    var dictionaries = seriesItems.ElementAtOrDefault(xValue);
                    Dictionary<string, object> dictionary = null;
                    foreach (var dictionaryItem in dictionaries)
                    {
                        if (!dictionaryItem.TryGetValue("id", out var id))
                            return;
                        using var doc = System.Text.Json.JsonDocument.Parse(id.ToString());
                        var jsonElement = doc.RootElement;
                        if (!jsonElement.TryGetInt32(out int test))
                            return;
                        if (test == yValue)
                        {
                            dictionary = dictionaryItem;
                            break;
                        }
                    }
                    // The chart's CIM MetaData JSON describes each series, and the entry at the
                    // same index x supplies the variable name and the axis names.
                    var cc = await SelectedChart.getCIMChartAsync();
                    if (cc == null)
                        return;
                    var metadata = JsonSerializer.Deserialize<Dictionary<string, object>>(cc.MetaData);
                    if (metadata == null)
                        return;
                    if (!metadata.TryGetValue("series", out var seriesMetadata))
                        return;
                    var dictionaryMetadata = JsonSerializer.Deserialize<IEnumerable<Dictionary<string, object>>>(seriesMetadata.ToString()).ElementAtOrDefault(xValue);
                    if (!dictionaryMetadata.TryGetValue("id", out var idMetadata))
                        return;
                    // The metadata series id is split on "|". Part 1 is always the variable name;
                    // with four parts, parts 2 and 3 also carry a dimension name and a fixed
                    // value.
                    var seriesIdMetadata = idMetadata.ToString().Split("|");
                    // With two or three parts, only the variable is fixed by the series, so the
                    // point's x value alone picks the range or time slice.
                    if (seriesIdMetadata.Length == 2 || seriesIdMetadata.Length == 3)
                    {
                        mdDefitnition = new CIMRasterMultidimensionalDisplayDefinition();
                        mdDefitnition.VariableName = seriesIdMetadata[1];

                        // A point with a missing or JSON-null "x" leaves the display untouched and
                        // does not update the cache.
                        if (dictionary == null || !dictionary.TryGetValue("x", out var x))
                            return;
                        var jsonValue = (JsonElement)x;
                        if (JsonUtils.IsNull(jsonValue))
                            return;
                        // A numeric x is a value on a range dimension named by the metadata
                        // "xAxis". Min equals Max so that a single slice is chosen, and range-type
                        // additional dimensions are carried over from the current active slice.
                        if (jsonValue.ValueKind == JsonValueKind.Number)
                        {
                            dictionaryMetadata.TryGetValue("xAxis", out var xAxis);
                            mdDefitnition.RangeDimensionName = xAxis.ToString();
                            mdDefitnition.RangeDimensionValue = new CIMRange() { Min = jsonValue.GetDouble(), Max = jsonValue.GetDouble() };
                            mdDefitnition.HasRangeDimension = true;
                            var sliceInfoOrg = await basicRasterLayer.GetActiveSliceAsync();
                            mdDefitnition.AdditionalDimensionValues = sliceInfoOrg?.AdditionalDimensionValues?.Where(r => r.IsRange == true).ToArray();
                        }
                        else
                        {
                            // A non-numeric x is an object whose "$t" is milliseconds since the
                            // Unix epoch, so a "$t" of 86400000 is one day after it.
                            DateTime date = new DateTime(1970, 1, 1);
                            var ticks = jsonValue.GetProperty("$t");
                            var timeVariable = date.AddMilliseconds(ticks.GetInt64());
                            var oids = await ChartUtils.GetTimeDimension(SelectedMapMember);
                            // The layer's time dimension info reports whether its values are
                            // ranges and lists them, and the chosen slice is then snapped onto one
                            // of those values.
                            var tfd = DataSourceRasterHelper.GetDimensionInfo(basicRasterLayer.MultidimensionalInfo, oids, true);
                            if (!tfd.TryGetValue("hasRanges", out var hasRange))
                                return;
                            if (!tfd.TryGetValue("values", out var valuesOfRange))
                                return;

                            var vals = (valuesOfRange as ArrayList);
                            // If no value matches, first and second keep the current local time
                            // and that becomes the time extent.
                            DateTime first = DateTime.Now;
                            DateTime second = DateTime.Now;
                            if (bool.Parse(hasRange.ToString()) == true)
                            {
                                // Each range value is a JSON array [min, max], and the first range
                                // whose bounds include the point's time, ends included, becomes
                                // the extent.
                                foreach (var value in vals)
                                {
                                    using var rangeDoc = System.Text.Json.JsonDocument.Parse(value.ToString());
                                    jsonValue = rangeDoc.RootElement;
                                    jsonValue = jsonValue.EnumerateArray().ElementAtOrDefault(0);
                                    string minimum = jsonValue.ToString();
                                    jsonValue = rangeDoc.RootElement;
                                    jsonValue = jsonValue.EnumerateArray().ElementAtOrDefault(1);
                                    string maximum = jsonValue.ToString();
                                    if (timeVariable.Ticks >= DateTime.Parse(minimum).Ticks && timeVariable.Ticks <= DateTime.Parse(maximum).Ticks)
                                    {
                                        first = DateTime.Parse(minimum.ToString());
                                        second = DateTime.Parse(maximum.ToString());
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // For plain time values, the value with the smallest tick distance
                                // wins, and the strict comparison keeps the earlier value on a
                                // tie. With values at ticks 10, 20 and 30 and a point time at 22,
                                // the distances are 12, 2 and 8, so 20 is chosen for both ends.
                                long smallestDiff = long.MaxValue;
                                foreach (String item in vals)
                                {
                                    date = DateTime.Parse(item);
                                    if (Math.Abs(date.Ticks - timeVariable.Ticks) < smallestDiff)
                                    {
                                        date = DateTime.Parse(item);
                                        smallestDiff = Math.Abs(date.Ticks - timeVariable.Ticks);
                                        first = DateTime.Parse(item);
                                        second = DateTime.Parse(item);
                                    }
                                }

                            }
                            //time dimension
                            TimeExtent ext = new TimeExtent();
                            // Start and end must be flagged as specified for the extent to take
                            // effect; for a single value they are equal.
                            ext.StartTime = first;
                            ext.StartTimeSpecified = true;
                            ext.EndTime = second;
                            ext.EndTimeSpecified = true;
                            mdDefitnition.TimeValue = ext;

                        }

                        // Caching the definition here lets a later call with an empty selection
                        // restore this slice.
                        _mdDefinition = mdDefitnition;
                    }
                    else if (seriesIdMetadata.Length == 4)
                    {

                        // With four id parts, one dimension value comes from the series id and the
                        // other comes from the point's x value.
                        mdDefitnition = new CIMRasterMultidimensionalDisplayDefinition();
                        mdDefitnition.VariableName = seriesIdMetadata[1];
                        if (dictionary == null || !dictionary.TryGetValue("x", out var x))
                            return;
                        var jsonValue = (JsonElement)x;
                        if (JsonUtils.IsNull(jsonValue))
                            return;
                        if (jsonValue.ValueKind == JsonValueKind.Number)
                        {
                            // When x is numeric, it sets the range dimension as in the shorter id
                            // case, and time is fixed by part 3 read as an OLE Automation date,
                            // where whole days count from the OA epoch and fractions are time of
                            // day.
                            dictionaryMetadata.TryGetValue("xAxis", out var xAxis);
                            mdDefitnition.RangeDimensionName = xAxis.ToString();
                            mdDefitnition.RangeDimensionValue = new CIMRange() { Min = jsonValue.GetDouble(), Max = jsonValue.GetDouble() };
                            mdDefitnition.HasRangeDimension = true;
                            var sliceInfoOrg = await basicRasterLayer.GetActiveSliceAsync();
                            mdDefitnition.AdditionalDimensionValues = sliceInfoOrg?.AdditionalDimensionValues?.Where(r => r.IsRange == true).ToArray();
                            TimeExtent ext = new TimeExtent();
                            ext.StartTime = DateTime.FromOADate(double.Parse(seriesIdMetadata[3]));
                            ext.StartTimeSpecified = true;
                            ext.EndTime = DateTime.FromOADate(double.Parse(seriesIdMetadata[3]));
                            ext.EndTimeSpecified = true;
                            mdDefitnition.TimeValue = ext;
                        }
                        else
                        {
                            // When x is a time, part 2 names the range dimension and part 3 is its
                            // numeric value. The time is then snapped to the layer's time values
                            // exactly as in the two-part case.
                            mdDefitnition.RangeDimensionName = seriesIdMetadata[2].ToString();
                            mdDefitnition.RangeDimensionValue = new CIMRange() { Min = double.Parse(seriesIdMetadata[3]), Max = double.Parse(seriesIdMetadata[3]) };
                            mdDefitnition.HasRangeDimension = true;
                            var sliceInfoOrg = await basicRasterLayer.GetActiveSliceAsync();
                            mdDefitnition.AdditionalDimensionValues = sliceInfoOrg?.AdditionalDimensionValues?.Where(r => r.IsRange == true).ToArray();
                            DateTime date = new DateTime(1970, 1, 1);
                            var ticks = jsonValue.GetProperty("$t");
                            var timeVariable = date.AddMilliseconds(ticks.GetInt64());
                            var oids = await ChartUtils.GetTimeDimension(SelectedMapMember);
                            var tfd = DataSourceRasterHelper.GetDimensionInfo(basicRasterLayer.MultidimensionalInfo, oids, true);
                            if (!tfd.TryGetValue("hasRanges", out var hasRange))
                                return;
                            if (!tfd.TryGetValue("values", out var valuesOfRange))
                                return;

                            var vals = (valuesOfRange as ArrayList);
                            DateTime first = DateTime.Now;
                            DateTime second = DateTime.Now;
                            if (bool.Parse(hasRange.ToString()) == true)
                            {
                                foreach (var value in vals)
                                {
                                    using var rangeDoc = System.Text.Json.JsonDocument.Parse(value.ToString());
                                    jsonValue = rangeDoc.RootElement;
                                    jsonValue = jsonValue.EnumerateArray().ElementAtOrDefault(0);
                                    string minimum = jsonValue.ToString();
                                    jsonValue = rangeDoc.RootElement;
                                    jsonValue = jsonValue.EnumerateArray().ElementAtOrDefault(1);
                                    string maximum = jsonValue.ToString();
                                    if (timeVariable.Ticks >= DateTime.Parse(minimum).Ticks && timeVariable.Ticks <= DateTime.Parse(maximum).Ticks)
                                    {
                                        first = DateTime.Parse(minimum.ToString());
                                        second = DateTime.Parse(maximum.ToString());
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                long smallestDiff = long.MaxValue;
                                foreach (String item in vals)
                                {
                                    date = DateTime.Parse(item);
                                    if (Math.Abs(date.Ticks - timeVariable.Ticks) < smallestDiff)
                                    {
                                        date = DateTime.Parse(item);
                                        smallestDiff = Math.Abs(date.Ticks - timeVariable.Ticks);
                                        first = DateTime.Parse(item);
                                        second = DateTime.Parse(item);
                                    }
                                }

                            }
                            //time dimension
                            TimeExtent ext = new TimeExtent();
                            ext.StartTime = first;
                            ext.StartTimeSpecified = true;
                            ext.EndTime = second;
                            ext.EndTimeSpecified = true;
                            mdDefitnition.TimeValue = ext;
                        }

                        // Stored for reuse by calls that do not name a single point.
                        _mdDefinition = mdDefitnition;

                    }
                }
                else
                    mdDefitnition = _mdDefinition;

                // Null means neither a new definition was built nor one was cached, so the display
                // is left alone.
                if (mdDefitnition != null)
                {
                    var before = await basicRasterLayer.GetActiveSliceAsync();
                    // The variable counts as changed only if the names differ ignoring case, so
                    // "Temp" and "temp" are treated as the same variable; a missing active slice
                    // always counts as changed.
                    bool isVariableChanged = string.Compare(before?.VariableName, mdDefitnition.VariableName, true) != 0;
                    await basicRasterLayer.UpdateMultidimensionalDisplayAsync(mdDefitnition, isVariableChanged, true, true);
                    // After the layer is updated, the slice controls in the UI are refreshed to
                    // the same definition so they show the applied slice.
                    DataSourceRasterInternal.UpdateCurrentDisplaySliceUI(mdDefitnition);
                }
            }
        }
    }
}
