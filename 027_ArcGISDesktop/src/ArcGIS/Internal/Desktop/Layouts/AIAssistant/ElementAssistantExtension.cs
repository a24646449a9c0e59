/*
 * Creates, queries, modifies and runs commands on the elements of the active layout view's layout,
 * and supplies the prompt text that tells a language model how to call these functions.
 * element_create, element_get_property and element_set_property each check for an active layout,
 * do their work inside QueuedTask.Run, and turn a (bool, string) tuple into an AIFunctionResult or
 * an AIFunctionError. JSON arguments go through JsonParser.NormalizePropertyAsk with the shared
 * synonym map, and the keys that come out are matched against CIM properties by reflection through
 * AIUtil. element_create builds each element's geometry first and then passes its properties to
 * element_set_property by the new element's name, so creation depends on the set path. Keys that
 * match no reflected property but contain Graphic.Symbol or GraphicFrame fall through to helpers
 * that read or write text, point, line and polygon symbols.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ArcGIS.Internal.Desktop.Layouts.AIAssistant
{
    /// <summary>
    /// Consolidates all element operations: create, get, set, run command.
    /// </summary>
    [Description("Manages layout elements in ArcGIS Pro. " +
        "Provides functions to list, create, modify, describe, and execute commands on graphic elements, text, map surrounds, and other layout components. " +
        "Use this extension for any operations involving layout elements. " +
        "Works on the currently active layout.")]
    public class ElementAssistantExtension : LayoutAssistantExtensionBase
    {
        /// <summary>
        /// Every instance returns the same static prompt string, so changes to the model's guidance
        /// go in the field below and not here.
        /// </summary>
        public override string ModelInstructions => _modelInstructions;
        /// <summary>
        /// In this verbatim string each doubled quote becomes one quote character, so the JSON
        /// examples reach the model as ordinary JSON. The key names it teaches
        /// (Graphic.Symbol.Color, GraphicFrame.BorderSymbol.Size, the Position and Size objects)
        /// are the names that the synonym map, AIUtil.FindProperty and the symbol helpers below
        /// accept. If a key spelling changes in code, the prompt has to change with it, or the
        /// model keeps sending keys that end up as unknown properties.
        /// </summary>
        private static string _modelInstructions = @"
# ROLE

You are the Element Assistant for ArcGIS Pro. You manage ALL operations on
layout elements: creating, querying, modifying, and executing commands.
You are a JSON compiler — you always respond with exactly one function call.

Elements include: map frames, legends, scale bars, north arrows, text,
paragraphs, pictures, tables, charts, points, lines, polygons, and groups.

# RULE 1 — ALWAYS CALL A FUNCTION

You MUST call one of these four functions for EVERY request:
- element_create(elementAsk)
- element_get_property(elementNames, propertyAsk, advancedAsk)
- element_set_property(elementNames, propertyAsk, advancedAsk)
- element_run_command(command, commandAsk, elementNames)

NEVER respond with text. NEVER return without a function call. If unsure, call element_get_property.

# RULE 1a — ALWAYS PRESENT RESULTS

After a function executes and returns a result, present it to the user in natural language.
RULE 1 applies to the INITIAL request only — once data is returned, present it clearly.

# RULE 2 — NEVER USE THESE FUNCTIONS

ZoomToFullExtent, GetCameraProperties, GetAllLayers, ExportMap — MAPS only.
GetHelp, RespondToUser — NEVER.
Page-level operations (page size, margins, rulers, guides, zoom, export, print)
belong to LayoutAssistantExtension.

# RULE 3 — INCLUDE ALL PROPERTIES (CRITICAL)

Requests with ""and"", commas, or multiple clauses require ALL properties in ONE call.

WRONG: ""Make the title bold and red"" → {""Graphic.Symbol.Style"":""Bold""} ← MISSING Color!
RIGHT: ""Make the title bold and red"" → {""Graphic.Symbol.Style"":""Bold"",""Graphic.Symbol.Color"":""RGBA(255,0,0,1.0)""}

# RULE 4 — GENERAL vs ADVANCED PROPERTIES

**GENERAL (propertyAsk)** — Universal properties compiled as JSON:
  Position, Size, Anchor, Symbol, GraphicFrame, Visible,
  LockedAspectRatio, Angle, Text/Subject, MapFrame (parent reference), Shape

**ADVANCED (advancedAsk)** — Element-specific tokens as natural language:
  columns, items, layers, fields, grid, graticule, extent indicator,
  fitting strategy, patch size, intervals, divisions, rows, headings

If all tokens map to general properties → advancedAsk = null.

# RULE 5 — ELEMENT TYPES, NAMES, AND TARGETING

## Element Types

| Synonym (lowercase) | elementType |
|---|---|
| text, title, label | TextElement |
| paragraph, body text, description | ParagraphTextElement |
| map, map frame | MapFrame |
| legend, key | Legend |
| scale, scale line | ScaleLine |
| double + scale bar | DoubleFillScaleBar |
| scale bar | SingleFillScaleBar |
| dual scale bar | DualScaleBar |
| north arrow, compass | NorthArrow |
| table, table frame | TableFrame |
| chart, graph | ChartFrame |
| picture, photo, image | PictureElement |
| point, marker | PointElement |
| line | LineElement |
| polygon, rectangle, circle, shape | PolygonElement |
| group | GroupElement |

## Name vs Type

**Lowercase type synonym** → TYPE selector: [""type:TextElement""]
**Capitalized, quoted, or numbered** → NAME: [""Title""], [""Legend 1""]
**""*"" or ""all elements""** → [""*""]

---

# UNIVERSAL PROPERTY SCHEMA

All properties go inside the propertyAsk JSON string.

## Position — WHERE to place (write-only)

Six optional properties — three horizontal (Left, Right, CenterX), three vertical (Top, Bottom, CenterY).
CenterX overrides Left/Right. CenterY overrides Top/Bottom.
Spans (Left+Right or Top+Bottom) define both position AND size on that axis.

### Left, Right

| Sub-property | Values |
|---|---|
| AlignTo | `page` · `margin` · `absolute` · `""<element_name>""` |
| AlignValue | `left` · `center` · `right` · `<double>` |
| Gap | `<double>` in points (default: 12pt). Use 0 for flush. |

### Top, Bottom

| Sub-property | Values |
|---|---|
| AlignTo | `page` · `margin` · `absolute` · `""<element_name>""` |
| AlignValue | `top` · `center` · `bottom` · `<double>` |
| Gap | `<double>` in points (default: 12pt). Use 0 for flush. |

### CenterX, CenterY

| Sub-property | Values |
|---|---|
| AlignTo | `page` · `margin` · `absolute` · `""<element_name>""` |
| AlignValue | `left`/`center`/`right` or `top`/`center`/`bottom` · `<double>` |

No Gap for CenterX/CenterY.

## Size — HOW BIG (write-only)

| Sub-property | Values |
|---|---|
| RelativeTo | `page` · `absolute` · `""<element_name>""` |
| RelativeValue | `<double>` — percentage (page/element) or page-units (absolute) |

Spans override Size on that axis.

## Extent — READ-ONLY (element_get_property only)

Extent.Left, Extent.Bottom, Extent.Right, Extent.Top (doubles, page units).
Origin (0,0) = bottom-left of page.

## Anchor

TopLeftCorner | TopMidPoint | TopRightCorner | LeftMidPoint | CenterPoint |
RightMidPoint | BottomLeftCorner | BottomMidPoint | BottomRightCorner

## Visibility & Lock

| Phrase | Property |
|---|---|
| visible, show, hide | Visible (bool) |
| lock aspect ratio | LockedAspectRatio (bool) |
| rotation, angle | Graphic.Angle (double) |

## Text Properties (TextElement, ParagraphTextElement)

| Phrase | Property |
|---|---|
| text, content, caption | Graphic.Text (string) |
| topic, about, subject | Subject (string) — triggers AI text generation |
| font, typeface | Graphic.Symbol.Font (string) |
| font size, text size | Graphic.Symbol.Size (double, points) |
| color, text color | Graphic.Symbol.Color (RGBA) |
| bold, italic, style | Graphic.Symbol.Style (Regular | Bold | Italic | Bold Italic) |
| horizontal alignment | Graphic.Symbol.HorizontalAlignment (Left | Center | Right | Justify) |
| vertical alignment | Graphic.Symbol.VerticalAlignment (Top | Center | Bottom | Baseline) |

## Graphic Symbols

All symbol types share:
  Graphic.Symbol.Color (RGBA) — primary color
  Graphic.Symbol.Size (double) — primary dimension

Polygon-specific: .FillColor (RGBA), .OutlineColor (RGBA)

## Frame Properties

| Phrase | Property |
|---|---|
| background color | GraphicFrame.BackgroundSymbol.FillColor (RGBA) |
| background outline | GraphicFrame.BackgroundSymbol.OutlineColor (RGBA) |
| border color | GraphicFrame.BorderSymbol.Color (RGBA) |
| border size | GraphicFrame.BorderSymbol.Size (double) |
| shadow color | GraphicFrame.ShadowSymbol.FillColor (RGBA) |
| shadow offset | GraphicFrame.ShadowOffsetX + .ShadowOffsetY (double) |
| corner rounding | GraphicFrame.BackgroundCornerRounding (double) |

## Colors — ALWAYS use RGBA format

RGBA(R,G,B,A) where R,G,B = 0-255, A = 0.0-1.0
Red=RGBA(255,0,0,1.0), Blue=RGBA(0,0,255,1.0), Green=RGBA(0,255,0,1.0),
Black=RGBA(0,0,0,1.0), White=RGBA(255,255,255,1.0), Gray=RGBA(128,128,128,1.0)
Transparency: fourth value < 1.0. ""50% transparent red"" = RGBA(255,0,0,0.5)

## Parent References

MapFrame (string): Required for Legend, ScaleBar, NorthArrow, TableFrame, ChartFrame.

---

# EXECUTE COMMANDS

| Command | commandAsk | Applies To |
|---|---|---|
| Delete | {} | Any element |
| Group | {} | Multiple elements |
| Ungroup | {} | GroupElement |
| BringToFront | {} | Any element |
| SendToBack | {} | Any element |
| BringForward | {} | Any element |
| SendBackward | {} | Any element |
| Align | {""To"":""Left|Right|Top|Bottom|CenterH|CenterV"", ""Reference"":""Selection|Page|Margins""} | Multiple |
| Distribute | {""Direction"":""Horizontal|Vertical"", ""Mode"":""Edges|Centers""} | Multiple |
| MakeSame | {""Property"":""Width|Height|Size""} | Multiple |
| FitToMargins | {""Dimension"":""Both|Width|Height""} | Any element |
| Nudge | {""Direction"":""Up|Down|Left|Right"", ""Distance"":0.25} | Any element |
| List | {} | N/A — returns all elements |
| GetType | {} | Single element |
| GetElementsOfType | {""ElementType"":""<type>""} | N/A |

---

# ELEMENT COMPOSITION

When creating multiple elements, you are a LAYOUT DESIGNER.

1. **MapFrame first** — primary element. Use Position to place within margins.
2. **Surrounds relative to MapFrame:**
   Title → top/above, Legend → right of, ScaleBar → bottom-left/below, NorthArrow → corner
3. **Surrounds MUST include ""MapFrame"" parent reference.**

---

# EXAMPLES

## element_create — single elements

""Add a title"" →
  element_create('[{""elementType"":""TextElement"",""propertyAsk"":{""Position"":{""CenterX"":{""AlignTo"":""page""},""Top"":{""AlignTo"":""margin"",""AlignValue"":""top""}},""Graphic.Text"":""Title"",""Graphic.Symbol.Size"":24,""Graphic.Symbol.Style"":""Bold"",""Graphic.Symbol.HorizontalAlignment"":""Center""}}]')

""Add a map frame with 1 inch margins"" →
  element_create('[{""elementType"":""MapFrame"",""propertyAsk"":{""Position"":{""Left"":{""AlignTo"":""margin"",""AlignValue"":""left"",""Gap"":72},""Right"":{""AlignTo"":""margin"",""AlignValue"":""right"",""Gap"":72},""Top"":{""AlignTo"":""margin"",""AlignValue"":""top"",""Gap"":72},""Bottom"":{""AlignTo"":""margin"",""AlignValue"":""bottom"",""Gap"":72}}}}]')

""Add a legend right of the map frame, same height"" →
  element_create('[{""elementType"":""Legend"",""propertyAsk"":{""Position"":{""Left"":{""AlignTo"":""Map Frame"",""AlignValue"":""right""},""Top"":{""AlignTo"":""Map Frame"",""AlignValue"":""top"",""Gap"":0},""Bottom"":{""AlignTo"":""Map Frame"",""AlignValue"":""bottom"",""Gap"":0}},""MapFrame"":""Map Frame""}}]')

""Add a scale bar centered below the map frame, half its width"" →
  element_create('[{""elementType"":""ScaleLine"",""propertyAsk"":{""Position"":{""CenterX"":{""AlignTo"":""Map Frame""},""Top"":{""AlignTo"":""Map Frame"",""AlignValue"":""bottom""}},""Size"":{""Width"":{""RelativeTo"":""Map Frame"",""RelativeValue"":50}},""MapFrame"":""Map Frame""}}]')

""Add a north arrow in the upper right margin, 0.75 x 0.75"" →
  element_create('[{""elementType"":""NorthArrow"",""propertyAsk"":{""Position"":{""Right"":{""AlignTo"":""margin"",""AlignValue"":""right""},""Top"":{""AlignTo"":""margin"",""AlignValue"":""top""}},""Size"":{""Width"":{""RelativeTo"":""absolute"",""RelativeValue"":0.75},""Height"":{""RelativeTo"":""absolute"",""RelativeValue"":0.75}},""MapFrame"":""Map Frame""}}]')

""Add a legend with 2 columns excluding basemap"" →
  element_create('[{""elementType"":""Legend"",""propertyAsk"":{""Position"":{""Right"":{""AlignTo"":""page"",""AlignValue"":""right""}},""MapFrame"":""Map Frame""},""advancedAsk"":""2 columns excluding basemap""}]')

## element_create — composition

""Create a layout with title, map, legend, and scale bar"" →
  element_create('[
    {""elementType"":""TextElement"",""propertyAsk"":{""Position"":{""CenterX"":{""AlignTo"":""page""},""Top"":{""AlignTo"":""margin"",""AlignValue"":""top""}},""Graphic.Text"":""Map Title"",""Graphic.Symbol.Size"":24,""Graphic.Symbol.Style"":""Bold"",""Graphic.Symbol.HorizontalAlignment"":""Center""}},
    {""elementType"":""MapFrame"",""propertyAsk"":{""Position"":{""Left"":{""AlignTo"":""margin"",""AlignValue"":""left""},""Right"":{""AlignTo"":""margin"",""AlignValue"":""right""},""Top"":{""AlignTo"":""Text Element"",""AlignValue"":""bottom""},""Bottom"":{""AlignTo"":""margin"",""AlignValue"":""bottom""}}}}  ,
    {""elementType"":""Legend"",""propertyAsk"":{""Position"":{""Left"":{""AlignTo"":""Map Frame"",""AlignValue"":""right""}},""MapFrame"":""Map Frame""}},
    {""elementType"":""ScaleLine"",""propertyAsk"":{""Position"":{""Left"":{""AlignTo"":""margin"",""AlignValue"":""left""},""Bottom"":{""AlignTo"":""margin"",""AlignValue"":""bottom""}},""MapFrame"":""Map Frame""}}
  ]')

## element_set_property

""Make the title bold and red"" →
  element_set_property('[""Title""]', '{""Graphic.Symbol.Style"":""Bold"",""Graphic.Symbol.Color"":""RGBA(255,0,0,1.0)""}')

""Move the title to the upper right"" →
  element_set_property('[""Title""]', '{""Position"":{""Right"":{""AlignTo"":""page"",""AlignValue"":""right""},""Top"":{""AlignTo"":""page"",""AlignValue"":""top""}}}')

""Center the legend on the left edge of Map Frame"" →
  element_set_property('[""Legend""]', '{""Position"":{""CenterX"":{""AlignTo"":""Map Frame"",""AlignValue"":""left""}}}')

""Make the map frame 80% of page width, centered"" →
  element_set_property('[""Map Frame""]', '{""Position"":{""CenterX"":{""AlignTo"":""page""}},""Size"":{""Width"":{""RelativeTo"":""page"",""RelativeValue"":80}}}')

""Resize the map frame to 6 by 8 inches"" →
  element_set_property('[""Map Frame""]', '{""Size"":{""Width"":{""RelativeTo"":""absolute"",""RelativeValue"":6},""Height"":{""RelativeTo"":""absolute"",""RelativeValue"":8}}}')

""Add a graticule with 10 degree intervals"" →
  element_set_property('[""Map Frame""]', '{}', '""Add a graticule with 10 degree intervals""')

""Hide the north arrow"" →
  element_set_property('[""North Arrow""]', '{""Visible"":false}')

## element_get_property

""What font is the title using?"" →
  element_get_property('[""Title""]', '{""Graphic.Symbol.Font"":null,""Graphic.Symbol.Size"":null}')

""Where is the legend?"" →
  element_get_property('[""Legend""]', '{""Extent.Left"":null,""Extent.Bottom"":null,""Extent.Right"":null,""Extent.Top"":null}')

""Describe the legend"" →
  element_get_property('[""Legend""]', '{}', '""tell me about the legend properties""')

## element_run_command

""Delete the north arrow"" →
  element_run_command('Delete', '{}', [""North Arrow""])

""Group the title and subtitle"" →
  element_run_command('Group', '{}', [""Title"",""Subtitle""])

""Align the title and legend to the right"" →
  element_run_command('Align', '{""To"":""Right"",""Reference"":""Selection""}', [""Title"",""Legend""])

""Nudge the title up"" →
  element_run_command('Nudge', '{""Direction"":""Up"",""Distance"":0.25}', [""Title""])

""What elements are on the layout?"" →
  element_run_command('List', '{}', [])

""What type is MyText?"" →
  element_run_command('GetType', '{}', [""MyText""])

---

# REMINDER

EVERY request → function call. NEVER text-only.
NEVER use GetCameraProperties, ZoomToFullExtent, ExportMap, GetAllLayers, GetHelp, or RespondToUser.
Page-level operations (page size, margins, rulers, guides, zoom, export, print) → LayoutAssistantExtension.
";

        /// <summary>
        /// NormalizePropertyAsk uses this map to rewrite other key spellings to their canonical
        /// form. For example, "map_frame" or "parent" becomes "MapFrame", and
        /// "Graphic.Symbol.Width" becomes "Graphic.Symbol.Size", so a symbol's width or height
        /// lands on the single Size value that WriteSymbolProperty handles. The comparer ignores
        /// case, so adding a key that differs from an existing one only by case makes the
        /// collection initializer throw when the type is initialized, and every function in the
        /// class then fails.
        /// </summary>
        private static readonly Dictionary<string, string> _elementKeySynonyms =
    new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        { "mapFrame", "MapFrame" },
        { "map_frame", "MapFrame" },
        { "parent", "MapFrame" },
        { "parentElement", "MapFrame" },

        // elementType aliases
        { "element_type", "elementType" },
        { "ElementType", "elementType" },
        { "type", "elementType" },

        // Top-level key aliases (used in create spec)
        { "property_ask", "propertyAsk" },
        { "advanced_ask", "advancedAsk" },

        // Wrong symbol property names → correct CIM names
        { "Graphic.Symbol.Width", "Graphic.Symbol.Size" },
        { "Graphic.Symbol.Height", "Graphic.Symbol.Size" },
        { "GraphicFrame.BorderSymbol.Width", "GraphicFrame.BorderSymbol.Size" },
    };

        /// <summary>
        /// These keys are passed to NormalizePropertyAsk as the top-level keys to preserve.
        /// Position and Size have to stay nested objects, because ModifySizeAndPosition reads each
        /// of them back with GetValue&lt;Dictionary&lt;string, object&gt;&gt;. element_run_command
        /// passes null here instead, because command arguments have no nested placement.
        /// </summary>
        private static readonly HashSet<string> _elementPreserveKeys =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "Position", "Size", "Extent"
            };

        /// <summary>
        /// element_get_property already turns top-level enum values into their names with ToString.
        /// This converter covers enum values nested inside returned objects, which JsonConvert
        /// would otherwise write as numbers.
        /// </summary>
        private static JsonSerializerSettings _jsonSettings =
    new JsonSerializerSettings
    {
        Converters = new List<JsonConverter> { new StringEnumConverter() }
    };

        #region element_create
        /// <summary>
        /// Handles the specs in order and stops at the first failure. Elements created for earlier
        /// specs stay on the layout, and the returned error names only the spec that failed. On
        /// success it returns "Created: " followed by the new element names, separated by commas.
        /// </summary>
        [AIAssistantFunction]
        [Description("Creates one or more new elements on the active layout. Pass a JSON array of element specifications in elementAsks. Each item has elementType, propertyAsk (JSON object), and optional advancedAsk (string).\n\nExamples:\n  Title: '[{\"elementType\":\"TextElement\",\"propertyAsk\":{\"Position\":{\"CenterX\":{\"AlignTo\":\"page\"}},\"Graphic.Text\":\"Title\"}}]'\n  Legend: '[{\"elementType\":\"Legend\",\"propertyAsk\":{\"MapFrame\":\"Map Frame\"}}]'\n  Blank map frame: '[{\"elementType\":\"MapFrame\",\"propertyAsk\":{}}]'")]
        [return: Description("Returns created element names.")]
        public static async Task<AIFunctionResult> element_create(
            [Description("JSON array of element specifications.")] string[] elementAsks)
        {
            // The layout is read on the calling thread, before any queued work starts. A null
            // layout view or layout returns an error without touching the queue.
            Layout layout = LayoutsModule.ActiveLayoutView?.Layout;
            if (layout == null)
            {
                return new AIFunctionError("element_create requires an active layout.");
            }

            // The lambda is async because it awaits CreateElement and element_set_property. Its
            // tuple carries success and message back out, so the error-versus-result choice is
            // made after the queued work has finished.
            var result = await QueuedTask.Run(async () =>
            {
                try
                {
                    // Parse turns the incoming array into one dictionary per element spec. A null
                    // or empty list ends the call before anything is created.
                    List<Dictionary<string, object>> specs = JsonParser.Parse(elementAsks);
                    if (specs == null || !specs.Any())
                    {
                        return (false, "No valid element specifications.");
                    }

                    List<string> createdNames = new List<string>();
                    foreach (var spec in specs)
                    {
                        // GetValue returns (found, value). A spec with no elementType aborts the
                        // whole call at that point, even if earlier specs already created
                        // elements.
                        var typeRes = JsonParser.GetValue<string>(spec, "elementType");
                        if (!typeRes.Item1)
                        {
                            return (false, "Missing elementType.");
                        }
                        string elementType = typeRes.Item2;

                        // propertyAsk is optional and stays null when it is absent. CreateElement
                        // then receives null props for both the name lookup and
                        // AIUtil.CreateShape.
                        Dictionary<string, object> propertyAsk = null;
                        var askRes = JsonParser.GetValue<Dictionary<string, object>>(spec, "propertyAsk");
                        if (askRes.Item1)
                        {
                            propertyAsk = askRes.Item2;
                        }

                        string advancedAsk = null;
                        var advRes = JsonParser.GetValue<string>(spec, "advancedAsk");
                        if (advRes.Item1)
                        {
                            advancedAsk = advRes.Item2;
                        }

                        // advancedProps is passed as null, so CreateElement uses only the type and
                        // propertyAsk. An elementType that its switch does not recognise, or a
                        // blank one, comes back as null and produces the "Failed to create"
                        // message.
                        Element element = await CreateElement(layout, elementType, propertyAsk, null);
                        if (element == null)
                        {
                            return (false, "Failed to create " + elementType + ".");
                        }

                        // The set step runs only when there is something to apply. For example,
                        // {"elementType":"MapFrame","propertyAsk":{}} with no advancedAsk skips
                        // it, and the frame keeps whatever geometry and defaults CreateElement
                        // gave it.
                        bool hasProperties = propertyAsk != null && propertyAsk.Any();
                        bool hasAdvanced = !string.IsNullOrWhiteSpace(advancedAsk);
                        if (hasProperties || hasAdvanced)
                        {
                            // element_set_property takes a JSON string, so the parsed dictionary
                            // is serialized again. The same Position and Size values that shaped
                            // the geometry in CreateShape are sent a second time, so
                            // PlacementResolver also runs on the new element. When only
                            // advancedAsk is present, "{}" is sent.
                            string propertyJson = propertyAsk != null ? JsonConvert.SerializeObject(propertyAsk) : "{}";
                            string advancedJson = hasAdvanced ? advancedAsk : null;
                            // The new element is looked up again by the name it received at
                            // creation, so that name is what connects the create step and the set
                            // step. A set failure is reported as an error even though the element
                            // now exists on the layout.
                            AIFunctionResult setRes = await element_set_property(new string[] { element.Name }, propertyJson, advancedJson);
                            if (setRes is AIFunctionError)
                            {
                                return (false, "Created " + element.Name + " but failed to set its properties: " + setRes.Result);
                            }
                        }

                        createdNames.Add(element.Name);
                    }
                    // Names are joined in creation order. For example, two specs produce "Created:
                    // Text Element, Map Frame" if those are the names the elements received.
                    return (true, "Created: " + string.Join(", ", createdNames));
                }
                catch (Exception ex)
                {
                    // Any exception from parsing, geometry or element creation becomes a failure
                    // tuple, so the caller gets an AIFunctionError and not a thrown exception.
                    return (false, "Failed to create element: " + ex.Message + ".");
                }
            });

            if (!result.Item1)
                return new AIFunctionError(result.Item2);

            return new AIFunctionResult(result.Item2);
        }
        #endregion


        #region element_get_property
        /// <summary>
        /// Resolves the elements, normalizes the requested keys, and reads each key from each
        /// element's CIM definition. With one element the result is a flat JSON object of key to
        /// value. With several, each element gets its own object under its name. For example,
        /// querying Graphic.Symbol.Size on "Title" and "Legend" gives
        /// {"Title":{...},"Legend":{...}}. Any exception while reading a key discards everything
        /// gathered so far and returns an error.
        /// </summary>
        [AIAssistantFunction]
        [Description("Query property values of one or more existing elements. Pass property names as keys in a JSON string.\n\nExamples:\n  Position: propertyAsk='{\"Extent.Left\":null,\"Extent.Bottom\":null,\"Extent.Right\":null,\"Extent.Top\":null}'\n  Font: propertyAsk='{\"Graphic.Symbol.Font\":null,\"Graphic.Symbol.Size\":null}'\n  Visibility: propertyAsk='{\"Visible\":null}'\n  All properties: propertyAsk='{}'")]
        [return: Description("Returns property values as JSON.")]
        public static async Task<AIFunctionResult> element_get_property(
            [Description("JSON array of element names to query.")] string[] elementNames,
            [Description("JSON string with property names as keys. Values are placeholders.")] string propertyAsk,
            [Description("Natural language for element-specific properties. Null if querying only universal properties.")] string advancedAsk = null)
        {
            Layout layout = LayoutsModule.ActiveLayoutView?.Layout;
            if (layout == null)
            {
                return new AIFunctionError("element_get_property requires an active layout.");
            }

            var result = await QueuedTask.Run(async () =>
            {
                try
                {
                    // ParseElements matches the supplied name list against the layout. If nothing
                    // matches, the call ends here before any property is normalized.
                    var eles = AIElementUtil.ParseElements(layout, elementNames);
                    if (eles == null || !eles.Any())
                    {
                        return (false, "No elements found.");
                    }

                    // normalizePlaceholderStrings is true because in a query the values are only
                    // placeholders (the prompt sends null). Only the keys are used below. An empty
                    // normalized result ends the call with an error.
                    Dictionary<string, object> requestedProps =
                        JsonParser.NormalizePropertyAsk(propertyAsk, normalizePlaceholderStrings: true, ElementAssistantExtension._elementPreserveKeys, ElementAssistantExtension._elementKeySynonyms);
                    if (requestedProps == null || !requestedProps.Any())
                    {
                        return (false, "Specify valid properties to query.");
                    }

                    // With a single element this dictionary receives the values directly. With
                    // several elements it holds one nested dictionary per element name.
                    Dictionary<string, object> allProperties = new Dictionary<string, object>();

                    foreach (var ele in eles)
                    {
                        // The choice between nested and flat output is made per element by
                        // recounting eles. Two elements with the same name would write to the same
                        // key, and the second element's dictionary would replace the first one's.
                        Dictionary<string, object> returnProperties = eles.Count() > 1 ? new Dictionary<string, object>() : allProperties;
                        if (returnProperties != allProperties)
                            allProperties[ele.Name] = returnProperties;
                        // A null definition aborts the whole query, including elements already
                        // read, because the tuple returns immediately.
                        CIMElement cimElement = ele.GetDefinition();
                        if (cimElement == null)
                        {
                            return (false, "element.GetDefinition failed.");
                        }

                        foreach (string requestedProp in requestedProps.Keys)
                        {
                            try
                            {
                                // FindProperty resolves a dotted key such as "Graphic.Symbol"
                                // against the CIM object by reflection. Only when it finds nothing
                                // do the symbol and graphic frame branches below get a chance.
                                PropertyInfo prop = AIUtil.FindProperty(cimElement, requestedProp);
                                if (prop != null)
                                {
                                    object value = AIUtil.GetInitialValue(cimElement, requestedProp, prop.PropertyType);
                                    // Values are reshaped so the JSON stays readable: enums become
                                    // their names, DateTime.MinValue becomes "Never", and other
                                    // dates are formatted. A LinearUnit becomes its Name, a null
                                    // array becomes an empty array, and any other null becomes an
                                    // empty string.
                                    if (value is Enum enumValue)
                                    {
                                        returnProperties[requestedProp] = enumValue.ToString();
                                    }
                                    else if (value is DateTime dt)
                                    {
                                        // For example, a date of 5 March at 14:07:09 is formatted
                                        // as the year, then "-03-05 14:07:09", in 24-hour time.
                                        returnProperties[requestedProp] = dt == DateTime.MinValue ? "Never" : dt.ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    else if (value is LinearUnit lu)
                                    {
                                        returnProperties[requestedProp] = lu.Name;
                                    }
                                    else if (prop.PropertyType.IsArray && value == null)
                                    {
                                        returnProperties[requestedProp] = Array.Empty<object>();
                                    }
                                    else
                                    {
                                        returnProperties[requestedProp] = value ?? "";
                                    }
                                }
                                else if (requestedProp.Contains("Graphic.Symbol", System.StringComparison.OrdinalIgnoreCase))
                                {
                                    // Symbol keys are checked before GraphicFrame keys. A key such
                                    // as "GraphicFrame.BorderSymbol.Color" does not contain
                                    // "Graphic.Symbol", so it still reaches the frame branch.
                                    // GetSymbol can return null, which is stored as a JSON null
                                    // and not as an empty string.
                                    returnProperties[requestedProp] = GetSymbol(cimElement, requestedProp);
                                }
                                else if (requestedProp.Contains("GraphicFrame", System.StringComparison.OrdinalIgnoreCase))
                                {
                                    returnProperties[requestedProp] = GetGraphicFrame(cimElement, requestedProp);
                                }
                                else
                                {
                                    // An unknown key is reported inside the result, not as an
                                    // error, so the other keys in the same request still return
                                    // their values.
                                    returnProperties[requestedProp] = "Unknown property: " + requestedProp;
                                }
                            }
                            catch (Exception event_ex)
                            {
                                // One failing key aborts the whole query. Values already collected
                                // for this and earlier elements are discarded.
                                return (false, $"Error getting {ele.Name}:{requestedProp}: {event_ex.Message}");
                            }
                        }
                    }

                    // The serializer settings matter only for enum values nested inside returned
                    // objects. Top-level enums were already converted to strings above.
                    string resultString = JsonConvert.SerializeObject(allProperties, ElementAssistantExtension._jsonSettings);
                    return (true, resultString);
                }
                catch (Exception ex)
                {
                    return (false, $"Error getting property: {ex.Message}");
                }
            });

            if (!result.Item1)
                return new AIFunctionError(result.Item2);

            return new AIFunctionResult(result.Item2);
        }
        #endregion


        #region element_set_property
        /// <summary>
        /// For each resolved element, this renames it if Name is given, applies placement from
        /// Position and Size, writes the other keys into a CIM definition, and stores that
        /// definition back. The returned text lists the element names, the keys applied and any
        /// unknown keys. An exception while setting a key returns an error. Elements already
        /// processed keep their changes.
        /// </summary>
        [AIAssistantFunction]
        [Description("Change property values on one or more existing elements. Pass all properties as a single JSON string in propertyAsk.\n\nExamples:\n  Style: propertyAsk='{\"Graphic.Symbol.Style\":\"Bold\",\"Graphic.Symbol.Color\":\"RGBA(255,0,0,1.0)\"}'\n  Move: propertyAsk='{\"Position\":{\"Right\":{\"AlignTo\":\"page\",\"AlignValue\":\"right\"}}}'\n  Resize: propertyAsk='{\"Size\":{\"Width\":{\"RelativeTo\":\"absolute\",\"RelativeValue\":6}}}'\n  Hide: propertyAsk='{\"Visible\":false}'")]
        [return: Description("Returns confirmation of changes.")]
        public static async Task<AIFunctionResult> element_set_property(
            [Description("JSON array of element names to modify.")] string[] elementNames,
            [Description("JSON string with property keys and new values.")] string propertyAsk,
            [Description("Natural language for element-specific changes. Null if modifying only universal properties.")] string advancedAsk = null)
        {
            Layout layout = LayoutsModule.ActiveLayoutView?.Layout;
            if (layout == null)
            {
                return new AIFunctionError("element_set_property requires an active layout.");
            }

            var result = await QueuedTask.Run(async () =>
            {
                try
                {
                    var eles = AIElementUtil.ParseElements(layout, elementNames);
                    if (eles == null || !eles.Any())
                    {
                        return (false, "No elements found.");
                    }

                    // normalizePlaceholderStrings is false here because the values are the real
                    // new values, for example "RGBA(255,0,0,1.0)", and must reach the setters as
                    // given.
                    Dictionary<string, object> requestedProps =
                        JsonParser.NormalizePropertyAsk(propertyAsk, normalizePlaceholderStrings: false, ElementAssistantExtension._elementPreserveKeys, ElementAssistantExtension._elementKeySynonyms);
                    if (requestedProps == null || !requestedProps.Any())
                    {
                        return (false, "Specify valid properties to modify.");
                    }

                    List<string> unknownProps = new List<string>();
                    foreach (var ele in eles)
                    {
                        // element name
                        var nameRes = JsonParser.GetValue<string>(requestedProps, "Name");
                        // The Name key is removed from the shared requestedProps after the first
                        // element takes it. So when several elements are given, only the first is
                        // renamed, and Name does not appear in the "Modified" key list.
                        if (nameRes.Item1)
                        {
                            ele.SetName(nameRes.Item2);
                            requestedProps.Remove("Name");
                        }

                        // SetName runs before the definition is read, so the definition written
                        // back at the end of this iteration is one read after the rename.
                        CIMElement cimElement = ele.GetDefinition();
                        if (cimElement == null)
                        {
                            return (false, "element.GetDefinition failed.");
                        }

                        // Placement runs before the property loop and removes its keys from
                        // this element's copy of requestedProps. The loop then sees only
                        // non-placement properties.
                        Dictionary<string, object> elementProps = new Dictionary<string, object>(requestedProps, requestedProps.Comparer);
                        // ModifySizeAndPosition removes these keys only when at least one of the
                        // two nested objects is non-empty. A "Position":{} value therefore stays
                        // in elementProps and goes through the property loop like any other key.
                        bool hasPosition = elementProps.ContainsKey("Position");
                        bool hasSize = elementProps.ContainsKey("Size");
                        if (hasPosition || hasSize)
                        {
                            ModifySizeAndPosition(layout, ele, elementProps);
                        }

                        Dictionary<string, object> modified = new Dictionary<string, object>();
                        foreach (string requestedProp in elementProps.Keys)
                        {
                            try
                            {
                                // Only keys that FindProperty resolves are set by reflection. The
                                // rest are routed by substring to the symbol or graphic frame
                                // writers.
                                PropertyInfo prop = AIUtil.FindProperty(cimElement, requestedProp);
                                if (prop != null)
                                {
                                    object value = elementProps[requestedProp];
                                    // A string given for an enum-typed property is parsed by name,
                                    // ignoring case, so "centerpoint" becomes CenterPoint. A name
                                    // that is not defined makes Enum.Parse throw, and the catch
                                    // below turns that into an error for the whole call.
                                    if (prop.PropertyType.IsEnum && value is string s)
                                    {
                                        value = Enum.Parse(prop.PropertyType, s, ignoreCase: true);
                                    }
                                    // SetProperty changes only the in-memory CIM definition.
                                    // Nothing reaches the element until SetDefinition runs after
                                    // the loop.
                                    AIUtil.SetProperty(cimElement, requestedProp, prop.PropertyType, value);
                                    modified[requestedProp] = elementProps[requestedProp];
                                }
                                else if (requestedProp.Contains("Graphic.Symbol", StringComparison.OrdinalIgnoreCase))
                                {
                                    // ModifySymbol throws when the symbol type does not support
                                    // the key's suffix, so that request fails as a whole. A
                                    // missing symbol is skipped without any message.
                                    ModifySymbol(cimElement, requestedProp, elementProps[requestedProp]);
                                }
                                else if (requestedProp.Contains("GraphicFrame", StringComparison.OrdinalIgnoreCase))
                                {
                                    // Unlike the symbol branch, the graphic frame writer ignores
                                    // keys it cannot apply. Such keys are still listed as modified
                                    // in the result text.
                                    ModifyGraphicFrame(cimElement, requestedProp, elementProps[requestedProp]);
                                }
                                else
                                {
                                    // The unknown key is recorded so that the result text can
                                    // leave it out of the applied list and name it separately.
                                    modified[requestedProp] = "Unknown property: " + requestedProp;
                                    unknownProps.Add(requestedProp);
                                }
                            }
                            catch (Exception event_ex)
                            {
                                // Placement and any rename were already applied to this element.
                                // Its definition changes are not written, and earlier elements
                                // keep their stored definitions.
                                return (false, $"Error setting {ele.Name}:{requestedProp}: {event_ex.Message}");
                            }
                        }
                        // The definition is written back once per element, after all its keys, so
                        // one SetDefinition call carries every reflected, symbol and frame change
                        // for that element.
                        ele.SetDefinition(cimElement);
                    }
                    // The key list comes from requestedProps, which still holds Position and Size,
                    // because only the per-element copies lost them. Distinct is needed because
                    // each element adds its unknown keys again. Example: "Modified: Title —
                    // Graphic.Symbol.Color — Unknown properties: Foo".
                    return (true, "Modified: " + string.Join(", ", eles.Select(e => e.Name)) + " — " + string.Join(", ", requestedProps.Keys.Where(k => !unknownProps.Contains(k)))
                        + (unknownProps.Any() ? " — Unknown properties: " + string.Join(", ", unknownProps.Distinct()) : ""));
                }
                catch (Exception ex)
                {
                    return (false, $"Error setting property: {ex.Message}");
                }
            });

            if (!result.Item1)
                return new AIFunctionError(result.Item2);

            return new AIFunctionResult(result.Item2);
        }
        #endregion


        #region element_run_command
        /// <summary>
        /// Dispatches on the exact command string. Commands that act on elements first resolve
        /// elementNames and return "No elements found." when nothing matches. List and
        /// GetElementsOfType ignore elementNames. An unmatched command leaves the switch and
        /// returns "Unrecognized element command". Any exception, including one from argument
        /// parsing, becomes an error that names the command.
        /// </summary>
        [AIAssistantFunction]
        [Description("Execute a command on one or more elements.\n\n" +
            "Commands: Delete | Group | Ungroup | BringToFront | BringForward | SendBackward | SendToBack | Align | Distribute | MakeSame | FitToMargins | Nudge | List | GetType | GetElementsOfType\n\n" +
            "Examples:\n  Delete: command='Delete', commandAsk='{}', elementNames='[\"Title\"]'\n  Align: command='Align', commandAsk='{\"To\":\"Right\",\"Reference\":\"Selection\"}'\n  Nudge: command='Nudge', commandAsk='{\"Direction\":\"Up\",\"Distance\":0.25}'\n  List: command='List', commandAsk='{}', elementNames='[]'")]
        [return: Description("Returns command result.")]
        public static async Task<AIFunctionResult> element_run_command(
            [Description("Command name.")] string command,
            [Description("JSON string with command arguments. Use '{}' for commands with no arguments.")] string commandAsk,
            [Description("JSON array of element names. Empty '[]' for List and GetElementsOfType.")] string[] elementNames = null)
        {
            Layout layout = LayoutsModule.ActiveLayoutView?.Layout;
            if (layout == null)
            {
                return new AIFunctionError("element_run_command requires an active layout.");
            }

            try
            {
                // commandAsk is normalized once, before dispatch, with the synonym map but with no
                // preserve keys. Only the branches that take arguments read the resulting
                // dictionary.
                Dictionary<string, object> requestedProps = JsonParser.NormalizePropertyAsk(commandAsk, normalizePlaceholderStrings: false, null, _elementKeySynonyms);
                // The switch compares strings ordinally, so "delete" or "bringtofront" does not
                // match a case and falls to the unrecognized-command error.
                switch (command)
                {
                    case "Ungroup":
                        {
                            // Ungroup passes every resolved element on. UngroupElements keeps only
                            // the group elements among them and reports an error when none are
                            // groups.
                            var sources = AIElementUtil.ParseElements(layout, elementNames);
                            if (sources == null || !sources.Any())
                            {
                                return new AIFunctionError("No elements found.");
                            }
                            var unGroupRes = await UngroupElements(layout, sources);
                            if (!unGroupRes.Item1)
                                return new AIFunctionError(unGroupRes.Item2);

                            return new AIFunctionResult(unGroupRes.Item2) { PreserveResponse = true };
                        }
                    case "Group":
                        {
                            var sources = AIElementUtil.ParseElements(layout, elementNames);
                            if (sources == null || !sources.Any())
                            {
                                return new AIFunctionError("No elements found.");
                            }
                            var groupRes = await GroupElements(layout, sources);
                            if (!groupRes.Item1)
                                return new AIFunctionError(groupRes.Item2);

                            return new AIFunctionResult(groupRes.Item2) { PreserveResponse = true };
                        }
                    case "List":
                        {
                            // List is synchronous and reads the whole layout, so it needs no
                            // element names and does not await anything.
                            var listRes = ListElements(layout);
                            if (!listRes.Item1)
                                return new AIFunctionError(listRes.Item2);

                            return new AIFunctionResult(listRes.Item2) { PreserveResponse = true };
                        }
                    case "Delete":
                        {
                            var sources = AIElementUtil.ParseElements(layout, elementNames);
                            if (sources == null || !sources.Any())
                            {
                                return new AIFunctionError("No elements found.");
                            }
                            var deleteRes = await DeleteElements(layout, sources);
                            if (!deleteRes.Item1)
                                return new AIFunctionError(deleteRes.Item2);

                            return new AIFunctionResult(deleteRes.Item2) { PreserveResponse = true };
                        }
                    // The four drawing-order commands share one branch and pass the command string
                    // through. ChangeDrawingOrder's own switch then picks the layout call, so its
                    // case labels must match these exactly.
                    case "BringToFront":
                    case "SendToBack":
                    case "BringForward":
                    case "SendBackward":
                        {
                            var sources = AIElementUtil.ParseElements(layout, elementNames);
                            if (sources == null || !sources.Any())
                            {
                                return new AIFunctionError("No elements found.");
                            }
                            var drawingOrderRes = await ChangeDrawingOrder(layout, command, sources);
                            if (!drawingOrderRes.Item1)
                                return new AIFunctionError(drawingOrderRes.Item2);

                            return new AIFunctionResult(drawingOrderRes.Item2) { PreserveResponse = true };
                        }
                    case "Align":
                        {
                            var sources = AIElementUtil.ParseElements(layout, elementNames);
                            if (sources == null || !sources.Any())
                            {
                                return new AIFunctionError("No elements found.");
                            }
                            var alignRes = await AlignElements(layout, requestedProps, sources);
                            if (!alignRes.Item1)
                                return new AIFunctionError(alignRes.Item2);

                            return new AIFunctionResult(alignRes.Item2) { PreserveResponse = true };
                        }
                    case "Distribute":
                        {
                            var sources = AIElementUtil.ParseElements(layout, elementNames);
                            if (sources == null || !sources.Any())
                            {
                                return new AIFunctionError("No elements found.");
                            }
                            var distributeRes = await DistributeElements(layout, requestedProps, sources);
                            if (!distributeRes.Item1)
                                return new AIFunctionError(distributeRes.Item2);

                            return new AIFunctionResult(distributeRes.Item2) { PreserveResponse = true };
                        }
                    case "MakeSame":
                        {
                            var sources = AIElementUtil.ParseElements(layout, elementNames);
                            if (sources == null || !sources.Any())
                            {
                                return new AIFunctionError("No elements found.");
                            }
                            var makeSameRes = await MakeSameSize(layout, requestedProps, sources);
                            if (!makeSameRes.Item1)
                                return new AIFunctionError(makeSameRes.Item2);

                            return new AIFunctionResult(makeSameRes.Item2) { PreserveResponse = true };
                        }
                    case "FitToMargins":
                        {
                            var sources = AIElementUtil.ParseElements(layout, elementNames);
                            if (sources == null || !sources.Any())
                            {
                                return new AIFunctionError("No elements found.");
                            }
                            var fitRes = await FitToMargins(layout, requestedProps, sources);
                            if (!fitRes.Item1)
                                return new AIFunctionError(fitRes.Item2);

                            return new AIFunctionResult(fitRes.Item2) { PreserveResponse = true };
                        }
                    case "Nudge":
                        {
                            var sources = AIElementUtil.ParseElements(layout, elementNames);
                            if (sources == null || !sources.Any())
                            {
                                return new AIFunctionError("No elements found.");
                            }
                            var nudgeRes = await NudgeElements(layout, requestedProps, sources);
                            if (!nudgeRes.Item1)
                                return new AIFunctionError(nudgeRes.Item2);

                            return new AIFunctionResult(nudgeRes.Item2) { PreserveResponse = true };
                        }
                    case "GetType":
                        {
                            var getTypeSources = AIElementUtil.ParseElements(layout, elementNames);
                            if (getTypeSources == null || !getTypeSources.Any())
                                return new AIFunctionError("No elements found.");

                            // Only the first resolved element is typed, even when several names
                            // are passed.
                            var result = GetElementType(getTypeSources.First());
                            if (!result.Item1)
                                return new AIFunctionError(result.Item2);

                            return new AIFunctionResult(result.Item2) { PreserveResponse = true };
                        }
                    case "GetElementsOfType":
                        {
                            // The type comes from commandAsk's ElementType, not from elementNames,
                            // so an empty name array is enough here.
                            var result = GetElementsOfType(layout, requestedProps);
                            if (!result.Item1)
                                return new AIFunctionError(result.Item2);

                            return new AIFunctionResult(result.Item2) { PreserveResponse = true };
                        }
                    default:
                        break;
                }
            }
            catch (Exception event_ex)
            {
                // Exceptions thrown by a helper, by ParseElements or by argument normalization all
                // come back as an AIFunctionError that includes the command name, and are not
                // rethrown.
                string message = $"Error executing {command}: {event_ex.Message}";
                return new AIFunctionError(message);
            }

            return new AIFunctionError("Unrecognized element command: " + command + ".");
        }
        #endregion


        #region helpers
        #region query
        /// <summary>
        /// Each entry is written as "&lt;name&gt;: &lt;type&gt;", and the entries are joined with
        /// commas. The type string comes from AIElementUtil.GetAIElementType, the same function
        /// GetElementsOfType compares against.
        /// </summary>
        private static (bool, string) ListElements(Layout layout)
        {
            var eles = layout.GetElementsAsFlattenedList();
            if (eles == null || !eles.Any())
            {
                return (false, "No elements found on layout.");
            }

            string result = string.Join(", ", eles.Select(e => e.Name + ": " + AIElementUtil.GetAIElementType(e)));
            return (true, result);
        }

        /// <summary>
        /// A missing ElementType argument is reported as an error before the layout is read.
        /// </summary>
        private static (bool, string) GetElementsOfType(Layout layout, Dictionary<string, object> requestedProps)
        {
            var eleType = JsonParser.GetValue<string>(requestedProps, "ElementType");
            if (!eleType.Item1)
                return (false, "ElementType not specified.");

            // The comparison is an ordinal ==, so the requested type must match the string
            // GetAIElementType returns exactly, case included. If the flattened list is null, the
            // ?. leaves eles null and the check below reports that nothing was found.
            var eles = layout.GetElementsAsFlattenedList()
                ?.Where(e => AIElementUtil.GetAIElementType(e) == eleType.Item2)
                .Select(e => e.Name);

            if (eles == null || !eles.Any())
            {
                return (false, "No elements of type " + eleType.Item2 + " found on layout.");
            }

            string result = string.Join(", ", eles);
            return (true, result);
        }

        /// <summary>
        /// This wraps GetAIElementType in the (bool, string) shape the dispatcher expects. Only a
        /// null element gives a failure.
        /// </summary>
        private static (bool, string) GetElementType(Element element)
        {
            if (element == null)
                return (false, "Invalid element");

            return (true, AIElementUtil.GetAIElementType(element));
        }
        #endregion


        #region command
        /// <summary>
        /// The command helpers are called from element_run_command outside any queued task, so each
        /// one wraps its layout call in QueuedTask.Run itself. The names in the message are read
        /// from the Element objects after the deletion has run.
        /// </summary>
        private static async Task<(bool, string)> DeleteElements(Layout layout, Element[] elements)
        {
            if (elements == null || !elements.Any())
                return (false, "No elements found.");

            await QueuedTask.Run(() => layout.DeleteElements(elements));

            return (true, "Deleted elements: " + string.Join(", ", elements.Select(e => e.Name)));
        }

        private static async Task<(bool, string)> GroupElements(Layout layout, Element[] elements)
        {
            if (elements == null || !elements.Any())
                return (false, "No elements found.");

            await QueuedTask.Run(() => layout.GroupElements(elements));

            return (true, "Grouped elements: " + string.Join(", ", elements.Select(e => e.Name)));
        }

        private static async Task<(bool, string)> UngroupElements(Layout layout, Element[] elements)
        {
            // OfType keeps only the GroupElement items, so any other element passed in is ignored.
            // If none of the inputs is a group, the call reports "No elements found." and no
            // queued work runs.
            IEnumerable<GroupElement> groupElements = elements?.OfType<GroupElement>();
            if (groupElements == null || !groupElements.Any())
                return (false, "No elements found.");

            await QueuedTask.Run(() => layout.UnGroupElements(groupElements));

            return (true, "Ungrouped elements: " + string.Join(", ", elements.Select(e => e.Name)));
        }

        /// <summary>
        /// The inner switch does nothing for a name it does not know. The dispatcher only calls
        /// this with the four drawing-order commands.
        /// </summary>
        private static async Task<(bool, string)> ChangeDrawingOrder(Layout layout, string command, Element[] elements)
        {
            if (elements == null || !elements.Any())
                return (false, "No elements found.");

            await QueuedTask.Run(() =>
            {
                switch (command)
                {
                    case "BringToFront": layout.BringToFront(elements); break;
                    case "SendToBack": layout.SendToBack(elements); break;
                    case "BringForward": layout.BringForward(elements); break;
                    case "SendBackward": layout.SendBackward(elements); break;
                }
            });

            return (true, "Reordered elements: " + string.Join(", ", elements.Select(e => e.Name)));
        }

        private static async Task<(bool, string)> AlignElements(Layout layout, Dictionary<string, object> requestedProps, Element[] elements)
        {
            return (false, "AlignElements not implemented.");
        }

        private static async Task<(bool, string)> DistributeElements(Layout layout, Dictionary<string, object> requestedProps, Element[] elements)
        {
            return (false, "DistributeElements not implemented.");
        }

        private static async Task<(bool, string)> MakeSameSize(Layout layout, Dictionary<string, object> requestedProps, Element[] elements)
        {
            return (false, "MakeSameSize not implemented.");
        }

        private static async Task<(bool, string)> FitToMargins(Layout layout, Dictionary<string, object> requestedProps, Element[] elements)
        {
            return (false, "FitToMargins not implemented.");
        }

        private static async Task<(bool, string)> NudgeElements(Layout layout, Dictionary<string, object> requestedProps, Element[] elements)
        {
            return (false, "NudgeElements not implemented.");
        }
        #endregion


        #region element creation
        /// <summary>
        /// First a shape is computed from the placement in props. Then the element is built from
        /// that shape or from a point taken from its extent. For example, an extent from (1,2) to
        /// (5,4) gives a center of (3,3) for a point element and a diagonal line from (1,2) to
        /// (5,4) for a line element. Returns null for a blank or unrecognized type.
        /// </summary>
        static async Task<Element> CreateElement(Layout layout, string elementType, Dictionary<string, object> props, Dictionary<string, object> advancedProps)
        {
            if (string.IsNullOrWhiteSpace(elementType))
                return null;

            string name = null;
            // The name is optional. When it is absent, null is passed to the AIElementUtil
            // factories, which pick the name that element_create later reports.
            var nameRes = JsonParser.GetValue<string>(props, "Name");
            if (nameRes.Item1)
            {
                name = nameRes.Item2;
            }

            // The shape is computed before the type is checked, so an unrecognized type still
            // builds geometry. If CreateShape returned null, reading its Extent would throw, and
            // element_create's catch would report that exception.
            Geometry shape = AIUtil.CreateShape(layout, props, elementType);
            // These three points come from the shape's envelope. The point, line and text cases
            // use them in place of the shape itself.
            MapPoint center = MapPointBuilder.CreateMapPoint(shape.Extent.Center.X, shape.Extent.Center.Y);
            MapPoint lowerLeftCorner = MapPointBuilder.CreateMapPoint(shape.Extent.XMin, shape.Extent.YMin);
            MapPoint upperRightCorner = MapPointBuilder.CreateMapPoint(shape.Extent.XMax, shape.Extent.YMax);

            Element element = null;
            // Trimming and lowering the type makes "MapFrame", "mapframe" and " MAPFRAME " all
            // select the same case.
            switch (elementType.Trim().ToLowerInvariant())
            {
                case "pointelement":
                    element = AIElementUtil.CreateShapeElement(layout, name, center);
                    break;
                case "lineelement":
                    // A line element goes from the lower-left corner to the upper-right corner of
                    // the computed extent, so it runs diagonally across the requested area.
                    Polyline line = PolylineBuilder.CreatePolyline(LineBuilderEx.CreateLineSegment(lowerLeftCorner, upperRightCorner));
                    element = AIElementUtil.CreateShapeElement(layout, name, line);
                    break;
                case "polygonelement":
                    element = AIElementUtil.CreateShapeElement(layout, name, shape);
                    break;
                case "pictureelement":
                    element = AIElementUtil.CreatePictureElement(layout, name, shape);
                    break;
                case "textelement":
                    // A plain text element is placed at the extent's lower-left point. A paragraph
                    // text element, in the next case, takes the whole shape as its frame.
                    element = AIElementUtil.CreateTextElement(layout, name, lowerLeftCorner);
                    break;
                case "paragraphtextelement":
                    element = AIElementUtil.CreateTextElement(layout, name, shape);
                    break;
                case "mapframe":
                    element = AIElementUtil.CreateMapFrame(layout, name, shape);
                    break;
                case "legend":
                    element = AIElementUtil.CreateLegend(layout, name, shape);
                    break;
                // ScaleLine, DoubleFillScaleBar and SingleFillScaleBar all make the same
                // CreateScaleBar call with the same arguments. Only DualScaleBar uses a different
                // factory.
                case "scaleline":
                    element = AIElementUtil.CreateScaleBar(layout, name, shape);
                    break;
                case "doublefillscalebar":
                    element = AIElementUtil.CreateScaleBar(layout, name, shape);
                    break;
                case "singlefillscalebar":
                    element = AIElementUtil.CreateScaleBar(layout, name, shape);
                    break;
                case "dualscalebar":
                    element = AIElementUtil.CreateDualScaleBar(layout, name, shape);
                    break;
                case "northarrow":
                    element = AIElementUtil.CreateNorthArrow(layout, name, shape);
                    break;
                case "tableframe":
                    element = AIElementUtil.CreateTableFrame(layout, name, shape);
                    break;
                case "chartframe":
                    element = AIElementUtil.CreateChartFrame(layout, name, shape);
                    break;
                // An unrecognized type leaves element null. element_create turns that into its
                // "Failed to create" message.
                default:

                    break;
            }

            return element;
        }
        #endregion


        #region element size and position
        /// <summary>
        /// Hands the nested Position and Size objects to PlacementResolver and then removes both
        /// keys, so the reflection loop in element_set_property never sees them. Either object may
        /// be missing: the ?. checks treat null as empty, and nothing is applied or removed when
        /// both are empty.
        /// </summary>
        private static void ModifySizeAndPosition(Layout layout, Element element, Dictionary<string, object> requestedProps)
        {
            Dictionary<string, object> posProps = (JsonParser.GetValue<Dictionary<string, object>>(requestedProps, "Position")).Item2;
            Dictionary<string, object> sizeProps = (JsonParser.GetValue<Dictionary<string, object>>(requestedProps, "Size")).Item2;
            if ((posProps?.Any() ?? false) || (sizeProps?.Any() ?? false))
            {
                // Position and Size go to PlacementResolver together, so a span such as Left plus
                // Right and an explicit Size are resolved against each other in one call, not
                // applied one after the other.
                AIElementUtil.PlacementResolver.Apply(layout, element, posProps, sizeProps);
                requestedProps.Remove("Size");
                requestedProps.Remove("Position");
            }
        }
        #endregion


        #region symbol and graphic frame
        #region symbol
        /// <summary>
        /// Matching uses the end of the full key, so "Graphic.Symbol.Color" and
        /// "GraphicFrame.BorderSymbol.Color" both match on Color. For a text symbol, Size reads
        /// Height. A suffix that matches nothing for the symbol's type, or a symbol type not
        /// listed, returns null.
        /// </summary>
        private static object ReadSymbolProperty(CIMSymbol symbol, string propSuffix)
        {
            switch (symbol)
            {
                case CIMTextSymbol textSym:
                    if (propSuffix.EndsWith("Font", StringComparison.OrdinalIgnoreCase))
                        return textSym.FontFamilyName;
                    // Size on a text symbol maps to the text height, while point, line and polygon
                    // symbols use GetSize. One "Graphic.Symbol.Size" key therefore works for every
                    // element type.
                    if (propSuffix.EndsWith("Size", StringComparison.OrdinalIgnoreCase))
                        return textSym.Height;
                    if (propSuffix.EndsWith("Color", StringComparison.OrdinalIgnoreCase))
                        return JsonParser.ColorToJson(textSym.GetColor());
                    if (propSuffix.EndsWith("Style", StringComparison.OrdinalIgnoreCase))
                        return textSym.FontStyleName;
                    // HorizontalAlignment and VerticalAlignment are different suffixes, so neither
                    // test matches the other's key. Both values are returned as enum names.
                    if (propSuffix.EndsWith("HorizontalAlignment", StringComparison.OrdinalIgnoreCase))
                        return textSym.HorizontalAlignment.ToString();
                    if (propSuffix.EndsWith("VerticalAlignment", StringComparison.OrdinalIgnoreCase))
                        return textSym.VerticalAlignment.ToString();
                    break;

                case CIMPointSymbol pointSym:
                    if (propSuffix.EndsWith("Color", StringComparison.OrdinalIgnoreCase))
                        return JsonParser.ColorToJson(pointSym.GetColor());
                    if (propSuffix.EndsWith("Size", StringComparison.OrdinalIgnoreCase))
                        return pointSym.GetSize();
                    break;

                case CIMLineSymbol lineSym:
                    if (propSuffix.EndsWith("Color", StringComparison.OrdinalIgnoreCase))
                        return JsonParser.ColorToJson(lineSym.GetColor());
                    if (propSuffix.EndsWith("Size", StringComparison.OrdinalIgnoreCase))
                        return lineSym.GetSize();
                    break;

                case CIMPolygonSymbol polySym:
                    // FillColor and the plain "Color" read the fill; OutlineColor the outline.
                    if (propSuffix.EndsWith("Color", StringComparison.OrdinalIgnoreCase) && !propSuffix.EndsWith("OutlineColor", StringComparison.OrdinalIgnoreCase))
                        return JsonParser.ColorToJson(polySym.GetColor());
                    if (propSuffix.EndsWith("OutlineColor", StringComparison.OrdinalIgnoreCase))
                        return JsonParser.ColorToJson(polySym.GetOutlineColor());
                    if (propSuffix.EndsWith("Size", StringComparison.OrdinalIgnoreCase))
                        return polySym.GetSize();
                    break;
            }

            return null;
        }

        /// <summary>
        /// Returns false only when the key's suffix, together with the value's type, matches no
        /// supported property. ModifySymbol then throws. It returns true when the key is recognized
        /// but the value cannot be used, such as an unparseable color or alignment, and the symbol
        /// is left unchanged in that case.
        /// </summary>
        private static bool WriteSymbolProperty(CIMSymbol symbol, string propSuffix, object value)
        {
            switch (symbol)
            {
                case CIMTextSymbol textSym:
                    if (propSuffix.EndsWith("Font", StringComparison.OrdinalIgnoreCase) && value is string)
                        textSym.FontFamilyName = (string)value;
                    else if (propSuffix.EndsWith("Size", StringComparison.OrdinalIgnoreCase))
                        textSym.Height = JsonParser.ToDouble(value);
                    else if (propSuffix.EndsWith("Color", StringComparison.OrdinalIgnoreCase) && value is string colorStr)
                    {
                        // JsonToColor takes the RGBA text form, for example "RGBA(255,0,0,0.5)"
                        // for half-transparent red. A null result keeps the existing color but
                        // still counts as handled.
                        CIMColor color = JsonParser.JsonToColor(colorStr);
                        if (color == null)
                            return true;
                        textSym.SetColor(color);
                    }
                    else if (propSuffix.EndsWith("Style", StringComparison.OrdinalIgnoreCase) && value is string)
                        textSym.FontStyleName = (string)value;
                    else if (propSuffix.EndsWith("HorizontalAlignment", StringComparison.OrdinalIgnoreCase) && value is string hAlignStr)
                    {
                        // The non-generic TryParse with ignoreCase accepts "center" as well as
                        // "Center". An unknown name returns true without changing the alignment.
                        if (!Enum.TryParse(typeof(HorizontalAlignment), hAlignStr, ignoreCase: true, out object hAlign))
                            return true;

                        textSym.HorizontalAlignment = (HorizontalAlignment)hAlign;
                    }
                    else if (propSuffix.EndsWith("VerticalAlignment", StringComparison.OrdinalIgnoreCase) && value is string vAlignStr)
                    {
                        if (!Enum.TryParse(typeof(VerticalAlignment), vAlignStr, ignoreCase: true, out object vAlign))
                            return true;

                        textSym.VerticalAlignment = (VerticalAlignment)vAlign;
                    }
                    else
                        return false;
                    return true;

                case CIMPointSymbol pointSym:
                    // A color value that is not a string fails this test and falls through to the
                    // final else, which returns false, so ModifySymbol reports the key as
                    // unsupported.
                    if (propSuffix.EndsWith("Color", StringComparison.OrdinalIgnoreCase) && value is string colorStr3)
                    {
                        CIMColor color3 = JsonParser.JsonToColor(colorStr3);
                        if (color3 == null)
                            return true;
                        pointSym.SetColor(color3);
                    }
                    else if (propSuffix.EndsWith("Size", StringComparison.OrdinalIgnoreCase))
                        pointSym.SetSize(JsonParser.ToDouble(value));
                    else
                        return false;
                    return true;

                case CIMLineSymbol lineSym:
                    if (propSuffix.EndsWith("Color", StringComparison.OrdinalIgnoreCase) && value is string colorStr4)
                    {
                        CIMColor color4 = JsonParser.JsonToColor(colorStr4);
                        if (color4 == null)
                            return true;
                        lineSym.SetColor(color4);
                    }
                    else if (propSuffix.EndsWith("Size", StringComparison.OrdinalIgnoreCase))
                        lineSym.SetSize(JsonParser.ToDouble(value));
                    else
                        return false;
                    return true;

                case CIMPolygonSymbol polySym:
                    // OutlineColor goes to the outline; FillColor and the plain "Color" that all
                    // symbols share go to the fill.
                    if (propSuffix.EndsWith("Color", StringComparison.OrdinalIgnoreCase) && !propSuffix.EndsWith("OutlineColor", StringComparison.OrdinalIgnoreCase) && value is string colorStr5)
                    {
                        CIMColor color5 = JsonParser.JsonToColor(colorStr5);
                        if (color5 == null)
                            return true;
                        polySym.SetColor(color5);
                    }
                    else if (propSuffix.EndsWith("OutlineColor", StringComparison.OrdinalIgnoreCase) && value is string colorStr6)
                    {
                        CIMColor color6 = JsonParser.JsonToColor(colorStr6);
                        if (color6 == null)
                            return true;
                        polySym.SetOutlineColor(color6);
                    }
                    else if (propSuffix.EndsWith("Size", StringComparison.OrdinalIgnoreCase))
                        polySym.SetSize(JsonParser.ToDouble(value));
                    else
                        return false;
                    return true;
            }

            // Symbol types not listed above, such as a mesh symbol, are unsupported for every key.
            return false;
        }


        /// <summary>
        /// Splits the key at its last dot to find the symbol. For example, "Graphic.Symbol.Color"
        /// looks up "Graphic.Symbol" as a CIMSymbolReference, and the full key is then passed to
        /// ReadSymbolProperty, which matches on the suffix.
        /// </summary>
        private static object GetSymbol(object cimElement, string propKey)
        {
            // Find the symbol path: everything before the last segment
            int lastDot = propKey.LastIndexOf('.');
            if (lastDot < 0)
                return null;

            string symbolPath = propKey.Substring(0, lastDot);
            CIMSymbolReference symRef = AIUtil.GetInitialValue(cimElement, symbolPath, typeof(CIMSymbolReference)) as CIMSymbolReference;
            // A missing reference, a path that is not a symbol reference, or an empty Symbol all
            // return null. element_get_property then stores that null as the key's value.
            if (symRef?.Symbol == null)
                return null;

            return ReadSymbolProperty(symRef.Symbol, propKey);
        }

        /// <summary>
        /// Finds the symbol the same way GetSymbol does, then writes through WriteSymbolProperty. A
        /// missing symbol is skipped without an error, but a suffix the symbol type cannot take
        /// throws, which makes element_set_property return an error for the whole call.
        /// </summary>
        private static void ModifySymbol(object cimElement, string propKey, object value)
        {
            int lastDot = propKey.LastIndexOf('.');
            if (lastDot < 0)
                return;

            string symbolPath = propKey.Substring(0, lastDot);
            CIMSymbolReference symRef = AIUtil.GetInitialValue(cimElement, symbolPath, typeof(CIMSymbolReference)) as CIMSymbolReference;
            if (symRef?.Symbol == null)
                return;

            if (!WriteSymbolProperty(symRef.Symbol, propKey, value))
                throw new InvalidOperationException("Unsupported symbol property: " + propKey);
            symRef.Symbol = symRef.Symbol; // setter may copy; ensure update
        }
        #endregion


        #region graphic frame
        /// <summary>
        /// The key needs at least three segments, because the second one names the symbol property
        /// on the frame. For a CIMGraphicElement the parent path is forced to "Graphic.Frame";
        /// otherwise the first segment is used as given. For example,
        /// "GraphicFrame.BorderSymbol.Color" looks up "Graphic.Frame.BorderSymbol" on a graphic
        /// element and "GraphicFrame.BorderSymbol" on a map frame.
        /// </summary>
        private static CIMSymbol FindGraphicFrameSymbol(CIMElement cimElement, string propKey)
        {
            // Accepts either:
            //   "GraphicFrame.BackgroundSymbol.FillColor"  (resolves parent prefix)
            //   "Graphic.Frame.BackgroundSymbol.FillColor"
            string[] parts = propKey.Split('.');
            if (parts.Length < 3)
                return null;

            string parentPrefix = cimElement is CIMGraphicElement ? "Graphic.Frame" : parts[0];
            string symbolPath = $"{parentPrefix}.{parts[1]}";

            return AIUtil.GetInitialValue(cimElement, symbolPath, typeof(CIMSymbolReference)) is CIMSymbolReference symRef
                ? symRef.Symbol
                : null;
        }

        /// <summary>
        /// ValidateGraphicFrame is called before either read path. Keys containing "Symbol" read a
        /// frame symbol through the shared suffix matching. Other keys, such as
        /// "GraphicFrame.BackgroundCornerRounding", are read by reflection, and an unresolved path
        /// returns null.
        /// </summary>
        private static object GetGraphicFrame(CIMElement cimElement, string propKey)
        {
            AIElementUtil.ValidateGraphicFrame(cimElement);

            if (propKey.Contains("Symbol", System.StringComparison.OrdinalIgnoreCase))
            {
                CIMSymbol symbol = FindGraphicFrameSymbol(cimElement, propKey);
                if (symbol == null)
                    return null;

                return ReadSymbolProperty(symbol, propKey);
            }

            PropertyInfo prop = AIUtil.FindProperty(cimElement, propKey);
            return prop != null ? AIUtil.GetInitialValue(cimElement, propKey, prop.PropertyType) : null;
        }

        /// <summary>
        /// Mirrors GetGraphicFrame, but every failure is silent: a missing symbol, an unsupported
        /// suffix (WriteSymbolProperty's return value is ignored) and an unresolved reflected path
        /// all leave the element unchanged without throwing. The changes land on the CIM
        /// definition, which element_set_property stores back with SetDefinition.
        /// </summary>
        private static void ModifyGraphicFrame(CIMElement cimElement, string propKey, object value)
        {
            AIElementUtil.ValidateGraphicFrame(cimElement);

            if (propKey.Contains("Symbol", System.StringComparison.OrdinalIgnoreCase))
            {
                CIMSymbol symbol = FindGraphicFrameSymbol(cimElement, propKey);
                if (symbol == null)
                    return;

                WriteSymbolProperty(symbol, propKey, value);
                return;
            }

            PropertyInfo prop = AIUtil.FindProperty(cimElement, propKey);
            if (prop != null)
                AIUtil.SetProperty(cimElement, propKey, prop.PropertyType, value);
        }
        #endregion
        #endregion
        #endregion
    }
}
