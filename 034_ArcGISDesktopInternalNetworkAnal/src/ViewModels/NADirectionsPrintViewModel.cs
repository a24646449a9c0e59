/*
 * Builds a printable copy of route directions and either shows it in a preview window or sends it
 * to the printer. Both public entry points call _RenderDocument. It first lays out a FlowDocument
 * with a title, one block per maneuver and a summary for each route, then paginates it into an
 * in-memory XPS package and returns that package's fixed document sequence. Page size and margins
 * come from the single PrintDialog field, so a printer or ticket chosen in the print dialog
 * carries into later renders. The stream, package and XPS document live in fields and are replaced
 * on each render.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.IO;
using System.IO.Packaging;
using System.Printing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
    internal sealed class NADirectionsPrintViewModel : ViewModelBase
    {
        #region Constructors

        public NADirectionsPrintViewModel()
        {
        }

        #endregion

        #region Variables

        /// <summary>
        /// SelectedPagesEnabled is false, so the dialog offers no page-selection option. This same
        /// instance also supplies PrintableAreaWidth, PrintableAreaHeight, PrintQueue and
        /// PrintTicket for the layout.
        /// </summary>
        private PrintDialog _printDialog = new PrintDialog { SelectedPagesEnabled = false };
        private MemoryStream _stream;
        private Package _package;
        /// <summary>
        /// Fixed URI under which the current package is registered in PackageStore; each render
        /// unregisters the old package under it before registering the new one.
        /// </summary>
        private Uri _packUri = new Uri("pack://temp.xps");
        private XpsDocument _xpsDoc;
        /// <summary>
        /// Styles and templates for the title, maneuver and summary blocks are looked up here by
        /// key; a resource that is not a Style or ControlTemplate comes back null through the as
        /// cast.
        /// </summary>
        private ResourceDictionary _sharedTemplates = new ResourceDictionary
        {
            Source = new Uri("/ArcGIS.Desktop.NetworkAnalysis.Transportation;component/Views/shared_templates.xaml", UriKind.Relative)
        };

        #endregion

        #region Public Methods

        /// <summary>
        /// Show the print preview and render print document.
        /// </summary>
        public async void ShowPrintPreviewDialog(IReadOnlyList<NADirectionsRouteViewModel> routes)
        {
            // The method is async void, so an escaping exception would not reach the caller;
            // errors from layout or rendering are shown in a message box instead.
            try
            {
                // The window is 10 percent wider than the printable area, so 816 units gives
                // 897.6. It is owned by the main window so it stays above it while modal.
                var printPreviewWindow = new NADirectionsPrintPreviewView()
                    {
                        Width = _printDialog.PrintableAreaWidth * 1.1,
                        Owner = Application.Current.MainWindow
                    };

                var documentViewer = printPreviewWindow.fixedDocumentView;
                // Rendering is awaited before ShowDialog, so the viewer already has its pages when
                // the modal window opens.
                documentViewer.Document = await _RenderDocument(routes);
                printPreviewWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Show the print dialog and print the document.
        /// </summary>
        public async void ShowPrintDialog(IReadOnlyList<NADirectionsRouteViewModel> routes)
        {
            // Rendering starts only after the dialog returns true, so the printer and ticket just
            // chosen drive the page size, and cancelling does no work.
            try
            {
                //Show the print dialog
                if (_printDialog.ShowDialog() == true)
                {
                    //render and print
                    var document = await _RenderDocument(routes);
                    // Prints the XPS paginator produced by the same rendering path as the preview,
                    // not the FlowDocument itself.
                    _printDialog.PrintDocument(document.DocumentPaginator, "NA Directions");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The returned FixedDocumentSequence is backed by the package held in _xpsDoc, so it stays
        /// readable only until the next render closes that package and its stream. The SystemIdle
        /// Invoke blocks until lower-priority dispatcher work such as bindings and template layout
        /// has run, before the content is serialized.
        /// </summary>
        public async System.Threading.Tasks.Task<FixedDocumentSequence> _RenderDocument(IReadOnlyList<NADirectionsRouteViewModel> routes)
        {
            // Perform the document markup in background thread
            FlowDocument document = await _GetFlowDocument(routes);

            // Wait for the document markup to complete
            Application.Current.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(() => { }));

            // Create a new empty xps document for print
            XpsDocument xpsDoc = _GetXpsDocument();
            // The false argument turns batch mode off for the serialization manager.
            XpsSerializationManager rsm = new XpsSerializationManager(new XpsPackagingPolicy(xpsDoc), false);
            // SaveAsXaml writes each paginated page as fixed content; Commit completes the write
            // so GetFixedDocumentSequence can read those pages back.
            rsm.SaveAsXaml(((IDocumentPaginatorSource)document).DocumentPaginator);
            rsm.Commit();

            return xpsDoc.GetFixedDocumentSequence();
        }

        /// <summary>
        /// Lays every route into one flow document in list order: a title, one block per direction
        /// item, then a summary. A route whose Directions are still null is loaded with
        /// LoadDirections first, so maneuvers are fetched the first time a route is printed. An
        /// empty route list gives a document with no blocks.
        /// </summary>
        private async System.Threading.Tasks.Task<FlowDocument> _GetFlowDocument(IReadOnlyList<NADirectionsRouteViewModel> routes)
        {
            // The margins come from the selected queue's imageable origin plus 25 on each side. For
            // example, an origin of 12 gives a padding of 37.
            PrintCapabilities capabilities = _printDialog.PrintQueue.GetPrintCapabilities(_printDialog.PrintTicket);

            // ColumnWidth is pinned to the imageable extent with no column gap; otherwise
            // FlowDocument chooses column widths itself and may split a page into several columns.
            // FlowDirection follows the application, so right-to-left layouts print mirrored.
            var document = new FlowDocument
            {
                PageWidth = _printDialog.PrintableAreaWidth,
                PageHeight = _printDialog.PrintableAreaHeight,
                PagePadding = new Thickness(capabilities.PageImageableArea.OriginWidth + 25,
                                            capabilities.PageImageableArea.OriginHeight + 25,
                                            capabilities.PageImageableArea.OriginWidth + 25,
                                            capabilities.PageImageableArea.OriginHeight + 25),
                ColumnGap = 0,
                ColumnWidth = capabilities.PageImageableArea.ExtentWidth,
                FlowDirection = FrameworkApplication.FlowDirection
            };

            foreach (NADirectionsRouteViewModel route in routes)
            {
                // add a title
                BlockUIContainer titleItem = new BlockUIContainer();
                // The title is the localized route caption, a space, then the route name.
                titleItem.Child = new TextBlock()
                {
                    Text = String.Format("{0} {1}", NADirectionsViewRes.RouteCaption, route.Name),
                    Style = _sharedTemplates["RouteTitlePrintStyle"] as Style
                };
                document.Blocks.Add(titleItem);

                if (route.Directions == null)
                {
                    await route.LoadDirections();
                }

                // Each maneuver is its own block, so pages can break between maneuvers. The
                // template binds to the direction item through DataContext.
                foreach (NADirectionsItemViewModel item in route.Directions)
                {
                    // generate the print template for the maneuver
                    ContentControl maneuverItem = new ContentControl()
                    {
                        DataContext = item,
                        Template = _sharedTemplates["ManeuverItemPrintTemplate"] as ControlTemplate
                    };

                    // create a block UI container to hold the maneuver
                    BlockUIContainer container = new BlockUIContainer()
                    {
                        Child = maneuverItem
                    };
                    document.Blocks.Add(container);
                }

                // generate the print template for the summary
                ContentControl summaryItem = new ContentControl()
                {
                    DataContext = route,
                    Template = _sharedTemplates["SummaryItemPrintTemplate"] as ControlTemplate
                };

                // create a block UI container to hold the summary
                BlockUIContainer summaryContainer = new BlockUIContainer()
                {
                    Child = summaryItem
                };
                // The summary template binds to the route itself rather than to a direction item.
                document.Blocks.Add(summaryContainer);
            }
            return document;
        }

        /// <summary>
        /// Closes the old XPS document, then the package, then the stream, and unregisters the
        /// package before creating new ones. PackageStore.AddPackage throws if the URI is still
        /// registered. On the first call all three fields are null, so only the creation steps run.
        /// </summary>
        private XpsDocument _GetXpsDocument()
        {
            if (_xpsDoc != null)
            {
                _xpsDoc.Close();
            }
            if (_package != null)
            {
                _package.Close();
                PackageStore.RemovePackage(_packUri);
            }
            if (_stream != null)
            {
                _stream.Close();
            }

            _stream = new MemoryStream();
            _package = Package.Open(_stream, FileMode.Create, FileAccess.ReadWrite);
            // The document URI is the same pack URI registered on the next line, so pack
            // references resolve to this package.
            _xpsDoc = new XpsDocument(_package, CompressionOption.Maximum, _packUri.AbsoluteUri);
            PackageStore.AddPackage(_packUri, _package);

            return _xpsDoc;
        }

        #endregion
    }
}
