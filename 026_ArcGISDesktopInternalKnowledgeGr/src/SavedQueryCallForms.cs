using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The saved query editor's save in the form its closing calls it (forceSave: the pending
  /// changes, already found, are saved without asking again).
  /// </summary>
  internal static class SavedQueryCallForms
  {
    internal static Task DoSaveQueryCommand(this ISavedQuerySelectorManagerHelper helper, bool forceSave)
      => helper.DoSaveQueryCommand();
  }
}
