using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The members a map or a composite layer holds (its layers or its standalone tables), kept in
  /// the order the engine reports, top of the drawing order first. The engine's notifications add,
  /// insert, remove and move them through the container's internal interface; each member added
  /// gets the container as its parent.
  /// </summary>
  internal class MapMemberContainer<T> where T : MapMember
  {
    private readonly BulkObservableCollection<T> _members = new BulkObservableCollection<T>();
    private readonly Action<T> _setParent;

    internal MapMemberContainer(Action<T> setParent)
    {
      _setParent = setParent;
      ReadOnlyMembers = new ReadOnlyObservableCollection<T>(_members);
    }

    internal BulkObservableCollection<T> Members => _members;

    internal ReadOnlyObservableCollection<T> ReadOnlyMembers { get; }

    internal void Add(T member) => Insert(-1, member);

    /// <summary>Inserts the member at the index; a negative or too large index appends it.</summary>
    internal void Insert(int index, T member)
    {
      if (member == null)
        return;
      _setParent?.Invoke(member);
      if (index < 0 || index > _members.Count)
        _members.Add(member);
      else
        _members.Insert(index, member);
    }

    /// <summary>
    /// Puts each member at its index, in the order given. A member the container holds already
    /// (its current index is not negative) is moved there; the others are inserted.
    /// </summary>
    internal void Insert(IList<int> indices, IList<T> members, IList<int> currentIndices)
    {
      if (members == null)
        return;
      using (new AutoSuspendNotification(_members))
      {
        for (int i = 0; i < members.Count; i++)
        {
          int index = indices != null && i < indices.Count ? indices[i] : -1;
          bool held = currentIndices != null && i < currentIndices.Count && currentIndices[i] >= 0 && _members.Contains(members[i]);
          if (held)
            MoveTo(members[i], index);
          else
            Insert(index, members[i]);
        }
      }
    }

    internal void Remove(IEnumerable<T> members)
    {
      if (members == null)
        return;
      using (new AutoSuspendNotification(_members))
      {
        foreach (var member in members.ToList())
          _members.Remove(member);
      }
    }

    /// <summary>Moves each member to its index, in the order given; members not held are skipped.</summary>
    internal void Move(IList<T> members, IList<int> indices)
    {
      if (members == null)
        return;
      using (new AutoSuspendNotification(_members))
      {
        for (int i = 0; i < members.Count; i++)
          MoveTo(members[i], indices != null && i < indices.Count ? indices[i] : -1);
      }
    }

    private void MoveTo(T member, int index)
    {
      int oldIndex = _members.IndexOf(member);
      if (oldIndex < 0)
        return;
      if (index < 0 || index >= _members.Count)
        index = _members.Count - 1;
      if (oldIndex != index)
        _members.Move(oldIndex, index);
    }

    /// <summary>
    /// Runs a change of the list after the handlers of the current change have returned (a list
    /// may not change while it announces a change); without a dispatcher it runs at once.
    /// </summary>
    internal void Modify(Action modification)
    {
      if (modification == null)
        return;
      var dispatcher = System.Windows.Application.Current?.Dispatcher;
      if (dispatcher != null)
        dispatcher.BeginInvoke(modification);
      else
        modification();
    }

    internal T FindByID(int id) => _members.FirstOrDefault(m => m.ID == id);

    internal bool IsNotificationSuspended
    {
      get => _members.IsNotificationSuspended;
      set => _members.IsNotificationSuspended = value;
    }
  }

  /// <summary>The layers of a map or composite layer, and moving one of them in the engine.</summary>
  internal sealed class LayerContainerImpl : MapMemberContainer<Layer>
  {
    internal LayerContainerImpl(ILayerContainer owner) : base(layer => layer.Parent = owner) { }

    /// <summary>The layer with the engine ID, searching composite layers when <paramref name="recurse"/>.</summary>
    internal Layer FindLayer(int layerID, bool recurse) =>
      (recurse ? LayerContainerUtil.Flatten(Members) : Members).FirstOrDefault(l => l.ID == layerID);

    /// <summary>
    /// Moves the layer to the position in the group layer (the map's top level when it is null),
    /// as an operation of the map that can be undone: undoing puts it back where it was.
    /// </summary>
    internal void MoveLayerImpl(Layer layer, int position, Map map, GroupLayer targetLayer, OperationManager operationManager)
    {
      if (layer == null || map == null)
        return;
      var operation = new MoveLayerOperation(map, layer, targetLayer?.URI ?? string.Empty, position);
      if (operationManager != null)
        operationManager.Do(operation);
      else
        operation.MoveToTarget();
    }

    private sealed class MoveLayerOperation : Operation
    {
      private readonly Map _map;
      private readonly string _layerURI;
      private readonly string _targetParentURI;
      private readonly int _targetIndex;
      private readonly string _sourceParentURI;
      private readonly int _sourceIndex;

      internal MoveLayerOperation(Map map, Layer layer, string targetParentURI, int targetIndex)
      {
        _map = map;
        _layerURI = layer.URI;
        _targetParentURI = targetParentURI;
        _targetIndex = targetIndex;
        _sourceParentURI = (layer.Parent as Layer)?.URI ?? string.Empty;
        _sourceIndex = layer.Parent?.Layers.IndexOf(layer) ?? -1;
      }

      public override string Name => _map.FindLayer(_layerURI)?.Name ?? _layerURI;

      public override string Category => ArcGIS.Desktop.Internal.Mapping.LocalResources.OperationsRes.CategoryMapping;

      internal void MoveToTarget() => Move(_targetParentURI, _targetIndex);

      private void Move(string parentURI, int index) =>
        MappingModule.Current.MapAuthoringService.MoveLayers(Project.Current.GetID(), _map.URI, new[] { _layerURI }, parentURI, new[] { index });

      protected override bool Do()
      {
        MoveToTarget();
        return true;
      }

      protected override Task DoAsync()
      {
        MoveToTarget();
        return Task.CompletedTask;
      }

      protected override Task UndoAsync()
      {
        Move(_sourceParentURI, _sourceIndex);
        return Task.CompletedTask;
      }

      protected override Task RedoAsync() => DoAsync();
    }
  }
}
