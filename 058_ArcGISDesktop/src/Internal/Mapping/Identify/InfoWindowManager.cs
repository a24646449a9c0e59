using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  /// <summary>The pop-up windows a map view opened (identify results); the view closes them together.</summary>
  public class InfoWindowManager
  {
    private readonly List<Window> _windows = new List<Window>();

    public InfoWindowManager(MapViewInternal mapView)
    {
    }

    /// <summary>
    /// Opens a pop-up window of the given contents (a feature of the tree each, the first one shown) with the
    /// commands in its features' menu; the view closes it with its other pop-ups. The window has no commands of
    /// its own, so includeDefaultCommands adds none.
    /// </summary>
    public void ShowCustomPopup(IList<PopupContent> popups, IEnumerable<PopupCommand> commands, bool includeDefaultCommands)
    {
      if (popups == null || popups.Count == 0)
        return;
      var viewModel = new InfoWindowViewModel { Title = popups[0].Title };
      foreach (var popup in popups)
        viewModel.AddItem(new InfoWindowItemViewModel(null, popup));
      viewModel.SelectNode(viewModel.Items[0], false);
      var control = new InfoWindowControlBase { DataContext = viewModel };
      if (control.Resources["featureMenu"] is ContextMenu featureMenu)
        foreach (var command in commands ?? Enumerable.Empty<PopupCommand>())
        {
          var item = new MenuItem { Header = command.Tooltip, Command = command.Command };
          item.SetBinding(MenuItem.CommandParameterProperty, new Binding());
          featureMenu.Items.Add(item);
        }
      var window = new Window { Title = viewModel.Title, Content = control, Width = 400, Height = 500 };
      window.Closed += (s, e) => _windows.Remove(window);
      _windows.Add(window);
      window.Show();
    }

    /// <summary>Closes the pop-up windows of the view that show any of the given contents.</summary>
    public void ClosePopups(IEnumerable<PopupContent> popups)
    {
      var contents = new HashSet<PopupContent>(popups ?? Enumerable.Empty<PopupContent>());
      foreach (var window in _windows.Where(w => (w.Content as FrameworkElement)?.DataContext is InfoWindowViewModel viewModel &&
                                                 viewModel.Items.OfType<InfoWindowItemViewModel>().Any(item => contents.Contains(item.PopupContent))).ToList())
        window.Close();
    }

    /// <summary>Closes every pop-up window of the view.</summary>
    public void ClosePopups()
    {
      foreach (var window in _windows.ToList())
        window.Close();
      _windows.Clear();
    }
  }
}
