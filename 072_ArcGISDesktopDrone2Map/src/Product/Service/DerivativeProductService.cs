/*
 * Lazily created singleton that holds one instance of each derivative-product creator and closes
 * their dialogs in response to application events. Construction subscribes three handlers, and
 * Dispose and the finalizer unsubscribe them. Starting processing or changing the project closes
 * every dialog, including the mensuration geometry import and export windows. Removing an output
 * closes the contours or shaded relief dialog only when that dialog's source is the removed output
 * type. The orthomosaic creator and image collection processor are built along with the service,
 * and the other creators on first property access.
 */
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Mensuration;
using System;

namespace ArcGIS.Desktop.Drone2Map.Product.Service
{
    internal class DerivativeProductService : IDisposable
    {
        /// <summary>
        /// Lazy&lt;T&gt; with its default thread-safety mode builds only one instance, and the
        /// private constructor keeps others from being made.
        /// </summary>
        private static readonly Lazy<DerivativeProductService> _instance = new Lazy<DerivativeProductService>(() => new DerivativeProductService());
        private MergedLasCreator _mergeLasCreator;
        private TilePackageCreator _tilePackageCreator;
        private ContoursCreator _contoursCreator;
        private ShadedReliefCreator _shadedReliefCreator;
        private OrthomosaicCreator _orthomosaicCreator = new OrthomosaicCreator();
        private ImageCollectionProcessor _imageCollectionProcessor = new ImageCollectionProcessor();

        internal static DerivativeProductService Instance => _instance.Value;
        /// <summary>
        /// Created on first access and kept for the service's lifetime.
        /// </summary>
        internal MergedLasCreator MergedLasCreator => _mergeLasCreator ?? (_mergeLasCreator = new MergedLasCreator());
        internal TilePackageCreator TilePackageCreator => _tilePackageCreator ?? (_tilePackageCreator = new TilePackageCreator());
        internal ContoursCreator ContoursCreator => _contoursCreator ?? (_contoursCreator = new ContoursCreator());
        internal ShadedReliefCreator ShadedReliefCreator => _shadedReliefCreator ?? (_shadedReliefCreator = new ShadedReliefCreator());
        internal OrthomosaicCreator OrthomosaicCreator => _orthomosaicCreator ?? (_orthomosaicCreator = new OrthomosaicCreator());
        internal ImageCollectionProcessor ImageCollectionProcessor => _imageCollectionProcessor ?? (_imageCollectionProcessor = new ImageCollectionProcessor());

        private DerivativeProductService()
        {
            InitListeners();
        }

        /// <summary>
        /// Uses the same unsubscribe path as Dispose.
        /// </summary>
        ~DerivativeProductService()
        {
            Dispose();
        }

        public void Dispose()
        {
            ClearListeners();
        }

        private void InitListeners()
        {
            ProcessingStartStopEvent.Subscribe(HandleProcessingStartStop);
            D2MOutputProductRemovedEvent.Subscribe(HandleOutputProductRemoved);
            D2MProjectChangedEvent.Subscribe(HandleD2MProjectChangedEvent);
        }

        private void HandleProcessingStartStop(ProcessingStartStopEventArgs args)
        {
            // Only the start of processing closes windows; a stop event leaves them open.
            if (args?.Processing == true)
            {
                CloseAllWindows();
            }
        }

        private void HandleD2MProjectChangedEvent(D2MProjectChangedEventArgs args)
        {
            CloseAllWindows();
        }

        /// <summary>
        /// Uses the fields rather than the properties, so creators that were never used are not
        /// created just to close windows.
        /// </summary>
        private void CloseAllWindows()
        {
            _contoursCreator?.CloseCreateContoursWindow();
            _tilePackageCreator?.CloseCreateTilePackageWindow();
            _shadedReliefCreator?.CloseCreateShadedReliefWindow();
            MensurationProjectService.Instance.MensurationGeometryExporter?.CloseImportMensurationGeometryWindow();
            MensurationProjectService.Instance.MensurationGeometryExporter?.CloseExportMensurationGeometryWindow();
        }

        private void ClearListeners()
        {
            ProcessingStartStopEvent.Unsubscribe(HandleProcessingStartStop);
            D2MOutputProductRemovedEvent.Unsubscribe(HandleOutputProductRemoved);
            D2MProjectChangedEvent.Unsubscribe(HandleD2MProjectChangedEvent);
        }

        private void HandleOutputProductRemoved(D2MOutputProductRemovedEventArgs args)
        {
            // Without a removed type there is nothing to compare a dialog's source with.
            if (args?.ProjectOutputType == null)
            {
                return;
            }
            // Comparing with true treats a creator that was never created as a non-match.
            if (_contoursCreator?.IsCurrentWindowsDemContoursSource(args.ProjectOutputType) == true )
            {
                _contoursCreator?.CloseCreateContoursWindow();
            }
            if (_shadedReliefCreator?.IsCurrentWindowsShadedReliefSource(args.ProjectOutputType) == true)
            {
                _shadedReliefCreator?.CloseCreateShadedReliefWindow();
            }
        }
    }
}
