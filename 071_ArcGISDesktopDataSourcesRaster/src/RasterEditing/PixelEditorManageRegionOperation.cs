using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Threading.Tasks;
using esriPixelEditorRegionMode = ArcGIS.Desktop.Internal.DesktopService.esriPixelEditorRegionMode;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterEditing
{
    /// <summary>
    /// Special operation for regions ("add", "reshape", "remove", "remove all")
    /// </summary>
    /// <seealso cref="PixelEditorOperationBase" />
    internal class PixelEditorManageRegionOperation : PixelEditorOperationBase
    {
        /// <summary>
        /// Type of an operation with a region.
        /// </summary>
        private enum RngOpType
        {
            /// <summary>
            /// Add a region with a given geometry.
            /// </summary>
            Add,

            /// <remarks>
            /// It is treated as "add a region" internally. It is equal to selecting a region
            /// and then drawing a geometry on it as "add" mode (the default one).
            /// It sets the region mode which determines
            /// where a new polygon is added (which is current).
            /// </remarks>
            Reshape,

            /// <summary>
            /// Remove an existing region.
            /// </summary>
            Remove,

            /// <summary>
            /// Remove all existing regions.
            /// </summary>
            RemoveAll
        }

        /// <summary>
        /// Stays -1 for an add. The remove constructor treats any negative value as remove all.
        /// </summary>
        private int _region = -1;
        private ArcGIS.Core.Geometry.Geometry _geometry;
        private RngOpType _opType;
        private bool _autoRemoveOnAdd;
        private esriPixelEditorRegionMode _regionMode = esriPixelEditorRegionMode.AddToSelected;
        /// <summary>
        /// ID of the remove-all step run before an add. It is -1 until that step runs, and again
        /// after disposal.
        /// </summary>
        private int _removeOnAddOpID = -1;
        private CIMRGBColor _regionColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="PixelEditorManageRegionOperation"/> class.
        /// </summary>
        /// <param name="session">Reference to a session.</param>
        /// <param name="geometry">Geometry of the region.</param>
        /// <param name="color">The color.</param>
        /// <param name="removeExisting">Remove existing regions or not.</param>
        /// <remarks>
        /// This constructor creates an operation which will add a new clear region with the given
        /// geometry and optionally remove all existing ones (which are cleared too).
        /// </remarks>
        public PixelEditorManageRegionOperation(PixelEditorSession session, ArcGIS.Core.Geometry.Geometry geometry, CIMRGBColor color, bool removeExisting) : base(session)
        {
            // Only this constructor sets a color.
            _geometry = geometry;
            _regionColor = color;
            _opType = RngOpType.Add;
            _autoRemoveOnAdd = removeExisting;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PixelEditorManageRegionOperation"/> class.
        /// </summary>
        /// <param name="session">Reference to a session.</param>
        /// <param name="region">The region.</param>
        /// <remarks>
        /// This constructor creates an operation which removes the region or all items when
        /// <paramref name="region"/> is negative.
        /// </remarks>
        public PixelEditorManageRegionOperation(PixelEditorSession session, int region) : base(session)
        {
            _region = region;
            // Any negative region selects RemoveAll, not just -1.
            _opType = region > -1 ? RngOpType.Remove : RngOpType.RemoveAll;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PixelEditorManageRegionOperation"/> class.
        /// </summary>
        /// <param name="session">Reference to a session.</param>
        /// <param name="region">The region.</param>
        /// <param name="regionMode">The current region mode.</param>
        /// <param name="geometry">The current geometry.</param>
        /// <remarks>
        /// This constructor creates an operation modifying an existing region.
        /// </remarks>
        public PixelEditorManageRegionOperation(PixelEditorSession session, int region,
            esriPixelEditorRegionMode regionMode,
            ArcGIS.Core.Geometry.Geometry geometry) : base(session)
        {
            _region = region;
            _geometry = geometry;
            _regionMode = regionMode;
            _opType = RngOpType.Reshape;
        }

        #region OperationBase

        public override string Name
        {
            get
            {
                if (_opType == RngOpType.Add)
                {
                    return _autoRemoveOnAdd
                               ? PixelEditorResources.AddRegionAndAutoRemove
                               : PixelEditorResources.AddRegion;
                }

                if (_opType == RngOpType.Reshape)
                {
                    // Region modes without their own text get the generic modify name.
                    switch (_regionMode)
                    {
                        case esriPixelEditorRegionMode.AddToSelected:
                            return PixelEditorResources.AddToSelectedRegion;
                        case esriPixelEditorRegionMode.RemoveFromSelected:
                            return PixelEditorResources.RemoveFromSelectedRegion;
                        case esriPixelEditorRegionMode.IntersectWithSelected:
                            return PixelEditorResources.IntersectWithSelectedRegion;
                        default:
                            return PixelEditorResources.ModifySelectedRegion;
                    }
                }

                if (_opType == RngOpType.Remove)
                {
                    return PixelEditorResources.RemoveRegion;
                }

                // RemoveAll is the only type left here.
                return PixelEditorResources.RemoveAllRegions;
            }
        }

        /// <summary>
        /// Gets a value indicating whether it has <see cref="_autoRemoveOnAdd">`remove all regions`</see> operation,
        /// created to prepare the `add`.
        /// </summary>
        private bool HasAutoRemovedRegionsOnAdd 
            => _opType == RngOpType.Add && _autoRemoveOnAdd && _removeOnAddOpID > -1;

        /// <summary>
        /// It is our main procedure.
        /// </summary>
        protected override async Task DoAsync()
        {
            PixelEditorSession session = GetSession();
            if (session == null)
                return;
            if (_opType == RngOpType.Add)
            {
                // Existing regions are removed before the add, so the new region is not among
                // them. That step's ID is kept apart because ID holds the add's result.
                if (_autoRemoveOnAdd)
                {
                    _removeOnAddOpID = await session.RemoveAllRegionsAsync();
                }

                var newResult = await session.AddRegionAsync(_geometry, _regionColor);
                // A null result leaves ID at -1, so Succeeded is false.
                if (newResult != null)
                    ID = newResult.Item1;
            }
            else if (_opType == RngOpType.Reshape)
            {
                ID = await session.ReshapeRegionAsync(_region, _regionMode, _geometry);
            }
            else if (_opType == RngOpType.Remove)
            {
                ID = await session.RemoveRegionAsync(_region);
            }
            else
            {
                ID = await session.RemoveAllRegionsAsync();
            }
        }

        /// <summary>
        /// Undo or Redo operation. Also removes auto-created `remove` operation when
        /// it's the `complex` (<see cref="HasAutoRemovedRegionsOnAdd"/>).
        /// </summary>
        protected override async Task<bool> UndoRedoAsync(bool undo)
        {
            // The add step is undone before the companion remove-all step and redone after it,
            // so undo reverses, and redo repeats, the order in which DoAsync ran them.
            if (!undo && HasAutoRemovedRegionsOnAdd)
                await DataSourcesRasterModule.PixelEditor.RedoOperationAsync(new[] { _removeOnAddOpID });

            var res = await base.UndoRedoAsync(undo);

            if (undo && HasAutoRemovedRegionsOnAdd)
            {
                var ids = new[] { _removeOnAddOpID };

                // This goes through DataSourcesRasterModule.PixelEditor rather than the session,
                // so it still runs when the session reference is gone and the base call returned
                // false.
                await DataSourcesRasterModule.PixelEditor.UndoOperationAsync(ids);
            }

            // Only the base result is returned. The companion step's outcome is not reported.
            return res;
        }

        /// <summary>
        /// Dispose Operation. Also removes added auto-created `remove` operation when
        /// it's the `complex` (<see cref="HasAutoRemovedRegionsOnAdd"/>).
        /// </summary>
        public override void Dispose()
        {
            // The base removal runs only once, but this block has no guard of its own. Resetting
            // the ID below makes HasAutoRemovedRegionsOnAdd false, so a second Dispose skips it.
            base.Dispose();

            if (HasAutoRemovedRegionsOnAdd)
            {
                // Copied to a local because the call is not awaited and may run after the field is
                // reset to -1 on the next line.
                var id = _removeOnAddOpID;
                Util.NonAwaitCall(() => DataSourcesRasterModule.PixelEditor.RemoveOperationAsync(new[] { id }));
                _removeOnAddOpID = -1;
            }
        }

        #endregion
    }
}
