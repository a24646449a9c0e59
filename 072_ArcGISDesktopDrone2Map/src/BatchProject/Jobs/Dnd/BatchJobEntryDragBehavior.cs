using ArcGIS.Desktop.Drone2Map.BatchProject.Jobs.Model;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Drone2Map.BatchProject.Jobs.Dnd {
    /// <summary>
    /// Drag behavior for batch job entries that supports drag and drop reordering
    /// </summary>
    /// <remarks>
    /// <para>
    /// This behavior enables drag-and-drop functionality for batch job entries in the Drone2Map
    /// batch processing interface. It handles the drag initiation logic when a user presses
    /// and drags a batch job entry.
    /// </para>
    /// <para>
    /// The behavior automatically:
    /// </para>
    /// <para>• Detects mouse down events on the associated UI element</para>
    /// <para>• Initiates drag-and-drop operations when mouse leaves the element while down</para>
    /// <para>• Prevents drag operations on running jobs to maintain processing integrity</para>
    /// <para>• Only allows dragging when multiple jobs are present (meaningful reordering)</para>
    /// <para>• Creates data objects for drag operations with proper type information</para>
    /// </remarks>
    public class BatchJobEntryDragBehavior
        : Behavior<FrameworkElement> {

        /// <summary>
        /// Tracks whether the mouse button is currently pressed down on the associated element
        /// </summary>
        private bool isMouseDown;

        /// <summary>
        /// Attaches event handlers to the associated UI element
        /// </summary>
        protected override void OnAttached() {
            base.OnAttached();

            // Only the left button is tracked, so a right-button press followed by leaving the
            // element never starts a drag.
            AssociatedObject.MouseLeftButtonDown += AssociatedObject_MouseLeftButtonDown;
            AssociatedObject.MouseLeftButtonUp += AssociatedObject_MouseLeftButtonUp;
            // Leaving the element while the button is held is what starts a drag; there is no
            // drag-distance threshold, so a press followed by any exit counts.
            AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
        }

        /// <summary>
        /// Handles mouse leave events to initiate drag operations
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">Event data containing mouse position and other information</param>
        /// <remarks>
        /// This method is called when the mouse leaves the associated element while the
        /// mouse button is still pressed. It attempts to initiate a drag-and-drop operation
        /// if conditions are met:
        /// </remarks>
        /// <para>• Drag operation is allowed (job is not running, multiple jobs exist)</para>
        /// <para>• Mouse button was previously pressed on this element</para>
        /// <para>• Data context is a valid BatchProcessingProjectJob</para>
        /// <para>• Job is not currently running</para>
        /// 
        /// <para>
        /// If the drag is not allowed, the event is handled and no drag operation begins.
        /// </para>
        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e) {

            // The checks are run before the pressed state is examined, and this early return clears
            // isMouseDown itself, so leaving an entry that is running or alone in the scheduler
            // still needs a fresh press before a later drag.
            if (!this.DnDOperationAllowed()) {
                e.Handled = true;
                isMouseDown = false;
                return;
            }

            if (isMouseDown) {
                // The data context is read again at the moment of leaving rather than captured at
                // mouse down, so a job that started running after the press is not dragged.
                BatchProcessingProjectJob draggable
                    = AssociatedObject?.DataContext as BatchProcessingProjectJob;

                if (draggable is not null && !draggable.IsRunning) {
                    // The job must also implement IDraggable; a BatchProcessingProjectJob without
                    // it is silently not dragged.
                    IDraggable source = draggable as IDraggable;
                    if (source != null) {
                        var data = new DataObject();
                        // The payload is stored under the type reported by the job itself, and the
                        // drop side reads it only under the type its target reports, so both must
                        // report the same type for a drop to be accepted.
                        data.SetData(source.DataType, AssociatedObject.DataContext);
                        // DoDragDrop blocks until the drop or cancel finishes, so the reset below
                        // runs only after the whole drag is over.
                        DragDrop.DoDragDrop(AssociatedObject, data, DragDropEffects.Move);
                    }
                }
            }
            // Cleared after every exit that passes the checks, so re-entering and leaving again
            // needs a fresh press to start another drag.
            isMouseDown = false;
        }

        /// <summary>
        /// Determines if drag-and-drop operations are allowed for the current context
        /// </summary>
        /// <returns>
        /// True if drag operation is allowed, false otherwise
        /// </returns>
        /// <remarks>
        /// This method validates that drag operations are appropriate based on:
        /// </remarks>
        /// <para>• Associated object data context is a BatchProcessingProjectJob</para>
        /// <para>• The job is not currently running (preventing modification of active jobs)</para>
        /// <para>• Multiple jobs exist in the scheduler (meaningful drag operation)</para>
        /// 
        /// <para>
        /// Drag operations are only allowed for non-running jobs when there are multiple
        /// jobs to reorder between. This prevents confusing drag operations with single
        /// jobs and protects running jobs from modification.
        /// </para>
        private bool DnDOperationAllowed() {
            BatchProcessingProjectJob draggable
                = AssociatedObject?.DataContext as BatchProcessingProjectJob;

            // Jobs.Count counts every job in the scheduler, including running ones, so one running
            // job plus one queued job still passes the count check.
            return draggable is not null
                && !draggable.IsRunning
                && BatchProjectJobScheduler.Instance.Jobs.Count > 1;
        }

        /// <summary>
        /// Handles mouse left button up events to cancel drag initiation
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">Event data containing mouse position and button state</param>
        /// <remarks>
        /// This method is called when the user releases the mouse button over the associated
        /// element. It resets the mouse down state to prevent accidental drag initiation
        /// if the user clicks and releases without dragging.
        /// </remarks>
        private void AssociatedObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // Releasing over the element without leaving it first cancels the pending drag, so a
            // plain click never starts one.
            isMouseDown = false;
        }

        /// <summary>
        /// Handles mouse left button down events to enable drag detection
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">Event data containing mouse position and button state</param>
        /// <remarks>
        /// This method is called when the user presses the left mouse button on the associated
        /// element. It sets the mouse down state to enable drag detection when the mouse
        /// subsequently leaves the element while the button is still pressed.
        /// </remarks>
        private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            isMouseDown = true;
        }
    }
}
