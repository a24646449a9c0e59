/*
 * Builds ArcGIS Pro multipart color ramps from a built-in table of named ramps and can also dump
 * matching ramps from a project style to a text file. Each table entry is a list of segments, and
 * each segment holds eight numbers: a from color and a to color of four values each.
 * GetColorFromList parses a JSON multipart-ramp template, replaces its segments with one linear
 * ramp per table row (each parsed from a second JSON template), and gives every segment an equal
 * weight. GenerateAllCIMColorRamps runs on the ArcGIS queued worker thread. It finds a project
 * style by path, looks up each named ramp in it, and appends that ramp's segment colors as text
 * lines in a bracketed form close to the table's rows. The static constructor fills the table and
 * both templates, and C# runs it before either method is first used.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>
    /// Holds only static state that is set once in the static constructor and then only read, so no
    /// instances exist and callers share one table.
    /// </summary>
    internal static class STCColors
    {
        /// <summary>
        /// Keyed by ramp name. In every row, indices 0 to 3 are the from color and 4 to 7 are the
        /// to color, and the fourth value of each color is 100. Each row's to color equals the next
        /// row's from color, so adjacent segments meet without a jump. The eight names ending in
        /// Sequential have eight rows each, and the three ending in Diverging have ten.
        /// </summary>
        private static Dictionary<string, List<List<double>>> _colors;
        /// <summary>
        /// JSON for a whole multipart ramp. Only its outer type and color space reach callers,
        /// because GetColorFromList overwrites both its placeholder segments and its weights.
        /// </summary>
        private static string _color_template;
        /// <summary>
        /// JSON for a single linear segment. It is parsed once per segment so that each segment is
        /// a separate object whose colors can be set independently.
        /// </summary>
        private static string _linearColor;

        /// <summary>
        /// C# runs this once, before the first access to any member, so the table and templates are
        /// ready for both public methods.
        /// </summary>
        static STCColors()
        {
            // The keys are the same eleven names, in the same order, that GenerateAllCIMColorRamps
            // looks up in the style.
            _colors = new Dictionary<string, List<List<double>>>()
            {
                {"Purples (Continuous)_Sequential_2", new List<List<double>>(){ new List<double>() { 252, 251, 253, 100,
                        239, 237, 245, 100 }, 
                    new List<double>() { 239, 237, 245, 100,
                        218, 218, 235, 100 },
                    new List<double>() { 218, 218, 235, 100,
                        188, 189, 220, 100 },
                    new List<double>() { 188, 189, 220, 100,
                        158, 154, 200, 100 },
                    new List<double>() { 158, 154, 200, 100,
                        128, 125, 186, 100 },
                    new List<double>() { 128, 125, 186, 100,
                        106, 81, 163, 100 },
                    new List<double>() { 106, 81, 163, 100,
                        84, 39, 143, 100 },
                    new List<double>() { 84, 39, 143, 100,
                        63, 0, 125, 100 },
                    }},
                {"Red-Blue (Continuous)_Diverging_2",
                        new List<List<double>>(){ new List<double>() { 103, 0, 31, 100,
                        178, 24, 43, 100 },
                    new List<double>() { 178, 24, 43, 100,
                        214, 96, 77, 100 },
                    new List<double>() { 214, 96, 77, 100,
                        244, 165, 130, 100 },
                    new List<double>() { 244, 165, 130, 100,
                        253, 219, 199, 100 },
                    new List<double>() { 253, 219, 199, 100,
                        247, 247, 247, 100 },
                        new List<double>() { 247, 247, 247, 100,
                        209, 229, 240, 100 },
                    new List<double>() { 209, 229, 240, 100,
                        146, 197, 222, 100 },
                    new List<double>() { 146, 197, 222, 100,
                        67, 147, 195, 100 },
                    new List<double>() { 67, 147, 195, 100,
                        33, 102, 172, 100 },
                    new List<double>() { 33, 102, 172, 100,
                        5, 48, 97, 100 }}
                    },
                    {"Red-Purple (Continuous)_Sequential_2", new List<List<double>>(){ new List<double>() { 255, 247, 243, 100,
                        253, 224, 221, 100 }, 
                    new List<double>() { 253, 224, 221, 100,
                        252, 197, 192, 100 },
                    new List<double>() { 252, 197, 192, 100,
                        250, 159, 181, 100 },
                    new List<double>() { 250, 159, 181, 100,
                        247, 104, 161, 100 },
                    new List<double>() { 247, 104, 161, 100,
                        221, 52, 151, 100 },
                    new List<double>() { 221, 52, 151, 100,
                        174, 1, 126, 100 },
                    new List<double>() { 174, 1, 126, 100,
                        122, 1, 119, 100 },
                    new List<double>() { 122, 1, 119, 100,
                        73, 0, 106, 100 },
                    }},{"Purple-Green (Continuous)_Diverging_2",
                        new List<List<double>>(){ new List<double>() { 64, 0, 75, 100,
                        118, 42, 131, 100 },
                    new List<double>() { 118, 42, 131, 100,
                        153, 112, 171, 100 },
                    new List<double>() { 153, 112, 171, 100,
                        194, 165, 207, 100 },
                    new List<double>() { 194, 165, 207, 100,
                        231, 212, 232, 100 },
                    new List<double>() { 231, 212, 232, 100,
                        247, 247, 247, 100 },
                        new List<double>() { 247, 247, 247, 100,
                        217, 240, 211, 100 },
                    new List<double>() { 217, 240, 211, 100,
                        166, 219, 160, 100 },
                    new List<double>() { 166, 219, 160, 100,
                        90, 174, 97, 100 },
                    new List<double>() { 90, 174, 97, 100,
                        27, 120, 55, 100 },
                    new List<double>() { 27, 120, 55, 100,
                        0, 68, 27, 100 }}},
                        {"Yellow-Green (Continuous)_Sequential_2", new List<List<double>>(){ new List<double>() { 255, 255, 229, 100,
                        247, 252, 185, 100 }, 
                    new List<double>() { 247, 252, 185, 100,
                        217, 240, 163, 100 },
                    new List<double>() { 217, 240, 163, 100,
                        173, 221, 142, 100 },
                    new List<double>() { 173, 221, 142, 100,
                        120, 198, 121, 100 },
                    new List<double>() { 120, 198, 121, 100,
                        65, 171, 93, 100 },
                    new List<double>() { 65, 171, 93, 100,
                        35, 132, 67, 100 },
                    new List<double>() { 35, 132, 67, 100,
                        0, 104, 55, 100 },
                    new List<double>() { 0, 104, 55, 100,
                        0, 69, 41, 100 },
                    }},{"Orange-Purple (Continuous)_Diverging_2",
                        new List<List<double>>(){ new List<double>() { 127, 59, 8, 100,
                        179, 88, 6, 100 },
                    new List<double>() { 179, 88, 6, 100,
                        224, 130, 20, 100 },
                    new List<double>() { 224, 130, 20, 100,
                        253, 184, 99, 100 },
                    new List<double>() { 253, 184, 99, 100,
                        254, 224, 182, 100 },
                    new List<double>() { 254, 224, 182, 100,
                        247, 247, 247, 100 },
                        new List<double>() { 247, 247, 247, 100,
                        216, 218, 235, 100 },
                    new List<double>() { 216, 218, 235, 100,
                        178, 171, 210, 100 },
                    new List<double>() { 178, 171, 210, 100,
                        128, 115, 172, 100 },
                    new List<double>() { 128, 115, 172, 100,
                        84, 39, 136, 100 },
                    new List<double>() { 84, 39, 136, 100,
                        45, 0, 75, 100 }}},{"Blues (Continuous)_Sequential_2", new List<List<double>>(){ new List<double>() { 247, 251, 255, 100,
                        222, 235, 247, 100 }, 
                    new List<double>() { 222, 235, 247, 100,
                        198, 219, 239, 100 },
                    new List<double>() { 198, 219, 239, 100,
                        158, 202, 225, 100 },
                    new List<double>() { 158, 202, 225, 100,
                        107, 174, 214, 100 },
                    new List<double>() { 107, 174, 214, 100,
                        66, 146, 198, 100 },
                    new List<double>() { 66, 146, 198, 100,
                        33, 113, 181, 100 },
                    new List<double>() { 33, 113, 181, 100,
                        8, 81, 156, 100 },
                    new List<double>() { 8, 81, 156, 100,
                        8, 48, 107, 100 },
                    }},{"Green-Blue (Continuous)_Sequential_2", new List<List<double>>(){ new List<double>() { 247, 252, 240, 100,
                        224, 243, 219, 100 }, 
                    new List<double>() { 224, 243, 219, 100,
                        204, 235, 197, 100 },
                    new List<double>() { 204, 235, 197, 100,
                        168, 221, 181, 100 },
                    new List<double>() { 168, 221, 181, 100,
                        123, 204, 196, 100 },
                    new List<double>() { 123, 204, 196, 100,
                        78, 179, 211, 100 },
                    new List<double>() { 78, 179, 211, 100,
                        43, 140, 190, 100 },
                    new List<double>() { 43, 140, 190, 100,
                        8, 104, 172, 100 },
                    new List<double>() { 8, 104, 172, 100,
                        8, 64, 129, 100 },
                    }},
                    {"Orange-Red (Continuous)_Sequential_2", new List<List<double>>(){ new List<double>() { 255, 247, 236, 100,
                        254, 232, 200, 100 }, 
                    new List<double>() { 254, 232, 200, 100,
                        253, 212, 158, 100 },
                    new List<double>() { 253, 212, 158, 100,
                        253, 187, 132, 100 },
                    new List<double>() { 253, 187, 132, 100,
                        252, 141, 89, 100 },
                    new List<double>() { 252, 141, 89, 100,
                        239, 101, 72, 100 },
                    new List<double>() { 239, 101, 72, 100,
                        215, 48, 31, 100 },
                    new List<double>() { 215, 48, 31, 100,
                        179, 0, 0, 100 },
                    new List<double>() { 179, 0, 0, 100,
                        127, 0, 0, 100 },
                    }},{"Greens (Continuous)_Sequential_2", new List<List<double>>(){ new List<double>() { 247, 252, 245, 100,
                        229, 245, 224, 100 }, 
                    new List<double>() { 229, 245, 224, 100,
                        199, 233, 192, 100 },
                    new List<double>() { 199, 233, 192, 100,
                        161, 217, 155, 100 },
                    new List<double>() { 161, 217, 155, 100,
                        116, 196, 118, 100 },
                    new List<double>() { 116, 196, 118, 100,
                        65, 171, 93, 100 },
                    new List<double>() { 65, 171, 93, 100,
                        35, 139, 69, 100 },
                    new List<double>() { 35, 139, 69, 100,
                        0, 109, 44, 100 },
                    new List<double>() { 0, 109, 44, 100,
                        0, 68, 27, 100 },
                    }},{"Purple-Red (Continuous)_Sequential_2", new List<List<double>>(){ new List<double>() { 247, 244, 249, 100,
                        231, 225, 239, 100 }, 
                    new List<double>() { 231, 225, 239, 100,
                        212, 185, 218, 100 },
                    new List<double>() { 212, 185, 218, 100,
                        201, 148, 199, 100 },
                    new List<double>() { 201, 148, 199, 100,
                        223, 101, 176, 100 },
                    new List<double>() { 223, 101, 176, 100,
                        231, 41, 138, 100 },
                    new List<double>() { 231, 41, 138, 100,
                        206, 18, 86, 100 },
                    new List<double>() { 206, 18, 86, 100,
                        152, 0, 67, 100 },
                    new List<double>() { 152, 0, 67, 100,
                        103, 0, 31, 100 },
                    }}


            };
            // The color values written here are samples only. When the name is found they are
            // replaced, and when it is not found the parsed object is dropped, so these values
            // never reach a caller.
            _color_template = @"
    {
  ""type"": ""CIMMultipartColorRamp"",
  ""colorSpace"": {
    ""type"": ""CIMICCColorSpace"",
    ""url"": ""Default RGB""
  },
  ""colorRamps"": [
    {
      ""type"": ""CIMLinearContinuousColorRamp"",
      ""colorSpace"": {
        ""type"": ""CIMICCColorSpace"",
        ""url"": ""Default RGB""
      },
      ""fromColor"": {
        ""type"": ""CIMRGBColor"",
        ""colorSpace"": {
          ""type"": ""CIMICCColorSpace"",
          ""url"": ""Default RGB""
        },
        ""values"": [
          255,
          255,
          229,
          100
        ]
      },
      ""toColor"": {
  ""type"": ""CIMRGBColor"",
        ""colorSpace"": {
    ""type"": ""CIMICCColorSpace"",
          ""url"": ""Default RGB""
        },
        ""values"": [
          247,
          252,
          185,
          100
        ]
      }
    },
    {
  ""type"": ""CIMLinearContinuousColorRamp"",
      ""colorSpace"": {
    ""type"": ""CIMICCColorSpace"",
        ""url"": ""Default RGB""
      },
      ""fromColor"": {
    ""type"": ""CIMRGBColor"",
        ""colorSpace"": {
      ""type"": ""CIMICCColorSpace"",
          ""url"": ""Default RGB""
        },
        ""values"": [
          247,
          252,
          185,
          100
        ]
      },
      ""toColor"": {
    ""type"": ""CIMRGBColor"",
        ""colorSpace"": {
      ""type"": ""CIMICCColorSpace"",
          ""url"": ""Default RGB""
        },
        ""values"": [
          217,
          240,
          163,
          100
        ]
      }
}],
""weights"": [
    0.5,
    0.5,
  ]
}";
            // Segment template whose from and to colors are replaced for every row of the chosen
            // ramp.
            _linearColor =
                @"
{ ""type"": ""CIMLinearContinuousColorRamp"",
      ""colorSpace"": {
    ""type"": ""CIMICCColorSpace"",
        ""url"": ""Default RGB""
      },
      ""fromColor"": {
    ""type"": ""CIMRGBColor"",
        ""colorSpace"": {
      ""type"": ""CIMICCColorSpace"",
          ""url"": ""Default RGB""
        },
        ""values"": [
          247,
          252,
          185,
          100
        ]
      },
      ""toColor"": {
    ""type"": ""CIMRGBColor"",
        ""colorSpace"": {
      ""type"": ""CIMICCColorSpace"",
          ""url"": ""Default RGB""
        },
        ""values"": [
          217,
          240,
          163,
          100
        ]
      }
   }
    ";
        }

        /// <summary>
        /// Returns a newly parsed ramp on each call, so a caller may change the result without
        /// affecting later calls. An unknown name returns null. Lookup uses the dictionary's
        /// default comparer, so the name must match a key exactly, including case.
        /// </summary>
        public static CIMMultipartColorRamp? GetColorFromList(string name)
        {
            // The template is parsed before the name is checked, so this work is also done on the
            // null path.
            var multipartRamp = CIMMultipartColorRamp.FromJson(_color_template);
            
            if (_colors.ContainsKey(name))
            {
                // This value is used as every segment's weight, so the weights add up to 1. For
                // example, a Sequential ramp with 8 rows gets 1/8 = 0.125 per segment, and a
                // Diverging ramp with 10 rows gets 0.1. The 1.0 default only applies when the
                // guard below skips the division.
                double eachColorTransparence = 1.0;
                // Guards the division against an empty row list. In that case the loop adds
                // nothing, and the ramp ends up with empty segment and weight arrays.
                if (_colors[name].Count>0)
                {
                    eachColorTransparence = 1.0 / _colors[name].Count;
                }
                List<double> weights = new List<double>();
                List<CIMLinearContinuousColorRamp> colorRamps = new List<CIMLinearContinuousColorRamp>();
                // Rows are turned into segments in table order, so the first row becomes the start
                // of the ramp. A row with fewer than eight values would fail on indexing.
                foreach (var colorFromTo in _colors[name])
                {
                    var linearRamp = CIMLinearContinuousColorRamp.FromJson(_linearColor);
                    // Indices 0 to 3 of the row become the from color; the next line sets indices
                    // 4 to 7 as the to color.
                    linearRamp.FromColor.Values = [colorFromTo[0], colorFromTo[1], colorFromTo[2], colorFromTo[3]];
                    linearRamp.ToColor.Values = [colorFromTo[4], colorFromTo[5], colorFromTo[6], colorFromTo[7]];
                    colorRamps.Add(linearRamp);
                    // One weight is added per segment, which keeps the weight array the same
                    // length as the segment array.
                    weights.Add(eachColorTransparence);
                }

                // Replaces the template's two placeholder segments entirely rather than appending
                // to them.
                multipartRamp.ColorRamps = colorRamps.ToArray();
                multipartRamp.Weights = weights.ToArray();
                return multipartRamp;                
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Declared async void, so the caller gets no task to await. Control returns to the caller
        /// once the queued work starts, and the caller cannot observe when the file writes finish.
        /// </summary>
        public static async void GenerateAllCIMColorRamps(string outputPath)
        {
            // Ramp names to look up, in the order their lines are appended to the output file.
            var colors = new List<string>(new string[] {
                               "Purples (Continuous)_Sequential_2",
                                "Red-Blue (Continuous)_Diverging_2",
                                "Red-Purple (Continuous)_Sequential_2",
                                "Purple-Green (Continuous)_Diverging_2",
                                "Yellow-Green (Continuous)_Sequential_2",
                                "Orange-Purple (Continuous)_Diverging_2",
                                "Blues (Continuous)_Sequential_2" ,
                                "Green-Blue (Continuous)_Sequential_2",
                                "Orange-Red (Continuous)_Sequential_2",
                                "Greens (Continuous)_Sequential_2",
                                "Purple-Red (Continuous)_Sequential_2"});
            // Style and project item access in the Pro SDK must run on the queued worker thread,
            // so the whole lookup and all the file writes happen inside this delegate.
            await QueuedTask.Run(() =>
            {
                // The style is matched by a substring of its item path, and the loop below stops
                // at the first item whose path contains this text.
                string search2brewName = "ColorBrewer Schemes (RGB)";
                StyleProjectItem? searched1 = null;
                var defaultStyle1 = Project.Current.GetItems<StyleProjectItem>();
                foreach (StyleProjectItem item in defaultStyle1)
                {
                    if (item.Path.Contains(search2brewName))
                    {
                        searched1 = item;
                        break;
                    }
                }
                // If no project style matches, the method returns without writing anything, so the
                // output file is neither created nor changed.
                if (searched1 == null)
                    return;
                foreach (var color in colors)
                {
                    // Looks up a color ramp item by its exact name within the chosen style. A name
                    // the style lacks is skipped, so that name's line is simply absent from the
                    // output.
                    var search2 = StyleHelper.LookupItem(searched1, StyleItemType.ColorRamp, color) as ColorRampStyleItem;
                    if (search2 == null)
                        continue;
                    // The style item's ramp is read as a multipart ramp whose parts are linear
                    // segments, each with a from color and a to color of four values.
                    var ramp = search2.ColorRamp as CIMMultipartColorRamp;
                    // Collects one bracketed group per segment, each followed by a comma.
                    string colorPart = "";
                    // For example, a ramp with two segments gives "[r, g, b, a, r, g, b, a],[r, g,
                    // b, a, r, g, b, a]," here. This keeps the eight-value row order that the
                    // table uses.
                    for (int i = 0; i < ramp.ColorRamps.Count(); i++)
                    {
                        var ramp2 = ramp.ColorRamps[i] as CIMLinearContinuousColorRamp;
                        var fromColor = ramp2.FromColor;
                        var toColor = ramp2.ToColor;
                        colorPart += $"[{fromColor.Values[0]}, {fromColor.Values[1]}, {fromColor.Values[2]}, {fromColor.Values[3]}";
                        colorPart += $", {toColor.Values[0]}, {toColor.Values[1]}, {toColor.Values[2]}, {toColor.Values[3]}],";
                    }
                    // Writes the ramp name, a comma, and the segment groups inside an outer pair
                    // of brackets, ending with a newline. AppendAllText creates the file if it
                    // does not exist and otherwise adds to its end, so running the method twice
                    // repeats every line.
                    System.IO.File.AppendAllText(outputPath, color + ",[" + colorPart + "]\n");
                }
            });
        }
    }
}
