using System;
using System.Collections.Generic;
using System.Threading;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// Wraps a shape buffer and exposes its part count, point count and extent. Counts and aware
    /// flags are decoded from the buffer once, when it is set; the extent and the child geometries
    /// are built on first use.
    /// </summary>
    public sealed class GeometryBag : Geometry
    {
        byte[] _buffer;
        long _bufferSize;
        int _countOfParts = 0;
        int _countOfPoints = 0;
        Envelope _extent;
        Lazy<List<Geometry>> _geometries;

        #region public methods...

        /// <summary>
        /// The type of this Geometry.
        /// </summary>
        public override GeometryType GeometryType => GeometryType.GeometryBag;

        /// <summary>
        /// Returns an envelope around the GeometryBag.
        /// </summary>
        public override Envelope Extent
        {
            get
            {
                // The extent is cached after the first read; ResetForRecycling clears it so the
                // next read is built from the new buffer.
                if (_extent is not null)
                    return _extent;
                Envelope env = ShapeBufferHelper.GetExtentFromBuffer(_buffer, _sr);
                // Only the first thread to finish stores its envelope. A thread that loses the
                // race discards its own result and returns the stored one, so every caller sees
                // the same instance.
                System.Threading.Interlocked.CompareExchange(ref _extent, env, null);
                return _extent;
            }
        }

        /// <summary>
        /// Returns the count of geometries within the GeometryBag.
        /// </summary>
        public int PartCount => _countOfParts;
             
        /// <summary>
        /// Returns the total point count of all geometries in the GeometryBag.
        /// </summary>
        public override int PointCount => _countOfPoints;
       
        /// <summary>
        /// Returns true if No parts are present in the GeometryBag.
        /// </summary>
        public override bool IsEmpty => _countOfParts == 0;

        /// <summary>
        ///  Returns true if this geometryBag is equal to another geometryBag.
        /// </summary>
        public bool IsEqual(GeometryBag geomteryBag)
        {
            return base.IsEqual(geomteryBag);
        }

        /// <summary>
        ///  List of geometries in this geometryBag. 
        /// </summary>
        public IReadOnlyList<Geometry> Geometries => _geometries.Value; 

        #endregion


        /// <inheritdoc/>
        public override byte[] ToEsriShape()
        {
            // A bag cannot be written back out as a single shape, so both export overloads always
            // throw.
            throw new NotImplementedException(string.Format(GeometryResources.NotImplemented, nameof(GeometryType.GeometryBag)));
        }
 
        /// <inheritdoc/>
        public override long ToEsriShape(ref byte[] shapeBuffer)
        {
            throw new NotImplementedException(string.Format(GeometryResources.NotImplemented, nameof(GeometryType.GeometryBag)));
        }

        #region internal methods...

        /// <summary>
        /// Leaves the buffer, counts and geometry list unset, so Geometries throws until
        /// ResetForRecycling sets up the lazy list.
        /// </summary>
        internal GeometryBag(bool isRecycling = false) : base(sr: null, knownSimple: false)
        {
            _isRecycling = isRecycling;
        }

        internal GeometryBag(byte[] buffer, SpatialReference sr, bool knownSimple) : base(sr, knownSimple)
        {
            _buffer = buffer;
            _bufferSize = buffer.Length;
            // Runs before the lazy list is created because InitializeGeometryCollection compares
            // its result against _countOfParts.
            DecodeBuffer();

            // PublicationOnly lets racing threads each build a list, keeps the first one
            // published, and does not cache exceptions, so a failed build is tried again on the
            // next read.
            _geometries = new Lazy<List<Geometry>>(InitializeGeometryCollection,
                                                          LazyThreadSafetyMode.PublicationOnly);
        }

        internal GeometryBag(IntPtr handle, SpatialReference sr = null) : base(sr, knownSimple: false)
        {
            // When no spatial reference is passed, the one read from the handle is used; otherwise
            // the caller's wins. The valid size is the full length of the buffer read from the handle.
            _buffer = sr is null ? Utilities.BufferFromHandle(handle, out _sr) : Utilities.BufferFromHandle(handle);
            _bufferSize = _buffer.Length;
            DecodeBuffer();

            _geometries = new Lazy<List<Geometry>>(InitializeGeometryCollection,
                                                          LazyThreadSafetyMode.PublicationOnly);
        }

        internal override CoreObjectsBase ToCoreObjectsBase()
        {
            return new GeometryBagBuilder(this);
        }

        internal override CoreObjectsBase ToCoreObjectsBase(bool validateThread)
        {
            return new GeometryBagBuilder(this, validateThread);
        }

        internal IReadOnlyList<Geometry> GetGeometries(bool knownSimple)
        {
            return ShapeBufferHelper.GetGeometryBagGeometries(_buffer, _sr, knownSimple);        
        }  
        
        #endregion


        #region internal properties...

        internal byte[] Buffer => _buffer;

        internal override long BufferSize => _bufferSize;

        internal override void ResetForRecycling(byte[] buffer, long bufferSize, SpatialReference sr)
        {
            ResetBaseForRecycling(buffer, bufferSize, sr);
            _buffer = buffer;
            _bufferSize = bufferSize;
            _extent = null;
            DecodeBuffer();
            _geometries = new Lazy<List<Geometry>>(InitializeGeometryCollection,
                                                          LazyThreadSafetyMode.PublicationOnly);
        }

        internal override MitaDorType mitaDorType => MitaDorType.mitaDorBag;

        #endregion

        #region internal helpers...

        internal override Geometry FullCloneInternal()
        {
            // Sizes the copy by _bufferSize rather than _buffer.Length, so after recycling the
            // clone holds only the valid prefix of a larger buffer.
            byte[] bufferClone = new byte[_bufferSize];
            Utilities.CloneBuffer(_buffer, ref bufferClone);
            return new GeometryBag(bufferClone, _sr, IsKnownSimple);
        }

        protected override bool IsEqualImpl(Geometry other)
        {
            var o = other as GeometryBag;        
            if (o is null)
                return false;
            // Parts are compared in order, so two bags holding the same geometries in a different
            // order are not equal.
            int countOfParts = PartCount;  
            if (countOfParts != o.PartCount)
                return false;    
            var geometry = Geometries;
            var geometryOther = o.Geometries;     
            for (int part = 0; part < countOfParts; part++)
            {
                var geom = geometry[part];
                if (!geom.IsEqual(geometryOther[part]))
                    return false;              
            }      
            return true;
        }

        /// <summary>
        /// Reads counts and Z, M and ID awareness from the buffer; it must run each time the buffer
        /// is replaced.
        /// </summary>
        private void DecodeBuffer()
        {
            _countOfParts = ShapeBufferHelper.GetCountOfParts(_buffer);
            _countOfPoints = ShapeBufferHelper.GetGeometryBagCountOfPoints(_buffer);
            _isZAware = ShapeBufferHelper.GetIsZAware(_buffer);
            _isMAware = ShapeBufferHelper.GetIsMAware(_buffer);
            _isIDAware = ShapeBufferHelper.GetIsIDAware(_buffer);
        }

        private List<Geometry> InitializeGeometryCollection()
        {
            var list = ShapeBufferHelper.GetGeometryBagGeometries(this._buffer, _sr, knownSimple: false);
            // A mismatch means the header count and the decoded parts disagree. Because this check
            // dereferences list first, the null fallback below is only reached when list is not
            // null.
            if (_countOfParts != list.Count)
            {
                throw new InvalidOperationException(GeometryResources.InvalidOperationBadEnumerator); 
            }
            return list ?? new List<Geometry>();
        }

        #endregion
    }
}
