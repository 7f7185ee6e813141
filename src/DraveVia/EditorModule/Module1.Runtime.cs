/*
 * Starts and ends the module and holds the state its native half shares. The static constructor
 * resets the runtime slots, then loads through a LoadContext that is freed even if loading throws.
 * Exit callbacks run encoded callback lists backwards. CopyString writes text such as error
 * messages into native buffers. CreateBridge builds the block every host call takes, and
 * FreeBridge ends it.
 */
using CloudStoragePicker;
using System;
using System.Runtime.InteropServices;

// The members of Module1 that the C++ runtime and the bridge's native half
// hold in a mixed-mode image: the runtime's state and start-up steps, the
// error report, the copy helper, the native lists' constructors and the
// bridge's own start and end.
internal partial class Module1 {
	internal static uint nativeDllMainReason = uint.MaxValue;

	internal static uint nativeVcclritReason = uint.MaxValue;

	internal static bool initializedPerProcess;

	internal static bool initializedNativeFromCctor;

	internal static bool initializedNative;

	internal static bool entered;

	internal static int nativeStartupState;

	/// <summary>
	/// The tests see 1 after start-up, and OnUnloadEvent lowers it to 0, where a second call leaves
	/// it.
	/// </summary>
	internal static int domainCount;

	/// <summary>
	/// Encoded begin and one-past-end pointers of the app-domain exit list. AppDomainExitCallback
	/// runs the list only while auxBufferSize is nonzero.
	/// </summary>
	internal static unsafe delegate*<void>* auxBufferPtr;

	internal static unsafe delegate*<void>* auxBufferPtrCopy;

	internal static uint auxBufferSize;

	static unsafe Module1() {
		ResetInitialized();
		ResetUninitialized();
		ResetIsDefaultDomain();
		ResetSlotK();
		ResetSlotF();
		ResetSlotN();
		ResetSlotA();

		LoadContext context;

		try {
			LoadModule(CreateLoadContext(&context));
		} finally {
			FreeLoadContext(&context);
		}
	}

	internal static bool HasPerProcess() {
		return false;
	}

	internal static bool HasNative() {
		return false;
	}

	internal static unsafe void InitializeInDefaultDomain() {
		KeepAliveStub(null);
	}

	internal static unsafe void InitializeModule(LoadContext* context) {
		isDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();

		if (isDefaultDomain) {
			entered = true;
		}

		if (NeedsDefaultDomainInit()) {
			InitDefaultDomain(context);
		}

		initialized = 1;

		RegisterUnloadEvents(context);
	}

	internal static unsafe void UninitializeDefaultDomain() {
		if (IsEntered()) {
			ResetDomainState(null);
		}
	}

	internal static void AppDomainExitCallback() {
		if (auxBufferSize != 0) {
			RunAppDomainExitList();
		}
	}

	internal static void ProcessExitCallback() {
		if (bufferSize != 0) {
			RunProcessExitList();
		}
	}

	/* Mono cannot compile a method that names these fields' type, so
	   only these read them, and only once the list exists */
	internal static unsafe void RunAppDomainExitList() {
		// The fields are cleared after the run, so a later exit callback finds size 0 and does
		// nothing.
		RunExitList(auxBufferPtr, auxBufferPtrCopy);

		auxBufferPtr = null;
		auxBufferPtrCopy = null;
		auxBufferSize = 0;
	}

	internal static unsafe void RunProcessExitList() {
		RunExitList(bufferPtr, bufferPtrCopy);

		bufferPtr = null;
		bufferPtrCopy = null;
		bufferSize = 0;
	}

