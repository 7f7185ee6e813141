using System.Runtime.InteropServices;

// The native blocks and handles that Module1 reaches through pointers, at the
// sizes its literal offsets give.
[StructLayout(LayoutKind.Sequential, Size=4156)]
internal struct byk {
}

[StructLayout(LayoutKind.Sequential, Size=16)]
internal struct by6 {
}

[StructLayout(LayoutKind.Sequential, Size=12)]
internal struct DownloadListNative {
}

[StructLayout(LayoutKind.Sequential, Size=12)]
internal struct UploadListNative {
}

[StructLayout(LayoutKind.Sequential, Size=8)]
internal struct SharedListNative {
}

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

internal enum bwv {
}

internal class bsj {
    internal enum a {
    }
}

internal class bsu {
}

internal struct bsv {
}

internal struct bxd {
}

internal struct bsd {
}

internal struct bxp {
}

internal struct br5 {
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

internal struct bw3 {
}

internal struct bsb {
}

internal struct bw5 {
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

internal struct bxo {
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
