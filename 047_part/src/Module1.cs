/*
 * Bridges native callers to a Lucene.NET search index and carries the startup, shutdown and
 * locking plumbing of a mixed native and managed module. The ua..ui entry points ignore their
 * BALuceneWrapper pointer and hand native strings and containers to wm..wy, and wn and wz turn
 * native strings into managed paths and cultures. A family of allocators sizes element arrays,
 * checks for multiplication overflow, and sends requests of 4096 bytes or more to uv and smaller
 * ones to @new. Module load runs through anh, which keeps an error text in a GCHandle slot, counts
 * the load in sw and, on failure, undoes that count and throws ModuleLoadException; anc and ana
 * run on unload. A lazily created lock object, reference-counted in tq, goes with the
 * exit-callback lists set up by _initatexit_m and _initatexit_app_domain.
 */
using System;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Security;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

internal partial class Module1
{
	/// <summary>
	/// One-shot flag for the unload handler anc: Interlocked.Exchange sets it to 1, and only the
	/// caller that saw 0 runs the shutdown path; amm puts it back to 0. FixedAddressValueType keeps
	/// each of these static fields at one fixed address, so native code holding that address keeps
	/// seeing the same storage.
	/// </summary>
	[FixedAddressValueType]
	internal static int so;

	/// <summary>
	/// Progress value that amp resets to NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress sq;

	/// <summary>
	/// Progress value that amr resets to NotStarted.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress ss;

	/// <summary>
	/// anc does its work only while sx is non-zero; aml clears it to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int sx;

	/// <summary>
	/// Cleared to false by amn.
	/// </summary>
	[FixedAddressValueType]
	internal static bool sz;

	/// <summary>
	/// Reset to NotStarted by amo; tc below is reset the same way by amq.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress ta;

	[FixedAddressValueType]
	internal static b.Progress tc;

	/// <summary>
	/// End of the used part of the app-domain exit list; _initatexit_app_domain sets it equal to
	/// __onexitbegin_app_domain, so the list starts empty.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value behind the lock object: anm wraps it back into a GCHandle when it is
	/// non-null, and ann clears it before handing a new object to ano.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* tp;

	/// <summary>
	/// Nesting count for the lock object; ans resets it to 0 when the object is first created and
	/// then increments it, and ant decrements it and calls anq when it reaches 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int tq;

	/// <summary>
	/// Capacity of the app-domain exit list in entries: 32 entries over a 256-byte block gives 8
	/// bytes per function pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Start of the app-domain exit list, stored in EncodePointer form, so it has to pass through
	/// DecodePointer before it can be dereferenced.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Win32 pair used to keep the exit-list pointers in encoded form; a value produced by
	/// EncodePointer is only usable as a pointer again after DecodePointer.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	/// <summary>
	/// aog is overloaded on its second argument (another str_t, a char pointer, or none); alx calls
	/// this two-str_t form.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern decore.str_t* aog(decore.str_t*  p0, decore.str_t*  p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aoh(decore.str_t*  p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern decore.str_t* axy(decore.str_t*  p0, decore.str_t*  p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aoi(sbyte*  p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aoj(void*  p0, ulong p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __std_exception_destroy(__std_exception_data*  p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __std_exception_copy(__std_exception_data*  p0, __std_exception_data*  p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _CxxThrowException(void*  p0, _s__ThrowInfo*  p1);

