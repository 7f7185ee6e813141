/*
 * Declares the native blocks by size alone, so stackalloc and Module1's byte offsets agree with
 * them. The rest declare no members and appear only as pointer and parameter types.
 */
using System.Runtime.InteropServices;

// The native blocks and handles that Module1 reaches through pointers, at the
// sizes its literal offsets give.
[StructLayout(LayoutKind.Sequential, Size=4156)]
internal struct Bridge {
}

/// <summary>
/// 16 bytes, read back by the host and tests as eight shorts.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=16)]
internal struct SYSTEMTIME {
}

/// <summary>
/// Twelve bytes, with the handle to the managed list at offset 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=12)]
internal struct DownloadListNative {
}

[StructLayout(LayoutKind.Sequential, Size=12)]
internal struct UploadListNative {
}

/// <summary>
/// Eight bytes, so its handle sits at offset 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=8)]
internal struct SharedListNative {
}

/// <summary>
/// A four-byte handle at 4152 ends exactly at the bridge's 4156 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=4)]
internal struct PickerHandle {
}

[StructLayout(LayoutKind.Sequential, Size=4)]
internal struct DownloadListHandle {
}

[StructLayout(LayoutKind.Sequential, Size=4)]
internal struct UploadListHandle {
}

[StructLayout(LayoutKind.Sequential, Size=4)]
internal struct SharedListHandle {
}

[StructLayout(LayoutKind.Sequential, Size=4)]
internal struct MessageHandle {
}

[StructLayout(LayoutKind.Sequential, Size=4)]
internal struct LoadContext {
}

internal enum bwk {
}

internal enum bwl {
}

internal enum bwm {
}

internal enum bwn {
}

internal enum bwo {
}

internal enum bwp {
}

internal enum bwq {
}

internal enum bsx {
}

internal enum HostKind {
}

internal class Progress {
    internal enum State {
    }
}

internal class ThisModule {
}

internal struct bsv {
}

internal struct bxd {
}

internal struct HWND__ {
}

internal struct bxp {
}

internal struct bxa {
}

internal struct bxb {
}

internal struct bxc {
}

internal struct bwu {
}

internal struct bw2 {
}

internal struct HBITMAP__ {
}

internal struct HINSTANCE__ {
}

internal struct DownloadRequest {
}

internal struct bxe {
}

internal struct bxf {
}

internal struct bxg {
}

internal struct bxh {
}

internal struct bxi {
}

internal struct HKEY__ {
}

internal struct bza {
}

internal struct bzb {
}

internal struct bzi {
}

internal struct bzj {
}

internal struct bzk {
}

internal struct bwz {
}
