using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.AnalysisRibbon;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using Item = ArcGIS.Desktop.Core.Item;

namespace ArcGIS.Desktop.BusinessAnalyst.VariableList.Common
{
  /// <summary>
  /// Variable list files (a CIMBAVariableList in JSON).
  /// </summary>
  internal static class VariableListTools
  {
    internal const string VariableListFilter = "esri_browseDialogFilters_composite_variablelist";
    internal const string VariableListExtension = ".variablelist";

    /// <summary>
    /// Asks where to save a new variable list, writes it there without variables and adds it to the
    /// project, where its variables are edited.
    /// </summary>
    public static async Task CreateVariableList()
    {
      var dialog = new SaveItemDialog
      {
        Title = AnalysisRibbonRes.NewVariableList,
        Filter = VariableListFilter,
        DefaultExt = VariableListExtension,
        OverwritePrompt = true
      };
      if (dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.FilePath))
      {
        return;
      }

      string path = dialog.FilePath;
      await ThreadTools.RunInCIMThreadAsync(() =>
      {
        File.WriteAllText(path, NewVariableListJson(Path.GetFileNameWithoutExtension(path)));
        Item newItem = ItemFactory.Instance.Create(path);
        Project.Current.AddItem(newItem as IProjectItem);
      });
    }

    /// <summary>
    /// The JSON of a variable list of the name without variables.
    /// </summary>
    internal static string NewVariableListJson(string name)
    {
      return new CIMBAVariableList { Name = name, Variables = new CIMBAVariableListVariable[0] }.ToJson();
    }

    /// <summary>
    /// The variable list's value type of a form of a variable's values.
    /// </summary>
    internal static BAVariableListValueType ConvertToCIMValueType(PresentationType type)
    {
      switch (type)
      {
        case PresentationType.Percent: return BAVariableListValueType.Percent;
        case PresentationType.Average: return BAVariableListValueType.Average;
        case PresentationType.Index: return BAVariableListValueType.Index;
        case PresentationType.MarginOfError: return BAVariableListValueType.MarginOfError;
        case PresentationType.Reliability: return BAVariableListValueType.Reliability;
        case PresentationType.CoefficientOfVariation: return BAVariableListValueType.CoefficientOfVariation;
        default: return BAVariableListValueType.Default;
      }
    }
  }
}
