using System;
using System.IO;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.BusinessAnalyst.VariableList.Models
{
  /// <summary>
  /// The variable list of a file (a CIMBAVariableList in JSON) that the editor dialog edits.
  /// </summary>
  internal class VariableListModel : IVariableListModel
  {
    public VariableListModel(string path)
    {
      Path = path;
    }

    public string Path { get; }

    public CIMBAVariableList VariableList { get; private set; }

    public event Action<IVariableListModel> DataSourceChanged;

    /// <summary>
    /// Reads the list from the file; the pages read it again.
    /// </summary>
    public void Load()
    {
      VariableList = CIMBAVariableList.FromJson(File.ReadAllText(Path));
      DataSourceChanged?.Invoke(this);
    }

    /// <summary>
    /// Writes the list back to the file.
    /// </summary>
    public void Save()
    {
      File.WriteAllText(Path, VariableList.ToJson());
    }
  }
}
