using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Registry;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The application's modules: each is created from its configuration record the first time it
  /// is asked for (or at start when autoLoad is set) and initialized once. A module whose
  /// Initialize returns false is not kept.
  /// </summary>
  internal sealed class ModuleCollection
  {
    private readonly Dictionary<string, Module> _modules = new Dictionary<string, Module>();
    private readonly object _lock = new object();
    private readonly CustomizationRegistry _registry;

    internal ModuleCollection(CustomizationRegistry registry)
    {
      _registry = registry;
    }

    /// <summary>Set to refuse loading modules (e.g. while the application restarts).</summary>
    internal bool DisableLoads { get; set; }

    /// <summary>The module of the ID, created and initialized on the first call; null if none is configured or it fails to start.</summary>
    internal Module Find(string id)
    {
      if (string.IsNullOrEmpty(id))
        return null;
      lock (_lock)
      {
        if (_modules.TryGetValue(id, out Module loaded))
          return loaded;
        if (DisableLoads)
          return null;
        Record record = _registry.Find(esriCustomizationRecordType.esriRecTypeModule, id);
        if (record == null)
          return null;
        var module = (Module)CustomizationRegistry.CreateInstance(record);
        module.ID = id;
        // Kept before Initialize, so a module that asks for itself while it starts gets itself.
        _modules.Add(id, module);
        bool started;
        try
        {
          started = module.Initialize();
        }
        catch
        {
          _modules.Remove(id);
          throw;
        }
        if (!started)
        {
          _modules.Remove(id);
          return null;
        }
        return module;
      }
    }

    /// <summary>Loads the modules whose records ask to be loaded at start.</summary>
    internal void LoadAutoLoadModules()
    {
      foreach (Record record in _registry.GetCustomizationRecords(esriCustomizationRecordType.esriRecTypeModule).Values)
      {
        if (record is ModuleRecord moduleRecord && moduleRecord.AutoLoad)
          Find(record.ID);
      }
    }

    internal bool IsLoaded(string id)
    {
      lock (_lock)
        return _modules.ContainsKey(id);
    }

    /// <summary>Calls the action for each loaded module.</summary>
    internal void ForEach(Action<Module> action)
    {
      List<Module> modules;
      lock (_lock)
        modules = _modules.Values.ToList();
      foreach (Module module in modules)
        action(module);
    }

    /// <summary>True when every loaded module agrees to unload.</summary>
    internal bool CanUnload()
    {
      bool canUnload = true;
      ForEach(m => canUnload &= m.CanUnload());
      return canUnload;
    }

    /// <summary>Uninitializes and drops every loaded module.</summary>
    internal void UnloadAll()
    {
      ForEach(m => m.Uninitialize());
      lock (_lock)
        _modules.Clear();
    }
  }

  /// <summary>
  /// The configured commands: their records, and the plug-ins made from them on first use.
  /// Update refreshes the plug-ins made so far against their conditions.
  /// </summary>
  internal sealed class Commands
  {
    private readonly Dictionary<string, PlugIn> _plugIns = new Dictionary<string, PlugIn>();
    private readonly object _lock = new object();
    private readonly CustomizationRegistry _registry;
    private readonly ModuleCollection _modules;

    internal Commands(CustomizationRegistry registry, ModuleCollection modules)
    {
      _registry = registry;
      _modules = modules;
    }

    /// <summary>The command records by ID.</summary>
    internal Dictionary<string, Record> GetRecords() => _registry.GetCustomizationRecords(esriCustomizationRecordType.esriRecTypeCommand);

    /// <summary>The plug-in of the command, made (with its module loaded first) on the first call (a button calling the static method its class name ends with, where it names one); null if none is configured or the command has no class.</summary>
    /// <remarks>With searchSubcomponents, an ID that no command has is looked for among the components of the categories.</remarks>
    internal PlugIn GetPlugIn(string id, bool searchSubcomponents = false)
    {
      lock (_lock)
      {
        if (_plugIns.TryGetValue(id, out PlugIn plugIn))
          return plugIn;
      }
      Record record = _registry.Find(esriCustomizationRecordType.esriRecTypeCommand, id) as CommandRecord;
      // A component of a category that is a plug-in (searchSubcomponents) is made from its own record.
      if (record == null && searchSubcomponents)
        record = _registry.GetCustomizationRecords(esriCustomizationRecordType.esriRecTypeCategory).Values
          .OfType<CategoryRecord>().SelectMany(c => c.GetComponentRecords()).FirstOrDefault(c => c.ID == id);
      // A menu or split button of the configuration only holds other commands: it has no plug-in.
      if (record == null || string.IsNullOrEmpty(record.ClassName))
        return null;
      if (record is CommandRecord command)
        _modules.Find(command.ModuleID);
      PlugIn created = MethodButton.Create(record.ClassName, record._containerType) ?? (PlugIn)CustomizationRegistry.CreateInstance(record);
      created.ID = id;
      created.Condition = record.ReadAttribute("condition");
      if (string.IsNullOrEmpty(created.Caption))
        created.Caption = record.Caption ?? string.Empty;
      created.Tooltip = string.IsNullOrEmpty(created.Tooltip) ? record.ReadAttribute("tooltip") ?? string.Empty : created.Tooltip;
      lock (_lock)
      {
        if (_plugIns.TryGetValue(id, out PlugIn other))
          return other;
        _plugIns.Add(id, created);
      }
      return created;
    }

    /// <summary>Whether the plug-in of the ID was made.</summary>
    internal bool IsMade(string id)
    {
      lock (_lock)
        return _plugIns.ContainsKey(id);
    }

    /// <summary>Uninitializes and drops every plug-in made so far.</summary>
    internal void UninitializeAll()
    {
      List<PlugIn> plugIns;
      lock (_lock)
      {
        plugIns = _plugIns.Values.ToList();
        _plugIns.Clear();
      }
      foreach (PlugIn plugIn in plugIns)
        plugIn.Uninitialize();
    }

    /// <summary>Refreshes each plug-in made so far; isConditionTrue evaluates a condition ID.</summary>
    internal void Update(Func<string, bool> isConditionTrue)
    {
      List<PlugIn> plugIns;
      lock (_lock)
        plugIns = _plugIns.Values.ToList();
      foreach (PlugIn plugIn in plugIns)
        plugIn.Update(isConditionTrue);
    }

    /// <summary>Refreshes the command, then runs it when it is enabled. Returns whether it ran.</summary>
    internal bool Execute(string id, Func<string, bool> isConditionTrue, object parameter = null, Func<string, bool> filtersAllow = null)
    {
      PlugIn plugIn = GetPlugIn(id);
      if (plugIn == null)
        return false;
      plugIn.Update(isConditionTrue);
      if (!plugIn.Enabled)
        return false;
      if (filtersAllow != null && !filtersAllow(id))
        return false;
      plugIn.Execute(parameter);
      return true;
    }
  }
}
