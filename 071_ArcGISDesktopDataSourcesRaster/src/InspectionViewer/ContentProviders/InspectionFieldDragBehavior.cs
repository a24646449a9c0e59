/*
 * Starts a move drag for an element bound to an inspection field. A left press sets isMouseDown
 * and a left release clears it. Leaving the element while the flag is set starts
 * DragDrop.DoDragDrop, with the field stored under its own type as the data key;
 * InspectionFieldDropBehavior reads the field back by that key. Dragging is allowed only when the
 * element's DataContext is a field and the current schema has more than one field.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders
{
    internal class InspectionFieldDragBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Set between a left press and release on the element, so the drag starts only once the
        /// pointer leaves with the button still held.
        /// </summary>
        private bool isMouseDown = false;

        #region Overidden Methods

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.MouseLeftButtonDown += AssociatedObject_MouseLeftButtonDown;
            AssociatedObject.MouseLeftButtonUp += AssociatedObject_MouseLeftButtonUp;
            AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
        }

        #endregion Overidden Methods

        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!DnDOperationAllowed())
            {           
                e.Handled = true;
                return;
            }

            if (isMouseDown)
            {
                // Package the data from the drag source
                if (this.AssociatedObject?.DataContext is InspectionFeatureAttribute)
                {
                    DataObject dragData = new DataObject();
                    dragData.SetData(typeof(InspectionFeatureAttribute), this.AssociatedObject.DataContext);

                    // DoDragDrop does not return until the drag ends, so the flag is cleared only
                    // after the drop or cancel.
                    DragDrop.DoDragDrop(this.AssociatedObject, dragData, DragDropEffects.Move);
                }
            }

            isMouseDown = false;
        }

        /// <summary>
        /// Reordering needs at least two fields. Example: a schema with a single field, or with no
        /// field list, gives false.
        /// </summary>
        private bool DnDOperationAllowed()
        {
            if (AssociatedObject?.DataContext is InspectionFeatureAttribute)
            {
                var schema = InspectionController.Instance.GetCurrentInspectionSchema();
                if (schema?.InspectionFields == null)
                    return false;

                return schema.InspectionFields.Count() > 1;

            }
            return false;
        }

        private void AssociatedObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isMouseDown = false;
        }

        private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isMouseDown = true;
        }
    }
}