	/// <summary>
	/// Native allocator used by the array allocators below for requests under 4096 bytes; delete
	/// takes the pointer plus a byte size, as DeleteBALuceneWrapper does with 8.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* @new(ulong p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _invoke_watson(char*  p0, char*  p1, char*  p2, uint p3, ulong p4);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void*  p0, ulong p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint aok(ulong p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std._Locinfo*  aol(std._Locinfo*  p0, sbyte*  p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aom(std._Locinfo*  p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern _Collvec*  aon(std._Locinfo*  p0, _Collvec*  p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.locale.facet*  aoo(std.locale.facet*  p0, ulong p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aop(std.locale.facet*  p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool aoq(std.cb*  p0, short p1, [MarshalAs(UnmanagedType.U2)] char p2);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U2)]
	internal unsafe static extern char aor(std.cb*  p0, [MarshalAs(UnmanagedType.U2)] char p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong aos(std.locale.facet**  p0, std.locale*  p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int aot(_RTL_CRITICAL_SECTION*  p0, uint p1, uint p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aou(ATL.CAtlComModule*  p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* aov(std.au*  p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* __RTtypeid(void*  p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern decore.str_t* aog(decore.str_t*  p0, char*  p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern decore.str_t* aog(decore.str_t*  p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool aow(decore.str_t*  p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong aox(decore.str_t*  p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* aoy(decore.str_t*  p0);

	/// <summary>
	/// aoz yields a wide char pointer from a str_t and aoy a narrow sbyte pointer; wn builds its
	/// path from aoz, while wz and alp use aoy.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern char* aoz(decore.str_t*  p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern char* apa(decore.str_t*  p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool apb(decore.str_t*  p0, decore.str_t*  p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void apc(decore.str_t*  p0, ulong p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern decore.str_t* apd(decore.str_t*  p0, decore.str_t*  p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern decore.str_t* ape(decore.str_t*  p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern char* apf(char*  p0, char*  p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* strchr(sbyte*  p0, int p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* GetProcessHeap();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void free(void*  p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxQueryExceptionSize();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int HeapDestroy(void*  p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* __std_find_trivial_2(void*  p0, void*  p1, ushort p2);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxDetectRethrow(void*  p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void*  p0, int p1);

	/// <summary>
	/// Returns the address of the errno value, which va writes before it reports a bad argument.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int* _errno();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxExceptionFilter(void*  p0, void*  p1, int p2, void*  p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* __std_search_2(void*  p0, void*  p1, void*  p2, ulong p3);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern float ceilf(float p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong __std_regex_transform_primary_wchar_t(char*  p0, char*  p1, char*  p2, char*  p3, _Collvec*  p4);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong _Wcsxfrm(char*  p0, char*  p1, char*  p2, char*  p3, _Collvec*  p4);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _invalid_parameter_noinfo();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __std_type_info_compare(__std_type_info_data*  p0, __std_type_info_data*  p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* realloc(void*  p0, ulong p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void apg(std.regex_constants.error_type p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aph();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.locale._Locimp*  api([MarshalAs(UnmanagedType.U1)] bool p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.locale._Locimp*  apj();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std._Lockit*  apk(std._Lockit*  p0, int p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void apl(std._Lockit*  p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int _Wcscoll(char*  p0, char*  p1, char*  p2, char*  p3, _Collvec*  p4);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* __std_find_first_of_trivial_2(void*  p0, void*  p1, void*  p2, void*  p3);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxRegisterExceptionObject(void*  p0, void*  p1);

	/// <summary>
	/// memmove tolerates overlapping ranges, which lets va and aea copy between parts of the same
	/// buffer.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* memmove(void*  p0, void*  p1, ulong p2);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* LocalFree(void*  p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS*  p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _cexit();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void Sleep(uint p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abort();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __security_init_cookie();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _Init_thread_wait_v2();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _Init_thread_notify();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _Init_thread_unlock();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _Init_thread_lock();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* malloc(ulong p0);

	/// <summary>
	/// Ignores the wrapper pointer and only makes sure the one-time Lucene assembly setup in wm has
	/// run.
	/// </summary>
	internal unsafe static void ua(BALuceneWrapper* t)
	{
		wm();
	}

	/// <summary>
	/// Forwards every argument except the ignored wrapper pointer to wo, which fills results.
	/// </summary>
	internal unsafe static void ub(BALuceneWrapper* t, decore.str_t* indexDirectoryPath, decore.str_t* queryVariants, decore.str_t* defaultField, [MarshalAs(UnmanagedType.U1)] bool useDefaultLuceneQuerySyntax, decore.str_t* culture, [MarshalAs(UnmanagedType.U1)] bool hasAdvancedSearch, std.bf* results)
	{
		wo(indexDirectoryPath, queryVariants, defaultField, useDefaultLuceneQuerySyntax, culture, hasAdvancedSearch, results);
	}

	/// <summary>
	/// Returns whether every index part under indexDirectoryPath can be opened, as worked out by
	/// wn.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool uc(BALuceneWrapper* t, decore.str_t* indexDirectoryPath)
	{
		return wn(indexDirectoryPath);
	}

	internal unsafe static void ue(BALuceneWrapper* t, decore.str_t* index_folder, decore.str_t* field_name, std.z* doc_id_to_value, decore.str_t* additional_data_field_name, std.z* doc_id_to_additiona_data)
	{
		wu(index_folder, field_name, doc_id_to_value, additional_data_field_name, doc_id_to_additiona_data);
	}

	internal unsafe static void ug(BALuceneWrapper* t, decore.str_t* index_folder, decore.str_t* query, std.bh* results)
	{
		ww(index_folder, query, results);
	}

	internal unsafe static void uh(BALuceneWrapper* t, decore.str_t* index_folder, std.bi* std_geolevel_items, decore.str_t* culture)
	{
		wx(index_folder, std_geolevel_items, culture);
	}

	internal unsafe static void ui(BALuceneWrapper* t, decore.str_t* index_folder, decore.str_t* query, decore.str_t* culture, std.bi* results)
	{
		wy(index_folder, query, culture, results);
	}

	/// <summary>
	/// Releases the wrapper through the sized delete, passing 8 as the object size, so the pointer
	/// has to come from the matching native allocation.
	/// </summary>
	internal unsafe static void DeleteBALuceneWrapper(IBALuceneWrapper* pWrapper)
	{
		delete(pWrapper, 8uL);
	}

	internal unsafe static sbyte* uw(std.aa* _Al, ulong* _Capacity)
	{
		*(long*)_Capacity = *(long*)_Capacity + 1;
		ulong size = (ulong)(*(long*)_Capacity);
		void* result;
		// A zero size can only come from that wraparound; no allocator is called then.
		if (size == 0)
		{
			result = null;
		}
		else if (size >= 4096)
		{
			// 4096 bytes is the cut-over: requests at or above it go to uv and smaller ones to
			// @new, and every allocator in this class uses the same split.
			result = uv(size);
		}
		else
		{
			result = @new(size);
		}
		*(long*)_Capacity = *(long*)_Capacity - 1;
		return (sbyte*)result;
	}

	internal unsafe static void ux(std.bc._Bxty* t)
	{
	}

	internal unsafe static void uy(std.ad* t)
	{
	}

	/// <summary>
	/// Copies _SourceSize bytes into a buffer of _DestinationSize bytes, checking arguments in a
	/// fixed order; it returns 0 on success, or the same error code it writes to errno.
	/// </summary>
	internal unsafe static int va(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
	{
		// An empty copy succeeds before any pointer is checked, so null pointers are accepted when
		// _SourceSize is 0.
		if (_SourceSize == 0)
		{
			return 0;
		}
		// A null destination or source sets errno to 22, reports through _invalid_parameter_noinfo
		// and returns 22 without copying.
		if (_Destination == null)
		{
			*(int*)_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*(int*)_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		// A destination that is too small gives 34 instead; for example, a 10-byte destination
		// with a 12-byte source returns 34 and copies nothing.
		if (_DestinationSize < _SourceSize)
		{
			*(int*)_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	/// <summary>
	/// Stores hr in the first four bytes of the exception object and returns the same pointer.
	/// </summary>
	internal unsafe static ATL.CAtlException* vh(ATL.CAtlException* t, int hr)
	{
		*(int*)t = hr;
		return t;
	}

	/// <summary>
	/// Registers vk with _atexit_m so it runs at module exit; aob does the same for aoc.
	/// </summary>
	internal unsafe static void vj()
	{
		_atexit_m(&vk);
	}

	/// <summary>
	/// Converts one UTF-16 character to its digit value in _Base, or returns -1 when it is not a
	/// digit there. Base 8 accepts only '0'..'7', any other base accepts '0'..'9', and base 16 also
	/// accepts 'a'..'f' and 'A'..'F' as 10..15.
	/// </summary>
	internal unsafe static int vq(std.cc* t, [MarshalAs(UnmanagedType.U2)] char _Ch, int _Base)
	{
		// In the base-8 branch, adding 65488 and truncating to ushort equals _Ch - 48 modulo
		// 65536, so one unsigned comparison tests 48..55; characters below 48 wrap to large values
		// and fail. Example: '9' (57) gives 9, which is above 7, so base 8 falls through to -1.
		if (_Base != 8)
		{
			if (48 <= _Ch && _Ch <= 57)
			{
				return _Ch - 48;
			}
		}
		else if ((ushort)(_Ch + 65488) <= 7)
		{
			return _Ch - 48;
		}
		// Reached only when no decimal digit matched. For base 16, 'c' (99) gives (99 + 65439) mod
		// 65536 = 2, which is within 0..5, and returns 99 - 87 = 12; 'C' (67) passes the second
		// test the same way and returns 67 - 55 = 12.
		if (_Base == 16)
		{
			if ((ushort)(_Ch + 65439) <= 5)
			{
				return _Ch - 87;
			}
			if ((ushort)(_Ch + 65471) <= 5)
			{
				return _Ch - 55;
			}
		}
		return -1;
	}

	/// <summary>
	/// Runs LuceneAsemblyChecker.Init once; the flag is set only after Init returns, so a call that
	/// throws leaves it false and the next call tries again.
	/// </summary>
	internal static void wm()
	{
		if (!s_luceneIinitialized)
		{
			LuceneAsemblyChecker.Init();
			s_luceneIinitialized = true;
		}
	}

	/// <summary>
	/// Returns false when the folder is missing or any index part fails to open, and true
	/// otherwise.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool wn(decore.str_t* indexDirectoryPath)
	{
		string text = new string(aoz(indexDirectoryPath));
		if (!Directory.Exists(text))
		{
			return false;
		}
		// Index parts are subfolders named IndexPart_*; when there are none, the folder itself is
		// treated as the single index.
		string[] directories = Directory.GetDirectories(text, "IndexPart_*");
		if (directories == null || directories.Length == 0)
		{
			string[] array = new string[1] { text };
			directories = array;
		}
		foreach (string value in directories)
		{
			try
			{
				// Opening a read-only IndexReader is the whole test: both objects are disposed at
				// once and nothing is read.
				using (var directory = Lucene.Net.Store.FSDirectory.Open(value))
				using (Lucene.Net.Index.IndexReader.Open(directory, readOnly: true))
				{
				}
			}
			catch (Exception)
			{
				// An exception from any part makes the whole check fail, and the remaining parts
				// are not tried.
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Picks the analyzer for a culture: CJKAnalyzer for ja-JP, compared without regard to case,
	/// and StandardAnalyzer for anything else, both at LUCENE_48.
	/// </summary>
	internal unsafe static Lucene.Net.Analysis.Analyzer wz(decore.str_t* culture)
	{
		try
		{
			string text = new string(aoy(culture));
			// An empty culture throws into the catch below, so it ends with the same
			// StandardAnalyzer as an unknown culture; so does any failure while reading the
			// string.
			if (string.IsNullOrEmpty(text))
			{
				throw new Exception();
			}
			if (text.Equals("ja-JP", StringComparison.InvariantCultureIgnoreCase))
			{
				return new Lucene.Net.Analysis.Cjk.CJKAnalyzer(Lucene.Net.Util.LuceneVersion.LUCENE_48);
			}
			return new Lucene.Net.Analysis.Standard.StandardAnalyzer(Lucene.Net.Util.LuceneVersion.LUCENE_48);
		}
		catch (Exception)
		{
			return new Lucene.Net.Analysis.Standard.StandardAnalyzer(Lucene.Net.Util.LuceneVersion.LUCENE_48);
		}
	}

	internal unsafe static void xe(std.co* t)
	{
		yt(t);
	}

	internal unsafe static void xf(std.cq* t)
	{
		yu(t);
	}

	internal unsafe static void xg(std.cr* t)
	{
		yv(t);
	}

	internal unsafe static void xh(std.cs* t)
	{
		yx(t);
	}

	internal unsafe static void xi(std.ct* t)
	{
		yy(t);
	}

	internal unsafe static void xu(std.z* t)
	{
		zi(t);
	}

	internal unsafe static void xw(std.ac* t)
	{
	}

	/// <summary>
	/// Wide-character counterpart of uw: asks aeb for *_Capacity + 1 chars and leaves *_Capacity as
	/// it was; aeb doubles the count into bytes, so capacity 9 gives 20 bytes.
	/// </summary>
	internal unsafe static char* yp(std.ab* _Al, ulong* _Capacity)
	{
		*(long*)_Capacity = *(long*)_Capacity + 1;
		ulong capacity = (ulong)(*(long*)_Capacity);
		char* result = aeb(_Al, capacity);
		*(long*)_Capacity = *(long*)_Capacity - 1;
		return result;
	}

	/// <summary>
	/// Stores _Parg as the first field of the iterator; the container pointer is not used.
	/// </summary>
	internal unsafe static std.bk* zd(std.bk* t, int* _Parg, std._Container_base0* _Pvector)
	{
		*(int**)t = _Parg;
		return t;
	}

	internal unsafe static void zk(std.ba._Bxty* t)
	{
	}

	internal unsafe static void aad(int* _First, int* _Last, std.cx* _Al)
	{
	}

	internal unsafe static int* aae(int* _First, int* _Last, int* _Dest)
	{
		return acf(_First, _Last, _Dest);
	}

	/// <summary>
	/// Looks for *_Val in [_First, _Last); the search itself is done by __std_find_trivial_2 on the
	/// raw 16-bit value.
	/// </summary>
	internal unsafe static char* aao(char* _First, char* _Last, char* _Val)
	{
		ushort ch = *(ushort*)_Val;
		bool inRange = ch <= 65535;
		if (!inRange)
		{
			return _Last;
		}
		ushort value = ch;
		return (char*)__std_find_trivial_2(_First, _Last, value);
	}

	/// <summary>
	/// Writes the float into the first field of t and ignores the tag and args; aaw below does the
	/// same for std.ea.
	/// </summary>
	internal unsafe static std.dz* aav(std.dz* t, std._Zero_then_variadic_args_t tag, std._Zero_then_variadic_args_t* args, float* value)
	{
		*(float*)t = *value;
		return t;
	}

	internal unsafe static std.ea* aaw(std.ea* t, std._Zero_then_variadic_args_t tag, std._Zero_then_variadic_args_t* args, float* value)
	{
		*(float*)t = *value;
		return t;
	}

	internal unsafe static void abf(std.ec* t)
	{
		acz(t);
	}

	/// <summary>
	/// Treats the first eight bytes of t as a held pointer and passes it to yt only when it is
	/// non-zero, so a guard whose pointer was cleared does nothing; adl, afn and afp follow the
	/// same pattern with afq, agr and ags.
	/// </summary>
	internal unsafe static void abl(std.ef* t)
	{
		ulong pointer = (ulong)(*(long*)t);
		if (pointer != 0)
		{
			yt(pointer);
		}
	}

	/// <summary>
	/// Allocates _Count four-byte ints. The limit is 2^62 - 1, the largest count whose byte size
	/// fits in 64 bits, so a larger count goes to uu before the multiplication can wrap.
	/// </summary>
	internal unsafe static int* acd(std.cx* t, ulong _Count)
	{
		if (_Count > 4611686018427387903L)
		{
			uu();
		}
		ulong bytes = _Count * 4;
		void* result;
		// A zero count returns null without calling either allocator; the same holds in every
		// allocator below.
		if (bytes == 0)
		{
			result = null;
		}
		else if (bytes >= 4096)
		{
			result = uv(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (int*)result;
	}

	/// <summary>
	/// Same scheme for eight-byte elements: the limit 2^61 - 1 keeps _Count * 8 within a ulong.
	/// </summary>
	internal unsafe static std.bl* adh(std.eg* t, ulong _Count)
	{
		if (_Count > 2305843009213693951L)
		{
			uu();
		}
		ulong bytes = _Count * 8;
		void* result;
		if (bytes == 0)
		{
			result = null;
		}
		else if (bytes >= 4096)
		{
			result = uv(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (std.bl*)result;
	}

	internal unsafe static void adl(std.cg._Clear_guard* t)
	{
		ulong pointer = (ulong)(*(long*)t);
		if (pointer != 0)
		{
			afq(pointer);
		}
	}

	internal unsafe static std.bm* adm(std.eh* t, ulong _Count)
	{
		if (_Count > 2305843009213693951L)
		{
			uu();
		}
		ulong bytes = _Count * 8;
		void* result;
		if (bytes == 0)
		{
			result = null;
		}
		else if (bytes >= 4096)
		{
			result = uv(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (std.bm*)result;
	}

	internal unsafe static ManagedWrapper.StdGeoLevelItemInfo* adt(std.dr* t, ulong _Count)
	{
		if (_Count > 384307168202282325L)
		{
			uu();
		}
		ulong bytes = _Count * 48;
		void* result;
		if (bytes == 0)
		{
			result = null;
		}
		else if (bytes >= 4096)
		{
			result = uv(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (ManagedWrapper.StdGeoLevelItemInfo*)result;
	}

	/// <summary>
	/// Eight-byte str_t slots under the same limit and size split as adh.
	/// </summary>
	internal unsafe static decore.str_t* adx(std.dl* t, ulong _Count)
	{
		if (_Count > 2305843009213693951L)
		{
			uu();
		}
		ulong bytes = _Count * 8;
		void* result;
		if (bytes == 0)
		{
			result = null;
		}
		else if (bytes >= 4096)
		{
			result = uv(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (decore.str_t*)result;
	}

	/// <summary>
	/// Stores the char pointer as the first field; the string pointer is not used.
	/// </summary>
	internal unsafe static std.bn* ady(std.bn* t, char* _Parg, std._Container_base0* _Pstring)
	{
		*(char**)t = _Parg;
		return t;
	}

	/// <summary>
	/// Moves _Count chars, so the byte count is _Count * 2 (5 chars move 10 bytes); the ranges may
	/// overlap, and _First1 is returned.
	/// </summary>
	internal unsafe static char* aea(char* _First1, char* _First2, ulong _Count)
	{
		memmove(_First1, _First2, _Count * 2);
		return _First1;
	}

	/// <summary>
	/// Two-byte chars: the limit 2^63 - 1 keeps _Count * 2 at most 2^64 - 2, and 2048 chars are
	/// exactly 4096 bytes, the first count that takes the uv path.
	/// </summary>
	internal unsafe static char* aeb(std.ab* t, ulong _Count)
	{
		if (_Count > 9223372036854775807L)
		{
			uu();
		}
		ulong bytes = _Count * 2;
		void* result;
		if (bytes == 0)
		{
			result = null;
		}
		else if (bytes >= 4096)
		{
			result = uv(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (char*)result;
	}

	/// <summary>
	/// Creates a group node by passing _N_group to afg.
	/// </summary>
	internal unsafe static std._Node_base* afd(std.eo* t)
	{
		return afg(t, std._Node_type._N_group);
	}

	internal unsafe static void afh(std.ey* t)
	{
	}

	internal unsafe static void afi(std.ex* t)
	{
	}

	internal unsafe static void afn(std.cn._Clear_guard* t)
	{
		ulong pointer = (ulong)(*(long*)t);
		if (pointer != 0)
		{
			agr(pointer);
		}
	}

	internal unsafe static std.bf* afo(std.cp* t, ulong _Count)
	{
		if (_Count > 768614336404564650L)
		{
			uu();
		}
		ulong bytes = _Count * 24;
		void* result;
		if (bytes == 0)
		{
			result = null;
		}
		else if (bytes >= 4096)
		{
			result = uv(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (std.bf*)result;
	}

	internal unsafe static void afp(std.ci._Clear_guard* t)
	{
		ulong pointer = (ulong)(*(long*)t);
		if (pointer != 0)
		{
			ags(pointer);
		}
	}

	/// <summary>
	/// Reports the regex error code through apg; the object pointer is not used.
	/// </summary>
	internal unsafe static void agm(std.dq* t, std.regex_constants.error_type code)
	{
		apg(code);
	}

	internal unsafe static void ahx(std.fm* t)
	{
	}

	internal unsafe static void ahy(std.fl* t)
	{
	}

	/// <summary>
	/// 16-byte records: the limit 2^60 - 1 keeps _Count * 16 in range, and 256 records are exactly
	/// 4096 bytes, the first count that uses uv; aii applies the same numbers to loop records.
	/// </summary>
	internal unsafe static std.dn._Grp_t* aic(std.fb* t, ulong _Count)
	{
		if (_Count > 1152921504606846975L)
		{
			uu();
		}
		ulong bytes = _Count * 16;
		void* result;
		if (bytes == 0)
		{
			result = null;
		}
		else if (bytes >= 4096)
		{
			result = uv(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (std.dn._Grp_t*)result;
	}

	internal unsafe static std._Loop_vals_v2_t* aii(std.fc* t, ulong _Count)
	{
		if (_Count > 1152921504606846975L)
		{
			uu();
		}
		ulong bytes = _Count * 16;
		void* result;
		if (bytes == 0)
		{
			result = null;
		}
		else if (bytes >= 4096)
		{
			result = uv(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (std._Loop_vals_v2_t*)result;
	}

	internal unsafe static void aji(std.fo* t)
	{
	}

	/// <summary>
	/// Same 24-byte limit and size split as afo.
	/// </summary>
	internal unsafe static std.ce* ajo(std.df* t, ulong _Count)
	{
		if (_Count > 768614336404564650L)
		{
			uu();
		}
		ulong bytes = _Count * 24;
		void* result;
		if (bytes == 0)
		{
			result = null;
		}
		else if (bytes >= 4096)
		{
			result = uv(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (std.ce*)result;
	}

	internal unsafe static void akh(std.fs* t)
	{
	}

	internal unsafe static std.dn* akv(std.fa* t, ulong _Count)
	{
		if (_Count > 288230376151711743L)
		{
			uu();
		}
		ulong bytes = _Count * 64;
		void* result;
		if (bytes == 0)
		{
			result = null;
		}
		else if (bytes >= 4096)
		{
			result = uv(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (std.dn*)result;
	}

	/// <summary>
	/// Four-byte uints with the same limit and split as acd.
	/// </summary>
	internal unsafe static uint* akx(std.fh* t, ulong _Count)
	{
		if (_Count > 4611686018427387903L)
		{
			uu();
		}
		ulong bytes = _Count * 4;
		void* result;
		if (bytes == 0)
		{
			result = null;
		}
		else if (bytes >= 4096)
		{
			result = uv(bytes);
		}
		else
		{
			result = @new(bytes);
		}
		return (uint*)result;
	}

	/// <summary>
	/// Passes a fixed negative code to vi.
	/// </summary>
	internal static void aky()
	{
		vi(-2147024882);
	}

	/// <summary>
	/// Returns the narrow character pointer of the string through aoy.
	/// </summary>
	internal unsafe static sbyte* alp(decore.str_t* t)
	{
		return aoy(t);
	}

	/// <summary>
	/// Same one-time pattern as wm, for AsemblyChecker: s_initialized becomes true only after Init
	/// returns without throwing.
	/// </summary>
	internal static void Init()
	{
		if (!s_initialized)
		{
			AsemblyChecker.Init();
			s_initialized = true;
		}
	}

	/// <summary>
	/// Compares a pointer holder with null: returns true when its stored pointer is zero, and
	/// _Right is never read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool alr(std.gc* _Left, void* _Right)
	{
		return *(long*)_Left == 0;
	}

	/// <summary>
	/// Returns the stored pointer reinterpreted as a BAReportsLogger pointer, leaving the holder
	/// unchanged.
	/// </summary>
	internal unsafe static BAReportsLogger* als(std.gc* t)
	{
		return (BAReportsLogger*)(*(long*)t);
	}

	internal unsafe static void alt(std.gc* t)
	{
		alu((std.gd*)t);
	}

	internal unsafe static void alx(decore.str_t* _Obj, decore.str_t* t)
	{
		aog(_Obj, t);
	}

	/// <summary>
	/// Always throws, carrying both the exception that stopped the load and the one raised while
	/// cleaning up after it.
	/// </summary>
	internal static void alz(Exception innerException, Exception nestedException)
	{
		throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	/// <summary>
	/// Both ama overloads always throw ModuleLoadException, one with an inner exception and one
	/// without.
	/// </summary>
	internal static void ama(string errorMessage)
	{
		throw new b.ModuleLoadException(errorMessage);
	}

	internal static void ama(string errorMessage, Exception innerException)
	{
		throw new b.ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds handler to the module uninitializer's list; amx uses this to register anc.
	/// </summary>
	internal static void amb(EventHandler handler)
	{
		b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Returns false while the recorded reason value is 0 or 1, and true for any other value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		uint reason = __scrt_native_dllmain_reason;
		return reason != 0 && reason != 1;
	}

	/// <summary>
	/// Ignores cookie and returns 0.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int amf(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when amg() holds and sv is false, or when amh() holds, tb is false and the native
	/// startup state is still uninitialized.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ami()
	{
		return (amg() && !sv) || (amh() && !tb && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool amj()
	{
		return st;
	}

	/// <summary>
	/// aml through amr each reset one state field to 0, false or NotStarted.
	/// </summary>
	internal static void aml()
	{
		sx = 0;
	}

	internal static void amm()
	{
		so = 0;
	}

	internal static void amn()
	{
		sz = false;
	}

	internal static void amo()
	{
		ta = b.Progress.NotStarted;
	}

	internal static void amp()
	{
		sq = b.Progress.NotStarted;
	}

	internal static void amq()
	{
		tc = b.Progress.NotStarted;
	}

	internal static void amr()
	{
		ss = b.Progress.NotStarted;
	}

	/// <summary>
	/// Records the default-domain failure text in the error slot before calling amk, so a failure
	/// from there is reported with that text.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static void amt(b.LanguageSupport* t)
	{
		anj((gk*)t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		amk();
	}

	/// <summary>
	/// Records the unload-registration failure text, then registers anc as a handler that runs at
	/// uninitialization.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void amx(b.LanguageSupport* t)
	{
		anj((gk*)t, "The C++ module failed to load during registration for the unload events.\n");
		amb(anc);
	}

	/// <summary>
	/// Runs the app exit callback; anc and ane both call this before deciding whether to call anb.
	/// </summary>
	[SecurityCritical]
	internal static void amz()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callback and clears sv. Only when sy was set does it also call _cexit, mark
	/// the native startup state uninitialized and clear sy; it always clears tb and returns 0.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int ana(void* cookie)
	{
		_exit_callback();
		sv = false;
		if (sy)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			sy = false;
		}
		tb = false;
		return 0;
	}

	/// <summary>
	/// Unload handler: runs at most once until so is reset, and only while sx is non-zero.
	/// </summary>
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal static void anc(object sender, EventArgs e)
	{
		if (sx != 0 && Interlocked.Exchange(ref so, 1) == 0)
		{
			// sw is decremented before amz runs, so the caller that brings the count to 0 is the
			// one that calls anb after amz returns.
			bool isLast = Interlocked.Decrement(ref sw) == 0;
			amz();
			if (isLast)
			{
				anb();
			}
		}
	}

	/// <summary>
	/// Undoes the load count taken by anh; an exception raised while doing so is rethrown through
	/// alz together with innerException, so the first failure stays attached.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ane(b.LanguageSupport* t, Exception innerException)
	{
		try
		{
			bool isLast = Interlocked.Decrement(ref sw) == 0;
			amz();
			if (isLast)
			{
				anb();
			}
		}
		catch (Exception ex)
		{
			alz(innerException, ex);
		}
	}

	/// <summary>
	/// Sets up the error slot by allocating its GCHandle through anl; ang frees it through ank. anf
	/// has to come before any anj or ani call, and ang has to come last.
	/// </summary>
	[SecurityCritical]
	internal unsafe static b.LanguageSupport* anf(b.LanguageSupport* t)
	{
		anl((gk*)t);
		return t;
	}

	[SecurityCritical]
	internal unsafe static void ang(b.LanguageSupport* t)
	{
		ank((gk*)t);
	}

	/// <summary>
	/// Load sequence: store the generic failure text, increment sw, then run amy. If anything
	/// throws, the count is undone only when the increment happened, and ModuleLoadException is
	/// thrown with the exception as inner and the text stored last through anj, so a stage such as
	/// amt or amx that stores its own text changes the reported message.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void anh(b.LanguageSupport* t)
	{
		bool counted = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			anj((gk*)t, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The empty try with the increment in finally keeps the increment and the counted flag
			// from being split by an asynchronous abort, so counted tells exactly whether sw was
			// raised.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref sw);
				counted = true;
			}
			amy(t);
		}
		catch (Exception ex)
		{
			if (counted)
			{
				ane(t, ex);
			}
			ama(ani((gk*)t), ex);
		}
	}

	/// <summary>
	/// Rebuilds the GCHandle whose raw value sits in the first eight bytes of t and returns its
	/// target as a string.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string ani(gk* t)
	{
		IntPtr ptr = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)ptr;
		return (string)handle.Target;
	}

	/// <summary>
	/// Replaces the handle target with t and returns x; any earlier text is dropped.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static gk* anj(gk* x, string t)
	{
		IntPtr ptr = new IntPtr(*(long*)x);
		GCHandle handle = (GCHandle)ptr;
		handle.Target = t;
		return x;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, so afterwards the slot names no handle.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ank(gk* t)
	{
		IntPtr ptr = new IntPtr(*(long*)t);
		GCHandle handle = (GCHandle)ptr;
		handle.Free();
		*(long*)t = 0L;
	}

	/// <summary>
	/// Allocates a normal GCHandle with a null target and writes its raw value into the first eight
	/// bytes of t.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static gk* anl(gk* t)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(void**)t = handle.ToPointer();
		return t;
	}

	/// <summary>
	/// Boxes the GCHandle rebuilt from tp, or returns null when tp is null.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ValueType anm()
	{
		if (tp != null)
		{
			return (ValueType)GCHandle.FromIntPtr(new IntPtr(tp));
		}
		return null;
	}

	/// <summary>
	/// Clears tp before passing value on to ano.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ann(object value)
	{
		tp = null;
		ano(value);
	}

	/// <summary>
	/// True when anp returns a lock object.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool anr()
	{
		int result;
		if (anp() != null)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Creates the lock object on first use and restarts the count at 0, then increments it, so the
	/// first call leaves tq at 1 and each further call adds one.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ans()
	{
		if (!anr())
		{
			ann(new object());
			tq = 0;
		}
		tq++;
	}

	/// <summary>
	/// Drops one reference; when the count returns to 0, anq is called, so each ans needs exactly
	/// one matching ant.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ant()
	{
		tq--;
		if (tq == 0)
		{
			anq();
		}
	}

	/// <summary>
	/// Enters the monitor of the object from anp, which has to exist already; anw performs that
	/// check.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void anu()
	{
		Monitor.Enter(anp());
	}

	/// <summary>
	/// Exits the same monitor, which Monitor requires to happen on the thread that entered it.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void anv()
	{
		Monitor.Exit(anp());
	}

	/// <summary>
	/// Takes the lock only when the lock object exists and reports whether it did; anx releases
	/// under the same condition, so anx belongs after an anw that returned true.
	/// </summary>
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool anw()
	{
		bool result = false;
		if (anr())
		{
			anu();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool anx()
	{
		bool result = false;
		if (anr())
		{
			anv();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Adds a reference to the lock object, creating it if needed, and returns whether it now
	/// exists.
	/// </summary>
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool any()
	{
		ans();
		return anr();
	}

	/// <summary>
	/// Drops the reference taken by any.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void anz()
	{
		ant();
	}

	/// <summary>
	/// Sets up the module exit list as a 256-byte block of 32 eight-byte slots, with tn stored in
	/// encoded form and tr equal to it so the list starts empty. Returns 1 only when the lock
	/// object was obtained and the list was created, and 0 otherwise.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool expected = true;
		int result = 0;
		if (any() == expected)
		{
			tn = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
			tr = tn;
			to = 32uL;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// App-domain counterpart with the same 256-byte, 32-slot layout, except that it returns 1 even
	/// when the lock object was not obtained and the list was left untouched.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool expected = true;
		if (any() == expected)
		{
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	internal unsafe static void aoa(void* _Ptr)
	{
		free(_Ptr);
	}

	internal unsafe static void aob()
	{
		_atexit_m(&aoc);
	}

	/// <summary>
	/// Handle of the module that defines b.ThisModule, which aof uses to resolve method tokens.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle aoe()
	{
		return typeof(b.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the pointer's value as a metadata method token, keeping only its low 32 bits,
	/// resolves it within this module and returns the method's native entry point as a function
	/// pointer.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> aof(delegate*<void*> methodToken)
	{
		IntPtr functionPointer = aoe().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
