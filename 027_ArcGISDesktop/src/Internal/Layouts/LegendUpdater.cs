/*
 * Removes references to layers that are about to be removed from every legend in every layout of
 * the current project. OnRemovingLayers compares each legend's items and its excluded-layer list
 * against the URIs of the removed layers. It writes back only the lists that shrank, through
 * Layout.DoBulkUpdateAsync with the delete-legend-layer operation name. The updates are awaited
 * one after another, so legends are changed in order, layout by layout. Connect and Disconnect add
 * and drop the single layers-removing subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Layouts
{
    class LegendUpdater
    {
        internal LegendUpdater()
        {
        }

        #region Update information

        internal void Connect()
        {
            LayersRemovingEvent.Subscribe(OnRemovingLayers);
        }

        internal void Disconnect()
        {
            LayersRemovingEvent.Unsubscribe(OnRemovingLayers);
        }

        /// <summary>
        /// Returns a Task so the removing event can await the legend edits; it returns early when
        /// no project is open or the event carries no layer list.
        /// </summary>
        private async Task OnRemovingLayers(LayersRemovingEventArgs obj)
        {
            if (Project.Current == null)
                return;
            if (obj.Layers == null)
                return;

            foreach (var layout in LayoutsModule.Layouts)
            {
                // OfType keeps only Legend instances from the layout's flattened element list.
                var legends = layout.GetFlattenedElements().OfType<Legend>();
                if (legends != null && legends.Any())
                {
                    //pro puts the removed layer's, if any, into the exlcuded layers
                    //list as well. A legend can have layer infos in the excluded layers list.
                    //These don't exist in the Legend.Items when Elements.CIM are examined.
                    foreach (var legend in legends)
                    {
                        // Legends whose CIM element is not a CIMLegend, or has no Items array, are
                        // skipped entirely, including their excluded-layer list.
                        if (legend.CIMElement is CIMLegend cimLegend && cimLegend.Items != null)
                        {
                            var newItems = new List<CIMLegendItem>();
                            foreach (var item in cimLegend.Items)
                            {
                                // Items are matched by layer URI. Example: items for layers A, B
                                // and C, with B removed, give newItems A and C.
                                if (!obj.Layers.Any(l => item.Layer == l.URI))
                                    newItems.Add(item);
                            }
                            // newItems is a subset of Items, so a smaller count means at least one
                            // item matched a removed layer; in the example 3 differs from 2 and
                            // the update runs.
                            if (cimLegend.Items.Length != newItems.Count)
                            {
                                // The update targets this legend by name and replaces the Items
                                // array inside the callback, with the filtered list captured from
                                // the loop.
                                await Layout.DoBulkUpdateAsync(layout, new[] { legend.Name }, true,
                                    Properties.Resources.OperationDeleteLegendLayer, (cimElement, i) =>
                                    {
                                        ((cimElement as CIMLegend)).Items = newItems.ToArray();
                                    });
                            }
                            // Exclusion entries for removed layers are dropped and applied with a
                            // bulk update when at least one was removed.
                            if (cimLegend.ExcludedLayers != null)
                            {
                                // Built the same way as newItems, so one legend can receive two
                                // separate bulk updates: one for items and one for exclusions.
                                List<string> newExcludeds = new List<string>();
                                foreach (var excluded in cimLegend.ExcludedLayers)
                                {
                                    if (!obj.Layers.Any(l => excluded == l.URI))
                                        newExcludeds.Add(excluded);
                                }
                                if (cimLegend.ExcludedLayers.Length != newExcludeds.Count)
                                {
                                    await Layout.DoBulkUpdateAsync(layout, new[] { legend.Name }, true,
                                        Properties.Resources.OperationDeleteLegendLayer, (cimElement, i) =>
                                        {
                                            ((cimElement as CIMLegend)).ExcludedLayers = newExcludeds.ToArray();
                                        });
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
