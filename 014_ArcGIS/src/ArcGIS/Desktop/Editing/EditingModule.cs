using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Mapping;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The editing module (esri_editing_EditingModule): keeps which map members were edited since the
  /// edits were last saved or discarded, saves, discards, undoes and redoes them (telling the
  /// project and the edit completed event's subscribers), holds whether editing is enabled and
  /// answers the core's questions about the editing options (IEditingSettingsInternal).
  /// </summary>
  internal sealed partial class EditingModule : ArcGIS.Desktop.Framework.Contracts.Module, IInternalEditingModule
  {
    internal const string ModuleID = "esri_editing_EditingModule";

    /// <summary>The category of the edit operations on the maps' undo stacks.</summary>
    internal const string EditCategory = "Edit";

    private readonly HashSet<MapMember> _editedMembers = new HashSet<MapMember>();
    private SubscriptionToken _editCompleted;
    private bool _isEditingEnabled = true;

    // The module's state tells the core that the module is there (the core then asks it about edits).
    protected override bool Initialize()
    {
      _editCompleted = EditCompletedEvent.Subscribe(OnEditCompleted, true);
      Model.State.Activate(ModuleID);
      return true;
    }

    protected override void Uninitialize()
    {
      if (_editCompleted != null)
        EditCompletedEvent.Unsubscribe(_editCompleted);
      _editCompleted = null;
      Model.State.Deactivate(ModuleID);
    }

    // An edit operation that ran adds the map members it created, changed and deleted rows of.
    private Task OnEditCompleted(EditCompletedEventArgs args)
    {
      if (args.CompletedType != EditCompletedType.Operation)
        return Task.CompletedTask;
      var members = new[] { args.Creates, args.Modifies, args.Deletes }.Where(set => set != null)
        .SelectMany(set => set.ToDictionary().Where(entry => entry.Value.Count > 0).Select(entry => entry.Key)).ToList();
      if (members.Count == 0)
        return Task.CompletedTask;
      lock (_editedMembers)
        _editedMembers.UnionWith(members);
      UpdateProject();
      return Task.CompletedTask;
    }

    private static void UpdateProject() => CurrentProject?.UpdateHasEdits();

    // The project is the core module's: without the core (a framework that does not configure it) there is none.
    /// <summary>Makes the tool of the ID current.</summary>
    internal static Task SetCurrentToolAsync(string toolID) => Model.SetCurrentToolAsync(toolID);

    private static IInternalProject CurrentProject => Model.FindModule("esri_core_module") == null ? null : Project.Current;

    private List<MapMember> TakeEditedMembers()
    {
      lock (_editedMembers)
      {
        var members = _editedMembers.ToList();
        _editedMembers.Clear();
        return members;
      }
    }

    #region IInternalEditingModule

    public bool? HasEdits
    {
      get
      {
        lock (_editedMembers)
          return _editedMembers.Count > 0;
      }
    }

    /// <summary>
    /// The rows are stored in their datastores as each operation runs: saving ends the edits since the
    /// last save, which can no longer be undone (the project and the edit completed event's subscribers
    /// hear of it). False when there is nothing to save.
    /// </summary>
    public async Task<bool> SaveEdits(Progressor progressor)
    {
      var members = TakeEditedMembers();
      if (members.Count == 0)
        return false;
      foreach (var map in EditedMaps(members))
      {
        map.OperationManager.ClearUndoCategory(EditCategory);
        map.OperationManager.ClearRedoCategory(EditCategory);
      }
      UpdateProject();
      await EditCompletedEvent.PublishAsync(new EditCompletedEventArgs(EditCompletedType.Save, null, null, null));
      return true;
    }

    /// <summary>
    /// Undoes on the edited maps' undo stacks the edit operations made since the last save. False when
    /// there is nothing to discard.
    /// </summary>
    public async Task<bool> DiscardEdits(Progressor progressor)
    {
      var members = TakeEditedMembers();
      if (members.Count == 0)
        return false;
      foreach (var map in EditedMaps(members))
      {
        while (HasEditToUndo(map.OperationManager))
          await map.OperationManager.UndoAsync(EditCategory);
        map.OperationManager.ClearRedoCategory(EditCategory);
      }
      UpdateProject();
      await EditCompletedEvent.PublishAsync(new EditCompletedEventArgs(EditCompletedType.Discard, null, null, null));
      return true;
    }

    private static IEnumerable<Map> EditedMaps(List<MapMember> members) => members.Select(member => member.Map).Where(map => map != null).Distinct();

    private static bool HasEditToUndo(OperationManager manager) =>
      manager.FindUndoOperations(operation => string.Equals(operation.Category, EditCategory, StringComparison.OrdinalIgnoreCase)).Count > 0;

    /// <summary>
    /// An edit made outside the editing tools (another part's own session on the datastores) stores its
    /// rows itself: the module has nothing to hold for it while it runs.
    /// </summary>
    public Task StartExternalEdit() => Task.CompletedTask;

    public Task StopExternalEdit() => Task.CompletedTask;

    /// <summary>Undoes the last edit operation on the active map's undo stack; false when there is none.</summary>
    public async Task<bool> UndoEdit()
    {
      var manager = MapView.Active?.Map?.OperationManager;
      if (manager == null || !HasEditToUndo(manager))
        return false;
      await manager.UndoAsync(EditCategory);
      await EditCompletedEvent.PublishAsync(new EditCompletedEventArgs(EditCompletedType.Undo, null, null, null));
      return true;
    }

    /// <summary>Redoes the last undone edit operation of the active map; false when there is none.</summary>
    public async Task<bool> RedoEdit()
    {
      var manager = MapView.Active?.Map?.OperationManager;
      if (manager == null || manager.FindRedoOperations(operation => string.Equals(operation.Category, EditCategory, StringComparison.OrdinalIgnoreCase)).Count == 0)
        return false;
      await manager.RedoAsync(EditCategory);
      await EditCompletedEvent.PublishAsync(new EditCompletedEventArgs(EditCompletedType.Redo, null, null, null));
      return true;
    }

    /// <summary>The datastores of the tables edited since the last save, each once. Runs on the worker thread.</summary>
    public Datastore[] EditedDatastores()
    {
      List<MapMember> members;
      lock (_editedMembers)
        members = _editedMembers.ToList();
      var datastores = new List<Datastore>();
      foreach (var member in members)
      {
        using (var table = Attributes.Inspector.GetTable(member))
        {
          var datastore = table.GetDatastore();
          if (datastores.Any(other => other.GetConnectionString() == datastore.GetConnectionString()))
            datastore.Dispose();
          else
            datastores.Add(datastore);
        }
      }
      return datastores.ToArray();
    }

    private IInternalTableControlAccess _tableControlAccess;
    private IInternalHyperlinkAccess _hyperlinkAccess;

    public IInternalTableControlAccess TableControlAccess => _tableControlAccess ??= new ArcGIS.Desktop.Internal.Editing.TableControlAccess();

    public IInternalHyperlinkAccess HyperlinkAccess => _hyperlinkAccess ??= new ArcGIS.Desktop.Internal.Editing.HyperlinkAccess();

    /// <summary>Whether editing must be enabled on the edit tab before edits can be made (the administrator's setting at first).</summary>
    public bool IsEditingEnabledRequired { get; set; } = ArcGIS.Desktop.Internal.Framework.EditorSettings.RequireExplicitStartEditing?.GetValue() ?? false;

    public bool IsEditingEnabled => !IsEditingEnabledRequired || _isEditingEnabled;

    /// <summary>
    /// Turning editing off first asks to save the edits (a cancelled prompt keeps it on); the project
    /// hears of the change.
    /// </summary>
    public async Task<bool> SetIsEditingEnabled(bool value)
    {
      if (value == _isEditingEnabled)
        return true;
      if (!value && HasEdits == true && !await PromptUserToSaveEditsAsync())
        return false;
      _isEditingEnabled = value;
      CurrentProject?.UpdateIsEditingEnabled();
      return true;
    }

    /// <summary>
    /// Asks whether to save the edits (yes saves, no discards, cancel keeps them); true unless
    /// cancelled or the save or discard fails. Without edits there is nothing to ask.
    /// </summary>
    public async Task<bool> PromptUserToSaveEditsAsync()
    {
      if (HasEdits != true)
        return true;
      var answer = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show("Save the edits?", "Edits", System.Windows.MessageBoxButton.YesNoCancel);
      if (answer == System.Windows.MessageBoxResult.Cancel)
        return false;
      return answer == System.Windows.MessageBoxResult.Yes ? await SaveEdits(Progressor.None) : await DiscardEdits(Progressor.None);
    }

    #endregion
  }
}
