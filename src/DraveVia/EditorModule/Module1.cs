/*
 * Connects native callers to managed CloudStoragePicker objects and runs the managed start-up and
 * tear-down steps for a module that mixes native and managed code. Native structures hold GCHandle
 * values as 32-bit ints at fixed byte offsets: the picker at 4152, the callback bridge at 4148,
 * the registry root at 4136, a subkey-name pointer at 4140, and list objects at +8 or +4. The
 * Alloc, Set, Get and Free helpers turn those ints back into GCHandle targets. Bridge entry points
 * such as GetShortDescription, CreateDownloadList and Logout catch each Exception, pass it to
 * ReportError and return -1, null or false instead of letting it propagate. LoadModule adds one to
 * domainCount, and OnUnloadEvent or HandleUnloadError take that one away again; the caller that
 * brings the count to zero tears down the default domain.
 */
using CloudStoragePicker;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Policy;
using System.Threading;

internal partial class Module1 {
	/// <summary>
	/// Set to 1 by the first OnUnloadEvent call that gets past its guard, using
	/// Interlocked.Exchange. Both DomainUnload and ProcessExit are hooked, so this flag keeps the
	/// second event from releasing the domain again. FixedAddressValueType keeps each of these
	/// static fields at one address for its whole lifetime.
	/// </summary>
	[FixedAddressValueType]
	internal static int uninitialized;

	/// <summary>
	/// Progress state that ResetSlotA returns to its default value; that reset is the only code
	/// here that touches it.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State slotA;

	/// <summary>
	/// Cleared to false by ResetIsDefaultDomain.
	/// </summary>
	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	/// <summary>
	/// Progress state that ResetSlotF returns to its default value.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State slotF;

	/// <summary>
	/// Gate for OnUnloadEvent: while this is 0 the unload handler does nothing, so a domain whose
	/// start-up never set it is not torn down by that path.
	/// </summary>
	[FixedAddressValueType]
	internal static int initialized;

	/// <summary>
	/// Progress state that ResetSlotK returns to its default value.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State slotK;

	/// <summary>
	/// Progress state that ResetSlotN returns to its default value.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State slotN;

	/// <summary>
	/// Number of entries in the block that bufferPtr refers to. InitBuffer sets it to 32 for a
	/// 128-byte allocation, which gives 128 / 32 = 4 bytes per entry.
	/// </summary>
	[FixedAddressValueType]
	internal static uint bufferSize;

	/// <summary>
	/// Address of the block allocated by InitBuffer, kept in the form returned by _encode_pointer.
	/// It has to pass through _decode_pointer before anything is read through it.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* bufferPtr;

	/// <summary>
	/// Holds the same encoded value as bufferPtr right after InitBuffer runs.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* bufferPtrCopy;

	/// <summary>
	/// Raw GCHandle value, where null means none. GetSlotValue turns it back into a boxed GCHandle,
	/// and SetSlotValue and EnterLoadScope clear it before they call SetLockObject.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* handleSlot;

	/// <summary>
	/// Nesting depth of EnterLoadScope calls. ExitLoadScope and LeaveScope free the lock object
	/// only when the depth drops back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockDepth;

	/// <summary>
	/// Declarations marked MethodImplOptions.Unmanaged without a DllImport are implemented in
	/// unmanaged code in this same image rather than in an exported DLL function. PreserveSig keeps
	/// the declared return type instead of translating it as an HRESULT.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* h();

	/// <summary>
	/// C runtime routine that reports a runtime error for the given code and ends the process; it
	/// does not return.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="_amsg_exit", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern void g();

