using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// An ETL tool's properties as its property sheet edits them: its name, toolbox and toolset, and its workflow (a
  /// workspace file, or embedded in the tool). The tool is written through the engine's tool property editor, as
  /// ToolProperties writes a model or script tool; the data interoperability extension must be checked out first.
  /// </summary>
  internal sealed class ETLToolProperties
  {
    /// <summary>The data interoperability extension's licence code (no file gives it).</summary>
    internal const int DataInteropExtensionCode = 2965;

    /// <summary>The ETL tool's type in the tool element the engine reads (no file gives it).</summary>
    internal const int ETLToolType = 2966;

    public string Name { get; set; }
    public string ToolboxPath { get; private set; }
    public string Category { get; private set; }
    public string Workflow { get; set; }
    public bool HasEmbeddedWorkflow { get; set; }
    public bool CreateNewWorkspace { get; set; }
    public bool NewETLTool { get; private set; }
    public bool CanAlter { get; private set; }
    public bool Modified { get; set; }
    public IGPToolPropertyEditor Editor { get; private set; }

    /// <summary>The properties of a new ETL tool in the toolbox (and its toolset, where given).</summary>
    public static ETLToolProperties CreateNew(string toolboxPath, string category)
    {
      return new ETLToolProperties
      {
        ToolboxPath = toolboxPath,
        Category = category,
        NewETLTool = true,
        CanAlter = true
      };
    }

    /// <summary>Checks the data interoperability extension out; false when the licensing service does not hold it checked out.</summary>
    public Task<bool> IsLicensedCheckedOutAsync() => Task.Run(() =>
    {
      var service = LicenseManager.LicensingService;
      if (service == null)
        return false;
      service.ExtensionManager_CheckOutExtension(DataInteropExtensionCode);
      return service.ExtensionManager_IsExtensionCheckedOut(DataInteropExtensionCode);
    });

    /// <summary>A new tool (CreateNew makes the only ones) has nothing stored to read before its pages show.</summary>
    public Task InitializeAsync() => Task.CompletedTask;

    /// <summary>
    /// Writes the tool through the engine: one tool element with its type, toolbox, name, toolset and workflow. The
    /// result is the engine's message (empty when it went well), or an error's.
    /// </summary>
    public Task<string> UpdateAsync()
    {
      return QueuedTask.Run<string>(() =>
      {
        try
        {
          var elem_list = new List<object>
          {
            new XAttribute("tooltype", ETLToolType),
            new XElement("toolbox", ToolboxPath),
            new XElement("toolname", Name),
            new XAttribute("hasEmbeddedWorkflow", HasEmbeddedWorkflow),
            new XAttribute("createNewWorkspace", CreateNewWorkspace)
          };
          if (!string.IsNullOrEmpty(Category))
            elem_list.Add(new XElement("category", Category));
          if (!string.IsNullOrEmpty(Workflow))
            elem_list.Add(new XElement("workflow", Workflow));

          var (result, message) = GeoprocessingModule.TryCloudDriveCheckOut(ToolboxPath);
          if (result == 0)
            return message;
          try
          {
            var model = new XElement("tool", elem_list);
            return (Editor ?? GeoprocessingModule.getIGPService().ToolPropertyEditor(string.Empty)).UpdateTool(model.ToString());
          }
          finally
          {
            if (result > 0)
              GeoprocessingModule.TryCloudDriveCheckIn(ToolboxPath);
          }
        }
        catch (COMException e)
        {
          return e.Message;
        }
        catch
        {
          return string.Empty;
        }
      });
    }
  }

  /// <summary>The ETL tool's property sheet: the data its pages share (the properties, and the page shown last).</summary>
  internal class ETLToolPropertyViewModel
  {
    internal class propertysheet_data
    {
      public ETLToolProperties props;
      public string active_page_id;
    }
  }
}
