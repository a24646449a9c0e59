/*
 * Builds and copies multipatch geometries held in a native object. Construction either attaches an
 * existing handle or clones a Multipatch from its buffer. It tries the variant that carries the
 * multipatch's 3D object handle first and falls back to the plain buffer. ToGeometry goes the
 * other way and passes any native 3D handle into the new Multipatch. Static helpers make a
 * Multipatch from another one, from XML or from an Esri shape buffer.
 */
using System;
using System.ComponentModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Geometry.Exceptions;

namespace ArcGIS.Core.Internal.Geometry
{
    using ArcGIS.Core.Geometry;

    public sealed class MultipatchBuilder :
    GeometryBuilder<Multipatch>
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Guid GetCLSID()
        {
            return new Guid("F3C041C6-AE4D-11d2-9C93-00C04FB17838");
        }

        #region constructors

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal MultipatchBuilder(IntPtr handle)
        {
            Attach( handle );
        }
        /// <summary>
        /// The 3D variant is used only when the multipatch returns a non-null 3D handle whose
        /// pointer is non-zero. Otherwise ptr stays zero and the plain buffer call below runs.
        /// </summary>
        internal MultipatchBuilder(Multipatch multipatch, bool validateThread)
        {
            if (multipatch == null)
            {
                throw new ArgumentNullException();
            }

            if (validateThread)
            {
                CoreObjectsBase.ValidateThread();
            }

            string esriWkt;
            string wkt;
            SpatialReferenceTiny srTiny = Utilities.GetSRTinyAndWkt(multipatch.SpatialReference, out esriWkt, out wkt);

            try
            {
                IntPtr ptr = IntPtr.Zero;
                Interop.C3DObjectHandle handle3d = multipatch.Get3DObjectHandle();
                if (handle3d != null)
                {
                    IntPtr ptr3d = handle3d.GetIntPtr();
                    if (ptr3d != IntPtr.Zero)
                    {
                        ptr = Interop.Geometry.HandleFromBufferWith3DObjectHandle(multipatch.Buffer, ptr3d,
                            srTiny, esriWkt, wkt, multipatch.IsKnownSimple, true);
                    }
                }

                if (ptr == IntPtr.Zero)
                {
                    ptr = Interop.Geometry.HandleFromBuffer(multipatch.Buffer, srTiny, esriWkt, wkt,
                        Utilities.GeomTypeToESRIGeomType(GeometryType.Multipatch),
                        multipatch.IsKnownSimple, true);
                }

                base.Attach(ptr);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        public static Multipatch CreateMultipatch(Multipatch multipatch, 
                                                    SpatialReference spatialReference = null)
        {
            if (multipatch == null)
            {
                throw new ArgumentNullException();
            }

            // An explicit spatialReference takes precedence. Passing null keeps the input's own
            // reference.
            SpatialReference sr = spatialReference ?? multipatch.SpatialReference;
            return new Multipatch(multipatch, sr);
        }

        public static Multipatch FromXML(string xmlString)
        {
            // A result that is not a Multipatch, including null, ends in GeometryObjectException
            // rather than a null return.
            var geom = GeometryBuilder<Multipatch>.FromXML(xmlString) as Multipatch;
            if (geom != null)
            {
                return geom;
            }

            throw new GeometryObjectException(-2147188982, null);
        }

        public static Multipatch FromBinaryXML(string xmlString)
        {
            return FromXML(xmlString);
        }

        public static Multipatch FromEsriShape(byte[] esriShapeBuffer, 
                                                   SpatialReference spatialReference = null)
        {
            var geom = GeometryBuilder<Multipatch>.FromEsriShape(esriShapeBuffer, spatialReference) as Multipatch;
            if (geom != null)
            {
                return geom;
            }

            throw new GeometryObjectException(-2147188982, null);
        }

        public MultipatchBuilder(Multipatch multipatch)
            : this(multipatch, validateThread: true)
        {
        }

        #endregion

        #region public properties

        public override GeometryType GeometryType
        {
            get { return GeometryType.Multipatch; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// The native object is cloned, and the new handle is wrapped in a separate builder through
        /// the attaching constructor.
        /// </summary>
        public MultipatchBuilder Clone()
        {
            ValidateGeometryCall(validateThread: true);

            try
            {
                IntPtr handle = Interop.Unknown.Clone(_handle);

                return new MultipatchBuilder(handle);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }
        }

        public override Multipatch ToGeometry()
        {
            return ToGeometry(this.SpatialReference);
        }

        /// <summary>
        /// GetBufferFromHandle may replace sr through ref and reports through setSR whether it is
        /// set. The 3D handle is passed on only when _handle is non-zero and the native object has
        /// one.
        /// </summary>
        internal override Multipatch ToGeometry(SpatialReference sr)
        {
            bool setSR;
            byte[] buff = GetBufferFromHandle(ref sr, out setSR);

            if (_handle != IntPtr.Zero)
            {
                IntPtr p3d = Interop.Geometry.Get3DObjectHandle(_handle);
                if (p3d != IntPtr.Zero)
                {
                    return new Multipatch(buff, Interop.C3DObjectHandle.Create(p3d), sr, setSR);
                }
            }

            return new Multipatch(buff, sr, setSR);
        }

        #endregion
    }
}
