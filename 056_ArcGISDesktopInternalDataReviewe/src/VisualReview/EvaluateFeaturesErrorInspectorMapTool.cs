/*
 * A sketch map tool whose static Layer and GeoType, set from outside, decide which editing sketch
 * tool and template it uses. On activation it builds a polygon-sketch template for Layer and makes
 * it current before the base activation runs. Each OnUpdate switches the application to the point,
 * line or polygon sketch tool that matches GeoType and queues creation of a matching template on
 * the worker thread. It enables itself only when the current row template's default tool is the
 * polygon sketch tool, and finishing a sketch is handed straight to the base tool.
 */
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    internal class EvaluateFeaturesErrorInspectorMapTool : SketchTool
    {
        /// <summary>
        /// Shared by every instance and must be set before activation, because StartSketchInternal
        /// reads Layer.Map.
        /// </summary>
        public static MapMember Layer { get; set; }
        /// <summary>
        /// Chooses which sketch tool and template OnUpdate applies; a value other than Point, Line
        /// or Polygon leaves the current tool and template unchanged.
        /// </summary>
        public static SketchGeometryType GeoType { get; set; }
        public EvaluateFeaturesErrorInspectorMapTool()
        {
            try
            {
                // GetResourceStream gives null when the resource is absent, so the
                // null-conditional yields a null stream and the check below skips building the
                // cursor.
                using (Stream cursorStream = System.Windows.Application.GetResourceStream(new Uri("/ArcGIS.Desktop.DataReviewer;component/Cursors/FlagMissing.cur", UriKind.Relative))?.Stream)
                {
                    if (cursorStream != null)
                        Cursor = new Cursor(cursorStream);
                }
            }
            catch
            {
                //"No cursor"
            }

            // Reached when the resource was missing or loading it threw; the arrow cursor is used
            // instead.
            if (Cursor is null)
            {
                Cursor = Cursors.Arrow;
            }

            // Makes the tool sketch with the current editing template, which StartSketchInternal
            // and OnUpdate set.
            UsesCurrentTemplate = true;

        }

        /// <summary>
        /// Creates a template for Layer whose default tool is the polygon sketch tool, activates
        /// that tool, then makes the template current for Layer's map; each step awaits the one
        /// before it.
        /// </summary>
        public async Task StartSketchInternal()
        {
            var polygonTemplate = await EditingModuleInternal.TemplateManager.CreateTemplateAsync(
               Layer, "esri_editing_SketchPolygonTool", string.Empty, null,
               "esri_editing_SketchPolygonTool", Array.Empty<string>(), Array.Empty<string>());

            await polygonTemplate.ActivateDefaultToolAsync();
            await EditingModuleInternal.TemplateManager.SetCurrentTemplateAsync(
                polygonTemplate, Layer.Map, true);
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            // The tool starts each update disabled, and only the template check at the end can
            // enable it.
            Enabled = false;
            // Checking CurrentTool first means the tool is requested only while a different tool
            // is active, not again on every update.
            if (GeoType == SketchGeometryType.Point && FrameworkApplication.CurrentTool != "esri_editing_SketchPointTool")
            {
                FrameworkApplication.SetCurrentToolAsync("esri_editing_SketchPointTool");
                FrameworkApplication.CurrentTool = "esri_editing_SketchPointTool";
            }
            if (GeoType == SketchGeometryType.Line && FrameworkApplication.CurrentTool != "esri_editing_SketchLineTool")
            {
                FrameworkApplication.SetCurrentToolAsync("esri_editing_SketchLineTool");
                FrameworkApplication.CurrentTool = "esri_editing_SketchLineTool";
            }
            if (GeoType == SketchGeometryType.Polygon && FrameworkApplication.CurrentTool != "esri_editing_SketchPolygonTool")
            {
                FrameworkApplication.SetCurrentToolAsync("esri_editing_SketchPolygonTool");
                FrameworkApplication.CurrentTool = "esri_editing_SketchPolygonTool";
            }

            // The template work is queued on the worker thread and not awaited, so the Enabled
            // check below reads whichever template is current before this work finishes.
            QueuedTask.Run(async () =>
            {
                if (GeoType == SketchGeometryType.Point)
                {
                    var polygonTemplate = await EditingModuleInternal.TemplateManager.CreateTemplateAsync(
                        Layer, "esri_editing_SketchPointTool", string.Empty, null,
                        "esri_editing_SketchPointTool", Array.Empty<string>(), Array.Empty<string>());

                    await polygonTemplate.ActivateDefaultToolAsync();
                    await EditingModuleInternal.TemplateManager.SetCurrentTemplateAsync(
                        polygonTemplate, MapView.Active?.Map, true);

                }

                if (GeoType == SketchGeometryType.Line)
                {
                    var polygonTemplate = await EditingModuleInternal.TemplateManager.CreateTemplateAsync(
                        Layer, "esri_editing_SketchLineTool", string.Empty, null,
                        "esri_editing_SketchLineTool", Array.Empty<string>(), Array.Empty<string>());

                    await polygonTemplate.ActivateDefaultToolAsync();
                    await EditingModuleInternal.TemplateManager.SetCurrentTemplateAsync(
                        polygonTemplate, MapView.Active?.Map, true);
                }

                if (GeoType == SketchGeometryType.Polygon)
                {
                    var polygonTemplate = await EditingModuleInternal.TemplateManager.CreateTemplateAsync(
                        Layer, "esri_editing_SketchPolygonTool", string.Empty, null,
                        "esri_editing_SketchPolygonTool", Array.Empty<string>(), Array.Empty<string>());

                    await polygonTemplate.ActivateDefaultToolAsync();
                    await EditingModuleInternal.TemplateManager.SetCurrentTemplateAsync(
                        polygonTemplate, MapView.Active?.Map, true);
                }
            });

            // When no template is current, or it is not a row template, the tool stays disabled.
            var temp = EditingTemplate.Current as EditingRowTemplate;
            if (temp is null)
            {
                Enabled = false;
                return;
            }
            // Even when GeoType is Point or Line, the tool is enabled only if the current
            // template's default tool is the polygon sketch tool.
            if (temp.DefaultToolID == "esri_editing_SketchPolygonTool")
                Enabled = true;
        }
        protected override async Task OnActivateImpl(bool hasMapViewChanged)
        {
            // The template must be current before the base activation starts the sketch.
            await StartSketchInternal();
            await base.OnActivateImpl(hasMapViewChanged);
        }
        protected override async Task<bool> OnFinishSketch(
            ArcGIS.Core.Geometry.Geometry geometry, Dictionary<string, object> attributes)
        {
            bool result = await base.OnFinishSketch(geometry, attributes);

            return result;
        }
    }
}
