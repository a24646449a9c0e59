using System;
using System.Diagnostics;
using System.Runtime.InteropServices.ComTypes;
using ArcGIS.Core.Internal;
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// Implementation of datum transformation for converting horizontal coordinates between geographic coordinate systems
    /// </summary>
    public sealed class GeographicTransformation : DatumTransformation
    {
        #region Static Methods

        /// <summary>
        /// Creates a GeographicTransformation from a supplied well-known id.
        /// </summary>
        /// <param name="wkid">The well-known ID of the GeographicTransformation.  Well-known IDs are always 
        /// expressed as a positive integer (e.g. 108180).  If the wkid is not expressed correctly or
        /// the wkid does not match any GeographicTransformation, an exception is thrown.</param>
        /// <param name="transformForward">Whether the data to which the transformation will be applied is
        /// intended to be in the 'from' geographic coordinate system already. true indicates the source
        /// geographic coordinate system is the from GCS and the target geographic coordinate system the to GCS. false indicates
        /// the source geographic coordinate system is the to GCS and the target geographic coordinate system the from GCS.</param>
        /// <returns>The GeographicTransformation corresponding to the supplied well-known ID.</returns>
        /// <exception cref="ArgumentOutOfRangeException">wkid</exception>
        /// <exception cref="Exception">wkid does not match any transformation well-known id</exception>
        public static GeographicTransformation Create(int wkid, bool transformForward = true)
        {
            return new GeographicTransformation(wkid, transformForward);
        }

        /// <summary>
        /// Creates a GeographicTransformation from a supplied WKT string.
        /// </summary>
        /// <param name="wkt">The well-known text of the GeographicTransformation.</param>
        /// <param name="transformForward">Whether the data to which the transformation will be applied is
        /// intended to be in the 'from' geographic coordinate system already. true indicates the source
        /// geographic coordinate system is the from GCS and the target geographic coordinate system the to GCS. false indicates
        /// the source geographic coordinate system is the to GCS and the target geographic coordinate system the from GCS.</param>
        /// <returns>The GeographicTransformation corresponding to the supplied well-known ID.</returns>
        /// <exception cref="ArgumentNullException">The well-known text supplied is null or empty</exception>
        public static GeographicTransformation Create(string wkt, bool transformForward = true)
        {
            return new GeographicTransformation(wkt, transformForward);
        }

        /// <summary>
        /// Creates a null GeographicTransformation between two spatial references.
        /// </summary>
        /// <param name="input">The input spatial reference.</param>
        /// <param name="output">The output spatial reference.</param>
        /// <param name="transformForward">Whether the transformation is applied in the forward direction.</param>
        /// <returns>The null GeographicTransformation between the supplied spatial references.</returns>
        public static GeographicTransformation CreateNull(SpatialReference input, SpatialReference output, bool transformForward = true)
        {
            return new GeographicTransformation(input, output, transformForward);
        }

        #endregion Static Methods

        #region Constructors

        internal GeographicTransformation(IntPtr aoHandle, bool isForward)
        {
            try
            {
                string name, wkt, gridDatasetName;
                int wkid = GeographicTransformationIOP.GetDTInfoFromHandle(aoHandle, out name, out wkt, out gridDatasetName);
                // Cache is created from the caller's handle; the other constructors create a new
                // handle from the wkt and wkid.
                dtCache_ = DatumTransformationCacheHandle.Create(aoHandle, true);
                _wkid = wkid;
                _name = name;
                _wkt = wkt;
                // An empty grid name is stored as null, so GridDatasetName is null when no grid is
                // used.
                GridDatasetName = (String.IsNullOrEmpty(gridDatasetName) ? null : gridDatasetName);
                _isForward = isForward;

                // sr1 and sr2 follow the direction; isForward decides which one becomes input and
                // which output.
                IntPtr sr1, sr2 = GeographicTransformationIOP.GetSRFromGT(aoHandle, isForward, out sr1);

                // The handles are disposed once the managed spatial references have been created.
                using (SpatialReferenceHandle srHandle1 = SpatialReferenceHandle.CreateFromAOHandle(sr1))
                using (SpatialReferenceHandle srHandle2 = SpatialReferenceHandle.CreateFromAOHandle(sr2))
                {
                    _inputSR = SpatialReference.Create(sr1);
                    _outputSR = SpatialReference.Create(sr2);
                }
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        internal GeographicTransformation(int wkid, bool transformForward)
        {
            // Only an id is given; name, wkt and the spatial references come from the interop
            // lookup, and bad ids surface as translated geometry exceptions.
            _wkid = wkid;
            this._isForward = transformForward;

            SpatialReferenceProperties inputSR, outputSR;
            try
            {
                GeographicTransformationIOP.GetGTInfoFromWkid(
                    wkid, transformForward, out _name, out _wkt, out inputSR, out outputSR);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }

            _inputSR = SpatialReference.Create(inputSR);
            _outputSR = SpatialReference.Create(outputSR);

            // The handle needs _wkt and _wkid, so it is created only after the lookup has filled
            // them.
            InitHandle();
            UpdateGridDatasetName_();
        }

        internal GeographicTransformation(string wkt, bool transformForward)
        {
            _wkt = wkt;
            this._isForward = transformForward;

            SpatialReferenceProperties inputSR, outputSR;
            try
            {
                GeographicTransformationIOP.GetGTInfoFromWkt(wkt, transformForward, out _name, out _wkid, out inputSR, out outputSR);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }

            _inputSR = SpatialReference.Create(inputSR);
            _outputSR = SpatialReference.Create(outputSR);

            InitHandle();
            UpdateGridDatasetName_();
        }

        /// <summary>
        /// -1 marks a transformation without a well-known id.
        /// </summary>
        private int _wkid = -1;
        private string _wkt;
        private string _name;
        private bool _isForward = true;

        internal GeographicTransformation()
        {
        }

        /// <summary>
        /// The resulting/to the geographic transformation from this geographic transformation.
        /// i.e. if this DatumTransformation is applied forwards then the
        ///      returned DatumTransformation would be the DatumTransformation to be applied in the 
        ///      reverse(backwards) direction.
        /// </summary>
        public override DatumTransformation GetInverse()
        {
            // The inverse reuses the definition and flips the direction. Input and output are
            // swapped under the lock so both come from the same state.
            GeographicTransformation result = new GeographicTransformation();
            result._wkid = this._wkid;
            result._wkt = this._wkt;
            result._name = this._name;
            result._isForward = !this._isForward;
            result.GridDatasetName = this.GridDatasetName;
            lock (lockThis)
            {
                result._outputSR = this._inputSR;
                result._inputSR = this._outputSR;
            }
            // A new handle is created for the inverse instead of sharing this instance's cache.
            result.InitHandle();
            return result;
        }

        /// <summary>
        /// Spatial references are left null here; they are filled lazily by UpdateSpatialReferences
        /// on first access.
        /// </summary>
        internal GeographicTransformation(int wkid, string wkt, string name, bool isForward)
        {
            _wkid = wkid;
            _wkt = wkt;
            _name = name;
            _isForward = isForward;

            InitHandle();
            UpdateGridDatasetName_();
        }

        internal GeographicTransformation(SpatialReference inputSR, SpatialReference outputSR, bool isForward)
        {
            // The null transformation stores the given spatial references directly, and its wkt
            // comes from the interop call.
            _inputSR = inputSR;
            _outputSR = outputSR;
            _isForward = isForward;
            try
            {
                GeographicTransformationIOP.GetGTInfoForNull(
                    Utilities.GetSRTiny(inputSR), inputSR.Wkt,
                    Utilities.GetSRTiny(outputSR), outputSR.Wkt, isForward, out _wkt);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
            InitHandle();
        }
        /// <summary>
        /// Create a datum transformation specifically for a grid file.
        /// The inputSR must conform to the gridTransformationMethod type definition.
        /// </summary>
        /// <param name="name">A name for the datum transformation.</param>
        /// <param name="gridDatasetName">The path and filename of the grid file.</param>
        /// <param name="gridTransformationMethod">The method of the grid transformation - must be GeoCon, NTV2, NADCON, NADCON5 or HARN</param>
        /// <param name="inputSR">The input spatial reference system (horizontal and/or vertical)that this datum transformation is for.</param>
        /// <param name="outputSR">The output spatial reference system (horizontal and/or vertical)that this datum transformation is for.</param>
        /// <param name="transformForward">Whether transformations are applied forward (high to low accuracy GCS) or backwards (low to high accuracy GCS)</param>
        internal GeographicTransformation(string name, string gridDatasetName,
            TransformationMethod gridTransformationMethod,
            SpatialReference inputSR, SpatialReference outputSR,
            bool transformForward = true)
        {
            // All four inputs are validated before any interop work.
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            if (String.IsNullOrEmpty(gridDatasetName))
                throw new ArgumentNullException("gridDatasetName");
            if (inputSR == null)
                throw new ArgumentNullException("inputSR");
            if (outputSR == null)
                throw new ArgumentNullException("outputSR");

            // Need to convert SRs for interop.
            try
            {
                // The grid file and method are checked by interop, which returns the wkid and wkt;
                // failures surface as geometry exceptions.
                _wkid = GeographicTransformationIOP.GetGridTransformationInfo(
                    /*name: */name,
                    /*gridDatasetName: */gridDatasetName,
                    /*TransformationMethod: */(int)gridTransformationMethod,
                    /*inputSR: */Utilities.GetSRTiny(inputSR), inputSR.Wkt, inputSR.VcsWkt,
                    /*outputSR: */Utilities.GetSRTiny(outputSR), outputSR.Wkt, outputSR.VcsWkt,
                    /*transformFwd: */transformForward, out _wkt);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
            _inputSR = inputSR;
            _outputSR = outputSR;
            this._name = name;
            this._isForward = transformForward;
            InitHandle();
            UpdateGridDatasetName_();
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// The transformation method that defines a grid transformation.
        /// </summary>
        internal enum TransformationMethod
        {
            /// <summary>
            /// No Transformation
            /// </summary>
            None = 0,
            /// <summary>
            /// GeoCon Transformation
            /// </summary>
            GeoCon = 1,
            /// <summary>
            /// Harn Transformation
            /// </summary>
            Harn = 2,
            /// <summary>
            /// NadCon5 Transformation
            /// </summary>
            NadCon5 = 3,
            /// <summary>
            /// Nadcon Transformation
            /// </summary>
            NadCon = 4,
            /// <summary>
            /// NTv2 Transformation
            /// </summary>
            NTv2 = 5,
            /// <summary>
            /// NTv2Velocity Transformation
            /// </summary>
            NTv2Velocity = 6,
        }

        /// <summary>
        /// Forwards returns true if the data to which the transformation will be applied is
        /// intended to be in the 'from' geographic coordinate system already.
        /// I.e. source = from GCS, target = to GCS, Forwards = true);
        /// and
        /// source = to GCS, target = from GCS, Forwards = false);
        /// </summary>
        public override bool Forward
        {
            get { return _isForward; }
        }


        /// <summary>
        /// WKID of geographic transformation.
        /// Returns -1 for user-defined Datum Transformations.
        /// Datum Transformations do not have WKIDs.
        /// Internal WKIDS are always positive and external WKIDs are always negative.
        /// </summary>
        public int Wkid
        {
            get { return _wkid; }
        }

        /// <summary>
        /// The WKT of the Geographic Transformation.
        /// </summary>
        public string Wkt
        {
            get { return _wkt; }
        }

        /// <summary>
        /// The name of the geographic transformation.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// The path to the grid file or null if the GeographicTransformation does not use a grid file.
        /// </summary>
        public string GridDatasetName { get; private set; }

        /// <summary>
        /// Indicates if the GeographicTransformation is in the forward direction or not.
        /// </summary>
        public bool IsForward
        {
            get
            {
                return _isForward;
            }
        }

        #endregion

        /// <summary>
        /// The Spatial Reference of the X,Y coordinates
        /// </summary>
        public override SpatialReference InputSpatialReference
        {
            get
            {
                // Spatial references are filled on first use when the constructor left both null.
                UpdateSpatialReferences();
                return _inputSR;
            }
        }

        /// <summary>
        /// The Spatial Reference of the resultant X,Y coordinates
        /// </summary>
        public override SpatialReference OutputSpatialReference
        {
            get
            {
                UpdateSpatialReferences();
                return _outputSR;
            }
        }

        #region Interop Methods

        private void InitHandle()
        {
            try
            {
                // The temporary handle only seeds the cache and is disposed afterwards.
                using (DatumTransformationHandle tmp = DatumTransformationHandle.CreateFromAOHandle(
                    GeographicTransformationIOP.CreateGT(_wkt, _wkid)))
                {
                    this.dtCache_ = DatumTransformationCacheHandle.Create(tmp.GetIntPtr(), false);
                }
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        #endregion Interop Methods

        internal override void SaveToStream(IStream stream)
        {
            try
            {
                string inWkt, inVcsWkt, outWkt, outVcsWkt;

                SpatialReferenceTiny inSR = Utilities.GetSRTinyAndWkt(InputSpatialReference, out inWkt, out inVcsWkt);
                SpatialReferenceTiny outSR = Utilities.GetSRTinyAndWkt(OutputSpatialReference, out outWkt, out outVcsWkt);

                // Saved as a one-element list with the extra flag false, so LoadFromStream reads
                // it back as a single GeographicTransformation.
                GeographicTransformationIOP.SaveDatumTransformationToStream(
                    new int[] { _wkid }, new string[] { _wkt }, new bool[] { IsForward }, false,
                    inSR, inWkt, inVcsWkt, outSR, outWkt, outVcsWkt,
                    isVertical: false, stream: stream);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        private void UpdateSpatialReferences()
        {
            lock (lockThis)
            {
                // Returns early if either spatial reference is set, so an instance with only one
                // of them set is never filled further.
                if ((_inputSR != null) || (_outputSR != null))
                    return;

                try
                {
                    using (DatumTransformationHandle tmp_handle = DatumTransformationHandle.Create(this))
                    {
                        try
                        {
                            IntPtr sr1, sr2 = GeographicTransformationIOP.GetSRFromGT(tmp_handle.GetIntPtr(), _isForward, out sr1);

                            using (SpatialReferenceHandle srHandle1 = SpatialReferenceHandle.CreateFromAOHandle(sr1))
                            using (SpatialReferenceHandle srHandle2 = SpatialReferenceHandle.CreateFromAOHandle(sr2))
                            {
                                Debug.Assert(sr1 != IntPtr.Zero && sr2 != IntPtr.Zero);

                                // Kept as a runtime check as well, because Debug.Assert has no
                                // effect in release builds.
                                if (sr1 == IntPtr.Zero || sr2 == IntPtr.Zero)
                                {
                                    throw new ArgumentException("Internal Error - could not get spatial references from transformation");
                                }
                                _inputSR = SpatialReference.Create(srHandle1.GetIntPtr());
                                _outputSR = SpatialReference.Create(srHandle2.GetIntPtr());
                            }
                        }
                        catch (System.Runtime.InteropServices.COMException comExc)
                        {
                            throw GeometryExceptionTranslator.TranslateException(comExc);
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException comExc)
                {
                    throw GeometryExceptionTranslator.TranslateException(comExc);
                }
            }
        }

        private void UpdateGridDatasetName_()
        {
            try
            {
                using (DatumTransformationHandle dt = DatumTransformationHandle.Create(this))
                {
                    if (dt.GetIntPtr() != IntPtr.Zero)
                    {
                        // Get Grid Name
                        String gridName = GeographicTransformationIOP.GetGridNameFromHandle(dt.GetIntPtr());
                        // An empty grid name leaves the property as it was, which is null unless
                        // set before.
                        if (!String.IsNullOrEmpty(gridName))
                            GridDatasetName = gridName;
                        // otherwise it is already set to null in the constructors
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }
    }
}
