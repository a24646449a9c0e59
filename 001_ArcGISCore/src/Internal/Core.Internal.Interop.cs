/*
 * Wraps native objects reached through CoreInterop.dll so that managed code can use them and free
 * them. SafeHandle subclasses own datum transformations, geometries, geometry accelerators, 3D
 * objects, spatial references and vertical coordinate systems. Each reports its native size to the
 * GC with AddMemoryPressure when acquired and removes it with RemoveMemoryPressure when released.
 * Cache and accelerator handles lend native objects to child handles, add each loan's size
 * increase to their own running total, and take the object back when the child is released, unless
 * the lender has already closed. Static helpers build managed wrappers on raw native handles,
 * check which thread a call runs on, and queue reference releases per thread for a later sweep.
 * Much of the class is lazily filled static properties that fetch a native interop interface once
 * by its GUID and keep it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Data.Realtime;
using ArcGIS.Core.Geometry;
using Microsoft.Win32;
using ArcGIS.Core.Data.DDL;
using Microsoft.Win32.SafeHandles;
using System.Runtime.ConstrainedExecution;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Interop class to be used by Geometry library.
  /// </summary>
  public partial class Interop
  {
    #region core interop calls
    /// <summary>
    /// Native entry point. ExactSpelling makes the runtime bind this exact export name without
    /// trying A- or W-suffixed variants, and Cdecl means the caller pops the arguments. It returns
    /// a native accelerator pointer and reports a size through initialMemorySize.
    /// AcceleratorHandle's constructor takes a pointer and a size of this same shape.
    /// </summary>
    [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    internal extern static System.IntPtr CreateAccelerator(IntPtr buf, long bufferSize, SpatialReferenceTiny tiny, bool ks, out long initialMemorySize);
    #endregion

    #region embedded classes
    /// <summary>
    /// The SafeHandle for a datum transformation cache with an AO DatumTransfomationAccelerator.
    /// </summary>
    internal sealed class DatumTransformationCacheHandle : SafeHandle
    {
      /// <summary>
      /// Builds the native cache around the transformation at pDT. bClone is marshalled as a
      /// one-byte bool, and the cache's starting size comes back through initialMemoryPressure.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr CreateDatumTransformationCache(IntPtr pDT, [MarshalAs(UnmanagedType.I1)] bool bClone, out long initialMemoryPressure);

      /// <summary>
      /// Lends one native transformation from the cache. memoryPressure receives the extra bytes
      /// the loan cost, and the caller charges them to this cache.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr GetAODatumTransformation(IntPtr pDTAccelerator, out long memoryPressure);

      /// <summary>
      /// Hands a lent transformation back to the cache it came from.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void ReturnAODatumTransformation(IntPtr pDTAccelerator, IntPtr pDT);
      
      /// <summary>
      /// Frees the native cache itself. Only ReleaseHandle calls it here.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void DeleteDatumTransformationCache(IntPtr pDTAccelerator);

      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void DeleteDatumTransformationHandle(IntPtr pDTHandle);

      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern long GetAODatumTransformationMemoryPressure(IntPtr pDTHandle);

      /// <summary>
      /// Running total of bytes this cache has reported to the GC: the initial size plus every loan
      /// increment. Loans update it with Interlocked.Add, and ReleaseHandle removes the whole total
      /// in one call. Example: a start of 1000 and two loans of 200 each give 1400, and 1400 is
      /// removed on release.
      /// </summary>
      private long _memoryPressure;

      /// <summary>
      /// Wraps whatever the native call returns. A zero result is not rejected here. The wrapper
      /// then reports IsInvalid, GetDatumTransformationHandle throws, and SafeHandle never runs
      /// ReleaseHandle for it.
      /// </summary>
      public static DatumTransformationCacheHandle Create(IntPtr dtHandle, bool bClone)
      {
        long initialMemoryPressure;
        return new DatumTransformationCacheHandle(CreateDatumTransformationCache(dtHandle, bClone, out initialMemoryPressure), initialMemoryPressure);
      }

      /// <summary>
      /// The base gets IntPtr.Zero and ownsHandle true, so SafeHandle will run ReleaseHandle for a
      /// valid pointer; SetHandle then stores the real pointer. Only a positive size is reported,
      /// because AddMemoryPressure throws for zero or negative values.
      /// </summary>
      private DatumTransformationCacheHandle(IntPtr handle, long initialMemoryPressure)
        : base(IntPtr.Zero, true)
      {
        SetHandle(handle);
        _memoryPressure = initialMemoryPressure;
        if (_memoryPressure > 0)
          System.GC.AddMemoryPressure(_memoryPressure);
      }

      /// <summary>
      /// Zero is the only invalid value. SafeHandle skips ReleaseHandle for an invalid handle, so a
      /// zero pointer is never passed to DeleteDatumTransformationCache.
      /// </summary>
      public override bool IsInvalid
      {
        get { return handle == IntPtr.Zero; }
      }

      /// <summary>
      /// Returns the raw pointer without adding any reference, so the caller must keep this
      /// SafeHandle alive for as long as the pointer is in use.
      /// </summary>
      public IntPtr GetIntPtr()
      {
        return handle;
      }

      /// <summary>
      /// Throws a bare Exception on an invalid cache. Otherwise it borrows a native transformation,
      /// charges the loan's cost to this cache in both the GC and the running total, and wraps the
      /// pointer in a DatumTransformationHandle that remembers this cache so it can give the object
      /// back.
      /// </summary>
      internal DatumTransformationHandle GetDatumTransformationHandle()
      {
        if (IsInvalid)
          throw new Exception();

        long memoryPressure;
        IntPtr aoDT = GetAODatumTransformation(handle, out memoryPressure);
        if (memoryPressure > 0)
        {
          System.GC.AddMemoryPressure(memoryPressure);
          // Interlocked keeps the total exact when loans happen on several threads at once.
          // ReleaseHandle later removes the combined figure.
          System.Threading.Interlocked.Add(ref _memoryPressure, memoryPressure);
        }
        return DatumTransformationHandle.CreateImpl_(aoDT, this);
      }

      /// <summary>
      /// Does nothing once this cache is closed, because ReleaseHandle may already have deleted the
      /// native cache. The parameter is a transformation pointer despite its name.
      /// </summary>
      internal void ReturnDatumTransformation(IntPtr aoSpatialReference)
      {
        if (!IsClosed)
          ReturnAODatumTransformation(handle, aoSpatialReference);
      }

      /// <summary>
      /// Removes everything this cache reported to the GC, loans included, and then deletes the
      /// native cache. Returning true tells SafeHandle that the release succeeded.
      /// </summary>
      protected override bool ReleaseHandle()
      {
        if (_memoryPressure != 0)
        {
          System.GC.RemoveMemoryPressure(_memoryPressure);
          _memoryPressure = 0;
        }

        DeleteDatumTransformationCache(handle);
        handle = IntPtr.Zero;
        
        return true;
      }
    }

    /// <summary>
    /// The SafeHandle for an AO DatumTransformationhandle.
    /// </summary>
    internal sealed class DatumTransformationHandle : SafeHandle
    {
      /// <summary>
      /// Frees one native transformation handle. ReleaseHandle calls it for both lent and
      /// standalone handles.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void DeleteDatumTransformationHandle(IntPtr dtHandle);

      /// <summary>
      /// Native size of a standalone transformation. Only the cache-less constructor queries it.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern long GetAODatumTransformationMemoryPressure(IntPtr dtHandle);

      /// <summary>
      /// Set only on handles lent by a cache. ReleaseHandle uses it to hand the object back and
      /// then clears it.
      /// </summary>
      private DatumTransformationCacheHandle _cacheHandle;
      /// <summary>
      /// Bytes this handle reported itself. It stays zero for lent handles, because their cost was
      /// charged to the cache.
      /// </summary>
      private long _memoryPressure;

      /// <summary>
      /// A null transformation gives a zero, invalid handle whose GetIntPtr yields IntPtr.Zero.
      /// Otherwise the handle is borrowed from the transformation's TransformationCache.
      /// </summary>
      public static DatumTransformationHandle Create(DatumTransformation dt)
      {
        if (dt == null)
          return new DatumTransformationHandle(IntPtr.Zero);

        return dt.TransformationCache.GetDatumTransformationHandle();
      }

      /// <summary>
      /// Wraps a native transformation that belongs to no cache. This handle deletes it on release.
      /// </summary>
      public static DatumTransformationHandle CreateFromAOHandle(IntPtr srAOHandle)
      {
        return new DatumTransformationHandle(srAOHandle);
      }
            
      /// <summary>
      /// Constructor for handles with no cache. The base stores the pointer as its invalid marker,
      /// but IsInvalid is overridden, so only the value stored by SetHandle matters. The native
      /// size is queried and reported when positive, so this handle carries its own memory
      /// pressure.
      /// </summary>
      private DatumTransformationHandle(IntPtr handle)
        : base(handle, true)
      {
        SetHandle(handle);
        _memoryPressure = GetAODatumTransformationMemoryPressure(handle);
        if (_memoryPressure > 0)
          System.GC.AddMemoryPressure(_memoryPressure);
      }
      
      /// <summary>
      /// Wraps a pointer lent by acceleratorHandle. No size is queried, because the cache already
      /// counted the loan.
      /// </summary>
      internal static DatumTransformationHandle CreateImpl_(IntPtr handle, DatumTransformationCacheHandle acceleratorHandle)
      {
        return new DatumTransformationHandle(handle, acceleratorHandle);
      }

      /// <summary>
      /// No memory pressure is recorded here. _memoryPressure stays zero, and ReleaseHandle removes
      /// nothing for this handle.
      /// </summary>
      private DatumTransformationHandle(IntPtr handle, DatumTransformationCacheHandle acceleratorHandle)
        : base(handle, true)
      {
        SetHandle(handle);
        _cacheHandle = acceleratorHandle;
      }

      /// <summary>
      /// Zero alone is invalid, so the handle made for a null transformation is never passed to
      /// ReleaseHandle.
      /// </summary>
      public override bool IsInvalid
      {
        get { return handle == IntPtr.Zero; }
      }

      /// <summary>
      /// Raw pointer without an added reference. It is valid only while this handle is alive.
      /// </summary>
      internal IntPtr GetIntPtr()
      {
        return handle;
      }

      /// <summary>
      /// Release order: the object first goes back to its cache, if it has one and that cache is
      /// still open, then DeleteDatumTransformationHandle frees the pointer, then any pressure this
      /// handle reported is removed. Clearing _cacheHandle drops the reference to the cache.
      /// </summary>
      protected override bool ReleaseHandle()
      {
        if (_cacheHandle != null)
          _cacheHandle.ReturnDatumTransformation(handle);
        DeleteDatumTransformationHandle(handle);
        if (_memoryPressure > 0)
        {
          System.GC.RemoveMemoryPressure(_memoryPressure);
          _memoryPressure = 0;
        }
        _cacheHandle = null;
        handle = IntPtr.Zero;
        return true;
      }
    }

    /// <summary>
    /// The SafeHandle for a geometry. This class corresponds to an AO IGeometry.
    /// </summary>
    internal sealed class GeometryHandle : SafeHandle
    {
      /// <summary>
      /// Native size of a geometry. Only the constructor for owned geometries asks for it.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern long GetAOGeometryMemoryPressure(IntPtr geom);

      /// <summary>
      /// Sets a native geometry's spatial reference. It applies a borrowed geometry's replacement
      /// reference and later restores the original one.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void PutSpatialReference(IntPtr geom, IntPtr sr);

      /// <summary>
      /// Frees a native geometry handle. ReleaseHandle calls it in every case, including for
      /// borrowed geometries.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void DeleteGeometryHandle(IntPtr acc);

      /// <summary>
      /// Frees the original spatial reference pointer that GetSpatialReference returned.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void DeleteSpatialReferenceHandle(IntPtr srHandle);

      /// <summary>
      /// Reads a geometry's current spatial reference as a pointer. ReleaseHandle later frees it
      /// with DeleteSpatialReferenceHandle.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr GetSpatialReference(IntPtr geometryHandle);

      /// <summary>
      /// Replacement spatial reference owned by this handle and disposed in ReleaseHandle. It is
      /// set only on geometries borrowed from an accelerator together with a new reference.
      /// </summary>
      private SpatialReferenceHandle _srHandle;
      /// <summary>
      /// True when an accelerator lent the geometry and a new spatial reference was applied to it.
      /// The original must then be put back before the geometry is returned.
      /// </summary>
      private bool _restoreSR;
      /// <summary>
      /// Bytes reported for geometries built from a buffer or wrapped directly. It stays zero for
      /// geometries borrowed from an accelerator.
      /// </summary>
      private long _memoryPressure;
      /// <summary>
      /// Accelerator that lent the geometry, or null. ReleaseHandle returns the geometry to it.
      /// </summary>
      private AcceleratorHandle _accelerator;

      /// <summary>
      /// Uses the geometry's own spatial reference.
      /// </summary>
      public static GeometryHandle CreateWithUnknownSR(ArcGIS.Core.Geometry.Geometry geometry)
      {
        return CreateWithUnknownSR(geometry, geometry.SpatialReference);
      }
      /// <summary>
      /// An accelerated geometry is borrowed from its accelerator as it is, and sr is not used on
      /// that path. Otherwise the geometry is written into a shape buffer, and native code builds a
      /// new geometry that carries the cache's unknown spatial reference variant, obtained through
      /// SpatialReferenceHandle.CreateUCS.
      /// </summary>
      public static GeometryHandle CreateWithUnknownSR(ArcGIS.Core.Geometry.Geometry geometry, SpatialReference sr)
      {
        if (geometry.IsAccelerated())
          return geometry.GetAcceleratorHandle().GetAOGeometry();

        // The spatial reference handle is needed only for the native build call. The using block
        // disposes it afterwards, which sends it back to its cache.
        using (SpatialReferenceHandle srHandle = SpatialReferenceHandle.CreateUCS(sr))
        {
          bool noCopy;
          // noCopy reports whether the buffer came from the shared pool. Only in that case must it
          // be handed back.
          byte[] buffer = Utilities.PooledBufferFromGeometry(geometry, true, out noCopy);

          try
          {
            // Geometry here is Interop's IGeometryIOP property, not the ArcGIS.Core.Geometry
            // namespace, because member lookup inside the class finds the property first. The
            // private constructor then queries and reports the new geometry's native size.
            return new GeometryHandle(Geometry.HandleFromBufferWithNativeSR(buffer, srHandle.GetIntPtr(), (int)geometry.mitaDorType, geometry.IsKnownSimple, false));
          }
          finally
          {
            // Runs even if the native build throws, so a pooled buffer is never kept out of the
            // pool.
            if (noCopy)
              ArcGIS.Core.Internal.Geometry.ShapeBufferHelper.ReturnPooledBuffer(buffer);
          }
        }
      }

      /// <summary>
      /// Keeps the geometry's own spatial reference.
      /// </summary>
      public static GeometryHandle CreateWithSR(ArcGIS.Core.Geometry.Geometry geometry)
      {
        return Create(geometry, geometry.SpatialReference);
      }
      /// <summary>
      /// For an accelerated geometry the spatial reference handle is not disposed here. It passes
      /// into the borrowed GeometryHandle, which applies it to the native geometry and disposes it
      /// on release. The other path matches CreateWithUnknownSR, except that it uses the full
      /// reference from SpatialReferenceHandle.Create.
      /// </summary>
      public static GeometryHandle Create(ArcGIS.Core.Geometry.Geometry geometry, SpatialReference sr)
      {
        if (geometry.IsAccelerated())
        {
          // There is no using block here, because the returned handle takes ownership of srHandle.
          SpatialReferenceHandle srHandle = SpatialReferenceHandle.Create(sr);
          return geometry.GetAcceleratorHandle().GetAOGeometry(srHandle);
        }

        using (SpatialReferenceHandle srHandle = SpatialReferenceHandle.Create(sr))
        {
          bool noCopy;
          byte[] buffer = Utilities.PooledBufferFromGeometry(geometry, true, out noCopy);

          try
          {
            return new GeometryHandle(Geometry.HandleFromBufferWithNativeSR(buffer, srHandle.GetIntPtr(), (int)geometry.mitaDorType, geometry.IsKnownSimple, false));
          }
          finally
          {
            if (noCopy)
              ArcGIS.Core.Internal.Geometry.ShapeBufferHelper.ReturnPooledBuffer(buffer);
          }
        }
      }

      /// <summary>
      /// Spatial reference the borrowed geometry had before this handle replaced it. It is zero
      /// when nothing is to be restored.
      /// </summary>
      private IntPtr _originalSRHandle = IntPtr.Zero;

      /// <summary>
      /// Wraps a geometry that this handle owns outright. A zero pointer skips the size query and
      /// leaves the handle invalid, so ReleaseHandle never runs for it.
      /// </summary>
      private GeometryHandle(IntPtr h)
        : base(IntPtr.Zero, true)
      {
        SetHandle(h);        
        if (h != IntPtr.Zero)
        {
          _memoryPressure = GetAOGeometryMemoryPressure(h);
          if (_memoryPressure > 0)
            System.GC.AddMemoryPressure(_memoryPressure);
        }
      }

      #region Core Objects

      /// <summary>
      /// Wraps an existing native geometry pointer, and the handle becomes responsible for deleting
      /// it.
      /// </summary>
      public static GeometryHandle Create(IntPtr aoHandle)
      {
        return new GeometryHandle(aoHandle);
      }

      /// <summary>
      /// Internal constructor. to be used by core objects implementation only.
      /// </summary>
      internal static GeometryHandle CreateImpl_(IntPtr h, AcceleratorHandle accelerator, SpatialReferenceHandle srHandle)
      {
        return new GeometryHandle(h, accelerator, srHandle);
      }

      /// <summary>
      /// The original spatial reference is read before the new one is applied, so ReleaseHandle can
      /// restore it. srHandle must not be null, because its pointer is read at once. No memory
      /// pressure is recorded, since the accelerator counted the loan.
      /// </summary>
      private GeometryHandle(IntPtr h, AcceleratorHandle accelerator, SpatialReferenceHandle srHandle)
        : base(IntPtr.Zero, true)
      {
        _restoreSR = accelerator != null;
        _accelerator = accelerator;
        _srHandle = srHandle;
        _originalSRHandle = _restoreSR ? GetSpatialReference(h) : IntPtr.Zero;
        SetHandle(h);
        PutSpatialReference(h, srHandle.GetIntPtr());
      }

      /// <summary>
      /// Internal constructor. to be used by core objects implementation only.
      /// </summary>
      internal static GeometryHandle CreateImpl_(IntPtr h, AcceleratorHandle accelerator)
      {
        return new GeometryHandle(h, accelerator);
      }

      /// <summary>
      /// Borrowed geometry that keeps its own spatial reference. Nothing is restored and no
      /// reference handle is owned.
      /// </summary>
      private GeometryHandle(IntPtr h, AcceleratorHandle accelerator)
        : base(IntPtr.Zero, true)
      {
        _accelerator = accelerator;
        SetHandle(h);
      }
      #endregion

      #region Public properties

      /// <summary>
      /// Raw pointer with no added reference. It is valid only while this handle is alive.
      /// </summary>
      public IntPtr GetIntPtr()
      {
        return handle;
      }

      /// <summary>
      /// Zero is the only invalid value, so a zero geometry is never passed to the release steps.
      /// </summary>
      public override bool IsInvalid
      {
        get { return handle == System.IntPtr.Zero; }
      }
      #endregion

      #region Overrides
      /// <summary>
      /// Steps run in this order: put back and free the original spatial reference, dispose the
      /// replacement, return the geometry to its accelerator, delete this handle's pointer, then
      /// remove any reported pressure. The restore comes before the return, so the accelerator gets
      /// the geometry back with the reference it had when it was lent.
      /// </summary>
      protected override bool ReleaseHandle()
      {
        if (_restoreSR)
        {
          PutSpatialReference(handle, _originalSRHandle);
          DeleteSpatialReferenceHandle(_originalSRHandle);
        }

        if (_srHandle != null)
          _srHandle.Dispose();

        if (_accelerator != null)
          _accelerator.ReturnGeometry(this);

        // The handle is deleted even for a borrowed geometry, after the accelerator has taken the
        // object back.
        DeleteGeometryHandle(handle);
        if (_memoryPressure != 0)
          System.GC.RemoveMemoryPressure(_memoryPressure);

        return true;
      }
      #endregion
    }

    /// <summary>
    /// The SafeHandle for geometry accelerator. This class corresponds to ArcGIS.Core.Internal.Geometry.Accelerator.
    /// </summary>
    internal sealed class AcceleratorHandle : SafeHandle
    {
      /// <summary>
      /// Lends the accelerator's native geometry. memoryPressureIncrement receives the extra bytes
      /// the loan cost.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr GetAOGeometryFromAccelerator(IntPtr accelerator, out long memoryPressureIncrement);

      /// <summary>
      /// Takes a lent geometry back into the accelerator.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr ReturnAOGeometryToAccelerator(IntPtr accelerator, IntPtr geometry);

      /// <summary>
      /// Frees the native accelerator. ReleaseHandle calls it only for a nonzero pointer.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void DeleteAccelerator(IntPtr acc);

      /// <summary>
      /// Total bytes reported to the GC: the size given to the constructor plus every loan
      /// increment. Example: a size of 500 and one loan of 40 give 540, all of it removed on
      /// release.
      /// </summary>
      private long _memoryPressure;
      /// <summary>
      /// Takes an existing native accelerator and its size. Only a positive size is reported,
      /// because AddMemoryPressure rejects zero and negative values.
      /// </summary>
      public AcceleratorHandle(IntPtr h, long sz)
        : base(IntPtr.Zero, true)
      {
        SetHandle(h);
        _memoryPressure = sz;
        if (_memoryPressure > 0)
          System.GC.AddMemoryPressure(_memoryPressure);        
      }

      /// <summary>
      /// Raw accelerator pointer without an added reference.
      /// </summary>
      public IntPtr GetHandle()
      {
        return handle;
      }

      /// <summary>
      /// Borrows the native geometry and wraps it with srHandle applied. The wrapper restores the
      /// original reference and returns the geometry on release. A zero result throws a bare
      /// Exception before anything is charged.
      /// </summary>
      public GeometryHandle GetAOGeometry(SpatialReferenceHandle srHandle)
      {
        long memoryPressure;
        IntPtr aoGeom = GetAOGeometryFromAccelerator(handle, out memoryPressure);
        if (aoGeom == IntPtr.Zero)
          throw new System.Exception();
        // A zero increment is skipped, because AddMemoryPressure rejects zero. Interlocked keeps
        // the running total exact across threads.
        if (memoryPressure != 0)
        {
          System.Threading.Interlocked.Add(ref _memoryPressure, memoryPressure);
          System.GC.AddMemoryPressure(memoryPressure);
        }
        return GeometryHandle.CreateImpl_(aoGeom, this, srHandle);
      }

      /// <summary>
      /// Same loan as the overload above, but the geometry keeps its own spatial reference.
      /// </summary>
      public GeometryHandle GetAOGeometry()
      {
        long memoryPressure;
        IntPtr aoGeom = GetAOGeometryFromAccelerator(handle, out memoryPressure);
        if (aoGeom == IntPtr.Zero)
          throw new System.Exception();
        if (memoryPressure != 0)
        {
          System.Threading.Interlocked.Add(ref _memoryPressure, memoryPressure);
          System.GC.AddMemoryPressure(memoryPressure);
        }
        return GeometryHandle.CreateImpl_(aoGeom, this);
      }

      /// <summary>
      /// Skipped once the accelerator is closed, since its native object may already be deleted.
      /// </summary>
      public void ReturnGeometry(GeometryHandle geometry)
      {
        if (!IsClosed)
          ReturnGeometry(geometry.GetIntPtr());
      }

      /// <summary>
      /// Unlike the GeometryHandle overload, this one does not check IsClosed, so the caller must
      /// know that the accelerator is still open.
      /// </summary>
      public void ReturnGeometry(IntPtr geometry)
      {
        ReturnAOGeometryToAccelerator(handle, geometry);
      }

      public override bool IsInvalid
      {
        get { return handle == System.IntPtr.Zero; }
      }

      /// <summary>
      /// Removes the whole total, loans included, zeroes it, and deletes the native accelerator if
      /// the pointer is nonzero.
      /// </summary>
      protected override bool ReleaseHandle()
      {
        if (_memoryPressure > 0)
          System.GC.RemoveMemoryPressure(_memoryPressure);
        _memoryPressure = 0;
        if (handle != System.IntPtr.Zero)
          DeleteAccelerator(handle);
        return true;
      }
    }

    /// <summary>
    /// The SafeHandle for a 3D object. This class corresponds to an AO I3DObjecthandle.
    /// </summary>
    internal sealed class C3DObjectHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
      /// <summary>
      /// Drops one native reference on the 3D object. ReleaseHandle makes this call once for each
      /// wrapper.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr Release3DObjectHandle(IntPtr the3DObjectHandle);

      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr AddRef3DObjectHandle(IntPtr the3DObjectHandle);

      /// <summary>
      /// Native size of the 3D object, reported to the GC at construction.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern long Get3DObjectMemoryPressure(IntPtr the3DObjectHandle);

      /// <summary>
      /// Size reported at construction and removed in ReleaseHandle.
      /// </summary>
      private long _memoryPressure;

      /// <summary>
      /// Wraps an existing pointer. Each wrapper releases one native reference when it is freed.
      /// </summary>
      public static C3DObjectHandle Create(IntPtr h)
      {
        return new C3DObjectHandle(h);
      }

      /// <summary>
      /// The base class treats both 0 and -1 as invalid, so SafeHandle skips ReleaseHandle for
      /// either value. The size is queried for any pointer passed in.
      /// </summary>
      private C3DObjectHandle(IntPtr h)
        : base(true)
      {
        SetHandle(h);
        _memoryPressure = Get3DObjectMemoryPressure(h);
        if (_memoryPressure > 0)
          System.GC.AddMemoryPressure(_memoryPressure);
      }

      /// <summary>
      /// Raw pointer with no added reference. It is valid only while this handle is alive.
      /// </summary>
      public IntPtr GetIntPtr()
      {
        return handle;
      }

      /// <summary>
      /// Removes any reported pressure first, then releases the native reference if the pointer is
      /// nonzero, and zeroes the stored pointer.
      /// </summary>
      protected override bool ReleaseHandle()
      {
        if (_memoryPressure != 0)
        {
          System.GC.RemoveMemoryPressure(_memoryPressure);
          _memoryPressure = 0;
        }
        if (handle != IntPtr.Zero)
        {
          Release3DObjectHandle(handle);
          handle = IntPtr.Zero;
        }

        return true;
      }
    }

    /// <summary>
    /// The SafeHandle for a spatial reference cache with an AO ISpatialReferenceAccelerator.
    /// </summary>
    internal sealed class SpatialReferenceCacheHandle : SafeHandle
    {
      /// <summary>
      /// Lends the cache's spatial reference. memoryPressure receives the loan's extra bytes.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr GetAOSpatialReference(IntPtr accelerator, out long memoryPressure);

      /// <summary>
      /// Like GetAOSpatialReference, but lends the cache's unknown spatial reference variant, which
      /// CreateUCS uses.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr GetAOUnknownSpatialReference(IntPtr accelerator, out long memoryPressure);

      /// <summary>
      /// Takes a lent spatial reference back without releasing it.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void ReturnAOSpatialReference(IntPtr accelerator, IntPtr spatialReferenceHandle);

      /// <summary>
      /// Takes a lent spatial reference back and releases it in one call. SpatialReferenceHandle
      /// uses this when it is released.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void ReturnAndReleaseAOSpatialReference(IntPtr accelerator, IntPtr spatialReferenceHandle);

      /// <summary>
      /// Frees the native cache. Only ReleaseHandle calls it.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr DeleteSpatialReferenceCache(IntPtr accelerator);

      /// <summary>
      /// Builds the native cache. bClone is marshalled as a one-byte bool, and the starting size
      /// comes back through memoryPressure.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr CreateSpatialReferenceCache(IntPtr srHandle, [MarshalAs(UnmanagedType.I1)] bool bClone, out long memoryPressure);

      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern long GetAOSpatialReferenceMemoryPressure(IntPtr srHandle);

      /// <summary>
      /// Native hash of the cache, returned as a long.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern long SRAcceleratorHashCode(IntPtr accelerator);

      /// <summary>
      /// Native comparison of two caches, returned as an int.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern Int32 SRAcceleratorEquals(IntPtr accelerator1, IntPtr accelerator2);


      /// <summary>
      /// A zero native cache throws a bare Exception, so a wrapper is made only for a real cache.
      /// This differs from DatumTransformationCacheHandle.Create.
      /// </summary>
      public static SpatialReferenceCacheHandle Create(IntPtr srHandle, bool bClone)
      {
        long initialMemoryPressure;
        IntPtr acc = CreateSpatialReferenceCache(srHandle, bClone, out initialMemoryPressure);
        if (acc == IntPtr.Zero)
          throw new System.Exception();

        return new SpatialReferenceCacheHandle(acc, initialMemoryPressure);
      }

      /// <summary>
      /// Running total of bytes reported: the initial size plus every loan increment, all removed
      /// in ReleaseHandle.
      /// </summary>
      private long _memoryPressure;

      /// <summary>
      /// Only a positive starting size is reported, because AddMemoryPressure rejects zero and
      /// negative values.
      /// </summary>
      private SpatialReferenceCacheHandle(IntPtr handle, long initialMemoryPressure)
        : base(IntPtr.Zero, true)
      {
        SetHandle(handle);
        _memoryPressure = initialMemoryPressure;
        if (_memoryPressure > 0)
          System.GC.AddMemoryPressure(_memoryPressure);
      }

      /// <summary>
      /// Zero is the only invalid value. Create never wraps zero, so an instance turns invalid only
      /// after release.
      /// </summary>
      public override bool IsInvalid
      {
        get { return handle == IntPtr.Zero; }
      }

      /// <summary>
      /// Raw pointer without an added reference.
      /// </summary>
      public IntPtr GetIntPtr()
      {
        return handle;
      }

      /// <summary>
      /// Throws a bare Exception on an invalid cache. Otherwise it borrows a spatial reference,
      /// charges the loan to this cache, and wraps the pointer in a SpatialReferenceHandle that
      /// gives it back on release.
      /// </summary>
      internal SpatialReferenceHandle GetSpatialReferenceHandle()
      {
        if (IsInvalid)
          throw new Exception();

        long memoryPressure;
        IntPtr aoSpatialReference = GetAOSpatialReference(handle, out memoryPressure);
        if (memoryPressure > 0)
        {
          System.GC.AddMemoryPressure(memoryPressure);
          System.Threading.Interlocked.Add(ref _memoryPressure, memoryPressure);
        }
        return SpatialReferenceHandle.CreateImpl_(aoSpatialReference, this);
      }

      /// <summary>
      /// Same steps as GetSpatialReferenceHandle, but it lends the unknown spatial reference
      /// variant.
      /// </summary>
      internal SpatialReferenceHandle GetUnknownSpatialReferenceHandle()
      {
        if (IsInvalid)
          throw new Exception();

        long memoryPressure;
        IntPtr aoSpatialReference = GetAOUnknownSpatialReference(handle, out memoryPressure);
        if (memoryPressure > 0)
        {
          System.GC.AddMemoryPressure(memoryPressure);
          System.Threading.Interlocked.Add(ref _memoryPressure, memoryPressure);
        }
        return SpatialReferenceHandle.CreateImpl_(aoSpatialReference, this);
      }

      /// <summary>
      /// Gives a lent reference back without releasing it, and does nothing once this cache is
      /// closed.
      /// </summary>
      internal void ReturnSpatialReference(IntPtr aoSpatialReference)
      {
        if (!IsClosed)
          ReturnAOSpatialReference(handle, aoSpatialReference);
      }
      /// <summary>
      /// Returns and releases in one native call. Once the cache is closed, the call is skipped.
      /// </summary>
      internal void ReturnAndReleaseSpatialReference(IntPtr aoSpatialReference)
      {
        if (!IsClosed)
          ReturnAndReleaseAOSpatialReference(handle, aoSpatialReference);
      }

      /// <summary>
      /// Removes every byte this cache reported, loans included, then deletes the native cache and
      /// zeroes the stored pointer.
      /// </summary>
      protected override bool ReleaseHandle()
      {
        if (_memoryPressure != 0)
        {
          System.GC.RemoveMemoryPressure(_memoryPressure);
          _memoryPressure = 0;
        }

        DeleteSpatialReferenceCache(handle);
        handle = IntPtr.Zero;
        
        return true;
      }

      /// <summary>
      /// Throws on an invalid cache. Otherwise the hash comes from native code as a long.
      /// </summary>
      public long GetSRAcceleratorHashCode()
      {
        if (IsInvalid)
          throw new Exception();

        return SRAcceleratorHashCode(handle);
      }

      /// <summary>
      /// Returns the native int as it is. other must not be null, because its handle field is read
      /// directly, and its validity is not checked.
      /// </summary>
      public int isEqualForHashing(SpatialReferenceCacheHandle other)
      {
        if (IsInvalid)
          throw new Exception();

        return SRAcceleratorEquals(handle, other.handle);
      }
    }

    /// <summary>
    /// The SafeHandle for an AO Spatialreferencehandle.
    /// </summary>
    internal sealed class SpatialReferenceHandle : SafeHandle
    {
      /// <summary>
      /// Frees one native spatial reference handle. It is used for standalone handles and by
      /// ReleaseSpatialReference.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void DeleteSpatialReferenceHandle(IntPtr srHandle);

      /// <summary>
      /// Native size of a standalone spatial reference.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern long GetAOSpatialReferenceMemoryPressure(IntPtr srHandle);

      /// <summary>
      /// Set only on handles lent by a cache. It decides how ReleaseHandle frees the pointer.
      /// </summary>
      private SpatialReferenceCacheHandle _cacheHandle;
      /// <summary>
      /// Bytes this handle reported itself. It stays zero for lent handles.
      /// </summary>
      private long _memoryPressure;

      /// <summary>
      /// A null spatial reference gives a zero, invalid handle. Otherwise a handle is borrowed from
      /// the reference's SpatialReferenceCache.
      /// </summary>
      public static SpatialReferenceHandle Create(SpatialReference sr)
      {
        if (sr == null)
          return new SpatialReferenceHandle(IntPtr.Zero);

        return sr.SpatialReferenceCache.GetSpatialReferenceHandle();
      }

      /// <summary>
      /// Same as Create, but borrows the cache's unknown spatial reference variant.
      /// </summary>
      public static SpatialReferenceHandle CreateUCS(SpatialReference sr)
      {
        if (sr == null)
          return new SpatialReferenceHandle(IntPtr.Zero);

        return sr.SpatialReferenceCache.GetUnknownSpatialReferenceHandle();
      }

      /// <summary>
      /// Wraps a native spatial reference that belongs to no cache. This handle deletes it on
      /// release.
      /// </summary>
      public static SpatialReferenceHandle CreateFromAOHandle(IntPtr srAOHandle)
      {
        return new SpatialReferenceHandle(srAOHandle);
      }
            
      /// <summary>
      /// The base stores the pointer as its invalid marker, but IsInvalid is overridden, so only
      /// SetHandle's value counts. A positive native size is reported, so this handle carries its
      /// own pressure.
      /// </summary>
      private SpatialReferenceHandle(IntPtr handle)
        : base(handle, true)
      {
        SetHandle(handle);
        _memoryPressure = GetAOSpatialReferenceMemoryPressure(handle);
        if (_memoryPressure > 0)
          System.GC.AddMemoryPressure(_memoryPressure);
      }

      /// <summary>
      /// Wraps a pointer lent by acceleratorHandle without querying its size, because the cache
      /// counted the loan.
      /// </summary>
      internal static SpatialReferenceHandle CreateImpl_(IntPtr handle, SpatialReferenceCacheHandle acceleratorHandle)
      {
        return new SpatialReferenceHandle(handle, acceleratorHandle);
      }

      private SpatialReferenceHandle(IntPtr handle, SpatialReferenceCacheHandle acceleratorHandle)
        : base(handle, true)
      {
        SetHandle(handle);
        _cacheHandle = acceleratorHandle;
      }

      /// <summary>
      /// Zero is the only invalid value. A handle made for a null reference therefore never reaches
      /// ReleaseHandle.
      /// </summary>
      public override bool IsInvalid
      {
        get { return handle == IntPtr.Zero; }
      }

      /// <summary>
      /// Raw pointer with no added reference, valid while this handle is alive.
      /// </summary>
      internal IntPtr GetIntPtr()
      {
        return handle;
      }

      /// <summary>
      /// A lent reference goes back to its cache through ReturnAndReleaseSpatialReference, which is
      /// skipped if the cache has closed. A standalone reference is deleted directly. The two cases
      /// exclude each other, whereas DatumTransformationHandle and VCSHandle always delete after
      /// returning.
      /// </summary>
      protected override bool ReleaseHandle()
      {
        if (_cacheHandle != null)
          _cacheHandle.ReturnAndReleaseSpatialReference(handle);
        else
          DeleteSpatialReferenceHandle(handle);
        if (_memoryPressure > 0)
        {
          System.GC.RemoveMemoryPressure(_memoryPressure);
          _memoryPressure = 0;
        }
        _cacheHandle = null;
        handle = IntPtr.Zero;
        return true;
      }


      /// <summary>
      /// Frees a raw native spatial reference that has no wrapper. Zero is ignored.
      /// </summary>
      internal static void ReleaseSpatialReference(IntPtr aoSRHandle)
      {
        if (aoSRHandle != IntPtr.Zero)
          DeleteSpatialReferenceHandle(aoSRHandle);
      }
    }

    /// <summary>
    /// The SafeHandle for a VCS cache with an AO IVCSAccelerator.
    /// </summary>
    internal sealed class VCSCacheHandle : SafeHandle
    {
      /// <summary>
      /// Lends the cache's vertical coordinate system. memoryPressure receives the loan's extra
      /// bytes.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr GetAOVCS(IntPtr accelerator, out long memoryPressure);

      /// <summary>
      /// Takes a lent vertical coordinate system back into the cache.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void ReturnAOVCS(IntPtr accelerator, IntPtr spatialReferenceHandle);

      /// <summary>
      /// Frees the native cache. Only ReleaseHandle calls it.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr DeleteVCSCache(IntPtr accelerator);

      /// <summary>
      /// Builds the native cache. bClone is marshalled as a one-byte bool, and the starting size
      /// comes back through memoryPressure.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern IntPtr CreateVCSCache(IntPtr srHandle, [MarshalAs(UnmanagedType.I1)] bool bClone, out long memoryPressure);

      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern long GetAOVCSMemoryPressure(IntPtr srHandle);

      /// <summary>
      /// Native hash of the cache, returned as a long.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern long VCSAcceleratorHashCode(IntPtr accelerator);

      /// <summary>
      /// Native comparison of two caches, returned as an int.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern Int32 VCSAcceleratorEquals(IntPtr accelerator1, IntPtr accelerator2);


      /// <summary>
      /// A zero native cache throws a bare Exception, so a wrapper always holds a real pointer.
      /// </summary>
      public static VCSCacheHandle Create(IntPtr srHandle, bool bClone)
      {
        long initialMemoryPressure;
        IntPtr acc = CreateVCSCache(srHandle, bClone, out initialMemoryPressure);
        if (acc == IntPtr.Zero)
          throw new System.Exception();

        return new VCSCacheHandle(acc, initialMemoryPressure);
      }

      /// <summary>
      /// Running total of bytes reported: the initial size plus every loan increment.
      /// </summary>
      private long _memoryPressure;

      /// <summary>
      /// Only a positive starting size is reported, because AddMemoryPressure rejects zero and
      /// negative values.
      /// </summary>
      private VCSCacheHandle(IntPtr handle, long initialMemoryPressure)
        : base(IntPtr.Zero, true)
      {
        SetHandle(handle);
        _memoryPressure = initialMemoryPressure;
        if (_memoryPressure > 0)
          System.GC.AddMemoryPressure(_memoryPressure);
      }

      /// <summary>
      /// Zero alone is invalid.
      /// </summary>
      public override bool IsInvalid
      {
        get { return handle == IntPtr.Zero; }
      }

      /// <summary>
      /// Raw pointer without an added reference.
      /// </summary>
      public IntPtr GetIntPtr()
      {
        return handle;
      }

      /// <summary>
      /// Throws a bare Exception on an invalid cache. Otherwise it borrows a vertical coordinate
      /// system, charges the loan here, and wraps the pointer in a VCSHandle that gives it back on
      /// release.
      /// </summary>
      internal VCSHandle GetVCSHandle()
      {
        if (IsInvalid)
          throw new Exception();

        long memoryPressure;
        IntPtr aoVCS = GetAOVCS(handle, out memoryPressure);
        if (memoryPressure > 0)
        {
          System.GC.AddMemoryPressure(memoryPressure);
          // Interlocked keeps the total exact when several threads borrow at once.
          System.Threading.Interlocked.Add(ref _memoryPressure, memoryPressure);
        }
        return VCSHandle.CreateImpl_(aoVCS, this);
      }

      /// <summary>
      /// Skipped once this cache is closed, since ReleaseHandle may already have deleted the native
      /// cache.
      /// </summary>
      internal void ReturnVCS(IntPtr aoSpatialReference)
      {
        if (!IsClosed)
          ReturnAOVCS(handle, aoSpatialReference);
      }

      /// <summary>
      /// Removes all reported bytes, loans included, then deletes the native cache and zeroes the
      /// stored pointer.
      /// </summary>
      protected override bool ReleaseHandle()
      {
        if (_memoryPressure != 0)
        {
          System.GC.RemoveMemoryPressure(_memoryPressure);
          _memoryPressure = 0;
        }

        DeleteVCSCache(handle);
        handle = IntPtr.Zero;
        
        return true;
      }

      /// <summary>
      /// Throws on an invalid cache. Otherwise the hash comes from native code as a long.
      /// </summary>
      public long GetVCSAcceleratorHashCode()
      {
        if (IsInvalid)
          throw new Exception();

        return VCSAcceleratorHashCode(handle);
      }

      /// <summary>
      /// Returns the native int as it is. other must not be null, because its handle field is read
      /// directly.
      /// </summary>
      public int isEqualForHashing(VCSCacheHandle other)
      {
        if (IsInvalid)
          throw new Exception();

        return VCSAcceleratorEquals(handle, other.handle);
      }
    }

    ///<summary>
    ///The SafeHandle for a 3D spatial reference. This class corresponds to an AO VerticalCoordinateSystem.
    ///</summary>
    internal sealed class VCSHandle : SafeHandle
    {
      /// <summary>
      /// Frees one native vertical coordinate system handle.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern void DeleteVCSHandle(IntPtr srHandle);

      /// <summary>
      /// Native size of a standalone vertical coordinate system.
      /// </summary>
      [DllImport("CoreInterop.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
      static extern long GetAOVCSMemoryPressure(IntPtr srHandle);

      /// <summary>
      /// Set only on handles lent by a cache, so that ReleaseHandle can give the object back.
      /// </summary>
      private VCSCacheHandle _cacheHandle;
      /// <summary>
      /// Bytes this handle reported itself. It stays zero for lent handles.
      /// </summary>
      private long _memoryPressure;

      /// <summary>
      /// A null system gives a zero, invalid handle. Otherwise a handle is borrowed from the
      /// system's VCSCache.
      /// </summary>
      public static VCSHandle Create(VerticalCoordinateSystem sr)
      {
        if (sr == null)
          return new VCSHandle(IntPtr.Zero);

        return sr.VCSCache.GetVCSHandle();
      }

      /// <summary>
      /// Wraps a native pointer that belongs to no cache. This handle deletes it on release.
      /// </summary>
      public static VCSHandle CreateFromAOHandle(IntPtr srAOHandle)
      {
        return new VCSHandle(srAOHandle);
      }

      /// <summary>
      /// Stores the pointer and reports its native size when that size is positive.
      /// </summary>
      private VCSHandle(IntPtr handle)
        : base(handle, true)
      {
        SetHandle(handle);
        _memoryPressure = GetAOVCSMemoryPressure(handle);
        if (_memoryPressure > 0)
          System.GC.AddMemoryPressure(_memoryPressure);
      }

      /// <summary>
      /// Wraps a pointer lent by acceleratorHandle without querying its size, because the cache
      /// counted the loan.
      /// </summary>
      internal static VCSHandle CreateImpl_(IntPtr handle, VCSCacheHandle acceleratorHandle)
      {
        return new VCSHandle(handle, acceleratorHandle);
      }

      private VCSHandle(IntPtr handle, VCSCacheHandle acceleratorHandle)
        : base(handle, true)
      {
        SetHandle(handle);
        _cacheHandle = acceleratorHandle;
      }

      /// <summary>
      /// Zero is the only invalid value, so the handle made for a null system never reaches
      /// ReleaseHandle.
      /// </summary>
      public override bool IsInvalid
      {
        get { return handle == IntPtr.Zero; }
      }

      /// <summary>
      /// Raw pointer with no added reference, valid while this handle is alive.
      /// </summary>
      internal IntPtr GetIntPtr()
      {
        return handle;
      }

      /// <summary>
      /// The object is returned to its cache if that cache is still open, and the pointer is then
      /// deleted in every case. Finally any pressure this handle reported is removed and the cache
      /// reference is cleared.
      /// </summary>
      protected override bool ReleaseHandle()
      {
        if (_cacheHandle != null)
          _cacheHandle.ReturnVCS(handle);
        DeleteVCSHandle(handle);
        if (_memoryPressure > 0)
        {
          System.GC.RemoveMemoryPressure(_memoryPressure);
          _memoryPressure = 0;
        }
        _cacheHandle = null;
        handle = IntPtr.Zero;
        return true;
      }


      /// <summary>
      /// Frees a raw native vertical coordinate system that has no wrapper. Zero is ignored.
      /// </summary>
      internal static void ReleaseVCS(IntPtr aoSRHandle)
      {
        if (aoSRHandle != IntPtr.Zero)
          DeleteVCSHandle(aoSRHandle);
      }
    }
    #endregion

    #region Public static methods
    #region Core Objects
    /// <summary>
    /// Return geometry from geometryXml.
    /// </summary>
    /// <param name="geometryXml">A geometry xml</param>
    /// <returns>A Geometry object</returns>
    public static ArcGIS.Core.Geometry.Geometry FromXml(string geometryXml)
    {
      // Inside the process named by InstallationInfo.ExecutableName, the call must come from an
      // STA thread that is not the GUI thread. Elsewhere any STA thread will do. Any other thread
      // gets ConstructedOnWrongThreadException before the XML is parsed.
      if (IsRunningInElraVo())
      {
        if (!IsRunningOnSTAThread() || IsRunningOnGUIThread())
          throw new ConstructedOnWrongThreadException();
      }
      else
      {
        if (!IsRunningOnSTAThread())
          throw new ConstructedOnWrongThreadException();
      }

      return Utilities.FromXml(geometryXml);
    }

    public static CoreObjectsBase CreateCoreObjectsBaseFromGeometry(ArcGIS.Core.Geometry.Geometry geometry)
    {
      // Same thread rule as FromXml.
      if (IsRunningInElraVo())
      {
        if (!IsRunningOnSTAThread() || IsRunningOnGUIThread())
          throw new ConstructedOnWrongThreadException();
      }
      else
      {
        if (!IsRunningOnSTAThread())
          throw new ConstructedOnWrongThreadException();
      }

      // A null geometry yields an empty MapPointBuilder, with no spatial reference and attached to
      // a zero native handle, rather than null.
      if (geometry == null)
      {
        var emptyPointBuilder = new ArcGIS.Core.Geometry.MapPointBuilder((SpatialReference)null);
        emptyPointBuilder.Attach(IntPtr.Zero);
        return emptyPointBuilder;
      }

      return geometry.ToCoreObjectsBase();
    }

    /// <summary>
    /// Create a geometry wrapper on an AO geometry handle.
    /// </summary>
    /// <returns>A geometry.</returns>
    public static ArcGIS.Core.Geometry.Geometry CreateGeometryWrapperOnHandle(IntPtr handle, bool addRef = false)
    {
      // These handle-based factories run no thread check, unlike FromXml. addRef is passed
      // straight to Utilities.GeometryFromHandle.
      return Utilities.GeometryFromHandle(handle, addRef);
    }

    /// <summary>
    /// Create a geometry wrapper on an AO geometry handle with a spatial reference.
    /// </summary>
    /// <returns>A geometry.</returns>
    public static ArcGIS.Core.Geometry.Geometry CreateGeometryWrapperOnHandle(IntPtr handle, SpatialReference sr)
    {
      // The spatial reference goes to Utilities.GeometryFromHandle together with the handle, and
      // no addRef option is offered.
      return Utilities.GeometryFromHandle(handle, sr);
    }

    /// <summary>
    /// Create a geometry wrapper on a 3D feature handle and its 3D geometry handle.
    /// </summary>
    /// <returns>A geometry.</returns>
    public static ArcGIS.Core.Geometry.Geometry CreateGeometryWrapperOn3DFeatureHandle(IntPtr feature3Dhandle, IntPtr geometry3Dhandle)
    {
      // Both the feature handle and its geometry handle are passed through unchanged.
      return Utilities.GeometryFrom3DFeatureHandle(feature3Dhandle, geometry3Dhandle);
    }

    public static List<ArcGIS.Core.Geometry.Geometry> CreateGeometryWrappersOnHandleArray(IntPtr[] handles, SpatialReference sr, bool addRef = false)
    {
      // Converts a whole handle array with one shared spatial reference and one addRef choice for
      // all of them.
      return Utilities.GeometriesFromHandleArray(handles, sr, addRef);
    }

    public static Unit CreateUnitFromPECode(int pecode)
    {
      // The int is passed unchanged to Unit.ConstructFromID.
      return Unit.ConstructFromID(pecode);
    }

    #endregion

    #region GeometryInterop

    /// <summary>
    /// GetGeometryInterface's uint status is discarded. Every geometry interop property casts the
    /// object it returns, and that object is null if nothing came back.
    /// </summary>
    private static object GetGeometryInterop_()
    {
      object obj;
      GetGeometryInterface(out obj);
      return obj;
    }

    /// <summary>
    /// Unlike the other CoreInterop imports, this one names an EntryPoint, uses CharSet.Auto and
    /// sets no calling convention, so the platform default applies. The object comes back
    /// marshalled from an IUnknown pointer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DllImport("CoreInterop.dll", EntryPoint = "GetGeometryInterface", CharSet = CharSet.Auto)]
    internal static extern uint GetGeometryInterface(
        [MarshalAs(UnmanagedType.IUnknown)] out Object obj);


    /// <summary>
    /// Cache for the Geometry property. A failed cast leaves it null, so the next access calls
    /// native code again.
    /// </summary>
    static private IGeometryIOP _geometryIOP = null;
    /// <summary>
    /// Interop api's for Geometry object
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IGeometryIOP Geometry
    {
      get
      {
        // Inside Interop, the name Geometry refers to this property. The nested handle classes use
        // it for HandleFromBufferWithNativeSR.
        if (_geometryIOP == null)
          _geometryIOP = GetGeometryInterop_() as IGeometryIOP;
        return _geometryIOP;
      }
    }

    /// <summary>
    /// Cast from the same native object as Geometry. A null result is retried on the next access.
    /// </summary>
    static private ISpatialReferenceIOP _spatialReferenceIOP = null;
    /// <summary>
    /// Interop api's for SpatialReference object
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ISpatialReferenceIOP SpatialReferenceIOP
    {
      get
      {
        if (_spatialReferenceIOP == null)
          _spatialReferenceIOP = GetGeometryInterop_() as ISpatialReferenceIOP;
        return _spatialReferenceIOP;
      }
    }

    /// <summary>
    /// Also cast from the geometry interface object, and only once a cast succeeds.
    /// </summary>
    static private IGeographicTransformationIOP _geographicTransformationIOP = null;
    /// <summary>
    /// Interop api's for GeographicTransformation object
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IGeographicTransformationIOP GeographicTransformationIOP
    {
      get
      {
        if (_geographicTransformationIOP == null)
          _geographicTransformationIOP = GetGeometryInterop_() as IGeographicTransformationIOP;
        return _geographicTransformationIOP;
      }
    }

    /// <summary>
    /// Each geometry property calls GetGeometryInterop_ separately, so the native export runs once
    /// for each property that is first read.
    /// </summary>
    static private IEnvelopeIOP _envelopeIOP = null;
    /// <summary>
    /// Interop api's for Envelope object
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IEnvelopeIOP Envelope
    {
      get
      {
        if (_envelopeIOP == null)
          _envelopeIOP = GetGeometryInterop_() as IEnvelopeIOP;
        return _envelopeIOP;
      }
    }

    /// <summary>
    /// Stays null until the first successful cast to IMultipatchIOP.
    /// </summary>
    static private IMultipatchIOP _multipatchIOP = null;
    /// <summary>
    /// Interop api's for Multipatch object
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IMultipatchIOP Multipatch
    {
      get
      {
        if (_multipatchIOP == null)
          _multipatchIOP = GetGeometryInterop_() as IMultipatchIOP;
        return _multipatchIOP;
      }
    }

    /// <summary>
    /// The property is named Point, but the field and its type carry the IOP suffix.
    /// </summary>
    static private IPointIOP _pointIOP = null;
    /// <summary>
    /// Interop api's for Point object
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IPointIOP Point
    {
      get
      {
        if (_pointIOP == null)
          _pointIOP = GetGeometryInterop_() as IPointIOP;
        return _pointIOP;
      }
    }

    /// <summary>
    /// Filled on first use from the geometry interface object.
    /// </summary>
    static private IEllipticArcIOP _ellipticArcIOP = null;
    /// <summary>
    /// Interop api's for EllipticArc object
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IEllipticArcIOP EllipticArc
    {
      get
      {
        if (_ellipticArcIOP == null)
          _ellipticArcIOP = GetGeometryInterop_() as IEllipticArcIOP;
        return _ellipticArcIOP;
      }
    }

    /// <summary>
    /// A null result is not remembered as a failure. Each read repeats the lookup until the cast
    /// succeeds.
    /// </summary>
    static private ICubicBezierIOP _cubicBezierIOP = null;
    /// <summary>
    /// Interop api's for CubicBezier object
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ICubicBezierIOP CubicBezier
    {
      get
      {
        if (_cubicBezierIOP == null)
          _cubicBezierIOP = GetGeometryInterop_() as ICubicBezierIOP;
        return _cubicBezierIOP;
      }
    }

    /// <summary>
    /// Lazily cast from the shared geometry interface object.
    /// </summary>
    static private ILineIOP _lineIOP = null;
    /// <summary>
    /// Interop api's for Line object
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ILineIOP Line
    {
      get
      {
        if (_lineIOP == null)
          _lineIOP = GetGeometryInterop_() as ILineIOP;
        return _lineIOP;
      }
    }

    /// <summary>
    /// Filled the first time Segment is read.
    /// </summary>
    static private ISegmentIOP _segmentIOP = null;
    /// <summary>
    /// Interop api's for Segment object
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ISegmentIOP Segment
    {
      get
      {
        if (_segmentIOP == null)
          _segmentIOP = GetGeometryInterop_() as ISegmentIOP;
        return _segmentIOP;
      }
    }

    /// <summary>
    /// The getter keeps the same null check and cast as its neighbours.
    /// </summary>
    static private IGeometryEngineIOP _geometryEngineIOP = null;
    /// <summary>
    /// Interop api's for GeometryEngine object
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IGeometryEngineIOP GeometryEngine
    {
      get
      {
        if (_geometryEngineIOP == null)
          _geometryEngineIOP = GetGeometryInterop_() as IGeometryEngineIOP;

        return _geometryEngineIOP;
      }
    }

    /// <summary>
    /// The last of the properties cast from GetGeometryInterface. The properties after it use
    /// GetInterface with a GUID.
    /// </summary>
    static private IGeometryUnitsIOP _geometryUnitsIOP = null;
    /// <summary>
    /// Interop api's for GeometryUnits object
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IGeometryUnitsIOP GeometryUnits
    {
      get
      {
        if (_geometryUnitsIOP == null)
          _geometryUnitsIOP = GetGeometryInterop_() as IGeometryUnitsIOP;
        return _geometryUnitsIOP;
      }
    }

    #endregion


    /// <summary>
    /// Throws only inside the named host process and only on its GUI thread. Everywhere else it
    /// returns without checking the apartment state.
    /// </summary>
    public static void ThrowOnWrongThread()
    {
      if (IsRunningInElraVo() && IsRunningOnGUIThread())
        throw new CalledOnWrongThreadException();
    }

    /// <summary>
    /// Use this method to get any Interop object's underlying handle to interact with ArcGIS.Core.Internal.Interop static methods.
    /// </summary>
    public static IntPtr GetHandle(CoreObjectsBase wrapper)
    {
      // A null wrapper gives IntPtr.Zero instead of throwing. No reference is added to the
      // returned pointer.
      return wrapper?.Handle ?? IntPtr.Zero;
    }

    /// <summary>
    /// Use this method to create ArcGIS.Core.Geometry wrapper object on an AO handle
    /// </summary>
    /// <typeparam name="T">The class for the wrapper object, derived from CoreObjectsBase</typeparam>
    /// <param name="handle">AO handle</param>
    /// <returns>An instance of class T, if the AO handle is valid. null otherwise.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static T CreateWrapperOnHandle<T>(IntPtr handle, bool addRef = false) where T : CoreObjectsBase
    {
      // A zero handle returns null before any object is created.
      if (handle == IntPtr.Zero)
        return null;

      // Activator with nonPublic set to true can call a non-public parameterless constructor, so T
      // needs one of any accessibility. The object is attached to the handle before the optional
      // reference increment.
      var o = (CoreObjectsBase)(T)(Activator.CreateInstance(typeof(T), true));
      o.Attach(handle);
      if (addRef)
        Interop.IncrementReference(handle);
      return (T)(object)o;
    }

    public static CoreObjectsBase Copy(CoreObjectsBase obj)
    {
      // A null object gives null. Otherwise the object's own Copy decides what is duplicated.
      return obj?.Copy();
    }

    /// <summary>
    /// Use this method to create Datastore wrapper object on an AO handle
    /// </summary>
    /// <typeparam name="T">The class for the wrapper object, derived from CoreObjectsBase</typeparam>
    /// <param name="handle">AO handle</param>
    /// <returns>An instance of class T, if the AO handle is valid. null otherwise.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static T CreateWrapperOnDataHandle<T>(IntPtr handle, bool addRef = false) where T : CoreObjectsBase
    {
      if (handle == IntPtr.Zero)
        return null;

      // The requested type picks the factory, but the native object decides which wrapper class is
      // actually built.
      var t = typeof(T);

      try
      {
        CoreObjectsBase typedResult = null;

        // Table, FeatureClass, AnnotationFeatureClass and any type implementing
        // IInternalRealtimeDataset all share the table path.
        if ((t == typeof(ArcGIS.Core.Data.Table)) || (t == typeof(ArcGIS.Core.Data.FeatureClass)) || (t == typeof(ArcGIS.Core.Data.Mapping.AnnotationFeatureClass)) || (typeof(ArcGIS.Core.Internal.Data.Realtime.IInternalRealtimeDataset).IsAssignableFrom(t)))
        {
          typedResult = CreateTableWrapper(handle, addRef);
        }
        else if ((t == typeof(ArcGIS.Core.Data.Row)) || (t == typeof(ArcGIS.Core.Data.Feature)) || (t == typeof(ArcGIS.Core.Data.Mapping.AnnotationFeature)))
        {
          // Row, Feature and AnnotationFeature go through CreateRowWrapper, which picks the class
          // from the native row.
          typedResult = CreateRowWrapper(handle, addRef);
        }
        else if (t == typeof(ArcGIS.Core.Data.Join))
        {
          typedResult = CreateJoinWrapper(handle, addRef);
        }
        else if ((t == typeof(ArcGIS.Core.Data.Datastore)) || (t == typeof(ArcGIS.Core.Data.Geodatabase)) || (t == typeof(ArcGIS.Core.Data.FileSystemDatastore)) || (t == typeof(ArcGIS.Core.Data.Database)) || (t == typeof(ArcGIS.Core.Data.Realtime.RealtimeDatastore)))
        {
          // Every listed datastore type shares one factory, which returns null for handles it does
          // not recognise.
          typedResult = CreateDatastoreWrapper(handle, addRef);
        }
        else
          return CreateWrapperOnHandle<T>(handle, addRef);

        if (typedResult == null)
          return null;

        // The built wrapper may not be a T. For example, T = Feature on a handle that
        // CreateRowWrapper turns into a plain Row gives a Row, which is not a Feature, so it is
        // disposed and null is returned.
        var result = typedResult as T;
        if (result == null)
          typedResult.Dispose();

        return result;
      }
      catch (COMException ex)
      {
        // COM failures are rethrown as the exception GeodatabaseExceptionUtil produces, and the
        // original exception is passed to it.
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }

    }

    /// <summary>
    /// Use this method to create KnowledgeGraphNamedObjectType wrapper object on an AO handle
    /// </summary>
    /// <typeparam name="T">The class for the wrapper object, derived from KnowledgeGraphNamedObjectType</typeparam>
    /// <param name="handle">AO handle</param>
    /// <returns>An instance of class T, if the AO handle is valid. null otherwise.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static T CreateWrapperOnKGNamedObjectHandle<T>(IntPtr handle, bool addRef = false) where T : Core.Data.Knowledge.KnowledgeGraphNamedObjectType
    {
      if (handle == IntPtr.Zero)
        return null;

      var t = typeof(T);

      try
      {
        CoreObjectsBase typedResult = null;

        // Only the entity and relationship types are handled. Any other T leaves typedResult null,
        // and null is returned.
        if (t == typeof(Core.Data.Knowledge.KnowledgeGraphEntityType))
        {
          typedResult = new Core.Data.Knowledge.KnowledgeGraphEntityType(handle);
          // Here the reference is incremented through Unknown directly, after the wrapper has been
          // built.
          if (addRef)
            Unknown.IncrementReference(handle);
        }
        else if (t == typeof(Core.Data.Knowledge.KnowledgeGraphRelationshipType))
        {
          typedResult = new Core.Data.Knowledge.KnowledgeGraphRelationshipType(handle);
          if (addRef)
            Unknown.IncrementReference(handle);
        }

        if (typedResult == null)
          return null;
        
        // A wrapper that is not a T is disposed and null is returned, as in
        // CreateWrapperOnDataHandle.
        var result = typedResult as T;
        if (result == null)
          typedResult.Dispose();

        return result;
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    #region Geodatabase Wrapper creation
    /// <summary>
    /// Use this method to create a table/feature class wrapper object on an AO handle.
    /// </summary>
    /// <param name="tableHandle"></param>
    /// <returns></returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static private ArcGIS.Core.Data.Table CreateTableWrapper(IntPtr tableHandle, bool addRef)
    {
      bool isDerivedFromFeatureClass;
      bool isRasterTable;
      Guid extensionCLSID;
      // Table here is Interop's ITableIOP property, not the data Table class. The native check
      // confirms the handle is a table and reports whether it derives from a feature class and
      // which extension CLSID it has; these two reach the factory. A non-table gives null.
      if (Table.Table_IsDerivedFromTable(tableHandle, out isDerivedFromFeatureClass, out isRasterTable, out extensionCLSID))
      {
        var retObj = GeodatabaseUtil.CreateTableWrapper(tableHandle, isDerivedFromFeatureClass, extensionCLSID, false, null);
        // The reference is added only after the wrapper exists, so a failed factory call leaves
        // the count alone.
        if (addRef)
          Interop.IncrementReference(tableHandle);
        return retObj;
      }
      return null;
    }


    /// <summary>
    /// Use this method to create a row/feature wrapper object on an AO handle.
    /// </summary>
    /// <param name="rowHandle"></param>
    /// <returns></returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static internal ArcGIS.Core.Data.Row CreateRowWrapper(IntPtr rowHandle, bool addRef)
    {
      bool isDerivedFromFeature;
      Guid extensionCLSID = Guid.Empty;
      // Row here is Interop's IRowIOP property. The check fails for non-rows, which then return
      // null without a wrapper or a reference change.
      if (Row.Row_IsDerivedFromRow(rowHandle, out isDerivedFromFeature, out extensionCLSID))
      {
        ArcGIS.Core.Data.Row row = null;
        if (isDerivedFromFeature)
        {
          // The extension CLSID picks the feature class: the annotation or dimension GUIDs from
          // GeodatabaseUtil, otherwise a plain Feature with no table definition.
          if (extensionCLSID == GeodatabaseUtil.ANNOTATION_EXTENSION_11X)
            row = new ArcGIS.Core.Data.Mapping.AnnotationFeature(rowHandle);
          else if (extensionCLSID == GeodatabaseUtil.DIMENSION_EXTENSION_11X)
            row = new ArcGIS.Core.Data.Mapping.DimensionFeature(rowHandle);
          else
            row = new ArcGIS.Core.Data.Feature(rowHandle, (ArcGIS.Core.Data.TableDefinition)null);
        }
        else
          row = new ArcGIS.Core.Data.Row(rowHandle, (ArcGIS.Core.Data.TableDefinition)null);

        // The increment happens only after a wrapper has been built, so a handle that is not a row
        // is left untouched.
        if (addRef)
          Interop.IncrementReference(rowHandle);
        return row;
      }
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    static private ArcGIS.Core.Data.Datastore CreateDatastoreWrapper(IntPtr datastoreHandle, bool addRef)
    {
      // The shared utility decides the datastore kind. A null result skips the reference
      // increment.
      var retObj = ArcGIS.Core.Internal.Data.SharedInternalGeodatabaseUtil.CreateDatastore(datastoreHandle);
      if (addRef && retObj != null)
        Interop.IncrementReference(datastoreHandle);
      return retObj;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    static private ArcGIS.Core.Data.Join CreateJoinWrapper(IntPtr tableHandle, bool addRef)
    {
      // Join here is the IJoinIOP property. The Join wrapper is built from the relationship query
      // table name and the join options rather than from the handle, yet addRef still increments
      // the handle's count.
      if (Join.Join_IsJoinedTable(tableHandle))
      {
        bool outerJoin;
        ArcGIS.Core.Data.JoinType joinType;
        var tableQueryName = Join.Join_GetRelQueryTable(tableHandle, out outerJoin, out joinType);
        var retObj = new ArcGIS.Core.Data.Join(tableQueryName, outerJoin, joinType);
        if (addRef)
          Interop.IncrementReference(tableHandle);
        return retObj;
      }
      return null;
    }

    public static Guid GetVersionGuid(ArcGIS.Core.Data.Version version)
    {
      // A null version gives Guid.Empty instead of throwing.
      if (version == null)
        return Guid.Empty;

      return version.GetVersionGuid();
    }

    public static void Dispose<T>(IEnumerable<T> iterator) where T : CoreObjectsBase
    {
      // A null sequence is a no-op, and null items are skipped. Items are disposed in order, so an
      // exception from one leaves the rest undisposed.
      if (iterator == null)
        return;

      foreach (var item in iterator)
      {
        if (item == null)
          continue;

        item.Dispose();
      }
    }

    #endregion

    /// <summary>
    /// Use this API to convert IDs to OIDs
    /// </summary>
    /// <param name="kgHandle">KnowledgeGraphDatastore AO handle</param>
    /// <param name="typeName">entityType or relationshipType name</param>
    /// <param name="ids">IDs</param>
    /// <returns>OIDs</returns>
    /// <exception cref="GeodatabaseGeneralException"></exception>
    /// <exception cref="ArgumentNullException"></exception>
    public static IReadOnlyList<long> TransformIDsToObjectIDs(IntPtr kgHandle, string typeName, Object[] ids)
    {
      // The thread check runs before the argument checks, so a call on the wrong thread throws
      // CalledOnWrongThreadException even when the arguments are also bad.
      ThrowOnWrongThread();

      // An empty name also throws ArgumentNullException rather than ArgumentException.
      if (string.IsNullOrEmpty(typeName))
        throw new ArgumentNullException(nameof(typeName));

      if (ids == null)
        throw new ArgumentNullException(nameof(ids));

      // An empty array returns a new empty list without calling native code. Count() is the LINQ
      // extension and equals the array length here.
      if (ids.Count() == 0)
        return new List<long>();

      try
      {
        // KnowledgeGraph is the IKnowledgeGraphDatastoreIOP property. The native result is copied
        // into a List.
        return KnowledgeGraph.KnowledgeGraphDatastore_ConvertIdsToOIDs(kgHandle, typeName, ids).ToList();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Use this API to convert IDs to OIDs
    /// </summary>
    /// <param name="dataConnectionXM">Data connection xml</param>
    /// <param name="typeName">entityType or relationshipType name</param>
    /// <param name="ids">IDs</param>
    /// <returns>OIDs</returns>
    /// <exception cref="GeodatabaseGeneralException"></exception>
    /// <exception cref="ArgumentNullException"></exception>
    public static IReadOnlyList<long> TransformIDsToObjectIDs(string dataConnectionXM, string typeName, Object[] ids)
    {
      // Same steps as the handle overload, but the datastore is given as connection XML.
      ThrowOnWrongThread();

      if (string.IsNullOrEmpty(typeName))
        throw new ArgumentNullException(nameof(typeName));

      if (ids == null)
        throw new ArgumentNullException(nameof(ids));

      if (ids.Count() == 0)
        return new List<long>();

      try
      {
        // Uses the second native conversion, which takes the connection XML instead of a datastore
        // handle.
        return KnowledgeGraph.KnowledgeGraphDatastore_ConvertIdsToOIDs2(dataConnectionXM, typeName, ids).ToList();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Use this API to convert OIDs to IDs
    /// </summary>
    /// <param name="kgHandle">KnowledgeGraphDatastore AO handle</param>
    /// <param name="typeName">entityType or relationshipType name</param>
    /// <param name="oids">Object IDs</param>
    /// <returns>IDs</returns>
    /// <exception cref="GeodatabaseGeneralException"></exception>
    /// <exception cref="ArgumentNullException"></exception>
    public static IReadOnlyList<object> TransformObjectIDsToIDs(IntPtr kgHandle, string typeName, Int64[] oids)
    {
      // Same order as the ID-to-OID methods: thread check, name check, null check, then a shortcut
      // for an empty array.
      ThrowOnWrongThread();

      if (string.IsNullOrEmpty(typeName))
        throw new ArgumentNullException(nameof(typeName));

      if (oids == null)
        throw new ArgumentNullException(nameof(oids));

      // No native call for an empty input. A fresh empty list is returned.
      if (oids.Count() == 0)
        return new List<object>();

      try
      {
        return KnowledgeGraph.KnowledgeGraphDatastore_ConvertOIDsToIds(kgHandle, typeName, oids).ToList();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Use this API to convert OIDs to IDs
    /// </summary>
    /// <param name="dataConnectionXM">Data connection xml</param>
    /// <param name="typeName">entityType or relationshipType name</param>
    /// <param name="oids">Object IDs</param>
    /// <returns>IDs</returns>
    /// <exception cref="GeodatabaseGeneralException"></exception>
    /// <exception cref="ArgumentNullException"></exception>
    public static IReadOnlyList<object> TransformObjectIDsToIDs(string dataConnectionXM, string typeName, Int64[] oids)
    {
      // XML-based counterpart of the OID-to-ID conversion, with the same checks in the same order.
      ThrowOnWrongThread();

      if (string.IsNullOrEmpty(typeName))
        throw new ArgumentNullException(nameof(typeName));

      if (oids == null)
        throw new ArgumentNullException(nameof(oids));

      if (oids.Count() == 0)
        return new List<object>();

      try
      {
        return KnowledgeGraph.KnowledgeGraphDatastore_ConvertOIDsToIds2(dataConnectionXM, typeName, oids).ToList();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    #endregion

    #region Interop internal helper functions
    /// <summary>
    /// Guards _releaseList and _sweepCounter. The sweep counter is volatile and the last-sweep
    /// mark is kept per thread, so SweepReleaseList can compare them without taking the lock.
    /// </summary>
    static private object _lock = new object();
    /// <summary>
    /// Increments wrap around, since uint arithmetic is unchecked by default. Only equality with a
    /// thread's mark is ever tested.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static private volatile uint _sweepCounter = 0;
    /// <summary>
    /// ThreadStatic gives each thread its own mark, starting at 0 like the counter. A thread that
    /// sweeps before anything has been added therefore returns at once.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ThreadStatic]
    static private uint _sweepLast;
    /// <summary>
    /// Cached main CIM thread id. 0 means it has not been fetched yet.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static uint _mainCIMThread = 0;
    /// <summary>
    /// Cached UI thread id. 0 means it has not been fetched yet.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static uint _GUIThread = 0;
    /// <summary>
    /// The key is a native handle. The value holds the thread id the handle must be released on and
    /// how many releases are pending. Example: adding H twice from thread 7 stores (7, 2).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static private Dictionary<IntPtr, Tuple<uint, int>> _releaseList = new Dictionary<IntPtr, Tuple<uint, int>>();

    /// <summary>
    /// Returns a module's handle only if the module is already loaded in this process. It does not
    /// load the module.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static extern IntPtr GetModuleHandle(string moduleName);

    /// <summary>
    /// Native thread id, compared with the ids from GetUIThreadID and GetMainCIMThreadID and stored
    /// in the release list.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static extern uint GetCurrentThreadId();

    /// <summary>
    /// Looks up an interop interface object by GUID. The lazily cached properties below call it and
    /// ignore its uint status.
    /// </summary>
    [DllImport("CoreInterop.dll", CharSet = CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static extern uint GetInterface(
        ref Guid id, [MarshalAs(UnmanagedType.IUnknown)] out Object obj);

    /// <summary>
    /// Binding happens on the first call, so DADFLib.dll is needed only when IsRunningOnGUIThread
    /// first needs the id.
    /// </summary>
    [DllImport("DADFLib.dll", CharSet = CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static extern uint GetUIThreadID();

    /// <summary>
    /// Bound on first use, when IsRunningOnMainCIMThread has no cached id yet.
    /// </summary>
    [DllImport("MappingCoreLib.dll", CharSet = CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static extern uint GetMainCIMThreadID();

    /// <summary>
    /// Null until the first check, after which it holds the cached answer for the life of the
    /// process.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static private bool? _isRunningInElraVo = null;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static bool IsRunningInElraVo()
    {
      // Checked once per process. The answer is whether a module named by
      // InstallationInfo.ExecutableName is loaded.
      if (_isRunningInElraVo == null)
      {
        IntPtr h = GetModuleHandle(ArcGIS.Core.InstallationInfo.ExecutableName);
        _isRunningInElraVo = h != IntPtr.Zero;
      }

      return _isRunningInElraVo.Value;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static bool IsRunningOnMainCIMThread()
    {
      // If native code returns 0, the id is fetched again on the next call.
      if (_mainCIMThread == 0)
        _mainCIMThread = GetMainCIMThreadID();

      return GetCurrentThreadId() == _mainCIMThread;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static bool IsRunningOnSTAThread()
    {
      // Reads the managed thread's apartment state. The native thread id plays no part here.
      return System.Threading.Thread.CurrentThread.GetApartmentState() == System.Threading.ApartmentState.STA;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static bool IsRunningOnGUIThread()
    {
      // As with the main CIM thread, a 0 result is fetched again next time.
      if (_GUIThread == 0)
        _GUIThread = GetUIThreadID();

      return GetCurrentThreadId() == _GUIThread;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static void AddToReleaseList(IntPtr handle, uint tid)
    {
      // When the handle is already queued, the count grows but the first thread id is kept. H
      // queued from thread 7 and then from thread 9 stays (7, 2) and is swept only on thread 7.
      lock (_lock)
      {
        if (!_releaseList.ContainsKey(handle))
          _releaseList.Add(handle, Tuple.Create(tid, 1));
        else
        {
          var tuple = _releaseList[handle];
          _releaseList[handle] = Tuple.Create(tuple.Item1, tuple.Item2 + 1);
        }
        // The counter changes on every add, so every thread's mark is now out of date and that
        // thread's next sweep scans the list.
        _sweepCounter++;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static void SweepReleaseList()
    {
      // Quick exit without taking the lock when nothing has been added since this thread's last
      // sweep.
      if (_sweepLast == _sweepCounter)
        return;

      // The mark belongs to the calling thread, so a sweep on one thread does not hide pending
      // entries from the threads they are queued for.
      _sweepLast = _sweepCounter;

      // Only entries queued for this native thread are taken. The others stay until their own
      // thread sweeps.
      uint tid = Interop.GetCurrentThreadId();
      var handles = new List<IntPtr>();
      lock (_lock)
      {
        foreach (var kvp in _releaseList)
        {
          if (kvp.Value.Item1 == tid)
          {
            // One copy for each pending release, so H with a count of 2 is decremented twice.
            for (int i = 0; i < kvp.Value.Item2; i++)
              handles.Add(kvp.Key);
          }
        }
        foreach (var handle in handles)
        {
          // handles can hold the same key several times. The check turns the later removals into
          // no-ops.
          if (_releaseList.ContainsKey(handle))
            _releaseList.Remove(handle);
        }
      }
      foreach (var handle in handles)
      {
        // The decrements run after the lock is released, so native release work does not keep
        // other threads waiting on _lock.
        Interop.DecrementReference(handle);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IntPtr CreateObject(System.Guid clsid)
    {
      // Creates a native object from its class id through the Unknown interop interface.
      return Unknown.CreateObject(clsid);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IntPtr CreateObjectWithIID(System.Guid clsid, System.Guid iid)
    {
      // Like CreateObject, but also asks for the interface named by iid.
      return Unknown.CreateObjectWithIID(clsid, iid);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void IncrementReference(IntPtr handle)
    {
      // Adds one native reference through the Unknown interface. The wrapper factories above call
      // this when addRef is true.
      Unknown.IncrementReference(handle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void DecrementReference(IntPtr handle)
    {
      // Removes one native reference. SweepReleaseList uses this for each queued copy.
      Unknown.DecrementReference(handle);
    }


    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void DecrementReferences(IntPtr[] handles)
    {
      // A null array is a no-op. Any other array goes to native code as a batch.
      if (handles == null)
        return;

      Unknown.DecrementReferences(handles);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IUnknownIOP _interop = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IUnknownIOP Unknown
    {
      get
      {
        // Fetched by the GUID of IUnknownIOP. The reference-counting and object-creation helpers
        // above all route through it.
        if (_interop == null)
        {
          object obj;
          // typeof(T).GUID reads the interface's GuidAttribute, so this value must match the
          // interface that native code registers.
          var guid = typeof(IUnknownIOP).GUID;
          GetInterface(ref guid, out obj);
          _interop = obj as IUnknownIOP;
        }
        return _interop;
      }
    }

    /// <summary>
    /// Holds the unit format conversion interface once a lookup succeeds. A null result is retried
    /// on the next read.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IUnitFormatConversionIOP _unitFormatConversionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IUnitFormatConversionIOP UnitFormatConversion
    {
      get
      {
        if (_unitFormatConversionIOP == null)
        {
          object obj;
          var guid = typeof(IUnitFormatConversionIOP).GUID;
          GetInterface(ref guid, out obj);
          _unitFormatConversionIOP = obj as IUnitFormatConversionIOP;
        }
        return _unitFormatConversionIOP;
      }
    }

    /// <summary>
    /// Unlike most properties here, the property keeps the IOP suffix in its name.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IAGOSignOnIOP _agoSignOnIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IAGOSignOnIOP AGOSignOnIOP
    {
      get
      {
        if (_agoSignOnIOP == null)
        {
          object obj;
          var guid = typeof(IAGOSignOnIOP).GUID;
          GetInterface(ref guid, out obj);
          _agoSignOnIOP = obj as IAGOSignOnIOP;
        }
        return _agoSignOnIOP;
      }
    }

    #region Internal geodatabase objects

    /// <summary>
    /// Backing field for Geodatabase. Inside Interop, the bare name Geodatabase means this property
    /// rather than the data class, which is why the code writes ArcGIS.Core.Data.Geodatabase in
    /// full.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IGeodatabaseIOP _geodatabaseIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IGeodatabaseIOP Geodatabase
    {
      get
      {
        if (_geodatabaseIOP == null)
        {
          object obj;
          var guid = typeof(IGeodatabaseIOP).GUID;
          GetInterface(ref guid, out obj);
          _geodatabaseIOP = obj as IGeodatabaseIOP;
        }
        return _geodatabaseIOP;
      }
    }

    /// <summary>
    /// Fetched by interface GUID on the first read of Dataset.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IDatasetIOP _datasetIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDatasetIOP Dataset
    {
      get
      {
        if (_datasetIOP == null)
        {
          object obj;
          var guid = typeof(IDatasetIOP).GUID;
          GetInterface(ref guid, out obj);
          _datasetIOP = obj as IDatasetIOP;
        }
        return _datasetIOP;
      }
    }

    /// <summary>
    /// Null until GetInterface returns an object that implements IDefinitionIOP.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IDefinitionIOP _definitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDefinitionIOP Definition
    {
      get
      {
        if (_definitionIOP == null)
        {
          object obj;
          var guid = typeof(IDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _definitionIOP = obj as IDefinitionIOP;
        }
        return _definitionIOP;
      }
    }

    /// <summary>
    /// The name TableDefinition refers to this property inside Interop, so CreateRowWrapper writes
    /// ArcGIS.Core.Data.TableDefinition in full for its casts.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ITableDefinitionIOP _tableDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITableDefinitionIOP TableDefinition
    {
      get
      {
        if (_tableDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(ITableDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _tableDefinitionIOP = obj as ITableDefinitionIOP;
        }
        return _tableDefinitionIOP;
      }
    }

    /// <summary>
    /// Cached once a lookup succeeds and looked up again while it is null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IFeatureClassDefinitionIOP _featureClassDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IFeatureClassDefinitionIOP FeatureClassDefinition
    {
      get
      {
        if (_featureClassDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(IFeatureClassDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _featureClassDefinitionIOP = obj as IFeatureClassDefinitionIOP;
        }
        return _featureClassDefinitionIOP;
      }
    }

    /// <summary>
    /// The interface name is spelled Defintion. The GUID comes from that type, so the spelling has
    /// to match it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IAnnotationFeatureClassDefintionIOP _annotationFeatureClassDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IAnnotationFeatureClassDefintionIOP AnnotationFeatureClassDefinition
    {
      get
      {
        if (_annotationFeatureClassDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(IAnnotationFeatureClassDefintionIOP).GUID;
          GetInterface(ref guid, out obj);
          _annotationFeatureClassDefinitionIOP = obj as IAnnotationFeatureClassDefintionIOP;
        }
        return _annotationFeatureClassDefinitionIOP;
      }
    }

    /// <summary>
    /// Filled on the first successful cast, like its neighbours.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IDimensionFeatureClassDefinitionIOP _dimensionFeatureClassDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDimensionFeatureClassDefinitionIOP DimensionFeatureClassDefinition
    {
      get
      {
        if (_dimensionFeatureClassDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(IDimensionFeatureClassDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _dimensionFeatureClassDefinitionIOP = obj as IDimensionFeatureClassDefinitionIOP;
        }
        return _dimensionFeatureClassDefinitionIOP;
      }
    }

    /// <summary>
    /// The lookup uses the GUID of IFeatureDatasetDefinitionIOP.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IFeatureDatasetDefinitionIOP _featureDatasetDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IFeatureDatasetDefinitionIOP FeatureDatasetDefinition
    {
      get
      {
        if (_featureDatasetDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(IFeatureDatasetDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _featureDatasetDefinitionIOP = obj as IFeatureDatasetDefinitionIOP;
        }
        return _featureDatasetDefinitionIOP;
      }
    }

    /// <summary>
    /// Null until the first successful lookup.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ICadDatasetDefinitionIOP _cadDatasetDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ICadDatasetDefinitionIOP CadDatasetDefinition
    {
      get
      {
        if (_cadDatasetDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(ICadDatasetDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _cadDatasetDefinitionIOP = obj as ICadDatasetDefinitionIOP;
        }
        return _cadDatasetDefinitionIOP;
      }
    }

    /// <summary>
    /// Filled lazily by GUID.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ITinDatasetDefinitionIOP _tinDatasetDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITinDatasetDefinitionIOP TinDatasetDefinition
    {
      get
      {
        if (_tinDatasetDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(ITinDatasetDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _tinDatasetDefinitionIOP = obj as ITinDatasetDefinitionIOP;
        }
        return _tinDatasetDefinitionIOP;
      }
    }

    /// <summary>
    /// Cached after the first successful cast to ITerrainDefinitionIOP.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ITerrainDefinitionIOP _terrainDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITerrainDefinitionIOP TerrainDefinition
    {
      get
      {
        if (_terrainDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(ITerrainDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _terrainDefinitionIOP = obj as ITerrainDefinitionIOP;
        }
        return _terrainDefinitionIOP;
      }
    }

    /// <summary>
    /// Looked up by interface GUID when first read.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ILasDatasetDefinitionIOP _lasDatasetDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ILasDatasetDefinitionIOP LasDatasetDefinition
    {
      get
      {
        if (_lasDatasetDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(ILasDatasetDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _lasDatasetDefinitionIOP = obj as ILasDatasetDefinitionIOP;
        }
        return _lasDatasetDefinitionIOP;
      }
    }

    /// <summary>
    /// Null until GetInterface returns an object of the right type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IRelationshipClassDefinitionIOP _relationshipClassDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRelationshipClassDefinitionIOP RelationshipClassDefinition
    {
      get
      {
        if (_relationshipClassDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(IRelationshipClassDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _relationshipClassDefinitionIOP = obj as IRelationshipClassDefinitionIOP;
        }
        return _relationshipClassDefinitionIOP;
      }
    }

    /// <summary>
    /// This field has no EditorBrowsable attribute, which makes no difference, since private
    /// members are not shown to callers anyway.
    /// </summary>
    private static IMosaicDatasetDefinitionIOP _mosaicDatasetDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IMosaicDatasetDefinitionIOP MosaicDatasetDefinition
    {
      get
      {
        if (_mosaicDatasetDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(IMosaicDatasetDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _mosaicDatasetDefinitionIOP = obj as IMosaicDatasetDefinitionIOP;
        }
        return _mosaicDatasetDefinitionIOP;
      }
    }

    /// <summary>
    /// Fetched by GUID on first access.
    /// </summary>
    private static IRasterDatasetDefinitionIOP _rasterDatasetDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRasterDatasetDefinitionIOP RasterDatasetDefinition
    {
      get
      {
        if (_rasterDatasetDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(IRasterDatasetDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _rasterDatasetDefinitionIOP = obj as IRasterDatasetDefinitionIOP;
        }
        return _rasterDatasetDefinitionIOP;
      }
    }

    /// <summary>
    /// Cached once the cast succeeds.
    /// </summary>
    private static IRasterBandDefinitionIOP _rasterBandDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRasterBandDefinitionIOP RasterBandDefinition
    {
      get
      {
        if (_rasterBandDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(IRasterBandDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _rasterBandDefinitionIOP = obj as IRasterBandDefinitionIOP;
        }
        return _rasterBandDefinitionIOP;
      }
    }

    /// <summary>
    /// Backing field for Table. Inside Interop, the name Table means this ITableIOP property, which
    /// is why the wrapper code spells out ArcGIS.Core.Data.Table.
    /// </summary>
    private static ITableIOP _tableIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITableIOP Table
    {
      get
      {
        if (_tableIOP == null)
        {
          object obj;
          var guid = typeof(ITableIOP).GUID;
          GetInterface(ref guid, out obj);
          _tableIOP = obj as ITableIOP;
        }
        return _tableIOP;
      }
    }

    /// <summary>
    /// The FeatureClass property shadows the data FeatureClass class inside Interop, so type checks
    /// here use the full name.
    /// </summary>
    private static IFeatureClassIOP _featureClassIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IFeatureClassIOP FeatureClass
    {
      get
      {
        if (_featureClassIOP == null)
        {
          object obj;
          var guid = typeof(IFeatureClassIOP).GUID;
          GetInterface(ref guid, out obj);
          _featureClassIOP = obj as IFeatureClassIOP;
        }
        return _featureClassIOP;
      }
    }

    /// <summary>
    /// Looked up by the GUID of IFeatureCacheManagerIOP on first use.
    /// </summary>
    private static IFeatureCacheManagerIOP _featureCacheManagerIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IFeatureCacheManagerIOP FeatureCacheManager
    {
      get
      {
        if (_featureCacheManagerIOP == null)
        {
          object obj;
          var guid = typeof(IFeatureCacheManagerIOP).GUID;
          GetInterface(ref guid, out obj);
          _featureCacheManagerIOP = obj as IFeatureCacheManagerIOP;
        }
        return _featureCacheManagerIOP;
      }
    }

    /// <summary>
    /// Null until the first successful lookup.
    /// </summary>
    private static IFeatureDatasetIOP _featureDatasetIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IFeatureDatasetIOP FeatureDataset
    {
      get
      {
        if (_featureDatasetIOP == null)
        {
          object obj;
          var guid = typeof(IFeatureDatasetIOP).GUID;
          GetInterface(ref guid, out obj);
          _featureDatasetIOP = obj as IFeatureDatasetIOP;
        }
        return _featureDatasetIOP;
      }
    }

    /// <summary>
    /// Filled lazily and reused afterwards.
    /// </summary>
    private static ICadDatasetIOP _cadDatasetIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ICadDatasetIOP CadDataset
    {
      get
      {
        if (_cadDatasetIOP == null)
        {
          object obj;
          var guid = typeof(ICadDatasetIOP).GUID;
          GetInterface(ref guid, out obj);
          _cadDatasetIOP = obj as ICadDatasetIOP;
        }
        return _cadDatasetIOP;
      }
    }

    /// <summary>
    /// Cached after the first cast to ITinDatasetIOP succeeds.
    /// </summary>
    private static ITinDatasetIOP _tinDatasetIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITinDatasetIOP TinDataset
    {
      get
      {
        if (_tinDatasetIOP == null)
        {
          object obj;
          var guid = typeof(ITinDatasetIOP).GUID;
          GetInterface(ref guid, out obj);
          _tinDatasetIOP = obj as ITinDatasetIOP;
        }
        return _tinDatasetIOP;
      }
    }
    /// <summary>
    /// Looked up by interface GUID on the first read of TinEditor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ITinEditorIOP _tinEditorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITinEditorIOP TinEditor
    {
      get
      {
        if (_tinEditorIOP == null)
        {
          object obj;
          var guid = typeof(ITinEditorIOP).GUID;
          GetInterface(ref guid, out obj);
          _tinEditorIOP = obj as ITinEditorIOP;
        }
        return _tinEditorIOP;
      }
    }

    /// <summary>
    /// Filled once, then returned on every later read.
    /// </summary>
    private static ITerrainIOP _terrainIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITerrainIOP Terrain
    {
      get
      {
        if (_terrainIOP == null)
        {
          object obj;
          var guid = typeof(ITerrainIOP).GUID;
          GetInterface(ref guid, out obj);
          _terrainIOP = obj as ITerrainIOP;
        }
        return _terrainIOP;
      }
    }

    /// <summary>
    /// The lookup uses the GUID of ILasDatasetIOP.
    /// </summary>
    private static ILasDatasetIOP _lasDatasetIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ILasDatasetIOP LasDataset
    {
      get
      {
        if (_lasDatasetIOP == null)
        {
          object obj;
          var guid = typeof(ILasDatasetIOP).GUID;
          GetInterface(ref guid, out obj);
          _lasDatasetIOP = obj as ILasDatasetIOP;
        }
        return _lasDatasetIOP;
      }
    }

    /// <summary>
    /// Null until GetInterface returns a matching object.
    /// </summary>
    private static IMosaicDatasetIOP _mosaicDatasetIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IMosaicDatasetIOP MosaicDataset
    {
      get
      {
        if (_mosaicDatasetIOP == null)
        {
          object obj;
          var guid = typeof(IMosaicDatasetIOP).GUID;
          GetInterface(ref guid, out obj);
          _mosaicDatasetIOP = obj as IMosaicDatasetIOP;
        }
        return _mosaicDatasetIOP;
      }
    }

    /// <summary>
    /// Cached once a lookup succeeds.
    /// </summary>
    private static IRasterDatasetIOP _rasterDatasetIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRasterDatasetIOP RasterDataset
    {
      get
      {
        if (_rasterDatasetIOP == null)
        {
          object obj;
          var guid = typeof(IRasterDatasetIOP).GUID;
          GetInterface(ref guid, out obj);
          _rasterDatasetIOP = obj as IRasterDatasetIOP;
        }
        return _rasterDatasetIOP;
      }
    }

    /// <summary>
    /// Filled on first access by GUID.
    /// </summary>
    private static IRasterBandIOP _rasterBandIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRasterBandIOP RasterBand
    {
      get
      {
        if (_rasterBandIOP == null)
        {
          object obj;
          var guid = typeof(IRasterBandIOP).GUID;
          GetInterface(ref guid, out obj);
          _rasterBandIOP = obj as IRasterBandIOP;
        }
        return _rasterBandIOP;
      }
    }

    /// <summary>
    /// Looked up lazily, and retried while null.
    /// </summary>
    private static IRasterBandCollectionIOP _rasterBandCollectionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRasterBandCollectionIOP RasterBandCollection
    {
      get
      {
        if (_rasterBandCollectionIOP == null)
        {
          object obj;
          var guid = typeof(IRasterBandCollectionIOP).GUID;
          GetInterface(ref guid, out obj);
          _rasterBandCollectionIOP = obj as IRasterBandCollectionIOP;
        }
        return _rasterBandCollectionIOP;
      }
    }

    /// <summary>
    /// The Raster property name is resolved before any type of that name inside Interop.
    /// </summary>
    private static IRasterIOP _rasterIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRasterIOP Raster
    {
      get
      {
        if (_rasterIOP == null)
        {
          object obj;
          var guid = typeof(IRasterIOP).GUID;
          GetInterface(ref guid, out obj);
          _rasterIOP = obj as IRasterIOP;
        }
        return _rasterIOP;
      }
    }

    /// <summary>
    /// Filled once the cast to IRasterPropsIOP succeeds.
    /// </summary>
    private static IRasterPropsIOP _rasterPropsIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRasterPropsIOP RasterProps
    {
      get
      {
        if (_rasterPropsIOP == null)
        {
          object obj;
          var guid = typeof(IRasterPropsIOP).GUID;
          GetInterface(ref guid, out obj);
          _rasterPropsIOP = obj as IRasterPropsIOP;
        }
        return _rasterPropsIOP;
      }
    }

    /// <summary>
    /// Looked up by interface GUID on first access.
    /// </summary>
    private static IRasterKeyPropertiesIOP _rasterKeyPropertiesIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRasterKeyPropertiesIOP RasterKeyProperties
    {
      get
      {
        if (_rasterKeyPropertiesIOP == null)
        {
          object obj;
          var guid = typeof(IRasterKeyPropertiesIOP).GUID;
          GetInterface(ref guid, out obj);
          _rasterKeyPropertiesIOP = obj as IRasterKeyPropertiesIOP;
        }
        return _rasterKeyPropertiesIOP;
      }
    }

    /// <summary>
    /// Cached after the first successful lookup.
    /// </summary>
    private static IPixelBlockIOP _pixelBlockIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IPixelBlockIOP PixelBlock
    {
      get
      {
        if (_pixelBlockIOP == null)
        {
          object obj;
          var guid = typeof(IPixelBlockIOP).GUID;
          GetInterface(ref guid, out obj);
          _pixelBlockIOP = obj as IPixelBlockIOP;
        }
        return _pixelBlockIOP;
      }
    }

    /// <summary>
    /// Null until a lookup succeeds.
    /// </summary>
    private static IRasterCursorIOP _rasterCursorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRasterCursorIOP RasterCursor
    {
      get
      {
        if (_rasterCursorIOP == null)
        {
          object obj;
          var guid = typeof(IRasterCursorIOP).GUID;
          GetInterface(ref guid, out obj);
          _rasterCursorIOP = obj as IRasterCursorIOP;
        }
        return _rasterCursorIOP;
      }
    }

    /// <summary>
    /// Filled lazily by GUID.
    /// </summary>
    private static IRasterStorageDefIOP _rasterStorageDefIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRasterStorageDefIOP RasterStorageDef
    {
      get
      {
        if (_rasterStorageDefIOP == null)
        {
          object obj;
          var guid = typeof(IRasterStorageDefIOP).GUID;
          GetInterface(ref guid, out obj);
          _rasterStorageDefIOP = obj as IRasterStorageDefIOP;
        }
        return _rasterStorageDefIOP;
      }
    }

    /// <summary>
    /// Cached once the cast succeeds.
    /// </summary>
    private static IRasterColormapIOP _rasterColormapIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRasterColormapIOP RasterColormap
    {
      get
      {
        if (_rasterColormapIOP == null)
        {
          object obj;
          var guid = typeof(IRasterColormapIOP).GUID;
          GetInterface(ref guid, out obj);
          _rasterColormapIOP = obj as IRasterColormapIOP;
        }
        return _rasterColormapIOP;
      }
    }

    /// <summary>
    /// Looked up on the first read of RasterValue.
    /// </summary>
    private static IRasterValueIOP _rasterValueIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRasterValueIOP RasterValue
    {
      get
      {
        if (_rasterValueIOP == null)
        {
          object obj;
          var guid = typeof(IRasterValueIOP).GUID;
          GetInterface(ref guid, out obj);
          _rasterValueIOP = obj as IRasterValueIOP;
        }
        return _rasterValueIOP;
      }
    }

    /// <summary>
    /// Filled by GUID the first time it is needed.
    /// </summary>
    private static IRowBufferIOP _rowBufferIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRowBufferIOP RowBuffer
    {
      get
      {
        if (_rowBufferIOP == null)
        {
          object obj;
          var guid = typeof(IRowBufferIOP).GUID;
          GetInterface(ref guid, out obj);
          _rowBufferIOP = obj as IRowBufferIOP;
        }
        return _rowBufferIOP;
      }
    }

    /// <summary>
    /// Backing field for Row. CreateRowWrapper calls Row.Row_IsDerivedFromRow through this
    /// property, and data classes are named in full to avoid the clash.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IRowIOP _rowIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRowIOP Row
    {
      get
      {
        if (_rowIOP == null)
        {
          object obj;
          var guid = typeof(IRowIOP).GUID;
          GetInterface(ref guid, out obj);
          _rowIOP = obj as IRowIOP;
        }
        return _rowIOP;
      }
    }

    /// <summary>
    /// The Feature property shadows the data Feature class inside Interop, so the wrapper code
    /// writes ArcGIS.Core.Data.Feature.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IFeatureIOP _featureIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IFeatureIOP Feature
    {
      get
      {
        if (_featureIOP == null)
        {
          object obj;
          var guid = typeof(IFeatureIOP).GUID;
          GetInterface(ref guid, out obj);
          _featureIOP = obj as IFeatureIOP;
        }
        return _featureIOP;
      }
    }

    /// <summary>
    /// The property is named C3DObjectFeatureClass, while its type is I3DObjectFeatureClassIOP.
    /// </summary>
    private static I3DObjectFeatureClassIOP _c3DObjectfeatureClassIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static I3DObjectFeatureClassIOP C3DObjectFeatureClass
    {
      get
      {
        if (_c3DObjectfeatureClassIOP == null)
        {
          object obj;
          var guid = typeof(I3DObjectFeatureClassIOP).GUID;
          GetInterface(ref guid, out obj);
          _c3DObjectfeatureClassIOP = obj as I3DObjectFeatureClassIOP;
        }
        return _c3DObjectfeatureClassIOP;
      }
    }

    /// <summary>
    /// Same naming pattern as C3DObjectFeatureClass, cached after the first successful lookup.
    /// </summary>
    private static I3DObjectFeatureIOP _c3DObjectfeatureIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static I3DObjectFeatureIOP C3DObjectFeature
    {
      get
      {
        if (_c3DObjectfeatureIOP == null)
        {
          object obj;
          var guid = typeof(I3DObjectFeatureIOP).GUID;
          GetInterface(ref guid, out obj);
          _c3DObjectfeatureIOP = obj as I3DObjectFeatureIOP;
        }
        return _c3DObjectfeatureIOP;
      }
    }

    /// <summary>
    /// Filled lazily by GUID.
    /// </summary>
    private static IAnnotationFeatureIOP _annotationFeatureIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IAnnotationFeatureIOP AnnotationFeature
    {
      get
      {
        if (_annotationFeatureIOP == null)
        {
          object obj;
          var guid = typeof(IAnnotationFeatureIOP).GUID;
          GetInterface(ref guid, out obj);
          _annotationFeatureIOP = obj as IAnnotationFeatureIOP;
        }
        return _annotationFeatureIOP;
      }
    }

    /// <summary>
    /// Null until a lookup succeeds.
    /// </summary>
    private static IDimensionFeatureIOP _dimensionFeatureIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDimensionFeatureIOP DimensionFeature
    {
      get
      {
        if (_dimensionFeatureIOP == null)
        {
          object obj;
          var guid = typeof(IDimensionFeatureIOP).GUID;
          GetInterface(ref guid, out obj);
          _dimensionFeatureIOP = obj as IDimensionFeatureIOP;
        }
        return _dimensionFeatureIOP;
      }
    }

    /// <summary>
    /// Cached once GetInterface returns an IRowCursorIOP.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IRowCursorIOP _rowCursorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRowCursorIOP RowCursor
    {
      get
      {
        if (_rowCursorIOP == null)
        {
          object obj;
          var guid = typeof(IRowCursorIOP).GUID;
          GetInterface(ref guid, out obj);
          _rowCursorIOP = obj as IRowCursorIOP;
        }
        return _rowCursorIOP;
      }
    }

    /// <summary>
    /// Looked up on first access.
    /// </summary>
    private static IDifferenceCursorIOP _differenceCursorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDifferenceCursorIOP DifferenceCursor
    {
      get
      {
        if (_differenceCursorIOP == null)
        {
          object obj;
          var guid = typeof(IDifferenceCursorIOP).GUID;
          GetInterface(ref guid, out obj);
          _differenceCursorIOP = obj as IDifferenceCursorIOP;
        }
        return _differenceCursorIOP;
      }
    }

    /// <summary>
    /// Filled by GUID on the first read.
    /// </summary>
    private static IInsertCursorIOP _insertCursorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IInsertCursorIOP InsertCursor
    {
      get
      {
        if (_insertCursorIOP == null)
        {
          object obj;
          var guid = typeof(IInsertCursorIOP).GUID;
          GetInterface(ref guid, out obj);
          _insertCursorIOP = obj as IInsertCursorIOP;
        }
        return _insertCursorIOP;
      }
    }

    /// <summary>
    /// Cached after a successful cast.
    /// </summary>
    private static IUpdateCursorIOP _updateCursorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IUpdateCursorIOP UpdateCursor
    {
      get
      {
        if (_updateCursorIOP == null)
        {
          object obj;
          var guid = typeof(IUpdateCursorIOP).GUID;
          GetInterface(ref guid, out obj);
          _updateCursorIOP = obj as IUpdateCursorIOP;
        }
        return _updateCursorIOP;
      }
    }

    /// <summary>
    /// Null until the first successful lookup.
    /// </summary>
    private static IIndexIOP _indexIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IIndexIOP Index
    {
      get
      {
        if (_indexIOP == null)
        {
          object obj;
          var guid = typeof(IIndexIOP).GUID;
          GetInterface(ref guid, out obj);
          _indexIOP = obj as IIndexIOP;
        }
        return _indexIOP;
      }
    }

    /// <summary>
    /// Looked up by the GUID of IRelationshipClassIOP.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IRelationshipClassIOP _relationshipClassIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRelationshipClassIOP RelationshipClass
    {
      get
      {
        if (_relationshipClassIOP == null)
        {
          object obj;
          var guid = typeof(IRelationshipClassIOP).GUID;
          GetInterface(ref guid, out obj);
          _relationshipClassIOP = obj as IRelationshipClassIOP;
        }
        return _relationshipClassIOP;
      }
    }

    /// <summary>
    /// Filled lazily and reused afterwards.
    /// </summary>
    private static IAttributedRelationshipClassIOP _attributedRelationshipClassIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IAttributedRelationshipClassIOP AttributedRelationshipClass
    {
      get
      {
        if (_attributedRelationshipClassIOP == null)
        {
          object obj;
          var guid = typeof(IAttributedRelationshipClassIOP).GUID;
          GetInterface(ref guid, out obj);
          _attributedRelationshipClassIOP = obj as IAttributedRelationshipClassIOP;
        }
        return _attributedRelationshipClassIOP;
      }
    }

    /// <summary>
    /// Cached once the cast succeeds.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IRelationshipIOP _relationshipIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRelationshipIOP Relationship
    {
      get
      {
        if (_relationshipIOP == null)
        {
          object obj;
          var guid = typeof(IRelationshipIOP).GUID;
          GetInterface(ref guid, out obj);
          _relationshipIOP = obj as IRelationshipIOP;
        }
        return _relationshipIOP;
      }
    }

    /// <summary>
    /// Looked up on the first read of Domain.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IDomainIOP _domainIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDomainIOP Domain
    {
      get
      {
        if (_domainIOP == null)
        {
          object obj;
          var guid = typeof(IDomainIOP).GUID;
          GetInterface(ref guid, out obj);
          _domainIOP = obj as IDomainIOP;
        }
        return _domainIOP;
      }
    }

    /// <summary>
    /// Null until GetInterface returns a matching object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ISubtypeIOP _subtypeIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ISubtypeIOP Subtype
    {
      get
      {
        if (_subtypeIOP == null)
        {
          object obj;
          var guid = typeof(ISubtypeIOP).GUID;
          GetInterface(ref guid, out obj);
          _subtypeIOP = obj as ISubtypeIOP;
        }
        return _subtypeIOP;
      }
    }

    /// <summary>
    /// Filled by GUID on first use.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IRangeDomainIOP _rangeDomainIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRangeDomainIOP RangeDomain
    {
      get
      {
        if (_rangeDomainIOP == null)
        {
          object obj;
          var guid = typeof(IRangeDomainIOP).GUID;
          GetInterface(ref guid, out obj);
          _rangeDomainIOP = obj as IRangeDomainIOP;
        }
        return _rangeDomainIOP;
      }
    }

    /// <summary>
    /// Cached after the first successful lookup.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ICodedValueDomainIOP _codedValueDomainIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ICodedValueDomainIOP CodedValueDomain
    {
      get
      {
        if (_codedValueDomainIOP == null)
        {
          object obj;
          var guid = typeof(ICodedValueDomainIOP).GUID;
          GetInterface(ref guid, out obj);
          _codedValueDomainIOP = obj as ICodedValueDomainIOP;
        }
        return _codedValueDomainIOP;
      }
    }

    /// <summary>
    /// Looked up lazily by interface GUID.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IAttachmentIOP _attachmentIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IAttachmentIOP Attachment
    {
      get
      {
        if (_attachmentIOP == null)
        {
          object obj;
          var guid = typeof(IAttachmentIOP).GUID;
          GetInterface(ref guid, out obj);
          _attachmentIOP = obj as IAttachmentIOP;
        }
        return _attachmentIOP;
      }
    }

    /// <summary>
    /// Filled on the first read of Field.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IFieldIOP _fieldIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IFieldIOP Field
    {
      get
      {
        if (_fieldIOP == null)
        {
          object obj;
          var guid = typeof(IFieldIOP).GUID;
          GetInterface(ref guid, out obj);
          _fieldIOP = obj as IFieldIOP;
        }
        return _fieldIOP;
      }
    }

    /// <summary>
    /// Cached once the cast to IAttributeRuleIOP succeeds.
    /// </summary>
    private static IAttributeRuleIOP _attributeRuleIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IAttributeRuleIOP AttributeRule
    {
      get
      {
        if (_attributeRuleIOP == null)
        {
          object obj;
          var guid = typeof(IAttributeRuleIOP).GUID;
          GetInterface(ref guid, out obj);
          _attributeRuleIOP = obj as IAttributeRuleIOP;
        }
        return _attributeRuleIOP;
      }
    }

    /// <summary>
    /// Looked up by GUID on first access.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IQueryFilterIOP _queryFilterIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IQueryFilterIOP QueryFilter
    {
      get
      {
        if (_queryFilterIOP == null)
        {
          object obj;
          var guid = typeof(IQueryFilterIOP).GUID;
          GetInterface(ref guid, out obj);
          _queryFilterIOP = obj as IQueryFilterIOP;
        }
        return _queryFilterIOP;
      }
    }

    /// <summary>
    /// Null until a lookup succeeds.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ISpatialQueryFilterIOP _spatialQueryFilterIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ISpatialQueryFilterIOP SpatialQueryFilter
    {
      get
      {
        if (_spatialQueryFilterIOP == null)
        {
          object obj;
          var guid = typeof(ISpatialQueryFilterIOP).GUID;
          GetInterface(ref guid, out obj);
          _spatialQueryFilterIOP = obj as ISpatialQueryFilterIOP;
        }
        return _spatialQueryFilterIOP;
      }
    }

    /// <summary>
    /// Filled lazily and retried while null.
    /// </summary>
    private static ISelectionIOP _selectionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ISelectionIOP Selection
    {
      get
      {
        if (_selectionIOP == null)
        {
          object obj;
          var guid = typeof(ISelectionIOP).GUID;
          GetInterface(ref guid, out obj);
          _selectionIOP = obj as ISelectionIOP;
        }
        return _selectionIOP;
      }
    }

    /// <summary>
    /// Cached after the first successful cast.
    /// </summary>
    private static IVersionManagerIOP _versionManagerIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IVersionManagerIOP VersionManager
    {
      get
      {
        if (_versionManagerIOP == null)
        {
          object obj;
          var guid = typeof(IVersionManagerIOP).GUID;
          GetInterface(ref guid, out obj);
          _versionManagerIOP = obj as IVersionManagerIOP;
        }
        return _versionManagerIOP;
      }
    }

    /// <summary>
    /// The Version property shadows the data Version class inside Interop, so GetVersionGuid's
    /// parameter is typed ArcGIS.Core.Data.Version in full.
    /// </summary>
    private static IVersionIOP _versionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IVersionIOP Version
    {
      get
      {
        if (_versionIOP == null)
        {
          object obj;
          var guid = typeof(IVersionIOP).GUID;
          GetInterface(ref guid, out obj);
          _versionIOP = obj as IVersionIOP;
        }
        return _versionIOP;
      }
    }

    /// <summary>
    /// Looked up by interface GUID on first use.
    /// </summary>
    private static IHistoricalVersionIOP _historicalVersionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IHistoricalVersionIOP HistoricalVersion
    {
      get
      {
        if (_historicalVersionIOP == null)
        {
          object obj;
          var guid = typeof(IHistoricalVersionIOP).GUID;
          GetInterface(ref guid, out obj);
          _historicalVersionIOP = obj as IHistoricalVersionIOP;
        }
        return _historicalVersionIOP;
      }
    }

    /// <summary>
    /// The Database property shadows the data Database class inside Interop, so the type checks
    /// name it in full.
    /// </summary>
    private static IDatabaseIOP _databaseIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDatabaseIOP Database
    {
      get
      {
        if (_databaseIOP == null)
        {
          object obj;
          var guid = typeof(IDatabaseIOP).GUID;
          GetInterface(ref guid, out obj);
          _databaseIOP = obj as IDatabaseIOP;
        }
        return _databaseIOP;
      }
    }

    /// <summary>
    /// Backing field for Join, which CreateJoinWrapper calls as Join.Join_IsJoinedTable and
    /// Join.Join_GetRelQueryTable.
    /// </summary>
    private static IJoinIOP _joinIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IJoinIOP Join
    {
      get
      {
        if (_joinIOP == null)
        {
          object obj;
          var guid = typeof(IJoinIOP).GUID;
          GetInterface(ref guid, out obj);
          _joinIOP = obj as IJoinIOP;
        }
        return _joinIOP;
      }
    }

    /// <summary>
    /// Filled lazily by GUID.
    /// </summary>
    private static IFeatureServiceIOP _featureServiceIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IFeatureServiceIOP FeatureService
    {
      get
      {
        if (_featureServiceIOP == null)
        {
          object obj;
          var guid = typeof(IFeatureServiceIOP).GUID;
          GetInterface(ref guid, out obj);
          _featureServiceIOP = obj as IFeatureServiceIOP;
        }
        return _featureServiceIOP;
      }
    }

    /// <summary>
    /// The property is exposed as KnowledgeGraph, but its type is IKnowledgeGraphDatastoreIOP. The
    /// four ID and OID conversion methods above call it.
    /// </summary>
    private static IKnowledgeGraphDatastoreIOP _kgDatastoreIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IKnowledgeGraphDatastoreIOP KnowledgeGraph
    {
      get
      {
        if (_kgDatastoreIOP == null)
        {
          object obj;
          var guid = typeof(IKnowledgeGraphDatastoreIOP).GUID;
          GetInterface(ref guid, out obj);
          _kgDatastoreIOP = obj as IKnowledgeGraphDatastoreIOP;
        }
        return _kgDatastoreIOP;
      }
    }

    /// <summary>
    /// Cached once GetInterface returns a matching object.
    /// </summary>
    private static IKnowledgeGraphDataModelIOP _kgDataModelIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IKnowledgeGraphDataModelIOP KnowledgeGraphDataModel
    {
      get
      {
        if (_kgDataModelIOP == null)
        {
          object obj;
          var guid = typeof(IKnowledgeGraphDataModelIOP).GUID;
          GetInterface(ref guid, out obj);
          _kgDataModelIOP = obj as IKnowledgeGraphDataModelIOP;
        }
        return _kgDataModelIOP;
      }
    }

    /// <summary>
    /// Looked up on first access.
    /// </summary>
    private static IKnowledgeGraphCursorIOP _kgCursorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IKnowledgeGraphCursorIOP KnowledgeGraphCursor
    {
      get
      {
        if (_kgCursorIOP == null)
        {
          object obj;
          var guid = typeof(IKnowledgeGraphCursorIOP).GUID;
          GetInterface(ref guid, out obj);
          _kgCursorIOP = obj as IKnowledgeGraphCursorIOP;
        }
        return _kgCursorIOP;
      }
    }

    /// <summary>
    /// Null until the first successful lookup.
    /// </summary>
    private static IKnowledgeGraphRowIOP _kgRowIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IKnowledgeGraphRowIOP KnowledgeGraphRow
    {
      get
      {
        if (_kgRowIOP == null)
        {
          object obj;
          var guid = typeof(IKnowledgeGraphRowIOP).GUID;
          GetInterface(ref guid, out obj);
          _kgRowIOP = obj as IKnowledgeGraphRowIOP;
        }
        return _kgRowIOP;
      }
    }

    /// <summary>
    /// The field is named for object values, while the property is KnowledgeGraphValue.
    /// </summary>
    private static IKnowledgeGraphValueIOP _kgObjectValueIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IKnowledgeGraphValueIOP KnowledgeGraphValue
    {
      get
      {
        if (_kgObjectValueIOP == null)
        {
          object obj;
          var guid = typeof(IKnowledgeGraphValueIOP).GUID;
          GetInterface(ref guid, out obj);
          _kgObjectValueIOP = obj as IKnowledgeGraphValueIOP;
        }
        return _kgObjectValueIOP;
      }
    }

    #region Realtime Datastore object

    /// <summary>
    /// Filled by GUID the first time RealtimeDatastore is read.
    /// </summary>
    private static IRealtimeDatastoreIOP _realtimeDatastoreIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRealtimeDatastoreIOP RealtimeDatastore
    {
      get
      {
        if (_realtimeDatastoreIOP == null)
        {
          object obj;
          var guid = typeof(IRealtimeDatastoreIOP).GUID;
          GetInterface(ref guid, out obj);
          _realtimeDatastoreIOP = obj as IRealtimeDatastoreIOP;
        }
        return _realtimeDatastoreIOP;
      }
    }

    /// <summary>
    /// Cached after a successful cast.
    /// </summary>
    private static IRealtimeDatasetIOP _realtimeDatasetIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRealtimeDatasetIOP RealtimeDataset
    {
      get
      {
        if (_realtimeDatasetIOP == null)
        {
          object obj;
          var guid = typeof(IRealtimeDatasetIOP).GUID;
          GetInterface(ref guid, out obj);
          _realtimeDatasetIOP = obj as IRealtimeDatasetIOP;
        }
        return _realtimeDatasetIOP;
      }
    }

    /// <summary>
    /// Looked up lazily by interface GUID.
    /// </summary>
    private static IRealtimeCursorIOP _realtimeCursorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRealtimeCursorIOP RealtimeCursor
    {
      get
      {
        if (_realtimeCursorIOP == null)
        {
          object obj;
          var guid = typeof(IRealtimeCursorIOP).GUID;
          GetInterface(ref guid, out obj);
          _realtimeCursorIOP = obj as IRealtimeCursorIOP;
        }
        return _realtimeCursorIOP;
      }
    }

    /// <summary>
    /// Null until a lookup succeeds.
    /// </summary>
    private static IRealtimeRowEventIOP _realtimeRowEventIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRealtimeRowEventIOP RealtimeRowEvent
    {
      get
      {
        if (_realtimeRowEventIOP == null)
        {
          object obj;
          var guid = typeof(IRealtimeRowEventIOP).GUID;
          GetInterface(ref guid, out obj);
          _realtimeRowEventIOP = obj as IRealtimeRowEventIOP;
        }
        return _realtimeRowEventIOP;
      }
    }

    /// <summary>
    /// Filled on first access.
    /// </summary>
    private static IRealtimeDatasetDefinitionIOP _realtimeDatasetDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRealtimeDatasetDefinitionIOP RealtimeDatasetDefinition
    {
      get
      {
        if (_realtimeDatasetDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(IRealtimeDatasetDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _realtimeDatasetDefinitionIOP = obj as IRealtimeDatasetDefinitionIOP;
        }
        return _realtimeDatasetDefinitionIOP;
      }
    }

    /// <summary>
    /// Cached once the cast succeeds.
    /// </summary>
    private static IStreamServiceDatasetDefinitionIOP _streamServiceDatasetDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IStreamServiceDatasetDefinitionIOP StreamServiceDatasetDefinition
    {
      get
      {
        if (_streamServiceDatasetDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(IStreamServiceDatasetDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _streamServiceDatasetDefinitionIOP = obj as IStreamServiceDatasetDefinitionIOP;
        }
        return _streamServiceDatasetDefinitionIOP;
      }
    }

    /// <summary>
    /// Looked up by the GUID of IPluginDatastoreIOP.
    /// </summary>
    private static IPluginDatastoreIOP _pluginDatastoreIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IPluginDatastoreIOP PluginDatastore
    {
      get
      {
        if (_pluginDatastoreIOP == null)
        {
          object obj;
          var guid = typeof(IPluginDatastoreIOP).GUID;
          GetInterface(ref guid, out obj);
          _pluginDatastoreIOP = obj as IPluginDatastoreIOP;
        }
        return _pluginDatastoreIOP;
      }
    }
    #endregion

    #region Topology Object

    /// <summary>
    /// Filled lazily and reused afterwards.
    /// </summary>
    private static ITopologyIOP _topologyIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITopologyIOP Topology
    {
      get
      {
        if (_topologyIOP == null)
        {
          object obj;
          var guid = typeof(ITopologyIOP).GUID;
          GetInterface(ref guid, out obj);
          _topologyIOP = obj as ITopologyIOP;
        }
        return _topologyIOP;
      }
    }

    /// <summary>
    /// Null until GetInterface returns a matching object.
    /// </summary>
    private static ITopologyDefinitionIOP _topologyDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITopologyDefinitionIOP TopologyDefinition
    {
      get
      {
        if (_topologyDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(ITopologyDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _topologyDefinitionIOP = obj as ITopologyDefinitionIOP;
        }
        return _topologyDefinitionIOP;
      }
    }

    /// <summary>
    /// Cached after the first successful lookup.
    /// </summary>
    private static ITopologyGraphIOP _topologyGraphIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITopologyGraphIOP TopologyGraph
    {
      get
      {
        if (_topologyGraphIOP == null)
        {
          object obj;
          var guid = typeof(ITopologyGraphIOP).GUID;
          GetInterface(ref guid, out obj);
          _topologyGraphIOP = obj as ITopologyGraphIOP;
        }
        return _topologyGraphIOP;
      }
    }
    #endregion

    #region Network Object

    /// <summary>
    /// Looked up on the first read of UtilityNetwork.
    /// </summary>
    private static IUtilityNetworkIOP _utilityNetworkIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IUtilityNetworkIOP UtilityNetwork
    {
      get
      {
        if (_utilityNetworkIOP == null)
        {
          object obj;
          var guid = typeof(IUtilityNetworkIOP).GUID;
          GetInterface(ref guid, out obj);
          _utilityNetworkIOP = obj as IUtilityNetworkIOP;
        }
        return _utilityNetworkIOP;
      }
    }

    /// <summary>
    /// Filled by GUID on first use.
    /// </summary>
    private static IUtilityNetworkDefinitionIOP _utilityNetworkDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IUtilityNetworkDefinitionIOP UtilityNetworkDefinition
    {
      get
      {
        if (_utilityNetworkDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(IUtilityNetworkDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _utilityNetworkDefinitionIOP = obj as IUtilityNetworkDefinitionIOP;
        }
        return _utilityNetworkDefinitionIOP;
      }
    }

    /// <summary>
    /// Cached once the cast succeeds.
    /// </summary>
    private static IUtilityNetworkTopologyIOP _utilityNetworkTopologyIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IUtilityNetworkTopologyIOP UtilityNetworkTopology
    {
      get
      {
        if (_utilityNetworkTopologyIOP == null)
        {
          object obj;
          var guid = typeof(IUtilityNetworkTopologyIOP).GUID;
          GetInterface(ref guid, out obj);
          _utilityNetworkTopologyIOP = obj as IUtilityNetworkTopologyIOP;
        }
        return _utilityNetworkTopologyIOP;
      }
    }

    /// <summary>
    /// Looked up lazily.
    /// </summary>
    private static INetworkSourceIOP _networkSourceIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static INetworkSourceIOP NetworkSource
    {
      get
      {
        if (_networkSourceIOP == null)
        {
          object obj;
          var guid = typeof(INetworkSourceIOP).GUID;
          GetInterface(ref guid, out obj);
          _networkSourceIOP = obj as INetworkSourceIOP;
        }
        return _networkSourceIOP;
      }
    }

    /// <summary>
    /// Null until the first successful lookup.
    /// </summary>
    private static IAssetGroupIOP _assetGroupIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IAssetGroupIOP AssetGroup
    {
      get
      {
        if (_assetGroupIOP == null)
        {
          object obj;
          var guid = typeof(IAssetGroupIOP).GUID;
          GetInterface(ref guid, out obj);
          _assetGroupIOP = obj as IAssetGroupIOP;
        }
        return _assetGroupIOP;
      }
    }

    /// <summary>
    /// Filled by interface GUID.
    /// </summary>
    private static IAssetTypeIOP _assetTypeIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IAssetTypeIOP AssetType
    {
      get
      {
        if (_assetTypeIOP == null)
        {
          object obj;
          var guid = typeof(IAssetTypeIOP).GUID;
          GetInterface(ref guid, out obj);
          _assetTypeIOP = obj as IAssetTypeIOP;
        }
        return _assetTypeIOP;
      }
    }

    /// <summary>
    /// Cached after a successful cast to IRuleIOP.
    /// </summary>
    private static IRuleIOP _ruleIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IRuleIOP Rule
    {
      get
      {
        if (_ruleIOP == null)
        {
          object obj;
          var guid = typeof(IRuleIOP).GUID;
          GetInterface(ref guid, out obj);
          _ruleIOP = obj as IRuleIOP;
        }
        return _ruleIOP;
      }
    }

    /// <summary>
    /// Looked up on first access.
    /// </summary>
    private static INetworkAttributeIOP _networkAttributeIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static INetworkAttributeIOP NetworkAttribute
    {
      get
      {
        if (_networkAttributeIOP == null)
        {
          object obj;
          var guid = typeof(INetworkAttributeIOP).GUID;
          GetInterface(ref guid, out obj);
          _networkAttributeIOP = obj as INetworkAttributeIOP;
        }
        return _networkAttributeIOP;
      }
    }

    /// <summary>
    /// Filled lazily and retried while null.
    /// </summary>
    private static IDomainNetworkIOP _domainNetworkIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDomainNetworkIOP DomainNetwork
    {
      get
      {
        if (_domainNetworkIOP == null)
        {
          object obj;
          var guid = typeof(IDomainNetworkIOP).GUID;
          GetInterface(ref guid, out obj);
          _domainNetworkIOP = obj as IDomainNetworkIOP;
        }
        return _domainNetworkIOP;
      }
    }

    /// <summary>
    /// Cached once the lookup succeeds.
    /// </summary>
    private static ITelecomDomainNetworkIOP _telecomDomainNetworkIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITelecomDomainNetworkIOP TelecomDomainNetwork
    {
      get
      {
        if (_telecomDomainNetworkIOP == null)
        {
          object obj;
          var guid = typeof(ITelecomDomainNetworkIOP).GUID;
          GetInterface(ref guid, out obj);
          _telecomDomainNetworkIOP = obj as ITelecomDomainNetworkIOP;
        }
        return _telecomDomainNetworkIOP;
      }
    }

    /// <summary>
    /// Null until GetInterface returns a matching object.
    /// </summary>
    private static IUtilityNetworkTracerIOP _utilityNetworkTracerIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IUtilityNetworkTracerIOP UtilityNetworkTracer
    {
      get
      {
        if (_utilityNetworkTracerIOP == null)
        {
          object obj;
          var guid = typeof(IUtilityNetworkTracerIOP).GUID;
          GetInterface(ref guid, out obj);
          _utilityNetworkTracerIOP = obj as IUtilityNetworkTracerIOP;
        }
        return _utilityNetworkTracerIOP;
      }
    }

    /// <summary>
    /// Looked up by GUID on first use.
    /// </summary>
    private static ISubnetworkManagerIOP _subnetworkManagerIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ISubnetworkManagerIOP SubnetworkManager
    {
      get
      {
        if (_subnetworkManagerIOP == null)
        {
          object obj;
          var guid = typeof(ISubnetworkManagerIOP).GUID;
          GetInterface(ref guid, out obj);
          _subnetworkManagerIOP = obj as ISubnetworkManagerIOP;
        }
        return _subnetworkManagerIOP;
      }
    }

    /// <summary>
    /// Filled lazily.
    /// </summary>
    private static ICircuitManagerIOP _circuitManagerIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ICircuitManagerIOP CircuitManager
    {
      get
      {
        if (_circuitManagerIOP == null)
        {
          object obj;
          var guid = typeof(ICircuitManagerIOP).GUID;
          GetInterface(ref guid, out obj);
          _circuitManagerIOP = obj as ICircuitManagerIOP;
        }
        return _circuitManagerIOP;
      }
    }

    /// <summary>
    /// Cached after the first successful cast.
    /// </summary>
    private static ICircuitIOP _circuitIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ICircuitIOP Circuit
    {
      get
      {
        if (_circuitIOP == null)
        {
          object obj;
          var guid = typeof(ICircuitIOP).GUID;
          GetInterface(ref guid, out obj);
          _circuitIOP = obj as ICircuitIOP;
        }
        return _circuitIOP;
      }
    }

    /// <summary>
    /// Looked up on the first read of CircuitSection.
    /// </summary>
    private static ICircuitSectionIOP _circuitSectionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ICircuitSectionIOP CircuitSection
    {
      get
      {
        if (_circuitSectionIOP == null)
        {
          object obj;
          var guid = typeof(ICircuitSectionIOP).GUID;
          GetInterface(ref guid, out obj);
          _circuitSectionIOP = obj as ICircuitSectionIOP;
        }
        return _circuitSectionIOP;
      }
    }

    /// <summary>
    /// Filled by GUID and reused afterwards.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ISubcircuitIOP _subcircuitIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ISubcircuitIOP Subcircuit
    {
      get
      {
        if (_subcircuitIOP == null)
        {
          object obj;
          var guid = typeof(ISubcircuitIOP).GUID;
          GetInterface(ref guid, out obj);
          _subcircuitIOP = obj as ISubcircuitIOP;
        }
        return _subcircuitIOP;
      }
    }

    /// <summary>
    /// Null until a lookup succeeds.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IUnitIdentifierManagerIOP _unitIdentifierManagerIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IUnitIdentifierManagerIOP UnitIdentifierManager
    {
      get
      {
        if (_unitIdentifierManagerIOP == null)
        {
          object obj;
          var guid = typeof(IUnitIdentifierManagerIOP).GUID;
          GetInterface(ref guid, out obj);
          _unitIdentifierManagerIOP = obj as IUnitIdentifierManagerIOP;
        }
        return _unitIdentifierManagerIOP;
      }
    }

    /// <summary>
    /// Cached once GetInterface returns an IDiagramDatasetIOP.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IDiagramDatasetIOP _diagramDatasetIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDiagramDatasetIOP DiagramDataset
    {
      get
      {
        if (_diagramDatasetIOP == null)
        {
          object obj;
          var guid = typeof(IDiagramDatasetIOP).GUID;
          GetInterface(ref guid, out obj);
          _diagramDatasetIOP = obj as IDiagramDatasetIOP;
        }
        return _diagramDatasetIOP;
      }
    }

    /// <summary>
    /// Looked up lazily by interface GUID.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IDiagramTemplateIOP _diagramTemplateIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDiagramTemplateIOP DiagramTemplate
    {
      get
      {
        if (_diagramTemplateIOP == null)
        {
          object obj;
          var guid = typeof(IDiagramTemplateIOP).GUID;
          GetInterface(ref guid, out obj);
          _diagramTemplateIOP = obj as IDiagramTemplateIOP;
        }
        return _diagramTemplateIOP;
      }
    }

    /// <summary>
    /// The field name starts with an upper-case letter after the underscore, unlike most fields
    /// here. It is filled lazily like the rest.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IDiagramEdgeElementEnumIOP _DiagramEdgeElementEnumIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDiagramEdgeElementEnumIOP DiagramEdgeElementEnum
    {
      get
      {
        if (_DiagramEdgeElementEnumIOP == null)
        {
          object obj;
          var guid = typeof(IDiagramEdgeElementEnumIOP).GUID;
          GetInterface(ref guid, out obj);
          _DiagramEdgeElementEnumIOP = obj as IDiagramEdgeElementEnumIOP;
        }
        return _DiagramEdgeElementEnumIOP;
      }
    }

    /// <summary>
    /// Same naming and lazy lookup as the edge enumeration field.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IDiagramJunctionElementEnumIOP _DiagramJunctionElementEnumIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDiagramJunctionElementEnumIOP DiagramJunctionElementEnum
    {
      get
      {
        if (_DiagramJunctionElementEnumIOP == null)
        {
          object obj;
          var guid = typeof(IDiagramJunctionElementEnumIOP).GUID;
          GetInterface(ref guid, out obj);
          _DiagramJunctionElementEnumIOP = obj as IDiagramJunctionElementEnumIOP;
        }
        return _DiagramJunctionElementEnumIOP;
      }
    }

    /// <summary>
    /// Cached after the first successful cast.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IDiagramContainerElementEnumIOP _DiagramContainerElementEnumIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDiagramContainerElementEnumIOP DiagramContainerElementEnum
    {
      get
      {
        if (_DiagramContainerElementEnumIOP == null)
        {
          object obj;
          var guid = typeof(IDiagramContainerElementEnumIOP).GUID;
          GetInterface(ref guid, out obj);
          _DiagramContainerElementEnumIOP = obj as IDiagramContainerElementEnumIOP;
        }
        return _DiagramContainerElementEnumIOP;
      }
    }

    /// <summary>
    /// Looked up on first access.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IDiagramFlagEnumIOP _diagramFlagEnumIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDiagramFlagEnumIOP DiagramFlagEnum
    {
      get
      {
        if (_diagramFlagEnumIOP == null)
        {
          object obj;
          var guid = typeof(IDiagramFlagEnumIOP).GUID;
          GetInterface(ref guid, out obj);
          _diagramFlagEnumIOP = obj as IDiagramFlagEnumIOP;
        }
        return _diagramFlagEnumIOP;
      }
    }

    /// <summary>
    /// Filled by GUID on first use.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IDiagramAggregationEnumIOP _diagramAggregationEnumIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDiagramAggregationEnumIOP DiagramAggregationEnum
    {
      get
      {
        if (_diagramAggregationEnumIOP == null)
        {
          object obj;
          var guid = typeof(IDiagramAggregationEnumIOP).GUID;
          GetInterface(ref guid, out obj);
          _diagramAggregationEnumIOP = obj as IDiagramAggregationEnumIOP;
        }
        return _diagramAggregationEnumIOP;
      }
    }

    /// <summary>
    /// Null until a lookup succeeds.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IDiagramRelationEnumIOP _diagramRelationEnumIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IDiagramRelationEnumIOP DiagramRelationEnum
    {
      get
      {
        if (_diagramRelationEnumIOP == null)
        {
          object obj;
          var guid = typeof(IDiagramRelationEnumIOP).GUID;
          GetInterface(ref guid, out obj);
          _diagramRelationEnumIOP = obj as IDiagramRelationEnumIOP;
        }
        return _diagramRelationEnumIOP;
      }
    }

    /// <summary>
    /// Cached once the cast succeeds.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static INetworkDiagramIOP _networkDiagramIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static INetworkDiagramIOP NetworkDiagram
    {
      get
      {
        if (_networkDiagramIOP == null)
        {
          object obj;
          var guid = typeof(INetworkDiagramIOP).GUID;
          GetInterface(ref guid, out obj);
          _networkDiagramIOP = obj as INetworkDiagramIOP;
        }
        return _networkDiagramIOP;
      }
    }
    #endregion

    /// <summary>
    /// The property is exposed as VersionConverter, but its type is IVersionTranslatorIOP, and the
    /// GUID comes from that type.
    /// </summary>
    private static IVersionTranslatorIOP _versionTranslatorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IVersionTranslatorIOP VersionConverter
    {
      get
      {
        if (_versionTranslatorIOP == null)
        {
          object obj;
          var guid = typeof(IVersionTranslatorIOP).GUID;
          GetInterface(ref guid, out obj);
          _versionTranslatorIOP = obj as IVersionTranslatorIOP;
        }
        return _versionTranslatorIOP;
      }
    }

    /// <summary>
    /// Looked up lazily by interface GUID.
    /// </summary>
    private static ISchemaBuilderIOP _schemaBuilderIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ISchemaBuilderIOP SchemaBuilder
    {
      get
      {
        if (_schemaBuilderIOP == null)
        {
          object obj;
          var guid = typeof(ISchemaBuilderIOP).GUID;
          GetInterface(ref guid, out obj);
          _schemaBuilderIOP = obj as ISchemaBuilderIOP;
        }
        return _schemaBuilderIOP;
      }
    }

    /// <summary>
    /// Filled on the first read of ParcelFabric.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IParcelFabricIOP _parcelFabricIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IParcelFabricIOP ParcelFabric
    {
      get
      {
        if (_parcelFabricIOP == null)
        {
          object obj;
          var guid = typeof(IParcelFabricIOP).GUID;
          GetInterface(ref guid, out obj);
          _parcelFabricIOP = obj as IParcelFabricIOP;
        }
        return _parcelFabricIOP;
      }
    }

    /// <summary>
    /// Cached after the first successful lookup.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IParcelFabricDefinitionIOP _parcelFabricDefinitionIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IParcelFabricDefinitionIOP ParcelFabricDefinition
    {
      get
      {
        if (_parcelFabricDefinitionIOP == null)
        {
          object obj;
          var guid = typeof(IParcelFabricDefinitionIOP).GUID;
          GetInterface(ref guid, out obj);
          _parcelFabricDefinitionIOP = obj as IParcelFabricDefinitionIOP;
        }
        return _parcelFabricDefinitionIOP;
      }
    }

    /// <summary>
    /// Null until GetInterface returns a matching object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IParcelUtilitiesIOP _parcelUtilitiesIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IParcelUtilitiesIOP ParcelUtilities
    {
      get
      {
        if (_parcelUtilitiesIOP == null)
        {
          object obj;
          var guid = typeof(IParcelUtilitiesIOP).GUID;
          GetInterface(ref guid, out obj);
          _parcelUtilitiesIOP = obj as IParcelUtilitiesIOP;
        }
        return _parcelUtilitiesIOP;
      }
    }

    /// <summary>
    /// Filled by GUID on first access.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ITinNodeIOP _tinNodeIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITinNodeIOP TinNode
    {
      get
      {
        if (_tinNodeIOP == null)
        {
          object obj;
          var guid = typeof(ITinNodeIOP).GUID;
          GetInterface(ref guid, out obj);
          _tinNodeIOP = obj as ITinNodeIOP;
        }
        return _tinNodeIOP;
      }
    }

    /// <summary>
    /// Cached once the cast succeeds.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ITinEdgeIOP _tinEdgeIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITinEdgeIOP TinEdge
    {
      get
      {
        if (_tinEdgeIOP == null)
        {
          object obj;
          var guid = typeof(ITinEdgeIOP).GUID;
          GetInterface(ref guid, out obj);
          _tinEdgeIOP = obj as ITinEdgeIOP;
        }
        return _tinEdgeIOP;
      }
    }

    /// <summary>
    /// Looked up lazily.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ITinTriangleIOP _tinTriangleIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITinTriangleIOP TinTriangle
    {
      get
      {
        if (_tinTriangleIOP == null)
        {
          object obj;
          var guid = typeof(ITinTriangleIOP).GUID;
          GetInterface(ref guid, out obj);
          _tinTriangleIOP = obj as ITinTriangleIOP;
        }
        return _tinTriangleIOP;
      }
    }

    /// <summary>
    /// Null until the first successful lookup.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ITinNodeCursorIOP _tinNodeCursorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITinNodeCursorIOP TinNodeCursor
    {
      get
      {
        if (_tinNodeCursorIOP == null)
        {
          object obj;
          var guid = typeof(ITinNodeCursorIOP).GUID;
          GetInterface(ref guid, out obj);
          _tinNodeCursorIOP = obj as ITinNodeCursorIOP;
        }
        return _tinNodeCursorIOP;
      }
    }

    /// <summary>
    /// Filled by interface GUID.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ITinEdgeCursorIOP _tinEdgeCursorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITinEdgeCursorIOP TinEdgeCursor
    {
      get
      {
        if (_tinEdgeCursorIOP == null)
        {
          object obj;
          var guid = typeof(ITinEdgeCursorIOP).GUID;
          GetInterface(ref guid, out obj);
          _tinEdgeCursorIOP = obj as ITinEdgeCursorIOP;
        }
        return _tinEdgeCursorIOP;
      }
    }

    /// <summary>
    /// Cached after a successful cast.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ITinTriangleCursorIOP _tinTriangleCursorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ITinTriangleCursorIOP TinTriangleCursor
    {
      get
      {
        if (_tinTriangleCursorIOP == null)
        {
          object obj;
          var guid = typeof(ITinTriangleCursorIOP).GUID;
          GetInterface(ref guid, out obj);
          _tinTriangleCursorIOP = obj as ITinTriangleCursorIOP;
        }
        return _tinTriangleCursorIOP;
      }
    }

    /// <summary>
    /// Looked up on first use.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ILasPointInfoIOP _lasPointInfoIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ILasPointInfoIOP LasPointInfo
    {
      get
      {
        if (_lasPointInfoIOP == null)
        {
          object obj;
          var guid = typeof(ILasPointInfoIOP).GUID;
          GetInterface(ref guid, out obj);
          _lasPointInfoIOP = obj as ILasPointInfoIOP;
        }
        return _lasPointInfoIOP;
      }
    }

    /// <summary>
    /// Filled lazily and reused afterwards.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ILasPointCursorIOP _lasPointCursorIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ILasPointCursorIOP LasPointCursor
    {
      get
      {
        if (_lasPointCursorIOP == null)
        {
          object obj;
          var guid = typeof(ILasPointCursorIOP).GUID;
          GetInterface(ref guid, out obj);
          _lasPointCursorIOP = obj as ILasPointCursorIOP;
        }
        return _lasPointCursorIOP;
      }
    }

    /// <summary>
    /// Cached once GetInterface returns an ICIMSerializationIOP.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ICIMSerializationIOP _cimSerializationIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ICIMSerializationIOP CIMSerialization
    {
      get
      {
        if (_cimSerializationIOP == null)
        {
          object obj;
          var guid = typeof(ICIMSerializationIOP).GUID;
          GetInterface(ref guid, out obj);
          _cimSerializationIOP = obj as ICIMSerializationIOP;
        }
        return _cimSerializationIOP;
      }
    }

    /// <summary>
    /// Looked up by GUID on the first read of Arcade.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IArcadeIOP _arcadeIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IArcadeIOP Arcade
    {
      get
      {
        if (_arcadeIOP == null)
        {
          object obj;
          var guid = typeof(IArcadeIOP).GUID;
          GetInterface(ref guid, out obj);
          _arcadeIOP = obj as IArcadeIOP;
        }
        return _arcadeIOP;
      }
    }

    /// <summary>
    /// The property is exposed as BimFile, but its type is IBimFileDatastoreIOP.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static IBimFileDatastoreIOP _bimFileDatastoreIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static IBimFileDatastoreIOP BimFile
    {
      get
      {
        if (_bimFileDatastoreIOP == null)
        {
          object obj;
          var guid = typeof(IBimFileDatastoreIOP).GUID;
          GetInterface(ref guid, out obj);
          _bimFileDatastoreIOP = obj as IBimFileDatastoreIOP;
        }
        return _bimFileDatastoreIOP;
      }
    }

    /// <summary>
    /// Null until a lookup succeeds.
    /// </summary>
    private static ILinearReferencingIOP _linearReferencingIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ILinearReferencingIOP LinearReferencing
    {
      get
      {
        if (_linearReferencingIOP == null)
        {
          object obj;
          var guid = typeof(ILinearReferencingIOP).GUID;
          GetInterface(ref guid, out obj);
          _linearReferencingIOP = obj as ILinearReferencingIOP;
        }
        return _linearReferencingIOP;
      }
    }

    /// <summary>
    /// The property is named CloudDriveManagerIO, without the final P, while its type keeps the IOP
    /// suffix.
    /// </summary>
    private static ICloudDriveManagerIOP _cloudDriveManagerIOP = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static ICloudDriveManagerIOP CloudDriveManagerIO
    {
      get
      {
        if (_cloudDriveManagerIOP == null)
        {
          object obj;
          var guid = typeof(ICloudDriveManagerIOP).GUID;
          GetInterface(ref guid, out obj);
          _cloudDriveManagerIOP = obj as ICloudDriveManagerIOP;
        }
        return _cloudDriveManagerIOP;
      }
    }

    #endregion
    #endregion
  }
}
