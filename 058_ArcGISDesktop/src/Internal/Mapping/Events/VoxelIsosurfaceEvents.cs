using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>
  /// Tells which properties of which isosurfaces of a voxel layer changed: entry i names the
  /// variable (the isosurface group), the isosurface's index in it, the property and its new value.
  /// </summary>
  internal sealed class VoxelIsosurfacePropertyChangedEventArgs : EventArgs
  {
    public VoxelIsosurfacePropertyChangedEventArgs(VoxelLayer layer, string[] variableNames, int[] itemIndices, VoxelIsosurfaceProperty[] properties, object[] values)
    {
      Layer = layer;
      VariableNames = variableNames;
      ItemIndices = itemIndices;
      Properties = properties;
      Values = values;
    }

    public VoxelLayer Layer { get; }

    public string[] VariableNames { get; }

    public int[] ItemIndices { get; }

    public VoxelIsosurfaceProperty[] Properties { get; }

    public object[] Values { get; }
  }

  /// <summary>Names the isosurface that was added to a voxel layer.</summary>
  internal sealed class VoxelIsosurfaceCreatedEventArgs : EventArgs
  {
    public VoxelIsosurfaceCreatedEventArgs(Isosurface isosurface)
    {
      Isosurface = isosurface;
    }

    public Isosurface Isosurface { get; }
  }

  /// <summary>Names the isosurfaces that were taken from their voxel layers.</summary>
  internal sealed class VoxelIsosurfaceRemovedEventArgs : EventArgs
  {
    public VoxelIsosurfaceRemovedEventArgs(IEnumerable<Isosurface> removedIsosurfaces)
    {
      RemovedIsosurfaces = removedIsosurfaces ?? new Isosurface[0];
    }

    public IEnumerable<Isosurface> RemovedIsosurfaces { get; }
  }

  /// <summary>Raised when properties of isosurfaces of a voxel layer changed.</summary>
  internal sealed class VoxelIsosurfacePropertyChangedEvent : AsyncPresentationEvent<VoxelIsosurfacePropertyChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Func<VoxelIsosurfacePropertyChangedEventArgs, Task> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<VoxelIsosurfacePropertyChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Func<VoxelIsosurfacePropertyChangedEventArgs, Task> action) =>
      FrameworkApplication.EventAggregator.GetEvent<VoxelIsosurfacePropertyChangedEvent>().Unregister(action);

    internal static Task PublishAsync(VoxelIsosurfacePropertyChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<VoxelIsosurfacePropertyChangedEvent>().BroadcastAsync(args);
  }

  /// <summary>Raised when an isosurface was added to a voxel layer.</summary>
  internal sealed class VoxelIsosurfaceCreatedEvent : AsyncPresentationEvent<VoxelIsosurfaceCreatedEventArgs>
  {
    public static SubscriptionToken Subscribe(Func<VoxelIsosurfaceCreatedEventArgs, Task> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<VoxelIsosurfaceCreatedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Func<VoxelIsosurfaceCreatedEventArgs, Task> action) =>
      FrameworkApplication.EventAggregator.GetEvent<VoxelIsosurfaceCreatedEvent>().Unregister(action);

    internal static Task PublishAsync(VoxelIsosurfaceCreatedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<VoxelIsosurfaceCreatedEvent>().BroadcastAsync(args);
  }

  /// <summary>Raised when isosurfaces were taken from their voxel layers.</summary>
  internal sealed class VoxelIsosurfaceRemovedEvent : AsyncPresentationEvent<VoxelIsosurfaceRemovedEventArgs>
  {
    public static SubscriptionToken Subscribe(Func<VoxelIsosurfaceRemovedEventArgs, Task> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<VoxelIsosurfaceRemovedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Func<VoxelIsosurfaceRemovedEventArgs, Task> action) =>
      FrameworkApplication.EventAggregator.GetEvent<VoxelIsosurfaceRemovedEvent>().Unregister(action);

    internal static Task PublishAsync(VoxelIsosurfaceRemovedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<VoxelIsosurfaceRemovedEvent>().BroadcastAsync(args);
  }
}
