/*
 * Allocates raw arrays for many fixed-size element types, releases native objects held through the
 * first pointer-sized field of small wrapper structs, builds and replaces _bstr_t string data
 * blocks, wraps a few Win32 and C runtime calls, and tracks the module's startup and unload flags.
 * Every array allocator follows one shape: reject counts whose byte size would overflow a ulong by
 * calling iwb, send requests of 4096 bytes or more to iwc and smaller nonzero ones to new, and
 * return null for zero. The handle releasers read the first 8 bytes of their struct, do nothing
 * when they are zero, and otherwise pass the value to a release routine. The startup and unload
 * helpers share static flags in Module1, so their order matters: OnModuleUnload acts only once per
 * arming of ikf, and only while iko is nonzero.
 */
using System;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// Returns storage for _Count elements of 72 bytes each. The bound is ulong.MaxValue / 72
    /// rounded down: 256204778801521550 * 72 = 18446744073709551600 still fits, while one more
    /// element would wrap past ulong.MaxValue. For example, 56 elements (4032 bytes) go through
    /// new, 57 elements (4104 bytes) go through iwc, and 0 elements yield null without calling
    /// either.
    /// </summary>
    internal static unsafe std.ajg* AllocateRecords72(std.ajv* self, ulong _Count)
    {
      // Guards the multiplication below, because any count above this bound would make the byte
      // count wrap.
      if (_Count > 256204778801521550UL)
        Module1.iwb();
      ulong num = _Count * 72UL;
      void* pArrayMem;
      // A zero-byte request returns null rather than a zero-length block, so callers must accept a
      // null result for an empty request.
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (std.ajg*) pArrayMem;
    }

    /// <summary>
    /// Same pattern for 40-byte elements; 461168601842738790 * 40 = 18446744073709551600 is the
    /// largest product that fits.
    /// </summary>
    internal static unsafe std.aji* AllocateRecords40(std.ajw* self, ulong _Count)
    {
      if (_Count > 461168601842738790UL)
        Module1.iwb();
      ulong num = _Count * 40UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (std.aji*) pArrayMem;
    }

    /// <summary>
    /// Uses 72 bytes per element and the same bound as AllocateRecords72.
    /// </summary>
    internal static unsafe std.ajk* AllocateEntries72(std.ajx* self, ulong _Count)
    {
      if (_Count > 256204778801521550UL)
        Module1.iwb();
      ulong num = _Count * 72UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (std.ajk*) pArrayMem;
    }

    /// <summary>
    /// Handles 64-byte elements. The bound 288230376151711743 is 2^58 - 1, so the largest accepted
    /// product is 2^64 - 64.
    /// </summary>
    internal static unsafe std.ajm* AllocateRecords64(std.aka* self, ulong _Count)
    {
      if (_Count > 288230376151711743UL)
        Module1.iwb();
      ulong num = _Count * 64UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (std.ajm*) pArrayMem;
    }

    /// <summary>
    /// Same size and bound as AllocateRecords64.
    /// </summary>
    internal static unsafe std.ajo* AllocateEntries64(std.akd* self, ulong _Count)
    {
      if (_Count > 288230376151711743UL)
        Module1.iwb();
      ulong num = _Count * 64UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (std.ajo*) pArrayMem;
    }

    /// <summary>
    /// Handles 48-byte elements; 384307168202282325 * 48 = 18446744073709551600 is the largest
    /// product that fits.
    /// </summary>
    internal static unsafe std.alb* AllocateRecords48(std.akf* self, ulong _Count)
    {
      if (_Count > 384307168202282325UL)
        Module1.iwb();
      ulong num = _Count * 48UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (std.alb*) pArrayMem;
    }

    /// <summary>
    /// Handles 32-byte elements with the bound 2^59 - 1; AllocateEntries32 below uses the same
    /// numbers.
    /// </summary>
    internal static unsafe std.ald* AllocateRecords32(std.akj* self, ulong _Count)
    {
      if (_Count > 576460752303423487UL)
        Module1.iwb();
      ulong num = _Count * 32UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (std.ald*) pArrayMem;
    }

    /// <summary>
    /// This and the release methods that follow each pass their argument, reinterpreted as the type
    /// the callee takes, to a single release routine, with no null check at this level.
    /// </summary>
    internal static unsafe void ReleaseListNode(std.amg* self) => Module1.nkf((std.all*) self);

    internal static unsafe void ReleaseTreeNode(std.amh* self) => Module1.nkg((std.alo*) self);

    internal static unsafe void ReleaseSetNode(std.ami* self) => Module1.nkh((std.alw*) self);

    internal static unsafe void ReleaseMapNode(std.amj* self) => Module1.nki((std.aly*) self);

    internal static unsafe void ReleaseQueueNode(std.amk* self) => Module1.nkj((std.ama*) self);

    internal static unsafe void ReleaseStackNode(std.aml* self) => Module1.nkk((std.amc*) self);

    /// <summary>
    /// Passes both pointers to onh unchanged and returns its result.
    /// </summary>
    internal static unsafe IMFS.IMFSVariant* ResolveVariant(std.amq* self, tagVARIANT* variant) => Module1.onh(self, variant);

    /// <summary>
    /// ReleaseBufferNode further down forwards to the same omn routine with the same cast.
    /// </summary>
    internal static unsafe void ReleaseNodeBuffer(std.anf* self) => Module1.omn((std.ang*) self);

    /// <summary>
    /// Has an empty body, so calling it leaves its argument untouched; the same holds for every
    /// other empty method in this class.
    /// </summary>
    internal static unsafe void ReleaseSlotMarker(std.anj* self)
    {
    }

    internal static unsafe void ReleaseGuardMarker(std.ano* self)
    {
    }

    /// <summary>
    /// Reads the record's first pointer-sized field as the vector interface pointer; no
    /// reference-count call is made.
    /// </summary>
    internal static unsafe ICPPVariantVector* ReadVectorHandle(NativeRecord015* self) => *(ICPPVariantVector**) self;

    /// <summary>
    /// Reinterprets the struct address itself, so the result points at the field instead of reading
    /// it, unlike ReadVectorHandle.
    /// </summary>
    internal static unsafe IVariantVector** CastToVectorPointers(anr* self) => (IVariantVector**) self;

    /// <summary>
    /// The slot is zeroed before omp runs, so it holds null rather than stale bits if omp stores
    /// nothing.
    /// </summary>
    internal static unsafe anr* CreateInstanceInPlace(anr* self, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
    {
      *(long*) self = 0L;
      Module1.omp(self, clsid, pOuter, dwClsContext);
      return self;
    }

    /// <summary>
    /// Handles 24-byte elements; 768614336404564650 * 24 = 18446744073709551600 is the largest
    /// product that fits.
    /// </summary>
    internal static unsafe _WKSPointZ* AllocateRecords24(std.ov* self, ulong _Count)
    {
      if (_Count > 768614336404564650UL)
        Module1.iwb();
      ulong num = _Count * 24UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (_WKSPointZ*) pArrayMem;
    }

    internal static unsafe std.oa* AllocateEntries32(std.ajq* self, ulong _Count)
    {
      if (_Count > 576460752303423487UL)
        Module1.iwb();
      ulong num = _Count * 32UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (std.oa*) pArrayMem;
    }

    /// <summary>
    /// Handles 16-byte elements with the bound 2^60 - 1.
    /// </summary>
    internal static unsafe std.ob* AllocateRecords16(std.ajt* self, ulong _Count)
    {
      if (_Count > 1152921504606846975UL)
        Module1.iwb();
      ulong num = _Count * 16UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (std.ob*) pArrayMem;
    }

    /// <summary>
    /// Handles 8-byte elements with the bound 2^61 - 1; every pointer-array allocator in this class
    /// uses the same numbers.
    /// </summary>
    internal static unsafe lg* AllocateHandles8(std.xp* self, ulong _Count)
    {
      if (_Count > 2305843009213693951UL)
        Module1.iwb();
      ulong num = _Count * 8UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (lg*) pArrayMem;
    }

    /// <summary>
    /// Handles 4-byte elements with the bound 2^62 - 1. For example, 1024 elements make exactly
    /// 4096 bytes and go to iwc, while 1023 elements go to new.
    /// </summary>
    internal static unsafe esriDifferenceType* AllocateDifferenceTypes(std.xt* self, ulong _Count)
    {
      if (_Count > 4611686018427387903UL)
        Module1.iwb();
      ulong num = _Count * 4UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (esriDifferenceType*) pArrayMem;
    }

    internal static unsafe ATL.df** AllocateComObjectPointers(std.xv* self, ulong _Count)
    {
      if (_Count > 2305843009213693951UL)
        Module1.iwb();
      ulong num = _Count * 8UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (ATL.df**) pArrayMem;
    }

    internal static unsafe std.lc* AllocateEntries16(std.abu* self, ulong _Count)
    {
      if (_Count > 1152921504606846975UL)
        Module1.iwb();
      ulong num = _Count * 16UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (std.lc*) pArrayMem;
    }

    /// <summary>
    /// The 24-byte variant slots are returned as raw memory; nothing here initializes them as
    /// variants.
    /// </summary>
    internal static unsafe tagVARIANT* AllocateVariants24(std.acd* self, ulong _Count)
    {
      if (_Count > 768614336404564650UL)
        Module1.iwb();
      ulong num = _Count * 24UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (tagVARIANT*) pArrayMem;
    }

    internal static unsafe char** AllocateCharPointers(std.acf* self, ulong _Count)
    {
      if (_Count > 2305843009213693951UL)
        Module1.iwb();
      ulong num = _Count * 8UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (char**) pArrayMem;
    }

    internal static unsafe ATL.CComBSTR* AllocateBstrs(std.aco* self, ulong _Count)
    {
      if (_Count > 2305843009213693951UL)
        Module1.iwb();
      ulong num = _Count * 8UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (ATL.CComBSTR*) pArrayMem;
    }

    internal static unsafe double* AllocateDoubles(std.aiy* self, ulong _Count)
    {
      if (_Count > 2305843009213693951UL)
        Module1.iwb();
      ulong num = _Count * 8UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (double*) pArrayMem;
    }

    internal static unsafe void ReleaseBufferNode(std.any* self) => Module1.omn((std.ang*) self);

    internal static unsafe void ReleaseRangeNode(std.anz* self) => Module1.omq((std.ant*) self);

    internal static unsafe void ReleaseIteratorNode(std.aoa* self) => Module1.omr((std.anv*) self);

    /// <summary>
    /// Ignores both arguments and always returns true, marshalled as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool FunctionBufferAlwaysTrue(boost.detail.function.function_buffer* function_obj_ptr, char* value) => true;

    internal static unsafe ed* AllocateEntries8(std.akn* self, ulong _Count)
    {
      if (_Count > 2305843009213693951UL)
        Module1.iwb();
      ulong num = _Count * 8UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (ed*) pArrayMem;
    }

    /// <summary>
    /// StatisticsRequestPart uses 40-byte elements, with the same bound as AllocateRecords40.
    /// </summary>
    internal static unsafe StatisticsRequestPart* AllocateStatisticsParts(std.ako* self, ulong _Count)
    {
      if (_Count > 461168601842738790UL)
        Module1.iwb();
      ulong num = _Count * 40UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (StatisticsRequestPart*) pArrayMem;
    }

    internal static unsafe void ReleaseTerminalNode(std.aol* self) => Module1.oqb((std.aon*) self);

    /// <summary>
    /// Stores the pointer itself into the first field. The tag argument only selects this overload
    /// and is not read.
    /// </summary>
    internal static unsafe std.anx* InitializeFromPointer(std.anx* self, std._Exact_args_t exactArgs, int* _This_arg)
    {
      *(int**) self = _This_arg;
      return self;
    }

    /// <summary>
    /// Copies the int that the pointer refers to, not the pointer; InitializeIntCopy does the same.
    /// </summary>
    internal static unsafe std.anw* InitializeIntFromPointer(std.anw* self, std._Exact_args_t exactArgs, int* _This_arg)
    {
      *(int*) self = *_This_arg;
      return self;
    }

    internal static unsafe std.anw* InitializeIntCopy(std.anw* self, std._Exact_args_t exactArgs, int* _This_arg)
    {
      *(int*) self = *_This_arg;
      return self;
    }

    internal static void NoOperation()
    {
    }

    /// <summary>
    /// IMFSVariant elements take 16 bytes each, with the bound 2^60 - 1.
    /// </summary>
    internal static unsafe IMFS.IMFSVariant* AllocateMfsVariants(std.aom* self, ulong _Count)
    {
      if (_Count > 1152921504606846975UL)
        Module1.iwb();
      ulong num = _Count * 16UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (IMFS.IMFSVariant*) pArrayMem;
    }

    /// <summary>
    /// The function buffer's first field points to a holder whose first field is the SAFEARRAY
    /// pointer. That array is unlocked and the field zeroed, so a repeated call does not reach the
    /// same array again. The unlock status is discarded.
    /// </summary>
    internal static unsafe void ReleaseSafeArrayBuffer(boost.detail.function.function_buffer* function_obj_ptr)
    {
      ATL.nb* nbPtr = *(ATL.nb**) function_obj_ptr;
      Module1.SafeArrayUnlock(*(tagSAFEARRAY**) nbPtr);
      *(long*) nbPtr = 0L;
    }

    /// <summary>
    /// Same steps as ReleaseSafeArrayBuffer, through a different holder type.
    /// </summary>
    internal static unsafe void ReleaseSafeArrayHandle(boost.detail.function.function_buffer* function_obj_ptr)
    {
      ATL.df* dfPtr = *(ATL.df**) function_obj_ptr;
      Module1.SafeArrayUnlock(*(tagSAFEARRAY**) dfPtr);
      *(long*) dfPtr = 0L;
    }

    internal static unsafe int* AllocateInts(std.aja* self, ulong _Count)
    {
      if (_Count > 4611686018427387903UL)
        Module1.iwb();
      ulong num = _Count * 4UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (int*) pArrayMem;
    }

    /// <summary>
    /// With a null buffer and a zero size, the CRT call only counts the wide characters the format
    /// would produce. The option bits are widened with 6 first. Any negative result collapses to
    /// -1, so callers see either a count or -1.
    /// </summary>
    internal static unsafe int FormatWideString(char* pszFormat, sbyte* args)
    {
      int num = Module1.__stdio_common_vswprintf(*Module1.__local_stdio_printf_options() | 6UL, (char*) null, 0UL, pszFormat, (_locale_t) null, args);
      return num < 0 ? -1 : num;
    }

    internal static unsafe void ReleaseExceptionSlot(std.exception* exception)
    {
    }

    /// <summary>
    /// Checks run in a fixed order. A zero source size returns 0 before any pointer is examined, so
    /// null pointers are accepted for empty moves. A null destination or source then sets errno to
    /// 22 and returns 22, and a destination smaller than the source sets errno to 34 and returns
    /// 34. Example: destination 8 and source 16 give 34 with nothing copied, while destination 16
    /// and source 8 move 8 bytes and return 0.
    /// </summary>
    internal static unsafe int SafeMemoryMove(
      void* _Destination,
      ulong _DestinationSize,
      void* _Source,
      ulong _SourceSize)
    {
      switch (_SourceSize)
      {
        case 0:
          return 0;
        default:
          if (_Destination == null)
          {
            *Module1._errno() = 22;
            Module1._invalid_parameter_noinfo();
            return 22;
          }
          if (_Source == null)
          {
            *Module1._errno() = 22;
            Module1._invalid_parameter_noinfo();
            return 22;
          }
          if (_DestinationSize < _SourceSize)
          {
            *Module1._errno() = 34;
            Module1._invalid_parameter_noinfo();
            return 34;
          }
          // memmove copies overlapping ranges correctly, so source and destination may share
          // memory.
          Module1.memmove(_Destination, _Source, _SourceSize);
          return 0;
      }
    }

    /// <summary>
    /// Int elements have no destructor, so the range needs no work.
    /// </summary>
    internal static unsafe void DestroyIntRange(int* _First, int* _Last, std.aja* _Al)
    {
    }

    /// <summary>
    /// Compares the two raw BSTR fields with VarBstrCmp and treats only the equal result, 1, as
    /// true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool BstrEquals(ATL.CComBSTR* self, ATL.CComBSTR* bstrSrc) => Module1.VarBstrCmp(*(char**) self, *(char**) bstrSrc, 1024U, 0U) == 1;

    /// <summary>
    /// SysStringLen is read once for the test and again for the call; a null or empty string skips
    /// CharUpperBuffW. The result is 0 in every case.
    /// </summary>
    internal static unsafe int BstrToUpperInPlace(ATL.CComBSTR* self)
    {
      if (Module1.SysStringLen(*(char**) self) > 0U)
      {
        uint length = Module1.SysStringLen(*(char**) self);
        Module1.CharUpperBuffW(*(char**) self, length);
      }
      return 0;
    }

    /// <summary>
    /// Compares the two-byte type tag at the start of each variant. If both carry tag 1 they are
    /// equal at once; otherwise the tags must match and osm must return 1. Example: tags 3 and 3 go
    /// on to osm, while tags 3 and 8 return false without calling it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool VariantEquals(ATL.CComVariant* self, tagVARIANT* varSrc)
    {
      ushort vt1 = *(ushort*) self;
      if ((int) vt1 == 1 && (int) *(ushort*) varSrc == 1)
        return true;
      return (int) vt1 == (int) *(ushort*) varSrc && Module1.osm((ATL.CComVariant*) self, (tagVARIANT*) self, varSrc, 1024U, 0U) == 1;
    }

    internal static unsafe void ReleaseAtlModule(ATL._ATL_MODULE70* self)
    {
    }

    /// <summary>
    /// Raises the exception with no argument array: a count of 0 and a null pointer.
    /// </summary>
    internal static unsafe void RaiseNativeException(uint dwExceptionCode, uint dwExceptionFlags) => Module1.RaiseException(dwExceptionCode, dwExceptionFlags, 0U, (sbyte*) null);

    /// <summary>
    /// Uses only geometry and outArea; self, isKnownSimple and isEnv are ignored. Any non-negative
    /// status from rnr becomes 0 and negative ones pass through, for example 1 becomes 0 and -5
    /// stays -5.
    /// </summary>
    internal static unsafe int GetGeometryArea(
      CGeometryInterop* self,
      void* geometry,
      short isKnownSimple,
      short isEnv,
      double* outArea)
    {
      int num = Module1.rnr((IGeometry*) geometry, outArea);
      return num >= 0 ? 0 : num;
    }

    internal static unsafe void ReleaseCompactBuffer(std.aso* self) => Module1.qfl((std.asp*) self);

    internal static unsafe void ReleaseLargeBuffer(std.asq* self) => Module1.qfm((std.asr*) self);

    /// <summary>
    /// This getter and the two after it read the first pointer-sized field as the interface
    /// pointer, with no reference-count call.
    /// </summary>
    internal static unsafe IProjectedCoordinateSystem* GetProjectedCoordinateSystem(aul* self) => *(IProjectedCoordinateSystem**) self;

    internal static unsafe IGeographicCoordinateSystem* GetGeographicCoordinateSystem(wp* self) => *(IGeographicCoordinateSystem**) self;

    internal static unsafe IUnknownCoordinateSystem* GetUnknownCoordinateSystem(ava* self) => *(IUnknownCoordinateSystem**) self;

    internal static unsafe void ReleaseSpatialBuffer(std.avl* self) => Module1.qif((std.avm*) self);

    internal static unsafe void ReleaseSpatialNode(std.awa* self) => Module1.qin((std.awb*) self);

    /// <summary>
    /// Reads the handle from the first 8 bytes, where zero means there is nothing to release. The
    /// field is not cleared, so a second call passes the same handle to rog again. Every lettered
    /// ReleaseGeometryHandle method repeats these steps exactly.
    /// </summary>
    internal static unsafe void ReleaseGeometryHandleA(ESRI.GeometryX.awb* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    internal static unsafe void ReleaseGeometryHandleB(ESRI.GeometryX.awc* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    /// <summary>
    /// The slot is zeroed first, so a null p leaves an empty reference; otherwise qrk fills it.
    /// </summary>
    internal static unsafe wp* AssignSpatialReference(wp* self, ISpatialReference* p)
    {
      *(long*) self = 0L;
      if (p != null)
        Module1.qrk(self, p);
      return self;
    }

    /// <summary>
    /// Same zero-then-assign order, with qrl filling the slot.
    /// </summary>
    internal static unsafe aul* AssignProjectedSpatialReference(aul* self, ISpatialReference* p)
    {
      *(long*) self = 0L;
      if (p != null)
        Module1.qrl(self, p);
      return self;
    }

    internal static unsafe void DestroyPointRange(_WKSPointVA* _First, _WKSPointVA* _Last, std.awd* _Al)
    {
    }

    /// <summary>
    /// Same read-and-skip pattern as the geometry releasers, releasing through qij.
    /// </summary>
    internal static unsafe void ReleaseIndexBuffer(std.awf* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.qij(num);
    }

    /// <summary>
    /// Passes the raw handle value to qfm, whereas ReleaseLargeBuffer passes a struct pointer to
    /// qfm.
    /// </summary>
    internal static unsafe void ReleaseEnvelopeHandle(std.awg* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.qfm(num);
    }

    /// <summary>
    /// Same pattern, handing the value to qfl.
    /// </summary>
    internal static unsafe void ReleaseCurveHandle(std.awh* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.qfl(num);
    }

    internal static unsafe void ReleaseRingHandle(std.awi* self)
    {
    }

    internal static unsafe void ReleasePathHandle(std.awj* self)
    {
    }

    /// <summary>
    /// Point_3D takes 24 bytes per element; Point_2D below takes 16 and _WKSPointVA takes 40, each
    /// with the matching bound.
    /// </summary>
    internal static unsafe ESRI.GeometryX.Point_3D* AllocatePoints3D(std.asp* self, ulong _Count)
    {
      if (_Count > 768614336404564650UL)
        Module1.iwb();
      ulong num = _Count * 24UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (ESRI.GeometryX.Point_3D*) pArrayMem;
    }

    internal static unsafe ESRI.GeometryX.Point_2D* AllocatePoints2D(std.asr* self, ulong _Count)
    {
      if (_Count > 1152921504606846975UL)
        Module1.iwb();
      ulong num = _Count * 16UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (ESRI.GeometryX.Point_2D*) pArrayMem;
    }

    internal static unsafe _WKSPointVA* AllocatePointVaRecords(std.awd* self, ulong _Count)
    {
      if (_Count > 461168601842738790UL)
        Module1.iwb();
      ulong num = _Count * 40UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (_WKSPointVA*) pArrayMem;
    }

    /// <summary>
    /// Same read-and-skip pattern, releasing through rfu.
    /// </summary>
    internal static unsafe void ReleaseShapeHandle(std.awe* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rfu(num);
    }

    /// <summary>
    /// Builds the new 24-byte data block before touching self, so if the block is null self keeps
    /// its old string while the COM error is raised. The flag is set only after qsz returns, so if
    /// qsz throws, the finally block frees the raw block. Only after that is the old block released
    /// through qtu and replaced.
    /// </summary>
    internal static unsafe _bstr_t* AssignBstrCopy(_bstr_t* self, _bstr_t* s)
    {
      _bstr_t.Data_t* pStringDataOrig;
      _bstr_t.Data_t* pStringData = (_bstr_t.Data_t*) Module1.@new(24UL);
      bool flag = false;
      try
      {
        if (pStringData != null)
        {
          pStringDataOrig = Module1.qsz(pStringData, self, s);
          flag = true;
        }
        else
        {
          pStringDataOrig = (_bstr_t.Data_t*) null;
          flag = true;
        }
      }
      finally
      {
        // Without this step, an exception from qsz would leave the 24 bytes unowned; on the normal
        // path the block belongs to the result.
        if (!flag)
          Module1.delete((void*) pStringData, 24UL);
      }
      if (pStringDataOrig == null)
        Module1._com_issue_error(-2147024882);
      ulong num = (ulong) *(long*) self;
      if (num != 0UL)
      {
        Module1.qtu(num);
        *(long*) self = 0L;
      }
      *(_bstr_t.Data_t**) self = pStringDataOrig;
      return self;
    }

    internal static unsafe void ReleaseGeometryHandleC(ESRI.GeometryX.asc* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    /// <summary>
    /// Creates an empty data block on first use when self holds none. The new pointer is stored
    /// before the null test, so on failure self stays null. The result is the address of the
    /// block's first field, read as char**.
    /// </summary>
    internal static unsafe char** GetBstrCharPointer(_bstr_t* self)
    {
      if (*(long*) self == 0L)
      {
        _bstr_t.Data_t* pStringDataOrig;
        _bstr_t.Data_t* pStringData = (_bstr_t.Data_t*) Module1.@new(24UL);
        bool flag = false;
        try
        {
          if (pStringData != null)
          {
            pStringDataOrig = Module1.qsz(pStringData, (sbyte*) null, false);
            flag = true;
          }
          else
          {
            pStringDataOrig = (_bstr_t.Data_t*) null;
            flag = true;
          }
        }
        finally
        {
          if (!flag)
            Module1.delete((void*) pStringData, 24UL);
        }
        *(_bstr_t.Data_t**) self = pStringDataOrig;
        if (pStringDataOrig == null)
          Module1._com_issue_error(-2147024882);
      }
      return *(char***) self;
    }

    internal static unsafe void ReleaseGeometryHandleD(ESRI.GeometryX.avy* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    internal static unsafe void ReleaseGeometryHandleE(ESRI.GeometryX.avw* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    internal static unsafe void ReleaseGeometryHandleF(ESRI.GeometryX.avu* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    internal static unsafe void ReleaseGeometryHandleG(ESRI.GeometryX.ase* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    internal static unsafe void ReleaseGeometryHandleH(ESRI.GeometryX.avz* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    internal static unsafe void ReleaseGeometryHandleI(ESRI.GeometryX.asd* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    /// <summary>
    /// Unlike the geometry releasers, this one zeroes the field after qtu, so a second call finds
    /// zero and returns.
    /// </summary>
    internal static unsafe void ReleaseBstrHandle(_bstr_t* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.qtu(num);
      *(long*) self = 0L;
    }

    /// <summary>
    /// Returns long.MaxValue as a ulong, which is 2^63 - 1.
    /// </summary>
    internal static unsafe ulong GetMaxSize(std.aj* self) => 9223372036854775807UL;

    /// <summary>
    /// Allocates one byte more than *_Capacity and restores the value before returning, so the
    /// caller's capacity is unchanged. Example: a capacity of 15 gives a 16-byte block from new,
    /// and a capacity of 4095 gives 4096 bytes from iwc.
    /// </summary>
    internal static unsafe sbyte* AllocateStringBuffer(std.akq* _Al, ulong* _Capacity)
    {
      *_Capacity = *_Capacity + 1UL;
      ulong num = *_Capacity;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      *_Capacity = *_Capacity - 1UL;
      return (sbyte*) pArrayMem;
    }

    internal static unsafe void ReleaseGeometryHandleJ(ESRI.GeometryX.arz* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    internal static unsafe void ReleaseFunctionSlot(std.aqt._Bxty* self)
    {
    }

    internal static unsafe void ReleaseIteratorSlot(std.apj* self)
    {
    }

    /// <summary>
    /// A zero pointer returns at once. Otherwise qum runs first and then the 120-byte block itself
    /// is freed; sized delete needs that size to match the object's allocation.
    /// </summary>
    internal static unsafe void DeleteDatumTransformationCache(long pDTAccelerator)
    {
      if (pDTAccelerator == 0L)
        return;
      Module1.qum(pDTAccelerator);
      Module1.delete((void*) pDTAccelerator, 120UL);
    }

    /// <summary>
    /// GetProjectedCoordinateSystemImplCopy below performs the identical read of the first field.
    /// </summary>
    internal static unsafe IProjectedCoordinateSystemImpl* GetProjectedCoordinateSystemImpl(NativeBlock110* self) => *(IProjectedCoordinateSystemImpl**) self;

    internal static unsafe IProjectedCoordinateSystemImpl* GetProjectedCoordinateSystemImplCopy(NativeBlock110* self) => *(IProjectedCoordinateSystemImpl**) self;

    internal static unsafe void ReleaseEnvelopeNode(std.awp* self) => Module1.quv((std.awq*) self);

    internal static unsafe auc* AllocateHandlePointers(std.aws* self, ulong _Count)
    {
      if (_Count > 2305843009213693951UL)
        Module1.iwb();
      ulong num = _Count * 8UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (auc*) pArrayMem;
    }

    /// <summary>
    /// Follows the pointer stored in the slot, whereas DestroyMutex passes the mutex's own storage
    /// address.
    /// </summary>
    internal static unsafe void UnlockMutex(std.awv* self) => Module1._Mtx_unlock(*(_Mtx_internal_imp_t**) self);

    internal static unsafe void DestroyMutex(std.mutex* self) => Module1._Mtx_destroy_in_situ((_Mtx_internal_imp_t*) self);

    /// <summary>
    /// qvy receives 0 and sets up the base in place, and the same pointer is returned.
    /// </summary>
    internal static unsafe std.mutex* InitializeMutex(std.mutex* self)
    {
      Module1.qvy((std._Mutex_base*) self, 0);
      return self;
    }

    /// <summary>
    /// Uses the same order as DeleteDatumTransformationCache: a zero check, then qwb, then freeing
    /// a 128-byte block.
    /// </summary>
    internal static unsafe void DeleteAccelerator(long accelerator)
    {
      if (accelerator == 0L)
        return;
      Module1.qwb(accelerator);
      Module1.delete((void*) accelerator, 128UL);
    }

    /// <summary>
    /// Casts the slot's value to the accelerator, tears it down with qwb and frees it as 128 bytes.
    /// The slot is not cleared, so it still holds the freed address afterwards.
    /// </summary>
    internal static unsafe void ReleaseAcceleratorHandle(std.awx* self)
    {
      NativeGeometryAccelerator* acceleratorPtr;
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      acceleratorPtr = (NativeGeometryAccelerator*) num;
      Module1.qwb(acceleratorPtr);
      Module1.delete((void*) acceleratorPtr, 128UL);
    }

    internal static unsafe void ReleaseAcceleratorNode(std.awz* self) => Module1.qwl((std.axa*) self);

    internal static unsafe NativeGeometryAccelerator.Wrapper* AllocateWrapperPointers(std.axc* self, ulong _Count)
    {
      if (_Count > 2305843009213693951UL)
        Module1.iwb();
      ulong num = _Count * 8UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (NativeGeometryAccelerator.Wrapper*) pArrayMem;
    }

    internal static unsafe void ReleaseGeometryHandleK(ESRI.GeometryX.axb* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    /// <summary>
    /// A zero pointer returns at once; otherwise qxc runs and the 128-byte block is freed.
    /// </summary>
    internal static unsafe void DeleteSpatialReferenceCache(long pSRAccelerator)
    {
      if (pSRAccelerator == 0L)
        return;
      Module1.qxc(pSRAccelerator);
      Module1.delete((void*) pSRAccelerator, 128UL);
    }

    internal static unsafe long SRAcceleratorHashCode(long pSRAccelerator) => Module1.qxf(pSRAccelerator);

    /// <summary>
    /// Converts the bool from qxg to 1 or 0 for callers that expect an int.
    /// </summary>
    internal static unsafe int SRAcceleratorEquals(long pSRAccelerator1, long pSRAccelerator2) => !Module1.qxg(pSRAccelerator1, pSRAccelerator2) ? 0 : 1;

    /// <summary>
    /// Returns the argument itself, not anything read back after rph.
    /// </summary>
    internal static unsafe long AssignLongValue(std.axh* self, long _Value)
    {
      Module1.rph((std.axi*) self, _Value);
      return _Value;
    }

    internal static unsafe void ReleaseAxfNode(std.axf* self) => Module1.qxn((std.axg*) self);

    internal static unsafe ISpatialReference** CastToSpatialReferencePointers(io* self) => (ISpatialReference**) self;

    /// <summary>
    /// Same zero-then-assign order as AssignSpatialReference, with qya;
    /// AssignCoordinateSystemReference below uses qyd.
    /// </summary>
    internal static unsafe hi* AssignHiSpatialReference(hi* self, ISpatialReference* p)
    {
      *(long*) self = 0L;
      if (p != null)
        Module1.qya(self, p);
      return self;
    }

    internal static unsafe ava* AssignCoordinateSystemReference(ava* self, ISpatialReference* p)
    {
      *(long*) self = 0L;
      if (p != null)
        Module1.qyd(self, p);
      return self;
    }

    /// <summary>
    /// AsLongPointer performs the identical reinterpretation.
    /// </summary>
    internal static unsafe long* CastToLongPointer(std.axk* _Source) => (long*) _Source;

    internal static unsafe long* AsLongPointer(std.axk* _Source) => (long*) _Source;

    internal static unsafe long ReadLong(long* _Source) => *_Source;

    internal static unsafe io* AllocateIoPointers(std.axj* self, ulong _Count)
    {
      if (_Count > 2305843009213693951UL)
        Module1.iwb();
      ulong num = _Count * 8UL;
      void* pArrayMem;
      if (num >= 4096UL)
        pArrayMem = Module1.iwc(num);
      else if (num != 0UL)
        pArrayMem = Module1.@new(num);
      else
        pArrayMem = (void*) null;
      return (io*) pArrayMem;
    }

    /// <summary>
    /// Takes the byte count from rpu, narrowed to uint, and the data address from uvf. It hands
    /// both, with outBuffer, to rai and returns rai's status unchanged.
    /// </summary>
    internal static unsafe int WriteByteBufferToSafeArray(ESRI.GeometryX.Byte_buffer* buffer, tagSAFEARRAY** outBuffer)
    {
      uint bufferSize = (uint) Module1.rpu(buffer);
      return Module1.rai((void*) Module1.uvf(buffer), bufferSize, outBuffer);
    }

    /// <summary>
    /// Unlike AssignBstrCopy, this releases the old block first, so if building the new one fails
    /// self is left empty rather than keeping its old text. The result is stored before the null
    /// test, so self holds null when the COM error is raised.
    /// </summary>
    internal static unsafe void AssignBstrFromString(_bstr_t* self, char* s)
    {
      _bstr_t.Data_t* pData;
      ulong num1 = (ulong) *(long*) self;
      if (num1 != 0UL)
      {
        Module1.qtu(num1);
        *(long*) self = 0L;
      }
      _bstr_t.Data_t* pStringData1 = (_bstr_t.Data_t*) Module1.@new(24UL);
      bool flag = false;
      try
      {
        if (pStringData1 != null)
        {
          pData = Module1.qsz(pStringData1, s, false);
          flag = true;
        }
        else
        {
          pData = (_bstr_t.Data_t*) null;
          flag = true;
        }
      }
      finally
      {
        // Frees the raw block only when qsz threw before the flag was set.
        if (!flag)
          Module1.delete((void*) pStringData1, 24UL);
      }
      ulong num2 = (ulong) pData;
      *(_bstr_t.Data_t**) self = pData;
      if ((long) num2 == 0L)
        Module1._com_issue_error(-2147024882);
    }

    internal static unsafe void ReleaseGeometryHandleL(ESRI.GeometryX.axn* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    internal static unsafe void ReleaseGeometryHandleM(ESRI.GeometryX.axo* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    internal static unsafe void ReleaseGeometryHandleN(ESRI.GeometryX.axp* self)
    {
      ulong num = (ulong) *(long*) self;
      if (num == 0UL)
        return;
      Module1.rog(num);
    }

    /// <summary>
    /// Builds the exception from a fixed message and both exceptions and throws it, so the method
    /// never returns normally.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException) => throw new d.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);

    internal static void ThrowModuleLoadError(string errorMessage) => throw new d.ModuleLoadException(errorMessage);

    internal static void ThrowModuleLoadErrorWithInner(string errorMessage, Exception innerException) => throw new d.ModuleLoadException(errorMessage, innerException);

    /// <summary>
    /// RegisterUnloadEvents uses this to add OnModuleUnload to the uninitializer's handlers.
    /// </summary>
    internal static void RegisterUninitializeHandler(EventHandler handler) => d.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);

    /// <summary>
    /// Returns false only when __scrt_native_dllmain_reason is 0 or 1; any other value gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code() => Module1.__scrt_native_dllmain_reason != 0U && Module1.__scrt_native_dllmain_reason != 1U;

    /// <summary>
    /// Does not read the cookie. It keeps a boxed int.MaxValue reachable up to this point and
    /// returns 0.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe int KeepAliveCookie(void* cookie)
    {
      GC.KeepAlive((object) int.MaxValue);
      return 0;
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this is true when rdx() holds and ikm is clear, or
    /// when rdy() holds, iks is clear and the native startup state is still uninitialized.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeStartupPending() => Module1.rdx() && !Module1.ikm || Module1.rdy() && !Module1.iks && Module1.__scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized;

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitialized() => Module1.ikk;

    /// <summary>
    /// A zero iko makes OnModuleUnload return at once.
    /// </summary>
    internal static void ResetReferenceCount() => Module1.iko = 0;

    /// <summary>
    /// Clearing ikf re-arms OnModuleUnload, so its next call can go past the exchange.
    /// </summary>
    internal static void ResetExitFlag() => Module1.ikf = 0;

    internal static void ClearPendingFlag() => Module1.ikq = false;

    /// <summary>
    /// This and the next three methods put one progress field each back to NotStarted.
    /// </summary>
    internal static void ResetProgressA() => Module1.ikr = d.Progress.NotStarted;

    internal static void ResetProgressB() => Module1.ikh = d.Progress.NotStarted;

    internal static void ResetProgressC() => Module1.ikt = d.Progress.NotStarted;

    internal static void ResetProgressD() => Module1.ikj = d.Progress.NotStarted;

    [SecuritySafeCritical]
    internal static unsafe void InitializeDefaultAppDomain(d.LanguageSupport* self)
    {
      // Hands rfa the message for this stage before reb runs.
      Module1.rfa((ayk*) self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
      Module1.reb();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void RegisterUnloadEvents(d.LanguageSupport* self)
    {
      // Uses the same message-then-step order, here registering OnModuleUnload.
      Module1.rfa((ayk*) self, "The C++ module failed to load during registration for the unload events.\n");
      Module1.RegisterUninitializeHandler(new EventHandler(Module1.OnModuleUnload));
    }

    [SecurityCritical]
    internal static void RunAppExitCallback() => Module1._app_exit_callback();

    /// <summary>
    /// Runs _exit_callback and clears ikm. Only if ikp is set does it run _cexit, put the native
    /// startup state back to uninitialized and clear ikp; it then clears iks. With ikm and iks
    /// clear, IsNativeStartupPending can report true again when rdx() or rdy() holds. The result is
    /// always 0.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int RunExitCleanup(void* cookie)
    {
      Module1._exit_callback();
      Module1.ikm = false;
      if (Module1.ikp)
      {
        Module1._cexit();
        Module1.__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
        Module1.ikp = false;
      }
      Module1.iks = false;
      return 0;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [PrePrepareMethod]
    internal static void OnModuleUnload(object sender, EventArgs e)
    {
      // Interlocked.Exchange sets ikf to 1 and returns the old value, so only the first call after
      // ikf was cleared gets past here; a zero iko also stops the call.
      if (Module1.iko == 0 || Interlocked.Exchange(ref Module1.ikf, 1) != 0)
        return;
      // The atomic decrement decides the last step. The app exit callback runs on every pass that
      // reaches this point, but ret runs only when ikn reaches zero. Example: ikn at 2 becomes 1,
      // so only the callback runs; at 1 it becomes 0 and ret follows.
      bool flag = Interlocked.Decrement(ref Module1.ikn) == 0;
      Module1.RunAppExitCallback();
      if (!flag)
        return;
      Module1.ret();
    }
}
