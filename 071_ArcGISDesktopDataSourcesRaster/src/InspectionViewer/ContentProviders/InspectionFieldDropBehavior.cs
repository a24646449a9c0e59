/*
 * Lets an element bound to an inspection field accept a dragged field and reorder the current
 * schema's field list. DragEnter records the accepted data type and creates one adorner on the
 * element; DragOver shows that adorner and reports Move; DragLeave and Drop hide it. Drop finds
 * the dragged and target fields' positions and moves the dragged field to the target's position,
 * with notifications suspended during the move. Each handler marks the event handled and gives up
 * when the DataContext is not a field or the schema has fewer than two fields.
 */
using System;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders
{
    internal class InspectionFieldDropBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Null until the first allowed DragEnter on an element bound to a field; until then
        /// DragOver and Drop ignore the payload.
        /// </summary>
        private Type _dataType;
        /// <summary>
        /// Created once on the first allowed DragEnter and reused afterwards; only hidden, never
        /// recreated.
        /// </summary>
        InspectionFieldAdorner _adorner = null;
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.AllowDrop = true;
            AssociatedObject.DragEnter += AssociatedObject_DragEnter;
            AssociatedObject.DragOver += AssociatedObject_DragOver;           
            AssociatedObject.DragLeave += AssociatedObject_DragLeave;
            AssociatedObject.Drop += AssociatedObject_Drop;
        }

        /// <summary>
        /// The adorner is hidden before the permission check, so the marker disappears even when
        /// the drop is refused.
        /// </summary>
        private void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            _adorner?.Remove();

            if (!DnDOperationAllowed())
            {
                e.Handled = true;
                return;
            }

            if (_dataType != null && e.Data.GetDataPresent(_dataType))
            {
                var source = e.Data.GetData(_dataType) as InspectionFeatureAttribute;
                if (source != null)
                {
                    var target = this.AssociatedObject.DataContext as InspectionFeatureAttribute;
                    if (target != null)
                    {
                        try
                        {
                            var schema = InspectionController.Instance.GetCurrentInspectionSchema();
                            if (schema?.InspectionFields != null)
                            {
                                // The move happens only when the field list is an
                                // ObservableCollection that also implements
                                // ISuspendableObservableCollection; otherwise the drop does
                                // nothing.
                                var fields = schema.InspectionFields as System.Collections.ObjectModel.ObservableCollection<InspectionFeatureAttribute>;
                                if(fields != null)
                                {
                                    var coll = fields as ISuspendableObservableCollection;
                                    if(coll != null)
                                    {
                                        coll.IsNotificationSuspended = true;
                                        var sourceIdx =  IndexOf(source);
                                        var targetIdx =  IndexOf(target);
                                        // ObservableCollection.Move removes at the first index and
                                        // inserts at the second. Example: [A, B, C] with A dropped
                                        // on C gives indexes 0 and 2, and the result is [B, C, A].
                                        // Exceptions from the lookup or the move are caught, and
                                        // the drop is still marked handled.
                                        fields.Move(sourceIdx, targetIdx);
                                        coll.IsNotificationSuspended = false;
                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }

            e.Handled = true;
        }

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

        private void AssociatedObject_DragLeave(object sender, DragEventArgs e)
        {
            _adorner?.Remove();

            e.Handled = true;
        }

        /// <summary>
        /// Returns -1 when the list is missing, empty or lacks the field; otherwise the index comes
        /// from the list's own IndexOf.
        /// </summary>
        private int IndexOf(InspectionFeatureAttribute attr)
        {
            var inspFields = InspectionController.Instance.GetCurrentInspectionSchema().InspectionFields;
            if (inspFields == null || !inspFields.Any())
                return -1;
            else
                return inspFields.IndexOf(attr);
        }

        private void AssociatedObject_DragOver(object sender, DragEventArgs e)
        {
            if (!DnDOperationAllowed())
            {
                e.Handled = true;
                return;
            }

            if (_dataType != null && e.Data.GetDataPresent(_dataType))
            {
                // Starts as None, so the cursor shows Move only when the target is a field, the
                // move is allowed and the adorner exists.
                e.Effects = DragDropEffects.None;

                if (this.AssociatedObject.DataContext is InspectionFeatureAttribute)
                {
                    if (DnDOperationAllowed() && _adorner != null)
                    {
                        e.Effects = DragDropEffects.Move;
                        
                        _adorner.Update();
                    }
                }
            }

            e.Handled = true;
        }

        private void AssociatedObject_DragEnter(object sender, DragEventArgs e)
        {
            if (!DnDOperationAllowed())
            {
                e.Handled = true;
                return;
            }
            // The accepted type is fixed only on the first allowed enter over an element whose
            // DataContext is a field.
            if(_dataType == null && this.AssociatedObject.DataContext is InspectionFeatureAttribute)
            {
                _dataType = typeof(InspectionFeatureAttribute);
            }

            if (_adorner == null)
            {
                // The adorner goes on the element that raised the event, so the marker is drawn on
                // the drop target's left edge.
                _adorner = new InspectionFieldAdorner(sender as UIElement);
            }

            e.Handled = true;
        }
    }
}
