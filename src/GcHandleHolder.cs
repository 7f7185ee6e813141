using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size=4)]
unsafe internal struct GcHandleHolder {
    public static void CopyHandle(GcHandleHolder* target, GcHandleHolder* source) {
        GCHandle gch1 = (GCHandle)new System.IntPtr(*(int*)source);
        IntPtr pointer2 = (IntPtr)GCHandle.Alloc(gch1.Target);
        *(int*)target = pointer2.ToInt32();
    }

    public static void ReleaseHandle(GcHandleHolder* holder) {
        GCHandle gch = (GCHandle)new System.IntPtr(*(int*)holder);
        gch.Free();
        *(int*)holder = 0;
    }
}
