/*
 * Keeps a GCHandle as a 4-byte int in native memory; copying gives each holder its own handle to
 * the same object, so each holder is released separately.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size=4)]
unsafe internal struct GcHandleHolder {
    public static void CopyHandle(GcHandleHolder* target, GcHandleHolder* source) {
        GCHandle sourceHandle = (GCHandle)new System.IntPtr(*(int*)source);
        // A second handle is allocated, not the source value reused.
        IntPtr handlePtr = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)target = handlePtr.ToInt32();
    }

    public static void ReleaseHandle(GcHandleHolder* holder) {
        GCHandle gch = (GCHandle)new System.IntPtr(*(int*)holder);
        gch.Free();
        *(int*)holder = 0;
    }
}
