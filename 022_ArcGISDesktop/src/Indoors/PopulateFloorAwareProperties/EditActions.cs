/*
 * Fills in floor-aware attributes on features as an edit session runs, choosing the action from
 * the kind of edit in progress. The edit-started handler records the operation in the shared
 * static currentOperations and builds a fresh DefaultIndoorsLayers on FloorAwareProperties. The
 * row-change and split handlers read both to decide what to populate. The completion handler runs
 * last: it rotates the deleted-GUID sets, resets the operation to None and drops the layer lookup.
 * A split is flagged by the pre-split handler, so row-change events raised during the split are
 * skipped and SplitEventAction does that work instead.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Indoors.Utilities;
using ArcGIS.Desktop.Internal.Editing;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Indoors.PopulateFloorAwareProperties
{
    internal class EditActions
    {
        /// <summary>
        /// Shared across all handlers. It is set at edit start, pre-split and row delete, and reset
        /// to None at edit completion.
        /// </summary>
        public static EditOperations currentOperations;

        public static void EditStartedEventAction(EditStartedEventArgs editEventArgs)
        {
            try
            {
                // A new layer lookup is made for every edit session, and completion sets it back
                // to null.
                FloorAwareProperties._defaultIndoorsLayers = new DefaultIndoorsLayers();
                // UI operations other than these three leave currentOperations unchanged, normally
                // None after the previous completion.
                var uiOperation = EditingModuleInternal.ReadUIOperation(editEventArgs.Operation);
                if(uiOperation == UIOperation.CreateFeatures)
                {
                    currentOperations = EditOperations.CreateFeatures;
                }
                else if(uiOperation == UIOperation.PasteFeatures)
                {
                    currentOperations = EditOperations.PasteFeatures;
                }
                else if(uiOperation ==  UIOperation.DuplicateVertical)
                {
                    currentOperations = EditOperations.DuplicateVertical;
                }
            }
            catch {}
        }

        public static void EditCompleteEventAction(EditCompletingEventArgs editEventArgs)
        {
            try
            {
                // A paste empties the record of the previous delete's GUIDs.
                if(currentOperations == EditOperations.PasteFeatures)
                {
                    FloorAwareProperties._lastDeletedGUIDs.Clear();
                }
                // The GUIDs gathered during this delete become the new "last deleted" set. A new
                // empty set then starts collecting for the next delete, so the two fields no
                // longer share one object.
                if(currentOperations == EditOperations.Delete)
                {
                    FloorAwareProperties._lastDeletedGUIDs.Clear();
                    FloorAwareProperties._lastDeletedGUIDs = FloorAwareProperties._deletedGUIDs;
                    FloorAwareProperties._deletedGUIDs = new HashSet<string>();
                }
                // Resetting here means a later edit without a recognised UI operation triggers no
                // create, paste or duplicate action.
                currentOperations = EditOperations.None;
                FloorAwareProperties._defaultIndoorsLayers = null;
            }
            catch { }
        }

        public static void PreSplitEventAction(PreSplitEventArgs splitEventArgs)
        {
            try
            {
                // The guard returns only when a layer lookup exists and reports not floor-aware. A
                // null lookup yields null, which is not equal to false, so execution continues.
                if (FloorAwareProperties._defaultIndoorsLayers?.isFloorAware == false)
                {
                    return;
                }
                // RowChangeEventAction checks this value and ignores row events while the split is
                // in progress.
                currentOperations = EditOperations.Split;
            }
            catch { }
        }

        public static void SplitEventAction(SplitEventArgs splitEventArgs)
        {
            try
            {
                if (FloorAwareProperties._defaultIndoorsLayers?.isFloorAware == false)
                {
                    return;
                }
                Feature createdFeature = splitEventArgs.NewFeature;
                Feature existingFeature = splitEventArgs.ExistingFeature;
                var layer = FloorAwareProperties._defaultIndoorsLayers.GetLayer(existingFeature);
                // Attribute-rule fields are refreshed and insert mode is set before writing to the
                // new half of the split.
                layer.GetTable().UpdateFieldsWithAttributeRule();
                FeatureClassExtensionMethods.SetAttributeRuleToInsert();

                if (FloorAwareProperties._defaultIndoorsLayers.IsFacilityLayer(layer))
                {
                    // IDs are stored as an uppercase GUID wrapped in braces, 38 characters in all.
                    createdFeature.SetFieldByName<string>(FloorAwareProperties._defaultIndoorsLayers._facilityIDField, "{" + Guid.NewGuid().ToString().ToUpper() + "}");
                    // Copied names would collide after a split, so unique NAME and NAME_LONG
                    // values are generated for the new feature.
                    createdFeature.SetFieldByName<string>("NAME", FloorAwareProperties.CreateUniqueUnitName(layer, createdFeature, "NAME"));
                    createdFeature.SetFieldByName<string>("NAME_LONG", FloorAwareProperties.CreateUniqueUnitName(layer, createdFeature, "NAME_LONG"));
                }
                else if (FloorAwareProperties._defaultIndoorsLayers.IsLevelsLayer(layer))
                {
                    createdFeature.SetFieldByName<string>(FloorAwareProperties._defaultIndoorsLayers._levelIDField, "{" + Guid.NewGuid().ToString().ToUpper() + "}");
                    createdFeature.SetFieldByName<string>("NAME", FloorAwareProperties.CreateUniqueUnitName(layer, createdFeature, "NAME"));
                }
                else if (FloorAwareProperties._defaultIndoorsLayers.IsLayerIndoorsPathways(layer))
                {
                    FloorAwareProperties.PopulatePathways(createdFeature, true, true);
                    // The mode switches to update before the original feature is repopulated,
                    // since that row already exists.
                    FeatureClassExtensionMethods.SetAttributeRuleToUpdate();
                    FloorAwareProperties.PopulatePathways(existingFeature, true, false);
                }
                else if (FloorAwareProperties._defaultIndoorsLayers.IsLayerIndoorsTransitions(layer))
                {
                    FloorAwareProperties.PopulateTransitions(createdFeature, true);
                    FeatureClassExtensionMethods.SetAttributeRuleToUpdate();
                    FloorAwareProperties.PopulateTransitions(existingFeature, true);
                }
                else if (FloorAwareProperties._defaultIndoorsLayers.GetFloorField(layer) != null)
                {
                    if(createdFeature != null && createdFeature.GetShape() is Polygon)
                    {
                        // AREA_GROSS takes the polygon's planar area, in the units of its spatial
                        // reference.
                        createdFeature.SetFieldByName<double>("AREA_GROSS", ((Polygon)createdFeature.GetShape()).Area);
                    }
                    // FindField returns -1 when the field is absent, so UNIT_ID and its names are
                    // set only on tables that have it. DETAIL_ID is set regardless.
                    if(createdFeature.FindField("UNIT_ID") != -1)
                    {
                        createdFeature.SetFieldByName<string>("UNIT_ID", "{" + Guid.NewGuid().ToString().ToUpper() + "}");
                        createdFeature.SetFieldByName<string>("NAME", FloorAwareProperties.CreateUniqueUnitName(layer, createdFeature, "NAME"));
                        createdFeature.SetFieldByName<string>("NAME_LONG", FloorAwareProperties.CreateUniqueUnitName(layer, createdFeature, "NAME_LONG"));
                    }
                    createdFeature.SetFieldByName<string>("DETAIL_ID", "{" + Guid.NewGuid().ToString().ToUpper() + "}");
                    if (existingFeature != null && existingFeature.GetShape() is Polygon)
                    {
                        // Only the existing feature's area is recomputed, under update mode. Its
                        // IDs and names stay as they were.
                        FeatureClassExtensionMethods.SetAttributeRuleToUpdate();
                        existingFeature.SetFieldByName<double>("AREA_GROSS", ((Polygon)existingFeature.GetShape()).Area);
                    }
                }
                // Both halves are stored even when no branch matched.
                createdFeature.Store();
                existingFeature.Store();
            }
            catch (Exception ex)
            {
                // Errors here are logged rather than rethrown. The start, completion and pre-split
                // handlers swallow exceptions without logging.
                ArcGIS.Desktop.Internal.Indoors.Logger.Error(ex);
            }
        }

        public static void RowChangeEventAction(RowChangedEventArgs rowChangedEventArgs)
        {
            try
            {
               
                if (FloorAwareProperties._defaultIndoorsLayers?.isFloorAware == false)
                {
                    return;
                }
                // Split edits are handled in SplitEventAction, so row events fired by the split
                // are ignored here.
                if (currentOperations == EditOperations.Split)
                {
                    return;
                }
                // The table's attribute-rule fields are refreshed before any action, so insert and
                // update modes act on current field data.
                rowChangedEventArgs.Row.GetTable().UpdateFieldsWithAttributeRule();

                // Insert
                if (rowChangedEventArgs.EditType == EditType.Create)
                {
         
                        FeatureClassExtensionMethods.SetAttributeRuleToInsert();
                        // A create under any other operation, including None, gets no floor-aware
                        // action.
                        if (currentOperations == EditOperations.PasteFeatures)
                        {
                            FloorAwareProperties.PasteFeatureAction(rowChangedEventArgs.Row as Feature);
                        }
                        else if (currentOperations == EditOperations.CreateFeatures)
                        {
                            FloorAwareProperties.CreateFeatureAction(rowChangedEventArgs.Row as Feature);
                        }
                        else if (currentOperations == EditOperations.DuplicateVertical)
                        {
                            FloorAwareProperties.DuplicateVerticalAction(rowChangedEventArgs.Row as Feature);
                        }
                    
                }
                // Update
                else if (rowChangedEventArgs.EditType == EditType.Change)
                {
                    
                        FeatureClassExtensionMethods.SetAttributeRuleToUpdate();
                        FloorAwareProperties.MoveFeatureAction(rowChangedEventArgs.Row as Feature);
                    
                }
                else if(rowChangedEventArgs.EditType == EditType.Delete)
                {
                    // This marks the operation as a delete, so that completion moves the collected
                    // GUIDs into _lastDeletedGUIDs.
                    currentOperations = EditOperations.Delete;
                    FloorAwareProperties.DeleteFeatureAction(rowChangedEventArgs.Row as Feature);
                }
            }
            catch (Exception ex)
            {
                ArcGIS.Desktop.Internal.Indoors.Logger.Error(ex);
            }
        }
    }
}