	/// <summary>
	/// The bounds and each entry are decoded before use, and the walk goes from the end down, so
	/// entries a, b, c run as c, b, a. Null entries are skipped, and an empty list runs nothing but
	/// still frees its array.
	/// </summary>
	internal static unsafe void RunExitList(delegate*<void>* begin,
		delegate*<void>* end) {
		delegate*<void>* first = (delegate*<void>*)_decode_pointer(begin);
		delegate*<void>* last = (delegate*<void>*)_decode_pointer(end);

		while (--last >= first) {
			delegate*<void> callback = (delegate*<void>)_decode_pointer(*last);

			if (callback != null) {
				callback();
			}
		}

		Marshal.FreeHGlobal((IntPtr)first);
	}

	internal static unsafe void SetLockObject(object value) {
		// The normal GCHandle keeps the object alive, with only its raw pointer in handleSlot,
		// until FreeLockObject frees it.
		IntPtr handlePtr = (IntPtr)GCHandle.Alloc(value);

		handleSlot = (void *)handlePtr;
	}

	internal static unsafe object GetLockObject() {
		if (handleSlot == null) {
			return null;
		}

		return GCHandle.FromIntPtr(new IntPtr(handleSlot)).Target;
	}

	internal static unsafe void FreeLockObject() {
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(handleSlot));
		handle.Free();

		handleSlot = null;
	}

	internal static unsafe void ReportError(Bridge* bridge, Exception error) {
		// The message is cut to 2047 chars plus the terminator. uint.MaxValue sets no count limit.
		CopyString((char *)((byte *)bridge + 8), 2048, error.Message,
			uint.MaxValue);
	}

	internal static unsafe void CopyString(char* buffer, uint size,
		string text, uint count) {
		if (buffer == null || size == 0) {
			return;
		}

		if (text == null) {
			text = "";
		}

		// Takes the smallest of text length, size - 1 and count. Size 0 returned above, so size -
		// 1 cannot wrap. Example: size 6 with "Cloud Storage" writes "Cloud" and '\0'.
		uint length = Math.Min((uint)text.Length, Math.Min(size - 1, count));

		for (int index = 0; index < length; index++) {
			buffer[index] = text[index];
		}

		buffer[length] = '\0';
	}

	internal static unsafe DownloadListNative* ConstructDownloadList(
		DownloadListNative* list, Picker picker) {
		// The caller supplies the block, the handle to the new list goes at offset 8, and the same
		// pointer comes back.
		AllocDownloadHandle((DownloadListHandle*)((byte *)list + 8),
			new DownloadList(picker));

		return list;
	}

	internal static unsafe UploadListNative* ConstructUploadList(
		UploadListNative* list, Picker picker) {
		AllocUploadHandle((UploadListHandle*)((byte *)list + 8),
			new UploadList(picker));

		return list;
	}

	internal static unsafe SharedListNative* ConstructSharedList(
		SharedListNative* list, Picker picker) {
		AllocSharedHandle((SharedListHandle*)((byte *)list + 4),
			new SharedList(picker));

		return list;
	}

	internal static unsafe Bridge* CreateBridge(int rootKey, char* keyPath) {
		// By offset: the error text starts empty at 8, root key at 4136, the caller's key path
		// pointer at 4140, and handles to a new PickerCallbackBridge at 4148 and a new Picker at
		// 4152.
		Bridge* bridge = (Bridge*)OperatorNew(4156);

		*(char *)((byte *)bridge + 8) = '\0';
		*(int *)((byte *)bridge + 4136) = rootKey;
		*(char* *)((byte *)bridge + 4140) = keyPath;

		SetCallbackTarget(
			AllocCallbackHandle((GcHandleHolder*)((byte *)bridge + 4148)),
			new PickerCallbackBridge());

		AllocPickerHandle((PickerHandle*)((byte *)bridge + 4152), new Picker());

		return bridge;
	}

	internal static unsafe void FreeBridge(Bridge* bridge) {
		// The handles live inside the block, so they are freed before OperatorDelete. The key path
		// stays the caller's to free.
		FreeCallbackHandle((GcHandleHolder*)((byte *)bridge + 4148));
		FreePickerHandle((PickerHandle*)((byte *)bridge + 4152));

		OperatorDelete(bridge);
	}
}
