/*
 * Gathers low-level helpers that work on native memory through typed pointers, and most of them
 * read or write only the first 8-byte word of the object pointed to. The groups are: BSTR, VARIANT
 * and SAFEARRAY lifetime helpers built on the OLE automation calls; allocators that bound a count,
 * multiply it by an element size and choose an allocation routine by byte size; GCHandle slots
 * that let native structures reach managed adapter objects; fixed-answer plugin workspace, table
 * and cursor methods that return HRESULT-style ints; and many one-line forwarders that cast self
 * and call another routine. For the GCHandle slots, the Allocate helper must run before Get or
 * Set, and Free ends the slot. The only static fields written here are bsh and emu.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Stores hr in the first 4 bytes of the exception object and returns the same pointer so the
    /// call can be chained.
    /// </summary>
    internal static unsafe ATL.CAtlException* SetExceptionHResult(ATL.CAtlException* self, int hr)
    {
        *(int*)self = hr;
        return self;
    }

    /// <summary>
    /// Frees the string whose pointer sits in the first 8 bytes but leaves the field set, so the
    /// object must not be freed again afterwards; ResetBstr is the variant that also zeroes it.
    /// </summary>
    internal static unsafe void FreeBstr(ATL.CComBSTR* self)
    {
        SysFreeString(*(long*)self);
    }

    internal static unsafe void ResetObjectRoot(ATL.CComObjectRootBase* self)
    {
    }

    internal static unsafe void ResetCriticalSection(ATL.CComCriticalSection* self)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSimpleVariantType(ushort vt)
    {
        // Returns true only for the ten variant type codes listed; every other code, including 6,
        // 9 and 10, falls through to false.
        switch (vt)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 7:
            case 8:
            case 11:
            case 20:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Reinterprets self as std.eg and forwards to iqa; ReleaseEgBuffer calls the same routine
    /// directly, so both types are released the same way.
    /// </summary>
    internal static unsafe void ReleaseDaBuffer(std.da* self)
    {
        iqa((std.eg*)self);
    }

    /// <summary>
    /// Same pairing as above: std.dc is reinterpreted as std.ef so that it shares ipx with
    /// ReleaseEfBuffer.
    /// </summary>
    internal static unsafe void ReleaseDcBuffer(std.dc* self)
    {
        ipx((std.ef*)self);
    }

    /// <summary>
    /// std.dj is reinterpreted as std.dl so that it shares ipj with ReleaseDlBuffer.
    /// </summary>
    internal static unsafe void ReleaseDjBuffer(std.dj* self)
    {
        ipj((std.dl*)self);
    }

    internal static unsafe void ReleaseDlBuffer(std.dl* self)
    {
        ipj(self);
    }

    internal static unsafe void ReleaseEfBuffer(std.ef* self)
    {
        ipx(self);
    }

    internal static unsafe void ReleaseEgBuffer(std.eg* self)
    {
        iqa(self);
    }

    /// <summary>
    /// Drops the HRESULT of UnlockAndDestroySafeArray, so a failed unlock or destroy is not
    /// reported to the caller.
    /// </summary>
    internal static unsafe void UnlockAndDestroySafeArrayDf(ATL.df* self)
    {
        UnlockAndDestroySafeArray(self);
    }

    internal static unsafe void UnlockAndDestroySafeArrayDi(ATL.di* self)
    {
        UnlockAndDestroySafeArrayDiValue(self);
    }

    /// <summary>
    /// Unlocks and then destroys the SAFEARRAY held in the first 8 bytes and returns the first
    /// failing HRESULT, or 0. A null field does nothing and returns 0. The field is zeroed only
    /// when both calls succeed. If unlock fails, destroy is not attempted and the array stays
    /// referenced, so a later call can try again.
    /// </summary>
    internal static unsafe int UnlockAndDestroySafeArray(ATL.df* self)
    {
        var num = 0;
        var psa = (ulong)(*(long*)self);
        if (psa != 0uL)
        {
            num = SafeArrayUnlock(psa);
            if (num >= 0)
            {
                num = SafeArrayDestroy(*(long*)self);
                if (num >= 0)
                {
                    *(long*)self = 0L;
                }
            }
        }

        return num;
    }

    /// <summary>
    /// Runs the same unlock-then-destroy steps as UnlockAndDestroySafeArray, here for the ATL.di
    /// layout.
    /// </summary>
    internal static unsafe int UnlockAndDestroySafeArrayDiValue(ATL.di* self)
    {
        var num = 0;
        var psa = (ulong)(*(long*)self);
        if (psa != 0uL)
        {
            num = SafeArrayUnlock(psa);
            if (num >= 0)
            {
                num = SafeArrayDestroy(*(long*)self);
                if (num >= 0)
                {
                    *(long*)self = 0L;
                }
            }
        }

        return num;
    }

    /// <summary>
    /// Releases 16 bytes at self only when _Dealloc is true; with false the memory stays with the
    /// caller. FreeEoBlock and FreeEpBlock use the same size, while FreeEqBlock and FreeErBlock
    /// release 24 bytes.
    /// </summary>
    internal static unsafe void FreeEnBlock(std.en* self, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)self, 16uL);
        }
    }

    internal static unsafe void FreeEoBlock(std.eo* self, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)self, 16uL);
        }
    }

    internal static unsafe void FreeEpBlock(std.ep* self, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)self, 16uL);
        }
    }

    internal static unsafe void FreeEqBlock(std.eq* self, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)self, 24uL);
        }
    }

    internal static unsafe void FreeErBlock(std.er* self, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)self, 24uL);
        }
    }

    /// <summary>
    /// Calls rfv on the critical section and turns its result into an HRESULT: a nonzero return
    /// means success, giving 0.
    /// </summary>
    internal static unsafe int TryEnterCriticalSectionHResult(ATL.CComCriticalSection* self)
    {
        int result;
        if (rfv((_RTL_CRITICAL_SECTION*)self, 0u, 0u) != 0)
        {
            result = 0;
        }
        else
        {
            // On failure the Win32 error code is wrapped as an HRESULT. A positive code keeps its
            // low 16 bits and gains 0x80070000, so error 5 becomes 0x80070005. A value that
            // already has the top bit set passes through unchanged, and a zero error yields 0.
            var lastError = GetLastError();
            uint num;
            if ((int)lastError > 0)
            {
                num = (lastError & 65535u) | 2147942400u;
            }
            else
            {
                num = lastError;
            }

            result = (int)num;
        }

        return result;
    }

    /// <summary>
    /// Maps a C runtime error number to ily calls and returns nError unchanged. 0 and 80 call
    /// nothing, 12 makes one call, 22 and 34 make two, and any other value makes three in the order
    /// shown. Every calling case ends with the same code that case 12 uses.
    /// </summary>
    internal static int ThrowForErrorCode(int nError)
    {
        switch (nError)
        {
            case 0:
            case 80:
                break;
            case 12:
                ily(-2147024882);
                break;
            case 22:
            case 34:
                ily(-2147024809);
                ily(-2147024882);
                break;
            default:
                ily(-2147467259);
                ily(-2147024809);
                ily(-2147024882);
                break;
        }

        return nError;
    }

    /// <summary>
    /// Moves the variant in self into pDest. A null pDest returns a failure code, and a failed
    /// clear returns its HRESULT; in both cases self is left untouched.
    /// </summary>
    internal static unsafe int CopyVariantTo(ATL.CComVariant* self, tagVARIANT* pDest)
    {
        int result;
        if (pDest == null)
        {
            result = -2147467261;
        }
        else
        {
            // Clearing pDest first releases whatever it held, so overwriting its bytes does not
            // orphan a previous value.
            var num = VariantClear(pDest);
            if (num >= 0)
            {
                // isz copies the 24 raw bytes and its result goes through ThrowForErrorCode.
                // Setting self's 2-byte type field to 0 then leaves self empty, so only pDest owns
                // the value and a later clear of self releases nothing.
                ThrowForErrorCode(isz(pDest, 24uL, self, 24uL));
                *(short*)self = 0;
                result = 0;
            }
            else
            {
                result = num;
            }
        }

        return result;
    }

    /// <summary>
    /// Of the three clear helpers, this one passes a negative HRESULT to ily, ClearVariant returns
    /// it and ClearVariantQuiet drops it.
    /// </summary>
    internal static unsafe void ClearVariantOrThrow(ATL.CComVariant* self)
    {
        var num = VariantClear((tagVARIANT*)self);
        if (num < 0)
        {
            ily(num);
        }
    }

    internal static unsafe int ClearVariant(ATL.CComVariant* self)
    {
        return VariantClear((tagVARIANT*)self);
    }

    internal static unsafe void ClearVariantQuiet(ATL.CComVariant* self)
    {
        VariantClear((tagVARIANT*)self);
    }

    internal static unsafe void ResetGcHolder(std.gc* self)
    {
        itv((std.gh*)self);
    }

    /// <summary>
    /// The stored pointer lies past a 24-byte header, and iwk receives the address 24 bytes before
    /// it, so the field must point at data laid out that way. FreeGiBuffer does the same for
    /// ATL.gi.
    /// </summary>
    internal static unsafe void FreeStringBuffer(ATL.ge* self)
    {
        iwk(*(long*)self - 24L);
    }

    /// <summary>
    /// Stores only the node pointer; _Plist is not recorded. The other Init...Iterator helpers
    /// below follow the same pattern, storing either a node or an element pointer.
    /// </summary>
    internal static unsafe std.ga* InitListIterator(std.ga* self, std.gj* _Pnode, std.gk* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe void FreeGiBuffer(ATL.gi* self)
    {
        iwk(*(long*)self - 24L);
    }

    internal static void ThrowInvalidArgument()
    {
        ily(-2147024882);
    }

    internal static unsafe std.gj* AllocateGmNodes(std.gm* self, ulong _Count)
    {
        if (_Count > 288230376151711743uL)
        {
            iwb();
        }

        var num = _Count * 64uL;
        void* ptr;
        if (num >= 4096uL)
        {
            ptr = iwc(num);
        }
        else if (num != 0)
        {
            ptr = @new(num);
        }
        else
        {
            ptr = null;
        }

        return (std.gj*)ptr;
    }

    internal static unsafe void ReleaseGtVector(std.gt* self)
    {
        iuy((std.gr*)self);
    }

    internal static unsafe ATL.ge* AllocatePointerArray(std.gl* self, ulong _Count)
    {
        if (_Count > 2305843009213693951uL)
        {
            iwb();
        }

        var num = _Count * 8uL;
        void* ptr;
        if (num >= 4096uL)
        {
            ptr = iwc(num);
        }
        else if (num != 0)
        {
            ptr = @new(num);
        }
        else
        {
            ptr = null;
        }

        return (ATL.ge*)ptr;
    }

    /// <summary>
    /// Copies with memmove, so overlapping ranges are allowed, after a set of checks. A zero
    /// _SourceSize succeeds before any pointer is checked, so null pointers are accepted in that
    /// case. Otherwise a null destination or source stores and returns 22, and a destination
    /// smaller than the source stores and returns 34. Each error also calls
    /// _invalid_parameter_noinfo and copies nothing.
    /// </summary>
    internal static unsafe int SafeMemoryCopy(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        int result;
        if (_SourceSize == 0)
        {
            result = 0;
        }
        else if (_Destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            result = 22;
        }
        else if (_Source == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            result = 22;
        }
        else if (_DestinationSize < _SourceSize)
        {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            result = 34;
        }
        else
        {
            memmove(_Destination, _Source, _SourceSize);
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// String resources are stored in blocks of 16, so the block id is (id &gt;&gt; 4) + 1; id 35,
    /// for example, looks in block 3. The resource type passed is 6. If no block is found the
    /// method returns null; otherwise iwi receives the found resource together with the original
    /// id.
    /// </summary>
    internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* LoadStringResourceImage(HINSTANCE__* hInstance, uint id)
    {
        var num = FindResourceW(hInstance, (uint)((ushort)((id >> 4) + 1U)), 6L);
        return (num == null) ? null : iwi(hInstance, num, id);
    }

    internal static unsafe IUnknown* AsUnknown(ArcGIS.Core.Internal.PluginWorkspaceFactoryShim* self)
    {
        return (IUnknown*)self;
    }

    /// <summary>
    /// Returns a failure code for a null pv. Otherwise it forwards riid and ppv to izi, with pv
    /// treated as a PluginTableShim. The last parameter is ignored.
    /// </summary>
    internal static unsafe int QueryPluginTableInterface(void* pv, _GUID* riid, void** ppv, ulong __unnamed003)
    {
        int result;
        if (pv != null)
        {
            result = izi((ArcGIS.Core.Internal.PluginTableShim*)pv, riid, ppv);
        }
        else
        {
            result = -2147467262;
        }

        return result;
    }

    /// <summary>
    /// Stores the index returned by TlsAlloc in the static field bsh.
    /// </summary>
    internal static void AllocateTlsSlot()
    {
        bsh = TlsAlloc();
    }

    /// <summary>
    /// Writes a fixed workspace type of 1 and succeeds without reading self. A null out pointer
    /// returns a failure code and writes nothing, and the plugin methods below share this null
    /// check.
    /// </summary>
    internal static unsafe int GetWorkspaceType(ArcGIS.Core.Internal.PluginWorkspaceFactoryShim* self, esriWorkspaceType* pWorkspaceType)
    {
        int result;
        if (pWorkspaceType == null)
        {
            result = -2147467261;
        }
        else
        {
            *(int*)pWorkspaceType = 1;
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Reports every string as a workspace: -1 is the COM true value for a 16-bit boolean, and
    /// workspaceString is never read.
    /// </summary>
    internal static unsafe int IsWorkspaceString(ArcGIS.Core.Internal.PluginWorkspaceFactoryShim* self, char* workspaceString, short* pIsWorkspace)
    {
        int result;
        if (pIsWorkspace == null)
        {
            result = -2147467261;
        }
        else
        {
            *pIsWorkspace = -1;
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Always reports the row count as already calculated, using -1 for true.
    /// </summary>
    internal static unsafe int IsRowCountCalculated(ArcGIS.Core.Internal.PluginWorkspaceShim* self, short* pRowCountCalculated)
    {
        int result;
        if (pRowCountCalculated == null)
        {
            result = -2147467261;
        }
        else
        {
            *pRowCountCalculated = -1;
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Always reports false (0), meaning object IDs are not treated as record numbers.
    /// </summary>
    internal static unsafe int IsOidRecordNumber(ArcGIS.Core.Internal.PluginWorkspaceShim* self, short* pOIDIsRecordNumber)
    {
        int result;
        if (pOIDIsRecordNumber == null)
        {
            result = -2147467261;
        }
        else
        {
            *pOIDIsRecordNumber = 0;
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Returns no native type: the out slot is set to null but the call still succeeds, so callers
    /// must check the slot for null.
    /// </summary>
    internal static unsafe int GetNativeType(ArcGIS.Core.Internal.PluginWorkspaceShim* self, esriDatasetType datasetType, char* localName, INativeType** ppNativeType)
    {
        int result;
        if (ppNativeType == null)
        {
            result = -2147467261;
        }
        else
        {
            *(long*)ppNativeType = 0L;
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Reports exactly one field. FindFieldIndex below maps every name, known or not, to index 0.
    /// </summary>
    internal static unsafe int GetFieldCount(ArcGIS.Core.Internal.PluginTableShim* self, int* pCount)
    {
        int result;
        if (pCount == null)
        {
            result = -2147467261;
        }
        else
        {
            *pCount = 1;
            result = 0;
        }

        return result;
    }

    internal static unsafe int FindFieldIndex(ArcGIS.Core.Internal.PluginTableShim* self, char* name, int* pIndex)
    {
        int result;
        if (pIndex == null)
        {
            result = -2147467261;
        }
        else
        {
            *pIndex = 0;
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Returns a fixed negative HRESULT and never writes pOID, so callers must not read it after
    /// this call.
    /// </summary>
    internal static unsafe int GetCursorOid(ArcGIS.Core.Internal.PluginCursorShim* self, IRowBuffer* pRow, long* pOID)
    {
        return -2147467263;
    }

    /// <summary>
    /// Returns the first 8 bytes as an interface pointer without adding a reference.
    /// </summary>
    internal static unsafe IClone* GetHiPointer(hi* self)
    {
        return (IClone*)*(long*)self;
    }

    /// <summary>
    /// Turns the 8-byte slot into a GCHandle and returns its target cast to the cursor adapter. The
    /// slot must hold a live handle from AllocateCursorHandle. A null target returns null, and a
    /// target of another type makes the cast throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ArcGIS.Core.Internal.Data.PluginDatastore.IPluginCursorAdapter GetCursorAdapter(hs* self)
    {
        var ptr = new IntPtr(*(long*)self);
        var gcHandle = (GCHandle)ptr;
        return (ArcGIS.Core.Internal.Data.PluginDatastore.IPluginCursorAdapter)gcHandle.Target;
    }

    /// <summary>
    /// Replaces the handle's target in place, so the slot value stays the same and the handle keeps
    /// the new adapter alive. Returns self for chaining.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe hs* SetCursorAdapter(hs* self, ArcGIS.Core.Internal.Data.PluginDatastore.IPluginCursorAdapter t)
    {
        var ptr = new IntPtr(*(long*)self);
        var gcHandle = (GCHandle)ptr;
        gcHandle.Target = t;
        return self;
    }

    /// <summary>
    /// Does the same lookup as GetCursorAdapter for the table slot, and pairs with SetTableAdapter,
    /// AllocateTableHandle and FreeTableHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ArcGIS.Core.Internal.Data.PluginDatastore.IPluginTableAdapter GetTableAdapter(hw* self)
    {
        var ptr = new IntPtr(*(long*)self);
        var gcHandle = (GCHandle)ptr;
        return (ArcGIS.Core.Internal.Data.PluginDatastore.IPluginTableAdapter)gcHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe hw* SetTableAdapter(hw* self, ArcGIS.Core.Internal.Data.PluginDatastore.IPluginTableAdapter t)
    {
        var ptr = new IntPtr(*(long*)self);
        var gcHandle = (GCHandle)ptr;
        gcHandle.Target = t;
        return self;
    }

    /// <summary>
    /// Does the same lookup for the datasource slot, and pairs with SetDatasourceAdapter,
    /// AllocateDatasourceHandle and FreeDatasourceHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ArcGIS.Core.Internal.Data.PluginDatastore.IPluginDatasourceAdapter GetDatasourceAdapter(ii* self)
    {
        var ptr = new IntPtr(*(long*)self);
        var gcHandle = (GCHandle)ptr;
        return (ArcGIS.Core.Internal.Data.PluginDatastore.IPluginDatasourceAdapter)gcHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ii* SetDatasourceAdapter(ii* self, ArcGIS.Core.Internal.Data.PluginDatastore.IPluginDatasourceAdapter t)
    {
        var ptr = new IntPtr(*(long*)self);
        var gcHandle = (GCHandle)ptr;
        gcHandle.Target = t;
        return self;
    }

    /// <summary>
    /// Does the same lookup for a stored Type, and pairs with SetHandleType, AllocateTypeHandle and
    /// FreeTypeHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Type GetHandleType(ij* self)
    {
        var ptr = new IntPtr(*(long*)self);
        var gcHandle = (GCHandle)ptr;
        return (Type)gcHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ij* SetHandleType(ij* self, Type t)
    {
        var ptr = new IntPtr(*(long*)self);
        var gcHandle = (GCHandle)ptr;
        gcHandle.Target = t;
        return self;
    }

    /// <summary>
    /// Zeroes the slot without releasing whatever it held.
    /// </summary>
    internal static unsafe io* ClearIoHandle(io* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe void ReleaseIqBuffer(std.iq* self)
    {
        jdk(self);
    }

    /// <summary>
    /// Reinterprets self as a PluginWorkspaceFactoryShim and passes it to ixb.
    /// </summary>
    internal static unsafe void ReleaseIcWorkspace(ATL.ic* self)
    {
        ixb((ArcGIS.Core.Internal.PluginWorkspaceFactoryShim*)self);
    }

    internal static unsafe void ResetIvObject(ATL.iv* self)
    {
    }

    internal static unsafe std.it* AllocateIwItems(std.iw* self, ulong _Count)
    {
        if (_Count > 230584300921369395uL)
        {
            iwb();
        }

        var num = _Count * 80uL;
        void* ptr;
        if (num >= 4096uL)
        {
            ptr = iwc(num);
        }
        else if (num != 0)
        {
            ptr = @new(num);
        }
        else
        {
            ptr = null;
        }

        return (std.it*)ptr;
    }

    internal static unsafe void ReleaseJgBuffer(std.jg* self)
    {
        jfa((std.ja*)self);
    }

    /// <summary>
    /// Frees the GCHandle, which lets the adapter be collected, and zeroes the slot so the freed
    /// handle value is not left behind. The three Free...Handle helpers after it do the same for
    /// their slots.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeCursorHandle(hs* self)
    {
        var ptr = new IntPtr(*(long*)self);
        var gcHandle = (GCHandle)ptr;
        gcHandle.Free();
        *(long*)self = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeTableHandle(hw* self)
    {
        var ptr = new IntPtr(*(long*)self);
        var gcHandle = (GCHandle)ptr;
        gcHandle.Free();
        *(long*)self = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeDatasourceHandle(ii* self)
    {
        var ptr = new IntPtr(*(long*)self);
        var gcHandle = (GCHandle)ptr;
        gcHandle.Free();
        *(long*)self = 0L;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeTypeHandle(ij* self)
    {
        var ptr = new IntPtr(*(long*)self);
        var gcHandle = (GCHandle)ptr;
        gcHandle.Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// Creates a normal GCHandle with no target and stores its value in the slot; the matching Set
    /// helper fills in the target later. Each allocation must be matched by the Free helper, or the
    /// handle leaks. The other Allocate...Handle helpers work identically.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe hs* AllocateCursorHandle(hs* self)
    {
        var ptr = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)ptr.ToPointer();
        return self;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe hw* AllocateTableHandle(hw* self)
    {
        var ptr = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)ptr.ToPointer();
        return self;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe ii* AllocateDatasourceHandle(ii* self)
    {
        var ptr = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)ptr.ToPointer();
        return self;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe ij* AllocateTypeHandle(ij* self)
    {
        var ptr = (IntPtr)GCHandle.Alloc(null);
        *(long*)self = (long)ptr.ToPointer();
        return self;
    }

    /// <summary>
    /// Uses the same 8-byte-element scheme as AllocatePointerArray, typed for std.ix.
    /// </summary>
    internal static unsafe NativeBlock099* AllocatePointerArrayIx(std.ix* self, ulong _Count)
    {
        if (_Count > 2305843009213693951uL)
        {
            iwb();
        }

        var num = _Count * 8uL;
        void* ptr;
        if (num >= 4096uL)
        {
            ptr = iwc(num);
        }
        else if (num != 0)
        {
            ptr = @new(num);
        }
        else
        {
            ptr = null;
        }

        return (NativeBlock099*)ptr;
    }

    /// <summary>
    /// Returns null for every type, so no target is exposed through this call.
    /// </summary>
    internal static unsafe void* GetRefCountTarget(std._Ref_count_base* self, type_info* type)
    {
        return null;
    }

    internal static unsafe void ResetRefCount(std._Ref_count_base* self)
    {
    }

    /// <summary>
    /// Returns a new BSTR copy sized by byte length, so embedded nulls and odd byte counts are
    /// kept. A null field returns null rather than an empty string. The caller owns the copy.
    /// </summary>
    internal static unsafe char* CopyBstr(ATL.CComBSTR* self)
    {
        char* result;
        if ((*(long*)self) == 0)
        {
            result = null;
        }
        else
        {
            long num = (*(long*)self);
            if (num != 0)
            {
                var num2 = SysStringByteLen((ulong)num);
                result = (char*)SysAllocStringByteLen(*(long*)self, num2);
            }
            else
            {
                result = (char*)SysAllocStringByteLen(default, default);
            }
        }

        return result;
    }

    /// <summary>
    /// Transfers ownership from src to self: self's old string is freed, self takes src's pointer
    /// and src is zeroed. When both already hold the same pointer nothing happens, which keeps a
    /// self-move from freeing the live string.
    /// </summary>
    internal static unsafe ATL.CComBSTR* MoveBstr(ATL.CComBSTR* self, ATL.CComBSTR* src)
    {
        long num = *(long*)self;
        var num2 = *(long*)src;
        if (num != num2)
        {
            SysFreeString(num);
            *(long*)self = *(long*)src;
            *(long*)src = 0L;
        }

        return self;
    }

    /// <summary>
    /// Frees the string and zeroes the field, so a second call passes null to SysFreeString, which
    /// does nothing.
    /// </summary>
    internal static unsafe void ResetBstr(ATL.CComBSTR* self)
    {
        SysFreeString(*(long*)self);
        *(long*)self = 0L;
    }

    internal static unsafe void ResetBxty(std.kf._Bxty* self)
    {
    }

    internal static unsafe void ResetKe(std.ke* self)
    {
    }

    /// <summary>
    /// Returns long.MaxValue - 1 as the fixed maximum size.
    /// </summary>
    internal static unsafe ulong GetMaxSize(std.ji* self)
    {
        return 9223372036854775806uL;
    }

    /// <summary>
    /// Allocates 2-byte chars. The bound 9223372036854775807 keeps _Count * 2 within a ulong, and
    /// 2048 chars give 4096 bytes and reach iwc.
    /// </summary>
    internal static unsafe char* AllocateCharBuffer(std.kd* self, ulong _Count)
    {
        if (_Count > 9223372036854775807uL)
        {
            iwb();
        }

        var num = _Count * 2uL;
        void* ptr;
        if (num >= 4096uL)
        {
            ptr = iwc(num);
        }
        else if (num != 0)
        {
            ptr = @new(num);
        }
        else
        {
            ptr = null;
        }

        return (char*)ptr;
    }

    /// <summary>
    /// Allocates one char more than *_Capacity, leaving room for a terminator, then restores
    /// *_Capacity so the caller sees its value unchanged. For example, a capacity of 15 allocates
    /// 16 chars, which is 32 bytes.
    /// </summary>
    internal static unsafe char* AllocateCharBufferWithCapacity(std.kd* _Al, ulong* _Capacity)
    {
        var num = *(long*)_Capacity;
        *(long*)_Capacity = num + 1L;
        var num2 = (ulong)(*(long*)_Capacity);
        var result = AllocateCharBuffer(_Al, num2);
        *(long*)_Capacity = *(long*)_Capacity + -1L;
        return result;
    }

    /// <summary>
    /// Lowercases the string in place with CharLowerBuffW over its character length. An empty or
    /// null string is skipped, and the method always returns 0.
    /// </summary>
    internal static unsafe int LowerCaseBstr(ATL.CComBSTR* self)
    {
        if (SysStringLen(*(long*)self) > 0)
        {
            var num = SysStringLen(*(long*)self);
            CharLowerBuffW(*(long*)self, num);
        }

        return 0;
    }

    /// <summary>
    /// Frees only when the pointer is nonzero and leaves the field set afterwards.
    /// </summary>
    internal static unsafe void FreeBString(BString* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            SysFreeString(num);
        }
    }

    /// <summary>
    /// Clears the variant and ignores the HRESULT.
    /// </summary>
    internal static unsafe void ClearVariant(Variant* self)
    {
        VariantClear((tagVARIANT*)self);
    }

    /// <summary>
    /// Passes self twice, reinterpreted as two different types, to nhh. ReleaseNwNodes,
    /// ReleaseNyNodes, ReleaseNzNodes, ReleaseNxNodes, ReleaseVcNodes and ReleaseAirNodes follow
    /// the same two-argument pattern.
    /// </summary>
    internal static unsafe void ReleaseMoNodes(std.mo* self)
    {
        nhh((std.akk*)self, (std.akl*)self);
    }

    internal static unsafe void ReleaseMsLock(boost.ms* self)
    {
        mtf((boost.aio*)self);
    }

    /// <summary>
    /// Sets emu to 2 times the square root of 2, about 2.828.
    /// </summary>
    internal static void InitEmu()
    {
        emu = Math.Sqrt(2.0) * 2.0;
    }

    /// <summary>
    /// Registers the address of jjy through _atexit_m.
    /// </summary>
    internal static unsafe void RegisterExitHandler()
    {
        _atexit_m(&jjy);
    }

    internal static unsafe void ReleaseNnHandle(boost.nn* self)
    {
        mnc((boost.acw*)self);
    }

    internal static unsafe void ReleaseNoNodes(std.no* self)
    {
        luk((std.acp*)self);
    }

    internal static unsafe void ReleaseNpNodes(std.np* self)
    {
        lui((std.ack*)self);
    }

    internal static unsafe void ReleaseNqNodes(std.nq* self)
    {
        lud((std.abx*)self);
    }

    /// <summary>
    /// Frees the string without zeroing the field, like FreeBstr.
    /// </summary>
    internal static unsafe void FreeNrBstr(std.nr* self)
    {
        SysFreeString(*(long*)self);
    }

    internal static unsafe void ReleaseNwNodes(std.nw* self)
    {
        ngj((std.ajj*)self, (std.ajw*)self);
    }

    /// <summary>
    /// Returns true only for the fifteen codes listed; all other values, including 0 and any
    /// success code, return false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsIgnorableHResult(int hr)
    {
        switch (hr)
        {
            case -2147208590:
            case -2147208557:
            case -2147208484:
            case -2147208483:
            case -2147208482:
            case -2147208602:
            case -2147208556:
            case -2147208543:
            case -2147208561:
            case -2147208512:
            case -2147208495:
            case -2147208523:
            case -2147208559:
            case -2147208511:
            case -2147208458:
                return true;
        }

        return false;
    }

    internal static unsafe void ReleaseNyNodes(std.ny* self)
    {
        ngd((std.ajf*)self, (std.aju*)self);
    }

    internal static unsafe void ReleaseNzNodes(std.nz* self)
    {
        nfz((std.ajd*)self, (std.ajr*)self);
    }

    internal static unsafe void ReleaseNxNodes(std.nx* self)
    {
        ngg((std.ajh*)self, (std.ajv*)self);
    }

    internal static unsafe void ReleaseOuNodes(std.ou* self)
    {
        mco(self);
    }

    internal static unsafe void ReleaseQiNodes(std.qi* self)
    {
        mdz(self);
    }

    internal static unsafe void ReleaseQnNodes(std.qn* self)
    {
        med(self);
    }

    /// <summary>
    /// Makes the same call as ReleaseNwNodes, so std.vc and std.nw are released identically.
    /// </summary>
    internal static unsafe void ReleaseVcNodes(std.vc* self)
    {
        ngj((std.ajj*)self, (std.ajw*)self);
    }

    internal static unsafe void ReleaseXoNodes(std.xo* self)
    {
        mjc(self);
    }

    internal static unsafe void ReleaseXsNodes(std.xs* self)
    {
        mjf(self);
    }

    internal static unsafe void ReleaseXuNodes(std.xu* self)
    {
        mjg(self);
    }

    /// <summary>
    /// Zeroes the pointer slot without releasing the interface, and returns self.
    /// </summary>
    internal static unsafe hi* ResetHiPointer(hi* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe aat* ResetAatPointer(aat* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe void ReleaseAbtNodes(std.abt* self)
    {
        mme(self);
    }

    internal static unsafe void ReleaseAccNodes(std.acc* self)
    {
        mmn(self);
    }

    internal static unsafe void ReleaseAceNodes(std.ace* self)
    {
        mmp(self);
    }

    internal static unsafe void ReleaseAcnNodes(std.acn* self)
    {
        mmw(self);
    }

    /// <summary>
    /// Drops the HRESULT; the Agj, Nc, Nb and Na wrappers below do the same with their own destroy
    /// helpers.
    /// </summary>
    internal static unsafe void UnlockAndDestroySafeArrayNt(ATL.nt* self)
    {
        UnlockAndDestroyNt(self);
    }

    internal static unsafe void UnlockAndDestroySafeArrayAgj(ATL.agj* self)
    {
        UnlockAndDestroyAgj(self);
    }

    internal static unsafe void ReleaseNfNodes(std.nf* self)
    {
        mqw(self);
    }

    internal static unsafe void UnlockAndDestroySafeArrayNc(ATL.nc* self)
    {
        UnlockAndDestroyNc(self);
    }

    /// <summary>
    /// Unlocks the array and hands its pointer to the caller, zeroing the field so the destroy
    /// helpers later skip it. The unlock result is ignored, and destroying the array becomes the
    /// caller's job.
    /// </summary>
    internal static unsafe tagSAFEARRAY* DetachSafeArray(ATL.nb* self)
    {
        SafeArrayUnlock(*(long*)self);
        long ptr = (*(long*)self);
        *(long*)self = 0L;
        return (tagSAFEARRAY*)ptr;
    }

    internal static unsafe void UnlockAndDestroySafeArrayNb(ATL.nb* self)
    {
        UnlockAndDestroyNb(self);
    }

    internal static unsafe void UnlockAndDestroySafeArrayNa(ATL.na* self)
    {
        UnlockAndDestroyNa(self);
    }

    internal static unsafe void ReleaseMuNodes(std.mu* self)
    {
        msz(self);
    }

    internal static unsafe void ReleaseAioLock(boost.aio* self)
    {
        mtf(self);
    }

    internal static unsafe void ReleaseAirNodes(std.air* self)
    {
        nhg((std.aki*)self, (std.akj*)self);
    }

    internal static unsafe void ReleaseAivNodes(std.aiv* self)
    {
        mtl(self);
    }

    internal static unsafe void ReleaseAixNodes(std.aix* self)
    {
        mto(self);
    }

    internal static unsafe void ReleaseAizNodes(std.aiz* self)
    {
        mtq(self);
    }

    /// <summary>
    /// A null psz goes to ily before the comparison. Otherwise the method returns _wcsicmp of the
    /// stored string and psz, which is negative, zero or positive by case-insensitive order.
    /// </summary>
    internal static unsafe int CompareStringIgnoreCase(ATL.ge* self, char* psz)
    {
        if (psz == null)
        {
            ily(-2147467259);
        }

        return _wcsicmp(*(long*)self, psz);
    }

    internal static unsafe std.ql* InitQlIterator(std.ql* self, std.ajc* _Pnode, std.ajd* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe std.qq* InitQqIterator(std.qq* self, std.aje* _Pnode, std.ajf* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe std.qw* InitQwIterator(std.qw* self, std.ajg* _Pnode, std.ajh* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe std.abw* InitAbwIterator(std.abw* self, std.ajk* _Pnode, std.ajl* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    /// <summary>
    /// The vector-style iterators store the element pointer; the container pointer is not kept.
    /// </summary>
    internal static unsafe std.aby* InitAbyIterator(std.aby* self, double* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }

    internal static unsafe std.abz* InitAbzIterator(std.abz* self, tagVARIANT* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }

    internal static unsafe std.aca* InitAcaIterator(std.aca* self, int* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }

    internal static unsafe std.acb* InitAcbIterator(std.acb* self, char** _Parg, std._Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }

    internal static unsafe std.ajz* InitAjzIterator(std.ajz* self, std.ajm* _Pnode, std.ajn* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    internal static unsafe std.akc* InitAkcIterator(std.akc* self, std.ajo* _Pnode, std.ajp* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    /// <summary>
    /// Repeats the unlock-then-destroy steps of UnlockAndDestroySafeArray for ATL.nt, and the four
    /// functions after it do the same for their own layouts.
    /// </summary>
    internal static unsafe int UnlockAndDestroyNt(ATL.nt* self)
    {
        var num = 0;
        var psa = (ulong)(*(long*)self);
        if (psa != 0uL)
        {
            num = SafeArrayUnlock(psa);
            if (num >= 0)
            {
                num = SafeArrayDestroy(*(long*)self);
                if (num >= 0)
                {
                    *(long*)self = 0L;
                }
            }
        }

        return num;
    }

    internal static unsafe int UnlockAndDestroyAgj(ATL.agj* self)
    {
        var num = 0;
        var psa = (ulong)(*(long*)self);
        if (psa != 0uL)
        {
            num = SafeArrayUnlock(psa);
            if (num >= 0)
            {
                num = SafeArrayDestroy(*(long*)self);
                if (num >= 0)
                {
                    *(long*)self = 0L;
                }
            }
        }

        return num;
    }

    internal static unsafe int UnlockAndDestroyNc(ATL.nc* self)
    {
        var num = 0;
        var psa = (ulong)(*(long*)self);
        if (psa != 0uL)
        {
            num = SafeArrayUnlock(psa);
            if (num >= 0)
            {
                num = SafeArrayDestroy(*(long*)self);
                if (num >= 0)
                {
                    *(long*)self = 0L;
                }
            }
        }

        return num;
    }

    internal static unsafe int UnlockAndDestroyNb(ATL.nb* self)
    {
        var num = 0;
        var psa = (ulong)(*(long*)self);
        if (psa != 0uL)
        {
            num = SafeArrayUnlock(psa);
            if (num >= 0)
            {
                num = SafeArrayDestroy(*(long*)self);
                if (num >= 0)
                {
                    *(long*)self = 0L;
                }
            }
        }

        return num;
    }

    internal static unsafe int UnlockAndDestroyNa(ATL.na* self)
    {
        var num = 0;
        var psa = (ulong)(*(long*)self);
        if (psa != 0uL)
        {
            num = SafeArrayUnlock(psa);
            if (num >= 0)
            {
                num = SafeArrayDestroy(*(long*)self);
                if (num >= 0)
                {
                    *(long*)self = 0L;
                }
            }
        }

        return num;
    }

    internal static unsafe void ResetAkgLock(boost.akg* self)
    {
    }

    internal static unsafe void ResetAioDummy(boost.aio.dummy* self)
    {
    }

    /// <summary>
    /// Adds two ints after checking the positive limit: 2147483647 - tLeft is the room left. For
    /// example, tLeft 2147483640 and tRight 10 leave room of 7, which fails the check and calls
    /// ily. If ily returns, the result is 0.
    /// </summary>
    internal static int AddChecked(int tLeft, int tRight)
    {
        int result;
        if (2147483647 - tLeft >= tRight)
        {
            result = (tLeft + tRight);
        }
        else
        {
            ily(-2147024362);
            result = default;
        }

        return result;
    }

    /// <summary>
    /// Leaves every element in the range untouched and ignores the allocator; the three
    /// Destroy...Range helpers after it are equally empty.
    /// </summary>
    internal static unsafe void DestroyPointRange(_WKSPointZ* _First, _WKSPointZ* _Last, std.ov* _Al)
    {
    }

    internal static unsafe void DestroyVariantRange(tagVARIANT* _First, tagVARIANT* _Last, std.acd* _Al)
    {
    }

    internal static unsafe void DestroyCharPointerRange(char** _First, char** _Last, std.acf* _Al)
    {
    }

    internal static unsafe void DestroyDoubleRange(double* _First, double* _Last, std.aiy* _Al)
    {
    }

    /// <summary>
    /// Passes the stored pointer to mtq only when it is nonzero, and the field keeps its value. The
    /// Free...Buffer helpers below repeat this check with their own release routines, and several
    /// of those routines are shared with a Release...Nodes helper above, such as mtq with
    /// ReleaseAizNodes.
    /// </summary>
    internal static unsafe void FreeAlgBuffer(std.alg* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            mtq(num);
        }
    }

    internal static unsafe void FreeAlhBuffer(std.alh* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            mto(num);
        }
    }

    internal static unsafe void FreeAliBuffer(std.ali* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            mtg(num);
        }
    }

    internal static unsafe void FreeAljBuffer(std.alj* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            msy(num);
        }
    }

    internal static unsafe void ReleaseAlkNodes(std.alk* self)
    {
        nkf((std.all*)self);
    }

    internal static unsafe void FreeAlmBuffer(std.alm* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            mmw(num);
        }
    }

    internal static unsafe void FreeAlpBuffer(std.alp* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            mmp(num);
        }
    }

    internal static unsafe void FreeAlqBuffer(std.alq* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            mmn(num);
        }
    }

    internal static unsafe void FreeAlrBuffer(std.alr* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            mme(num);
        }
    }

    internal static unsafe void FreeAlsBuffer(std.als* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            mjg(num);
        }
    }

    internal static unsafe void FreeAltBuffer(std.alt* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            mjf(num);
        }
    }

    internal static unsafe void FreeAluBuffer(std.alu* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            mjc(num);
        }
    }

    internal static unsafe void ReleaseAlvNodes(std.alv* self)
    {
        nkh((std.alw*)self);
    }

    internal static unsafe void FreeAmdBuffer(std.amd* self)
    {
        var num = (ulong)(*(long*)self);
        if (num != 0)
        {
            mco(num);
        }
    }

    /// <summary>
    /// Allocates 64-byte elements with the same bound and size split as AllocateGmNodes;
    /// AllocateAjuNodes is identical apart from its types.
    /// </summary>
    internal static unsafe std.ajc* AllocateAjrNodes(std.ajr* self, ulong _Count)
    {
        if (_Count > 288230376151711743uL)
        {
            iwb();
        }

        var num = _Count * 64uL;
        void* ptr;
        if (num >= 4096uL)
        {
            ptr = iwc(num);
        }
        else if (num != 0)
        {
            ptr = @new(num);
        }
        else
        {
            ptr = null;
        }

        return (std.ajc*)ptr;
    }

    internal static unsafe std.aje* AllocateAjuNodes(std.aju* self, ulong _Count)
    {
        if (_Count > 288230376151711743uL)
        {
            iwb();
        }

        var num = _Count * 64uL;
        void* ptr;
        if (num >= 4096uL)
        {
            ptr = iwc(num);
        }
        else if (num != 0)
        {
            ptr = @new(num);
        }
        else
        {
            ptr = null;
        }

        return (std.aje*)ptr;
    }
}
