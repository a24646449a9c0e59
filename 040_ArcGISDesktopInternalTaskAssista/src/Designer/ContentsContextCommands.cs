/*
 * Context-menu buttons for the step contents list in the task designer each turn one per-member
 * setting on for the selected map members and off for all others. The settings are visible,
 * selectable, editable, snappable, highlighted and labelled. A shared base class finds the current
 * StepContentsViewModel through the designer dock pane and sets each button's Enabled state from
 * an overridable IsEnabled check. Each command first writes false for its own setting on every
 * member and then true on the selected members that support it. It then rebuilds the step contents
 * from the UI and runs the result through the designer's operation manager.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal class ContentsContextCommandBase : ArcGIS.Desktop.Framework.Contracts.Button
  {
    /// <summary>
    /// Returns null when no designer dock pane is found or when the pane's current item is not a
    /// step contents view model, so every IsEnabled override checks for null before reading the
    /// selection.
    /// </summary>
    protected StepContentsViewModel Context
    {
      get
      {
        DesignerViewModel designer = TaskAssistantModule.FindDesignerDockPane(false);
        if (designer == null)
          return null;
        StepContentsViewModel vm = designer.ItemVM as StepContentsViewModel;
        if (vm == null)
          return null;
        return vm;
      }
    }

    /// <summary>
    /// Sealed so derived commands change enablement only by overriding IsEnabled; the result of
    /// that check is copied into Enabled on each update.
    /// </summary>
    protected sealed override void OnUpdate()
    {
      base.OnUpdate();
      Enabled = IsEnabled();
    }

    protected virtual bool IsEnabled()
    {
      return true;
    }
  }

  internal class SetVisibleContextCommand : ContentsContextCommandBase
  {
    /// <summary>
    /// The reset pass passes false in the visible position of AssignSettings and null in the other
    /// five. Only then are selected items switched on. Example: members A, B and C with B and C
    /// selected, where C cannot be visible, end as A false, B true and C false.
    /// </summary>
    protected async override void OnClick()
    {
      StepContentsViewModel vm = Context;

      // reset
      foreach (MapMemberItemViewModel item in vm.MapMembers)
        item.AssignSettings(false, null, null, null, null, null);

      // selected
      foreach (MapMemberItemViewModel item in vm.ItemSelection.SelectedItems)
        if (item.CanBeVisible)
          item.IsMapMemberVisible = true;

      // operation
      UpdateStepContentsOperation op = new UpdateStepContentsOperation(vm, vm.Step.GetActiveMapContents, vm.PopulateMapContentsFromUI());
      // The operation is built only after both passes, so PopulateMapContentsFromUI captures the
      // new flags; it is handed to the shared designer operation manager and awaited.
      await DesignerManager.OperationManager.DoAsync(op);
    }

    /// <summary>
    /// Disabled when there is no contents context, or when any selected member cannot be visible.
    /// An empty selection leaves the command enabled, and a click would then turn visibility off
    /// for every member.
    /// </summary>
    protected override bool IsEnabled()
    {
      StepContentsViewModel vm = Context;
      if (vm == null)
        return false;
      foreach (MapMemberItemViewModel item in vm.ItemSelection.SelectedItems)
        if (!item.CanBeVisible)
          return false;
      return true;
    }
  }

  internal class SetSelectableContextCommand : ContentsContextCommandBase
  {
    /// <summary>
    /// Same reset-then-select pattern as the visible command, using the second AssignSettings
    /// position and the selectable flag.
    /// </summary>
    protected async override void OnClick()
    {
      StepContentsViewModel vm = Context;

      // reset
      foreach (MapMemberItemViewModel item in vm.MapMembers)
        item.AssignSettings(null, false, null, null, null, null);

      // selected
      foreach (MapMemberItemViewModel item in vm.ItemSelection.SelectedItems)
        if (item.CanBeSelectable)
          item.IsMapMemberSelectable = true;

      // operation
      UpdateStepContentsOperation op = new UpdateStepContentsOperation(vm, vm.Step.GetActiveMapContents, vm.PopulateMapContentsFromUI());
      await DesignerManager.OperationManager.DoAsync(op);
    }

    /// <summary>
    /// Enabled only when a contents context exists and every selected member can be selectable; an
    /// empty selection counts as enabled.
    /// </summary>
    protected override bool IsEnabled()
    {
      StepContentsViewModel vm = Context;
      if (vm == null)
        return false;
      foreach (MapMemberItemViewModel item in vm.ItemSelection.SelectedItems)
        if (!item.CanBeSelectable)
          return false;
      return true;
    }
  }

  internal class SetEditableContextCommand : ContentsContextCommandBase
  {
    /// <summary>
    /// Resets through the third AssignSettings position, then marks editable only those selected
    /// members whose CanBeEditable is true.
    /// </summary>
    protected async override void OnClick()
    {
      StepContentsViewModel vm = Context;

      // reset
      foreach (MapMemberItemViewModel item in vm.MapMembers)
        item.AssignSettings(null, null, false, null, null, null);

      // selected
      foreach (MapMemberItemViewModel item in vm.ItemSelection.SelectedItems)
        if (item.CanBeEditable)
          item.IsMapMemberEditable = true;

      // operation
      UpdateStepContentsOperation op = new UpdateStepContentsOperation(vm, vm.Step.GetActiveMapContents, vm.PopulateMapContentsFromUI());
      await DesignerManager.OperationManager.DoAsync(op);
    }

    /// <summary>
    /// Any selected member that cannot be editable disables the command.
    /// </summary>
    protected override bool IsEnabled()
    {
      StepContentsViewModel vm = Context;
      if (vm == null)
        return false;
      foreach (MapMemberItemViewModel item in vm.ItemSelection.SelectedItems)
        if (!item.CanBeEditable)
          return false;
      return true;
    }
  }

  internal class SetSnappableContextCommand : ContentsContextCommandBase
  {
    /// <summary>
    /// Resets through the fourth AssignSettings position, then sets snappable on qualifying
    /// selected members before rebuilding the contents.
    /// </summary>
    protected async override void OnClick()
    {
      StepContentsViewModel vm = Context;

      // reset
      foreach (MapMemberItemViewModel item in vm.MapMembers)
        item.AssignSettings(null, null, null, false, null, null);

      // selected
      foreach (MapMemberItemViewModel item in vm.ItemSelection.SelectedItems)
        if (item.CanBeSnappable)
          item.IsMapMemberSnappable = true;

      // operation
      UpdateStepContentsOperation op = new UpdateStepContentsOperation(vm, vm.Step.GetActiveMapContents, vm.PopulateMapContentsFromUI());
      await DesignerManager.OperationManager.DoAsync(op);
    }

    /// <summary>
    /// Any selected member that cannot be snappable disables the command.
    /// </summary>
    protected override bool IsEnabled()
    {
      StepContentsViewModel vm = Context;
      if (vm == null)
        return false;
      foreach (MapMemberItemViewModel item in vm.ItemSelection.SelectedItems)
        if (!item.CanBeSnappable)
          return false;
      return true;
    }
  }

  internal class SetSelectedContextCommand : ContentsContextCommandBase
  {
    /// <summary>
    /// This command drives the highlighted flag in the fifth AssignSettings position, gated by
    /// CanBeHighlighted.
    /// </summary>
    protected async override void OnClick()
    {
      StepContentsViewModel vm = Context;

      // reset
      foreach (MapMemberItemViewModel item in vm.MapMembers)
        item.AssignSettings(null, null, null, null, false, null);

      // selected
      foreach (MapMemberItemViewModel item in vm.ItemSelection.SelectedItems)
        if (item.CanBeHighlighted)
          item.IsMapMemberHighlighted = true;

      // operation
      UpdateStepContentsOperation op = new UpdateStepContentsOperation(vm, vm.Step.GetActiveMapContents, vm.PopulateMapContentsFromUI());
      await DesignerManager.OperationManager.DoAsync(op);
    }

    /// <summary>
    /// Enablement follows CanBeHighlighted on every selected member.
    /// </summary>
    protected override bool IsEnabled()
    {
      StepContentsViewModel vm = Context;
      if (vm == null)
        return false;
      foreach (MapMemberItemViewModel item in vm.ItemSelection.SelectedItems)
        if (!item.CanBeHighlighted)
          return false;
      return true;
    }
  }

  internal class SetLabelledContextCommand : ContentsContextCommandBase
  {
    /// <summary>
    /// Resets through the sixth and last AssignSettings position, then sets labelled on selected
    /// members that can be labelled.
    /// </summary>
    protected async override void OnClick()
    {
      StepContentsViewModel vm = Context;

      // reset
      foreach (MapMemberItemViewModel item in vm.MapMembers)
        item.AssignSettings(null, null, null, null, null, false);

      // selected
      foreach (MapMemberItemViewModel item in vm.ItemSelection.SelectedItems)
        if (item.CanBeLabelled)
          item.IsMapMemberLabelled = true;

      // operation
      UpdateStepContentsOperation op = new UpdateStepContentsOperation(vm, vm.Step.GetActiveMapContents, vm.PopulateMapContentsFromUI());
      await DesignerManager.OperationManager.DoAsync(op);
    }

    /// <summary>
    /// Any selected member that cannot be labelled disables the command.
    /// </summary>
    protected override bool IsEnabled()
    {
      StepContentsViewModel vm = Context;
      if (vm == null)
        return false;
      foreach (MapMemberItemViewModel item in vm.ItemSelection.SelectedItems)
        if (!item.CanBeLabelled)
          return false;
      return true;
    }
  }
}
