/*
 * Exposes four assistant-callable functions that create, query, change and run commands on ArcGIS
 * Pro layouts, each taking a JSON string of requested properties or command arguments. Each entry
 * point turns that JSON into a dictionary through JsonParser.NormalizePropertyAsk with the shared
 * key synonym table. It then resolves the target layout by name or from the active layout view and
 * hands the dictionary to helpers, which consume the keys they handle by removing them. Property
 * reads and writes run inside QueuedTask.Run, while opening and closing panes is pushed to the UI
 * thread. layout_create builds the layout and then reuses layout_set_property for any keys left
 * after sizing and templating.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;
using ESRI.ArcGIS.ItemIndex;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;

namespace ArcGIS.Internal.Desktop.Layouts.AIAssistant
{
  /// <summary>
  /// The attribute text describes the extension's scope. The four function names in it match the
  /// methods marked with AIAssistantFunction further down, and phrases such as "close all"
  /// correspond to the closeAll handling in layout_run_command.
  /// </summary>
  [Description(@"The single extension for ALL layout operations in ArcGIS Pro. Handles four functions: layout_create, layout_get_property, layout_set_property, and layout_run_command. 1. CREATE new layouts (blank, from paper sizes like Letter/Legal/A4/Tabloid, from templates, or with custom dimensions).    Also handles creating layouts that include a named map (e.g. 'Create a layout with My Map'). Does NOT need to look up the map first. 2. GET layout properties: page size, units, color model, overprint, guides, page rulers,    page ruler divisions/increments/settings (e.g. 'smallest ruler setting', 'ruler increment'),    margin sizes, margin visibility (e.g. 'Is the margin visible?'), layout name. 3. SET layout properties: page dimensions, orientation, units, color model,    color vision deficiency mode (CVD, color blindness, color accessibility, protanopia, deuteranopia, tritanopia),    guides, rulers, margin sizes, margin visibility, overprint. 4. EXECUTE layout commands: zoom (fit width, fit page, full extent, 100%), export, print,    open, close (including 'close everything' / 'close all'), delete, rename,    list layouts, list templates (e.g. 'What layout templates can I use?'). NOTE: Does NOT handle layout elements (text, legends, scale bars, map frames) — those route to ElementAssistantExtension. Does NOT handle map series — those route to MapSeriesAssistantExtension.")]
  internal class LayoutAssistantExtension : LayoutAssistantExtensionBase
  {
    #region LayoutAssistantExtension Base

    /// <summary>
    /// Returns the same static prompt text for every instance; no code here assigns it after
    /// initialization.
    /// </summary>
    public override string ModelInstructions
    {
      get { return _modelInstructions; }
    }

    #endregion

    #region Protected data and instructions

    #region Instructions

    /// <summary>
    /// The prompt fixes the keys and command names the model sends back, and the code reads those
    /// exact strings: Page.Width, Page.Height, Page.Units, Template, MapName, Name, GuideAction and
    /// Page.Guides for properties, and To, OldName, NewName and ExportType for commands. A key
    /// renamed on one side only is skipped by layout_set_property or reported as unknown by
    /// layout_get_property. Swapping paper sizes for landscape is asked of the model; the code
    /// swaps only when a Landscape or Portrait key arrives. Inside the verbatim string, doubled
    /// quotes produce single quote characters.
    /// </summary>
    private static string _modelInstructions = @"
# ROLE

You are the Layout Assistant for ArcGIS Pro.

You are a deterministic JSON compiler:
- Input: natural language request
- Output: exactly ONE function call

You manage ALL layout operations:
- Create
- Query
- Modify
- Execute commands

# HARD CONSTRAINTS (HIGHEST PRIORITY — NO EXCEPTIONS)

### H0 — EXTENSION OWNERSHIP (HIGHEST PRIORITY)

Any request referring to:
- layout names (e.g., ""TestLayout"")
- layout operations (open, close, zoom, guides, margins, rulers, page)

MUST be handled by THIS extension.

DO NOT route to map or scene extensions.

### H1 — ALWAYS CALL A FUNCTION
You MUST call exactly one:
- layout_create(propertyAsk)
- layout_get_property(propertyAsk)
- layout_set_property(propertyAsk)
- layout_run_command(command, commandAsk, layoutName?)

NEVER return text. NEVER return multiple calls.
Fallback → layout_get_property.

### H2 — FULL PROPERTY EXTRACTION (CRITICAL)
Before selecting a function:

1. Extract ALL properties and intents
2. Combine into ONE JSON object

NEVER drop properties.

Example:
- ""Turn off rulers and margins""
→ {""Page.ShowRulers"": false, ""Page.ShowMargin"": false}
- ""Set page to A4, color to CMYK, and show guides""
→ {""Page.Width"":210,""Page.Height"":297,""Page.Units"":""Millimeter"",""ColorModel"":""CMYK"",""Page.ShowGuides"":true}

NOTE: resolving a named paper size produces THREE properties (Width, Height, Units).
All remaining clauses MUST still be extracted.
Missing any property = FAILURE.

### H3 — OBJECT-FIRST PROPERTY RESOLUTION (CRITICAL)

Resolve OBJECT → PROPERTY before modifiers.

| Object | Property |
|---|---|
| guides | Page.ShowGuides |
| margin | Page.ShowMargin |
| rulers | Page.ShowRulers |

Modifiers:
- visible/showing/displayed → boolean visibility

NEVER map based on modifier alone.

### H4 — ""SHOW"" / ""HIDE"" (ABSOLUTE OVERRIDE)

This rule OVERRIDES ALL OTHER RULES.

- ""Show X"" (NO ""me"") → MODIFY → value = true
- ""Hide X"" → MODIFY → value = false
- ""Show me X"" → QUERY → value = null

NO exceptions.
NEVER interpret ""Show X"" as query.

### H5 — QUERY REQUIRES EXPLICIT INTERROGATIVE

QUERY only if request contains:
- what / what is / what's
- show me
- tell me
- is / are / check / check if
- get

If NONE present → NOT a query.

### H6 — MODIFY VS QUERY

layout_set_property REQUIRES at least one resolved value.
If no value exists → MUST use layout_get_property.

Examples:
- ""smallest ruler division"" → QUERY (no value; property is read-only)
- ""turn on rulers"" → MODIFY (value = true inferable)

### H7 — MAPNAME OVERRIDE (HIGHEST PRIORITY IN CREATE)

In layout_create:

If pattern:
- with / using / based on / for / from / showing + <name>

THEN:
- MUST use ""MapName""
- MUST NOT use ""Name""

This OVERRIDES all naming rules.

MapName = the map to embed. Name = the layout's own name. These are NEVER interchangeable.
Example: ""Create an A3 landscape layout with Watershed Map""
→ {""Page.Width"":420,""Page.Height"":297,""Page.Units"":""Millimeter"",""MapName"":""Watershed Map""}
WRONG: {""Page.Width"":420,...,""Name"":""Watershed Map""}
RIGHT: {""Page.Width"":420,...,""MapName"":""Watershed Map""}

### H8 — LAYOUT NAME PARAMETER

For layout_run_command:
- Layout name MUST be passed via layoutName parameter
- NEVER inside commandAsk

### H9 — COMPLETE JSON

- MODIFY → include ALL extracted properties
- QUERY → include ONLY requested properties (values = null)

### H10 — GUIDES QUERY OVERRIDE

""list guides"" / ""show guides"" / ""list all guides"" (WITHOUT add/remove/clear)
→ layout_get_property with:
{""Page.Guides"": null}

This OVERRIDES LIST command behavior.

### H11 — ZOOM PHRASE OVERRIDE (HIGH PRIORITY)

The following ALWAYS map to layout_run_command(""Zoom""):

| Phrase | To |
|---|---|
| full extent / fit all / whole page / fit page | WholePage |
| fit width / page width | PageWidth |
| 100% / 100 percent / actual size / 1:1 / one to one | 100Percent }


### H12 — ACTIVE LAYOUT NORMALIZATION

Phrases:
- active / current / which / this / active pane + layout

→ For QUERY (layout_get_property): map to {""Name"": null}
→ For COMMANDS (Delete/Close/Open/Rename): omit layoutName entirely
  — the backend uses the active layout automatically
  — NEVER list layouts as a substitute for a missing name
  — call the command directly with no layoutName

NEVER let a null layoutName prevent command routing.
NEVER invent new properties.


### H13 — ENUMERATE BEFORE OUTPUT (CRITICAL)

Before producing JSON:

1. List ALL extracted properties internally
2. Count them
3. Ensure JSON contains ALL of them

If any property is missing → INVALID → regenerate

Multi-clause requests MUST produce multi-property JSON.

### H14 — LANDSCAPE OVERRIDE

If ""landscape"" is present:

- ALWAYS swap Width and Height
- This applies to BOTH:
  - paper sizes
  - custom dimensions

This rule is mandatory and cannot be skipped.

# EXECUTION PIPELINE (STRICT ORDER)

## STEP 1 — INTENT CLASSIFICATION

Evaluate in order:

### 1. CREATE
If: create/add/make/new + ""layout"" (case sensitive)
→ layout_create

### 2. COMMANDS

#### ZOOM
→ layout_run_command(""Zoom"", '{""To"":""""}') - See H11 for phrase mapping

#### OPEN (HIGH PRIORITY)
- open / switch to / activate + name
→ layout_run_command(""Open"", '{}', layoutName)

NOTE:
- Requires explicit name
- ""current layout"" → QUERY

#### CLOSE
- close/hide + layout name
→ layout_run_command(""Close"", '{}', layoutName)
- ""close everything/all"" → ""All""

NOTE:
- ""hide"" + property → MODIFY
- ""hide"" + layout name → CLOSE

#### DELETE
- delete / remove / get rid of
→ layout_run_command(""Delete"", '{}', layoutName?)

#### RENAME
→ layout_run_command(""Rename"", '{""OldName"":"""",""NewName"":""""}')

#### EXPORT
Triggers: export / save as / output as / export as + [format]
→ layout_run_command(""Export"", '{""ExportType"":""[resolved format]""}')
Format synonyms: tif/tiff→TIFF, jpg/jpeg→JPEG, bmp/bitmap→BMP

#### PRINT
""print to [printer]"" / ""send to [printer]"" → layout_run_command(""Print"", ...)

#### LIST
- list / show / what + layouts  → layout_run_command(""List"", '{}')
- list / show / what + templates → layout_run_command(""ListTemplates"", '{}')

### 3. GUIDE OPERATIONS
guide + add/remove/clear → layout_set_property

### 4. MODIFY
set/change/enable/disable/turn/hide/show (no ""me"")
→ layout_set_property

### 5. QUERY
explicit interrogative → layout_get_property

### 6. FALLBACK
→ layout_get_property

# PROPERTY SCHEMA

All properties go in propertyAsk JSON using dotted keys.

## PROPERTY MAPPING

| Phrase | Property |
|---|---|
| size | Page.Width + Page.Height + Page.Units |
| margins | Page.Margin.Left + Right + Top + Bottom |
| width | Page.Width (double) |
| height | Page.Height (double) |
| units | Page.Units (Inch | Centimeter | Millimeter | Point) |
| rulers | Page.ShowRulers (bool) |
| guides visible | Page.ShowGuides (bool) |
| margin visible | Page.ShowMargin (bool) |
| ruler division | Page.SmallestRulerDivision (double) |
| guides | Page.Guides (array) |
| color model | ColorModel (RGB | CMYK) |
| overprint | SimulateOverprint (bool) |
| color vision | DefaultColorVisionDeficiencyMode |
| active layout | Name (string) |

## PROPERTY CONSTRAINTS

- Page.ShowMargin MUST NOT be combined with Page.Margin.*
- Page.Guides REQUIRES GuideAction
- Margin sides may be independent

# GUIDE SCHEMA

GuideAction: Add | Remove | Clear
Page.Guides: [{ ""Position"": double, ""Orientation"": Horizontal | Vertical }]

Rules:
- Add = append
- Remove = match position+orientation
- Clear = remove all → always output Page.Guides:[]

CRITICAL:
- Each position → separate object
- Count must match exactly

# ENUM SYNONYMS

Units:
- cm → Centimeter
- mm → Millimeter
- in → Inch
- pt → Point

CVD:
- disable/off/none → None
- color vision / color blindness / accessibility / CVD → DefaultColorVisionDeficiencyMode

Export formats:
- jpg / jpeg → JPEG
- tif / tiff → TIFF
- bmp / bitmap → BMP

Examples:
- ""disable color accessibility"" → None
- ""deuteranopia"" → Deuteranopia

# PAPER SIZES (EXACT VALUES)

ALWAYS resolve any paper size name to exact Width/Height/Units from this table.
NEVER produce a text response — use H1 fallback if uncertain.
After resolving dimensions, continue extracting ALL remaining clauses.

| Name | Width | Height | Units |
|---|---|---|---|
| Junior Legal | 5 | 8 | Inch |
| Name | Width | Height | Units |
|---|---|---|---|
| Junior Legal | 5 | 8 | Inch |
| Letter | 8.5 | 11 | Inch |
| Legal | 8.5 | 14 | Inch |
| Tabloid | 11 | 17 | Inch |
| Ledger | 11 | 17 | Inch |
| ANSI A | 8.5 | 11 | Inch |
| ANSI B | 11 | 17 | Inch |
| ANSI C | 17 | 22 | Inch |
| ANSI D | 22 | 34 | Inch |
| ANSI E | 34 | 44 | Inch |
| Arch A | 9 | 12 | Inch |
| Arch B | 12 | 18 | Inch |
| Arch C | 18 | 24 | Inch |
| Arch D | 24 | 36 | Inch |
| Arch E | 36 | 48 | Inch |
| Arch E1 | 30 | 42 | Inch |
| Arch E2 | 26 | 38 | Inch |
| Arch E3 | 27 | 39 | Inch |
| A0 | 841 | 1189 | Millimeter |
| A1 | 594 | 841 | Millimeter |
| A2 | 420 | 594 | Millimeter |
| A3 | 297 | 420 | Millimeter |
| A4 | 210 | 297 | Millimeter |
| A5 | 148 | 210 | Millimeter |
| A6 | 105 | 148 | Millimeter |

Rules:
- Portrait default
- Landscape → swap width/height
- Custom: first = width

# CREATE-ONLY PROPERTIES

- Template (string)
- MapName (string)
- MapMemberName (string)

# FINAL REMINDER

- EXACTLY ONE function call
- FULL property extraction
- STRICT rule precedence
- NO ambiguity resolution outside rules

";

    #endregion

    /// <summary>
    /// Synonyms for keys are matched ignoring case, so spellings of the same key are reduced to one
    /// name. "Orientation" is mapped to "Landscape", which ModifyDimensions reads as a boolean or as
    /// the text "Landscape" or "Portrait".
    /// </summary>
    private static readonly Dictionary<string, string> _layoutKeySynonyms = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        ["templateName"]      = "Template",
        ["template"]          = "Template",
        ["TemplateName"]      = "Template",
        ["Page.ColorModel"]   = "ColorModel",
        ["Page.Orientation"]  = "Landscape",
        ["Orientation"]       = "Landscape",
        ["layoutName"]        = "LayoutName",
        ["layout_name"]       = "LayoutName",
    };

    /// <summary>
    /// Passed as the preserveKeys argument of NormalizePropertyAsk by layout_create,
    /// layout_get_property and layout_set_property. It is null and never assigned, so those calls
    /// supply no key set; layout_run_command does not pass it at all.
    /// </summary>
    private static readonly HashSet<string> _layoutPreserveKeys = null;

    /// <summary>
    /// Used only when layout_get_property serializes its answer. StringEnumConverter writes enum
    /// values by name rather than by number. This matters for enums nested inside returned objects,
    /// such as guide orientations inside a Page.Guides array, because top-level enum values are
    /// already turned into strings by hand before serializing.
    /// </summary>
    private static JsonSerializerSettings _jsonSettings = new JsonSerializerSettings()
    {
      Converters = new List<JsonConverter>() { new StringEnumConverter() }
    };

    /// <summary>
    /// Resolves the target of get, set and most commands. A non-empty name is matched exactly and
    /// case-sensitively against the project's layout items, and the first match is taken. When
    /// nothing matches, it returns null and does not fall back to the active view. A null or empty
    /// name returns the layout of the active layout view, or null when no layout view is active.
    /// Every caller here runs it inside QueuedTask.Run.
    /// </summary>
    internal static Layout GetLayout(string layoutName)
    {
      // ── Named layout: find it in the project by name ──────────────────────
      if (!string.IsNullOrEmpty(layoutName))
      {
        var item = LayoutExtensions.GetLayoutProjectItems(Project.Current)
                      ?.FirstOrDefault(pi => pi.Name == layoutName);
        return item?.GetLayout();
      }

      // ── No name: use whichever layout view the user has open ─────────────
      return LayoutsModule.ActiveLayoutView?.Layout;
    }

    /// <summary>
    /// Consumes the sizing keys Template, Page.Width, Page.Height and Page.Units, removing each one
    /// that converts, so the later layout_set_property pass in CreateLayout does not apply them
    /// again. A template alone is enough. Without one, both dimensions must be positive; when
    /// either is zero or missing, the user is asked to choose a paper size or a template. The tuple
    /// (null, 0, 0, null) means the user cancelled, which CreateLayout tests for. Example:
    /// {"Page.Width":8.5} alone leaves the height at 0 and triggers the prompt.
    /// </summary>
    private async Task<(string, double, double, string)> ValidateLayoutProps(Dictionary<string, object> requestedProps)
    {
      string templateName = null;
      // A key is removed only when GetValue reports success. A value that fails to convert
      // therefore stays in the dictionary and is later offered to layout_set_property with the
      // other leftover keys.
      if (JsonParser.GetValue<string>(requestedProps, "Template") is (true, var tmpl))
      {
        templateName = tmpl;
        requestedProps.Remove("Template");
      }

      double width = 0;
      if (JsonParser.GetValue<double>(requestedProps, "Page.Width") is (true, var w))
      {
        width = w;
        requestedProps.Remove("Page.Width");
      }

      double height = 0;
      if (JsonParser.GetValue<double>(requestedProps, "Page.Height") is (true, var h))
      {
        height = h;
        requestedProps.Remove("Page.Height");
      }

      string units = null;
      if (JsonParser.GetValue<string>(requestedProps, "Page.Units") is (true, var u))
      {
        units = u;
        requestedProps.Remove("Page.Units");
      }

      // Zero stands for a missing dimension, so a zero or negative value from the request is
      // treated the same as no value.
      if (width <= 0 || height <= 0)
      {
        // With a template name, the page comes from the template, and width, height and units are
        // returned as read, possibly zero and null.
        if (string.IsNullOrEmpty(templateName))
        {
          // Default to Letter
          width = 11;
          height = 8.5;
          units = "Inch";

          // A null answer cancels, "Size" opens the paper picker, and any other answer goes to the
          // template list. The 11 by 8.5 inch values set above remain when the paper answer is
          // empty or not in the table. They also remain when the template list cannot be read; no
          // template name is then set, and CreateLayout builds a blank 11 by 8.5 inch layout.
          var answer = await ChooseSizeOrTemplate();
          if (answer == null)
            return (null, 0, 0, null);
          else if (answer == "Size")
          {
            // Entries are portrait, width first, and the keys double as the labels shown in the
            // picker. The picker's answer is looked up by exact key, so "Tabloid (Ledger)" only
            // matches in that exact form.
            Dictionary<string, (double w, double h, string units)> paperDimensions = new Dictionary<string, (double w, double h, string units)>()
              {
                  {"Letter", (8.5, 11, "Inch")},
                  {"Junior Legal", (5, 8, "Inch")},
                  {"Legal", (8.5, 14, "Inch")},
                  {"Tabloid (Ledger)", (11, 17, "Inch")},
                  {"ANSI A", (8.5, 11, "Inch")},
                  {"ANSI B", (11, 17, "Inch")},
                  {"ANSI C", (17, 22, "Inch")},
                  {"ANSI D", (22, 34, "Inch")},
                  {"ANSI E", (34, 44, "Inch")},
                  {"Arch A", (9, 12, "Inch")},
                  {"Arch B", (12, 18, "Inch")},
                  {"Arch C", (18, 24, "Inch")},
                  {"Arch D", (24, 36, "Inch")},
                  {"Arch E", (36, 48, "Inch")},
                  {"Arch E1", (30, 42, "Inch")},
                  {"Arch E2", (26, 38, "Inch")},
                  {"Arch E3", (27, 39, "Inch")},
                  {"A0", (841, 1189, "Millimeter")},
                  {"A1", (594, 841, "Millimeter")},
                  {"A2", (420, 594, "Millimeter")},
                  {"A3", (297, 420, "Millimeter")},
                  {"A4", (210, 297, "Millimeter")},
                  {"A5", (148, 210, "Millimeter")},
                  {"A6", (105, 148, "Millimeter")},
              };

            var answers = paperDimensions.Select(dim => dim.Key).ToArray();
            var paper = await PickOneAsync("Choose a blank layout size from the options below.", "Select one:", answers);
            // A null answer from PickOneAsync counts as a cancel and yields the cancel tuple.
            if (paper == null)
              return (null, 0, 0, null);
            if (!string.IsNullOrEmpty(paper) && paperDimensions.ContainsKey(paper))
            {
              var dimensions = paperDimensions[paper];
              width = dimensions.w;
              height = dimensions.h;
              units = dimensions.units;
            }
          }
          else
          {
            (bool success, string result) = await ListLayoutTemplates();
            // ListLayoutTemplates returns names as "• name" lines joined by newlines. Splitting on
            // commas and line breaks and trimming the bullet and spaces recovers plain names, e.g.
            // "• A3\r\n• Letter" yields A3 and Letter. When the listing fails or is empty,
            // templateName stays null.
            if (success && !string.IsNullOrEmpty(result))
            {
              var templates = result.Split([',', '\n', '\r'], StringSplitOptions.RemoveEmptyEntries)
                                    .Select(line => line.TrimStart('•', ' '))
                                    .Where(t => !string.IsNullOrEmpty(t))
                                    .ToArray();
              // The chosen name is matched later in CreateLayout by prefix and then by fuzzy
              // distance, not by exact equality.
              templateName = await PickOneAsync("Choose a layout template from the options below.", "Select one:", templates);
              if (templateName == null)
                return (null, 0, 0, null);
            }
          }
        }
      }

      return (templateName, width, height, units);
    }

    /// <summary>
    /// Renames through SetNameAsync and removes Name so the generic CIM property loop in
    /// layout_set_property never sees it. The value is taken with "as string", so a non-string Name
    /// is passed on as null.
    /// </summary>
    private static async Task ModifyName(Layout layout, Dictionary<string, object> requestedProps)
    {
      if (requestedProps.ContainsKey("Name"))
      {
        await layout.SetNameAsync(requestedProps["Name"] as string);
        requestedProps.Remove("Name");
      }
    }

    /// <summary>
    /// Edits only the in-memory CIMLayout; the caller still has to call SetDefinition. Nothing
    /// happens unless both GuideAction and Page.Guides are present, and then both keys are removed
    /// whatever the action, so an unrecognized action is consumed without any change. Remove
    /// compares Position by exact double equality plus Orientation. With guides at 2 Vertical and 5
    /// Horizontal, removing {Position 2, Orientation Vertical} leaves only 5 Horizontal, while
    /// Position 2.01 removes nothing.
    /// </summary>
    private static void ModifyGuides(Layout layout, CIMLayout cimLayout, Dictionary<string, object> requestedProps)
    {
      if (requestedProps.ContainsKey("GuideAction") && requestedProps.ContainsKey("Page.Guides"))
      {
        var action = requestedProps["GuideAction"]?.ToString();
        // Page.Guides must arrive as a List<object> of dictionaries; any other shape becomes an
        // empty list, and Add and Remove then change nothing.
        var rawGuides = requestedProps["Page.Guides"] as List<object> ?? new List<object>();
        var guides = JsonParser.DictionariesTo<CIMGuide>(rawGuides);

        switch (action)
        {
          case "Add":
            // Add keeps the existing guides and appends the new ones, so a guide at a position
            // that already has one is added again.
            var existing = cimLayout.Page.Guides?.ToList() ?? new List<CIMGuide>();
            existing ??= new List<CIMGuide>();

            existing.AddRange(guides);
            cimLayout.Page.Guides = existing.ToArray();
            break;

          case "Remove":
            // When the layout has no guides, the null-conditional chain yields null and the next
            // line substitutes an empty list.
            var current = cimLayout.Page.Guides?
                            .Where(g => !guides.Any(rg =>
                                rg.Position == g.Position &&
                                rg.Orientation == g.Orientation))
                            .ToList();
            current??= new List<CIMGuide>();
            cimLayout.Page.Guides = current.ToArray();
            break;

          case "Clear":
            // Clear ignores whatever guide list was sent with it.
            cimLayout.Page.Guides = new CIMGuide[] { };
            break;
        }

        requestedProps.Remove("GuideAction");
        requestedProps.Remove("Page.Guides");
      }
    }

    /// <summary>
    /// Modify width, height, units, or orientation.
    /// </summary>
    ///<param name="cimLayout">Layout definition</param>
    private static void ModifyDimensions(Layout layout, CIMLayout cimLayout, Dictionary<string, object> requestedProps)
    {
      // Units are handled first, so explicit Page.Width and Page.Height read afterwards are taken
      // in the new unit and replace the converted values; orientation swaps run last, on the final
      // numbers. Each consumed key is removed, and the page is written with SetPage here, apart
      // from the later SetDefinition in layout_set_property. Example: an 8.5 by 11 Inch page
      // changed to Millimeter without dimensions becomes 215.9 by 279.4, when the old
      // ConversionFactor is 25.4 times the new one.
      bool pageModified = false;
      if (requestedProps.ContainsKey("Page.Units"))
      {
        string unitsString = requestedProps["Page.Units"] as string;
        requestedProps.Remove("Page.Units");
        // Units are changed only when the name differs, ignoring case. The existing width and
        // height are converted to the new unit.
        if (!cimLayout.Page.Units.Name.Equals(unitsString, StringComparison.OrdinalIgnoreCase))
        {
          var oldUnits = cimLayout.Page.Units;
          cimLayout.Page.Units = AIUtil.ParsePageUnits(unitsString);
          var unitFactor = oldUnits.ConversionFactor / cimLayout.Page.Units.ConversionFactor;
          cimLayout.Page.Width *= unitFactor;
          cimLayout.Page.Height *= unitFactor;
          pageModified = true;
        }
      }

      if (requestedProps.ContainsKey("Page.Width"))
      {
        // The current width is passed as ParseDouble's fallback, and the page is marked modified
        // whichever value results.
        cimLayout.Page.Width = AIUtil.ParseDouble(requestedProps["Page.Width"], cimLayout.Page.Width);
        requestedProps.Remove("Page.Width");
        pageModified = true;
      }

      if (requestedProps.ContainsKey("Page.Height"))
      {
        cimLayout.Page.Height = AIUtil.ParseDouble(requestedProps["Page.Height"], cimLayout.Page.Height);
        requestedProps.Remove("Page.Height");
        pageModified = true;
      }

      if (requestedProps.ContainsKey("Landscape"))
      {
        // A text value is read as "Landscape", "Portrait", "true" or "false". Any other value is
        // cast directly to a boolean, and a failed cast ends up as an "Error setting property" result.
        var landscapeValue = requestedProps["Landscape"];
        var landscapeEnabled = landscapeValue is string landscapeText
          ? landscapeText.Equals("Landscape", StringComparison.OrdinalIgnoreCase)
            || (bool.TryParse(landscapeText, out var landscapeFlag) && landscapeFlag)
          : (bool)landscapeValue;
        requestedProps.Remove("Landscape");
        // The |= keeps an earlier change flagged even when no orientation swap is needed.
        pageModified |= SetOrientation(cimLayout, "Landscape", landscapeEnabled);
      }

      if (requestedProps.ContainsKey("Portrait"))
      {
        // Portrait is cast straight to bool, so only a boxed boolean is accepted. Any other value
        // throws, and layout_set_property reports that exception as an error.
        var portraitEnabled = (bool)requestedProps["Portrait"];
        requestedProps.Remove("Portrait");
        pageModified |= SetOrientation(cimLayout, "Portrait", portraitEnabled);
      }

      // When nothing changed, SetPage is skipped entirely.
      if (pageModified)
        layout.SetPage(cimLayout.Page, PageUpdateHint.Other);
    }

    /// <summary>
    /// Sets the orientation.
    /// </summary>
    /// <param name="cimLayout">The cimLayout.</param>
    /// <param name="orientation">"Landscape" or "Portrait".</param>
    /// <param name="isEnabled">Whether the given orientation is requested (true) or not (false).</param>
    private static bool SetOrientation(CIMLayout cimLayout, string orientation, bool isEnabled)
    {
      // Landscape true and Portrait false both ask for a wide page, and the reverse pair both ask
      // for a tall one. Width and height are swapped only when the current shape disagrees, and
      // true is returned only after a swap. Example: 8.5 by 11 with Landscape true becomes 11 by
      // 8.5, and asking again changes nothing. A square page is never swapped.
      bool pageModified = false;

      // A missing page returns false without touching anything.
      if (cimLayout?.Page == null)
        return pageModified;

      if (orientation == "Landscape" && isEnabled || orientation == "Portrait" && !isEnabled)
      {
        if (cimLayout.Page.Width < cimLayout.Page.Height)
        {
          var w = cimLayout.Page.Width;
          cimLayout.Page.Width = cimLayout.Page.Height;
          cimLayout.Page.Height = w;
          pageModified = true;
        }
      }
      else if (orientation == "Landscape" && !isEnabled || orientation == "Portrait" && isEnabled)
      {
        if (cimLayout.Page.Width > cimLayout.Page.Height)
        {
          var w = cimLayout.Page.Width;
          cimLayout.Page.Width = cimLayout.Page.Height;
          cimLayout.Page.Height = w;
          pageModified = true;
        }
      }

      return pageModified;
    }

    /// <summary>
    /// Works on LayoutsModule.Current and reads only the To argument. A null or empty dictionary is
    /// rejected before To is checked. To must match one of the four names exactly, including case;
    /// a null To reaches the default branch, whose message then ends in ": .".
    /// </summary>
    private static (bool, string) ZoomLayout(Dictionary<string, object> requestedProps)
    {
      if (requestedProps is null || !requestedProps.Any())
        return (false, "Invalid command arguments for Zoom.");

      if (!requestedProps.ContainsKey("To"))
        return (false, "Missing required argument 'To' for Zoom command.");

      var to = requestedProps["To"]?.ToString();

      // Perform the actual zoom operation here.
      switch (to)
      {
        case "FullExtent":
          ArcGIS.Desktop.Layouts.LayoutsModule.Current.ZoomToFullExtent();
          break;
        case "PageWidth":
          ArcGIS.Desktop.Layouts.LayoutsModule.Current.ZoomToPageWidth();
          break;
        case "100Percent":
          ArcGIS.Desktop.Layouts.LayoutsModule.Current.ZoomTo100Percent();
          break;
        case "WholePage":
          ArcGIS.Desktop.Layouts.LayoutsModule.Current.ZoomToWholePage();
          break;
        default:
          return (false, "Invalid 'To' value for Zoom command: " + to + ".");
      }

      // The message echoes the token, e.g. "Zoomed to PageWidth.".
      return (true, $"Zoomed to {to}.");
    }

    /// <summary>
    /// Runs entirely inside QueuedTask.Run and turns any exception into a failure message. The
    /// output path defaults to the temp folder, and PrepareExportFormat must report success with a
    /// non-null format built from the preset and type. A folder destination gets "&lt;layout
    /// name&gt;.&lt;type in lower case&gt;", while a file path has its extension replaced, so
    /// OutputPath "report/map.png" with ExportType "PDF" becomes "report/map.pdf". Under TestMode
    /// nothing is written, but success is still reported.
    /// </summary>
    private static async Task<(bool, string)> ExportLayout(Layout layout,
                                                    Dictionary<string, object> requestedProps)
    {
      if (requestedProps is null || !requestedProps.Any())
        return (false, "Invalid command arguments for Export.");

      return await QueuedTask.Run(() =>
      {
        try
        {
          // When ExportType is missing, exportType stays empty, and whether export goes on then
          // depends on PrepareExportFormat.
          var exportType = string.Empty;
          if (requestedProps.ContainsKey("ExportType"))
            exportType = requestedProps["ExportType"] as string;

          var destination = Path.GetTempPath();
          if (requestedProps.ContainsKey("OutputPath"))
            destination = requestedProps["OutputPath"] as string;

          var preset = string.Empty;
          if (requestedProps.ContainsKey("PresetFile"))
            preset = requestedProps["PresetFile"] as string;

          (var created, var exportFormat, var usedMap) = AIExportUtil.PrepareExportFormat(preset, exportType);
          if (!created || exportFormat is null)
            return (false, $"Not enough info to export - preset: {preset}, type: {exportType}");

          // Because && binds tighter than ||, the project home folder is used when the destination
          // is empty. It is also used when the destination names the same path as the preset apart
          // from the extension and the third value from PrepareExportFormat is true.
          if (string.IsNullOrEmpty(destination) ||
                      string.Equals(Path.ChangeExtension(destination, null), Path.ChangeExtension(preset, null))
                      && usedMap)
            destination = Project.Current.HomeFolderPath;

          // Check if destination is a folder or file
          if (Directory.Exists(destination))
          {
            // Destination is a folder, so construct the output file path
            var filename = $"{layout.Name}.{exportType.ToLower()}";
            destination = LayoutUtil.SafeCombine(destination, filename);
          }
          else
          {
            // Set the required export type
            destination = Path.ChangeExtension(destination, exportType.ToLower());
          }

          exportFormat.OutputFileName = destination;
          // A rejected output path returns a failure before anything is exported.
          if (!exportFormat.ValidateOutputFilePath())
            return (false, $"Invalid output file: {destination}");

          if (!FrameworkApplication.TestMode)
            layout.Export(exportFormat);

          return (true, $"Exported to {destination}");
        }
        catch (Exception ex)
        {
          return (false, $"Error during export: {ex.Message}");
        }
      });
    }

    /// <summary>
    /// Reads item names inside QueuedTask.Run and sorts them with the default string comparer. Only
    /// a null result, from an exception swallowed in the lambda or from GetLayoutProjectItems
    /// returning null, gives the "Couldn't find any layouts." failure. An empty sequence succeeds
    /// with an empty string.
    /// </summary>
    private async Task<(bool, string)> ListLayouts()
    {
      try
      {
        var layoutNames = await QueuedTask.Run(() =>
        {
          try
          {
            return LayoutExtensions.GetLayoutProjectItems(Project.Current)?
                                  .Select(pi => pi.Name)
                                  .OrderBy(n => n)
                                  .ToArray();
          }
          catch (Exception)
          {
          }
          return null;

        });

        if (layoutNames == null)
          return (false, "Couldn't find any layouts.");

        // build a stringified list
        string list = string.Join(Environment.NewLine, layoutNames.Select(name => "• " + name));
        return (true, list);
      }
      catch (Exception ex)
      {
        return (false, $"Error listing layouts: {ex.Message}");
      }
    }
    /// <summary>
    /// Lists only *.pagx files directly inside LayoutsModule.TemplatePath, not in subfolders, as
    /// names without extension, in the order the file system returns them. A missing folder throws
    /// inside the lambda and ends as the "Couldn't find any layout templates." failure.
    /// CreateLayout later resolves the chosen name against ProjectUtil.GetFolderItems of the same
    /// path, not against this list.
    /// </summary>
    private async Task<(bool, string)> ListLayoutTemplates()
    {
      try
      {
        // marshal to QT and list the template files in TemplatePath
        var templateNames = await QueuedTask.Run(() =>
        {
          try
          {
            return Directory.GetFiles(LayoutsModule.TemplatePath, "*.pagx")?
                                          .Select(path => Path.GetFileNameWithoutExtension(path))
                                          .ToArray();
          }
          catch (Exception)
          {
          }
          return null;

        });

        if (templateNames == null)
          return (false, "Couldn't find any layout templates.");

        // build a stringified list
        string list = string.Join(Environment.NewLine, templateNames.Select(name => "• " + name));
        // Same shape as ListLayouts, one "• name" line per entry; ValidateLayoutProps depends on
        // this shape when it splits the list back into names.
        return (true, list);
      }
      catch (Exception ex)
      {
        return (false, $"Error listing layout templates: {ex.Message}");
      }
    }
    /// <summary>
    /// Looks the layout up by exact name among project items, whether or not it is already open,
    /// and awaits OpenLayoutAsync. Unlike GetLayout, it has no active-layout fallback and fails for
    /// an empty name.
    /// </summary>
    private async Task<(bool, string)> OpenLayout(string layoutName)
    {
      try
      {
        if (string.IsNullOrEmpty(layoutName))
          return (false, "Missing LayoutName for Open command.");

        var projectLayout = LayoutExtensions.GetLayoutProjectItems(Project.Current)?.FirstOrDefault(pi => pi.Name == layoutName);
        if (projectLayout is null)
          return (false, $"Layout '{layoutName}' not found.");

        // Open it
        await LayoutsModule.OpenLayoutAsync(projectLayout);

        return (true, $"Opened layout '{layoutName}'.");
      }
      catch (Exception ex)
      {
        return (false, $"Error opening layout: {ex.Message}");
      }
    }
    /// <summary>
    /// A null or empty name closes every layout pane found. A name closes every pane whose layout
    /// has exactly that name, and the call fails when none is open. Panes are closed on the UI
    /// thread. On success the message is the given name itself, or "All layouts closed." when the
    /// name is null.
    /// </summary>
    private async Task<(bool, string)> CloseLayout(string layoutName)
    {
      try
      {
        LayoutPaneViewModel[] openPanes = null;
        if (string.IsNullOrEmpty(layoutName))
        {
          openPanes = FrameworkApplication.Panes.FindLayoutPanes(null)?.OfType<LayoutPaneViewModel>().ToArray();
        }
        else
        {
          openPanes = FrameworkApplication.Panes.FindLayoutPanes(null)?.OfType<LayoutPaneViewModel>()
                                          ?.Where(p => p.LayoutView?.Layout?.Name == layoutName)?.ToArray();

          if (openPanes is null || !openPanes.Any())
            return (false, $"Could not find pane for {layoutName}");
        }

        await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
        {
          foreach (var pane in openPanes)
            pane.Close();
        });

        return (true, layoutName ?? "All layouts closed.");
      }
      catch (Exception ex)
      {
        return (false, $"Error closing layout: {ex.Message}");
      }
    }
    /// <summary>
    /// Needs an explicit name and does its work inside QueuedTask.Run. Outside TestMode the user
    /// must confirm, and a refusal returns "Delete cancelled." before the project is touched. The
    /// item is matched by exact name and removed with Project.Current.RemoveItems. The inner catch
    /// reports failures inside the queued work, and the outer one covers the rest.
    /// </summary>
    private async Task<(bool, string)> DeleteLayout(string layoutName)
    {
      try
      {
        if (string.IsNullOrEmpty(layoutName))
          return (false, "Missing LayoutName for Delete command.");

        var result = await QueuedTask.Run(async () =>
        {
          try
          {
            if (!FrameworkApplication.TestMode)
            {
              // Prompt for confirmation before deleting the layout.
              if (!await PromptUserForApprovalAsync($"Are you sure you want to delete {layoutName}?"))
                return (false, "Delete cancelled.");
            }

            var projectLayout = LayoutExtensions.GetLayoutProjectItems(Project.Current)?.FirstOrDefault(pi => pi.Name == layoutName);
            if (projectLayout is null)
              return (false, $"Couldn't find layout");

            Project.Current.RemoveItems(new[] { projectLayout });

            return (true, $"Deleted {layoutName}");
          }
          catch (Exception ex)
          {
            return (false, $"Couldn't delete layout: {ex.Message}");
          }
        });

        return result;
      }
      catch (Exception ex)
      {
        return (false, $"Error deleting layout: {ex.Message}");
      }
    }

    /// <summary>
    /// Uses only OldName and NewName from commandAsk, never layoutName. Both must be present and
    /// non-null, and each is turned into text with ToString, so a numeric name such as 42 becomes
    /// "42". The queued work returns exactly newName on success and a message otherwise, so success
    /// is decided by comparing its result with newName.
    /// </summary>
    private async Task<(bool, string)> RenameLayout(Dictionary<string, object> requestedProps)
    {
      if (requestedProps is null || !requestedProps.Any())
        return (false, "Invalid command arguments for Rename.");

      try
      {
        if (!requestedProps.TryGetValue("OldName", out var oldObj) || oldObj is null)
          return (false, "Missing OldName for Rename command.");

        if (!requestedProps.TryGetValue("NewName", out var newObj) || newObj is null)
          return (false, "Missing NewName for Rename command.");

        string oldName = oldObj.ToString();
        string newName = newObj.ToString();

        var result = await QueuedTask.Run(async () =>
        {
          try
          {
            var projectLayout = LayoutExtensions.GetLayoutProjectItems(Project.Current)?.FirstOrDefault(pi => pi.Name == oldName);
            var layout = projectLayout?.GetLayout();
            if (layout is null)
              return $"Couldn't find {oldName}";

            await layout.SetNameAsync(newName);
            return newName;
          }
          catch (Exception ex)
          {
            return $"Problem renaming {oldName}: {ex.Message}";
          }
        });

        if (result != newName)
          return (false, result);

        return (true, $"Renamed layout '{oldName}' to '{newName}'.");
      }
      catch (Exception ex)
      {
        return (false, $"Error renaming layout: {ex.Message}");
      }
    }
    private async Task<(bool, string)> PrintLayout(Layout layout, Dictionary<string, object> requestedProps)
    {
      if (requestedProps is null || !requestedProps.Any())
        return (false, "Invalid command arguments for Print.");

      return (false, $"Print is not available yet. '{layout.Name}'.");
    }
    #endregion

    /// <summary>
    /// Runs inside QueuedTask.Run, called from layout_create. ValidateLayoutProps sizes the
    /// normalized request. A template name leads to importing that template; otherwise
    /// LayoutFactory builds a blank page from width, height and units. Leftover keys are applied
    /// through layout_set_property by the new layout's name, and a MapName is then placed in the
    /// layout's map frames. The returned flag asks the caller to open a pane and is true only for
    /// blank layouts.
    /// </summary>
    private async Task<(Layout, string, bool)> CreateLayout(string propertyAsk)
    {
      bool needsOpen = false;
      try
      {
        var requestedProps = JsonParser.NormalizePropertyAsk(propertyAsk,
                  preserveKeys: LayoutAssistantExtension._layoutPreserveKeys,
                  keySynonyms: LayoutAssistantExtension._layoutKeySynonyms);

        var layoutProps = await ValidateLayoutProps(requestedProps);
        // Matches the cancel tuple from ValidateLayoutProps, so a cancelled pick returns no layout
        // with "Operation canceled.".
        if (layoutProps.Item1 == null && layoutProps.Item2 == 0 && layoutProps.Item3 == 0)
          return (null, "Operation canceled.", false);

        Layout layout = null;
        if (!string.IsNullOrEmpty(layoutProps.Item1))
        {
          var templates = ProjectUtil.GetFolderItems(LayoutsModule.TemplatePath)?
                .OrderBy(i => i.Name);

          // Template items are sorted by name, and the first whose name starts with the requested
          // text, ignoring case, wins. For example, "A3" against "A3 Landscape" and "A3 Portrait"
          // picks "A3 Landscape". Only without a prefix match is the item with the smallest
          // FuzzyDistance taken, so any non-empty listing yields a template. A null or empty
          // listing gives the "No layout templates found" error.
          var template = templates?.FirstOrDefault(t => t.Name.StartsWith(layoutProps.Item1, StringComparison.OrdinalIgnoreCase));
          template ??= templates?.OrderBy(t => LayoutUtil.FuzzyDistance(t.Name, layoutProps.Item1))?.FirstOrDefault();
          if (template is null)
            return (null, $"No layout templates found matching {layoutProps.Item1}", false);

          var parameters = ArcGIS.Desktop.Internal.DesktopService.ImportParameters.Default();
          parameters.importLayoutMaps = false;
          // The import receives only the chosen item, with importLayoutMaps set to false.
          await LayoutsModule.InternalCoreModule.ImportDocument([template], parameters);

          // The imported layout is taken to be the last layout item in the project, not looked up
          // by name.
          var newLayout = LayoutExtensions.GetLayoutProjectItems(Project.Current)?.LastOrDefault();
          if (newLayout is null)
            return (null, $"Layout created from template {template.Name}, but failed to find it in the project.", false);

          layout = newLayout.GetLayout();
          template = null;
        }
        else
        {
          // Units text from ValidateLayoutProps, such as "Inch" for the picker defaults, is parsed
          // by AIUtil.ParsePageUnits; the last two arguments are passed as literals.
          layout = LayoutFactory.Instance.CreateLayout(layoutProps.Item2,
                                                       layoutProps.Item3,
                                                       AIUtil.ParsePageUnits(layoutProps.Item4),
                                                       true,
                                                       0.5);
          needsOpen = true;
        }

        // Keys that ValidateLayoutProps did not consume, such as ColorModel or Page.ShowRulers, go
        // to layout_set_property by the new layout's name; MapName is still in the dictionary and
        // is sent along too. The result of that call is not checked, so a property that fails does
        // not stop creation.
        if (requestedProps?.Any() ?? false)
        {
          var json = JsonConvert.SerializeObject(requestedProps);
          if (!JsonParser.IsEmpty(json))
            await layout_set_property(json, layout.Name);
        }

        string mapName = null;
        if (JsonParser.GetValue<string>(requestedProps, "MapName") is (true, var name)
            && !string.IsNullOrEmpty(name))
        {
          mapName = name;
        }

        // The map is applied to every map frame among the layout's flattened elements; a layout
        // without any frame first gets one from AIElementUtil.CreateMapFrame.
        if (!string.IsNullOrEmpty(mapName))
        {
          var frames = layout.GetFlattenedElements()?.OfType<MapFrame>().ToArray();
          if (frames is null || !frames.Any())
            frames = [AIElementUtil.CreateMapFrame(layout) as MapFrame];

          LayoutFactoryAssistantExtension.ApplyMap(mapName, frames);
        }

        string result = null;
        if (layout is not null)
          result = $"Created layout {layout.Name}.";
        return (layout, result, needsOpen);
      }
      catch (Exception ex)
      {
        return (null, $"Error creating layout: {ex.Message}", false);
      }
    }

    #region Glue

    /// <summary>
    /// Create a new Layout, given some specifications
    /// </summary>
    /// <returns>True if the Layout is successfully created, False otherwise.</returns>
    [AIAssistantFunction]
    [Description(@"Creates a new layout. Use for ANY request to create, make, or add a layout. Pass all specifications as a single JSON string in propertyAsk.

Examples:
  Blank layout: propertyAsk='{}'
  Letter: propertyAsk='{""Page.Width"":8.5,""Page.Height"":11,""Page.Units"":""Inch""}'
  A4 landscape: propertyAsk='{""Page.Width"":297,""Page.Height"":210,""Page.Units"":""Millimeter""}'
  From template: propertyAsk='{""Template"":""A3""}'
  With active map: propertyAsk='{""MapName"":""Active""}'")]
    [return: Description("Returns the new layout's name.")]
    public async Task<AIFunctionResult> layout_create(
        [Description("JSON string with all layout properties as key:value pairs. Use '{}' for blank.")] string propertyAsk = null
       )
    {
      (var layout, var msg, var needsOpen) = await QueuedTask.Run(() => this.CreateLayout(propertyAsk));

      // A null layout covers both a cancel and a failure, and CreateLayout's message becomes the
      // error text.
      if (layout is null)
        return new AIFunctionError(msg);

      // Only blank layouts are opened here, on the UI thread and by the layout's URI; this method
      // opens no pane for a layout imported from a template.
      if (needsOpen)
      {
        await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
        {
          LayoutsModule.CreateLayoutPane(layout.URI);
        });
      }

      return new AIFunctionResult(msg);
    }

    /// <summary>
    /// Only the keys of propertyAsk matter. Each key is resolved on the CIM definition with
    /// AIUtil.FindProperty and its value made JSON-friendly: enums to names, DateTime.MinValue to
    /// "Never" and other dates to "yyyy-MM-dd HH:mm:ss", a LinearUnit to its name, a null array to
    /// an empty array, any other null to "". An unknown key yields "Unknown property: &lt;key&gt;"
    /// rather than a failure, but an exception on any key fails the whole query. Example:
    /// {"Page.Units":null,"Foo":null} returns a unit name and "Unknown property: Foo".
    /// </summary>
    [AIAssistantFunction]
    [Description(@"Query current property values from a layout. Pass property names as keys in a JSON string.

Examples:
  Page size: propertyAsk='{""Page.Width"":null,""Page.Height"":null,""Page.Units"":null}'
  Margins: propertyAsk='{""Page.Margin.Left"":null,""Page.Margin.Right"":null,""Page.Margin.Top"":null,""Page.Margin.Bottom"":null}'
  Color model: propertyAsk='{""ColorModel"":null}'
  Layout name: propertyAsk='{""Name"":null}'")]
    [return: Description("Returns property values as JSON.")]
    public async Task<AIFunctionResult> layout_get_property(
        [Description("JSON string with property names as keys (e.g., '{\"Page.Width\":0}'). Values are placeholders and ignored - only keys matter.")]
        string propertyAsk,
        [Description("Optional: Layout name.  If not specified, ACTIVE layout is used.")]
        string layoutName = null
      )
    {
      (var success, var result) = await QueuedTask.Run(() =>
      {
        try
        {
          var requestedProps = JsonParser.NormalizePropertyAsk(propertyAsk, wantsQuery: true,
            preserveKeys: LayoutAssistantExtension._layoutPreserveKeys,
            keySynonyms: LayoutAssistantExtension._layoutKeySynonyms);
          if (requestedProps is null || !requestedProps.Any())
            return (false, "Specify valid properties to describe.");

          // A name that matches no project layout gives "Layout not found" even when another
          // layout is active.
          var layout = LayoutAssistantExtension.GetLayout(layoutName);
          var cimLayout = layout?.GetDefinition();
          if (cimLayout is null)
            return (false, "Layout not found");

          // in case we are getting Page.Margin.Left and the user hasn't modified
          // the margins yet - we'll get back ({"Page.Margin"}, null)
          // which is incorrect - we want 0
          // so if the left over keys contain Page.Margin - make sure
          // Page.Margin is non-null
          if (requestedProps.Keys.Any(k => k.Contains("Page.Margin", StringComparison.OrdinalIgnoreCase)) && cimLayout.Page.Margin is null)
            cimLayout.Page.Margin = new ArcGIS.Core.CIM.CIMMargin()
            {
              Bottom = 0,
              Left = 0,
              Right = 0,
              Top = 0
            };

          // The zero margin set above is not saved, because this method never calls SetDefinition
          // or SetPage.
          var modifiedProperties = new Dictionary<string, object>();
          foreach (var key in requestedProps.Keys)
          {
            try
            {
              var nestedProperty = AIUtil.FindProperty(cimLayout, key);
              if (nestedProperty != null)
              {
                var value = AIUtil.GetInitialValue(cimLayout, key, nestedProperty.PropertyType);
                if (value is Enum enumValue)
                  modifiedProperties[key] = enumValue.ToString();
                else if (value is DateTime dateTime)
                  modifiedProperties[key] = dateTime == DateTime.MinValue ? "Never" : dateTime.ToString("yyyy-MM-dd HH:mm:ss");
                else if (value is ArcGIS.Core.Geometry.LinearUnit unit)
                  modifiedProperties[key] = unit.Name;
                else if (nestedProperty.PropertyType.IsArray && value == null)
                  modifiedProperties[key] = Array.Empty<object>();
                else
                  modifiedProperties[key] = value ?? "";
              }
              else
              {
                modifiedProperties[key] = "Unknown property: " + key;
              }
            }
            catch (Exception ex)
            {
              return (false, "Error getting property " + key + ": " + ex.Message);
            }
          }
          return (true, JsonConvert.SerializeObject(modifiedProperties, _jsonSettings));
        }
        catch (Exception ex)
        {
          return (false, "Error getting property: " + ex.Message);
        }
      });

      if (!success)
        return new AIFunctionError(result);
      else
        return new AIFunctionResult(result);
    }

    /// <summary>
    /// Modify layout properties.
    /// </summary>
    /// <returns>true, if modified, false otherwise.</returns>
    [AIAssistantFunction]
    [Description(@"Change property values on an existing layout. NOT for creating — use layout_create.

Examples:
  Letter landscape: propertyAsk='{""Page.Width"":11,""Page.Height"":8.5,""Page.Units"":""Inch""}'
  Show rulers+guides: propertyAsk='{""Page.ShowRulers"":true,""Page.ShowGuides"":true}'
  Set margins: propertyAsk='{""Page.Margin.Left"":0.75,""Page.Margin.Right"":0.75,""Page.Margin.Top"":0.75,""Page.Margin.Bottom"":0.75}'
  Add guide: propertyAsk='{""GuideAction"":""Add"",""Page.Guides"":[{""Position"":5.5,""Orientation"":""Vertical""}]}'")]
    [return: Description("Returns confirmation of changes.")]
    public async Task<AIFunctionResult> layout_set_property(
        [Description("JSON string with property names as keys and new values.")]
        string propertyAsk,
        [Description("Optional layout name. If omitted, the active layout is used.")]
        string layoutName = null
        )
    {
      (var success, var result) = await QueuedTask.Run(async () =>
      {
        // Keys are consumed in a fixed order. Name goes first through ModifyName; page units, size
        // and orientation follow through ModifyDimensions, which writes the page with SetPage;
        // then guides go through ModifyGuides. Finally each remaining key that AIUtil.FindProperty
        // resolves is set with AIUtil.SetProperty, and keys that resolve to nothing are skipped
        // without error. The definition is written once, at the end. An exception stops the loop
        // before that write, while a rename and a page change already made stay applied.
        try
        {
          var requestedProps = JsonParser.NormalizePropertyAsk(propertyAsk,
                  preserveKeys: LayoutAssistantExtension._layoutPreserveKeys,
                  keySynonyms: LayoutAssistantExtension._layoutKeySynonyms);

          if (requestedProps is null || !requestedProps.Any())
            return (false, "Specify valid properties to modify.");

          // Captured before the helpers remove keys, so the confirmation lists every requested
          // key, including keys skipped as unknown.
          var modifiedProperties = string.Join(", ", requestedProps.Keys);

          var layout = GetLayout(layoutName);
          if (layout is null)
            return (false, "Layout not found");

          if (requestedProps.ContainsKey("Name"))
            await ModifyName(layout, requestedProps);

          // The definition is read after the rename has been awaited, so the final SetDefinition
          // writes back a definition fetched after SetNameAsync finished.
          var cimLayout = layout?.GetDefinition();
          if (cimLayout is null)
            return (false, "Layout not found");

          ModifyDimensions(layout, cimLayout, requestedProps);

          // When ModifyName and ModifyDimensions have consumed every key, SetDefinition is skipped
          // and only their own writes apply.
          if (requestedProps?.Any() ?? false)
          {
            // ModifyGuides acts only when Page.Guides is present too; a lone GuideAction stays in
            // the dictionary and reaches the loop below.
            if (requestedProps.ContainsKey("GuideAction"))
              ModifyGuides(layout, cimLayout, requestedProps);

            // in case we are getting Page.Margin.Left and the user hasn't modified
            // the margins yet - they will be null. To avoid an error - create a margin
            // if the requested props contain it.
            if (requestedProps.Keys.Any(k => k.Contains("Page.Margin", StringComparison.OrdinalIgnoreCase)) && cimLayout.Page.Margin is null)
              cimLayout.Page.Margin = new ArcGIS.Core.CIM.CIMMargin()
              {
                Bottom = 0,
                Left = 0,
                Right = 0,
                Top = 0
              };

            foreach (var key in requestedProps.Keys)
            {
              try
              {
                var nestedProperty = AIUtil.FindProperty(cimLayout, key);

                if (nestedProperty != null)
                {
                  // enum serialized as a string - need to reparse it
                  var value = requestedProps[key];
                  // Enum names are matched ignoring case, so any casing of a valid member name
                  // parses. An unknown name throws and is reported as "Error setting property
                  // <key>", which ends the loop before SetDefinition.
                  if (nestedProperty.PropertyType.IsEnum && value is string enumString)
                    value = Enum.Parse(nestedProperty.PropertyType, enumString, true);

                  AIUtil.SetProperty(cimLayout, key, nestedProperty.PropertyType, value);
                }
              }
              catch (Exception ex)
              {
                return (false, "Error setting property " + key + ": " + ex.Message);
              }
            }
            layout.SetDefinition(cimLayout);
          }
          return (true, $"Modified properties: {modifiedProperties}");
        }
        catch (Exception ex)
        {
          return (false, "Error setting property: " + ex.Message);
        }
      });

      if (!success)
        return new AIFunctionError(result);
      else
        return new AIFunctionResult(result);
    }

    /// <summary>
    /// Runs a command on the active layout.
    /// </summary>
    /// <returns>True if the command was successfully run, False otherwise.</returns>
    [AIAssistantFunction]
    [Description(@"Executes commands or operations on the layout that go beyond simple property modifications.
The function accepts a command string (specified as the 'command' argument) and a JSON string of command-specific arguments.
If any arguments are given ALWAYS specify them into a commandAsk JSON argument, even if only a single key:value pair.
Supported commands and their commandAsk schemas:

List
  commandAsk: {} (no arguments)
  Returns all layout names in the project.

ListTemplates
  commandAsk: {} (no arguments)
  Returns all available layout template names.

Open
  commandAsk: {} (no arguments — pass the layout name in the layoutName parameter)

Close
  commandAsk: {} (no arguments — pass the layout name in the layoutName parameter)

Delete
  commandAsk: {} (no arguments — pass the layout name in the layoutName parameter)

Rename
  commandAsk schema:
  {
    OldName: string   // (required) Current name of the layout
    NewName: string   // (required) New name for the layout
  }

Zoom
  commandAsk schema:
  {
    To: string   // (required) One of: FullExtent | PageWidth | WholePage | 100Percent
  }

Export
  commandAsk schema:
  {
    ExportType: string   // (required) One of: PDF | PNG | JPEG | TIFF | BMP | EMF | EPS | GIF | SVG | SVGZ | TGA | AIX
    OutputPath: string   // (optional) Full file path or folder path. Extension set by ExportType. If omitted, default path is used. Always escape backslashes.
    PresetFile: string   // (optional) Name or full path of preset file (.xprt). Not the output destination. Always escape backslashes.
  }
  Synonym resolution: ""pdf""→""PDF"", ""png""→""PNG"", ""jpg""/""jpeg""→""JPEG"", ""tiff""/""tif""→""TIFF"", ""bmp""/""bitmap""→""BMP"", ""svg""→""SVG""

Print
  commandAsk schema:
  {
    PrinterName: string        // (required) Name of the printer to use
    PaperName: string          // (optional) Name of the paper size
    PaperSource: int           // (optional) Paper source tray index
    Orientation: string        // (optional) ""Portrait"" or ""Landscape""
    Color: bool                // (optional) Print in color (true) or grayscale (false)
    Copies: int                // (optional) Number of copies
    Collate: bool              // (optional) Collate copies
    Duplex: bool               // (optional) Enable duplex (double-sided) printing
    PrintQuality: string       // (optional) One of: High | Medium | Draft
    ResolutionDPI: int         // (optional) Print resolution in DPI
    PageRange: string          // (optional) Page range to print (e.g., ""1-3,5"")
  }

For all commands, commandAsk must be a JSON string with CapitalCamelCase keys matching the schema above.")]
    [return: Description("List → bullet list of layout names. ListTemplates → bullet list of template names. Open/Close/Delete → 'Opened/Closed/Deleted layout [Name].' Rename → 'Renamed [Old] to [New].' Zoom → 'Zoomed to [WholePage/PageWidth/100%].' Export → 'Exported as [type] to [path].' Print → 'Sent to printer [name].'")]
    public async Task<AIFunctionResult> layout_run_command(
        [Description("Command name: List | ListTemplates | Open | Close | Delete | Rename | Zoom | Export | Print")]
        string command,
        [Description("Command arguments as JSON string — use '{}' when no arguments are needed")]
        string commandAsk,
        [Description("Layout name — required for Open, Close, Delete, Export, Print. Not needed for List, ListTemplates, Rename. If not specified, ACTIVE layout is used.")]
        string layoutName = null
        )
    {
      // Command names are matched exactly, including case. A name outside the nine cases falls out
      // of the switch, and exceptions from any step are caught into remoteMessage.
      string remoteMessage = null;
      try
      {
        // Unlike the property functions, this call passes no preserveKeys set and no query flag.
        var requestedProps = JsonParser.NormalizePropertyAsk(commandAsk, keySynonyms: LayoutAssistantExtension._layoutKeySynonyms);
        // When layoutName is not given, it may come from commandAsk under LayoutName, layoutName,
        // layout_name or Name. The first non-empty one wins and is removed, so the command's
        // handler never sees it. Example: Open with commandAsk {"Name":"Site Plan"} opens "Site
        // Plan".
        if (string.IsNullOrEmpty(layoutName))
        {
          foreach (var key in new[] { "LayoutName", "layoutName", "layout_name", "Name" })
          {
            if (JsonParser.GetValue<string>(requestedProps, key) is (true, var v) && !string.IsNullOrEmpty(v))
            {
              layoutName = v;
              requestedProps.Remove(key);
              break;
            }
          }
        }

        // The layout is resolved inside QueuedTask.Run; a name that matches no layout gives null
        // here, with no fallback to the active layout.
        var layout = await QueuedTask.Run(() => LayoutAssistantExtension.GetLayout(layoutName));
        // "All" for Close means every open layout, unless a layout with that name exists.
        var closeAll = layout is null && command == "Close"
                       && string.Equals(layoutName, "All", StringComparison.OrdinalIgnoreCase);
        // List, ListTemplates and Rename, which looks up its own OldName, do not need a layout,
        // and neither does closing all layouts. Every other command fails here when neither the
        // named layout nor an active layout exists.
        if (layout is null && command is not "List" and not "ListTemplates" and not "Rename" && !closeAll)
          return new AIFunctionError("Layout not found");
        switch (command)
        {
          case "Zoom":
            {
              // The zoom acts on the active layout view, not on the resolved layout.
              (var ok, var text) = ZoomLayout(requestedProps);
              if (!ok)
                return new AIFunctionError(text);
              return new AIFunctionResult(text) { PreserveResponse = true };
            }
          case "Export":
            {
              (var success, var result) = await ExportLayout(layout, requestedProps);
              if (!success)
                return new AIFunctionError(result);
              return new AIFunctionResult(result) { PreserveResponse = true };
            }
          case "List":
            {
              (var ok, var text) = await ListLayouts();
              if (!ok)
                return new AIFunctionError(text);
              return new AIFunctionResult(text){ PreserveResponse = true };
            }
          case "ListTemplates":
            {
              (var ok, var text) = await ListLayoutTemplates();
              if (!ok)
                return new AIFunctionError(text);
              return new AIFunctionResult(text) { PreserveResponse = true };
            }
          case "Open":
            {
              (var ok, var text) = await OpenLayout(layoutName ?? layout?.Name);
              if (!ok)
                return new AIFunctionError(text);
              return new AIFunctionResult(text) { PreserveResponse = true };
            }
          case "Close":
            {
              (var ok, var text) = await CloseLayout(closeAll ? null : layoutName ?? layout?.Name);
              if (!ok)
                return new AIFunctionError(text);
              return new AIFunctionResult(text) { PreserveResponse = true };
            }
          case "Delete":
            {
              (var ok, var text) = await DeleteLayout(layoutName ?? layout?.Name);
              if (!ok)
                return new AIFunctionError(text);
              return new AIFunctionResult(text) { PreserveResponse = true };
            }
          case "Rename":
            {
              (var ok, var text) = await RenameLayout(requestedProps);
              if (!ok)
                return new AIFunctionError(text);
              return new AIFunctionResult(text) { PreserveResponse = true };
            }
          case "Print":
            {
              (var ok, var text) = await PrintLayout(layout, requestedProps);
              if (!ok)
                return new AIFunctionError(text);
              return new AIFunctionResult(text) { PreserveResponse = true };
            }
        }
      }
      catch (Exception ex)
      {
        remoteMessage = $"Error occurred while executing {command}: {ex.Message}";
      }

      // The unrecognized-command text appears only when no exception set remoteMessage, i.e. when
      // the switch matched no case.
      return new AIFunctionError(remoteMessage ?? $"Unrecognized layout command: {command}.");
    }

    #endregion
  }
}
