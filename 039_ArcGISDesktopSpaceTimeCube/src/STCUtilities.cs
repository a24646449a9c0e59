using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>Helpers of the cube's commands and controls: the layer chosen in the contents, its charts and its time.</summary>
    internal static partial class STCUtilities
    {
        /// <summary>The layer most recently chosen in the active contents; null without one.</summary>
        public static Layer GetCurrentLayer()
        {
            return SpaceTimeCubeModule.MappingInternal?.ActiveTOC?.MostRecentlySelectedLayer;
        }

        /// <summary>The charts stored in the layer's or table's definition; null for another kind of member or when the definition can't be read.</summary>
        public static async Task<CIMChart[]> GetChartsAsyncSvc(MapMember mapMember)
        {
            try
            {
                if (mapMember is Layer layer)
                    return (await QueuedTask.Run(() => layer.GetDefinition()))?.Charts;
                if (mapMember is StandaloneTable table)
                    return (await QueuedTask.Run(() => table.GetDefinition()))?.Charts;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>Whether a series of the chart shows exactly the given fields, in their order.</summary>
        public static bool CheckSameFields(CIMChart chart, string[] fields)
        {
            return chart?.Series != null && chart.Series.Any(series => series?.Fields != null && series.Fields.SequenceEqual(fields));
        }

        /// <summary>The time display of the layer's map and the time definition of the layer's table (null where there is none).</summary>
        public static Task<(CIMMapTimeDisplay, CIMTimeDataDefinition)> GetTimeReferences(Layer layer)
        {
            return QueuedTask.Run(() =>
            {
                CIMMapTimeDisplay display = layer?.Map?.GetDefinition()?.TimeDisplay;
                CIMTimeDataDefinition definition = (layer?.GetDefinition() as CIMBasicFeatureLayer)?.FeatureTable?.TimeDefinition;
                return (display, definition);
            });
        }

        /// <summary>A new view model for a layer made from the cube layer template, its metadata taken from the template's
        /// parameters (where the module stores it back); null for any other layer.</summary>
        public static Task<SpaceTimeCubeViewModel> GetCurrentCubeVM(FeatureLayer layer)
        {
            return QueuedTask.Run(() =>
            {
                CIMBaseLayer definition = layer?.GetDefinition();
                if (definition?.LayerTemplate == null || definition.LayerTemplate.LayerTemplateId != "spacetimecubelayer")
                    return (SpaceTimeCubeViewModel)null;
                Dictionary<string, string> metadata = (definition.LayerTemplate.Parameters ?? new Dictionary<string, object>())
                    .ToDictionary(parameter => parameter.Key, parameter => parameter.Value?.ToString());
                return new CubeViewModel(layer.URI, metadata, layer.GetFieldDescriptions(), layer.ShapeType);
            });
        }

        /// <summary>Has the geoprocessing pane made now (finding a pane creates it), so that a tool opened next does not race its creation.</summary>
        public static void PreLoadGPPane()
        {
            FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_toolBoxes");
        }
    }
}
