using ArcGIS.Desktop.Drone2Map.BatchProject.Jobs.Model;
using Microsoft.Xaml.Behaviors;
using System;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.BatchProject.Jobs.Dnd {
    /// <summary>
    /// Drop behavior for batch job entries that supports drag and drop reordering
    /// </summary>
    /// <remarks>
    /// <para>
    /// This behavior enables drop operations for batch job entries in the Drone2Map
    /// batch processing interface. It handles drag enter, drag over, drag leave, and
    /// drop events to provide visual feedback and complete reordering operations.
    /// </para>
    /// <para>
    /// The behavior automatically:
    /// </para>
    /// <para>• Detects compatible data types during drag operations</para>
    /// <para>• Shows visual adorners indicating drop position</para>
    /// <para>• Validates drop operations based on job state and context</para>
    /// <para>• Prevents drops on running jobs to maintain processing integrity</para>
    /// <para>• Only allows drops when multiple jobs exist (meaningful reordering)</para>
    /// </remarks>
    public class BatchJobEntryDropBehavior
        : Behavior<FrameworkElement> {

        /// <summary>
        /// The data type that this behavior can accept for drop operations
        /// </summary>
        private Type _dataType;

        /// <summary>
        /// Visual adorner that shows drop indicators during drag operations
        /// </summary>
        private BatchJobEntryAdorner _adorner;

        /// <summary>
        /// Attaches event handlers to the associated UI element
        /// </summary>
        protected override void OnAttached() {
            base.OnAttached();

            // Without AllowDrop set, WPF raises none of the drag events below for this element.
            this.AssociatedObject.AllowDrop = true;
            this.AssociatedObject.DragEnter += AssociatedObject_DragEnter;
            this.AssociatedObject.DragOver += AssociatedObject_DragOver;
            this.AssociatedObject.DragLeave += AssociatedObject_DragLeave;
            this.AssociatedObject.Drop += AssociatedObject_Drop;
        }

        /// <summary>
        /// Handles drop events to complete drag-and-drop operations
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">Drag event data containing drop information</param>
        /// <remarks>
        /// This method is called when an item is dropped onto the associated element.
        /// It completes the drag-and-drop operation by:
        /// 
        /// • Removing any visual adorners
        /// • Validating that the drop operation is allowed
        /// • Extracting the dragged data and calling the drop handler
        /// • Safely handling any exceptions during the drop process
        /// 
        /// The method ensures safe drop operations by:
        /// • Checking data type compatibility
        /// • Validating job state and multiple job requirements
        /// • Implementing defensive exception handling
        /// </remarks>
        private void AssociatedObject_Drop(object sender, DragEventArgs e) {

            // Removed before the checks so that a drop rejected below still clears the indicator
            // left by DragOver.
            _adorner?.Remove();

            if (!this.DnDOperationAllowed()) {
                e.Handled = true;
                return;
            }

            // _dataType is set only by an accepted DragEnter; if it is still null, the drop is
            // ignored but still marked handled.
            if (_dataType != null && e.Data.GetDataPresent(_dataType)) {
                IDroppable target = this.AssociatedObject.DataContext as IDroppable;
                if (target != null) {
                    try {
                        object data = e.Data.GetData(_dataType);
                        // The index -1 passed here matches the one given to CanDrop in DragOver;
                        // no explicit position is taken from the mouse.
                        target.Drop(data, -1);
                    } catch {}
                }
            }
            // Marked handled even when nothing was dropped, so parent elements never receive this
            // drop.
            e.Handled = true;
        }

        /// <summary>
        /// Determines if drag-and-drop operations are allowed for the current context
        /// </summary>
        /// <returns>
        /// True if drop operation is allowed, false otherwise
        /// </returns>
        /// <remarks>
        /// This method validates that drop operations are appropriate based on:
        /// 
        /// • Associated object data context is a BatchProcessingProjectJob
        /// • The job is not currently running (preventing modification of active jobs)
        /// • Multiple jobs exist in the scheduler (meaningful drop operation)
        /// 
        /// Drop operations are only allowed for non-running jobs when there are multiple
        /// jobs to reorder between. This prevents confusing drop operations with single
        /// jobs and protects running jobs from modification.
        /// </remarks>
        private bool DnDOperationAllowed() {
            BatchProcessingProjectJob draggable
                = AssociatedObject?.DataContext as BatchProcessingProjectJob;

            // These are the same conditions as in the drag behavior, applied to the entry under
            // the cursor, so an entry that is running or alone in the scheduler is not a valid
            // drop target.
            return draggable is not null
                && !draggable.IsRunning 
                && BatchProjectJobScheduler.Instance.Jobs.Count > 1;
        }

        /// <summary>
        /// Handles drag leave events to remove visual feedback
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">Event data containing drag information</param>
        /// <remarks>
        /// This method is called when a drag operation leaves the associated element.
        /// It removes any visual adorners that were displayed during the drag operation
        /// and marks the event as handled.
        /// </remarks>
        private void AssociatedObject_DragLeave(object sender, DragEventArgs e) {
            _adorner?.Remove();
            e.Handled = true;
        }

        /// <summary>
        /// Handles drag over events to provide visual feedback and validate drop operations
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">Drag event data containing position and effect information</param>
        /// <remarks>
        /// This method is called continuously while a drag operation is over the associated element.
        /// It provides comprehensive visual feedback and validation:
        /// 
        /// • Validates that drop operations are allowed for the current context
        /// • Checks data type compatibility before allowing drop
        /// • Calls the drop target's CanDrop method for business logic validation
        /// • Updates adorner position to show whether drop will be above or below valid target
        /// • Provides visual feedback through adorner positioning
        /// 
        /// The method ensures proper user feedback by:
        /// • Setting appropriate drop effects (None or Move)
        /// • Positioning adorner to indicate drop location
        /// • Handling null cases gracefully
        /// </remarks>
        private void AssociatedObject_DragOver(object sender, DragEventArgs e) {

            // On this early return Effects is set to None, so the cursor shows the drop as
            // blocked.
            if (!this.DnDOperationAllowed()) {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            if (_dataType != null && e.Data.GetDataPresent(_dataType)) {
                // Starts as None so every later rejection, including a failing CanDrop or a
                // missing adorner, shows the no-drop cursor.
                e.Effects = DragDropEffects.None;
                IDroppable target = this.AssociatedObject.DataContext as IDroppable;
                IDraggable dragged = e.Data.GetData(_dataType) as IDraggable;
                if (target != null && target.CanDrop(dragged, -1) && _adorner != null) {
                    e.Effects = DragDropEffects.Move;

                    // show adorner above or below the target entry
                    int? draggedIndex = dragged?.Index;
                    int targetIndex = target.Index;
                    // The adorner goes on the side facing the dragged item's original place: for
                    // example, an item from index 3 over index 1 shows Bottom, and from 0 over 2
                    // shows Top. When the indices are equal, the adorner also keeps its previous
                    // position.
                    if (draggedIndex > targetIndex) {
                        _adorner.Position = TocLayerAdornerPosition.Bottom;
                    } else if (draggedIndex < targetIndex) {
                        _adorner.Position = TocLayerAdornerPosition.Top;
                    }
                    _adorner.Update();
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Handles drag enter events to initialize drag-and-drop operations
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">Drag event data containing drag operation information</param>
        /// <remarks>
        /// This method is called when a drag operation first enters the associated element.
        /// It performs drag-and-drop initialization by:
        /// 
        /// • Validating that the drag operation is allowed
        /// • Determining the data type that can be accepted
        /// • Creating the visual adorner for drop feedback
        /// 
        /// The method ensures proper initialization by:
        /// • Getting data type from the drop target if not already set
        /// • Creating adorner with proper UI element reference
        /// • Handling null cases gracefully
        /// </remarks>
        private void AssociatedObject_DragEnter(object sender, DragEventArgs e) {
            
            if (!this.DnDOperationAllowed()) {
                e.Handled = true;
                return;
            }

            // The type is taken once and cached; a later change of DataContext on this element
            // does not update it.
            if (_dataType == null) {
                IDroppable target = this.AssociatedObject.DataContext as IDroppable;
                if (target != null) {
                    _dataType = target.DataType;
                }
            }

            // The adorner is created once and then reused; DragLeave and Drop only remove it, and
            // Update is expected to show it again.
            if (_adorner == null) {
                // The sender is the element the handler was attached to, which is
                // AssociatedObject.
                UIElement uiElement = sender as UIElement;
                _adorner = new BatchJobEntryAdorner(uiElement);
            }

            e.Handled = true;
        }
    }
}
