using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>A layer that the launch action names but the map no longer has.</summary>
  internal class LaunchActionDisconnectedLayer : ViewModelBase
  {
    private readonly LaunchActionViewModel _parent;

    public LaunchActionDisconnectedLayer(string layerName, string layerUri, bool isDisconnected, LaunchActionViewModel parent)
    {
      LayerName = layerName;
      LayerUri = layerUri;
      IsDisconnected = isDisconnected;
      _parent = parent;
    }

    public string LayerName { get; }
    public string LayerUri { get; }
    public bool IsDisconnected { get; }
    public string Name => LayerName;

    /// <summary>Takes the map's category layer of the same name in place of the lost one.</summary>
    internal void RepairDisconnectedLayer()
    {
      var layer = _parent.CategoryLayers?.FirstOrDefault(l => l.Layer?.Name == LayerName);
      if (layer != null)
        _parent.UpdateLaunchActionLayer(this, layer.GetWorkingURI(), layer.Layer.Name);
    }

    internal void RemoveLaunchActionLayer() => _parent.RemoveDisconnectedLaunchActionLayer(this);
  }

  /// <summary>A category that the launch action names but the map's categories no longer reach.</summary>
  internal class LaunchActionDisconnectedCategory : ViewModelBase
  {
    private readonly LaunchActionViewModel _parent;

    public LaunchActionDisconnectedCategory(string categoryName, Guid categoryId, int index, Guid groupId, LaunchActionViewModel parent)
    {
      CategoryName = categoryName;
      CategoryId = categoryId;
      Index = index;
      GroupId = groupId;
      _parent = parent;
    }

    public string CategoryName { get; }
    public Guid CategoryId { get; }
    public int Index { get; }
    public Guid GroupId { get; }
    public string Name => CategoryName;

    internal void RepairDisconnectedCategory() => _parent.UpdateLaunchActionCategory(this);

    internal void RemoveLaunchActionCategory() => _parent.RemoveDisconnectedLaunchActionCategory(this);
  }

  /// <summary>A category that the launch action names but that was deleted.</summary>
  internal class LaunchActionDeletedCategory : ViewModelBase
  {
    private readonly LaunchActionViewModel _parent;

    public LaunchActionDeletedCategory(string categoryName, Guid categoryId, LaunchActionViewModel parent)
    {
      CategoryName = categoryName;
      CategoryId = categoryId;
      _parent = parent;
    }

    public string CategoryName { get; }
    public Guid CategoryId { get; }
    public string Name => CategoryName;

    internal void RemoveLaunchActionCategory() => _parent.RemoveDeletedLaunchActionCategory(this);
  }
}
