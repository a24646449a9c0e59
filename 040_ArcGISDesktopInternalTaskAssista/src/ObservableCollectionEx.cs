using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The observable collection that the task document's items are kept in.
  /// </summary>
  internal class ObservableCollectionEx<T> : ObservableCollection<T>
  {
    public ObservableCollectionEx()
    {
    }

    public ObservableCollectionEx(IEnumerable<T> collection)
      : base(collection)
    {
    }
  }
}
