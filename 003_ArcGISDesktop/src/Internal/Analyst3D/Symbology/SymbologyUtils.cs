using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
    /// <summary>
    /// Utility class for common functionality used by the Surface Symbology module.
    /// </summary>
    internal static class SymbologyUtils
    {
        #region Renderer Mode Mapping

        /// <summary>
        /// Converts a SurfaceRendererTarget to its corresponding RendererMode.
        /// </summary>
        /// <param name="surfaceRendererTarget">The surface renderer target to convert.</param>
        /// <returns>The corresponding renderer mode.</returns>
        internal static RendererMode ToRendererMode(this SurfaceRendererTarget surfaceRendererTarget)
        {
            // Any target outside the five known values maps to RendererMode.None rather than
            // throwing.
            return surfaceRendererTarget switch
            {
                SurfaceRendererTarget.Points => RendererMode.Points,
                SurfaceRendererTarget.Contours => RendererMode.Contours,
                SurfaceRendererTarget.Edges => RendererMode.Edges,
                SurfaceRendererTarget.Surface => RendererMode.Surface,
                SurfaceRendererTarget.DirtyArea => RendererMode.DirtyArea,
                _ => RendererMode.None
            };
        }

        /// <summary>
        /// Converts a RendererMode to its corresponding SurfaceRendererTarget.
        /// </summary>
        /// <param name="rendererMode">The renderer mode to convert.</param>
        /// <returns>A tuple containing success status and the corresponding renderer target.</returns>
        internal static (bool Success, SurfaceRendererTarget Target) ToSurfaceRendererTarget(this RendererMode rendererMode)
        {
            // Success is false for None or any unmapped mode, and Target is then -1, which is not
            // a valid target and must not be used.
            return rendererMode switch
            {
                RendererMode.Points => (true, SurfaceRendererTarget.Points),
                RendererMode.Contours => (true, SurfaceRendererTarget.Contours),
                RendererMode.Edges => (true, SurfaceRendererTarget.Edges),
                RendererMode.Surface => (true, SurfaceRendererTarget.Surface),
                RendererMode.DirtyArea => (true, SurfaceRendererTarget.DirtyArea),
                _ => (false, (SurfaceRendererTarget)(-1))
            };
        }

        /// <summary>
        /// Converts a SurfaceRendererTarget to its corresponding RenderingOptionIndex
        /// </summary>
        /// <param name="surfaceRendererTarget">The surface renderer target to convert.</param>
        /// <returns>The corresponding rendering option index.</returns>
        internal static RenderingOptionIndex ToRenderingOptionIndex(this SurfaceRendererTarget surfaceRendererTarget)
        {
            // Unlike ToRendererMode, an unmapped target throws here instead of falling back to a
            // default value.
            return surfaceRendererTarget switch
            {
                SurfaceRendererTarget.Points => RenderingOptionIndex.Points,
                SurfaceRendererTarget.Contours => RenderingOptionIndex.Contours,
                SurfaceRendererTarget.Edges => RenderingOptionIndex.Edges,
                SurfaceRendererTarget.Surface => RenderingOptionIndex.Surface,
                SurfaceRendererTarget.DirtyArea => RenderingOptionIndex.DirtyArea,
                _ => throw new System.ArgumentOutOfRangeException(nameof(surfaceRendererTarget), surfaceRendererTarget, "Invalid SurfaceRendererTarget value.")
            };
        }

        #endregion

        #region Renderer Management Utilities

        /// <summary>
        /// Removes a renderer for a specific SurfaceRendererTarget from the surface layer and updates the symbology pane.
        /// </summary>
        /// <param name="surfaceLayer">The surface layer to remove the renderer from.</param>
        /// <param name="surfaceRendererTarget">The renderer target to remove.</param>
        internal static void RemoveRendererAndUpdateSymbologyPane(SurfaceLayer surfaceLayer, SurfaceRendererTarget surfaceRendererTarget)
        {
            // Ensure this code is not accidentally called from a UI thread (can lead to deadlocks)
            Analyst3DUtilities.EnsureWorkerThread();

            // Check if the renderer exists
            if (!surfaceLayer.GetRenderersAsDictionary().TryGetValue(surfaceRendererTarget, out var rendererToRemove))
            {
                // No renderer to remove
                return;
            }

            // Remove the renderer
            if (RemoveRenderer(surfaceLayer, surfaceRendererTarget, true))
            {
                // Take control of the GUI thread to update the symbology pane
                Application.Current.Dispatcher.Invoke(async () =>
                {
                    // Update symbology contents
                    var symbologyProvider = SurfaceLayerRendererUtils.GetLayerSymbologyContentProvider(surfaceLayer);
                    // The pane is only refreshed when a symbology provider exists and the
                    // application is not in test mode; the layer renderers are already updated
                    // either way.
                    if (symbologyProvider is not null && !FrameworkApplication.TestMode)
                    {
                        // A renderer with no type string is left out of the pane sync, but it has
                        // still been removed from the layer.
                        var rendererTypeId = SurfaceLayerUtils.GetRendererTypeStringFromRenderer(rendererToRemove);
                        if (rendererTypeId is not null)
                        {
                            // The mode comes from the requested target, which matched the removed
                            // renderer in the dictionary lookup.
                            var rendererMode = ToRendererMode(surfaceRendererTarget);
                            // false tells the renderer manager this renderer is being removed; the
                            // add path passes true.
                            symbologyProvider.SyncRendererManager(false, rendererMode, rendererTypeId, rendererToRemove);
                            // State is reset before the pane is redrawn so it is rebuilt from the
                            // updated layer renderers.
                            symbologyProvider.ResetState();
                            await symbologyProvider.ShowSurfaceLayerRenderer(surfaceLayer);
                        }
                    }
                });

                // Only reached when a renderer was actually removed; the early returns leave the
                // project dirty flag untouched.
                Project.Current.SetDirty(true);
            }
        }

        /// <summary>
        /// Removes an existing renderer for a specific <see cref="SurfaceRendererTarget"/>.
        /// </summary>
        /// <param name="surfaceLayer">The Surface layer.</param>
        /// <param name="target">Target type of the renderer.</param>
        /// <param name="shouldRedrawMap">Indicate whether the map should be redrawn.</param>
        internal static bool RemoveRenderer(SurfaceLayer surfaceLayer, SurfaceRendererTarget target, bool shouldRedrawMap)
        {
            // Ensure this code is not accidentally called from a UI thread (can lead to deadlocks)
            Analyst3DUtilities.EnsureWorkerThread();

            // Check if renderer exists
            var originalRenderers = surfaceLayer.GetRenderers();
            // Every renderer with the matching target is removed, not just the first, so
            // duplicates of one target are cleared together.
            var rendererToRemove = originalRenderers.Where(r => r.GetSurfaceRendererTarget() == target).ToList();
            if (rendererToRemove.Count == 0)
            {
                // Returning false lets callers skip the pane refresh and dirty flag when nothing
                // changed.
                return false;
            }

            // The remaining renderers are re-sorted by target sort key, so the layer keeps the
            // same drawing order as AddOrUpdateRendererByTargetType produces; removing one never
            // leaves the rest in their previous arbitrary order.
            var newRenderers = originalRenderers.Except(rendererToRemove).OrderBy(r => r.GetSurfaceRendererTarget().GetSortKey()).ToList();

            // Update the surface layer
            Analyst3DModule.UpdateSurfaceLayerRenderers(surfaceLayer, newRenderers, shouldRedrawMap, eLayerUpdateHint.None);
            // true means the layer renderers were replaced with the filtered list.
            return true;
        }

        /// <summary>
        /// Adds or updates a renderer in a surface layer based on its target type.
        /// </summary>
        /// <param name="surfaceLayer">The surface layer to modify.</param>
        /// <param name="newRenderer">The renderer to add or update.</param>
        /// <param name="shouldRedrawMap">Indicate whether the map should be redrawn.</param>
        /// <param name="updateHint">The layer update hint.</param>
        internal static void AddOrUpdateRendererByTargetType(SurfaceLayer surfaceLayer, CIMTinRenderer newRenderer, bool shouldRedrawMap = true, eLayerUpdateHint updateHint = eLayerUpdateHint.None)
        {
            // Ensure this code is not accidentally called from a UI thread (can lead to deadlocks)
            Analyst3DUtilities.EnsureWorkerThread();

            // Set surface renderer target and renderer mode of new renderer
            var rendererToAddTarget = newRenderer.GetSurfaceRendererTarget();
            // Captured before the dispatcher call so the UI lambda uses the target of the renderer
            // passed in; an unknown target maps to RendererMode.None.
            var rendererModeToAdd = rendererToAddTarget.ToRendererMode();

            // Build renderer dictionary from surface layer with target as key
            var rendererDict = surfaceLayer.GetRenderers().BuildRendererDictionary();

            // Check if an existing renderer of the same target type exists, and if so, replace it
            rendererDict[rendererToAddTarget] = newRenderer;

            // Sort renderer by target type, to ensure display order consistency
            var sortedRenderer = rendererDict.OrderBy(kvp => kvp.Key.GetSortKey()).Select(kvp => kvp.Value).ToList();

            // Update the surface layer
            Analyst3DModule.UpdateSurfaceLayerRenderers(surfaceLayer, sortedRenderer, shouldRedrawMap, updateHint);

            // Dispatcher.Invoke with an async lambda returns once the lambda reaches its first
            // await, so ShowSurfaceLayerRenderer may still be running when the project is marked
            // dirty below.
            Application.Current.Dispatcher.Invoke(async () =>
            {
                // Update symbology content 
                var symbologyProvider = SurfaceLayerRendererUtils.GetLayerSymbologyContentProvider(surfaceLayer);
                // Same guard as the remove path: no provider or test mode means the pane is not
                // touched.
                if (symbologyProvider is not null && !FrameworkApplication.TestMode)
                {
                    var rendererTypeId = SurfaceLayerUtils.GetRendererTypeStringFromRenderer(newRenderer);
                    if (rendererTypeId is not null)
                    {
                        // true tells the renderer manager this renderer is being added or
                        // replaced.
                        symbologyProvider.SyncRendererManager(true, rendererModeToAdd, rendererTypeId, newRenderer);
                        symbologyProvider.ResetState();
                        await symbologyProvider.ShowSurfaceLayerRenderer(surfaceLayer);
                    }
                }
            });

            // Mark the project as dirty so changes will be saved
            Project.Current.SetDirty(true);
        }

        #endregion
    }
}
