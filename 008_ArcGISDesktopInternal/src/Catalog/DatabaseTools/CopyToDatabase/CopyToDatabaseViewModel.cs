using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.DatabaseTools.CopyToDatabase.ViewModels
{
  /// <summary>
  /// The view model of the copy to database dialog (CopyToDatabaseView) that the database module
  /// shows before it pastes items into a database: each item with the name it gets there, which the
  /// user may change. The names go to the copy tool as its value table of secondary targets.
  /// </summary>
  internal class CopyToDatabaseViewModel : ViewModelBase
  {
    /// <summary>An item to copy and the name and place it gets in the target database.</summary>
    public class SourceTargetNames
    {
      public int ItemNumber { get; set; }

      public string SourceName { get; set; }

      public string SourceFullName { get; set; }

      public string SourcePath { get; set; }

      /// <summary>The item's type as the catalog names it.</summary>
      public string SourceType { get; set; }

      /// <summary>The type that the copy tool is given for the item.</summary>
      public string SourceTypeID { get; set; }

      public string TargetName { get; set; }

      public string TargetFullName { get; set; }

      public string TargetPath { get; set; }
    }

    private bool? _dialogResult;
    private string _configKeyword = string.Empty;

    /// <param name="firstSource">The first of the items to copy.</param>
    /// <param name="isSourceConnectionOSA">The source connection signs in with operating system authentication.</param>
    /// <param name="isTargetConnectionOSA">The target connection signs in with operating system authentication.</param>
    public CopyToDatabaseViewModel(SourceTargetNames firstSource, bool isSourceConnectionOSA, bool isTargetConnectionOSA)
    {
      FirstSource = firstSource;
      IsSourceConnectionOSA = isSourceConnectionOSA;
      IsTargetConnectionOSA = isTargetConnectionOSA;
    }

    public SourceTargetNames FirstSource { get; }

    public bool IsSourceConnectionOSA { get; }

    public bool IsTargetConnectionOSA { get; }

    /// <summary>The items to copy, with the names they get.</summary>
    public ObservableCollection<SourceTargetNames> SourceTargetNameCollection { get; } = new ObservableCollection<SourceTargetNames>();

    /// <summary>The configuration keyword that the new datasets are made with; empty for the database's default.</summary>
    public string ConfigKeyword
    {
      get { return _configKeyword; }
      set { SetProperty(ref _configKeyword, value ?? string.Empty, () => ConfigKeyword); }
    }

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    public ICommand OnOK => new RelayCommand(() => DialogResult = true, () => SourceTargetNameCollection.All(n => !string.IsNullOrWhiteSpace(n.TargetName)));

    public ICommand OnCancel => new RelayCommand(() => DialogResult = false);

    /// <summary>
    /// Lists the items to copy, each under the feature dataset it goes into where one is given.
    /// </summary>
    public Task PreparePasteSpecialMultiple(List<SourceTargetNames> sourceNames, string targetFeatureDatasetName)
    {
      SourceTargetNameCollection.Clear();
      foreach (var sourceName in sourceNames ?? new List<SourceTargetNames>())
      {
        if (sourceName == null)
          continue;
        if (string.IsNullOrEmpty(sourceName.SourceTypeID))
          sourceName.SourceTypeID = sourceName.SourceType;
        if (!string.IsNullOrEmpty(targetFeatureDatasetName) && !string.IsNullOrEmpty(sourceName.TargetPath) &&
            !sourceName.TargetPath.EndsWith(targetFeatureDatasetName))
          sourceName.TargetPath = System.IO.Path.Combine(sourceName.TargetPath, targetFeatureDatasetName);
        SourceTargetNameCollection.Add(sourceName);
      }
      return Task.CompletedTask;
    }

    /// <summary>
    /// The copy tool's value table of the items after the first: "source type target keyword" rows
    /// separated by ';', target names qualified with the database and user where both are known.
    /// Empty with a single item.
    /// </summary>
    public string GetValueTable(string userName, string databaseName)
    {
      var rows = new List<string>();
      foreach (var names in SourceTargetNameCollection.Skip(1))
      {
        string target = names.TargetName ?? string.Empty;
        if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(databaseName))
          target = databaseName + "." + userName + "." + target;
        else if (!string.IsNullOrEmpty(userName))
          target = userName + "." + target;
        rows.Add(string.Join(" ", Quote(names.SourceFullName ?? names.SourceName), names.SourceTypeID ?? names.SourceType,
          Quote(target), string.IsNullOrEmpty(ConfigKeyword) ? "#" : ConfigKeyword));
      }
      return string.Join(";", rows);
    }

    public string GetConfigKeyword()
    {
      return ConfigKeyword;
    }

    /// <summary>The row whose target name is being edited, -1 when none.</summary>
    public int CurrentRow { get; set; } = -1;

    /// <summary>A network's target name before and after the user renamed it.</summary>
    public string OldTargetName { get; set; } = string.Empty;

    public string NewTargetName { get; set; } = string.Empty;

    /// <summary>Whether a network's target name was edited and its junctions are still to be renamed.</summary>
    public bool IsEditModeModified { get; private set; }

    public void SetEditModeModified() => IsEditModeModified = true;

    public void SetEditModeUnchanged() => IsEditModeModified = false;

    public List<SourceTargetNames> GetSourceTarget() => SourceTargetNameCollection.ToList();

    public string GetNewTargetName(int row) => row >= 0 && row < SourceTargetNameCollection.Count ? SourceTargetNameCollection[row].TargetName : string.Empty;

    public string GetDataType(int row) => row >= 0 && row < SourceTargetNameCollection.Count ? SourceTargetNameCollection[row].SourceType ?? string.Empty : string.Empty;

    /// <summary>Network datasets, trace and utility networks: their system junctions are named after them.</summary>
    public bool IsNetworkDataType(string type) => type != null && type.EndsWith("_network", System.StringComparison.OrdinalIgnoreCase);

    /// <summary>Renames the junctions of a renamed network ("old_Junctions" becomes "new_Junctions").</summary>
    public void UpdateJunctionName(string oldTargetName, string newTargetName)
    {
      foreach (var names in SourceTargetNameCollection)
      {
        if (string.Equals(names.TargetName, oldTargetName + "_Junctions", System.StringComparison.OrdinalIgnoreCase))
          names.TargetName = newTargetName + "_Junctions";
      }
    }

    public static void Refresh(System.Windows.Controls.DataGrid dataGrid) => dataGrid.Items.Refresh();

    private static string Quote(string value)
    {
      value = value ?? string.Empty;
      return value.Contains(' ') ? "'" + value + "'" : value;
    }
  }
}
