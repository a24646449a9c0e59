using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using JTXDesktopSteps;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
  /// <summary>
  /// The open map step's window (OpenMapDialogView): the maps of the project, of which the user checks the ones to open;
  /// Response tells whether the user went on (Affirmative) or not.
  /// </summary>
  internal class OpenMapDialogViewModel : ViewModelBase, IDisposable
  {
    /// <summary>A map of the project and whether the user checked it.</summary>
    internal class MapName : PropertyChangedBase
    {
      private bool _isSelected;

      public MapName(string name) => OneName = name;

      public string OneName { get; }

      public bool IsSelected
      {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value, () => IsSelected);
      }
    }

    public ObservableCollection<MapName> SelectedMapNames { get; } = new ObservableCollection<MapName>();

    public MessageResponse Response { get; set; } = MessageResponse.Negative;

    /// <summary>OK: the user goes on with the checked maps; the window closes.</summary>
    public RelayCommand OKCommand => new RelayCommand(() =>
    {
      Response = MessageResponse.Affirmative;
      if (((IView)this).View is System.Windows.Window window)
        window.DialogResult = true;
    });

    /// <summary>Lists the project's maps by name.</summary>
    public async Task InitializeAsync()
    {
      var names = await QueuedTask.Run(() => Project.Current?.GetItems<MapProjectItem>().Select(m => m.Name).ToList());
      foreach (var name in names ?? Enumerable.Empty<string>())
        SelectedMapNames.Add(new MapName(name));
    }

    public void Dispose()
    {
    }
  }
}
