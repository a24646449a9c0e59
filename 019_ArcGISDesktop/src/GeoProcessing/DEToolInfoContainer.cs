/*
 * Pairs a tool view model with its gallery group and a map of parameters to disable, for display
 * in the function list. Name, ID and ImageTool fall back to empty strings when ToolMV is null.
 * OnOpen opens the tool dialog and passes the disabled parameter names to it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using static ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal class DEToolInfoContainer
  {
    private string _group = "";
    /// <summary>
    /// Only the keys are passed on when the tool is opened; the values are not read here.
    /// </summary>
    private Dictionary<string,string> _disableParameter = new Dictionary<string, string>();
    public string Name
      => ToolMV != null ? ToolMV.Name : "";

    public string ImageTool
      => ToolMV != null ? "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GeoprocessingTool16.png" : "";
    public ToolInfoViewModel ToolMV;

    public string ID
      => ToolMV != null ? ToolMV.toolName : "";

    public string Group { get => _group; set => _group = value; }

    public Dictionary<string, string> DisableParameter { get => _disableParameter; set => _disableParameter=value; }

    #region commands 

    /// <summary>
    /// A new RelayCommand is built on each access; parameters that are not containers are ignored.
    /// </summary>
    public static ICommand OnOpen =>
              new RelayCommand(o =>
              {
                if (o is DEToolInfoContainer tool)
                  GeoprocessingModule.Current.openToolDialogLocalDE(tool.ToolMV,null,null, tool.DisableParameter.Keys.ToList());
              },
             () => true);

    #endregion commands 
  }
}
