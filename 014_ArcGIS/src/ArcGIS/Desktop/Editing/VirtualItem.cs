using System.ComponentModel;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// An item of a virtualized list (a table row, for instance) whose data item of type T is loaded
  /// by page when the list first shows it; a view bound to it hears when the data arrives.
  /// </summary>
  internal class VirtualItem<T> : INotifyPropertyChanged where T : class
  {
    private T _data;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>The item's position in the list.</summary>
    internal int Index { get; set; }

    /// <summary>Whether the item is being edited (the new row while it is added).</summary>
    internal bool IsEditing { get; set; }

    /// <summary>The data item (null until its page is loaded).</summary>
    internal T Data
    {
      get { return _data; }
      set
      {
        if (ReferenceEquals(_data, value))
          return;
        _data = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Data)));
      }
    }
  }
}
