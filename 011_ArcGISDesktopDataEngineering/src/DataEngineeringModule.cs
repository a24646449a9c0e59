/*
 * Runs Python toolbox tools through geoprocessing to build charts and summary statistics for a map
 * member, and orders DEField items for sorting. CalculateStatsUsingTool writes a toolbox to the
 * temp folder once for each name. It then runs one tool from that toolbox with the member and text
 * arguments, and turns the outcome into a result string. PropertyComparer compares one text
 * property of two fields, either as culture-aware strings or as invariant-culture numbers, falling
 * back to string order when a value does not parse.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataEngineering.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using static ArcGIS.Desktop.DataEngineering.DEUtils;

namespace ArcGIS.Desktop.DataEngineering
{
    /// <summary>
    /// Wraps tool runs for a single map member. _result carries over between calls: CreateChart
    /// resets it, while Open only overwrites it when a message containing OUTPUT arrives.
    /// </summary>
    public class CalculateStatsUsingTool
    {
        private ArcGIS.Desktop.Mapping.MapMember _mapMember;
        private GPExecuteToolFlags _viewInHistory;
        /// <summary>
        /// Set once the current culture formats 1.5 with a comma, and never cleared afterwards.
        /// </summary>
        private bool _replaceDotByComma = false;
        private string _result = "";

        public CalculateStatsUsingTool(MapMember mapMember)
        {
            _mapMember = mapMember;
        }

        /// <summary>
        /// Writes the toolbox text for the given name to the temp folder as name.pyt, but only if
        /// that file does not exist yet, so an existing file is reused unchanged. It returns a
        /// one-item list holding pyt path, backslash, tool name; for example "ss" and "Summary"
        /// give the temp folder followed by ss.pyt\Summary. Any name other than "ss" or
        /// "temporalChart" writes an empty toolbox.
        /// </summary>
        private List<string> CreateTool(string name = "ss", string toolName = "Summary")
        {
            string temp = System.IO.Path.GetTempPath();
            string content = "";
            if (name == "ss")
                content = Resources.ss;
            // The chart toolbox declares one tool with seven parameters, in the same order that
            // CreateChart passes its values. Its execute step hands them to DEChartUtils.AddChart.
            if (name == "temporalChart")
                content = @"
import arcpy as ARCPY
class Toolbox(object):
    def __init__(self):
        self.label = ""Toolbox""
        self.alias = """"
        self.tools = [DataEngineering_ChartTool]
class DataEngineering_ChartTool(object):
    def __init__(self):
        self.label = ""DataEngineering_ChartTool""
        self.description = """"
        self.canRunInBackground = False
    def getParameterInfo(self):
        param0 = ARCPY.Parameter(displayName=""Input Features"",name=""in_features"",datatype=""GPTableView"", parameterType=""Required"", direction=""Input"")
        param1 = ARCPY.Parameter(displayName=""Fields"",name=""chart_field"",datatype=""GPString"", parameterType=""Optional"", direction=""Input"")
        param2 = ARCPY.Parameter(displayName=""Title"", name=""title"", datatype=""GPString"", parameterType=""Required"", direction=""Input"")
        param3 = ARCPY.Parameter(displayName=""typeChart"", name=""typeChart"",  datatype=""GPString"", parameterType=""Required"", direction=""Input"")
        param4 = ARCPY.Parameter(displayName=""Map"", name=""map"",  datatype=""GPString"", parameterType=""Required"", direction=""Input"") 
        param5 = ARCPY.Parameter(displayName=""Type"", name=""typeInput"",  datatype=""GPString"", parameterType=""Required"", direction=""Input"")
        param6 = ARCPY.Parameter(displayName=""uri"", name=""uri"",  datatype=""GPString"", parameterType=""Optional"", direction=""Input"")
        
        return [param0, param1, param2, param3, param4, param5, param6]
    def isLicensed(self):
        return True
    def updateParameters(self, parameters):
        return
    def updateMessages(self, parameters):
        return
    def execute(self, parameters, messages):
        import DEChartUtils as DEC
        DEC.AddChart(parameters)
        ARCPY.AddMessage(""Created Chart"")
        return
";


            string pathPyt = temp + name + ".pyt";
            if (!System.IO.File.Exists(pathPyt))
            {
                System.IO.File.WriteAllText(pathPyt, content);

            }
            string pathTool = pathPyt + "\\" + toolName;

            return new List<string>() { pathTool };


        }

        /// <summary>
        /// Returns "done" when the tool run does not fail, and an empty string when it fails or
        /// there is no map member. The toolbox file is written before the null check.
        /// </summary>
        public async Task<string> CreateChart(string name, string field, string title, string typeChart, string mapName, string typeInput, string uri = "")
        {
            if (1.5.ToString().Contains(","))
            {
                _replaceDotByComma = true;
            }
            var info = CreateTool("temporalChart", "DataEngineering_ChartTool");
            if (_mapMember == null)
                return await Task.FromResult("");
            // The order must match the tool's parameters: features, field, title, chart type, map
            // name, input type and URI.
            var arrayValue = Geoprocessing.MakeValueArray(_mapMember, field, title, typeChart, mapName, typeInput, uri);
            _result = "";
            if (!(await Geoprocessing.ExecuteToolAsync(info[0], arrayValue, null, CancellationToken.None, null, _viewInHistory)).IsFailed)
            {
                _result = "done";
            }
            return await Task.FromResult(_result);
        }
        /// <summary>
        /// Runs the Summary tool on the given fields and returns the text of the last message
        /// containing OUTPUT.
        /// </summary>
        public async Task<string> Open(string fields)
        {
            double number = 1.5;
            // Formatting 1.5 in the current culture shows whether that culture uses a comma as its
            // decimal separator.
            if (number.ToString().Contains(","))
            {
                _replaceDotByComma = true;
            }
            var info = CreateTool("ss", "Summary");
            if (_mapMember == null)
                return await Task.FromResult("");
            var arrayValue = Geoprocessing.MakeValueArray(_mapMember, fields);
            IGPResult results = await Geoprocessing.ExecuteToolAsync(info[0], arrayValue, null, CancellationToken.None, null, _viewInHistory);
            if (!results.IsFailed)
            {
                // Each matching message overwrites _result, so the last one wins. Under a
                // comma-decimal culture every dot in it becomes a comma, so "OUTPUT 3.25" becomes
                // "OUTPUT 3,25".
                foreach (var message in results.Messages.ToList())
                {
                    var text = message.Text;
                    if (text != null && text.Contains("OUTPUT"))
                    {
                        if (_replaceDotByComma)
                        {
                            text = text.Replace(".", ",");
                        }
                        _result = text;

                    }
                }
            }
            return await Task.FromResult(_result);
        }
    }

    /// <summary>
    /// Orders DEField items by the string a selector returns; the mode, direction, CompareInfo and
    /// options are fixed at construction.
    /// </summary>
    public class PropertyComparer : IComparer<DEField>
    {
        System.Globalization.CompareInfo CompInfo;
        System.Globalization.CompareOptions Options;
        public PropertyComparer(Func<DEField, string> propertySelector, bool asString, bool asc,
            System.Globalization.CompareInfo info,
            System.Globalization.CompareOptions ops)
        {
            PropertySelector = propertySelector;
            AsString = asString;
            Ascending = asc;
            CompInfo = info;
            Options = ops;
        }

        public Func<DEField, string> PropertySelector { get; set; }
        public bool AsString { get; set; }
        public bool Ascending { get; set; }

        public int Compare(DEField f1, DEField f2)
        {
            if (PropertySelector == null)
                throw new InvalidOperationException("PropertySelector cannot be null");
            string value1 = PropertySelector(f1);
            string value2 = PropertySelector(f2);
            // String mode uses the given CompareInfo and options, and descending order simply
            // swaps the arguments.
            if (AsString)
            {
                if (Ascending)
                    return CompInfo.Compare(value1, value2, Options);
                else
                    return CompInfo.Compare(value2, value1, Options);

            }

            else
            {
                // Ascending numeric mode places an empty value after any non-empty one, and treats
                // two empty values as equal.
                if (Ascending)
                {
                    if (value1 == "" && value2 != "")
                        return 1;
                    if (value1 == "" && value2 == "")
                        return 0;
                    if (value1 != "" && value2 == "")
                        return -1;
                    // Both values must parse with the invariant culture, otherwise the pair falls
                    // back to string comparison. For example, "9" against "10" returns -1
                    // numerically, while "9" against "abc" uses string order. A NaN value passes
                    // none of the three numeric tests and also reaches the string comparison.
                    try
                    {

                        double val1 = double.Parse(value1, System.Globalization.CultureInfo.InvariantCulture);
                        double val2 = double.Parse(value2, System.Globalization.CultureInfo.InvariantCulture);
                        if (val1 == val2)
                            return 0;
                        if (val1 < val2)
                            return -1;
                        if (val1 > val2)
                            return 1;
                    }
                    catch
                    {
                        return CompInfo.Compare(value1, value2, Options);
                    }
                    return CompInfo.Compare(value1, value2, Options);
                }
                else
                {
                    // Mirrors the ascending branch with the operands swapped, so empty values come
                    // first and larger numbers sort before smaller ones; "9" against "10" returns
                    // 1.
                    if (value2 == "" && value1 != "")
                        return 1;
                    if (value2 == "" && value1 == "")
                        return 0;
                    if (value2 != "" && value1 == "")
                        return -1;

                    try
                    {
                        double val1 = double.Parse(value1, System.Globalization.CultureInfo.InvariantCulture);
                        double val2 = double.Parse(value2, System.Globalization.CultureInfo.InvariantCulture);
                        if (val2 == val1)
                            return 0;
                        if (val2 < val1)
                            return -1;
                        if (val2 > val1)
                            return 1;
                    }
                    catch
                    {
                        return CompInfo.Compare(value2, value1, Options);
                    }
                    return CompInfo.Compare(value2, value1, Options);
                }
            }

        }
    }
}
