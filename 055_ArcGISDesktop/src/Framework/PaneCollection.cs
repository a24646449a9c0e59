using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The open panes of the application, made from their configuration records. One of them is
  /// active; the modules hear of panes opening, activating, deactivating and closing.
  /// </summary>
  public sealed class PaneCollection : IEnumerable<Pane>
  {
    private readonly List<Pane> _panes = new List<Pane>();
    private readonly object _lock = new object();
    private readonly CustomizationRegistry _registry;
    private readonly ModuleCollection _modules;
    private int _nextInstanceID;
    private int _dirtyCount;

    internal PaneCollection(CustomizationRegistry registry, ModuleCollection modules)
    {
      _registry = registry;
      _modules = modules;
    }

    /// <summary>The active pane, or null.</summary>
    public Pane ActivePane { get; private set; }

    public int Count
    {
      get { lock (_lock) return _panes.Count; }
    }

    /// <summary>The open pane at the index, in the order the panes were opened.</summary>
    public Pane this[int index]
    {
      get { lock (_lock) return _panes[index]; }
    }

    /// <summary>
    /// Grows by one each time a pane opens or closes: the project keeps its open panes, so it
    /// compares this with the count it saw at its last save.
    /// </summary>
    public int DirtyCount
    {
      get { lock (_lock) return _dirtyCount; }
    }

    internal event EventHandler ActivePaneChanged;

    /// <summary>
    /// Creates a pane from the configuration record with the ID (arguments go to its
    /// constructor), initializes it, opens it and makes it active.
    /// </summary>
    public Pane Create(string id, params object[] args)
    {
      Record record = _registry.Find(esriCustomizationRecordType.esriRecTypePane, id)
        ?? throw new ArgumentException($"No pane '{id}' is configured.", nameof(id));
      // The module that declares the pane is loaded first.
      if (record is PaneRecord paneRecord && !string.IsNullOrEmpty(paneRecord.ModuleID))
        _modules.Find(paneRecord.ModuleID);
      var pane = (Pane)CustomizationRegistry.CreateInstance(record, args);
      pane.ID = id;
      pane.Owner = this;
      lock (_lock)
      {
        pane.InstanceID = ++_nextInstanceID;
        _panes.Add(pane);
        _dirtyCount++;
      }
      pane.InitializeAsync().GetAwaiter().GetResult();
      pane.Initialized = true;
      _modules.ForEach(m => m.OnPaneOpened(pane));
      Activate(pane);
      return pane;
    }

    /// <summary>The open panes of the ID.</summary>
    public List<Pane> Find(string id)
    {
      lock (_lock)
        return _panes.Where(p => p.ID == id).ToList();
    }

    /// <summary>The open pane of the instance ID, or null.</summary>
    public Pane FindPane(int instanceID)
    {
      lock (_lock)
        return _panes.FirstOrDefault(p => p.InstanceID == instanceID);
    }

    /// <summary>The open pane of the instance ID that a docking window keeps in its Tag.</summary>
    internal Pane FindPane(uint instanceID) => FindPane((int)instanceID);

    internal void Activate(Pane pane)
    {
      Pane previous = ActivePane;
      if (previous == pane || pane.IsClosed)
        return;
      var args = new PaneEventArgs(pane, previous);
      ActivePaneChangingEvent.Publish(args);
      ArcGIS.Desktop.Internal.Framework.FrameworkApplication.OnActivePaneChangingForTool(pane);
      if (previous != null)
      {
        previous.IsActive = false;
        previous.OnActivate(false);
        ArcGIS.Desktop.Internal.Framework.FrameworkApplication.State.Deactivate(previous.ID);
        previous.DeactivateImpersonation();
        _modules.ForEach(m => m.OnPaneDeactivated(previous));
      }
      ActivePane = pane;
      ArcGIS.Desktop.Internal.Framework.FrameworkApplication.State.Activate(pane.ID);
      pane.ActivateImpersonation();
      pane.IsActive = true;
      pane.HasBeenActivated = true;
      pane.OnActivate(true);
      _modules.ForEach(m => m.OnPaneActivated(pane));
      ActivePaneChanged?.Invoke(this, EventArgs.Empty);
      ActivePaneChangedEvent.Publish(args);
      ArcGIS.Desktop.Internal.Framework.FrameworkApplication.OnActivePaneChangedForTool();
      ArcGIS.Desktop.Internal.Framework.FrameworkApplication.SetActiveWindow(pane);
    }

    /// <summary>
    /// Closes the pane of the instance ID unless the pane or a module cancels (OnClosing,
    /// OnPaneClosing); the pane opened last before it becomes active.
    /// </summary>
    public void ClosePane(int instanceID)
    {
      Pane pane;
      lock (_lock)
        pane = _panes.FirstOrDefault(p => p.InstanceID == instanceID);
      if (pane == null)
        return;
      var closing = new CancelRoutedEventArgs();
      pane.OnClosing(closing);
      _modules.ForEach(m =>
      {
        if (!closing.Cancel)
          m.OnPaneClosing(pane, closing);
      });
      if (closing.Cancel)
        return;
      lock (_lock)
      {
        if (!_panes.Remove(pane))
          return;
        _dirtyCount++;
      }
      if (ActivePane == pane)
      {
        ActivePaneChangingEvent.Publish(new PaneEventArgs(null, pane));
        ArcGIS.Desktop.Internal.Framework.FrameworkApplication.OnActivePaneChangingForTool(null);
        pane.IsActive = false;
        pane.OnActivate(false);
        ArcGIS.Desktop.Internal.Framework.FrameworkApplication.State.Deactivate(pane.ID);
        pane.DeactivateImpersonation();
        _modules.ForEach(m => m.OnPaneDeactivated(pane));
        ActivePane = null;
      }
      pane.IsClosed = true;
      pane.UninitializeAsync().GetAwaiter().GetResult();
      pane.OnClosed();
      _modules.ForEach(m => m.OnPaneClosed(pane));
      Pane next;
      lock (_lock)
        next = _panes.LastOrDefault();
      if (next != null && ActivePane == null)
        Activate(next);
      else if (ActivePane == null)
      {
        ActivePaneChanged?.Invoke(this, EventArgs.Empty);
        ActivePaneChangedEvent.Publish(new PaneEventArgs(null, pane));
        ArcGIS.Desktop.Internal.Framework.FrameworkApplication.OnActivePaneChangedForTool();
        if (ReferenceEquals(ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ActiveWindow, pane))
          ArcGIS.Desktop.Internal.Framework.FrameworkApplication.SetActiveWindow(null);
      }
    }

    public void CloseAllPanes()
    {
      List<Pane> panes;
      lock (_lock)
        panes = _panes.ToList();
      foreach (Pane pane in panes)
        ClosePane(pane.InstanceID);
    }

    public IEnumerator<Pane> GetEnumerator()
    {
      lock (_lock)
        return _panes.ToList().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  /// <summary>
  /// The dock panes of the application: each is made from its configuration record the first
  /// time it is asked for, and kept.
  /// </summary>
  public sealed class DockPaneManager
  {
    private readonly Dictionary<string, DockPane> _dockPanes = new Dictionary<string, DockPane>();
    private readonly object _lock = new object();
    private readonly CustomizationRegistry _registry;
    private readonly ModuleCollection _modules;

    internal DockPaneManager(CustomizationRegistry registry, ModuleCollection modules)
    {
      _registry = registry;
      _modules = modules;
    }

    /// <summary>The dock panes made so far.</summary>
    public IEnumerable<DockPane> DockPanes
    {
      get { lock (_lock) return _dockPanes.Values.ToList(); }
    }

    /// <summary>The dock pane of the ID, made on the first call; null when none is configured.</summary>
    public DockPane Find(string id)
    {
      lock (_lock)
      {
        if (_dockPanes.TryGetValue(id, out DockPane found))
          return found;
      }
      Record record = _registry.Find(esriCustomizationRecordType.esriRecTypeDockPane, id);
      if (record == null)
        return null;
      if (record is PaneRecord paneRecord && !string.IsNullOrEmpty(paneRecord.ModuleID))
        _modules.Find(paneRecord.ModuleID);
      var dockPane = (DockPane)CustomizationRegistry.CreateInstance(record);
      dockPane.ID = id;
      if (string.IsNullOrEmpty(dockPane.Caption))
        dockPane.Caption = record.Caption ?? string.Empty;
      lock (_lock)
      {
        if (_dockPanes.TryGetValue(id, out DockPane other))
          return other;
        _dockPanes.Add(id, dockPane);
      }
      dockPane.InitializeAsync().GetAwaiter().GetResult();
      return dockPane;
    }

    public bool IsDockPaneCreated(string id)
    {
      lock (_lock)
        return _dockPanes.ContainsKey(id);
    }

    public bool IsVisible(string id)
    {
      lock (_lock)
        return _dockPanes.TryGetValue(id, out DockPane dockPane) && dockPane.IsVisible;
    }
  }
}
