using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterEditing
{
    /// <summary>
    /// The core implementation of a pixel editor operation, which can perform a data edit task.
    /// The config of the operation is provided by the operation type and its parameters.
    /// 
    /// In general, any data edit job will be submitted to the pixel edit service, returns the operation ID of the operation instance created in the actual edit engine,
    /// and it's stored in <see cref="Operation.ID"/>.
    /// 
    /// For region based operations, the input regions specified in the parameters will equivalent to the <see cref="Operation.ID"/>, as we only support 1 operation each region,
    /// as mentioned in <see cref="PixelEditorSession"/> class. If the region mode is not corresponding to any existing operation, <see cref="Operation.ID"/> will be -1,
    /// and the actual operation Id provided by EE will be  stored internally in <see cref="_opRegionID"/>.
    /// </summary>
    internal class PixelEditorDataEditOperation : PixelEditorOperationBase
    {
        private ArcGIS.Core.Geometry.Geometry _transientRegion;
        private PixelEditorOperationParams _params;
        private int _opRegionID = -1;
        private esriPixelEditorOperation _operation = esriPixelEditorOperation.Noop;

        public PixelEditorDataEditOperation(PixelEditorSession session,
            esriPixelEditorOperation operation, PixelEditorOperationParams @params,
            ArcGIS.Core.Geometry.Geometry transientRegion = null) : base(session)
        {
            _params = @params;
            _operation = operation;
            _transientRegion = transientRegion;
        }

        public ArcGIS.Core.Geometry.Geometry TransientRegion =>
            _transientRegion;

        public esriPixelEditorOperation Operation => _operation;

        public PixelEditorOperationParams Parameters => _params;

        /// <summary>
        /// Canceled only when the session reported -2 as both the operation ID and the region
        /// operation ID. A -2 in ID alone is not enough.
        /// </summary>
        public bool IsCanceled => ID == -2 && ID == _opRegionID;

        public string EndTime { get; private set; }

        public ImageSource Icon => Application.Current.Resources[PixelEditorUtils.GetIcon(_operation, false)] as ImageSource;

        public ImageSource StatusIcon
        {
            get
            {
                String iconKey;
                // Success is tested first. Any other negative ID shows the error icon unless it is
                // a cancel, including the -1 that ID holds before DoAsync has run.
                if (Succeeded)
                    iconKey = "GenericCheckMark16";
                else if (IsCanceled)
                    iconKey = "GenericWarning16";
                else
                    iconKey = "GenericError16";

                return Application.Current.Resources[iconKey] as ImageSource;
            }
        }

        public override string Name => PixelEditorUtils.GetName(_operation);

        protected override async Task DoAsync()
        {
            PixelEditorSession session = GetSession();
            if (session == null)
                return;

            // Item1 becomes the operation ID, so Succeeded follows it. ZoomToAsync uses Item2 only
            // when it is above -1.
            var result = await session.DoOperationAsync(this);
            ID = result.Item1;
            _opRegionID = result.Item2;

            var dt = DateTime.Now.ToLocalTime();
            // Both parts use the current culture's long patterns, so the text varies by locale.
            EndTime = dt.ToLongDateString() + " " + dt.ToLongTimeString();

            // An empty property name tells bindings that every property changed, so Succeeded and
            // StatusIcon refresh together with EndTime.
            NotifyPropertyChanged("");
        }

        /// <summary>
        /// Flag to indicate if <see cref="ZoomToAsync"/> can be performed on this operation.
        /// </summary>
        public bool CanZoom => PixelEditorUtils.IsRegionBasedOperation(_operation);

        /// <summary>
        /// Zoom to the operation on the current active map, and flash to indicate the region, when <paramref name="flash"/> is true. 
        /// </summary>
        /// <param name="flash"></param>
        /// <returns></returns>
        public async Task ZoomToAsync(bool flash = true)
        {
            PixelEditorSession session = GetSession();
            if (session == null)
                return;

            const bool zoom = true;
            var region = _transientRegion;

            // Until the operation succeeds with a region operation ID, the region from the
            // parameters is zoomed as not yet executed.
            bool isExecuted = false;
            int regionID = _params.RegionID;
            if (Succeeded && _opRegionID > -1)
            {
                isExecuted = true;
                regionID = _opRegionID;
            }

            // Only non-negative region IDs go to the session. A null geometry from the session
            // falls back to the transient region.
            if (regionID > -1)
                region = await session.ZoomToRegionAsync(regionID, isExecuted, flash);

            if (region == null && _transientRegion != null)
            {
                region = _transientRegion;
            }

            // region can still be null here when no region ID applies and no transient region was
            // given.
            await session.ZoomToAndFlashAsync(region, zoom, flash);
        }
    }
}
