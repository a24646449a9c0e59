/*
 * Exposes layout management (listing, creating, renaming, deleting, opening and closing layouts,
 * and listing templates) as assistant functions, whose Description attributes and model
 * instructions tell a language model when and how to call them. Most project reads and changes run
 * inside QueuedTask.Run, where any exception is swallowed and turned into null or false, and the
 * public method then turns that into an AIFunctionError. Pane work such as creating or closing
 * layout panes goes through Utilities.StartOnUIThread. CreateLayout can hand off to
 * CreateLayoutFromTemplate, which imports a template and then calls RenameLayout and ApplyMap to
 * name the layout and bind its map frames.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using init = ArcGIS.Desktop.Internal;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.CIM;

namespace ArcGIS.Internal.Desktop.Layouts.AIAssistant
{
  /// <summary>
  /// assistant extension that provides layout related function calls
  /// </summary>
  [Description("Used to create (add) and remove layouts. Capabilities include:" +
    "1. Creating a new layout based on a paper size." +
    "2. Creating a new layout based on a template." +
    "3. Removing layouts." +
    "4. Renaming layouts." +
    "5. Listing layout templates.")]
  internal class LayoutFactoryAssistantExtension : AIAssistantExtension
  {
    /// <summary>
    /// Used as OpenView's description, so the model does the fuzzy name matching itself and
    /// OpenView only needs an exact layout name.
    /// </summary>
    private const string _descOpenView = @"
Open a layout (vew, pane, window).
Layouts are displayed in views which may also be called panes or windows.
There may be multiple views for a single layout.

LOGIC:
  - IF layoutName mentioned in request:
    - Call ListLayouts() to find available layouts.
    - Use fuzzy matching to find closest layout_name.
    - Call OpenView(layout_name)
  - ELSE:
    - Call ListLayouts()
    - Display numbered list to user
    - Wait for user selection
";

    /// <summary>
    /// Used as CloseView's description; the "(n/t)" caption format is why CloseView first matches
    /// the name against pane captions and only then against layout names.
    /// </summary>
    private const string _descCloseView = @"
Close a layout (vew, pane, window).
Layouts are displayed in views which may also be called panes or windows.
There may be multiple views for a single layout.

VIEW NAMING
  - Views may be referenced either by the layout name or by the view caption name.
  - If there are multiple views showing the same layout the caption consists of the layout name followed by the view number (n/t) where n represents the view number and t represents the total number of views for that layout.   For example (1/2), (2/2).

NAME LOGIC:
  - IF viewCaption mentioned in request:
    - Call CloseView(viewCaption)
  - ELSE IF layoutName mentioned in request:
    - Call ListLayouts() to find available layouts.
    - Use fuzzy matching to find closest layout_name.
    - Call CloseView(layout_name)
  - ELSE:
    - Call CloseView(null) to close all layout views
";

    /// <summary>
    /// Paper sizes are resolved by the model from this text: CreateLayout has no paper-size
    /// parameter, so a request like A4 must arrive as width 8.27, height 11.69 and units in inches.
    /// </summary>
    private static string _modelInstructions =
    """

OVERVIEW
-This function set enables programmatic creation and management of layouts in ESRI ArcGIS Pro through ChatGPT API integration. The system supports both custom-sized layouts and template-based layout creation.

LIST FUNCTIONS:
- The results from all functions that return a list should be formatted into a bulleted list.

FUNCTION REFERENCE
CreateLayout
PURPOSE: Creates a new layout with specified dimensions or standard paper size.
WHEN TO USE:
  - User specifies exact width and height measurements
  - User mentions a standard paper size (letter, A4, tabloid, etc.)
PARAMETERS:
  - width (required if using custom dimensions)
  - height (required if using custom dimensions)
  - units (optional: inches, points, centimeters, millimeters)
  - paper_size (alternative to width/height for standard sizes)
LOGIC:
  - IF width AND height specified:
    - IF units specified:
      - Use specified units
    - ELSE:
      - Use default locale units
    - Call CreateLayout(width, height, units)
  - ELSE IF standard_paper_size specified:
    - Convert paper_size to width/height/units
    - Call CreateLayout(width, height, units)
STANDARD PAPER SIZES SUPPORTED:
  - ANSI Series: letter, tabloid, ANSI C, ANSI D, ANSI E
  - Architectural: arch a, arch b, arch c, arch d, arch e
  - ISO A Series: A0, A1, A2, A3, A4, A5
EXAMPLES:
  - 'Create a layout 8.5 by 11 inches' → CreateLayout(8.5, 11, 'inches')
  - 'Make an A4 layout' → CreateLayout(8.27, 11.69, 'inches')
  - 'Create letter size layout' → CreateLayout(8.5, 11, 'inches')

CreateLayoutFromTemplate
PURPOSE: Creates a layout using predefined ArcGIS Pro templates.
WHEN TO USE:
  - No specific dimensions or paper size mentioned
  - User wants to use existing templates
  - User mentions template-like terms (map book, report, poster, etc.)
LOGIC:
  - IF template_name mentioned in request:
    - Use fuzzy matching to find closest template
    - Call CreateLayoutFromTemplate(template_name)
  - ELSE:
    - Call ListLayoutTemplates()
    - Display numbered list to user
    - Wait for user selection
TEMPLATE SELECTION PROCESS:
  - Check if request contains recognizable template name
  - Use fuzzy comparison logic for partial matches
  - If no match found, present template selection menu
  - Allow user to select by number

ListLayouts
PURPOSE: Retrieves list of existing layouts in current project.
RETURNS: List of layout names for user selection

ListLayoutTemplates
PURPOSE: Retrieves available layout templates.
RETURNS: List of template names for user selection

PATTERN 1: TEMPLATE SELECTION
  - User: 'Create a new layout'
  - System: Call ListLayoutTemplates()
  - Display: 'Available templates:
    1. Basic Map
    2. Report Layout
    3. Poster Template
    ...'
  - Wait for user selection
PATTERN 2: TEMPLATE BY NAME
  - User: 'Create a layout using the report template'
  - System: Use fuzzy matching on 'report'
  - Call CreateLayoutFromTemplate('Report Layout')

ERROR HANDLING
  - Invalid dimensions: Prompt for valid width/height values
  - Unrecognized paper size: Show list of supported standard sizes
  - Template not found: Display available templates for selection
  - No layouts to delete: Inform user no layouts exist in project

BEST PRACTICES
  - Always validate dimensions before calling CreateLayout
  - Use fuzzy matching for template names to handle variations in user input
  - Provide numbered lists when user needs to make selections
  - Convert all standard paper sizes to explicit width/height/units
  - Default to locale-appropriate units when not specified
""";

    /// <summary>
    /// Hands the static instruction text to the assistant framework.
    /// </summary>
    public override string ModelInstructions => _modelInstructions;

    [AIAssistantFunction]
    [Description("List the layouts in the project.  This will show the names of all the layouts.")]
    public async Task<AIFunctionResult> ListLayouts()
    {
      // Only an exception or a null item list leads to the error below; a project with no layouts
      // yields an empty array, which is returned as a success.
      var names = await QueuedTask.Run(() =>
      {
        try
        {
          return Project.Current.GetLayoutProjectItems()?.Select(pi => pi.Name).ToArray();
        }
        catch (Exception) { }

        return null;
      });

      if (names == null)
        return new AIFunctionError(@"Couldn't find any layouts.");

      return new AIFunctionResult(names);
    }

    [AIAssistantFunction]
    [Description("List layout templates.  These templates can be used to create a new layout.")]
    public async Task<AIFunctionResult> ListLayoutTemplates()
    {
      // Lists only the top level of the template folder and keeps the .pagx extension in each
      // name; a missing folder throws, which becomes null and the error result.
      var names = await QueuedTask.Run(() =>
      {
        try
        {
          return Directory.GetFiles(LayoutsModule.TemplatePath, "*.pagx").Select(f => Path.GetFileName(f)).ToArray();
        }
        catch (Exception) { }

        return null;
      });

      if (names == null)
        return new AIFunctionError(@"Couldn't find any layout templates.");

      return new AIFunctionResult(names);
    }

    [AIAssistantFunction]
    [Description("Create a new layout from a template.")]
    public async Task<AIFunctionResult> CreateLayoutFromTemplate(
      [Description("Template name.")] string templateName,
      [Description("Name of the new layout. Default is Layout")] string layoutName = null,
      [Description("The map to show on the layout. Default is \"\".")] string mapName = null,
      [Description("The layer or standalone table used as the primary study area.")] string layerOrStandaloneTableName = null)
    {
      var layout = await QueuedTask.Run(async () =>
      {
        try
        {
          // The check is case-sensitive and looks anywhere in the name, so "Basic Map" becomes
          // "Basic Map.pagx" while "basic.PAGX" becomes "basic.PAGX.pagx".
          if (!templateName.Contains(".pagx"))
            templateName += @".pagx";

          // Keeps folder items within a fuzzy distance below 6 of the requested name and takes the
          // closest; with distances 2 and 4 the first wins, and on a tie the stable OrderBy keeps
          // folder order.
          var item = init.Core.Utilities.ProjectUtil.GetFolderItems(LayoutsModule.TemplatePath)
            ?.Where(i => init.Layouts.Utilities.LayoutUtil.FuzzyDistance(i.Name, templateName) < 6)
            .OrderBy(i => init.Layouts.Utilities.LayoutUtil.FuzzyDistance(i.Name, templateName))
            .FirstOrDefault();

          if (item == null)
            return null;

          // Maps inside the template are not imported; ApplyMap later binds the imported map
          // frames to a map already in the project.
          var iParameters = init.DesktopService.ImportParameters.Default();
          iParameters.importLayoutMaps = false;
          await LayoutsModule.InternalCoreModule.ImportDocument([item], iParameters);

          // Takes the last layout project item as the one just imported by the call above.
          var layoutProjectItem = Project.Current.GetLayoutProjectItems()?.LastOrDefault();
          var layout = layoutProjectItem?.GetLayout();

          if (layout == null)
            return default(Layout);

          if (layout != null && !string.IsNullOrEmpty(layoutName))
          {
            // Renames through the public RenameLayout function, looking the layout up by the name
            // it received on import.
            await RenameLayout(layout.Name, layoutName);
          }

          // A null or empty map name makes ApplyMap fall back to the active or first open map
          // view.
          var mName = mapName;
          var mFrames = layout.GetElementsAsFlattenedList()?.OfType<MapFrame>()?.ToArray();
          ApplyMap(mName, mFrames);

          // When the named layer or table is found in the largest map frame, every table frame and
          // every chart frame in the layout is pointed at it; otherwise those frames keep their
          // template settings.
          var lfNode = MapFrame.FindLargestMapFrame(layout)?.FindMapMemberByName(layerOrStandaloneTableName);
          if (lfNode != null)
          {
            var elements = layout.GetElementsAsFlattenedList();
            if (elements?.OfType<TableFrame>()?.Any() == true)
            {
              foreach (var tableFrame in elements.OfType<TableFrame>())
              {
                tableFrame.SetMapMember(lfNode);
              }
            }

            if (elements?.OfType<ChartFrame>()?.Any() == true)
            {
              foreach (var chartFrame in elements.OfType<ChartFrame>())
              {
                chartFrame.SetMapMember(lfNode);
              }
            }
          }

          // The layout is returned even if the rename above failed, because RenameLayout reports
          // failure through its result instead of throwing.
          return layout;
        }
        catch (Exception) { }

        return default(Layout);
      });

      if (layout == null)
        return new AIFunctionError(@"Failed to create layout.");

      return new AIFunctionResult(layout.Name);
    }

    [AIAssistantFunction]
    [Description("Create a new layout.A PAPER SIZE MAY BE SPECIFIED: " +
      "paper size defines a standard width, height, and units for the page size." +
      "If a paper size is specified, find the corresponding width, height and units and provide them as arguments to this function." +
      "Examples of standard paper sizes: letter, tabloid, ANSI C, ANSI D, ANSI E, arch a, arch b, arch c, arch d, arch e, A0, A1, A2, A3, A4, A5.")]
    public async Task<AIFunctionResult> CreateLayout(
      [Description("Name of the new layout. Default is Layout")] string layoutName = null,
      [Description("Width size of the layout page.")] double width = 0,
      [Description("Height size of the layout page.")] double height = 0,
      [Description("Page layout units. These are the valid choices: point, pt, millimeter, mm, centimeter, cm, inch, in." +
      "If width and height are specified, units also MUST be specified.")] string units = null,
      [Description("Page layout orientation. These are the valid choices: portrait, vertical, landscape, horizontal")] string orientation = null)
    {
      // With no size and no orientation, the first template in the folder is used instead of a
      // blank page; if the folder has no templates, a default page is created below. Units given
      // without a size also take this path.
      if (width == 0 && height == 0 && string.IsNullOrEmpty(orientation))
      {
        var templateName = Directory.GetFiles(LayoutsModule.TemplatePath, "*.pagx")?.FirstOrDefault();
        if (!string.IsNullOrEmpty(templateName))
          return await CreateLayoutFromTemplate(Path.GetFileName(templateName), layoutName);
      }

      // cimLayout is set before the later steps, so if renaming or resizing throws, the already
      // created layout is still returned and its pane still opens.
      var layout = await QueuedTask.Run(async () =>
      {
        Layout cimLayout = null;
        try
        {
          // Creates a layout with the factory's default page; size and orientation are applied
          // afterward by layout name.
          cimLayout = LayoutFactory.Instance.CreateLayout(default(CIMPage));

          if (!string.IsNullOrEmpty(layoutName))
          {
            LayoutsModule.LayoutService.SetName(Project.Current.GetID(), cimLayout.URI, layoutName);
          }

          // Both dimensions must be positive: width 11 with height 0 leaves the default page size,
          // and since that call skips the template path too, it yields a plain default layout.
          if (0 < width && 0 < height)
          {
            await OldLayoutAssistantExtension.SetPageSize(width, height, units, cimLayout.Name);
          }

          if (!string.IsNullOrEmpty(orientation))
          {
            await OldLayoutAssistantExtension.SetPageOrientation(orientation, cimLayout.Name);
          }

          return cimLayout;
        }
        catch (Exception) { }

        return cimLayout;
      });

      if (layout == null)
        return new AIFunctionError(@"Failed to create layout.");

      // Pane creation is UI work, so it runs on the UI thread after the queued task has finished.
      await Utilities.StartOnUIThread(() =>
      {
        LayoutsModule.CreateLayoutPane(layout.URI);
      });

      return new AIFunctionResult(layout.Name);
    }

    [AIAssistantFunction]
    [Description("Delete layout from project.")]
    public async Task<AIFunctionResult> DeleteLayout(
      [Description("Layout name.")] string name)
    {
      // The queued task is awaited, so callers get a finished true or false.
      var success = await QueuedTask.Run(() =>
      {
        try
        {
          // The name match is exact and case-sensitive; with duplicate names only the first layout
          // is removed.
          var projectItem = Project.Current.GetLayoutProjectItems()?.FirstOrDefault(pi => pi.Name == name);
          if (projectItem == null)
            return false;

          Project.Current.RemoveItems([projectItem]);

          return true;
        }
        catch (Exception) { }

        return false;
      });

      // A missing layout and an exception both give the same false error.
      return success ? new AIFunctionResult(true) : new AIFunctionError(false);
    }

    [AIAssistantFunction]
    [Description("Renames a layout.")]
    public async Task<AIFunctionResult> RenameLayout(
      [Description("Layout's old name.")] string oldName,
      [Description("Layout's new name.")] string newName)
    {
      // As in DeleteLayout, the task is awaited, so CreateLayoutFromTemplate awaits the rename
      // itself.
      var success = await QueuedTask.Run(() =>
      {
        try
        {
          // Exact, case-sensitive match on the old name; with duplicates only the first layout is
          // renamed.
          var projectItem = Project.Current.GetLayoutProjectItems()?.FirstOrDefault(pi => pi.Name == oldName);
          var layout = projectItem?.GetLayout();

          if (layout == null)
            return false;

          // The new name is passed through as given; uniqueness is left to the layout service.
          LayoutsModule.LayoutService.SetName(Project.Current.GetID(), layout.URI, newName);

          return true;
        }
        catch (Exception) { }

        return false;
      });

      return success ? new AIFunctionResult(true) : new AIFunctionError(false);
    }

    /// <summary>
    /// Open a layout.
    /// </summary>
    [AIAssistantFunction]
    [Description(_descOpenView)]
    public static async Task<AIFunctionResult> OpenView(
      [Description("Name of the layout to open.")] string layoutName)
    {
      // Runs on the calling thread without a queued task; the name must match exactly, since fuzzy
      // matching is left to the model.
      var pi = Project.Current.GetLayoutProjectItems()?.FirstOrDefault(pi => pi.Name == layoutName);
      if (pi == null)
        return new AIFunctionError(false);

      await LayoutsModule.OpenLayoutAsync(pi);

      return new AIFunctionResult(true);
    }

    /// <summary>
    /// Close a layout.
    /// </summary>
    [AIAssistantFunction]
    [Description(_descCloseView)]
    public static async Task<AIFunctionResult> CloseView(
      [Description("Name of the layout to close.")] string name = null)
    {
      LayoutPaneViewModel[] layoutPanes = null;
      // A null or empty name selects every open layout pane, which is how a request with no name
      // closes all layout views.
      if (string.IsNullOrEmpty(name))
      {
        layoutPanes = FrameworkApplication.Panes?.OfType<LayoutPaneViewModel>()?.ToArray();
      }
      else
      {
        // First tries the name as a pane caption such as "Layout (1/2)", which closes only that
        // one view.
        layoutPanes = FrameworkApplication.Panes?.OfType<LayoutPaneViewModel>()?.Where(p => p.Caption == name)?.ToArray();
        if (layoutPanes == null || !layoutPanes.Any())
        {
          // Falling back to the layout name closes every pane showing that layout, found by its
          // project item path.
          var projectItem = Project.Current.GetLayoutProjectItems()?.FirstOrDefault(pi => pi.Name == name);
          if (projectItem == null)
            return new AIFunctionError(false);

          layoutPanes = FrameworkApplication.Panes?.OfType<LayoutPaneViewModel>()?.Where(p => p.ViewableObjectPath == projectItem.Path)?.ToArray();
        }
      }

      // Reports an error when no pane matched, even if the layout itself exists but is not open.
      if (layoutPanes == null || !layoutPanes.Any())
        return new AIFunctionError(false);

      // Closing panes must happen on the UI thread.
      await Utilities.StartOnUIThread(() =>
      {
        if (layoutPanes?.Any() == true)
        {
          foreach (var layoutPane in layoutPanes)
          {
            layoutPane.Close();
          }
        }
      });

      return new AIFunctionResult(true);
    }

    #region
    /// <summary>
    /// Binds each map frame to a map and copies a map view's camera into it. The map is looked up
    /// by exact name among project maps, together with an open pane showing a map of that name; if
    /// none is found, it falls back to the active map view, then the first open map pane, and takes
    /// that view's map. A map found by name with no open pane is still applied, but without a
    /// camera copy.
    /// </summary>
    internal static void ApplyMap(string mapName, MapFrame[] mapFrames)
    {
      if (mapFrames?.Any() != true)
        return;

      Map map = null;

      MapViewInternal mapView = null;
      if (!string.IsNullOrEmpty(mapName))
      {
        map = Project.Current.GetMapProjectItems()?.FirstOrDefault(pi => pi.Name == mapName)?.GetMap();
        mapView = (FrameworkApplication.Panes?.OfType<IMapPane>()?.FirstOrDefault(p => p.MapView?.Map?.Name == mapName) as ViewerPaneViewModel)?.View as MapViewInternal;
      }

      if (map == null)
      {
        mapView = LayoutsModule.MappingInternal.ActiveMapView;
        if (mapView == null)
        {
          mapView = (FrameworkApplication.Panes?.OfType<IMapPane>()?.OfType<ViewerPaneViewModel>()?.FirstOrDefault()?.View as MapViewInternal);
        }

        map = mapView?.Map;
      }

      if (map == null)
        return;

      foreach (var mapFrame in mapFrames)
      {
        mapFrame?.SetMap(map);
        if (mapView != null)
        {
          // The frame's view definition is cloned, filled from the live map view and then set
          // back, so the frame's own definition is not edited in place.
          var cimMapView = init.Models.Utilities.Util.Clone(mapFrame.CIMMapView);
          mapView.QueryDefinition(cimMapView);
          mapFrame.SetCIMMapView(cimMapView);
        }
      }
    }
    #endregion
  }
}
