using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalSceneCreation;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
    /// <summary>
    /// This class defines the helper functions for surface layer symbology
    /// </summary>
    public static partial class SurfaceLayerSymbolizerHelper
    {

        /// <summary>
        /// Shows the symbol picker for the surface layer
        /// </summary>
        /// <param name="selectedLegendClass">The selected legend class</param>
        /// <param name="symbolizerVmBase">The symbolizer view model</param>
        public static async Task ShowSymbolPickerForSurfaceLayerAsync(this SymbolizerViewModelBase symbolizerVmBase, LegendClass selectedLegendClass)
        {
            // Every failure below, including the explicit throws, is caught and only traced, so
            // callers always see the task complete normally and get no error.
            try
            {
                if (selectedLegendClass == null)
                    throw new Exception("ShowSymbolPickerForSurfaceLayerAsync : legend class is null");

                // A legend class whose symbol cannot be edited returns quietly, before the view
                // model or layer are checked.
                if (!selectedLegendClass.CanEditSymbol)
                    return;

                var symbolType = ((IInternalLegendClass)selectedLegendClass).SymbolType;
                if (string.IsNullOrEmpty(symbolType))
                    throw new Exception("ShowSymbolPickerForSurfaceLayerAsync : symbolType is null");

                // The initial value is never used as is: each listed symbol type sets it again,
                // and any other type returns before the picker opens.
                StyleItemType itemType = StyleItemType.PointSymbol;
                switch (symbolType)
                {
                    case "Point":
                        itemType = StyleItemType.PointSymbol;
                        break;
                    case "Line":
                        itemType = StyleItemType.LineSymbol;
                        break;
                    case "Polygon":
                        itemType = StyleItemType.PolygonSymbol;
                        break;
                    case "Text":
                        itemType = StyleItemType.TextSymbol;
                        break;
                    // Symbol types other than Point, Line, Polygon and Text end the call without a
                    // trace, while an empty type throws and is traced.
                    default:
                        return;
                }

                // This check comes after the legend checks, so a null view model with a
                // non-editable class or an unlisted symbol type returns untraced.
                if (symbolizerVmBase == null)
                    throw new Exception("ShowSymbolPickerForSurfaceLayerAsync : symbolizerVmBase is null");

                if (symbolizerVmBase.SelectedLayer is not SurfaceLayer selectedSurfaceLayer)
                    throw new Exception("ShowSymbolPickerForSurfaceLayerAsync Initialize failed");

                var contentProvider = SurfaceLayerRendererUtils.GetLayerSymbologyContentProvider(selectedSurfaceLayer);
                if (contentProvider == null)
                    throw new Exception("ShowSymbolPickerForSurfaceLayerAsync : GetLayerSymbologyContentProvider returned null");

                // The renderers only have to be non-null here; the array is not used after this
                // check.
                var rendererArray = await selectedSurfaceLayer.GetRenderersAsync();
                if (rendererArray == null)
                    throw new Exception("ShowSymbolPickerForSurfaceLayerAsync : symbolizers are null");

                // The symbol is read for the chosen group and class of this layer in the current
                // project and map.
                string symbolXML = await Analyst3DModule.MappingInternal.QueryLayerSymbolAsync(Project.Current.GetID(), selectedSurfaceLayer.Map.URI, selectedSurfaceLayer.URI, selectedLegendClass.GroupIndex, selectedLegendClass.ClassIndex, -1, RendererTarget.MapMember, Progressor.None);
                if (string.IsNullOrEmpty(symbolXML))
                    throw new Exception("ShowSymbolPickerForSurfaceLayerAsync : symbolXML is null");

                // The picker page takes a list, so the single symbol is wrapped as a one-item
                // list.
                List<string> symbolXMLList = new() { symbolXML };

                // Show picker page
                await contentProvider.ShowSymbolPickerPage(symbolizerVmBase, itemType, selectedSurfaceLayer.Map.DefaultViewingMode, symbolXMLList);

                // This runs only after the picker page has finished, so the selection is reset to
                // the class that was edited.
                symbolizerVmBase.ResetSelectedLegendClass(selectedLegendClass);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");
            }
        }

        /// <summary>
        /// Queries TinRenderer that have the given type
        /// </summary>
        /// <typeparam name="T">The type of renderer to query</typeparam>
        /// <param name="rendererArray">The renderer array to query from</param>
        public static T QueryTinRendererFromType<T>(this IReadOnlyList<CIMTinRenderer> rendererArray) where T : CIMTinRenderer
        {
            // OfType also matches subclasses of T, so the first derived renderer counts as a
            // match; returns null when none match.
            return rendererArray.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Queries TinRenderer that have the given type
        /// </summary>
        /// <param name="rendererArray">The renderer array to query from</param>
        /// <param name="rendererType">The type of renderer to query</param>
        public static CIMTinRenderer QueryTinRendererFromType(this IReadOnlyList<CIMTinRenderer> rendererArray, Type rendererType)
        {
            // Only an exact type match counts here, unlike the generic overload, so subclasses of
            // rendererType are skipped; returns null when none match.
            return rendererArray.FirstOrDefault(r => r.GetType() == rendererType);
        }

        /// <summary>
        /// Gets the first renderer and index of the renderer that have the given type
        /// </summary>
        /// <typeparam name="T">The type of renderer to get</typeparam>
        /// <param name="surfaceLayer">The surface layer to get renderer from</param>
        public static async Task<(T, int)> GetFirstRendererAndIndexOfType<T>(this SurfaceLayer surfaceLayer) where T : CIMTinRenderer
        {
            // Each call reads the renderers from the layer again instead of using a cached array.
            var rendererArray = await surfaceLayer.GetRenderersAsync();
            var renderer = QueryTinRendererFromType<T>(rendererArray, out int index);
            return (renderer, index);
        }

        /// <summary>
        /// Gets the first renderer that have the given type
        /// </summary>
        /// <typeparam name="T">The type of renderer to get</typeparam>
        /// <param name="surfaceLayer">The surface layer to get renderer from</param>
        public static async Task<T> GetFirstRendererOfType<T>(this SurfaceLayer surfaceLayer) where T : CIMTinRenderer
        {
            var rendererArray = await surfaceLayer.GetRenderersAsync();
            // Returns null when the layer has no renderer of type T.
            var renderer = QueryTinRendererFromType<T>(rendererArray);
            return renderer;
        }
    }
}
