using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The translate tray of one map: the network layers of the map that measures are translated
  /// between. The split button hooks it while its map is active.
  /// </summary>
  internal class TranslateTrayViewModel : PropertyChangedBase
  {
    private readonly LocationReferencingExtension _lrExtension;
    private readonly int _mapId;

    internal TranslateTrayViewModel(LocationReferencingExtension lrExtension, int mapId)
    {
      _lrExtension = lrExtension;
      _mapId = mapId;
    }

    /// <summary>Raised when the route picker opens (true) or closes.</summary>
    internal event EventHandler<bool> RoutePickerActivated;

    internal bool IsInitialized { get; private set; }
    internal bool HookedEvents { get; private set; }

    public ObservableCollection<LrsLayerInfo> Networks { get; } = new ObservableCollection<LrsLayerInfo>();

    /// <summary>Hooked the first time, the tray reads the networks of its map.</summary>
    internal void HookEvents()
    {
      HookedEvents = true;
      if (!IsInitialized)
      {
        LoadNetworks();
        IsInitialized = true;
      }
    }

    internal void UnhookEvents() => HookedEvents = false;

    /// <summary>Its map is active again: the networks are read again (the map may have changed meanwhile).</summary>
    internal async Task SwappingPopupMapContextAsync()
    {
      await QueuedTask.Run(() => _lrExtension.CacheLrsLayers(_mapId));
      LoadNetworks(false);
    }

    private void LoadNetworks(bool cache = true)
    {
      if (cache)
        _lrExtension.CacheLrsLayers(_mapId);
      Networks.Clear();
      foreach (var info in _lrExtension.ActiveMapLrsLayerInfos.Where(info => info.LrsEntityType == LrsEntityType.network && info.Network != null))
        Networks.Add(info);
    }
  }

  /// <summary>The translate tray's place on the ribbon: its popup button, opened and closed here.</summary>
  internal class TranslateTray
  {
    internal PopupButton PopupButton { get; set; }

    /// <summary>Set when the tray is to open once its popup button can show it.</summary>
    internal bool OpenTrayNeeded { get; set; }

    internal void CloseTray()
    {
      OpenTrayNeeded = false;
      if (PopupButton != null)
        PopupButton.IsPopupOpen = false;
    }
  }
}
