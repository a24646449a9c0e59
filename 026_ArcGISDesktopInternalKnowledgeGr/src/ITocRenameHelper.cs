using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A contents item that can be renamed in place: the edit state, the name being typed and the
  /// command that commits it.
  /// </summary>
  public interface ITocRenameHelper
  {
    bool IsEditingName { get; set; }

    string TempDisplayName { get; set; }

    ICommand RenameCommand { get; }
  }
}
