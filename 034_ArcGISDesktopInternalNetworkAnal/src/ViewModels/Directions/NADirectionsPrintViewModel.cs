/*
 * Lays out route directions in a WPF FlowDocument sized to the print dialog's printable area. That
 * document is written to a temporary XPS file, which is reopened read-only. Its fixed document
 * sequence then goes either to a modal preview window or to the printer. _RenderDocument records
 * the temp path and open package in fields, and cleanup closes and deletes them after the preview
 * closes or printing ends. Both entry points write exceptions to the trace log and do not rethrow.
 * One PrintDialog is shared, so layout follows its current queue and ticket.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Directions;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Directions
{
    internal sealed class NADirectionsPrintViewModel : ViewModelBase
    {
        /// <summary>
        /// The shared dialog supplies the page size, print queue and ticket for both preview and
        /// printing.
        /// </summary>
        private readonly PrintDialog _printDialog = new PrintDialog { SelectedPagesEnabled = false };
        /// <summary>
        /// Styles and templates are looked up here by key. Because they are cast with "as", a
        /// missing or mistyped entry yields null instead of throwing.
        /// </summary>
        private readonly ResourceDictionary _sharedTemplates = new ResourceDictionary { Source = new Uri("/ArcGIS.Desktop.NetworkAnalysis.Transportation;component/Views/shared_templates.xaml", UriKind.Relative) };
        /// <summary>
        /// Set by _RenderDocument and released by cleanup; these fields refer to the most recent
        /// render.
        /// </summary>
        private string _tempFilePath;
        private XpsDocument _xpsDoc;

        public NADirectionsPrintViewModel() { }

        /// <summary>
        ///  Show a print preview dialog to show how the directions will results if printed
        /// </summary>
        /// <param name="routes"></param>
        public void ShowPrintPreviewDialog(IReadOnlyList<NADirectionsRouteViewModel> routes)
        {
            try
            {
                // The window is 1.1 times the printable width; for example, 816 becomes 897.6
                // device-independent units.
                var previewDialog = new NADirectionsPrintPreviewView
                                    {
                                        Width = _printDialog.PrintableAreaWidth * 1.1,
                                        Owner = Application.Current.MainWindow
                                    };
                previewDialog.fixedDocumentView.Document = _RenderDocument(routes);
                previewDialog.ShowDialog();
                // The displayed pages are read from the open XPS package, so it is released only
                // after the modal preview returns.
                cleanup();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        ///  Show a print dialog and print route directions
        /// </summary>
        /// <param name="routes"></param>
        public void ShowPrintDialog(IReadOnlyList<NADirectionsRouteViewModel> routes)
        {
            try
            {
                // Nothing is rendered when the user cancels, that is, when ShowDialog returns
                // false or null.
                if (_printDialog.ShowDialog() == true)
                {
                    var document = _RenderDocument(routes);
                    try
                    {
                        _printDialog.PrintDocument(document.DocumentPaginator, "NA Directions");
                    }
                    finally
                    {
                        // The finally block releases the temp file even when printing throws; the
                        // exception still reaches the outer catch.
                        cleanup();
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Render XPS document using the flow document containing route directions
        /// </summary>
        public FixedDocumentSequence _RenderDocument(IReadOnlyList<NADirectionsRouteViewModel> routes)
        {
            var flowDoc = _GetFlowDocument(routes);

            //Wait for rendering operations to complete before generating the XPS
            Application.Current.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(delegate
                                                                                        {
                                                                                        }));
            // The package is written under a random temp file name and closed before being
            // reopened for reading. This ensures the returned sequence reads a completed file.
            _tempFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var xpsDocument = new XpsDocument(_tempFilePath, FileAccess.Write);
            var idoc = flowDoc as IDocumentPaginatorSource;

            // The writer paginates the flow document into fixed pages using the page size set in
            // _GetFlowDocument.
            XpsDocument.CreateXpsDocumentWriter(xpsDocument).Write(idoc.DocumentPaginator);
            xpsDocument.Close();

            // The read-only package is kept open in a field because the returned sequence depends
            // on it until cleanup closes it.
            _xpsDoc = new XpsDocument(_tempFilePath, FileAccess.Read);
            return _xpsDoc.GetFixedDocumentSequence();
        }

        /// <summary>
        ///  Construct a flow document containing route directions to be sent to print dialog
        /// </summary>
        /// <returns>FlowDocument</returns>
        private FlowDocument _GetFlowDocument(IReadOnlyList<NADirectionsRouteViewModel> routes)
        {
            //specify certain print capabilities (page height, width, margins)
            var capabilities =
  _printDialog.PrintQueue
    .GetPrintCapabilities(_printDialog.PrintTicket);

            //create a flow doc and set print capabilities from print dialog
            var flowDoc = new FlowDocument
                          {
                              PageWidth = _printDialog.PrintableAreaWidth,
                              PageHeight = _printDialog.PrintableAreaHeight,
                              PagePadding = new Thickness(capabilities.PageImageableArea.OriginWidth + 25, capabilities.PageImageableArea.OriginHeight + 25, capabilities.PageImageableArea.OriginWidth + 25, capabilities.PageImageableArea.OriginHeight + 25),
                              ColumnGap = 0,
                              ColumnWidth = capabilities.PageImageableArea.ExtentWidth,
                              FlowDirection = FrameworkApplication.FlowDirection
                          };

            //For each route
            foreach (var routeViewModel in routes)
            {
                //Add title
                var title = new TextBlock
                {
                    Text = $"{NADirectionsViewRes.RouteCaption} {routeViewModel.Name}",
                    Style = _sharedTemplates["RouteTitlePrintStyle"] as Style
                };
                flowDoc.Blocks.Add(new BlockUIContainer(title));

                // Routes without loaded directions are loaded synchronously by blocking on the
                // task. GetResult rethrows the original exception, which reaches the callers'
                // catch.
                if (routeViewModel.Directions == null)
                {
                    routeViewModel.LoadDirections().GetAwaiter().GetResult();
                        //Load the Directions before rendering them
                }

                //Add the routeDirection to flow doc using itemtemplate (ManeuverItemPrintTemplate)
                foreach (var directionItem in routeViewModel.Directions)
                {
                    // Each maneuver is drawn by the print template, which binds to the item
                    // through DataContext.
                    var directionItemControl = new ContentControl { DataContext = directionItem, Template =  _sharedTemplates["ManeuverItemPrintTemplate"] as ControlTemplate};
                    
                    var uiBlockDirection = new BlockUIContainer {Child = directionItemControl};
                    flowDoc.Blocks.Add(uiBlockDirection);
                }

                //Add Summary Info
                var summaryItemControl = new ContentControl { DataContext = routeViewModel, Template = _sharedTemplates["SummaryItemPrintTemplate"] as ControlTemplate};
                // The summary template binds to the route view model itself and follows that
                // route's maneuvers.
                var uiBlockSummary = new BlockUIContainer { Child = summaryItemControl };
                flowDoc.Blocks.Add(uiBlockSummary);
            }
            // Each route contributes a title, its maneuvers and a summary, in route order. Page
            // padding is the printer's imageable-area origin plus 25 on each side; for example, an
            // origin of 12 gives 37.
            return flowDoc;
        }

        private void cleanup()
        {
            // The package is closed before the delete because it holds the file open; _xpsDoc is
            // null if nothing was ever rendered.
            _xpsDoc?.Close();

            if (_tempFilePath != null && File.Exists(_tempFilePath))
            {
                File.Delete(_tempFilePath);
            }
        }
    }
}
