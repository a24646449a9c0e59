/*
 * Builds and applies a feature layer's display for a cube theme: a null filter on the definition
 * expression, elevation, a point symbol, unique-value, manual-break or natural-breaks renderers,
 * and the layer's time fields. Each method that reads or changes a layer runs inside
 * QueuedTask.Run and returns that task, so callers must await it before relying on the change. The
 * renderer methods share Symbol, which colors each class. The async methods hand their final
 * arithmetic to the static helpers Interval and Range, which touch no layer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>
    /// Builds the cube layer's display for a theme: the null filter, elevation, point symbol,
    /// unique-value / graduated / manual-break renderers and the layer's time. Written from its
    /// callers in SpaceTimeCubeViewModel.ThematicRendering (RenderThematicMap, SetTimeProperties).
    /// </summary>
    internal class GenerateTheme
    {
        private readonly SpaceTimeCubeViewModel _vm;

        public GenerateTheme(SpaceTimeCubeViewModel vm) { _vm = vm; }

        /// <summary>Adds "field is Not Null" to the layer's definition expression (keeps what is there).</summary>
        public Task ExcludeNulls(FeatureLayer lyr, string fieldName) => QueuedTask.Run(() =>
        {
            // The cast requires a basic feature layer definition; any other kind throws inside the
            // queued task, which then faults the returned task.
            var def = (CIMBasicFeatureLayer)lyr.GetDefinition();
            string clause = fieldName + " is Not Null";
            string current = def.FeatureTable.DefinitionExpression;
            // For example, the expression "A > 0" with field V becomes "(A > 0) And V is Not
            // Null". Calling again with V leaves it unchanged, because the Contains check finds
            // the clause already there.
            if (string.IsNullOrEmpty(current))
                def.FeatureTable.DefinitionExpression = clause;
            else if (!current.Contains(clause))
                def.FeatureTable.DefinitionExpression = "(" + current + ") And " + clause;
            // Nothing reaches the layer until the edited definition is written back here.
            lyr.SetDefinition(def);
        });

        /// <summary>Clears the definition expression when the range is reset.</summary>
        public Task ResetTimeAndRange(FeatureLayer lyr, bool resetRange, bool resetTime) => QueuedTask.Run(() =>
        {
            // Only the range flag is read; when it is false the task completes without touching
            // the layer.
            if (!resetRange) return;
            var def = (CIMBasicFeatureLayer)lyr.GetDefinition();
            // An empty expression drops every filter on the table, including any null filter that
            // ExcludeNulls added.
            def.FeatureTable.DefinitionExpression = "";
            lyr.SetDefinition(def);
        });

        /// <summary>Elevation mode names: "On Ground", "Absolute", "Absolute/scale".</summary>
        public Task SetLayerElevation(FeatureLayer lyr, string elevationInfo) => QueuedTask.Run(() =>
        {
            // "On Ground" drapes the layer on the scene surface; any other name clears the layer
            // elevation, so features use their own z values.
            var def = lyr.GetDefinition();
            // On the ground: draped on the scene's surface; absolute: the features' own z (no surface).
            def.LayerElevation = elevationInfo == "On Ground" ? new CIMLayerElevationSurface { IsRelativeToScene = true } : null;
            lyr.SetDefinition(def);
        });

        /// <summary>
        /// Returns a light gray marker of size symbolXYSize: square for the type names "Square" and
        /// "Cube", circle for any other name.
        /// </summary>
        public CIMPointSymbol GetPointSymbol(string symbolType, double symbolXYSize, double symbolHeight, bool realWorldSize, bool is3D)
        {
            var style = symbolType == "Square" || symbolType == "Cube" ? SimpleMarkerStyle.Square : SimpleMarkerStyle.Circle;
            var symbol = SymbolFactory.Instance.ConstructPointSymbol(CIMColor.CreateRGBColor(225, 225, 225), symbolXYSize, style);
            symbol.UseRealWorldSymbolSizes = realWorldSize;
            return symbol;
        }

        /// <summary>The standard deviation of the field's values, or <paramref name="defaultValue"/> when there are none.</summary>
        public Task<double> GetResidualInterval(FeatureLayer lyr, string fieldName, double defaultValue) => QueuedTask.Run(() =>
        {
            var values = new List<double>();
            // Scans every feature of the layer with no filter, so large layers mean a full pass on
            // the queued thread.
            using (var cursor = lyr.Search())
            {
                while (cursor.MoveNext())
                    using (var row = cursor.Current)
                    {
                        var v = row[fieldName];
                        // Null and DBNull values are skipped. Other values are converted with the
                        // invariant culture, so a value that cannot be converted throws and faults
                        // the task.
                        if (v != null && v != DBNull.Value) values.Add(Convert.ToDouble(v, CultureInfo.InvariantCulture));
                    }
            }
            return Interval(values, defaultValue);
        });

        /// <summary>
        /// Computes the population standard deviation, dividing by the count rather than count
        /// minus one. For example, values 2,4,4,4,5,5,7,9 have mean 5 and squared deviations
        /// summing to 32; 32/8 = 4, so the result is 2. An empty list returns defaultValue.
        /// </summary>
        internal static double Interval(IList<double> values, double defaultValue)
        {
            if (values.Count == 0) return defaultValue;
            double mean = values.Average();
            return Math.Sqrt(values.Sum(v => (v - mean) * (v - mean)) / values.Count);
        }

        /// <summary>
        /// Makes one colored symbol for a renderer class from an RGB triple; rgb must hold at least
        /// three entries.
        /// </summary>
        private static CIMSymbolReference Symbol(CIMPointSymbol pointSymbol, int[] rgb, double size)
        {
            var color = CIMColor.CreateRGBColor(rgb[0], rgb[1], rgb[2]);
            // With no template symbol, a new point symbol is built; its size is used only when it
            // lies strictly between 0 and 100, otherwise 8 is used.
            if (pointSymbol == null)
                return SymbolFactory.Instance.ConstructPointSymbol(color, size > 0 && size < 100 ? size : 8).MakeSymbolReference();
            // The template is cloned before recoloring, so each class gets its own color without
            // changing the shared template.
            var s = (CIMPointSymbol)pointSymbol.Clone();
            s.SetColor(color);
            return s.MakeSymbolReference();
        }

        public Task SetUniqueValueSymbology(FeatureLayer lyr, string fieldName, string variable, UVSymbolClass[] classes, CIMPointSymbol pointSymbol,
            bool realWorldSize, double symbolXYSize, double symbolHeight, bool showOthers, bool useDefault, string defaultLabel) => QueuedTask.Run(() =>
        {
            // Builds one class per entry, each matching features whose field value equals its
            // ClassID written with the invariant culture; all classes sit in one group headed by
            // the variable name.
            var renderer = new CIMUniqueValueRenderer
            {
                Fields = new[] { fieldName },
                Groups = new[] { new CIMUniqueValueGroup { Heading = variable, Classes = classes.Select(c => new CIMUniqueValueClass
                {
                    Label = c.ClassLabel,
                    Symbol = Symbol(pointSymbol, c.RGBValues, symbolXYSize),
                    Values = new[] { new CIMUniqueValue { FieldValues = new[] { c.ClassID.ToString(CultureInfo.InvariantCulture) } } },
                    Visible = true
                }).ToArray() } },
                UseDefaultSymbol = useDefault,
                DefaultLabel = defaultLabel
            };
            lyr.SetRenderer(renderer);
        });

        public Task SetManualBreaks(FeatureLayer lyr, string fieldName, string variable, UVSymbolClass[] classes, CIMPointSymbol pointSymbol,
            bool realWorldSize, double symbolXYSize, double symbolHeight, bool showOthers, bool useDefault, string defaultLabel, string colorRampName) => QueuedTask.Run(() =>
        {
            // Each class becomes a break at its UpperBound, in array order, so callers must pass
            // classes sorted ascending. MinimumBreak is the first class's UpperBound, or 0 when
            // there are no classes.
            var renderer = new CIMClassBreaksRenderer
            {
                Field = fieldName,
                ClassBreakType = ClassBreakType.GraduatedColor,
                ClassificationMethod = ClassificationMethod.Manual,
                Breaks = classes.Select(c => new CIMClassBreak
                {
                    UpperBound = c.UpperBound,
                    Label = c.ClassLabel,
                    Symbol = Symbol(pointSymbol, c.RGBValues, symbolXYSize)
                }).ToArray(),
                MinimumBreak = classes.Length > 0 ? classes[0].UpperBound : 0,
                Heading = variable
            };
            lyr.SetRenderer(renderer);
        });

        public Task SetGraduatedColorSymbology(FeatureLayer lyr, string fieldName, string variable, CIMPointSymbol pointSymbol,
            bool realWorldSize, double symbolXYSize, double symbolHeight, string colorRampName, bool reverseColorRamp, bool exclude, int numberOfClasses) => QueuedTask.Run(() =>
        {
            // Sets only the field, natural-breaks method and heading; no breaks or symbols are
            // given here.
            var renderer = new CIMClassBreaksRenderer
            {
                Field = fieldName,
                ClassBreakType = ClassBreakType.GraduatedColor,
                ClassificationMethod = ClassificationMethod.NaturalBreaks,
                Heading = variable
            };
            lyr.SetRenderer(renderer);
        });

        /// <summary>
        /// Sets the layer's time from its start/end fields and returns the map time to show: the
        /// cube's extent (left start to right end), or for a single time step the step that
        /// ends (or, when not end-aligned, starts) at the last time.
        /// </summary>
        public Task<TimeRange> SetTimePropertiesNew(FeatureLayer lyr, bool isSingleTime, string startField, string endField, string leftStartTime,
            string rightEndTime, string rightStartTime, string timeStep, string timeUnits, bool isEndTimeAlignment) => QueuedTask.Run(() =>
        {
            var def = (CIMBasicFeatureLayer)lyr.GetDefinition();
            // Time fields must be set before the returned range is used, since the map time is
            // meant to match this layer's time.
            def.FeatureTable.TimeFields = new CIMTimeTableDefinition { StartTimeField = startField, EndTimeField = endField };
            lyr.SetDefinition(def);
            return Range(isSingleTime, leftStartTime, rightEndTime, rightStartTime, isEndTimeAlignment);
        });

        /// <summary>
        /// Each string that fails to parse leaves its DateTime at DateTime.MinValue. Suppose the
        /// last step starts at S and ends at E. A single time step that is end-aligned gives the
        /// span S to E; one that is not end-aligned gives the instant S. Otherwise the range runs
        /// from the left start to the right end.
        /// </summary>
        internal static TimeRange Range(bool isSingleTime, string leftStartTime, string rightEndTime, string rightStartTime, bool isEndTimeAlignment)
        {
            DateTime.TryParse(leftStartTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out var start);
            DateTime.TryParse(rightEndTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out var end);
            DateTime.TryParse(rightStartTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out var lastStart);
            if (isSingleTime)
                return isEndTimeAlignment ? new TimeRange(lastStart, end) : new TimeRange(lastStart, lastStart);
            return new TimeRange(start, end);
        }
    }
}
