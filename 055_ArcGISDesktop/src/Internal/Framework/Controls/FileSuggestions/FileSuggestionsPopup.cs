using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Framework.Controls.FileSuggestions
{
  /// <summary>
  /// The list of paths that drops down under a path box (a breadcrumb in edit mode) as the user
  /// types: the owner hands it each new text; choosing a path (click or Enter) closes the list and
  /// tells the owner through PathUpdated.
  /// </summary>
  public class FileSuggestionsPopup : Popup
  {
    private readonly ListBox _list = new ListBox { MaxHeight = 300, MinWidth = 200 };

    /// <summary>Raised with the path the user chose.</summary>
    public event EventHandler<string> PathUpdated;

    public FileSuggestionsPopup()
    {
      StaysOpen = false;
      Placement = PlacementMode.Bottom;
      Child = _list;
      _list.MouseLeftButtonUp += (s, e) => Choose();
      _list.KeyUp += (s, e) =>
      {
        if (e.Key == Key.Enter)
        {
          Choose();
          e.Handled = true;
        }
      };
    }

    /// <summary>Refills the list for the text typed; opens it when there is something to offer, else closes it.</summary>
    public void TextChanged(string text, FilterResults filter)
    {
      var paths = PathSuggestions.Get(text, filter);
      _list.ItemsSource = paths;
      IsOpen = paths.Count > 0;
    }

    private void Choose()
    {
      if (_list.SelectedItem is string path)
      {
        IsOpen = false;
        PathUpdated?.Invoke(this, path);
      }
    }
  }
}
