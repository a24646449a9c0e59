/*
 * Extension methods for surface layers that replace one renderer, switch two application states to
 * match a layer's current renderers or LAS display resolution, and choose a linear Z unit. Both
 * renderer-update methods take one of two paths. If the layer has a symbology content provider and
 * the application is not in test mode, they build a before item and an after item and run them
 * through the provider as one operation. Otherwise they rewrite the renderer array and push it
 * straight to the module. The Z-unit helpers fall back in a chain that ends at meters.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Analyst3D.Symbology;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Core.HelperDataTypes;
using ArcGIS.Desktop.Internal.Mapping.LocationServices;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping.Search;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using LASStretchStatsType = ArcGIS.Desktop.Analyst3D.LASStretchStatsTypeNames;

namespace ArcGIS.Desktop.Analyst3D
{
    internal static class SurfaceLayerExtensions
    {
        #region Extension methods for SurfaceLayer Class
        /// <summary>
        /// Returns without doing anything for layers that do not implement IInternalSurfaceLayer.
        /// rendererIndex must be a valid position in UnmodifiedRenderers, because both paths index
        /// it directly.
        /// </summary>
        internal static async Task UpdateRenderer(this SurfaceLayer surfaceLayer, int rendererIndex, CIMTinRenderer updatedRenderer)
        {
            if (surfaceLayer is not IInternalSurfaceLayer internalSurfaceLayer)
            {
                return;
            }

            var symbologyProvider = surfaceLayer.GetLayerSymbologyContentProvider();
            // The provider path wraps the current stored payload and the new payload in a
            // SurfaceLayerSymbolizerUpdateOperation, so the provider applies the change rather
            // than this method writing it.
            if (symbologyProvider is not null && !ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
            {
                var updateItem = new SurfaceLayerSymbolizerUpdateItem()
                {
                    SymbolizerIndex = rendererIndex,
                    SymbolizerPayload = internalSurfaceLayer.UnmodifiedRenderers[rendererIndex],
                };
                updateItem.SymbologyDockPaneViewModelType =
                  symbologyProvider.SymbolizerBase is SymbolizerAdvancedViewModel ? "Advanced" : "Basic";
                var updatedItem = new SurfaceLayerSymbolizerUpdateItem()
                {
                    SymbolizerIndex = rendererIndex,
                    SymbolizerPayload = await updatedRenderer.ToBinaryAsync()
                };
                updatedItem.SymbologyDockPaneViewModelType = updateItem.SymbologyDockPaneViewModelType;
                var op = new SurfaceLayerSymbolizerUpdateOperation(surfaceLayer, updateItem, updatedItem);
                await symbologyProvider.DoOperation(op);
            }
            else
            {
                // ToArray makes a new array, so replacing one element does not touch the layer's
                // collection until the whole array is handed to UpdateSurfaceLayerRenderersAsync.
                // A null collection throws instead of updating.
                var items = internalSurfaceLayer.UnmodifiedRenderers?.ToArray() ?? throw new Exception("Renderers are not loaded.");
                items[rendererIndex] = await updatedRenderer.ToBinaryAsync();
                await Analyst3DModule.UpdateSurfaceLayerRenderersAsync(surfaceLayer, items);
            }
        }

        /// <summary>
        /// Works like UpdateRenderer, but also attaches symbol XML lists to the operation items.
        /// Only the provider path uses oldSymbols and newSymbols; the direct-write path ignores
        /// both.
        /// </summary>
        internal static async Task UpdateRendererInternal(this SurfaceLayer surfaceLayer, int rendererIndex, CIMTinRenderer updatedRenderer, List<string> oldSymbols, List<string> newSymbols)
        {
            if (surfaceLayer is not IInternalSurfaceLayer internalSurfaceLayer)
            {
                return;
            }

            var symbologyProvider = surfaceLayer.GetLayerSymbologyContentProvider();
            if (symbologyProvider is not null && !ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
            {
                var updateItem = new SurfaceLayerSymbolizerUpdateItem()
                {
                    SymbolizerIndex = rendererIndex,
                    SymbolizerPayload = internalSurfaceLayer.UnmodifiedRenderers[rendererIndex],
                };
                updateItem.SymbologyDockPaneViewModelType =
                  symbologyProvider.SymbolizerBase is SymbolizerAdvancedViewModel ? "Advanced" : "Basic";
                // The old symbols go with the unmodified payload and the new symbols with the
                // replacement, so each item carries the symbols that match its own renderer.
                updateItem.SymbolsXML = oldSymbols;
                var updatedItem = new SurfaceLayerSymbolizerUpdateItem()
                {
                    SymbolizerIndex = rendererIndex,
                    SymbolizerPayload = await updatedRenderer.ToBinaryAsync()
                };
                updatedItem.SymbologyDockPaneViewModelType = updateItem.SymbologyDockPaneViewModelType;
                updatedItem.SymbolsXML = newSymbols;
                var op = new SurfaceLayerSymbolizerUpdateOperation(surfaceLayer, updateItem, updatedItem);
                await symbologyProvider.DoOperation(op);
            }
            else
            {
                var items = internalSurfaceLayer.UnmodifiedRenderers?.ToArray() ?? throw new Exception("Renderers are not loaded.");
                items[rendererIndex] = await updatedRenderer.ToBinaryAsync();
                await Analyst3DModule.UpdateSurfaceLayerRenderersAsync(surfaceLayer, items);
            }
        }

        /// <summary>
        /// Applies only to LasDatasetLayer. Every condition below must hold: a LAS CIM definition,
        /// a non-blank URI, a project ID of zero or more and an active map view whose viewer ID is
        /// zero or more. If any fails, the state stays as it was.
        /// </summary>
        internal static async Task Update2DFullResolutionActivatedState(this SurfaceLayer surfaceLayer)
        {
            if (surfaceLayer is not LasDatasetLayer)
            {
                return;
            }

            if (await ((IInternalLayer)surfaceLayer).QueryCIMDefinitionAsync() is CIMLASDatasetLayer cimLasDatasetLayer
              && !string.IsNullOrWhiteSpace(surfaceLayer.URI)
              && Project.Current?.GetID() is int projectId
              && projectId >= 0
              && Analyst3DModule.MappingInternal.ActiveMapView?.ViewerID is int viewerId
              && viewerId >= 0)
            {
                var serializedDefinition = await Util.SerializeCIMObjectAsync(cimLasDatasetLayer);
                // A blank serialized definition leaves the state unchanged rather than
                // deactivating it.
                if (string.IsNullOrWhiteSpace(serializedDefinition))
                {
                    return;
                }

                // A returned resolution of 1 or more activates the full-resolution state. For
                // example, 0 deactivates it.
                if (await Analyst3DModule.InternalQuerySurfaceLayerResolutionWithLayerDefinition(projectId, surfaceLayer.URI, viewerId, serializedDefinition) >= 1)
                {
                    FrameworkApplication.State.Activate("esri_analyst3D_las2DFullResolutionActivatedState");
                }
                else
                {
                    FrameworkApplication.State.Deactivate("esri_analyst3D_las2DFullResolutionActivatedState");
                }
            }
        }

        internal static async Task UpdateElevationRendererActivatedState(this SurfaceLayer surfaceLayer)
        {
            if (surfaceLayer is not IInternalSurfaceLayer mercSurfaceLayer)
            {
                return;
            }

            // Prefers the renderers the layer already holds and fetches them asynchronously only
            // when that property is null. If both are null, the method returns and leaves the
            // state unchanged.
            var renderers = mercSurfaceLayer.Renderers?.ToList() ?? await surfaceLayer.GetRenderersAsync();

            var hasRendererThatCanBeReclassified = false;
            if (renderers is null)
            {
                return;
            }
            foreach (var renderer in renderers)
            {
                if (renderer is CIMTinColorRampRenderer colorRampRenderer)
                {
                    // A color ramp renderer qualifies only with the PickGround, EditSurface or
                    // Dirty cursor type. Any other cursor type moves on to the next renderer.
                    if (colorRampRenderer.CursorType != TerrainDrawCursorType.PickGround
                        && colorRampRenderer.CursorType != TerrainDrawCursorType.EditSurface
                        && colorRampRenderer.CursorType != TerrainDrawCursorType.Dirty)
                    {
                        continue;
                    }
                    hasRendererThatCanBeReclassified = true;
                    break;
                }

                if (renderer is CIMLASStretchRenderer stretchRenderer)
                {
                    var stretchSource = stretchRenderer.StretchSourceInput;
                    // A LAS stretch renderer qualifies only when it stretches on elevation using
                    // current-display or global statistics.
                    if (stretchSource.StretchAttribute is LASStretchAttribute.Elevation
                        && (stretchSource.StatsType is LASStretchStatsType.CurrentDisplay or LASStretchStatsType.GlobalStats))
                    {
                        hasRendererThatCanBeReclassified = true;
                        break;
                    }
                }
            }

            // The loop stops at the first qualifying renderer. An empty list, or one with no
            // qualifying renderer, deactivates the state.
            if (hasRendererThatCanBeReclassified)
            {
                FrameworkApplication.State.Activate("esri_analyst3D_surfaceLayerElevationRendererActivatedState");
            }
            else
            {
                FrameworkApplication.State.Deactivate("esri_analyst3D_surfaceLayerElevationRendererActivatedState");
            }
        }

        internal static LinearUnit GetAssumedZUnit(this SpatialReference spatialReference)
        {
            // Uses the Z unit if it is linear, then the horizontal unit if it is linear, and
            // otherwise meters. For example, a geographic reference with no Z unit has an angular
            // unit, so the result is meters. A null reference also gives meters.
            return spatialReference?.ZUnit as LinearUnit ?? spatialReference?.Unit as LinearUnit ?? LinearUnit.Meters;
        }

        internal static LinearUnit GetAssumedZUnit(this Layer surfaceLayer)
        {
            // A layer with no spatial reference yields meters.
            return surfaceLayer.GetSpatialReference()?.GetAssumedZUnit() ?? LinearUnit.Meters;
        }

        internal static LinearUnit GetLayerPropertiesDefinedZUnit(this Layer surfaceLayer)
        {
            // A vertical unit set in the layer's 3D properties overrides the spatial reference,
            // but only when that unit is linear. A missing or non-linear unit falls back to the
            // spatial-reference chain.
            var layerProperties3DVerticalUnits = surfaceLayer.GetDefinition().Layer3DProperties?.VerticalUnit as LinearUnit;
            if (layerProperties3DVerticalUnits is null)
            {
                return surfaceLayer.GetAssumedZUnit();
            }

            return layerProperties3DVerticalUnits;
        }

        #endregion

    }
}
