/*
 * Exposes layout operations to an AI assistant as callable functions: reading and changing page
 * size, units, orientation and name, exporting, and listing, selecting, measuring, moving,
 * deleting, creating and arranging elements, plus functions that only return guidance text for the
 * model. Most operational functions resolve their layout through GetLayout inside QueuedTask.Run,
 * catch every exception, and turn a null or false outcome into an AIFunctionError with a fixed
 * message; otherwise the value is wrapped in an AIFunctionResult. Page changes clone the CIMPage,
 * edit the clone and write it back with SetPageAsync. Element functions locate elements by name
 * through ElementUtil.FindElements and hand the real work to AIElementUtil.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Internal.Desktop.Layouts.AIAssistant
{
  /// <summary>
  /// The assistant reads this text as the summary of the whole extension. The numbered capabilities
  /// are joined without separators, so the model sees them as one run-on string.
  /// </summary>
  [Description("Used to query and update a page layout. Capabilities include:" +
        "1. Getting and setting the size of the page." +
        "2. Finding elements by type." +
        "3. Getting and setting the size and position of elements." +
        "4. Removing elements from the layout." +
        "5. Printing and exporting the layout.")]
  internal class OldLayoutAssistantExtension : AIAssistantExtension
  {
    /// <summary>
    /// Declared const because it is passed to a Description attribute on SetElementExtents, and
    /// attribute arguments must be compile-time constants. Its YAML-like text tells the model to
    /// read current extents with GetElementExtents before it computes and sets new ones.
    /// </summary>
    private const string _descSetElementExtents = @"
Sets the size and position of elements on a page layout using AIRectangle coordinates

arrangement_operations:
  description: 'Arrange multiple elements'
  trigger: 'arrange, align, stack, flow, rearrange'
  steps:
    - 'Get existing extents for each element using GetElementExtents'
    - 'Calculate new positions according to arrangement rules'
    - 'Call SetElementExtents for each modified element'
  
function disambiguation:
  Use this function to set the position of multiple elements on the layout page.  For example, move, resize, arrange, stack, align.
  Use UpdateElement to set the size and position of an individual element.
";

    /// <summary>
    /// Const for the same attribute reason; it is the Description of UpdateElement and points the
    /// model at it for single-property changes across several elements.
    /// </summary>
    private const string _descUpdateElement = @"
Updates (set, modify) a property on one or more elements.
This function can be used to update a single property on multiple elements.
";

    /// <summary>
    /// Const so it can serve as the Description of CreateElement; the three phrasings give the
    /// model several wordings that should route to that function.
    /// </summary>
    private const string _descCreateElement = @"
Create a new element
Draw an element on a layout
Add an element to a layout";

    /// <summary>
    /// Returned through ModelInstructions as standing guidance for the model. It lists the page
    /// functions and their argument vocabularies, and fixes the page coordinate convention (origin
    /// at bottom-left, absolute units). The units list "point, pt, millimeter, mm, centimeter, cm,
    /// inch, in, empty" appears in the same order as the case labels in SetPageSize and
    /// SetPageUnits.
    /// </summary>
    private static string _modelInstructions = @"
layout_assistant_instructions:
  working_with_layouts:
    layout_functions:
      - name: GetPageSize
        description: Returns the dimensions of the layout page as an AIRectangle containing width and height in page units.
      - name: SetPageSize
        description: >
          Updates the width and height of the layout page. Accepts width, height, and units parameters.
          If a paper size name is specified (letter, tabloid, ANSI C, ANSI D, ANSI E, arch a, arch b, arch c, arch d, arch e, A0, A1, A2, A3, A4, A5, etc),
          convert it to width, height, and units.
      - name: GetPageUnits
        description: Returns the measurement units used by the layout page. Units will always be one of: inches, centimeters, millimeters, points.
      - name: SetPageUnits
        description: Updates the measurement units for the layout page.
      - name: SetPageOrientation
        description: Changes the page orientation between portrait (vertical) and landscape (horizontal).
      - name: GetName
        description: Returns the name of the layout.
      - name: SetName
        description: Sets the name of the layout. All layouts should have unique names for easy reference.
      - name: Export
        description: >
          Exports the layout to a specified file format (BMP, EMF, EPS, GIF, JPEG, PDF, PNG, SVG, SVGZ, TGA, TIFF, AIX).
          Optionally uses a preset file to define export settings and can specify an output file path.
          The preset file defines export settings and is NOT the output destination.
      - name: Print
        description: Prints the layout (currently not supported).

    layout_argument_notes:
      layoutName:
        type: string
        description: The name of the layout to work with. If not specified, uses the currently active layout pane.
      width_height:
        type: double
        description: Page dimensions in the specified units. Always use absolute values, never percentages.
      units:
        type: string
        description: >
          Measurement units for the page. Valid options: point, pt, millimeter, mm, centimeter, cm, inch, in, """".
          The layout coordinate system is always in these absolute units, never percentages.
      orientation:
        type: string
        description: Page orientation. Valid options: portrait, vertical, landscape, horizontal.
      exportType:
        type: string
        description: File format for export. Valid options: BMP, EMF, EPS, GIF, JPEG, PDF, PNG, SVG, SVGZ, TGA, TIFF, AIX.
      outputPath:
        type: string
        description: >
          Output path for exported files. Can be a full file path or folder path.
          If only a folder is provided, the filename is generated automatically.
          The correct file extension is applied based on export format.
          If nothing is provided, uses default path.
      presetFile:
        type: string
        description: >
          Optional name or full path of a preset file (.xprt extension optional).
          This file defines export settings and is NOT the output destination where the file will be saved.

    layout_coordinate_system: |
      Origin (0,0) is at the bottom-left corner
      (pageWidth, pageHeight) is at the top-right corner
      Units are always absolute: inches, centimeters, millimeters, or points (never percentages)
      Use GetPageUnits to determine the current units

UPDATING ELEMENTS:
The following functions can be used to work with elements on a layout:
- CreateElement
- SetElementExtents
- UpdateElement

For these functions:
- One or more element names must always be provided to update an existing element.
- First check user ask for element names that exist on the layout.Use LayoutAssistantExtension.ListElements(null) to find all the valid element names.
- If no element names are found, check the user ask for element types(e.g., map frame, legend, key, north arrow, scale bar, dual scale bar, text, picture, graphic).
- If an element type is specified, find all elements of that type on the layout using LayoutAssistantExtension.ListElements.  If multiple elements of that type exist, update all of them.
";

    /// <summary>
    /// Overrides the base property so the assistant framework receives the instruction text held in
    /// the static field.
    /// </summary>
    public override string ModelInstructions { get { return _modelInstructions; } }

    /// <summary>
    /// Resolves the target layout. It first looks for a layout project item whose Name equals
    /// layoutName exactly (case-sensitive). If there is none, including when layoutName is null or
    /// misspelled, it falls back to the layout of the active layout view. It returns null only when
    /// neither is found. Every caller invokes it from inside QueuedTask.Run, because
    /// LayoutProjectItem.GetLayout is meant to be called on the main CIM thread.
    /// </summary>
    internal static Layout GetLayout(string layoutName)
    {
      Layout layout = null;

      var layouts = Project.Current.GetLayoutProjectItems();
      if (layouts != null)
      {
        // FirstOrDefault takes the first of any duplicate names; a null layoutName matches no item
        // with a real name, so the active view is used.
        var layoutProjItem = layouts.FirstOrDefault(pi => pi.Name == layoutName);
        layout = layoutProjItem?.GetLayout();
      }

      // This fallback also runs when a named item exists but its GetLayout returns null.
      if (layout == null)
      {
        layout = LayoutsModule.ActiveLayoutView?.Layout;
      }

      return layout;
    }

    /// <summary>
    /// Reports the page as a rectangle anchored at the origin: left and bottom are 0, right and top
    /// are the page width and height in the page's own units. A page that is 11 by 8.5 inches gives
    /// (0, 0, 11, 8.5).
    /// </summary>
    [AIAssistantFunction()]
    [Description("Gets the layout page dimensions as an AIRectangle.")]
    public static async Task<AIFunctionResult> GetPageSize(
          [Description("Layout name")] string layoutName = null)
    {
      // The explicit Func<AIRectangle> picks the synchronous QueuedTask.Run overload, so the
      // awaited value is the rectangle itself.
      var result = await QueuedTask.Run(
            new Func<AIRectangle>(() =>
            {
              try
              {
                Layout layout = GetLayout(layoutName);
                if (layout?.Page == null)
                {
                  return null;
                }

                // The argument order matches GetElementExtents, which builds AIRectangle from
                // XMin, YMin, XMax, YMax.
                return new AIRectangle(0, 0, layout.Page.Width, layout.Page.Height);
              }
              catch (Exception)
              {
              }

              // Reached only after an exception was swallowed, so a failure and a missing page
              // look the same to the caller.
              return null;
            }));

      // Null means no layout, no page, or an exception; all three produce the same error text.
      if (result == null)
      {
        return new AIFunctionError("Unable to get layout page size.");
      }

      return new AIFunctionResult(result);
    }

    /// <summary>
    /// Replaces the page width, height and units in one write. The width and height are sorted so
    /// that the page keeps its current portrait or landscape orientation whatever order the caller
    /// passes them in. The units string is matched against a fixed option list, and an unmatched or
    /// missing value falls back to the culture's default unit.
    /// </summary>
    [AIAssistantFunction()]
    [Description("Updates the layout page size.")]
    public static async Task<AIFunctionResult> SetPageSize(
          [Description("Page width")] double width,
          [Description("Page height")] double height,
          [Description("Page units")] string units = null,
          [Description("Layout name")] string layoutName = null)
    {
      // Func<Task<bool>> selects the QueuedTask.Run overload that awaits the inner task, so result
      // is the bool returned by the async lambda, not a Task.
      var result = await QueuedTask.Run(
            new Func<Task<bool>>(
                  async () =>
                  {
                    try
                    {
                      Layout layout = GetLayout(layoutName);
                      if (layout == null)
                      {
                        return false;
                      }

                      // Working on a clone keeps the live page untouched until SetPageAsync
                      // commits everything at once; if anything throws before that, the layout is
                      // unchanged.
                      CIMPage page = await Util.CloneCIMObjectAsync(layout.Page);

                      // keep the current page orientation
                      if (page.Height < page.Width)
                      {
                        // Example: on a landscape page (11 by 8.5), a request of width 8.5 and
                        // height 11 becomes Width 11 and Height 8.5, so the page stays landscape.
                        page.Width = Math.Max(width, height);
                        page.Height = Math.Min(width, height);
                      }
                      else
                      {
                        // A square page has equal sides, fails the less-than test and lands here,
                        // so a non-square request on a square page comes out portrait.
                        page.Width = Math.Min(width, height);
                        page.Height = Math.Max(width, height);
                      }

                      // set units
                      int argIndex = LayoutUtil.FindArgMatchIdx(typeof(LayoutAssistantExtension), "units", units, nameof(SetPageSize));
                      // Index pairs 0–1, 2–3, 4–5 and 6–8 map to points, millimeters, centimeters
                      // and inches. Index 8 lines up with the empty entry in the documented units
                      // list, so an empty match also yields inches.
                      switch (argIndex)
                      {
                        case 0:
                        case 1:
                          page.Units = LinearUnit.Points;
                          break;
                        case 2:
                        case 3:
                          page.Units = LinearUnit.Millimeters;
                          break;
                        case 4:
                        case 5:
                          page.Units = LinearUnit.Centimeters;
                          break;
                        case 6:
                        case 7:
                        case 8:
                          page.Units = LinearUnit.Inches;
                          break;
                        default:
                          // Any index outside 0–8, such as no match or a null units argument, uses
                          // centimeters in metric regions and inches elsewhere. The width and
                          // height numbers are kept as given in that unit, not converted.
                          page.Units = RegionHelper.CurrentRegionFromCulture.IsMetric ? LinearUnit.Centimeters : LinearUnit.Inches;
                          break;
                      }

                      // The third argument passes the module's ResizeElements setting through, so
                      // element handling on page resize follows the user's layout settings and not
                      // a value chosen here.
                      await layout.SetPageAsync(
                          page,
                          PageUpdateHint.Other,
                          ((ILayoutSettingsInternal)LayoutsModule.Current).ResizeElements);
                      return true;
                    }
                    catch (Exception)
                    {
                    }

                    return false;
                  }));

      // The success payload is simply true; the caller is told only that the write went through.
      if (!result)
      {
        return new AIFunctionError("Unable to set layout page size.");
      }

      return new AIFunctionResult(result);
    }

    /// <summary>
    /// Returns the page's unit name, lowercased, such as the name of LinearUnit.Inches. A page
    /// whose Units or Units.Name is null yields null and therefore an error.
    /// </summary>
    [AIAssistantFunction()]
    [Description("Gets the layout page units.")]
    public static async Task<AIFunctionResult> GetPageUnits(
          [Description("Layout name")] string layoutName = null)
    {
      var result = await QueuedTask.Run(
            new Func<string>(() => // sync
            {
              try
              {
                var layout = GetLayout(layoutName);
                if (layout?.Page == null)
                {
                  return null;
                }

                // Lowercasing makes the answer easier for the model to compare with the lowercase
                // option words it is given.
                return layout.Page.Units?.Name?.ToLower();
              }
              catch (Exception)
              {
              }

              return null;
            }));

      if (result == null)
      {
        return new AIFunctionError("Unable to get layout units.");
      }

      return new AIFunctionResult(result);
    }

    /// <summary>
    /// Changes the page's units while keeping its physical size: the width and height are rescaled
    /// into the new unit before the page is written back. Units are resolved the same way as in
    /// SetPageSize, including the regional default for unmatched input.
    /// </summary>
    [AIAssistantFunction()]
    [Description("Updates the layout page units.")]
    public static async Task<AIFunctionResult> SetPageUnits(
          [Description("Page units")] string units,
          [Description("Layout name")] string layoutName = null)
    {
      var result = await QueuedTask.Run(
            new Func<Task<bool>>(
              async () =>
              {
                try
                {
                  var layout = GetLayout(layoutName);
                  if (layout == null)
                  {
                    return false;
                  }

                  // The clone matters here beyond atomicity: layout.Page still holds the old
                  // units, which the conversion factor below reads after page.Units has been
                  // overwritten.
                  CIMPage page = await Util.CloneCIMObjectAsync(layout.Page);

                  // Same index-to-unit mapping as SetPageSize; the cases are duplicated, so a
                  // change to the options list must be mirrored in both switches.
                  switch (LayoutUtil.FindArgMatchIdx(typeof(LayoutAssistantExtension), "units", units, nameof(SetPageUnits)))
                  {
                    case 0:
                    case 1:
                      page.Units = LinearUnit.Points;
                      break;
                    case 2:
                    case 3:
                      page.Units = LinearUnit.Millimeters;
                      break;
                    case 4:
                    case 5:
                      page.Units = LinearUnit.Centimeters;
                      break;
                    case 6:
                    case 7:
                    case 8:
                      page.Units = LinearUnit.Inches;
                      break;
                    default:
                      page.Units = RegionHelper.CurrentRegionFromCulture.IsMetric ? LinearUnit.Centimeters : LinearUnit.Inches;
                      break;
                  }

                  // The width and height are converted to the new unit, so the page keeps its size.
                  var unitFactor = layout.Page.Units.ConversionFactor / page.Units.ConversionFactor;
                  // LinearUnit.ConversionFactor is meters per unit. From inches (0.0254) to
                  // centimeters (0.01) the factor is 2.54, so an 8.5 by 11 inch page becomes 21.59
                  // by 27.94 cm. Choosing the same unit gives a factor of 1.
                  page.Width *= unitFactor;
                  page.Height *= unitFactor;

                  // Written through the same call and resize setting as the other page functions,
                  // so only the units and the rescaled numbers differ from the current page.
                  await layout.SetPageAsync(
                        page,
                        PageUpdateHint.Other,
                        ((ILayoutSettingsInternal)LayoutsModule.Current).ResizeElements);
                  return true;
                }
                catch (Exception)
                {
                }

                return false;
              }));

      if (!result)
      {
        return new AIFunctionError("Unable to set layout units.");
      }

      return new AIFunctionResult(result);
    }

    /// <summary>
    /// Makes the page portrait or landscape by putting the shorter side in Width or Height. Only
    /// the orientation words are matched; the page size itself is preserved.
    /// </summary>
    [AIAssistantFunction()]
    [Description("Updates the layout page orientation.")]
    public static async Task<AIFunctionResult> SetPageOrientation(
          [Description("Page orientation")] string orientation = null,
          [Description("Layout name")] string layoutName = null)
    {
      var result = await QueuedTask.Run(
          new Func<Task<bool>>(
          async () =>
            {
              try
              {
                var layout = GetLayout(layoutName);
                if (layout == null)
                {
                  return false;
                }

                CIMPage page = await Util.CloneCIMObjectAsync(layout.Page);

                // set orientation
                int argIndex = LayoutUtil.FindArgMatchIdx(typeof(LayoutAssistantExtension), "orientation", orientation, nameof(SetPageOrientation));
                // The originals are copied first because page.Width is overwritten before
                // page.Height is computed; reading page.Width afterwards would give the new value
                // and both sides would end up equal.
                double width = page.Width;
                double height = page.Height;
                // Indices 0–1 (portrait, vertical) put the shorter side in Width, and 2–3
                // (landscape, horizontal) put the longer side there. An 8.5 by 11 page asked for
                // landscape becomes 11 by 8.5. Any other index leaves both values alone, yet the
                // page is still written and true is returned.
                switch (argIndex)
                {
                  case 0:
                  case 1: // portrait
                    page.Width = double.Min(width, height);
                    page.Height = double.Max(width, height);
                    break;
                  case 2:
                  case 3: // landscape
                    page.Width = double.Max(width, height);
                    page.Height = double.Min(width, height);
                    break;
                }

                // For a request that matches the current orientation, the same dimensions are
                // written back unchanged.
                await layout.SetPageAsync(
                          page,
                          PageUpdateHint.Other,
                          ((ILayoutSettingsInternal)LayoutsModule.Current).ResizeElements);
                return true;
              }
              catch (Exception)
              {
              }

              return false;
            }));

      if (!result)
      {
        return new AIFunctionError("Unable to set layout page orientation.");
      }

      return new AIFunctionResult(result);
    }

    /// <summary>
    /// Exports a layout to a file. AIExportUtil.PrepareExportFormat turns the format name and
    /// optional preset into an ExportFormat. The output path is then resolved: a missing path falls
    /// back to the project home folder, a folder gets a file named after the layout, and a file
    /// path gets its extension replaced by the format name. The format validates that path before
    /// Layout.Export writes the file. The success message reports the final path.
    /// </summary>
    [AIAssistantFunction()]
    [Description("Exports a layout to a specified format using an optional preset file to an optional output file path.")]
    public static async Task<AIFunctionResult> Export(
    [Description("ExportType. These are the valid choices: BMP, EMF, EPS, GIF, JPEG, PDF, PNG, SVG, SVGZ, TGA, TIFF, AIX")]
    string exportType,
    [Description("Name of the layout to export. Default is the active pane.")]
    string layoutName = null,
    [Description("The output path for the exported file. This can be a full file path or just a folder path." +
    "If only a folder is provided, the file name will be generated automatically." +
    "The correct file extension will also be applied based on the export format. If nothing is provided, default path will be used.")]
    string outputPath = null,
    [Description("Optional name or full path of a preset file. This file defines" +
    " export settings and is not the output destination. The '.xprt' extension is optional and will" +
    " be added automatically if missing. This is NOT the path where the exported file will be saved.")]
    string presetFile = null)
    {
      // Uses the synchronous Func<bool> overload because every step inside, including the export,
      // runs without awaiting.
      var result = await QueuedTask.Run(
        new Func<bool>(
          () =>
          {
            try
            {
              var layout = GetLayout(layoutName);
              if (layout == null)
              {
                return false;
              }

              (bool isValid, ExportFormat exportFormat, bool presetUsedAsOutput) = AIExportUtil.PrepareExportFormat(presetFile, exportType);
              // isValid covers both the preset and the export type; an unknown format or unusable
              // preset stops here before any path work.
              if (!isValid)
              {
                return false;
              }

              // A second guard: a valid result can still carry no format object, and it would be
              // dereferenced when OutputFileName is set.
              var exportFormatObj = exportFormat;
              if (exportFormatObj == null)
              {
                return false;
              }

              // Falls back to the project's home folder when no path was given, or when the path
              // names the preset file (compared without extensions) and PrepareExportFormat
              // reports the preset was taken as the output. This keeps the export from landing on
              // the preset's own name. With a null presetFile, Path.ChangeExtension returns null,
              // so the comparison cannot match a non-empty outputPath.
              if (string.IsNullOrEmpty(outputPath) ||
                  (string.Equals(Path.ChangeExtension(outputPath, null), Path.ChangeExtension(presetFile, null)) && presetUsedAsOutput))
              {
                outputPath = Project.Current.HomeFolderPath;
              }

              // a folder only: name the file after the layout
              if (Directory.Exists(outputPath))
              {
                // Example: folder C:\out, layout "Layout1" and exportType "PDF" give
                // C:\out\Layout1.pdf. The extension is always the lowercased exportType text, so
                // "JPEG" yields ".jpeg".
                var outputFileName = layout.Name + "." + exportType.ToLower();
                outputPath = LayoutUtil.SafeCombine(outputPath, outputFileName);
              }
              else
              {
                // Any path that is not an existing folder is treated as a file path: "report.txt"
                // becomes "report.pdf", and a path with no extension gains one. A folder that does
                // not exist yet is therefore taken as a file name.
                outputPath = Path.ChangeExtension(outputPath, exportType.ToLower());
              }

              // assign the output path to the export format
              exportFormat.OutputFileName = outputPath;
              // If the format rejects the path, nothing is exported and the call reports a generic
              // export error.
              if (!exportFormat.ValidateOutputFilePath())
                return false;

              // Export runs on the main CIM thread as part of this queued lambda; its exceptions
              // fall into the catch and become the same error.
              layout.Export(exportFormat);

              return true;
            }
            catch (Exception)
            {
            }

            return false;
          }));

      if (!result)
      {
        return new AIFunctionError("Unable to export layout.");
      }

      // The lambda assigns to the captured parameter outputPath, so the message shows the resolved
      // path, including the home-folder fallback and the added file name or extension.
      return new AIFunctionResult($"Exported layout {layoutName} to {exportType} format at {outputPath}{(presetFile != null ? (" using " + presetFile + " preset file") : string.Empty)}");
    }

    [AIAssistantFunction()]
    [Description("Prints the layout.")]
    public AIFunctionResult Print(
          [Description("Printer settings")] PrinterSettingsInfo printerSettingsInfo,
          [Description("Layout name")] string layoutName = null)
    {
      return new AIFunctionError("Printing layouts is not supported yet.");
    }

    /// <summary>
    /// Returns the name of the resolved layout. Because GetLayout falls back to the active view,
    /// asking with no name, or an unknown name, reports the active layout's name.
    /// </summary>
    [AIAssistantFunction()]
    [Description("Gets the layout name.")]
    public static async Task<AIFunctionResult> GetName(
          [Description("Layout name")] string layoutName = null)
    {
      var result = await QueuedTask.Run(
            new Func<string>(
                  () =>
                  {
                    try
                    {
                      Layout layout = GetLayout(layoutName);
                      if (layout == null)
                      {
                        return null;
                      }

                      return layout.Name;
                    }
                    catch (Exception)
                    {
                    }

                    return null;
                  }));

      if (result == null)
      {
        return new AIFunctionError("Unable to get the layout name.");
      }

      return new AIFunctionResult(result);
    }

    /// <summary>
    /// Renames the resolved layout. The new name is passed to Layout.SetName as is, and any
    /// exception it raises is caught and reported as a failure to set the name.
    /// </summary>
    [AIAssistantFunction()]
    [Description("Sets the layout name.")]
    public static async Task<AIFunctionResult> SetName(
          [Description("New layout name")] string name,
          [Description("Layout name")] string layoutName = null)
    {
      var result = await QueuedTask.Run(
            new Func<bool>(
                  () =>
                  {
                    try
                    {
                      Layout layout = GetLayout(layoutName);
                      if (layout == null)
                      {
                        return false;
                      }

                      layout.SetName(name);
                      return true;
                    }
                    catch (Exception)
                    {
                    }

                    return false;
                  }));

      if (!result)
      {
        return new AIFunctionError("Unable to set the layout name.");
      }

      // The result carries a constant true, since failure was already returned as an error above.
      return new AIFunctionResult(true);
    }

    /// <summary>
    /// Returns fixed guidance mapping everyday words to the element type names. Its alias lists
    /// mirror the substring tests in CreateElement, for example legend with key and table_frame
    /// with data. It is exposed as an assistant function so the model can fetch it when the
    /// CreateElement parameter description points there.
    /// </summary>
    [Description("Returns consistent, comprehensive instructions for specifying element types in layout functions.")]
    [AIAssistantFunction()]
    public static string GetElementTypeInstructions()
    {
      return @"
    Element Type Instructions

    Summary:
    Specify the type of element to create, update, or query in a layout. Use the type name as listed below. If an element type is specified, all elements of that type on the layout can be found and updated.

    Supported Element Types:
    - point_graphic: [marker, shape, graphic]
    - line_graphic: [shape, graphic]
    - polygon_graphic: [shape, graphic]
    - text_element: [text, title, paragraph, label]
    - picture: [picture, image, photo]
    - north_arrow: [north arrow, north]
    - scale_bar: [scale bar, scale]
    - dual_scale_bar: [dual scale bar]
    - legend: [legend, key]
    - table_frame: [table frame, table, data]
    - chart_frame: [chart frame, chart, graph]
    - map_frame: [map frame, map]

    - If a type is not explicitly specified, infer the type from property names. For example:
      - subject, topic, content, text => text_element
      - url, path, source => picture
      - layer => table_frame or chart_frame
      - map => map_frame 
      - chart => chart_frame element

    Usage Example:
    - 'Add a legend'
    - 'Create a map frame'
    - 'Insert a title'
    ";
    }

    /// <summary>
    /// Returns fixed guidance for building AIRectangle extents: absolute page units, bottom-left
    /// origin, margins, alignment keywords and per-type default sizes as fractions of the page.
    /// Worked through for a 10 by 8 page, the map frame example gives a 9 by 7.2 frame centred on
    /// the margin rectangle.
    /// </summary>
    [Description("Returns consistent, comprehensive instructions for specifying element extents (size and position) in layout functions.")]
    [AIAssistantFunction()]
    public static string GetElementExtentInstructions()
    {
      return @"
    Element Extent Instructions

    Summary:
    Element extents define the size and position of elements on a layout page. All coordinates and sizes must use absolute page units (inches, centimeters, millimeters, points). The origin (0,0) is the bottom-left corner; (pageWidth, pageHeight) is the top-right.

    General Rules:
    - Always use absolute page units for left, right, top, and bottom coordinates. Do not use percentages.
    - Use GetPageUnits to determine the units of the layout page.
    - When creating or modifying an element's size or position, always generate an AIRectangle extent.
    - If the user specifies a size or position, generate an AIRectangle based on the specification.
    - If not specified, use recommended defaults and alignment rules.

    Element Extent Construction:
    - Element size and position is defined by an 'AIRectangle extent' parameter.
    - Use ShapeFactoryExtension.CreateRectangle(left, bottom, right, top) to construct the AIRectangle for the element.
    - An AIRectangle is defined by left, bottom, right, and top coordinates.  It also supports width, height, and center.
    - Ensure Left < Right and Bottom < Top.
    - Ensure Width > 0 and Height > 0.
    - Ensure all coordinates stay within page boundaries.
    - If the user specifies only size or only position, calculate the missing values using the recommended defaults and alignment rules.

    Recommended Defaults and Alignment Rules:
    - Use LayoutAssistantExtension.GetPageSize() to get the page extent (pageWidth, pageHeight).
    - Use LayoutAssistantExtension.GetElementExtents() to get the extents of existing elements.
    - Apply a minimum margin of 2-3% of page width/height from all page edges. For example, margin = 0.02 * pageExtent.Width.
    - Align elements along common edges using an invisible grid. Maintain 1-2% of page width whitespace between adjacent elements.
    - Ensure all extents fit within the page boundaries: left >= pageExtent.Left + margin, right <= pageExtent.Right - margin, bottom >= pageExtent.Bottom + margin, top <= pageExtent.Top - margin.
    - If multiple elements are being created or updated, ensure they do not overlap unless explicitly specified by the user.
    - If the user specifies a position (e.g., 'top-right') or a size, use those values and fill in any missing values using the defaults above. Always include a page margin unless user explicitly says not to.

    Relative Positioning Keywords:
    - lower left: left edge to left margin, bottom edge to bottom margin
    - lower center/middle: center to page center, bottom edge to bottom margin
    - lower right: right edge to right margin, bottom edge to bottom margin
    - center left: left edge to left margin, center to page center
    - center middle: center to page center
    - center right: right edge to right margin, center to page center
    - upper left: left edge to left margin, top edge to top margin
    - upper center/middle: center to page center, top edge to top margin
    - upper right: right edge to right margin, top edge to top margin

    Default Extents (if not specified by user):
    If the user does not specify a size or position for an element, position the element at the 'center middle' and use the following sizes:
    - polygon_graphic: width=10% of pageWidth, height=10% of pageHeight
    - line_graphic: width=10% of pageWidth, height=5% of pageHeight
    - point_graphic: width=10% of pageWidth, height=10% of pageHeight
    - text_element: width=25% of pageWidth, height=10% of pageHeight
    - picture: width=25% of pageWidth, height=25% of pageHeight
    - north_arrow: width=10% of pageWidth, height=10% of pageHeight
    - scale_bar: width=25% of pageWidth, height=5% of pageHeight
    - dual_scale_bar: width=25% of pageWidth, height=10% of pageHeight
    - legend: width=25% of pageWidth, height=25% of pageHeight
    - table_frame: width=25% of pageWidth, height=25% of pageHeight
    - chart_frame: width=25% of pageWidth, height=25% of pageHeight
    - map_frame: width=90% of pageWidth, height=90% of pageHeight

    AIRectangle Definition:
    - An AIRectangle is created using ShapeFactoryExtension.CreateRectangle(left, bottom, right, top).
    - All coordinates are in page units (not percentages).
    - AIRectangle lets you set or get the left, top, bottom, right, width, height, and center.

    Prerequisite functions:
    - LayoutAssistantExtension.GetElementExtents: to find existing element positions for alignment OR when only size OR only position is specified'
    - LayoutAssistantExtension.GetPageSize(): When user mentions page-relative positioning or sizing. To get the page size and apply margins

    Example:
    To create a map frame when the user does not specify an extent:
      var pageExtent = LayoutAssistantExtension.GetPageSize();
      var margin = pageExtent.Width * 0.02; // 2% margin
      var marginExtent = ShapeFactoryExtension.CreateRectangle(margin, margin, pageExtent.Width - margin, pageExtent.Height - margin);
      var pageCenter.x = marginExtent.left + (marginExtent.Width / 2);
      var pageCenter.y = marginExtent.bottom + (marginExtent.Height / 2);
      var width = pageExtent.Width * 0.9;  // 90% of page width
      var height = pageExtent.Height * 0.9;  // 90% of page height
      var left = pageCenter.x - width / 2;
      var bottom = pageCenter.y - height / 2;
      var right = pageCenter.x + width / 2;
      var top = pageCenter.y + height / 2;
      var extent = ShapeFactoryExtension.CreateRectangle(left, bottom, right, top);
    ";
    }

    /// <summary>
    /// Returns fixed guidance listing which appearance words apply to each element type; it
    /// describes the content expected in CreateElement's symbolAsk argument.
    /// </summary>
    [Description("Returns consistent, comprehensive instructions for specifying element symbols (graphical appearance) in layout functions.")]
    [AIAssistantFunction()]
    public static string GetElementSymbolInstructions()
    {
      return @"
    Element Symbol Instructions

    Summary:
    Use this attribute to set graphical appearance, such as font name, font size, font color, background color, border, shadow, line color, fill color, stroke color, outline width, etc. For text elements, specify font family, style, size, and color. For graphic elements, specify fill (background) color, stroke (outline) color, stroke size, or point size. Graphical attributes are always specified in point units.

    Usage Example:
    - '18pt bold red font'
    - 'blue background and a red border'

    Supported Element Types:
    - polygon_graphic: [background color, line color, fill color, stroke color, outline color, line width, outline width]
    - line_graphic: [color, size, width, stroke]
    - point_graphic: [color, size, height]
    - text_element: [font name, font size, font color, bold, italic, underline, background color, background, border, shadow]
    - picture: [background, border, shadow]
    - north_arrow: [size, height, background, border, shadow]
    - scale_bar: [background, border, shadow]
    - dual_scale_bar: [background, border, shadow]
    - legend: [background, border, shadow]
    - table_frame: [background, border, shadow]
    - chart_frame: [background, border, shadow]
    - map_frame: [background, border, shadow]
    ";
    }

    /// <summary>
    /// Returns fixed guidance for styleAsk; each element type's keyword list is empty, so the text
    /// supplies only the summary and examples.
    /// </summary>
    [Description("Returns consistent, comprehensive instructions for specifying element styles in layout functions.")]
    [AIAssistantFunction()]
    public static string GetElementStyleInstructions()
    {
      return @"
    Element Style Instructions

    Summary:
    Style refers to ESRI predefined style names or keywords. Styles can be looked up in the style gallery. Specify styleAsk as a style name or keyword.

    Usage Example:
    - 'Use the Modern style'
    - 'Apply the Classic style'

    Supported Element Types:
    - polygon_graphic: []
    - line_graphic: []
    - point_graphic: []
    - text_element: []
    - picture: []
    - north_arrow: []
    - scale_bar: []
    - dual_scale_bar: []
    - legend: []
    - table_frame: []
    - chart_frame: []
    - map_frame: []
    ";
    }

    /// <summary>
    /// Returns fixed guidance listing the shape words accepted per element type, for the shapeAsk
    /// argument of CreateElement.
    /// </summary>
    [Description("Returns consistent, comprehensive instructions for specifying element shapes in layout functions.")]
    [AIAssistantFunction()]
    public static string GetElementShapeInstructions()
    {
      return @"
    Element Shape Instructions

    Summary:
    Supported shapes include: Rectangle, Envelope, Square, Circle, Ellipse, Triangle, Right Triangle, Cross, X, Rounded Rectangle, Semi circle, Cloud, Point, Marker, Star, Line, Spline. Specify shapeAsk as one of the supported shapes.

    Usage Example:
    - 'Draw a circle'
    - 'Insert a rounded rectangle'

    Supported Element Types:
    - polygon_graphic: [Rectangle, Envelope, Square, Circle, Ellipse, Triangle, Right Triangle, Cross, X, Rounded Rectangle, Semi circle, Cloud]
    - line_graphic: [line, spline]
    - point_graphic: [point]
    - text_element: [straight, point, line, splined, polygon, envelope, rectangle, circle, ellipse, paragraph=rectangle]
    - picture: [Rectangle, Envelope, Square, Circle, Ellipse, Triangle, Right Triangle, Cross, X, Rounded Rectangle, Semi circle, Cloud]
    - north_arrow: []
    - scale_bar: []
    - dual_scale_bar: []
    - legend: []
    - table_frame: []
    - chart_frame: []
    - map_frame: [Rectangle, Envelope, Square, Circle, Ellipse, Triangle, Right Triangle, Cross, X, Rounded Rectangle, Semi circle, Cloud]
    ";
    }

    /// <summary>
    /// Returns fixed guidance on formatting propertyAsk as "key: value" strings and on keeping
    /// appearance, style and extent details out of it. Those strings reach
    /// AIElementUtil.ApplyProperties in CreateElement.
    /// </summary>
    [Description("Returns consistent, comprehensive instructions for specifying element properties in layout functions.")]
    [AIAssistantFunction()]
    public static string GetElementPropertyInstructions()
    {
      return @"
Element Property (propertyAsk) Instructions:

Summary:
- The following instructions are specifically for the function argument named propertyAsk.
- Use propertyAsk to provide a list of key:value pairs representing element properties that are not handled by other arguments.
- CRITICAL: Format MUST be 'key: value' with colon and space.
- All userAsk information that is not used for other function arguments should be placed in the propertyAsk argument.
- A single userAsk may have multiple properties.
- For each property, create a 'key:value' pair in the propertyAsk array.
- The key is the property name and the value is the property value.
- CRITICAL: Use EXACTLY the property name from user's request as the key (e.g., if user says 'subject', key MUST be 'subject').
- Properties handled by OTHER arguments should NOT be included here:
  - Graphic attributes (colors, fonts, sizes, line widths, borders, shadows) → handled by symbolAsk
  - ESRI style names → handled by styleAsk  
  - Size and position (width, height, left, right, top, bottom, extent) → handled by extent

Examples:
User: 'Add a main map frame to show the Transportation Network map and rotate it 15 degrees clockwise'
propertyAsk: ['map: Transportation Network', 'rotation: 15']

User: 'Change the scale bar to display kilometers instead of miles and show 4 divisions'
propertyAsk: ['units: kilometers', 'divisions: 4']

User: 'Add a paragraph showing the subject Why prediction is the future'
propertyAsk: ['subject: Why prediction is the future']

User: 'Modify the data source text to use a hyperlink to https://census.gov'
propertyAsk: ['text: U.S. Census Bureau', 'hyperlink: https://census.gov']

User: 'Change the table to show the top 15 records sorted by Population in descending order'
propertyAsk: ['record_limit: 15', 'sort_field: Population', 'sort_order: descending']

User: 'Update the logo picture to load from C:\Images\CompanyLogo2024.png and set the anchor point to top-left'
propertyAsk: ['path: C:\Images\CompanyLogo2024.png', 'anchor: top-left']

User: 'Modify the legend to remove the title display and reverse the layer order'
propertyAsk: ['show_title: false', 'reverse_order: true']

User: 'Update the chart to use a pie chart, display percentages, and explode the largest slice'
propertyAsk: ['chart_type: pie', 'show_percentages: true', 'explode_largest: true']
";
    }

    /// <summary>
    /// Deletes the named elements from the resolved layout in a single DeleteElements call. It
    /// fails with an error when the layout is missing or FindElements returns no element, so an
    /// empty or entirely unknown name list deletes nothing.
    /// </summary>
    [AIAssistantFunction()]
    [Description("Deletes elements on a page layout.")]
    public static async Task<AIFunctionResult> DeleteElements(
      [Description("Element names.")] string[] elementNames,
      [Description("Name of the layout. Default is the active pane.")] string layoutName = null)
    {
      var result = await QueuedTask.Run(() =>
      {
        try
        {
          var layout = GetLayout(layoutName);
          if (layout == null)
          {
            return false;
          }

          // Names are resolved to element objects here. Any names it does not resolve are not
          // reported back to the caller.
          var elements = ElementUtil.FindElements(layout, elementNames);
          if (elements == null || !elements.Any())
          {
            return false;
          }

          // One batched call for all found elements, not a delete per element.
          layout.DeleteElements(elements);
          return true;
        }
        catch (Exception)
        {
        }

        return false;
      });

      if (!result)
      {
        return new AIFunctionError("Unable to delete the elements on the layout.");
      }

      return new AIFunctionResult(result);
    }

    /// <summary>
    /// Selects elements by name on the resolved layout. Unlike the other element functions, it does
    /// not look the names up first; it only requires a non-empty name list and passes the names
    /// straight to Layout.SelectElements.
    /// </summary>
    [AIAssistantFunction()]
    [Description("Selects elements within the layout.")]
    public static async Task<AIFunctionResult> SelectElements(
      [Description("Element names")] string[] elementNames,
      [Description("Layout name")] string layoutName = null)
    {
      var result = await QueuedTask.Run(() =>
      {
        try
        {
          var layout = GetLayout(layoutName);
          if (layout == null)
          {
            return false;
          }

          // A null or empty array is rejected here as a failure.
          if (elementNames == null || !elementNames.Any())
          {
            return false;
          }

          layout.SelectElements(elementNames, true, true);
          return true;
        }
        catch (Exception)
        {
        }

        return false;
      });

      if (!result)
      {
        return new AIFunctionError("Unable to select the elements on the layout.");
      }

      return new AIFunctionResult(result);
    }

    /// <summary>
    /// Returns one rectangle per element found, built from each element's graphic extent envelope
    /// in page units. The array follows the order of the elements FindElements returns, and
    /// unresolved names contribute no entry.
    /// </summary>
    [AIAssistantFunction()]
    [Description("Gets the size and position of layout elements.")]
    public static async Task<AIFunctionResult> GetElementExtents(
      [Description("Element names")] string[] elementNames,
      [Description("Layout name")] string layoutName = null)
    {
      var result = await QueuedTask.Run(new Func<AIRectangle[]>(() =>
      {
        try
        {
          var layout = GetLayout(layoutName);
          if (layout == null)
          {
            return null;
          }

          var elements = ElementUtil.FindElements(layout, elementNames);
          if (elements == null || !elements.Any())
          {
            return null;
          }

          var extents = new List<AIRectangle>();
          foreach (var element in elements)
          {
            // GetGraphicExtent returns an Envelope; its XMin, YMin, XMax and YMax become the left,
            // bottom, right and top of the AIRectangle, the same convention GetPageSize uses.
            var extent = element.GetGraphicExtent();
            extents.Add(new AIRectangle(extent.XMin, extent.YMin, extent.XMax, extent.YMax));
          }

          return extents.ToArray();
        }
        catch (Exception)
        {
        }

        return null;
      }));

      if (result == null)
      {
        return new AIFunctionError("Unable to get the extents of the layout elements.");
      }

      return new AIFunctionResult(result);
    }

    /// <summary>
    /// Applies one AIRectangle to each named element, pairing them by position in the arrays.
    /// Nothing is changed unless the number of found elements equals the number of extents.
    /// </summary>
    [AIAssistantFunction()]
    [Description(_descSetElementExtents)]
    public static async Task<AIFunctionResult> SetElementExtents(
      [Description("Element names.")] string[] elementNames,
      [Description("Extents of the specified elements. The number of extents must match the number of elementNames.")] AIRectangle[] extents,
      [Description("Name of the layout. Default is the active pane.")] string layoutName = null)
    {
      var result = await QueuedTask.Run(() =>
      {
        try
        {
          var layout = GetLayout(layoutName);
          if (layout == null)
          {
            return false;
          }

          var elements = ElementUtil.FindElements(layout, elementNames);
          if (elements == null || !elements.Any())
          {
            return false;
          }

          // A null extents array gives a null Length, which never equals the element count, so it
          // fails here. Because unresolved names shrink the element array, one misspelled name
          // among three with three extents also fails before any element moves.
          if (elements.Length != extents?.Length)
          {
            return false;
          }

          // Elements are updated one at a time. An exception part way through leaves the earlier
          // elements moved and the rest unchanged, and the whole call then reports failure.
          for (int i = 0; i < elements.Length; i++)
          {
            AIElementUtil.SetElementExtent(elements[i], extents[i]);
          }

          return true;
        }
        catch (Exception)
        {
        }

        return false;
      });

      if (!result)
      {
        return new AIFunctionError("Unable to set the extents of the layout elements.");
      }

      return new AIFunctionResult(result);
    }

    [AIAssistantFunction()]
    [Description(_descUpdateElement)]
    public async Task<AIFunctionResult> UpdateElement(
      [Description("Element names.")] string[] elementNames,
      [Description("Update requested by the user - this is the element property to be updated and the new value of the property.")] string[] propertyAsk,
      [Description("Name of the layout. Default is the active pane.")] string layoutName = null)
    {
      var result = await QueuedTask.Run(() =>
      {
        try
        {
          var layout = GetLayout(layoutName);
          if (layout == null)
          {
            return false;
          }

          var elements = ElementUtil.FindElements(layout, elementNames);
          if (elements == null || !elements.Any())
          {
            return false;
          }

          return true;
        }
        catch (Exception)
        {
        }

        return false;
      });

      if (!result)
      {
        return new AIFunctionError("Unable to set the property of the layout element(s).");
      }

      return new AIFunctionResult(result);
    }

    /// <summary>
    /// Creates one element on the active layout view, choosing the AIElementUtil factory from
    /// keywords in typeAsk. It then applies any propertyAsk pairs directly to the element and any
    /// symbolAsk text to its CIM definition. The element name is returned on success.
    /// </summary>
    [AIAssistantFunction()]
    [Description(_descCreateElement)]
    public static async Task<AIFunctionResult> CreateElement(
      [Description("Specifies the type of element to create (e.g., text, legend, map frame). For supported types and usage, call LayoutAssistantExtension.GetElementTypeInstructions for details.")] string typeAsk,
      [Description("Name of the element. Defaults to the type name.")] string elementName = null,
      [Description("Specifies the size and position of the element in page coordinates (AIRectangle). For positioning rules, alignment, and defaults, call LayoutAssistantExtension.GetElementExtentInstructions.")] AIRectangle aiExtent = null,
      [Description("Graphical appearance attributes (e.g., font, color, background, border, shadow). For supported symbol properties and usage, call LayoutAssistantExtension.GetElementSymbolInstructions.")] string symbolAsk = null,
      [Description("ESRI predefined style name or keyword. For style usage and supported styles, call LayoutAssistantExtension.GetElementStyleInstructions.")] string styleAsk = null,
      [Description("Shape of the element (e.g., rectangle, circle, line). For supported shapes and usage, call LayoutAssistantExtension.GetElementShapeInstructions.")] string shapeAsk = null,
      [Description("Other element-specific properties as key:value pairs. For property usage and supported properties, call LayoutAssistantExtension.GetElementPropertyInstructions.")] string[] propertyAsk = null)
    {
      // Normalised before the queued work so that a null, empty or blank type fails immediately
      // without touching the layout.
      typeAsk = typeAsk?.ToLower().Replace(" ", "");
      if (string.IsNullOrEmpty(typeAsk))
      {
        // The error payload here is false, not a message string like the other errors.
        return new AIFunctionError(false);
      }

      var element = await QueuedTask.Run(
        new Func<Task<Element>>(
            async () =>
            {
              try
              {
                // The layout always comes from the active layout view, not from GetLayout, so this
                // function has no layoutName argument and fails when no layout view is active.
                var layout = LayoutsModule.ActiveLayoutView?.Layout;
                if (layout == null)
                {
                  return null;
                }

                Geometry geomShape = null;

                Element element = null;
                // Underscores are also removed, so "north_arrow" and "North Arrow" both become
                // "northarrow", and "map_frame" becomes "mapframe".
                var ask = typeAsk?.Trim().Replace(" ", "").Replace("_", "")?.ToLower();
                // The tests are ordered and the first match wins, so overlapping words resolve by
                // position. "point_graphic" and "line_graphic" hit the graphic test, and
                // "text_element" reaches the text test because it contains none of the earlier
                // words.
                if (ask.Contains("shape") || ask.Contains("graphic") || ask.Contains("marker"))
                {
                  element = AIElementUtil.CreateShapeElement(layout, elementName, geomShape);
                }
                else if (ask.Contains("text") || ask.Contains("paragraph") || ask.Contains("title") || ask.Contains("label"))
                {
                  element = AIElementUtil.CreateTextElement(layout, elementName, geomShape);
                }
                else if (ask.Contains("picture") || ask.Contains("image") || ask.Contains("photo"))
                {
                  element = AIElementUtil.CreatePictureElement(layout, elementName, geomShape);
                }
                else if (ask.Contains("north"))
                {
                  element = AIElementUtil.CreateNorthArrow(layout, elementName, geomShape);
                }
                else if (ask.Contains("dualscale"))
                {
                  // This test must stay ahead of the plain "scale" test; "dualscalebar" also
                  // contains "scale" and would otherwise create a single scale bar.
                  element = AIElementUtil.CreateDualScaleBar(layout, elementName, geomShape);
                }
                else if (ask.Contains("scale"))
                {
                  element = AIElementUtil.CreateScaleBar(layout, elementName, geomShape);
                }
                else if (ask.Contains("legend") || ask.Contains("key"))
                {
                  // "key" is accepted as an alias for legend, matching the alias list in
                  // GetElementTypeInstructions.
                  element = AIElementUtil.CreateLegend(layout, elementName, geomShape);
                }
                else if (ask.Contains("table") || ask.Contains("data"))
                {
                  // "data" routes to a table frame; since "map" is tested last, a type such as
                  // "datamap" would also produce a table frame.
                  element = AIElementUtil.CreateTableFrame(layout, elementName, geomShape);
                }
                else if (ask.Contains("chart"))
                {
                  element = AIElementUtil.CreateChartFrame(layout, elementName, geomShape);
                }
                else if (ask.Contains("map"))
                {
                  element = AIElementUtil.CreateMapFrame(layout, elementName, geomShape);
                }

                // A type with no matching keyword leaves element null and is reported as a
                // creation failure.
                if (element == null)
                {
                  return null;
                }

                if (propertyAsk?.Any() == true)
                {
                  // The cast to dynamic makes the ApplyProperties overload choice happen at run
                  // time, based on the element's concrete class rather than the Element base type.
                  AIElementUtil.ApplyProperties((dynamic)element, propertyAsk);
                }

                // The definition is read after the properties are applied; reading it earlier and
                // writing it back below could replace those changes with an older definition.
                var elementDefn = element.GetDefinition();

                // SetDefinition is called only when a step reports a change, so an unrecognised
                // symbolAsk does not cause a redundant definition write.
                bool anyChanges = false;

                // apply symbol
                if (!string.IsNullOrWhiteSpace(symbolAsk))
                {
                  if (await AIElementUtil.ApplySymbol(elementDefn, symbolAsk))
                  {
                    anyChanges = true;
                  }
                }

                // ApplySymbol only edits the definition object; the element shows the new
                // appearance only after this write.
                if (anyChanges)
                {
                  element.SetDefinition(elementDefn);
                }

                return element;
              }
              catch (Exception)
              {
              }

              return null;
            }));

      if (element == null)
      {
        return new AIFunctionError("Unable to create text on layout.");
      }

      // The element's Name is returned so the model can refer to the new element in later calls
      // such as SetElementExtents.
      return new AIFunctionResult(element?.Name);
    }

    /// <summary>
    /// Lists element names on the resolved layout, including elements nested in groups, optionally
    /// filtered by a type word. The result is the array of names, or null when there is no layout,
    /// no element, or an exception.
    /// </summary>
    [AIAssistantFunction()]
    [Description("List elements in a layout.Optionally specify type of element to look for.Example element types, chart, graphic, group, legend, map, north arrow, scale bar, table.The elementType is optional.Always format result into a numbered list.")]
    public static async Task<AIFunctionResult> ListElements(
        [Description("Type of element")] string elementType = null,
      [Description("Name of the layout. Default is the active pane.")] string layoutName = null)
    {
      var elements = await QueuedTask.Run(() =>
      {
        try
        {
          var layout = GetLayout(layoutName);
          if (layout == null)
          {
            return null;
          }

          // GetFlattenedElements returns elements inside groups as well as top-level ones, so
          // grouped elements are listed and can be filtered.
          var elements = layout.GetFlattenedElements()?.ToArray();
          if (elements?.Any() != true)
          {
            return null;
          }

          if (!string.IsNullOrEmpty(elementType))
          {
            // The filter is lowercased, then "frame" and spaces are removed: "Map Frame" becomes
            // "map" and "north arrow" becomes "northarrow". AIElementUtil.MatchesType decides what
            // each filter word matches.
            var filter = elementType.ToLower();
            filter = filter.Replace("frame", "");
            filter = filter.Replace(" ", "");
            elements = elements.Where(e => AIElementUtil.MatchesType(e as Element, filter)).ToArray();
          }

          // A filter that matches nothing yields an empty array, not null.
          return elements?.Select(e => e.Name)?.ToArray();
        }
        catch (Exception)
        {
        }

        return null;
      });

      // Null is not turned into an AIFunctionError here; a missing layout or empty layout comes
      // back as a result holding null.
      return new AIFunctionResult(elements);
    }

    /// <summary>
    /// Lays the named elements out in a grid through AIElementUtil.ArrangeIntoGrid. Columns and
    /// rows default to -1 and gap to 0; those values are passed through unchanged for
    /// ArrangeIntoGrid to interpret.
    /// </summary>
    [AIAssistantFunction()]
    [Description("Arrange elements into a grid.")]
    public async Task<AIFunctionResult> ArrangeElementsIntoGrid(
      [Description("Element names.")] string[] elementNames,
      [Description("The optional number of columns.")] int columns = -1,
      [Description("The optional number of rows.")] int rows = -1,
      [Description("The optional margin or gap.")] double gap = 0,
      [Description("Name of the layout. Default is the active pane.")] string layoutName = null)
    {
      var result = await QueuedTask.Run(() =>
      {
        try
        {
          var layout = GetLayout(layoutName);
          if (layout == null)
          {
            return false;
          }

          var elements = ElementUtil.FindElements(layout, elementNames);
          if (elements == null || !elements.Any())
          {
            return false;
          }

          // The call receives rows before columns; the order here differs from the method's own
          // parameter list, so both need to be checked together when either signature changes.
          AIElementUtil.ArrangeIntoGrid(layout, elements, rows, columns, gap);
          return true;
        }
        catch (Exception)
        {
        }

        return false;
      });

      if (!result)
      {
        return new AIFunctionError("Unable to arrange the layout elements.");
      }

      return new AIFunctionResult(result);
    }
  }
}
