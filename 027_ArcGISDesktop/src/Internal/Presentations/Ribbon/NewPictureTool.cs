/*
 * Places a picture element from a rectangle sketch and refuses images that hit a 20971520-byte
 * limit. When the sketch finishes, a non-SVG image goes through PresentationUtils.CompressImage on
 * a worker thread, while an SVG is only size-checked. FinishSketch then creates the element, and
 * OnInserted records it in LastCreatedElement. Afterwards the compressed file is deleted and the
 * element's picture graphic is pointed back at the path the user chose. SourceUrl is cleared on
 * every exit after the first two checks.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using Element = ArcGIS.Desktop.Layouts.Element;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    internal class NewPictureTool : NewPictureToolBase
    {
        public NewPictureTool() : base(SketchGeometryType.Rectangle, ServiceContracts.LayoutElementType.Picture,
            @"/ArcGIS.Desktop.Resources;component/Cursors/InsertRectangle.cur")
        {
        }

        /// <summary>
        /// Filled in by OnInserted and read after FinishSketch returns. It is reset to null before
        /// and after, so an element from an earlier sketch is never reused.
        /// </summary>
        private Element LastCreatedElement { get; set; }

        private static void ShowSizeLimitWarning()
        {
            var warningIcon = MessageBoxImage.Error;
            // Switches to the select-by-rectangle tool before the message box, so the picture tool
            // is no longer current once the warning shows.
            FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";
            DialogManager.ShowMessageBox(PresentationRes.PictureSizeLimitReached,
                PresentationRes.InsertPicture,
                MessageBoxButton.OK, warningIcon);
        }
        protected override async Task<bool> OnSketchFinished(ArcGIS.Desktop.Internal.Mapping.View.ViewSketchCompleteEventArgs e)
        {
            Element lastCreatedElement;
            GraphicsLayer graphicsLayer;

            string geomStr = e.GeometryString;
            // Only a sketch of the tool's own geometry type is accepted.
            if (_sketchType != e.GeometryType)
                return false;

            if (string.IsNullOrEmpty(SourceUrl))
                return false;

            // The user's path is kept because SourceUrl may be replaced below by the path that
            // compression returns.
            string originalSourceURL = SourceUrl;

            // SVG files skip compression; the test ignores case, so a name ending in ".SVG" also
            // counts.
            bool canCompress = !SourceUrl.EndsWith(".svg", StringComparison.OrdinalIgnoreCase);

            if (canCompress)
            {
                // Compression runs off the calling thread with a limit of 20971520 bytes (20 ×
                // 1024 × 1024). A true second item abandons the insert with a warning.
                var result = await Task.Run(() => PresentationUtils.CompressImage(SourceUrl, 20971520));
                if (result.Item2)
                {
                    ShowSizeLimitWarning();
                    SourceUrl = string.Empty;
                    return false;
                }

                // From here on the element is created from the path the compressor returned.
                SourceUrl = result.Item1;
            }
            else
            {
                // check size of original image
                try
                {
                    var fileInfo = new FileInfo(SourceUrl);

                    // An SVG over the limit is refused: a 21,000,000-byte file fails and a
                    // 20,000,000-byte one passes.
                    if (fileInfo.Length > 20971520)
                    {
                        ShowSizeLimitWarning();
                        SourceUrl = string.Empty;
                        return false;
                    }
                }
                catch (Exception)
                {
                    // Any failure reading the file, such as a missing path, ends the insert
                    // without a warning.
                    SourceUrl = string.Empty;
                    return false;
                }
            }

            LastCreatedElement = null;
            var sketchResult = await FinishSketch(geomStr, e.Attributes);
            try
            {
                if (canCompress)
                {
                    // Only the compressed copy is deleted; for an SVG, SourceUrl is still the
                    // user's file and is left in place.
                    if (File.Exists(SourceUrl))
                        File.Delete(SourceUrl);
                }

                lastCreatedElement = LastCreatedElement;
                // The target graphics layer is taken from the active element view only when its
                // container is a Map. Otherwise the source path is not restored.
                graphicsLayer = (LayoutsModule.ActiveElementView?.ElementContainer as Map)?.TargetGraphicsLayer;
                if (lastCreatedElement != null && graphicsLayer != null)
                {
                    await QueuedTask.Run(() =>
                    {
                        CIMGraphicElement cimGraphicElement = null;
                        // Presentation elements give their CIM definition through the internal
                        // accessor; other elements give it through GetDefinition.
                        if (lastCreatedElement is IPresentationElement)
                        {
                            cimGraphicElement = (lastCreatedElement as IPresentationElement).GetDefinitionInternal() as CIMGraphicElement;
                        }
                        else
                            cimGraphicElement = lastCreatedElement.GetDefinition() as CIMGraphicElement;

                        if (cimGraphicElement?.Graphic is CIMPictureGraphic picGraphic)
                        {
                            // The definition is rewritten with the original path and sent back
                            // through the element service, matched by element name on the layer's
                            // URI.
                            picGraphic.SourceURL = originalSourceURL;
                            LayoutsModule.ElementService.UpdateElements(ArcGIS.Desktop.Core.Project.Current.GetID(),
                      graphicsLayer.URI,
                      new[] { lastCreatedElement.Name },
                      new[] { LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(cimGraphicElement) },
                      0.0, true);
                        }
                    });
                }
            }
            catch (Exception)
            {
            }

            // Errors during cleanup or the update are swallowed, so the sketch result is still
            // returned.
            LastCreatedElement = null;
            SourceUrl = string.Empty;

            return sketchResult;
        }

        internal override void OnInserted(ArcGIS.Desktop.Internal.Mapping.View view, Element element)
        {
            // Records the inserted element so OnSketchFinished can reset its picture source.
            LastCreatedElement = element;
        }
    }
}
