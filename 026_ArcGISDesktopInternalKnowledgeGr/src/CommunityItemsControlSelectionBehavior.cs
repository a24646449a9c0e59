namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ArcGIS.Desktop.Internal.Framework.Controls;

    /// <summary>
    /// ItemsControl Selecting Behavior for handling multi-select with mouse clicks
    /// </summary>
    internal static class CommunityItemsControlSelectionBehavior
    {
        #region Private Members
        //the tag in the entity info template for selection
        private const string EntitySelectionTag = "EntitySelection";
        //the tag in the entity info template for type selection
        private const string EntityTypeSelectionTag = "EntityTypeSelection";

        /// <summary>
        /// This attached property defaults to false, so clicks are handled only where a view sets
        /// it to true.
        /// </summary>
        private static readonly DependencyProperty IsEnabledProperty;
        #endregion

        /// <summary>
        /// The property is registered here so its changed callback can hook mouse handling when a
        /// view sets IsEnabled in XAML.
        /// </summary>
        static CommunityItemsControlSelectionBehavior()
        {
            // Register attached dependency property
            IsEnabledProperty =
                DependencyProperty.RegisterAttached("IsEnabled", typeof(bool),
                    typeof(CommunityItemsControlSelectionBehavior),
                    new PropertyMetadata(false, OnIsEnabledPropertyChanged));
        }

        /// <summary>
        /// Setter for attached dependency property
        /// </summary>
        /// <param name="dp"></param>
        internal static void SetIsEnabled(DependencyObject dp, bool value)
        {
            dp.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// Getter for attached dependency property
        /// </summary>
        /// <param name="dp"></param>
        internal static bool GetIsEnabled(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// Property changed callback for enabling the itemsControl
        /// </summary>
        private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            // Only ItemsControl targets are wired. On any other element the property has no
            // effect.
            if (dp is ItemsControl control)
            {
                if (e.NewValue is bool isEnabled)
                {
                    if (isEnabled)
                    {
                        // The preview (tunnelling) event runs before child controls handle the
                        // click. The handler never sets Handled, so the child controls still
                        // receive the click.
                        control.PreviewMouseLeftButtonDown += ItemsControl_PreviewMouseDown;
                    }
                    else
                    {
                        // Setting the property to false detaches the handler. Setting it to true
                        // more than once would attach it more than once.
                        control.PreviewMouseLeftButtonDown -= ItemsControl_PreviewMouseDown;
                    }
                }
            }
        }

        /// <summary>
        /// Mouse Down event handler for an ItemsControl in the Community panel
        /// </summary>
        /// <param name="sender">The ItemsControl.</param>
        /// <param name="e">The EventArgs.</param>
        private static void ItemsControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Get view model
            var proFlexGrid = Utilities.VisualLogicalTreeHelper.FindVisualParent<ProFlexGrid>(sender as DependencyObject);
            if (proFlexGrid != null)
            {
                // Selection state lives on CommunityViewModel. Without it there is nowhere to send
                // the picked keys, so the click is left alone.
                if (proFlexGrid.DataContext is not CommunityViewModel viewModel)
                    return;

                //Sender is the ItemsControl
                if (sender is ItemsControl itemsControl)
                {
                    //Get items control datacontext CommunityInfoModel
                    if (itemsControl.DataContext is CommunityInfoModel commInfoModel)
                    {
                        // ------ Did the mouse click originate from an Entity or Entity Type
                        // Get the clicked element
                        var contentPresenter = Utilities.VisualLogicalTreeHelper.FindVisualParent<ContentPresenter>(e.OriginalSource as DependencyObject);
                        if (contentPresenter != null)
                        {
                            // -- Entity
                            if (contentPresenter.DataContext is CommunityEntityInfoModel entity)
                            {
                                if (itemsControl.Tag is string tag &&
                                    tag == EntitySelectionTag)
                                {
                                    // Shift and plain clicks keep NewSelection, so the picked keys
                                    // replace the current sub-selection. Only Ctrl changes the
                                    // operation.
                                    SelectionOperation operation = SelectionOperation.NewSelection;
                                    // Keys are (TableId, long) pairs, which is the form
                                    // UpdateSubSelection takes.
                                    var selectedEntities = new List<(TableId, long)>();

                                    // ---- Get the entity index
                                    var entityIndex = commInfoModel.Entities.IndexOf(entity);

                                    // Ctrl is checked before Shift, so Ctrl+Shift acts as a Ctrl
                                    // toggle.
                                    if (KeyboardHelpers.IsControlDown())
                                    {
                                        // User ctrl-clicked on a single Entity - toggle its selection
                                        selectedEntities.Add(entity.Key);
                                        // Ctrl-click decides add or remove from the clicked
                                        // entity's current IsSelected state, so the same click
                                        // pattern toggles it on and then off again.
                                        operation = entity.IsSelected ? SelectionOperation.RemoveFromSelection : SelectionOperation.AddToSelection;

                                        // Update CommunityInfoModel.LastEntitySelectionIndex
                                        commInfoModel.LastEntitySelectionIndex = entityIndex;
                                    }
                                    else if (KeyboardHelpers.IsShiftDown())
                                    {
                                        // User clicked on a single non-selected Entity - with one or more Entities already selected
                                        if (commInfoModel.Entities.Any(ent => ent.IsSelected))
                                        {
                                            // -- User is selecting over an entity slice or across different entity slices for a given entity type

                                            // ---- Get Starting and Ending Indices
                                            (int startIndex, int endIndex) = (Math.Min(commInfoModel.LastEntitySelectionIndex, entityIndex), Math.Max(commInfoModel.LastEntitySelectionIndex, entityIndex));

                                            // ---- Select All Entities between the slice indices
                                            selectedEntities.AddRange(commInfoModel.Entities.Where((ent, idx) => idx >= startIndex && idx <= endIndex).Select(ent => ent.Key));

                                            // ---- Do not update CommunityInfoModel.LastEntitySelectionIndex - users might want to select additional items surrounding last clicked entity
                                        }
                                        else
                                        {
                                            // User is clicking on a single entity with no selected entities
                                            selectedEntities.Add(entity.Key);

                                            // Update CommunityInfoModel.LastEntitySelectionIndex
                                            commInfoModel.LastEntitySelectionIndex = entityIndex;
                                        }
                                    }
                                    else
                                    {
                                        // User clicked on single entity without pressing Shift or Ctrl
                                        selectedEntities.Add(entity.Key);

                                        // Update CommunityInfoModel.LastEntitySelectionIndex
                                        commInfoModel.LastEntitySelectionIndex = entityIndex;
                                    }

                                    viewModel.UpdateSubSelection(commInfoModel, selectedEntities, operation);

                                    // The return stops the entity-type check below from also
                                    // running. That check matches the same data context type and
                                    // differs only by the control's Tag.
                                    return;
                                }
                            }

                            // -- Entity Type
                            if (contentPresenter.DataContext is CommunityEntityInfoModel entityForType)
                            {
                                if (itemsControl.Tag is string tag &&
                                    tag == EntityTypeSelectionTag)
                                {
                                    SelectionOperation operation = SelectionOperation.NewSelection;
                                    var selectedEntities = new List<(TableId, long)>();

                                    // ---- Get the entity index
                                    var entityIndex = commInfoModel.Entities.IndexOf(entityForType);

                                    if (KeyboardHelpers.IsControlDown())
                                    {
                                        // User ctrl-clicked on a single Entity Type - toggle its selection
                                        operation = entityForType.IsSelected ? SelectionOperation.RemoveFromSelection : SelectionOperation.AddToSelection;

                                        //---- All entities with this type
                                        foreach (var ent in commInfoModel.AllEntities)
                                        {
                                            if (ent.TypeName == entityForType.TypeName)
                                                selectedEntities.Add(ent.Key);
                                        }

                                        // Update CommunityInfoModel.LastEntityTypeSelectionIndex
                                        commInfoModel.LastEntityTypeSelectionIndex = entityIndex;
                                    }
                                    else if (KeyboardHelpers.IsShiftDown())
                                    {
                                        // User clicked on a single non-selected Entity Type - with one or more Entity Types already selected
                                        if (commInfoModel.Entities.Any(ent => ent.IsTypeSelected))
                                        {
                                            // -- User is selecting across different Entity Types

                                            // ---- Get Starting and Ending Indices
                                            (int startIndex, int endIndex) = (Math.Min(commInfoModel.LastEntityTypeSelectionIndex, entityIndex), Math.Max(commInfoModel.LastEntityTypeSelectionIndex, entityIndex));

                                            // ---- Get List of Types Selected via Slicing
                                            var types = commInfoModel.Entities.Where((ent, idx) => idx >= startIndex && idx <= endIndex).Select(ent => ent.TypeName).Distinct().ToList();

                                            // ---- Select all entities of the selected types
                                            foreach (var ent in commInfoModel.AllEntities)
                                            {
                                                if (types.Contains(ent.TypeName))
                                                    selectedEntities.Add(ent.Key);
                                            }
                                        }
                                        else
                                        {
                                            // User is clicking on a single Entity Type with no selected Entity Types
                                            //---- All entities with this type
                                            foreach (var ent in commInfoModel.AllEntities)
                                            {
                                                if (ent.TypeName == entityForType.TypeName)
                                                    selectedEntities.Add(ent.Key);
                                            }

                                            // Update CommunityInfoModel.LastEntityTypeSelectionIndex
                                            commInfoModel.LastEntityTypeSelectionIndex = entityIndex;
                                        }
                                    }
                                    else
                                    {
                                        // User clicked on single Entity Type without pressing Shift or Ctrl
                                        foreach (var ent in commInfoModel.AllEntities)
                                        {
                                            if (ent.TypeName == entityForType.TypeName)
                                                selectedEntities.Add(ent.Key);
                                        }

                                        // Update CommunityInfoModel.LastEntityTypeSelectionIndex
                                        commInfoModel.LastEntityTypeSelectionIndex = entityIndex;
                                    }

                                    // Unlike the entity branch, this call is not followed by a
                                    // return because it is already the last step of the handler.
                                    viewModel.UpdateSubSelection(commInfoModel, selectedEntities, operation);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