	/// <summary>
	/// kernel32 Sleep blocks the calling thread for the given number of milliseconds; a value of 0
	/// only gives up the rest of the current time slice.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint="Sleep", SetLastError=true,
		CallingConvention=CallingConvention.StdCall),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint param0);

	/// <summary>
	/// Wraps a start-up failure in ModuleLoadException. The method is declared void, but it always
	/// throws and never returns normally.
	/// </summary>
	public static void ThrowModuleLoadException(string param0,
		Exception param1) {
		throw new ModuleLoadException(param0, param1);
	}

	/// <summary>
	/// Behaves like the two-argument overload, with no inner exception.
	/// </summary>
	public static void ThrowModuleLoadException(string param0) {
		throw new ModuleLoadException(param0, null);
	}

	/// <summary>
	/// C runtime abort ends the process abnormally; it does not return.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="abort", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void abort();

	/// <summary>
	/// Used when the cleanup after a failed load also fails. The exception thrown has a fixed
	/// message and carries param0, the first load error, as its inner exception.
	/// </summary>
	public static void ThrowNestedModuleLoadException(Exception param0,
		Exception param1) {
		throw new ModuleLoadException(
			"A second error occurred while the C++ module failed to load.\n",
			param0);
	}

	/// <summary>
	/// Hooks the same handler to both DomainUnload and ProcessExit, so it can run twice for one
	/// domain. OnUnloadEvent guards against that with an interlocked flag.
	/// </summary>
	public static void RegisterModuleUninitializer(EventHandler param0) {
		AppDomain.CurrentDomain.DomainUnload += param0;
		AppDomain.CurrentDomain.ProcessExit += param0;
	}

	/// <summary>
	/// C runtime _cexit runs the C runtime termination work, such as atexit handlers and stream
	/// flushing, and then returns instead of ending the process.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="_cexit", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();

	/// <summary>
	/// _encode_pointer and _decode_pointer transform a pointer with a per-process cookie and back
	/// again. Only a decoded value may be dereferenced; InitBuffer and InitAuxBuffer store the
	/// encoded form.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="_encode_pointer", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encode_pointer(void* param0);

	[DllImport("msvcrt.dll", EntryPoint="_decode_pointer", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _decode_pointer(void* param0);

	/// <summary>
	/// Returns the value that _encode_pointer produces for null. An encoded slot holding this value
	/// stands for no pointer.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="_encoded_null", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encoded_null();

	/// <summary>
	/// C runtime atexit registers a function to run when the C runtime terminates, such as during
	/// _cexit, and returns 0 on success.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="atexit", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int atexit(bsv* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, HWND__* param1, bwk param2, bwm param3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bwn s(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void r(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, HWND__* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int a(bxd* param0, bwk param1, char* param2,
		int* param3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bwm k(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void a(bxd* param0, bwm param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* j(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void b(bxd* param0, void* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, HWND__* param1, bwk param2,
		bwm param3, void* param4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, HWND__* param1, void* param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int a(bxd* param0, bwk param1, char* param2,
		int* param3, void* param4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool i(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool h(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, void* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bwk g(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bwq f(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bsx e(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe long d(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int a(bxd* param0, char* param1,
		int* param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void q(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void a(bxd* param0, bsx param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void a(bxd* param0, long param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void c(bxd* param0, char* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void p(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void o(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* a(bxp* param0, uint param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe ulong a(bxp* param0, bwk param1);

	/// <summary>
	/// Bound to the C runtime malloc, so it returns null rather than throwing when memory runs out.
	/// Memory from it must be released through OperatorDelete or free, which are both bound to the
	/// C runtime free.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="malloc", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* OperatorNew(uint param0);

	[DllImport("msvcrt.dll", EntryPoint="__CxxQueryExceptionSize", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();

	[DllImport("msvcrt.dll", EntryPoint="__CxxDetectRethrow", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxDetectRethrow(void* param0);

	/// <summary>
	/// wcscpy_s copies a null-terminated wide string into a buffer of param1 elements. It returns 0
	/// on success, or a nonzero error code when the source does not fit.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="wcscpy_s", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int wcscpy_s(char* param0, uint param1,
		char* param2);

	[DllImport("msvcrt.dll", EntryPoint="__CxxUnregisterExceptionObject", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void __CxxUnregisterExceptionObject(void* param0,
		int param1);

	/// <summary>
	/// Same C runtime free as the free declaration further down, named to pair with OperatorNew.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="free", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void OperatorDelete(void* param0);

	[DllImport("msvcrt.dll", EntryPoint="__CxxExceptionFilter", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxExceptionFilter(void* param0,
		void* param1, int param2, void* param3);

	[DllImport("msvcrt.dll", EntryPoint="__CxxRegisterExceptionObject", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxRegisterExceptionObject(void* param0,
		void* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int a(Guid* param0, Guid* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxa* param0, bxb* param1,
		HWND__* param2, char* param3, char* param4, char* param5,
		[MarshalAs(UnmanagedType.U1)] bool param6,
		[MarshalAs(UnmanagedType.U1)] bool param7,
		[MarshalAs(UnmanagedType.U1)] bool param8,
		[MarshalAs(UnmanagedType.U1)] bool param9,
		[MarshalAs(UnmanagedType.U1)] bool param10,
		[MarshalAs(UnmanagedType.U1)] bool param11, char* param12,
		int* param13, bwu* param14, char* param15, char* param16,
		uint param17, Guid* param18, ulong param19);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxa* param0, bxc* param1,
		HWND__* param2, char* param3, char* param4,
		[MarshalAs(UnmanagedType.U1)] bool param5, char* param6, char* param7,
		char* param8, int* param9, char* param10, char* param11,
		uint param12, Guid* param13, ulong param14);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool n(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void m(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe ulong a(bxd* param0, bwk param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, bwk param1,
		ulong param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bwl c(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* b(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int b(bxd* param0, bwk param1, char* param2,
		int* param3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int gc(bxd* param0, bwk param1, char* param2,
		int* param3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bw2* b(bxd* param0, bwk param1, bwp param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe HBITMAP__* a(bxd* param0, bwk param1, bwp param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, bwk param1, bwo param2,
		bwp param3, HINSTANCE__** param4, int* param5);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe HostKind a(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void a(bxd* param0, HostKind param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, DownloadRequest* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void l(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bxe* gd(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void a(bxd* param0, bxe* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bxb* ge(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void b(bxd* param0, bxb* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bxf* gf(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void a(bxd* param0, bxf* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bxg* gg(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void a(bxd* param0, bxg* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bxh* gh(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void a(bxd* param0, bxh* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, char* param1, uint param2,
		char* param3, uint param4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, ulong* param1,
		ulong* param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int gi(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe ulong gj(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, char* param1, uint param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool gk(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool gl(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool gm(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool gn(bxd* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, bxe* param1,
		HWND__* param2, char* param3, char* param4, char* param5,
		[MarshalAs(UnmanagedType.U1)] bool param6,
		[MarshalAs(UnmanagedType.U1)] bool param7,
		[MarshalAs(UnmanagedType.U1)] bool param8,
		[MarshalAs(UnmanagedType.U1)] bool param9,
		[MarshalAs(UnmanagedType.U1)] bool param10,
		[MarshalAs(UnmanagedType.U1)] bool param11, char* param12,
		int* param13, bwu* param14, char* param15, Guid* param16);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, bxi* param1,
		HWND__* param2, char* param3, char* param4,
		[MarshalAs(UnmanagedType.U1)] bool param5, char* param6, char* param7,
		char* param8, int* param9, char* param10, Guid* param11);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, bxb* param1,
		HWND__* param2, char* param3, char* param4, char* param5,
		[MarshalAs(UnmanagedType.U1)] bool param6,
		[MarshalAs(UnmanagedType.U1)] bool param7,
		[MarshalAs(UnmanagedType.U1)] bool param8,
		[MarshalAs(UnmanagedType.U1)] bool param9,
		[MarshalAs(UnmanagedType.U1)] bool param10,
		[MarshalAs(UnmanagedType.U1)] bool param11, char* param12,
		int* param13, bwu* param14, char* param15, char* param16,
		uint param17, Guid* param18, ulong param19);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, bxc* param1,
		HWND__* param2, char* param3, char* param4,
		[MarshalAs(UnmanagedType.U1)] bool param5, char* param6, char* param7,
		char* param8, int* param9, char* param10, char* param11,
		uint param12, Guid* param13, ulong param14);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, bxb* param1, char* param2,
		HWND__* param3, char* param4, char* param5,
		[MarshalAs(UnmanagedType.U1)] bool param6,
		[MarshalAs(UnmanagedType.U1)] bool param7,
		[MarshalAs(UnmanagedType.U1)] bool param8,
		[MarshalAs(UnmanagedType.U1)] bool param9,
		[MarshalAs(UnmanagedType.U1)] bool param10,
		[MarshalAs(UnmanagedType.U1)] bool param11,
		[MarshalAs(UnmanagedType.U1)] bool param12, char* param13,
		char* param14);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, bxe* param1, char* param2,
		HWND__* param3, char* param4, char* param5,
		[MarshalAs(UnmanagedType.U1)] bool param6,
		[MarshalAs(UnmanagedType.U1)] bool param7);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, bxg* param1,
		HWND__* param2, char* param3, char* param4,
		[MarshalAs(UnmanagedType.U1)] bool param5,
		[MarshalAs(UnmanagedType.U1)] bool param6,
		[MarshalAs(UnmanagedType.U1)] bool param7,
		[MarshalAs(UnmanagedType.U1)] bool param8);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, bxf* param1,
		HWND__* param2, char* param3, char* param4,
		[MarshalAs(UnmanagedType.U1)] bool param5,
		[MarshalAs(UnmanagedType.U1)] bool param6);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, bxe* param1, bxh* param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, bxb* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, HWND__* param1, char* param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool b(bxd* param0, char* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(bxd* param0, char* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* a(bxd* param0, uint param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* a(Bridge* param0, uint param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool l(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bwl c(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* b(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bw2* b(Bridge* param0, bwk param1, bwp param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe HBITMAP__* a(Bridge* param0, bwk param1, bwp param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(Bridge* param0, bwk param1, bwo param2,
		bwp param3, HINSTANCE__** param4, int* param5);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe HostKind a(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void fu(Bridge* param0, HostKind param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bxe* k(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void a(Bridge* param0, bxe* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bxb* j(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void b(Bridge* param0, bxb* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bxf* i(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void a(Bridge* param0, bxf* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bxg* h(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void a(Bridge* param0, bxg* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe bxh* g(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe void a(Bridge* param0, bxh* param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int f(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe ulong e(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(Bridge* param0, char* param1, uint param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool d(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool go(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool gp(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool gq(Bridge* param0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe ulong a(Bridge* param0, bwk param1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(Bridge* param0, bwk param1, ulong param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(Bridge* param0, bxe* param1, char* param2,
		HWND__* param3, char* param4, char* param5,
		[MarshalAs(UnmanagedType.U1)] bool param6,
		[MarshalAs(UnmanagedType.U1)] bool param7);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(Bridge* param0, bxb* param1, char* param2,
		HWND__* param3, char* param4, char* param5,
		[MarshalAs(UnmanagedType.U1)] bool param6,
		[MarshalAs(UnmanagedType.U1)] bool param7,
		[MarshalAs(UnmanagedType.U1)] bool param8,
		[MarshalAs(UnmanagedType.U1)] bool param9,
		[MarshalAs(UnmanagedType.U1)] bool param10,
		[MarshalAs(UnmanagedType.U1)] bool param11,
		[MarshalAs(UnmanagedType.U1)] bool param12, char* param13,
		char* param14);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(Bridge* param0, bxf* param1,
		HWND__* param2, char* param3, char* param4,
		[MarshalAs(UnmanagedType.U1)] bool param5,
		[MarshalAs(UnmanagedType.U1)] bool param6);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(Bridge* param0, bxg* param1,
		HWND__* param2, char* param3, char* param4,
		[MarshalAs(UnmanagedType.U1)] bool param5,
		[MarshalAs(UnmanagedType.U1)] bool param6,
		[MarshalAs(UnmanagedType.U1)] bool param7,
		[MarshalAs(UnmanagedType.U1)] bool param8);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(Bridge* param0, bxe* param1, bxh* param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool a(Bridge* param0, bxb* param1);

	/// <summary>
	/// Returns the current user's UI language as a LANGID.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint="GetUserDefaultUILanguage", SetLastError=true,
		CallingConvention=CallingConvention.StdCall),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern ushort GetUserDefaultUILanguage();

	/// <summary>
	/// Closes a key opened by RegOpenKeyExW and returns 0 on success.
	/// </summary>
	[DllImport("advapi32.dll", EntryPoint="RegCloseKey", SetLastError=true,
		CallingConvention=CallingConvention.StdCall),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int RegCloseKey(HKEY__* param0);

	/// <summary>
	/// _wcsdup allocates a copy of the string with malloc, so the copy must be released with free;
	/// it returns null when the allocation fails.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="_wcsdup", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* _wcsdup(char* param0);

	/// <summary>
	/// RegOpenKeyExW opens subkey param1 under param0 with options param2 and access mask param3,
	/// and writes the opened key through param4. It returns 0 on success and a Win32 error code
	/// otherwise.
	/// </summary>
	[DllImport("advapi32.dll", EntryPoint="RegOpenKeyExW", SetLastError=true,
		CallingConvention=CallingConvention.StdCall),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int RegOpenKeyExW(HKEY__* param0, char* param1,
		uint param2, uint param3, HKEY__** param4);

	/// <summary>
	/// Returns the current process id.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="_getpid", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern int _getpid();

	/// <summary>
	/// RegQueryValueExW reads a named value into param4. Called with a null data buffer, it reports
	/// the size it needs through param5, which lets callers use a two-call pattern.
	/// </summary>
	[DllImport("advapi32.dll", EntryPoint="RegQueryValueExW", SetLastError=true,
		CallingConvention=CallingConvention.StdCall),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int RegQueryValueExW(HKEY__* param0, char* param1,
		uint* param2, uint* param3, byte* param4,
		uint* param5);

	/// <summary>
	/// LoadBitmapW loads a bitmap resource from module instance param0 and returns null when the
	/// resource cannot be found.
	/// </summary>
	[DllImport("user32.dll", EntryPoint="LoadBitmapW", SetLastError=true,
		CallingConvention=CallingConvention.StdCall),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe HBITMAP__* LoadBitmapW(HINSTANCE__* param0,
		char* param1);

	/// <summary>
	/// StringFromGUID2 writes the braced text form of the GUID into param1 and returns the
	/// character count including the terminator. It returns 0 when param2 is too small; the braced
	/// form needs 39 characters.
	/// </summary>
	[DllImport("ole32.dll", EntryPoint="StringFromGUID2", SetLastError=true,
		CallingConvention=CallingConvention.StdCall),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int StringFromGUID2(Guid* param0, char* param1,
		int param2);

	/// <summary>
	/// IsWindow returns nonzero only when the handle names a window that still exists.
	/// </summary>
	[DllImport("user32.dll", EntryPoint="IsWindow", SetLastError=true,
		CallingConvention=CallingConvention.StdCall),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int IsWindow(HWND__* param0);

	/// <summary>
	/// C runtime free; memory from OperatorNew, malloc or _wcsdup goes back through here.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="free", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void free(void* param0);

	/// <summary>
	/// wcsncpy_s copies at most param3 characters from param2 into a buffer of param1 elements and
	/// terminates the result. It returns a nonzero error code instead of writing past the buffer.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint="wcsncpy_s", SetLastError=true,
		CallingConvention=CallingConvention.Cdecl),
	 MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int wcsncpy_s(char* param0, uint param1,
		char* param2, uint param3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int a(bza* param0, char* param1, uint param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int a(bzb* param0, char* param1, uint param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int a(bzi* param0, char* param1, uint param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int a(bzj* param0, char* param1, uint param2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig),
	 SuppressUnmanagedCodeSecurity]
	public static extern unsafe int a(bzk* param0, char* param1, uint param2);

	/// <summary>
	/// nativeDllMainReason uses uint.MaxValue as its "not inside DllMain" sentinel, so any other
	/// stored reason counts as being inside it.
	/// </summary>
	internal static bool IsInDllMain() {
		return nativeDllMainReason != uint.MaxValue;
	}

	/// <summary>
	/// True only for reason 1, process attach in the Windows DllMain numbering.
	/// </summary>
	internal static bool IsInProcessAttach() {
		return nativeDllMainReason == 1;
	}

	/// <summary>
	/// True only for reason 0, process detach in the Windows DllMain numbering.
	/// </summary>
	internal static bool IsInProcessDetach() {
		return nativeDllMainReason == 0;
	}

	/// <summary>
	/// nativeVcclritReason uses the same uint.MaxValue sentinel as nativeDllMainReason.
	/// </summary>
	internal static bool IsInVcclrit() {
		return nativeVcclritReason != uint.MaxValue;
	}

	/// <summary>
	/// Returns false only while DllMain is handling attach or detach and the vcclrit reason is
	/// unset. Example: DllMain reason 1 with vcclrit reason uint.MaxValue gives false. The same
	/// DllMain reason with any other vcclrit reason gives true, and DllMain reason 2 gives true
	/// whatever the vcclrit value.
	/// </summary>
	internal static bool IsSafeForManagedCode() {
		return nativeDllMainReason == uint.MaxValue ||
			nativeVcclritReason != uint.MaxValue ||
			(nativeDllMainReason != 1 && nativeDllMainReason != 0);
	}

	/// <summary>
	/// Has the same int(void*) shape as ResetDomainState; it ignores the cookie and always returns
	/// 0.
	/// </summary>
	internal static unsafe int KeepAliveStub(void* cookie) {
		GC.KeepAlive(int.MaxValue);

		return 0;
	}

	/// <summary>
	/// &amp;&amp; binds tighter than ||, so the condition reads as two alternatives. The first is
	/// per-process data that exists but is not yet set up. The second is native data that exists,
	/// was not set up from a class constructor, and still has nativeStartupState 0. Example:
	/// HasPerProcess true with initializedPerProcess false returns true whatever the native flags
	/// say.
	/// </summary>
	internal static bool NeedsDefaultDomainInit() {
		return HasPerProcess() && !initializedPerProcess ||
			HasNative() && !initializedNativeFromCctor &&
			nativeStartupState == 0;
	}

	internal static bool IsEntered() {
		return entered;
	}

	/// <summary>
	/// With initialized at 0, OnUnloadEvent does nothing until it is set again.
	/// </summary>
	internal static void ResetInitialized() {
		initialized = 0;
	}

	/// <summary>
	/// Clearing this re-arms the one-shot guard in OnUnloadEvent, so a later unload event can run
	/// the release path again.
	/// </summary>
	internal static void ResetUninitialized() {
		uninitialized = 0;
	}

	internal static void ResetIsDefaultDomain() {
		isDefaultDomain = false;
	}

	internal static void ResetSlotK() {
		slotK = default(Progress.State);
	}

	internal static void ResetSlotF() {
		slotF = default(Progress.State);
	}

	internal static void ResetSlotN() {
		slotN = default(Progress.State);
	}

	internal static void ResetSlotA() {
		slotA = default(Progress.State);
	}

	/// <summary>
	/// The message is stored first so that, if InitializeInDefaultDomain throws, LoadModule's catch
	/// reads this text through GetMessageText. The context must already hold a handle from
	/// CreateLoadContext.
	/// </summary>
	internal static unsafe void InitDefaultDomain(LoadContext* context) {
		SetMessageTarget((MessageHandle*)context,
			"The C++ module failed to load while attempting to initialize " +
			"the default appdomain.\n");

		InitializeInDefaultDomain();
	}

	/// <summary>
	/// Same pattern as InitDefaultDomain: set the failure text, then do the step it describes.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void RegisterUnloadEvents(LoadContext* context) {
		SetMessageTarget((MessageHandle*)context,
			"The C++ module failed to load during registration for the " +
			"unload events.\n");

		RegisterModuleUninitializer(new EventHandler(OnUnloadEvent));
	}

	/// <summary>
	/// Forwards to AppDomainExitCallback. HandleUnloadError uses this for per-domain release after
	/// a failed load.
	/// </summary>
	internal static void ReleaseManaged() {
		AppDomainExitCallback();
	}

	/// <summary>
	/// Reverses start-up in this order: ProcessExitCallback, then the per-process flag, then native
	/// C runtime state. _cexit and the reset of nativeStartupState happen only when
	/// initializedNative is set, so native termination runs at most once per native start-up. The
	/// int return of 0 matches the int(void*) callback shape.
	/// </summary>
	internal static unsafe int ResetDomainState(void* cookie) {
		ProcessExitCallback();

		initializedPerProcess = false;

		if (initializedNative) {
			_cexit();

			// Cleared only after _cexit has finished, so NeedsDefaultDomainInit sees native
			// start-up as not done afterwards.
			nativeStartupState = 0;
			initializedNative = false;
		}

		initializedNativeFromCctor = false;

		return 0;
	}

	/// <summary>
	/// PrePrepareMethod and the reliability contract mark this handler for preparation as part of a
	/// constrained execution region, which suits code that runs during unload or process exit.
	/// </summary>
	[PrePrepareMethod,
	 ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnUnloadEvent(object sender, EventArgs args) {
		if (initialized != 0) {
			// Exchange returns the old value, so only the first caller sees 0 and goes on. The
			// second of DomainUnload and ProcessExit finds 1 and returns at once.
			if (Interlocked.Exchange(ref uninitialized, 1) == 0) {
				// Example: after two loads domainCount is 2. The first unload brings it to 1 and
				// only releases its own domain. The second brings it to 0, and that caller also
				// tears down the default domain.
				bool lastUser = Interlocked.Decrement(ref domainCount) == 0;

				AppDomainExitCallback();

				if (lastUser) {
					UninitializeDefaultDomain();
				}
			}
		}
	}

	/// <summary>
	/// Takes away LoadModule's domainCount increment after a failed load. If this cleanup throws, a
	/// nested ModuleLoadException carrying the original error as inner exception is thrown instead.
	/// error is null when the load failure was not an Exception.
	/// </summary>
	[DebuggerStepThrough,
	 ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void HandleUnloadError(LoadContext* context,
		Exception error) {
		try {
			// The decrement and the lastUser test happen before ReleaseManaged, matching the order
			// in OnUnloadEvent.
			bool lastUser = Interlocked.Decrement(ref domainCount) == 0;

			ReleaseManaged();

			if (lastUser) {
				UninitializeDefaultDomain();
			}
		} catch (Exception inner) {
			ThrowNestedModuleLoadException(error, inner);
		} catch {
			ThrowNestedModuleLoadException(error, null);
		}
	}

	/// <summary>
	/// Every failure is rethrown as ModuleLoadException with the message last stored in the
	/// context. Any domainCount increment made here is taken away before the rethrow, so the count
	/// only includes domains that loaded fully.
	/// </summary>
	[DebuggerStepThrough,
	 ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void LoadModule(LoadContext* context) {
		bool counted = false;

		// PrepareConstrainedRegions placed right before a try marks that try's handlers as a
		// constrained execution region.
		RuntimeHelpers.PrepareConstrainedRegions();

		try {
			SetMessageTarget((MessageHandle*)context,
				"The C++ module failed to load.\n");

			RuntimeHelpers.PrepareConstrainedRegions();

			// The work sits in a finally behind an empty try. The runtime does not break into a
			// finally with a thread abort, so the increment and counted = true happen together or
			// not at all, and counted tells the handlers whether to undo the count.
			try {
			} finally {
				Interlocked.Increment(ref domainCount);

				counted = true;
			}

			// Later steps may replace the stored message, as InitDefaultDomain and
			// RegisterUnloadEvents do, so a failure reports the last stage that set one.
			InitializeModule(context);
		} catch (Exception error) {
			// Without the increment there is nothing to undo, so HandleUnloadError is skipped.
			if (counted) {
				HandleUnloadError(context, error);
			}

			ThrowModuleLoadException(GetMessageText((MessageHandle*)context),
				error);
		} catch {
			if (counted) {
				HandleUnloadError(context, null);
			}

			ThrowModuleLoadException(GetMessageText((MessageHandle*)context),
				null);
		}
	}

	/// <summary>
	/// Must run before any SetMessageTarget or GetMessageText call on the context, because those
	/// read a handle from its first four bytes. Pair it with FreeLoadContext.
	/// </summary>
	internal static unsafe LoadContext* CreateLoadContext(LoadContext* context) {
		AllocMessageHandle((MessageHandle*)context);

		return context;
	}

	internal static unsafe void FreeLoadContext(LoadContext* context) {
		FreeMessageHandle((MessageHandle*)context);
	}

	[DebuggerStepThrough]
	internal static unsafe MessageHandle* AllocMessageHandle(MessageHandle* holder) {
		// GCHandle.Alloc(null) gives a normal handle with no target yet; SetMessageTarget fills it
		// in later. The handle is stored as a 32-bit int in the holder's first four bytes.
		IntPtr handlePtr = (IntPtr)GCHandle.Alloc(null);

		*(int *)holder = (int)handlePtr;

		return holder;
	}

	[DebuggerStepThrough]
	internal static unsafe void FreeMessageHandle(MessageHandle* holder) {
		// After Free the holder is set to 0, so the freed handle value cannot be read back.
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();

		*(int *)holder = 0;
	}

	/// <summary>
	/// Changes the target of the existing handle without allocating a new one; the handle must not
	/// have been freed yet.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe MessageHandle* SetMessageTarget(MessageHandle* holder,
		string message) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;
		handle.Target = message;

		return holder;
	}

	/// <summary>
	/// Returns null if no message has been stored since the handle was allocated.
	/// </summary>
	internal static unsafe string GetMessageText(MessageHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;

		return (string)handle.Target;
	}

	/// <summary>
	/// Returns the GCHandle itself, boxed, not its target; returns null when handleSlot is empty.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe ValueType GetSlotValue() {
		if (handleSlot != null) {
			IntPtr handlePtr = new IntPtr(handleSlot);

			return GCHandle.FromIntPtr(handlePtr);
		} else {
			return null;
		}
	}

	[DebuggerStepThrough]
	internal static unsafe void SetSlotValue(object value) {
		handleSlot = null;

		SetLockObject(value);
	}

	/// <summary>
	/// True when GetLockObject returns an object.
	/// </summary>
	[DebuggerStepThrough]
	internal static bool HasHandleTarget() {
		return GetLockObject() != null;
	}

	/// <summary>
	/// Nested counting: the first entry creates the lock object and sets the depth to 0 before the
	/// increment. Example: Enter, Enter gives depth 2. Exit gives 1, and the next Exit gives 0 and
	/// frees the lock object.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void EnterLoadScope() {
		if (!HasHandleTarget()) {
			object lockObject = new object();

			handleSlot = null;

			SetLockObject(lockObject);

			lockDepth = 0;
		}

		lockDepth++;
	}

	[DebuggerStepThrough]
	internal static void ExitLoadScope() {
		// There is no lower bound: each call must match an earlier EnterLoadScope, or the depth
		// goes below 0 and the free at 0 is missed.
		lockDepth--;

		if (lockDepth == 0) {
			FreeLockObject();
		}
	}

	/// <summary>
	/// The lock object must exist, as it does after EnterLoadScope, because Monitor.Enter throws
	/// ArgumentNullException for null. Each EnterLock must be matched by ExitLock on the same
	/// thread.
	/// </summary>
	[DebuggerStepThrough]
	internal static void EnterLock() {
		Monitor.Enter(GetLockObject());
	}

	[DebuggerStepThrough]
	internal static void ExitLock() {
		Monitor.Exit(GetLockObject());
	}

	/// <summary>
	/// For use when the lock object may be missing. The result says whether the monitor was
	/// entered, and only a true result should be followed by TryExitLock or ExitLock.
	/// </summary>
	[DebuggerStepThrough]
	internal static bool TryEnterLock() {
		bool entered = false;

		if (HasHandleTarget()) {
			Monitor.Enter(GetLockObject());

			entered = true;
		}

		return entered;
	}

	/// <summary>
	/// Exits only when the lock object exists. Monitor.Exit throws SynchronizationLockException if
	/// the calling thread does not hold it.
	/// </summary>
	[DebuggerStepThrough]
	internal static bool TryExitLock() {
		bool exited = false;

		if (HasHandleTarget()) {
			Monitor.Exit(GetLockObject());

			exited = true;
		}

		return exited;
	}

	/// <summary>
	/// Enters a load scope and reports whether a lock object is now present. lockDepth stays raised
	/// whatever the result.
	/// </summary>
	[DebuggerStepThrough]
	internal static bool EnterScopeChecked() {
		EnterLoadScope();

		return HasHandleTarget();
	}

	/// <summary>
	/// Same behaviour as ExitLoadScope.
	/// </summary>
	[DebuggerStepThrough]
	internal static void LeaveScope() {
		--lockDepth;

		if (lockDepth == 0) {
			FreeLockObject();
		}
	}

	/// <summary>
	/// Allocates 128 bytes with Marshal.AllocHGlobal, which throws OutOfMemoryException on failure.
	/// It stores the encoded address twice and sets the entry count to 32, or 4 bytes per entry.
	/// Returns 1 after allocating, or 0 with no fields touched when the scope check fails.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe int InitAuxBuffer() {
		int result = 0;

		// The load scope entered by this check is not left here, so lockDepth stays one higher
		// after the method returns.
		if (EnterScopeChecked()) {
			IntPtr memory = Marshal.AllocHGlobal(128);

			auxBufferPtr =
				(delegate*<void>*)_encode_pointer((void *)memory);
			auxBufferPtrCopy = auxBufferPtr;

			auxBufferSize = 32;

			result = 1;
		}

		return result;
	}

	/// <summary>
	/// Same steps as InitAuxBuffer but for bufferPtr, bufferPtrCopy and bufferSize. It returns 1
	/// even when the scope check fails and nothing is allocated.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe int InitBuffer() {
		if (EnterScopeChecked()) {
			IntPtr memory = Marshal.AllocHGlobal(128);

			bufferPtr = (delegate*<void>*)_encode_pointer((void *)memory);
			bufferPtrCopy = bufferPtr;

			bufferSize = 32;
		}

		return 1;
	}

	/// <summary>
	/// Handle of the module that defines ThisModule; ResolveFunctionPointer resolves metadata
	/// tokens against it.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetModuleHandleOfBridge() {
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// The argument is not a real address: its value, cast to int, is used as a method metadata
	/// token in this module. Example: token 0x06000012 names the MethodDef with row 0x12. It
	/// resolves to a RuntimeMethodHandle, whose GetFunctionPointer gives a callable entry address.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe delegate*<void*> ResolveFunctionPointer(
		delegate*<void*> token) {
		IntPtr functionPtr;

		RuntimeMethodHandle methodHandle;

		ModuleHandle module = GetModuleHandleOfBridge();

		methodHandle = module.ResolveMethodHandle((int)token);
		functionPtr = methodHandle.GetFunctionPointer();

		return (delegate*<void*>)functionPtr.ToPointer();
	}

	/// <summary>
	/// Frees the callback handle and sets the holder to 0, so the freed value cannot be read back.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void FreeCallbackHandle(GcHandleHolder* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();

		*(int *)holder = 0;
	}

	/// <summary>
	/// Same lookup as GetCallbackOwner. The cast throws InvalidCastException if the target has
	/// another type, and the result is null if no target was set.
	/// </summary>
	internal static unsafe PickerCallbackBridge GetCallbackTarget(
		GcHandleHolder* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;

		return (PickerCallbackBridge)handle.Target;
	}

	/// <summary>
	/// GCHandle.Alloc(picker) creates a normal handle that keeps the picker alive, and reachable
	/// from native memory, until FreePickerHandle runs.
	/// </summary>
	internal static unsafe PickerHandle* AllocPickerHandle(PickerHandle* holder,
		Picker picker) {
		IntPtr handlePtr = (IntPtr)GCHandle.Alloc(picker);

		*(int *)holder = (int)handlePtr;

		return holder;
	}

	/// <summary>
	/// Frees the picker handle and sets the holder to 0.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void FreePickerHandle(PickerHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();

		*(int *)holder = 0;
	}

	/// <summary>
	/// Null input gives null. Otherwise the text is split on ';' and empty pieces are dropped, so
	/// "a;;b;" gives ["a","b"] and an empty string gives an empty array.
	/// </summary>
	internal static unsafe string[] SplitSemicolonList(char* text) {
		if (text == null) {
			return null;
		}

		return (new string(text)).Split(
			(new char[] {
				';'
			}),
			StringSplitOptions.RemoveEmptyEntries
		);
	}

	/// <summary>
	/// Two-call size protocol. With a null buffer and *length 0, the first call returns the size
	/// needed; the second call copies the text. The picker comes from the handle stored 4152 bytes
	/// into the bridge.
	/// </summary>
	internal static unsafe int GetShortDescription(Bridge* bridge, bwk kind,
		char* buffer, int* length) {
		string description;

		try {
			description = GetPickerFromHandle(
				(PickerHandle*)((byte *)bridge + 4152)).ShortDesc;

			// Size probe: the needed size counts the terminator. For a 5-character description
			// *length becomes 6 and the result is 0.
			if (buffer == null && *length == 0) {
				*length = description.Length + 1;

				return 0;
			}

			// The copy is bounded by the caller's *length.
			CopyString(buffer, (uint)(*length), description, uint.MaxValue);

			// The returned count excludes the terminator, so 5 for a 5-character description.
			return description.Length;
		} catch (Exception error) {
			// -1 signals failure and cannot be confused with the size probe's 0 or a text length.
			ReportError(bridge, error);

			return -1;
		}
	}

	/// <summary>
	/// Same protocol and return values as GetShortDescription, but reads LongDesc.
	/// </summary>
	internal static unsafe int GetLongDescription(Bridge* bridge, bwk kind,
		char* buffer, int* length) {
		string description;

		try {
			description = GetPickerFromHandle(
				(PickerHandle*)((byte *)bridge + 4152)).LongDesc;

			if (buffer == null && *length == 0) {
				*length = description.Length + 1;

				return 0;
			}

			CopyString(buffer, (uint)(*length), description, uint.MaxValue);

			return description.Length;
		} catch (Exception error) {
			ReportError(bridge, error);

			return -1;
		}
	}

	/// <summary>
	/// Reads the callback bridge at offset 4148 and the picker at 4152. There is no catch here, so
	/// an exception from MarkDone or InitHostAppId propagates to the caller.
	/// </summary>
	internal static unsafe void SetHostAppId(Bridge* bridge, HostKind hostKind) {
		string appId;

		IntPtr callbackPtr = new IntPtr(*(int *)((byte *)bridge + 4148));

		GCHandle callbackHandle = (GCHandle)callbackPtr;

		((PickerCallbackBridge)callbackHandle.Target).MarkDone();

		// HostKind value 2 selects the second id string; any other value selects the first.
		if (hostKind != (HostKind)2) {
			appId = "<HOST_APP_ID>";
		} else {
			appId = "<MAIL_HOST_APP_ID>";
		}

		IntPtr pickerPtr = new IntPtr(*(int *)((byte *)bridge + 4152));

		GCHandle pickerHandle = (GCHandle)pickerPtr;

		((Picker)pickerHandle.Target).InitHostAppId(appId);
	}

	/// <summary>
	/// Builds a 12-byte native wrapper whose managed list handle sits at offset 8, bound to the
	/// bridge's picker.
	/// </summary>
	internal static unsafe DownloadListNative* CreateDownloadList(Bridge* bridge) {
		DownloadListNative* result;

		try {
			// When malloc returns null the method returns null without calling ReportError.
			DownloadListNative* memory = (DownloadListNative*)OperatorNew(12);

			try {
				if (memory != null) {
					result = ConstructDownloadList(memory,
						GetPicker((PickerHandle*)((byte *)bridge + 4152)));
				} else {
					result = null;
				}

				return result;
			} catch {
				OperatorDelete(memory);

				throw;
			}
		} catch (Exception error) {
			ReportError(bridge, error);

			return null;
		}
	}

	/// <summary>
	/// Always frees and clears the managed handle at offset 8. Bit 0 of flags decides whether the
	/// wrapper memory itself goes back to free: flags 1 frees it, flags 0 leaves it to the caller.
	/// Returns the same pointer it was given.
	/// </summary>
	internal static unsafe void* FreeDownloadList(DownloadListNative* list,
		uint flags) {
		IntPtr handlePtr = new IntPtr(*(int *)((byte *)list + 8));

		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();

		*(int *)((byte *)list + 8) = 0;

		if ((flags & 1) != 0) {
			OperatorDelete(list);
		}

		return list;
	}

	/// <summary>
	/// Frees only the managed handle at offset 8, leaving the native memory allocated.
	/// </summary>
	internal static unsafe void FreeDownloadListHandle(DownloadListNative* list) {
		IntPtr handlePtr = new IntPtr(*(int *)((byte *)list + 8));

		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();

		*(int *)((byte *)list + 8) = 0;
	}

	/// <summary>
	/// Same allocate, construct and report pattern as CreateDownloadList: 12 bytes with the handle
	/// at offset 8.
	/// </summary>
	internal static unsafe UploadListNative* CreateUploadList(Bridge* bridge) {
		UploadListNative* result;

		try {
			UploadListNative* memory = (UploadListNative*)OperatorNew(12);

			try {
				if (memory != null) {
					result = ConstructUploadList(memory,
						GetPicker((PickerHandle*)((byte *)bridge + 4152)));
				} else {
					result = null;
				}

				return result;
			} catch {
				OperatorDelete(memory);

				throw;
			}
		} catch (Exception error) {
			ReportError(bridge, error);

			return null;
		}
	}

	/// <summary>
	/// Same as FreeDownloadList: the handle at offset 8 is always freed, and bit 0 of flags also
	/// frees the memory.
	/// </summary>
	internal static unsafe void* FreeUploadList(UploadListNative* list,
		uint flags) {
		IntPtr handlePtr = new IntPtr(*(int *)((byte *)list + 8));

		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();

		*(int *)((byte *)list + 8) = 0;

		if ((flags & 1) != 0) {
			OperatorDelete(list);
		}

		return list;
	}

	/// <summary>
	/// Frees only the managed handle at offset 8.
	/// </summary>
	internal static unsafe void FreeUploadListHandle(UploadListNative* list) {
		IntPtr handlePtr = new IntPtr(*(int *)((byte *)list + 8));

		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();

		*(int *)((byte *)list + 8) = 0;
	}

	/// <summary>
	/// Same pattern as CreateDownloadList, but the wrapper is 8 bytes with its handle at offset 4.
	/// </summary>
	internal static unsafe SharedListNative* CreateSharedList(Bridge* bridge) {
		SharedListNative* result;

		try {
			SharedListNative* memory = (SharedListNative*)OperatorNew(8);

			try {
				if (memory != null) {
					result = ConstructSharedList(memory,
						GetPicker((PickerHandle*)((byte *)bridge + 4152)));
				} else {
					result = null;
				}

				return result;
			} catch {
				OperatorDelete(memory);

				throw;
			}
		} catch (Exception error) {
			ReportError(bridge, error);

			return null;
		}
	}

	/// <summary>
	/// Handle at offset 4 is always freed and cleared; flags bit 0 also releases the 8-byte block.
	/// </summary>
	internal static unsafe void* FreeSharedList(SharedListNative* list,
		uint flags) {
		IntPtr handlePtr = new IntPtr(*(int *)((byte *)list + 4));

		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();

		*(int *)((byte *)list + 4) = 0;

		if ((flags & 1) != 0) {
			OperatorDelete(list);
		}

		return list;
	}

	/// <summary>
	/// Frees only the managed handle at offset 4.
	/// </summary>
	internal static unsafe void FreeSharedListHandle(SharedListNative* list) {
		IntPtr handlePtr = new IntPtr(*(int *)((byte *)list + 4));

		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();

		*(int *)((byte *)list + 4) = 0;
	}

	/// <summary>
	/// Fills both buffers from one GetUserInfo call on the picker. Any exception is reported and
	/// gives false, in which case the buffers may be unwritten or only partly written.
	/// </summary>
	internal static unsafe bool GetUserInfo(Bridge* bridge, char* userBuffer,
		uint userLength, char* detailBuffer, uint detailLength) {
		string user = null;

		string detail = null;

		try {
			GetPicker((PickerHandle*)((byte *)bridge + 4152))
				.GetUserInfo(out user, out detail);

			CopyString(userBuffer, userLength, user, uint.MaxValue);
			CopyString(detailBuffer, detailLength, detail, uint.MaxValue);

			return true;
		} catch (Exception error) {
			ReportError(bridge, error);

			return false;
		}
	}

	/// <summary>
	/// A null account pointer is passed on as a null string rather than an empty one.
	/// </summary>
	internal static unsafe bool Logout(Bridge* bridge, char* account) {
		try {
			Picker picker = GetPicker((PickerHandle*)((byte *)bridge + 4152));

			string accountName;

			if (account == null) {
				accountName = null;
			} else {
				accountName = new string(account);
			}

			picker.Logout(accountName);

			return true;
		} catch (Exception error) {
			ReportError(bridge, error);

			return false;
		}
	}

	/// <summary>
	/// Hands the native request to the callback bridge stored 4148 bytes into the bridge. True
	/// means the handoff succeeded; any exception is reported and gives false.
	/// </summary>
	internal static unsafe bool RunDownloadRequest(Bridge* bridge,
		DownloadRequest* request) {
		try {
			GetCallbackOwner((GcHandleHolder*)((byte *)bridge + 4148))
				.SetNativeTarget((bwz*)request);

			return true;
		} catch (Exception error) {
			ReportError(bridge, error);

			return false;
		}
	}

	/// <summary>
	/// Wraps the raw root key stored at offset 4136 in a RegistryKey, then opens or creates the
	/// subkey whose name pointer sits at offset 4140. FromHandle is preferred, with a non-public
	/// constructor as fallback.
	/// </summary>
	internal static unsafe RegistryKey OpenRegistryKey(Bridge* bridge) {
		// Compares the stored root with the PerformanceData hive value; the result is passed on to
		// the handle and key constructors.
		bool isPerfData = *(int *)((byte *)bridge + 4136) == (int)RegistryHive.PerformanceData;

		// Finds SafeRegistryHandle by name, then its (IntPtr, bool) constructor, whether public or
		// not.
		Type handleType = Type.GetType("Microsoft.Win32.SafeHandles" +
			".SafeRegistryHandle");

		Type[] handleArgTypes = new Type[2];

		handleArgTypes[0] = typeof(IntPtr);
		handleArgTypes[1] = typeof(bool);

		ConstructorInfo handleCtor = handleType.GetConstructor(
			BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public,
			null, handleArgTypes, null);

		object[] handleArgs = new object[2];

		handleArgs[0] = new IntPtr(*(int *)((byte *)bridge + 4136));
		// The performance-data flag fills the handle constructor's second, ownership argument.
		handleArgs[1] = isPerfData;

		object safeHandle = handleCtor.Invoke(handleArgs);

		Type keyType = typeof(RegistryKey);

		Type[] fromHandleArgTypes = new Type[1];

		fromHandleArgTypes[0] = handleType;

		// DeclaredOnly limits the search to a public static FromHandle declared on RegistryKey
		// itself that takes the handle type.
		MethodInfo fromHandle = keyType.GetMethod("FromHandle",
			BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly,
			null, fromHandleArgTypes, null);

		object key;
		if (fromHandle != null) {
			object[] fromHandleArgs = new object[1];

			fromHandleArgs[0] = safeHandle;

			key = fromHandle.Invoke(null, fromHandleArgs);
		} else {
			/* No FromHandle so do it the hard way */

			Type[] keyArgTypes = new Type[5];

			// Parameter types of the non-public five-argument RegistryKey constructor: the handle
			// followed by four bool flags.
			keyArgTypes[0] = handleType;
			keyArgTypes[1] = typeof(bool);
			keyArgTypes[2] = typeof(bool);
			keyArgTypes[3] = typeof(bool);
			keyArgTypes[4] = typeof(bool);

			ConstructorInfo keyCtor = keyType.GetConstructor(
				BindingFlags.NonPublic | BindingFlags.Instance, null,
				keyArgTypes, null);

			object[] keyArgs = new object[5];

			// Arguments in order: the handle, true, false, false, then the performance-data flag.
			keyArgs[0] = safeHandle;
			keyArgs[1] = true;
			keyArgs[2] = false;
			keyArgs[3] = false;
			keyArgs[4] = isPerfData;

			key = keyCtor.Invoke(keyArgs);
		}

		// CreateSubKey opens the subkey if it exists or creates it, and returns it writable.
		return ((RegistryKey)key).CreateSubKey(
			new string(*(char* *)((byte *)bridge + 4140)));
	}

	/// <summary>
	/// Null is returned unchanged as zero. A non-null handle that no longer names a window also
	/// gives zero, and any other handle is returned as is.
	/// </summary>
	internal static unsafe IntPtr GetHandleOrNull(Bridge* bridge, HWND__* window) {
		if (window != null && IsWindow(window) == 0) {
			return IntPtr.Zero;
		}

		return (IntPtr)window;
	}

	/// <summary>
	/// Frees the download list handle and sets the holder to 0.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void FreeDownloadHandle(DownloadListHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();

		*(int *)holder = 0;
	}

	/// <summary>
	/// Frees the upload list handle and sets the holder to 0.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void FreeUploadHandle(UploadListHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();

		*(int *)holder = 0;
	}

	/// <summary>
	/// Frees the shared list handle and sets the holder to 0.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void FreeSharedHandle(SharedListHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;
		handle.Free();

		*(int *)holder = 0;
	}

	/// <summary>
	/// Allocates a normal handle with no target; SetCallbackTarget fills it in later.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe GcHandleHolder* AllocCallbackHandle(
		GcHandleHolder* holder) {
		IntPtr handlePtr = (IntPtr)GCHandle.Alloc(null);

		*(int *)holder = (int)handlePtr;

		return holder;
	}

	/// <summary>
	/// Allocates a new handle for the same target, so source and copy each own a separate handle
	/// and each must be freed.
	/// </summary>
	[SpecialName]
	internal static unsafe GcHandleHolder* CopyCallbackHandle(
		GcHandleHolder* holder, GcHandleHolder* source) {
		IntPtr sourcePtr = new IntPtr(*(int *)source);

		GCHandle sourceHandle = (GCHandle)sourcePtr;
		IntPtr handlePtr = (IntPtr)GCHandle.Alloc(sourceHandle.Target);

		*(int *)holder = (int)handlePtr;

		return holder;
	}

	/// <summary>
	/// Changes the target of the existing callback handle without allocating a new one.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe GcHandleHolder* SetCallbackTarget(
		GcHandleHolder* holder, PickerCallbackBridge callback) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;
		handle.Target = callback;

		return holder;
	}

	/// <summary>
	/// Reads the callback bridge back from the holder; the result is null when no target has been
	/// set.
	/// </summary>
	internal static unsafe PickerCallbackBridge GetCallbackOwner(
		GcHandleHolder* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;

		return (PickerCallbackBridge)handle.Target;
	}

	/// <summary>
	/// Allocates a normal handle with no target, ready for SetPickerTarget or CopyPickerHandle.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe PickerHandle* AllocPickerHandleEmpty(
		PickerHandle* holder) {
		IntPtr handlePtr = (IntPtr)GCHandle.Alloc(null);

		*(int *)holder = (int)handlePtr;

		return holder;
	}

	/// <summary>
	/// Changes the target of the existing picker handle without allocating a new one.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe PickerHandle* SetPickerTarget(PickerHandle* holder,
		Picker picker) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;
		handle.Target = picker;

		return holder;
	}

	/// <summary>
	/// Unlike CopyCallbackHandle, this allocates nothing: it retargets the handle the holder
	/// already owns. The holder must hold a live handle, for example from AllocPickerHandleEmpty.
	/// </summary>
	internal static unsafe PickerHandle* CopyPickerHandle(PickerHandle* holder,
		PickerHandle* source) {
		IntPtr sourcePtr = new IntPtr(*(int *)source);

		GCHandle sourceHandle = (GCHandle)sourcePtr;

		Picker picker = (Picker)sourceHandle.Target;

		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;
		handle.Target = picker;

		return holder;
	}

	/// <summary>
	/// Reads the picker from the holder's handle; the cast throws InvalidCastException if the
	/// target is some other type.
	/// </summary>
	internal static unsafe Picker GetPicker(PickerHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;

		return (Picker)handle.Target;
	}

	/// <summary>
	/// Same lookup as GetPicker.
	/// </summary>
	internal static unsafe Picker GetPickerFromHandle(PickerHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;

		return (Picker)handle.Target;
	}

	/// <summary>
	/// Reads the handle at offset 8 of the native download wrapper.
	/// </summary>
	internal static unsafe DownloadList GetDownloadListFromNative(
		DownloadListNative* list) {
		IntPtr handlePtr = new IntPtr(*(int *)((byte *)list + 8));

		GCHandle handle = (GCHandle)handlePtr;

		return (DownloadList)handle.Target;
	}

	/// <summary>
	/// Replaces the target of the existing handle at offset 8; no handle is allocated.
	/// </summary>
	internal static unsafe void SetDownloadListOnNative(DownloadListNative* list,
		DownloadList value) {
		IntPtr handlePtr = new IntPtr(*(int *)((byte *)list + 8));

		GCHandle handle = (GCHandle)handlePtr;
		handle.Target = value;
	}

	/// <summary>
	/// Reads the handle at offset 8 of the native upload wrapper.
	/// </summary>
	internal static unsafe UploadList GetUploadListFromNative(
		UploadListNative* list) {
		IntPtr handlePtr = new IntPtr(*(int *)((byte *)list + 8));

		GCHandle handle = (GCHandle)handlePtr;

		return (UploadList)handle.Target;
	}

	/// <summary>
	/// The shared wrapper keeps its handle at offset 4, not 8.
	/// </summary>
	internal static unsafe void SetSharedListOnNative(SharedListNative* list,
		SharedList value) {
		IntPtr handlePtr = new IntPtr(*(int *)((byte *)list + 4));

		GCHandle handle = (GCHandle)handlePtr;
		handle.Target = value;
	}

	/// <summary>
	/// Allocates a normal handle that keeps the list alive until FreeDownloadHandle runs.
	/// </summary>
	internal static unsafe DownloadListHandle* AllocDownloadHandle(
		DownloadListHandle* holder, DownloadList list) {
		IntPtr handlePtr = (IntPtr)GCHandle.Alloc(list);

		*(int *)holder = (int)handlePtr;

		return holder;
	}

	/// <summary>
	/// Changes the target of the existing download handle without allocating a new one.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe DownloadListHandle* SetDownloadHandleTarget(
		DownloadListHandle* holder, DownloadList list) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;
		handle.Target = list;

		return holder;
	}

	/// <summary>
	/// Reads the download list from the holder's handle.
	/// </summary>
	internal static unsafe DownloadList GetDownloadHandleTarget(
		DownloadListHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;

		return (DownloadList)handle.Target;
	}

	/// <summary>
	/// Same lookup as GetDownloadHandleTarget.
	/// </summary>
	internal static unsafe DownloadList GetDownloadHandleValue(
		DownloadListHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;

		return (DownloadList)handle.Target;
	}

	/// <summary>
	/// Allocates a normal handle that keeps the list alive until FreeUploadHandle runs.
	/// </summary>
	internal static unsafe UploadListHandle* AllocUploadHandle(
		UploadListHandle* holder, UploadList list) {
		IntPtr handlePtr = (IntPtr)GCHandle.Alloc(list);

		*(int *)holder = (int)handlePtr;

		return holder;
	}

	/// <summary>
	/// Reads the upload list from the holder's handle.
	/// </summary>
	internal static unsafe UploadList GetUploadHandleTarget(
		UploadListHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;

		return (UploadList)handle.Target;
	}

	/// <summary>
	/// Same lookup as GetUploadHandleTarget.
	/// </summary>
	internal static unsafe UploadList GetUploadHandleValue(
		UploadListHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;

		return (UploadList)handle.Target;
	}

	/// <summary>
	/// Allocates a normal handle that keeps the list alive until FreeSharedHandle runs.
	/// </summary>
	internal static unsafe SharedListHandle* AllocSharedHandle(
		SharedListHandle* holder, SharedList list) {
		IntPtr handlePtr = (IntPtr)GCHandle.Alloc(list);

		*(int *)holder = (int)handlePtr;

		return holder;
	}

	/// <summary>
	/// Changes the target of the existing shared handle without allocating a new one.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe SharedListHandle* SetSharedHandleTarget(
		SharedListHandle* holder, SharedList list) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;
		handle.Target = list;

		return holder;
	}

	/// <summary>
	/// Reads the shared list from the holder's handle.
	/// </summary>
	internal static unsafe SharedList GetSharedHandleTarget(
		SharedListHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;

		return (SharedList)handle.Target;
	}

	/// <summary>
	/// Same lookup as GetSharedHandleTarget.
	/// </summary>
	internal static unsafe SharedList GetSharedHandleValue(
		SharedListHandle* holder) {
		IntPtr handlePtr = new IntPtr(*(int *)holder);

		GCHandle handle = (GCHandle)handlePtr;

		return (SharedList)handle.Target;
	}

	/// <summary>
	/// Fills the eight 16-bit SYSTEMTIME fields in Win32 order: year, month, day of week, day,
	/// hour, minute, second, millisecond. DayOfWeek counts from Sunday as 0, as SYSTEMTIME does. No
	/// time zone conversion happens, so 14:05:09.250 writes 14, 5, 9 and 250 at offsets 8, 10, 12
	/// and 14.
	/// </summary>
	internal static unsafe void WriteSystemTime(SYSTEMTIME* target, DateTime time) {
		*(short *)target = (short)time.Year;
		*(short *)((byte *)target + 2) = (short)time.Month;
		*(short *)((byte *)target + 4) = (short)time.DayOfWeek;
		*(short *)((byte *)target + 6) = (short)time.Day;
		*(short *)((byte *)target + 8) = (short)time.Hour;
		*(short *)((byte *)target + 10) = (short)time.Minute;
		*(short *)((byte *)target + 12) = (short)time.Second;
		*(short *)((byte *)target + 14) = (short)time.Millisecond;
	}
}
