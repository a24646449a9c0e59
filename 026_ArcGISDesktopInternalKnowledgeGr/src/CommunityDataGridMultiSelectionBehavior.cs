/*
 * Takes over row selection and entity sub-selection for a DataGrid whose DataContext is a
 * community view model, driven by a boolean attached property. Turning IsEnabled on subscribes
 * preview handlers for mouse down, mouse move, mouse up and key down. Mouse down stores a drag
 * anchor in LastSelectionIndex, mouse move turns anchor-to-hover into a range, and mouse up
 * commits CurrentRowIndex and clears the drag state. Key handling moves CurrentRowIndex,
 * IsInSubSelectionMode and the per-row LastEntitySelectionIndex or LastEntityTypeSelectionIndex,
 * then reports each change through UpdateSelection or UpdateSubSelection with a
 * SelectionOperation. All of this state lives on the view model and its info models, so every
 * handler must leave it consistent for the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

/// <summary>
/// Holds only constants and the attached property; all per-grid state is read from and written to
/// the grid's DataContext, so one set of static handlers serves any number of grids.
/// </summary>
internal static class CommunityDataGridMultiSelectionBehavior
{
  /// <summary>
  /// Compared with the Tag of the nearest ItemsControl above the event source; a match sends mouse
  /// input to entity-name sub-selection instead of row selection.
  /// </summary>
  private const string EntitySelectionTag = "EntitySelection";
  /// <summary>
  /// Same routing as the entity-name tag, but a match selects whole groups of entities that share a
  /// TypeName.
  /// </summary>
  private const string EntityTypeSelectionTag = "EntityTypeSelection";
  /// <summary>
  /// Assigned in the static constructor so that registration happens once, before any Get or Set
  /// call can reach it.
  /// </summary>
  private static readonly DependencyProperty IsEnabledProperty;

  static CommunityDataGridMultiSelectionBehavior()
  {
    // The default is false, and OnIsEnabledPropertyChanged runs on each change. WPF raises this
    // callback only when the value actually changes, so setting true twice does not subscribe the
    // handlers twice. Elements other than DataGrid store the value but get no behavior.
    IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(CommunityDataGridMultiSelectionBehavior), new PropertyMetadata(false, OnIsEnabledPropertyChanged));
  }

  /// <summary>
  /// Typically called by XAML for the attached IsEnabled property; the value goes through the
  /// dependency property system, which triggers the change callback.
  /// </summary>
  internal static void SetIsEnabled(DependencyObject dp, bool value)
  {
    dp.SetValue(IsEnabledProperty, value);
  }

  /// <summary>
  /// The unboxing cast relies on the property being registered as bool with a false default, so an
  /// unset element returns false.
  /// </summary>
  internal static bool GetIsEnabled(DependencyObject dp)
  {
    return (bool)dp.GetValue(IsEnabledProperty);
  }

  /// <summary>
  /// Subscribes or unsubscribes the four preview handlers depending on the new value, and sets up
  /// focus handling through the helper class. Values that are not bool, and targets that are not
  /// DataGrid, are ignored.
  /// </summary>
  private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
  {
    if (dp is DataGrid dataGrid)
    {
      if (e.NewValue is bool isEnabled)
      {
        if (isEnabled)
        {
          dataGrid.PreviewMouseLeftButtonDown += DataGrid_PreviewMouseDown;
          dataGrid.PreviewMouseMove += DataGrid_PreviewMouseMove;
          dataGrid.PreviewMouseLeftButtonUp += DataGrid_PreviewMouseUp;
          dataGrid.PreviewKeyDown += DataGrid_PreviewKeyDown;
          // Focus handling needs the DataContext, so it is hooked now only when one is present;
          // otherwise the helper's DataContextChanged handler is subscribed to do it once a
          // context arrives.
          if (dataGrid.DataContext != null)
          {
            DataGridMultiSelectionBehaviorHelpers.HookupFocusHandling(dataGrid);
          }
          else
          {
            dataGrid.DataContextChanged += DataGridMultiSelectionBehaviorHelpers.HandleDataContextChangedForFocusHandling;
          }
        }
        else
        {
          dataGrid.PreviewMouseLeftButtonDown -= DataGrid_PreviewMouseDown;
          dataGrid.PreviewMouseMove -= DataGrid_PreviewMouseMove;
          dataGrid.PreviewMouseLeftButtonUp -= DataGrid_PreviewMouseUp;
          dataGrid.PreviewKeyDown -= DataGrid_PreviewKeyDown;
          // Removing a handler that was never added is a no-op for .NET events, so this line is
          // harmless when the DataContext was already set at enable time.
          dataGrid.DataContextChanged -= DataGridMultiSelectionBehaviorHelpers.HandleDataContextChangedForFocusHandling;
          // Besides the pending DataContextChanged handler, only the GotFocus handler is removed
          // here, and only when the current DataContext
          // supports both advanced selection and item highlighting. The other handlers added by
          // the helper stay attached.
          if (dataGrid.DataContext is ISupportAdvancedSelection selectionViewModel)
          {
            if (selectionViewModel is ISupportItemHighlighting)
            {
              dataGrid.GotFocus -= DataGridMultiSelectionBehaviorHelpers.HandleDataGridGotFocus;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Dispatches on the pressed key: Ctrl+A, F2 or Enter, Escape, Space, Up or Down with Shift, with
  /// Ctrl or alone, Tab, Left or Right, PageUp, and PageDown. Each arrow branch first tries to move
  /// inside the highlighted row's entity names or types while in sub-selection mode, and otherwise
  /// falls back to moving CurrentRowIndex across rows. Only a CommunityViewModel DataContext is
  /// handled; keys not listed pass through unhandled.
  /// </summary>
  private static void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
  {
    if (sender is DataGrid dataGrid)
    {
#nullable disable
      if (dataGrid.DataContext is CommunityViewModel viewModel)
      {
        // Rows are addressed by position in AllItems, and CurrentRowIndex is used below as an
        // index into this list.
        List<object> visibleItems = viewModel.AllItems;

        // Every key press ends any mouse drag, so a later mouse move cannot extend a range from a
        // stale anchor.
        viewModel.IsDraggingSelection = false;
        viewModel.LastSelectionIndex = (null, null);
        viewModel.CurrentSelectionIndex = (null, null);

        //  Select all
        if (e.Key == Key.A && KeyboardHelpers.IsControlDown())
        {
          // Marking the event handled keeps the DataGrid's built-in Ctrl+A from running alongside
          // the view model's SelectAll.
          e.Handled = true;

          viewModel.SelectAll();
          viewModel.IsInSubSelectionMode = false;
        }
        // Enter sub-selection mode for the highlighted entity names or entity types
        else if (e.Key == Key.F2 || e.Key == Key.Return)
        {
          // Sub-selection can only start when the highlighted row has its entity-name or
          // entity-type cell highlighted; otherwise F2 and Enter are left unhandled.
          if (viewModel.CurrentHighlightedItem is CommunityInfoModel infoModel &&
              (infoModel.IsEntityNamesHighlighted ||
               infoModel.IsEntityTypesHighlighted))
          {
            e.Handled = true;

            // A row with one entity, or a grid already in sub-selection mode, gets the key marked
            // handled but nothing else changes.
            if (!viewModel.IsInSubSelectionMode && infoModel.Entities.Count > 1)
            {
              viewModel.IsInSubSelectionMode = true;
              // Entering the mode replaces the current sub-selection with the first entity name,
              // or with the first entity's type group.
              var selectionOperation = SelectionOperation.NewSelection;
              List<(TableId Table, long Oid)> selection = [];
              if (infoModel.IsEntityNamesHighlighted)
              {
                // The first entity is highlighted and index 0 becomes the anchor that later arrow
                // keys move from.
                selection.Add(infoModel.Entities[0].Key);
                infoModel.Entities[0].IsEntityNameHighlighted = true;
                infoModel.LastEntitySelectionIndex = 0;

                viewModel.UpdateSubSelection(infoModel, selection, selectionOperation);
              }
              else if (infoModel.IsEntityTypesHighlighted)
              {
                // The first entity's type is the starting point. IsKeyboardSelected marks it as
                // the entry that brought its type into the selection, which the Shift+arrow logic
                // checks later.
                var entity = infoModel.Entities[0];
                entity.IsEntityTypeHighlighted = true;
                entity.IsKeyboardSelected = true;
                // AllEntities is scanned rather than Entities, so entities of the same type
                // outside Entities are selected too. For example, if AllEntities has types A, B,
                // A, the keys of the first and third entries are collected.
                foreach (CommunityEntityInfoModel typeEntitity in infoModel.AllEntities)
                {
                  if (typeEntitity.TypeName == entity.TypeName)
                  {
                    selection.Add(typeEntitity.Key);
                  }
                }
                infoModel.LastEntityTypeSelectionIndex = 0;

                viewModel.UpdateSubSelection(infoModel, selection, selectionOperation);
              }
            }
          }
        }
        // Leave sub-selection mode
        else if (e.Key == Key.Escape)
        {
          e.Handled = true;

          // Escape leaves sub-selection mode and clears the "more" highlight, and keeps the
          // current selection.
          ResetSubNavigation(viewModel);
        }
        // Toggle the selection of the highlighted entity or entity type, or toggle showing more items
        else if (e.Key == Key.Space)
        {
          // Outside sub-selection mode, Space is not marked handled, so it reaches the grid's
          // normal processing.
          if (viewModel.IsInSubSelectionMode)
          {
            if (viewModel.CurrentHighlightedItem is CommunityInfoModel infoModel &&
               (infoModel.IsEntityNamesHighlighted ||
                infoModel.IsEntityTypesHighlighted))
            {
              e.Handled = true;

              // When the "more" element is highlighted, Space toggles ShowAllItems instead of
              // selecting anything.
              if (infoModel.IsMoreEntityNamesHighlighted || infoModel.IsMoreEntityTypesHighlighted)
              {
                // Toggle showing more entities or entity types
                infoModel.ShowAllItems = !infoModel.ShowAllItems;
              }
              else
              {
                // AddSelection is the default and switches to RemoveSelection when the target is
                // already selected, which makes Space a toggle.
                SelectionOperation operation = SelectionOperation.AddSelection;
                List<(TableId table, long oid)> selection = [];
                if (infoModel.IsEntityNamesHighlighted)
                {
                  // LastEntitySelectionIndex can be at or past Entities.Count, as the arrow
                  // handlers below also allow for. In that case the selection list stays empty and
                  // the update further down is skipped.
                  if (infoModel.Entities.Count > infoModel.LastEntitySelectionIndex)
                  {
                    var entity = infoModel.Entities[infoModel.LastEntitySelectionIndex];
                    selection.Add(entity.Key);
                    if (entity.IsSelected)
                    {
                      operation = SelectionOperation.RemoveSelection;
                    }
                  }
                }
                else if (infoModel.IsEntityTypesHighlighted && infoModel.Entities.Count > infoModel.LastEntityTypeSelectionIndex)
                {
                  // The entity at the saved type index decides the operation, and every entity in
                  // AllEntities sharing its TypeName is added or removed together.
                  var entity = infoModel.Entities[infoModel.LastEntityTypeSelectionIndex];
                  foreach (CommunityEntityInfoModel typeEntitity in infoModel.AllEntities)
                  {
                    if (typeEntitity.TypeName == entity.TypeName)
                    {
                      selection.Add(typeEntitity.Key);
                    }
                  }
                  if (entity.IsSelected)
                  {
                    operation = SelectionOperation.RemoveSelection;
                  }
                }

                // Skipping empty lists avoids an UpdateSubSelection call that would change
                // nothing.
                if (selection.Any())
                {
                  viewModel.UpdateSubSelection(infoModel, selection, operation);
                }
              }
            }
          }
        }
        else if (e.Key == Key.Up || e.Key == Key.Down)
        {
          // Shift+Up and Shift+Down grow or shrink the selection one step at a time, among
          // entities in sub-selection mode or among rows otherwise.
          if (KeyboardHelpers.IsShiftDown())
          {
            e.Handled = true;

            // Extend the selection up and down
            if (viewModel.IsInSubSelectionMode)
            {
              if (viewModel.CurrentHighlightedItem is CommunityInfoModel infoModel &&
                  infoModel.Entities.Any())
              {
                if (infoModel.IsEntityNamesHighlighted ||
                    infoModel.IsEntityTypesHighlighted)
                {
                  // While a "more" element is highlighted, the sub-selection branch is skipped and
                  // control falls through to row navigation below.
                  if (!infoModel.IsMoreEntityNamesHighlighted &&
                      !infoModel.IsMoreEntityTypesHighlighted)
                  {
                    // NewSelection is only a placeholder; each path below sets AddSelection or
                    // RemoveSelection before the list is used.
                    SelectionOperation operation = SelectionOperation.NewSelection;
                    List<(TableId table, long oid)> selection = [];
                    if (infoModel.IsEntityNamesHighlighted)
                    {
                      #region Go up/down through names

                      if (e.Key == Key.Up)
                      {
                        // Moving up needs an index above 0. An index past the end of Entities
                        // clears every name highlight and clamps to the last entry before
                        // stepping. For example, with Count 3 and index 5, it clamps to 2 and then
                        // moves to 1.
                        if (infoModel.LastEntitySelectionIndex > 0)
                        {
                          if (infoModel.Entities.Count > infoModel.LastEntitySelectionIndex)
                          {
                            infoModel.Entities[infoModel.LastEntitySelectionIndex].IsEntityNameHighlighted = false;
                          }
                          else
                          {
                            infoModel.AllEntities.ForEach(ent => ent.IsEntityNameHighlighted = false);
                            infoModel.LastEntitySelectionIndex = infoModel.Entities.Count - 1;
                          }

                          if (infoModel.LastEntitySelectionIndex > 0)
                          {
                            // The entity being left is captured before the decrement. Arriving on
                            // an unselected entity adds it, which grows the range. Arriving on one
                            // that is already selected removes the entity just left, which shrinks
                            // the range back toward the anchor.
                            var formerEntity = infoModel.Entities[infoModel.LastEntitySelectionIndex];
                            infoModel.LastEntitySelectionIndex--;
                            var entity = infoModel.Entities[infoModel.LastEntitySelectionIndex];
                            infoModel.Entities[infoModel.LastEntitySelectionIndex].IsEntityNameHighlighted = true;
                            if (!entity.IsSelected)
                            {
                              selection.Add(entity.Key);
                              operation = SelectionOperation.AddSelection;
                            }
                            else
                            {
                              selection.Add(formerEntity.Key);
                              operation = SelectionOperation.RemoveSelection;
                            }

                            viewModel.UpdateSubSelection(infoModel, selection, operation);
                            // Scrolls the ContentPresenter bound to the newly highlighted entity
                            // into view inside the row's list.
                            BringSubSelectionIntoView<ContentPresenter>(dataGrid, infoModel.Entities[infoModel.LastEntitySelectionIndex]);
                          }
                        }
                      }
                      else if (e.Key == Key.Down)
                      {
                        // An index at or past the end clamps to Count - 2, or 0, so the increment
                        // below lands on the last entity. For example, with Count 3 and index 4,
                        // it clamps to 1 and then moves to 2.
                        if (infoModel.LastEntitySelectionIndex >= infoModel.Entities.Count)
                        {
                          infoModel.AllEntities.ForEach(ent => ent.IsEntityNameHighlighted = false);
                          infoModel.LastEntitySelectionIndex = infoModel.Entities.Count - 2 >= 0 ? infoModel.Entities.Count - 2 : 0;
                        }
                        else if (infoModel.LastEntitySelectionIndex >= 0 &&
                                 infoModel.LastEntitySelectionIndex < infoModel.Entities.Count - 1)
                        {
                          infoModel.Entities[infoModel.LastEntitySelectionIndex].IsEntityNameHighlighted = false;
                        }

                        // The same range test guards the move itself, so Down at the last entity
                        // does nothing.
                        if (infoModel.LastEntitySelectionIndex >= 0 &&
                            infoModel.LastEntitySelectionIndex < infoModel.Entities.Count - 1)
                        {
                          // Same grow-or-shrink rule as Up: an unselected target is added, and an
                          // already selected target means the entity just left is removed.
                          var formerEntity = infoModel.Entities[infoModel.LastEntitySelectionIndex];
                          infoModel.LastEntitySelectionIndex++;
                          var entity = infoModel.Entities[infoModel.LastEntitySelectionIndex];
                          infoModel.Entities[infoModel.LastEntitySelectionIndex].IsEntityNameHighlighted = true;
                          if (!entity.IsSelected)
                          {
                            selection.Add(entity.Key);
                            operation = SelectionOperation.AddSelection;
                          }
                          else
                          {
                            selection.Add(formerEntity.Key);
                            operation = SelectionOperation.RemoveSelection;
                          }

                          viewModel.UpdateSubSelection(infoModel, selection, operation);
                          BringSubSelectionIntoView<ContentPresenter>(dataGrid, infoModel.Entities[infoModel.LastEntitySelectionIndex]);
                        }
                      }

                      #endregion
                    }
                    else
                    {
                      #region Go up/down through types

                      // For types, IsKeyboardSelected rather than IsSelected tracks which entries
                      // were reached by the keyboard, because one type selection covers several
                      // entities that may appear at different positions.
                      if (e.Key == Key.Up)
                      {
                        if (infoModel.LastEntityTypeSelectionIndex > 0)
                        {
                          if (infoModel.Entities.Count > infoModel.LastEntityTypeSelectionIndex)
                          {
                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsEntityTypeHighlighted = false;
                          }
                          else
                          {
                            // An out-of-range type index clears both the type highlight and the
                            // keyboard marks on all entities before clamping to the last entry.
                            infoModel.AllEntities.ForEach(ent =>
                            {
                              ent.IsEntityTypeHighlighted = false;
                              ent.IsKeyboardSelected = false;
                            });
                            infoModel.LastEntityTypeSelectionIndex = infoModel.Entities.Count - 1;
                          }

                          if (infoModel.LastEntityTypeSelectionIndex > 0)
                          {
                            var formerEntity = infoModel.Entities[infoModel.LastEntityTypeSelectionIndex];
                            infoModel.LastEntityTypeSelectionIndex--;
                            var entity = infoModel.Entities[infoModel.LastEntityTypeSelectionIndex];
                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsEntityTypeHighlighted = true;
                            // Reaching an unmarked entity marks it and adds every entity of its
                            // type from AllEntities.
                            if (!entity.IsKeyboardSelected)
                            {
                              entity.IsKeyboardSelected = true;
                              foreach (CommunityEntityInfoModel typeEntitity in infoModel.AllEntities)
                              {
                                if (typeEntitity.TypeName == entity.TypeName)
                                {
                                  selection.Add(typeEntitity.Key);
                                }
                              }
                              operation = SelectionOperation.AddSelection;
                            }
                            else
                            {
                              // Stepping back onto a marked entity unmarks the one being left. Its
                              // type group is removed only when no other marked entity in Entities
                              // shares that TypeName. For example, if rows 1 and 3 are both type A
                              // and both marked, leaving row 3 keeps type A selected.
                              formerEntity.IsKeyboardSelected = false;
                              if (!infoModel.Entities.Any(ent => ent.IsKeyboardSelected && ent != formerEntity && ent.TypeName == formerEntity.TypeName))
                              {
                                foreach (CommunityEntityInfoModel typeEntitity in infoModel.AllEntities)
                                {
                                  if (typeEntitity.TypeName == formerEntity.TypeName)
                                  {
                                    selection.Add(typeEntitity.Key);
                                  }
                                }
                                operation = SelectionOperation.RemoveSelection;
                              }
                            }

                            // The list stays empty when the left type is still held by another
                            // marked entity; then neither the update nor the scroll happens.
                            if (selection.Any())
                            {
                              viewModel.UpdateSubSelection(infoModel, selection, operation);
                              BringSubSelectionIntoView<ContentPresenter>(dataGrid, infoModel.Entities[infoModel.LastEntityTypeSelectionIndex]);
                            }
                          }
                        }
                      }
                      else if (e.Key == Key.Down)
                      {
                        // Same clamping as the name branch: past-the-end clamps to Count - 2, or
                        // 0, so the increment reaches the last entry.
                        if (infoModel.LastEntityTypeSelectionIndex >= infoModel.Entities.Count)
                        {
                          infoModel.AllEntities.ForEach(ent =>
                          {
                            ent.IsEntityTypeHighlighted = false;
                            ent.IsKeyboardSelected = false;
                          });
                          infoModel.LastEntityTypeSelectionIndex = infoModel.Entities.Count - 2 >= 0 ? infoModel.Entities.Count - 2 : 0;
                        }
                        else if (infoModel.LastEntityTypeSelectionIndex >= 0 &&
                                 infoModel.LastEntityTypeSelectionIndex < infoModel.Entities.Count - 1)
                        {
                          infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsEntityTypeHighlighted = false;
                        }

                        if (infoModel.LastEntityTypeSelectionIndex >= 0 &&
                            infoModel.LastEntityTypeSelectionIndex < infoModel.Entities.Count - 1)
                        {
                          // Same add-or-remove rule as Shift+Up for types: mark and add the new
                          // type group, or unmark the left entity and drop its type if no other
                          // marked entity still holds it.
                          var formerEntity = infoModel.Entities[infoModel.LastEntityTypeSelectionIndex];
                          infoModel.LastEntityTypeSelectionIndex++;
                          var entity = infoModel.Entities[infoModel.LastEntityTypeSelectionIndex];
                          infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsEntityTypeHighlighted = true;
                          if (!entity.IsKeyboardSelected)
                          {
                            entity.IsKeyboardSelected = true;
                            foreach (CommunityEntityInfoModel typeEntitity in infoModel.AllEntities)
                            {
                              if (typeEntitity.TypeName == entity.TypeName)
                              {
                                selection.Add(typeEntitity.Key);
                              }
                            }
                            operation = SelectionOperation.AddSelection;
                          }
                          else
                          {
                            formerEntity.IsKeyboardSelected = false;
                            if (!infoModel.Entities.Any(ent => ent.IsKeyboardSelected && ent != formerEntity && ent.TypeName == formerEntity.TypeName))
                            {
                              foreach (CommunityEntityInfoModel typeEntitity in infoModel.AllEntities)
                              {
                                if (typeEntitity.TypeName == formerEntity.TypeName)
                                {
                                  selection.Add(typeEntitity.Key);
                                }
                              }
                              operation = SelectionOperation.RemoveSelection;
                            }
                          }

                          if (selection.Any())
                          {
                            viewModel.UpdateSubSelection(infoModel, selection, operation);
                            BringSubSelectionIntoView<ContentPresenter>(dataGrid, infoModel.Entities[infoModel.LastEntityTypeSelectionIndex]);
                          }
                        }
                      }

                      #endregion
                    }
                    // Returning here keeps row navigation below from also running for a key
                    // already used inside the row.
                    return;
                  }
                }
              }

              // Leave sub-selection mode and extend the row selection
              if (visibleItems[viewModel.CurrentRowIndex] is ISupportSelection selectionItem)
              {
                List<object> selection = [selectionItem.Key];
                // Sub-selection mode is cleared before moving between rows, so later keys act on
                // rows.
                ResetSubNavigation(viewModel);
                // Up needs a row above and Down needs a row below. For example, with 5 items, Down
                // at row 4 does nothing. The row move also requires ShowAllRecords.
                if (((viewModel.CurrentRowIndex > 0 && e.Key == Key.Up) ||
                      (viewModel.CurrentRowIndex >= 0 &&
                       viewModel.CurrentRowIndex < visibleItems.Count - 1 &&
                       e.Key == Key.Down)) &&
                     viewModel.ShowAllRecords &&
                     visibleItems[viewModel.CurrentRowIndex] is ISupportSelection)
                {
                  // AddSelection with the current row's key, plus the target row's key that
                  // HandleUpDownNavigation appends, adds both rows to the existing selection.
                  HandleUpDownNavigation(dataGrid, e.Key, SelectionOperation.AddSelection, selection, viewModel, visibleItems);
                }
              }
            }
            else
            {
              // Outside sub-selection mode, the same bounds and ShowAllRecords checks apply before
              // extending the row selection by one.
              if (((viewModel.CurrentRowIndex > 0 && e.Key == Key.Up) ||
                   (viewModel.CurrentRowIndex >= 0 && viewModel.CurrentRowIndex < visibleItems.Count - 1 &&
                    e.Key == Key.Down)) &&
                  viewModel.ShowAllRecords &&
                  visibleItems[viewModel.CurrentRowIndex] is ISupportSelection selectionItem)
              {
                HandleUpDownNavigation(dataGrid, e.Key, SelectionOperation.AddSelection, [selectionItem.Key], viewModel, visibleItems);
              }
            }
          }
          // Move up or down while pressing Ctrl key
          else if (KeyboardHelpers.IsControlDown())
          {
            e.Handled = true;

            if (viewModel.IsInSubSelectionMode)
            {
              if (viewModel.CurrentHighlightedItem is CommunityInfoModel infoModel &&
                  infoModel.Entities.Any())
              {
                if (infoModel.IsEntityNamesHighlighted ||
                    infoModel.IsEntityTypesHighlighted)
                {
                  if (!infoModel.IsMoreEntityNamesHighlighted &&
                      !infoModel.IsMoreEntityTypesHighlighted)
                  {
                    #region Go up/down through names or types

                    // Only highlight flags and the saved index change here; no sub-selection
                    // update is sent.
                    if (infoModel.IsEntityNamesHighlighted)
                    {
                      if (e.Key == Key.Up)
                      {
                        if (infoModel.LastEntitySelectionIndex > 0)
                        {
                          if (infoModel.Entities.Count > infoModel.LastEntitySelectionIndex)
                          {
                            infoModel.Entities[infoModel.LastEntitySelectionIndex].IsEntityNameHighlighted = false;
                          }
                          else
                          {
                            infoModel.AllEntities.ForEach(ent => ent.IsEntityNameHighlighted = false);
                            // Clamping to Count, not Count - 1, is needed because the decrement
                            // follows at once. For example, with Count 3 and index 7, it clamps to
                            // 3 and the decrement lands on 2.
                            infoModel.LastEntitySelectionIndex = infoModel.Entities.Count;
                          }

                          if (infoModel.LastEntitySelectionIndex > 0)
                          {
                            infoModel.LastEntitySelectionIndex--;
                            infoModel.Entities[infoModel.LastEntitySelectionIndex].IsEntityNameHighlighted = true;
                          }

                          // The index was already above 0 on entry and the decrement keeps it at
                          // or above 0, so this call targets a valid entity.
                          BringSubSelectionIntoView<ContentPresenter>(dataGrid, infoModel.Entities[infoModel.LastEntitySelectionIndex]);
                        }
                      }
                      else if (e.Key == Key.Down)
                      {
                        if (infoModel.LastEntitySelectionIndex >= infoModel.Entities.Count)
                        {
                          infoModel.AllEntities.ForEach(ent => ent.IsEntityNameHighlighted = false);
                          infoModel.LastEntitySelectionIndex = infoModel.Entities.Count - 2 >= 0 ? infoModel.Entities.Count - 2 : 0;
                        }
                        else if (infoModel.LastEntitySelectionIndex >= 0 &&
                                 infoModel.LastEntitySelectionIndex < infoModel.Entities.Count - 1)
                        {
                          infoModel.Entities[infoModel.LastEntitySelectionIndex].IsEntityNameHighlighted = false;
                        }

                        if (infoModel.LastEntitySelectionIndex >= 0 &&
                            infoModel.LastEntitySelectionIndex < infoModel.Entities.Count - 1)
                        {
                          // The range check above keeps the incremented index within Entities, so
                          // the highlight and the scroll target the next entity.
                          infoModel.LastEntitySelectionIndex++;
                          if (infoModel.Entities.Count > infoModel.LastEntitySelectionIndex)
                          {
                            infoModel.Entities[infoModel.LastEntitySelectionIndex].IsEntityNameHighlighted = true;
                          }

                          BringSubSelectionIntoView<ContentPresenter>(dataGrid, infoModel.Entities[infoModel.LastEntitySelectionIndex]);
                        }
                      }
                    }
                    else
                    {
                      if (e.Key == Key.Up)
                      {
                        if (infoModel.LastEntityTypeSelectionIndex > 0)
                        {
                          if (infoModel.Entities.Count > infoModel.LastEntityTypeSelectionIndex)
                          {
                            // In Ctrl mode the keyboard mark follows the highlight: it is cleared
                            // on the entity left and set on the entity reached, without changing
                            // which entities are selected.
                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsEntityTypeHighlighted = false;
                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsKeyboardSelected = false;
                          }
                          else
                          {
                            infoModel.AllEntities.ForEach(ent =>
                            {
                              ent.IsEntityTypeHighlighted = false;
                              ent.IsKeyboardSelected = false;
                            });
                            infoModel.LastEntityTypeSelectionIndex = infoModel.Entities.Count;
                          }

                          if (infoModel.LastEntityTypeSelectionIndex > 0)
                          {
                            infoModel.LastEntityTypeSelectionIndex--;
                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsEntityTypeHighlighted = true;
                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsKeyboardSelected = true;

                            BringSubSelectionIntoView<ContentPresenter>(dataGrid, infoModel.Entities[infoModel.LastEntityTypeSelectionIndex]);

                          }
                        }
                      }
                      else if (e.Key == Key.Down)
                      {
                        if (infoModel.LastEntityTypeSelectionIndex >= infoModel.Entities.Count)
                        {
                          infoModel.AllEntities.ForEach(ent =>
                          {
                            ent.IsEntityTypeHighlighted = false;
                            ent.IsKeyboardSelected = false;
                          });
                          // Out-of-range type indices clamp to Count - 2, or 0, so the following
                          // increment reaches the last entry, the same as for names.
                          infoModel.LastEntityTypeSelectionIndex = infoModel.Entities.Count - 2 >= 0 ? infoModel.Entities.Count - 2 : 0;
                        }
                        else if (infoModel.LastEntityTypeSelectionIndex >= 0 &&
                                 infoModel.LastEntityTypeSelectionIndex < infoModel.Entities.Count - 1)
                        {
                          infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsEntityTypeHighlighted = false;
                          infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsKeyboardSelected = false;
                        }

                        if (infoModel.LastEntityTypeSelectionIndex >= 0 &&
                            infoModel.LastEntityTypeSelectionIndex < infoModel.Entities.Count - 1)
                        {
                          infoModel.LastEntityTypeSelectionIndex++;
                          if (infoModel.Entities.Count > infoModel.LastEntityTypeSelectionIndex)
                          {
                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsEntityTypeHighlighted = true;
                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsKeyboardSelected = true;

                            BringSubSelectionIntoView<ContentPresenter>(dataGrid, infoModel.Entities[infoModel.LastEntityTypeSelectionIndex]);
                          }
                        }
                      }
                    }

                    #endregion

                    // Handled inside the row, so row navigation is skipped.
                    return;
                  }
                }
              }

              // Falling back to row navigation ends sub-selection mode first.
              ResetSubNavigation(viewModel);

              if (((viewModel.CurrentRowIndex > 0 && e.Key == Key.Up) ||
                   (viewModel.CurrentRowIndex >= 0 &&
                    viewModel.CurrentRowIndex < visibleItems.Count - 1 &&
                    e.Key == Key.Down)) &&
                  viewModel.ShowAllRecords &&
                  visibleItems[viewModel.CurrentRowIndex] is ISupportSelection)
              {
                // The list starts empty and HandleUpDownNavigation adds only the target row's key,
                // so just that row's selection is inverted.
                HandleUpDownNavigation(dataGrid, e.Key, SelectionOperation.InvertSelection, [], viewModel, visibleItems);
              }
            }
            else
            {
              if (((viewModel.CurrentRowIndex > 0 && e.Key == Key.Up) ||
                   (viewModel.CurrentRowIndex >= 0 && viewModel.CurrentRowIndex < visibleItems.Count - 1 &&
                    e.Key == Key.Down)) && viewModel.ShowAllRecords &&
                  visibleItems[viewModel.CurrentRowIndex] is ISupportSelection)
              {
                // The same Ctrl row move when not in sub-selection mode.
                HandleUpDownNavigation(dataGrid, e.Key, SelectionOperation.InvertSelection, [], viewModel, visibleItems);
              }
            }
          }
          // Move up or down with a new selection
          else
          {
            // Plain Up and Down replace the selection with the single item moved to, among
            // entities in sub-selection mode or among rows.
            e.Handled = true;

            if (viewModel.IsInSubSelectionMode)
            {
              if (viewModel.CurrentHighlightedItem is CommunityInfoModel infoModel &&
                  infoModel.Entities.Any())
              {
                if (infoModel.IsEntityNamesHighlighted ||
                    infoModel.IsEntityTypesHighlighted)
                {
                  if (!infoModel.IsMoreEntityNamesHighlighted &&
                      !infoModel.IsMoreEntityTypesHighlighted)
                  {
                    // NewSelection on every step makes the newly highlighted entity, or its type
                    // group, the only sub-selection.
                    SelectionOperation tmpSelectionOperation = SelectionOperation.NewSelection;
                    List<(TableId table, long oid)> selection = [];
                    if (infoModel.IsEntityNamesHighlighted)
                    {
                      #region Go up/down through names

                      if (e.Key == Key.Up)
                      {
                        if (infoModel.LastEntitySelectionIndex > 0)
                        {
                          if (infoModel.Entities.Count > infoModel.LastEntitySelectionIndex)
                          {
                            infoModel.Entities[infoModel.LastEntitySelectionIndex].IsEntityNameHighlighted = false;
                          }
                          else
                          {
                            infoModel.AllEntities.ForEach(ent => ent.IsEntityNameHighlighted = false);
                            // Clamped to Count because the decrement follows at once, landing on
                            // the last entity.
                            infoModel.LastEntitySelectionIndex = infoModel.Entities.Count;
                          }

                          if (infoModel.LastEntitySelectionIndex > 0)
                          {
                            infoModel.LastEntitySelectionIndex--;
                            infoModel.Entities[infoModel.LastEntitySelectionIndex].IsEntityNameHighlighted = true;
                            // The single key of the entity moved to replaces the whole
                            // sub-selection.
                            selection.Add(infoModel.Entities[infoModel.LastEntitySelectionIndex].Key);
                            viewModel.UpdateSubSelection(infoModel, selection, tmpSelectionOperation);
                            BringSubSelectionIntoView<ContentPresenter>(dataGrid, infoModel.Entities[infoModel.LastEntitySelectionIndex]);
                          }
                        }
                      }
                      else if (e.Key == Key.Down)
                      {
                        if (infoModel.LastEntitySelectionIndex >= infoModel.Entities.Count)
                        {
                          infoModel.AllEntities.ForEach(ent => ent.IsEntityNameHighlighted = false);
                          infoModel.LastEntitySelectionIndex = infoModel.Entities.Count - 2 >= 0 ? infoModel.Entities.Count - 2 : 0;
                        }
                        else if (infoModel.LastEntitySelectionIndex >= 0 &&
                                 infoModel.LastEntitySelectionIndex < infoModel.Entities.Count - 1)
                        {
                          infoModel.Entities[infoModel.LastEntitySelectionIndex].IsEntityNameHighlighted = false;
                        }

                        if (infoModel.LastEntitySelectionIndex >= 0 &&
                            infoModel.LastEntitySelectionIndex < infoModel.Entities.Count - 1)
                        {
                          infoModel.LastEntitySelectionIndex++;
                          if (infoModel.Entities.Count > infoModel.LastEntitySelectionIndex)
                          {
                            infoModel.Entities[infoModel.LastEntitySelectionIndex].IsEntityNameHighlighted = true;
                          }

                          // The guard above limits the index to Count - 2 before the increment, so
                          // after it the index is at most Count - 1 and this lookup is in range.
                          selection.Add(infoModel.Entities[infoModel.LastEntitySelectionIndex].Key);
                          viewModel.UpdateSubSelection(infoModel, selection, tmpSelectionOperation);
                          BringSubSelectionIntoView<ContentPresenter>(dataGrid, infoModel.Entities[infoModel.LastEntitySelectionIndex]);
                        }
                      }

                      #endregion
                    }
                    else
                    {
                      #region Go up/down through types

                      if (e.Key == Key.Up)
                      {
                        if (infoModel.LastEntityTypeSelectionIndex > 0)
                        {
                          if (infoModel.Entities.Count > infoModel.LastEntityTypeSelectionIndex)
                          {
                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsEntityTypeHighlighted = false;
                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsKeyboardSelected = false;
                          }
                          else
                          {
                            infoModel.AllEntities.ForEach(ent =>
                            {
                              ent.IsEntityTypeHighlighted = false;
                              ent.IsKeyboardSelected = false;
                            });
                            infoModel.LastEntityTypeSelectionIndex = infoModel.Entities.Count;
                          }

                          if (infoModel.LastEntityTypeSelectionIndex > 0)
                          {
                            infoModel.LastEntityTypeSelectionIndex--;
                            // The type group is built from AllEntities using the TypeName of the
                            // entry just moved to, then sent as a new sub-selection.
                            foreach (CommunityEntityInfoModel typeEntitity in infoModel.AllEntities)
                            {
                              if (typeEntitity.TypeName == infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].TypeName)
                              {
                                selection.Add(typeEntitity.Key);
                              }
                            }

                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsEntityTypeHighlighted = true;
                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsKeyboardSelected = true;
                            viewModel.UpdateSubSelection(infoModel, selection, tmpSelectionOperation);
                            BringSubSelectionIntoView<ContentPresenter>(dataGrid, infoModel.Entities[infoModel.LastEntityTypeSelectionIndex]);
                          }
                        }
                      }
                      else if (e.Key == Key.Down)
                      {
                        if (infoModel.LastEntityTypeSelectionIndex >= infoModel.Entities.Count)
                        {
                          infoModel.AllEntities.ForEach(ent =>
                          {
                            ent.IsEntityTypeHighlighted = false;
                            ent.IsKeyboardSelected = false;
                          });
                          infoModel.LastEntityTypeSelectionIndex = infoModel.Entities.Count - 2 >= 0 ? infoModel.Entities.Count - 2 : 0;
                        }
                        else if (infoModel.LastEntityTypeSelectionIndex >= 0 &&
                                 infoModel.LastEntityTypeSelectionIndex < infoModel.Entities.Count - 1)
                        {
                          infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsEntityTypeHighlighted = false;
                          infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsKeyboardSelected = false;
                        }

                        if (infoModel.LastEntityTypeSelectionIndex >= 0 &&
                            infoModel.LastEntityTypeSelectionIndex < infoModel.Entities.Count - 1)
                        {
                          // After the increment, the bounds check guards the lookup, and the new
                          // entry's whole type group replaces the sub-selection.
                          infoModel.LastEntityTypeSelectionIndex++;
                          if (infoModel.Entities.Count > infoModel.LastEntityTypeSelectionIndex)
                          {
                            foreach (CommunityEntityInfoModel typeEntitity in infoModel.AllEntities)
                            {
                              if (typeEntitity.TypeName == infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].TypeName)
                              {
                                selection.Add(typeEntitity.Key);
                              }
                            }

                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsEntityTypeHighlighted = true;
                            infoModel.Entities[infoModel.LastEntityTypeSelectionIndex].IsKeyboardSelected = true;
                            viewModel.UpdateSubSelection(infoModel, selection, tmpSelectionOperation);
                            BringSubSelectionIntoView<ContentPresenter>(dataGrid, infoModel.Entities[infoModel.LastEntityTypeSelectionIndex]);
                          }
                        }
                      }

                      #endregion
                    }
                    // Handled inside the row, so row navigation is skipped.
                    return;
                  }
                }
              }

              // The row move that follows starts with sub-selection mode cleared.
              ResetSubNavigation(viewModel);

              if (((viewModel.CurrentRowIndex > 0 && e.Key == Key.Up) ||
                   (viewModel.CurrentRowIndex >= 0 &&
                    viewModel.CurrentRowIndex < visibleItems.Count - 1 &&
                    e.Key == Key.Down)) &&
                  viewModel.ShowAllRecords &&
                  visibleItems[viewModel.CurrentRowIndex] is ISupportSelection)
              {
                // An empty list with NewSelection makes the target row the only selected row.
                HandleUpDownNavigation(dataGrid, e.Key, SelectionOperation.NewSelection, [], viewModel, visibleItems);
              }
            }
            else
            {
              if (((viewModel.CurrentRowIndex > 0 && e.Key == Key.Up) ||
                   (viewModel.CurrentRowIndex >= 0 && viewModel.CurrentRowIndex < visibleItems.Count - 1 &&
                    e.Key == Key.Down)) &&
                  viewModel.ShowAllRecords &&
                  visibleItems[viewModel.CurrentRowIndex] is ISupportSelection)
              {
                HandleUpDownNavigation(dataGrid, e.Key, SelectionOperation.NewSelection, [], viewModel, visibleItems);
              }
            }
          }
        }
        // Move the highlighting forward, or backward while pressing Shift
        else if (e.Key == Key.Tab)
        {
          // Tab is always marked handled, so it never moves keyboard focus out of the grid through
          // the default tab order.
          e.Handled = true;

          bool isShiftDown = KeyboardHelpers.IsShiftDown();
          if (viewModel.IsInSubSelectionMode)
          {
            if (viewModel.CurrentHighlightedItem is CommunityInfoModel infoModel &&
                infoModel.Entities.Any() &&
                (infoModel.IsEntityNamesHighlighted ||
                 infoModel.IsEntityTypesHighlighted))
            {
              // Within names, Tab works in steps. When the row has overflow items, Tab first moves
              // to the "more" element, and Shift+Tab leaves sub-selection and moves the highlight
              // back. From "more", Tab leaves forward and Shift+Tab returns to the names. Without
              // overflow, Tab leaves directly in the chosen direction.
              if (infoModel.IsEntityNamesHighlighted)
              {
                if (!infoModel.IsMoreEntityNamesHighlighted && infoModel.HasOverflowItems)
                {
                  if (!isShiftDown)
                  {
                    infoModel.IsMoreEntityNamesHighlighted = true;
                  }
                  else
                  {
                    ResetSubNavigation(viewModel);
                    DataGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(dataGrid, viewModel, false);
                  }
                }
                else if (infoModel.IsMoreEntityNamesHighlighted)
                {
                  if (!isShiftDown)
                  {
                    ResetSubNavigation(viewModel);
                    DataGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(dataGrid, viewModel, true);
                  }
                  else
                  {
                    infoModel.IsMoreEntityNamesHighlighted = false;
                  }
                }
                else
                {
                  ResetSubNavigation(viewModel);
                  DataGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(dataGrid, viewModel, !isShiftDown);
                }
              }
              else
              {
                // The entity-type cell follows the same three-step Tab order using the "more
                // types" flag.
                if (!infoModel.IsMoreEntityTypesHighlighted && infoModel.HasOverflowItems)
                {
                  if (!isShiftDown)
                  {
                    infoModel.IsMoreEntityTypesHighlighted = true;
                  }
                  else
                  {
                    ResetSubNavigation(viewModel);
                    DataGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(dataGrid, viewModel, false);
                  }
                }
                else if (infoModel.IsMoreEntityTypesHighlighted)
                {
                  if (!isShiftDown)
                  {
                    ResetSubNavigation(viewModel);
                    DataGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(dataGrid, viewModel, true);
                  }
                  else
                  {
                    infoModel.IsMoreEntityTypesHighlighted = false;
                  }
                }
                else
                {
                  ResetSubNavigation(viewModel);
                  DataGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(dataGrid, viewModel, !isShiftDown);
                }
              }
            }
          }
          else
          {
            // Outside sub-selection mode, Tab moves the highlight forward and Shift+Tab moves it
            // backward through the helper.
            DataGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(dataGrid, viewModel, !isShiftDown);
          }
        }
        else if (e.Key == Key.Left || e.Key == Key.Right)
        {
          // Left and Right always leave sub-selection mode; Right moves the highlight forward and
          // Left moves it backward.
          ResetSubNavigation(viewModel);

          if (dataGrid.DataContext is CommunityViewModel communityViewModel)
          {
            e.Handled = true;

            DataGridMultiSelectionBehaviorHelpers.HandleItemSelectionAndHighlighting(dataGrid, communityViewModel, e.Key == Key.Right);
          }

          e.Handled = true;
        }
        else if (e.Key == Key.PageUp)
        {
          // PageUp scrolls one page, then defers the selection work through the dispatcher at
          // Loaded priority. This lets layout catch up, so GetVisibleItems reports the rows shown
          // after the scroll.
          ResetSubNavigation(viewModel);

          if (dataGrid.FindVisualChild<ScrollViewer>() is { } scrollViewer)
          {
            scrollViewer.PageUp();
            dataGrid.Dispatcher.BeginInvoke(() =>
            {
              if (dataGrid.DataContext is ISupportAdvancedSelection selectionViewModel)
              {
                List<object> visibleItems = dataGrid.GetVisibleItems();
                if (visibleItems.Count > 0)
                {
                  // The first visible row after the scroll becomes the new current row; -1 results
                  // when that item is not in AllItems.
                  var index = selectionViewModel.AllItems.IndexOf(visibleItems[0]);
                  // The Shift state is read when the deferred action runs, not at the original key
                  // press.
                  if (index >= 0 && KeyboardHelpers.IsShiftDown())
                  {
                    List<object> selection = [];
                    var operation = SelectionOperation.NewSelection;
                    // With no current row, the range runs from the new top row to the end of the
                    // list as a new selection. Otherwise it runs between the new top row and the
                    // current row, added to the existing selection. For example, with current row
                    // 40 and new top row 20, items 20 through 40 are added.
                    var endIndex = selectionViewModel.AllItems.Count - 1;
                    if (selectionViewModel.CurrentRowIndex >= 0)
                    {
                      operation = SelectionOperation.AddSelection;
                      endIndex = Math.Min(selectionViewModel.CurrentRowIndex, endIndex);
                    }
                    var startIndex = Math.Min(index, endIndex);
                    endIndex = Math.Max(index, endIndex);
                    // The range operator end is exclusive, hence endIndex + 1 for an inclusive
                    // slice; OfType drops rows that cannot be selected.
                    selection.AddRange(selectionViewModel.AllItems[startIndex..(endIndex + 1)].OfType<ISupportSelection>().Select(s => s.Key));
                    if (selection.Any())
                    {
                      viewModel.UpdateSelection(selection, operation);
                    }
                  }
                  // The current row moves to the new top even without Shift, so a later Shift
                  // action extends from there.
                  selectionViewModel.CurrentRowIndex = index;
                }
              }
            }, System.Windows.Threading.DispatcherPriority.Loaded);
            return;
          }
        }
        else if (e.Key == Key.PageDown)
        {
          ResetSubNavigation(viewModel);

          if (dataGrid.FindVisualChild<ScrollViewer>() is { } scrollViewer)
          {
            scrollViewer.PageDown();
            // PageDown mirrors PageUp but takes the last visible row after the scroll as the new
            // current row.
            dataGrid.Dispatcher.BeginInvoke(() =>
            {
              if (dataGrid.DataContext is ISupportAdvancedSelection selectionViewModel)
              {
                List<object> visibleItems = dataGrid.GetVisibleItems();
                if (visibleItems.Count > 0)
                {
                  var index = selectionViewModel.AllItems.IndexOf(visibleItems[^1]);
                  if (index >= 0 && KeyboardHelpers.IsShiftDown())
                  {
                    List<object> selection = new List<object>();
                    var operation = SelectionOperation.NewSelection;
                    // With no current row, the range starts at 0 as a new selection; otherwise it
                    // starts at the current row and is added. For example, with current row 10 and
                    // new bottom row 35, items 10 through 35 are added.
                    var startIndex = 0;
                    if (selectionViewModel.CurrentRowIndex >= 0)
                    {
                      operation = SelectionOperation.AddSelection;
                      startIndex = Math.Min(selectionViewModel.CurrentRowIndex, selectionViewModel.AllItems.Count - 1);
                    }
                    var endIndex = Math.Max(startIndex, index);
                    startIndex = Math.Min(startIndex, index);
                    selection.AddRange(selectionViewModel.AllItems[startIndex..(endIndex + 1)].OfType<ISupportSelection>().Select(s => s.Key));
                    if (selection.Any())
                    {
                      viewModel.UpdateSelection(selection, operation);
                    }
                  }
                  selectionViewModel.CurrentRowIndex = index;
                }
              }
            }, System.Windows.Threading.DispatcherPriority.Loaded);
          }
        }
      }
#nullable restore
    }
  }

  /// <summary>
  /// Moves CurrentRowIndex one row up or down, then, if the new row exists and is selectable,
  /// appends its key to the caller's list, applies the operation, scrolls to it, and moves the item
  /// highlight. The caller's list is modified in place. Callers check the bounds beforehand, so the
  /// range test inside is a second guard.
  /// </summary>
  private static void HandleUpDownNavigation(DataGrid dataGrid, Key key, SelectionOperation selectionOperation, List<object> selection, CommunityViewModel viewModel, List<object> allItems)
  {
    if (key == Key.Up)
    {
      viewModel.CurrentRowIndex--;
    }
    else
    {
      viewModel.CurrentRowIndex++;
    }
    if (viewModel.CurrentRowIndex >= 0 && viewModel.CurrentRowIndex < allItems.Count)
    {
      if (allItems[viewModel.CurrentRowIndex] is ISupportSelection selectionItem)
      {
        selection.Add(selectionItem.Key);
        viewModel.UpdateSelection(selection, selectionOperation);
        dataGrid.ScrollIntoView(selectionItem);
        // The highlight transition runs only when the grid's context supports item highlighting
        // and both the old and new items support property highlighting; otherwise only the
        // selection and scroll change.
        if (dataGrid.DataContext is ISupportItemHighlighting selectionViewModelItemHighlighting)
        {
          if (selectionViewModelItemHighlighting.CurrentHighlightedItem is ISupportPropertyHighlighting formerItem)
          {
            if (allItems[viewModel.CurrentRowIndex] is ISupportPropertyHighlighting targetItem)
            {
              DataGridMultiSelectionBehaviorHelpers.HandleHighlightingTransition(selectionViewModelItemHighlighting, formerItem, targetItem);
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Clears sub-selection mode and the "more" flags on the highlighted row. Per-entity highlight
  /// flags and the saved entity indices are left as they are.
  /// </summary>
  private static void ResetSubNavigation(CommunityViewModel viewModel)
  {
    // Reset sub-selection mode
    viewModel.IsInSubSelectionMode = false;

    // Reset 'more entries' selection
    if (viewModel.CurrentHighlightedItem is CommunityInfoModel infoModel)
    {
      infoModel.IsMoreEntityNamesHighlighted = false;
      infoModel.IsMoreEntityTypesHighlighted = false;
    }
  }

  /// <summary>
  /// Sorts each left click into one of three cases. A click inside a tagged entity list is treated
  /// as sub-selection. A click inside a ToggleButton is left alone so the button works normally.
  /// Any other click on a row header or data cell is treated as row selection with plain, Ctrl and
  /// Shift variants.
  /// </summary>
  private static void DataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
  {
    var visualParent = ((DependencyObject)e.OriginalSource).FindVisualParent<ItemsControl>();
    var toggleButtonParent = ((DependencyObject)e.OriginalSource).FindVisualParent<ToggleButton>();
    bool isSubSelectionTarget = visualParent?.Tag is string tag &&
                                (tag == EntitySelectionTag ||
                                 tag == EntityTypeSelectionTag);
    if (!isSubSelectionTarget)
    {
      if (toggleButtonParent is null)
      {
        if (sender is DataGrid dataGrid)
        {
          if (dataGrid.DataContext is CommunityViewModel communityViewModel)
          {
            // Row selection by mouse happens only while ShowAllRecords is true; otherwise the
            // click passes through unhandled.
            if (communityViewModel.ShowAllRecords)
            {
              // Clear sub-selection mode in a first step regardless of what is to be mouse-selected
              communityViewModel.IsInSubSelectionMode = false;

              // Handle mouse down event on row header or data cell that should be handled as begin of selection
              dataGrid.Focus();
              // A rowIndex of 0 is only a fallback; it stays 0 when the clicked item has no index.
              object rowItem = null;
              int rowIndex = 0;
              int columnIndex = 0;
              // A snapshot of indexed items, used to resolve a Shift-click range by item index.
              var selectableItems = communityViewModel.AllItems.OfType<ISupportItemIndex>().ToList();
              if (e.OriginalSource is DependencyObject dependencyObject &&
                 dependencyObject.FindVisualParent<DataGridRowHeader>() is { } dataGridRowHeader)
              {
                // Only headers that belong to a DataGridRow count; the header's DataContext is the
                // row item.
                if (dataGridRowHeader.FindVisualParent<DataGridRow>() is not null)
                {
                  rowItem = dataGridRowHeader.DataContext;
                  if (rowItem is ISupportItemIndex selectableItem)
                  {
                    // Item Index values are treated as one-based and converted to the zero-based
                    // CurrentRowIndex scale; for example, Index 1 becomes row 0.
                    rowIndex = selectableItem.Index - 1;
                  }
                }
              }
              else
              {
                if (e.OriginalSource is DependencyObject dependencyObject2 &&
                    dependencyObject2.FindVisualParent<DataGridCell>() is { } cell)
                {
                  rowItem = cell.DataContext;
                  // The column position is only stored with the drag anchor; selection itself
                  // works on whole rows.
                  columnIndex = cell.Column.DisplayIndex;
                  if (rowItem is ISupportItemIndex selectableItem)
                  {
                    rowIndex = selectableItem.Index - 1;
                  }
                }
              }

              // Clicks that hit neither a row header nor a cell leave rowItem null, so nothing is
              // handled and the grid processes the click normally.
              if (rowItem is ISupportSelection selectionItem)
              {
                e.Handled = true;
                // A plain click starts a drag anchored at the clicked row and column. A Ctrl or
                // Shift click clears the drag state so mouse moves do not extend from it.
                if (!KeyboardHelpers.IsControlDown() && !KeyboardHelpers.IsShiftDown())
                {
                  communityViewModel.IsDraggingSelection = true;
                  communityViewModel.LastSelectionIndex = (rowIndex, columnIndex);
                  communityViewModel.CurrentSelectionIndex = (rowIndex, columnIndex);
                }
                else
                {
                  communityViewModel.IsDraggingSelection = false;
                  communityViewModel.LastSelectionIndex = (null, null);
                  communityViewModel.CurrentSelectionIndex = (null, null);
                }

                SelectionOperation operation = SelectionOperation.NewSelection;
                List<object> selection = [];
                if (KeyboardHelpers.IsControlDown())
                {
                  // Invert selection for item
                  selection.Add(selectionItem.Key);
                  // Ctrl-click toggles just the clicked row, using its current IsSelected.
                  operation = selectionItem.IsSelected ? SelectionOperation.RemoveSelection : SelectionOperation.AddSelection;
                  communityViewModel.CurrentRowIndex = rowIndex;
                }
                else if (KeyboardHelpers.IsShiftDown())
                {
                  // Shift-click with a current row replaces the selection with every indexed item
                  // between the two rows, inclusive. For example, current row 2 and clicked row 5
                  // select the items with Index 3 through 6. Without a current row, only the
                  // clicked row is selected.
                  if (communityViewModel.CurrentRowIndex >= 0)
                  {
                    int lastIndex = communityViewModel.CurrentRowIndex;
                    int startIndex = Math.Min(lastIndex, rowIndex);
                    int endIndex = Math.Max(lastIndex, rowIndex);
                    selection.AddRange(
                      selectableItems
                        .Where(c => (c.Index - 1) >= startIndex && (c.Index - 1) <= endIndex)
                        .Select(r => ((ISupportSelection)r).Key));
                  }
                  else
                  {
                    selection.Add(selectionItem.Key);
                  }
                  // The clicked row becomes the new current row, so the next Shift-click measures
                  // its range from here.
                  communityViewModel.CurrentRowIndex = rowIndex;
                }
                else
                {
                  // New selection for item
                  selection.Add(selectionItem.Key);
                  communityViewModel.CurrentRowIndex = rowIndex;
                }

                if (selection.Any())
                {
                  communityViewModel.UpdateSelection(selection, operation);
                }
              }
            }
          }
        }
      }
    }
    else
    {
      #region Handle highlighting in entity type and enitity name header of the viewModel record tree views

      // For clicks inside an entity-name or entity-type list, the list's DataContext gives the
      // row's info model, and the nearest ContentPresenter gives the clicked entity.
      if (sender is DataGrid dataGrid)
      {
#nullable disable
        if (dataGrid.DataContext is CommunityViewModel viewModel)
        {
          // Any click here ends keyboard sub-selection mode, and the mouse selection is applied
          // directly.
          if (visualParent.DataContext is CommunityInfoModel infoModel)
          {
            // Clear sub-selection mode in a first step regardless of what is to be mouse-selected
            viewModel.IsInSubSelectionMode = false;

            var contentPresenter = ((DependencyObject)e.OriginalSource).FindVisualParent<ContentPresenter>();
            if (contentPresenter is not null)
            {
              if (contentPresenter.DataContext is CommunityEntityInfoModel entityModel)
              {
                if (visualParent.Tag is string entityTag && entityTag == EntitySelectionTag)
                {
                  SelectionOperation operation = SelectionOperation.NewSelection;
                  List<(TableId, long)> selection = [];
                  // IndexOf returns -1 when the clicked entity is not in Entities, and that value
                  // becomes the saved index for later keys.
                  int entityModelIndex = infoModel.Entities.IndexOf(entityModel);

                  if (KeyboardHelpers.IsControlDown())
                  {
                    // Invert selection for single entity name via mouse click
                    selection.Add(entityModel.Key);
                    operation = entityModel.IsSelected ? SelectionOperation.RemoveSelection : SelectionOperation.AddSelection;
                    infoModel.LastEntitySelectionIndex = entityModelIndex;
                  }
                  else if (KeyboardHelpers.IsShiftDown())
                  {
                    // Shift-click selects the inclusive range between the saved index and the
                    // clicked entity as a new selection, and keeps the saved index as the anchor.
                    // For example, saved index 1 and a click on 3 select entities 1, 2 and 3. With
                    // nothing selected yet, it behaves like a plain click.
                    if (infoModel.Entities.Any(ent => ent.IsSelected))
                    {
                      int lastIndex = infoModel.LastEntitySelectionIndex;
                      int startIndex = Math.Min(lastIndex, entityModelIndex);
                      int endIndex = Math.Max(lastIndex, entityModelIndex);
                      selection.AddRange(infoModel.Entities.Where((ent, idx) => idx >= startIndex && idx <= endIndex).Select(ent => ent.Key));
                    }
                    else
                    {
                      // Simple selection for single entity name via mouse click
                      selection.Add(entityModel.Key);
                      infoModel.LastEntitySelectionIndex = entityModelIndex;
                    }
                  }
                  else
                  {
                    // Simple selection for single entity name via mouse click
                    selection.Add(entityModel.Key);
                    infoModel.LastEntitySelectionIndex = entityModelIndex;
                  }

                  viewModel.UpdateSubSelection(infoModel, selection, operation);
                }
              }

              // This checks the same DataContext as the name block; the list's Tag decides which
              // block acts, so each click runs at most one of them.
              if (contentPresenter.DataContext is CommunityEntityInfoModel typeEntityModel)
              {
                if (visualParent.Tag is string typeTag && typeTag == EntityTypeSelectionTag)
                {
                  SelectionOperation operation = SelectionOperation.NewSelection;
                  List<(TableId, long)> selection = [];
                  int typeEntityIndex = infoModel.Entities.IndexOf(typeEntityModel);

                  if (KeyboardHelpers.IsControlDown())
                  {
                    // Invert selection for group of entity names with the same type via mouse click
                    operation = typeEntityModel.IsSelected ? SelectionOperation.RemoveSelection : SelectionOperation.AddSelection;
                    foreach (CommunityEntityInfoModel item in infoModel.AllEntities)
                    {
                      if (item.TypeName == typeEntityModel.TypeName)
                      {
                        selection.Add(item.Key);
                      }
                    }
                    infoModel.LastEntityTypeSelectionIndex = typeEntityIndex;
                  }
                  else if (KeyboardHelpers.IsShiftDown())
                  {
                    // Shift-click collects the distinct TypeNames of the entities between the
                    // saved type index and the clicked one, then selects every entity in
                    // AllEntities with any of those types. For example, a range with types A, B, A
                    // selects all entities of type A or B.
                    if (infoModel.Entities.Any(ent => ent.IsTypeSelected))
                    {
                      int lastIndex = infoModel.LastEntityTypeSelectionIndex;
                      int startIndex = Math.Min(lastIndex, typeEntityIndex);
                      int endIndex = Math.Max(lastIndex, typeEntityIndex);
                      var types = infoModel.Entities.Where((ent, idx) => idx >= startIndex && idx <= endIndex).Select(ent => ent.TypeName).Distinct().ToList();
                      foreach (CommunityEntityInfoModel communityEntityInfoModel in infoModel.AllEntities)
                      {
                        if (types.Contains(communityEntityInfoModel.TypeName))
                        {
                          selection.Add(communityEntityInfoModel.Key);
                        }
                      }
                    }
                    else
                    {
                      // Simple selection for group of entity names with the same type via mouse click
                      foreach (CommunityEntityInfoModel communityEntityInfoModel in infoModel.AllEntities)
                      {
                        if (communityEntityInfoModel.TypeName == typeEntityModel.TypeName)
                        {
                          selection.Add(communityEntityInfoModel.Key);
                        }
                      }
                      infoModel.LastEntityTypeSelectionIndex = typeEntityIndex;
                    }
                  }
                  else
                  {
                    // Simple selection for group of entity names with the same type via mouse click
                    foreach (CommunityEntityInfoModel communityEntityInfoModel in infoModel.AllEntities)
                    {
                      if (communityEntityInfoModel.TypeName == typeEntityModel.TypeName)
                      {
                        selection.Add(communityEntityInfoModel.Key);
                      }
                    }
                    infoModel.LastEntityTypeSelectionIndex = typeEntityIndex;
                  }

                  viewModel.UpdateSubSelection(infoModel, selection, operation);
                }
              }
            }
          }
        }
      }

      #endregion
#nullable restore
    }
  }

  /// <summary>
  /// While a drag started by a plain click is active, each move over a different row makes that row
  /// current and replaces the selection with the inclusive range from the anchor row to it. Moves
  /// over entity lists or ToggleButtons, or while ShowAllRecords is false, are ignored.
  /// </summary>
  private static void DataGrid_PreviewMouseMove(object sender, MouseEventArgs e)
  {
    var visualParent = ((DependencyObject)e.OriginalSource).FindVisualParent<ItemsControl>();
    var toggleButtonParent = ((DependencyObject)e.OriginalSource).FindVisualParent<ToggleButton>();
    if (!(visualParent?.Tag is string tag && (tag == EntitySelectionTag || tag == EntityTypeSelectionTag)))
    {
      if (toggleButtonParent is null)
      {
        if (sender is DataGrid dataGrid)
        {
          if (dataGrid.DataContext is ISupportAdvancedSelection viewModel)
          {
            if (viewModel.ShowAllRecords)
            {
              if (viewModel.IsDraggingSelection)
              {
                // Rebuilt on each move, so the range always reflects the current AllItems.
                var visibleItems = viewModel.AllItems.OfType<ISupportItemIndex>().ToList();
                object rowItem = null;
                var rowIndex = 0;
                var columnIndex = 0;
                if (e.OriginalSource is DependencyObject dependencyObject &&
                    dependencyObject.FindVisualParent<DataGridRowHeader>() is { } dataGridRowHeader)
                {
                  // Mouse was moved over row header
                  if (dataGridRowHeader.FindVisualParent<DataGridRow>() is not null)
                  {
                    rowItem = dataGridRowHeader.DataContext;
                    if (rowItem is ISupportItemIndex selectableItem)
                    {
                      rowIndex = selectableItem.Index - 1;
                    }
                  }
                }
                else
                {
                  // Mouse was moved over data cell
                  if (e.OriginalSource is DependencyObject dependencyObject2 &&
                      dependencyObject2.FindVisualParent<DataGridCell>() is { } cell)
                  {
                    rowItem = cell.DataContext;
                    columnIndex = cell.Column.DisplayIndex;
                    if (rowItem is ISupportItemIndex selectableItem)
                    {
                      rowIndex = selectableItem.Index - 1;
                    }
                  }
                }

                if (rowItem is ISupportSelection)
                {
                  // Moving within the same row does nothing, so the selection is not recomputed on
                  // every pixel of motion.
                  if (viewModel.CurrentRowIndex != rowIndex)
                  {
                    viewModel.CurrentSelectionIndex = (rowIndex, columnIndex);
                    viewModel.CurrentRowIndex = rowIndex;
                    var selection = new List<object>();
                    // The anchor comes from LastSelectionIndex, which mouse down set; only its row
                    // part is used for the range.
                    var (lastRowIndex, lastColumnIndex) = viewModel.LastSelectionIndex;
                    if (lastRowIndex is not null || lastColumnIndex is not null)
                    {
                      int lastIndex = lastRowIndex!.Value;
                      int startIndex = Math.Min(lastIndex, rowIndex);
                      int endIndex = Math.Max(lastIndex, rowIndex);
                      selection.AddRange(
                        visibleItems
                          .Where(c => (c.Index - 1) >= startIndex && (c.Index - 1) <= endIndex)
                          .Select(r => ((ISupportSelection)r).Key));
                      // NewSelection on every move means dragging back toward the anchor drops
                      // rows. For example, with anchor 3, moving to 6 selects 3 to 6, and moving
                      // back to 4 leaves 3 to 4.
                      viewModel.UpdateSelection(selection, SelectionOperation.NewSelection);
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Ends a mouse drag. When a drag position was recorded, its row becomes CurrentRowIndex, so a
  /// later Shift action extends from where the drag stopped. The anchor and current drag position
  /// are then cleared.
  /// </summary>
  private static void DataGrid_PreviewMouseUp(object sender, MouseButtonEventArgs e)
  {
    var visualParent = ((DependencyObject)e.OriginalSource).FindVisualParent<ItemsControl>();
    var toggleButtonParent = ((DependencyObject)e.OriginalSource).FindVisualParent<ToggleButton>();
    if (!(visualParent?.Tag is string tag && (tag == EntitySelectionTag || tag == EntityTypeSelectionTag)))
    {
      if (toggleButtonParent is null)
      {
        if (sender is DataGrid dataGrid)
        {
          if (dataGrid.DataContext is ISupportAdvancedSelection viewModel)
          {
            // CurrentSelectionIndex is set by a plain mouse down and by drag moves, so even a
            // click without any movement commits the clicked row here.
            if (viewModel.CurrentSelectionIndex is { Item1: not null } or { Item2: not null })
            {
              viewModel.CurrentRowIndex = viewModel.CurrentSelectionIndex.Item1!.Value;
            }
            viewModel.IsDraggingSelection = false;
            viewModel.LastSelectionIndex = (null, null);
            viewModel.CurrentSelectionIndex = (null, null);
          }
        }
      }
    }
    // Releasing the button anywhere in the grid ends the drag.
    if (sender is DataGrid releaseGrid && releaseGrid.DataContext is ISupportAdvancedSelection releaseViewModel)
    {
      releaseViewModel.IsDraggingSelection = false;
      releaseViewModel.LastSelectionIndex = (null, null);
      releaseViewModel.CurrentSelectionIndex = (null, null);
    }
  }

  /// <summary>
  /// Searches the visual tree under the root for elements of type T whose DataContext is the target
  /// and brings the first one into view. When no element is bound to the target, nothing happens.
  /// </summary>
  private static void BringSubSelectionIntoView<T>(DependencyObject root, object targetDataContext) where T : DependencyObject
  {
    var children = root.FindVisualChildren<T>((dep) => dep is FrameworkElement element &&
                                                       element.DataContext == targetDataContext);
    if (children.Any())
    {
      (children[0] as FrameworkElement)?.BringIntoView();
    }
  }
}
