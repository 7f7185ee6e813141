// The host's part, as the native editor plays it: creates the bridge and
// calls each of its functions once, printing what comes back.
// Usage: Host.exe <host-kind> <semicolon-list> <date-time>
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Runtime.InteropServices;

unsafe internal static class Program {
    private static void Main(string[] args) {
        // CreateBridge stores this pointer in the bridge without copying the text, so the
        // unmanaged string is freed only after FreeBridge, at the end of Main.
        char* keyPath = (char*)Marshal.StringToHGlobalUni(@"Software\DraveVia\Host");
        Bridge* bridge = Module1.CreateBridge((int)RegistryHive.CurrentUser, keyPath);

        PrintDescription("short", bridge, &Module1.GetShortDescription);
        PrintDescription("long", bridge, &Module1.GetLongDescription);

        // Six chars hold five letters and the terminator, so this prints "Cloud" from "Cloud
        // Storage".
        int cutLength = 6;
        char* cut = stackalloc char[cutLength];
        Module1.GetShortDescription(bridge, default(bwk), cut, &cutLength);
        Console.WriteLine("short description in 6 chars: " + new string(cut));

        // args[0] must parse as an int. Kinds 1 and 2 each choose their own app id, which
        // PrintUserInfo then shows as the detail.
        Module1.SetHostAppId(bridge, (HostKind)int.Parse(args[0]));
        Console.WriteLine("SetHostAppId: host kind " + args[0]);
        PrintUserInfo(bridge);

        DownloadListNative* downloads = Module1.CreateDownloadList(bridge);
        Console.WriteLine("CreateDownloadList: " + Module1.GetDownloadListFromNative(downloads));
        // Freeing the native list also lets its managed list be collected.
        Module1.FreeDownloadList(downloads, 1);

        UploadListNative* uploads = Module1.CreateUploadList(bridge);
        Console.WriteLine("CreateUploadList: " + Module1.GetUploadListFromNative(uploads));
        Module1.FreeUploadList(uploads, 1);

        SharedListNative* shared = Module1.CreateSharedList(bridge);
        // The shared list keeps its handle at offset 4, not 8 as the other two lists do.
        Console.WriteLine("CreateSharedList: " +
            Module1.GetSharedHandleTarget((SharedListHandle*)((byte*)shared + 4)));
        Module1.FreeSharedList(shared, 1);

        DownloadRequest request;
        Console.WriteLine("RunDownloadRequest: " + Module1.RunDownloadRequest(bridge, &request));
        Console.WriteLine("GetHandleOrNull(no window): " + Module1.GetHandleOrNull(bridge, null));

        // Eight shorts fill the 16-byte SYSTEMTIME, with day of week third, between month and day.
        short* time = stackalloc short[8];
        Module1.WriteSystemTime((SYSTEMTIME*)time,
            DateTime.Parse(args[2], CultureInfo.InvariantCulture));
        Console.WriteLine("WriteSystemTime: year {0}, month {1}, day of week {2}, day {3}, " +
            "hour {4}, minute {5}, second {6}, milliseconds {7}",
            time[0], time[1], time[2], time[3], time[4], time[5], time[6], time[7]);

        // Pinning hands over the string's own chars, which .NET keeps null-terminated. Empty
        // items, as in "doc;;pdf;", come back dropped.
        fixed (char* list = args[1]) {
            Console.WriteLine("SplitSemicolonList: [" +
                string.Join(", ", Module1.SplitSemicolonList(list)) + "]");
        }

        try {
            Console.WriteLine("OpenRegistryKey: " + Module1.OpenRegistryKey(bridge).Name);
        } catch (Exception error) {
            // GetBaseException gives the innermost exception, so the printed type and message are
            // the underlying failure rather than a wrapper.
            error = error.GetBaseException();
            Console.WriteLine("OpenRegistryKey: " + error.GetType().Name + ": " + error.Message);
        }

        // Logout with null signs out whoever is signed in, so the next PrintUserInfo takes its
        // failure branch.
        Console.WriteLine("Logout(null): " + Module1.Logout(bridge, null));
        PrintUserInfo(bridge);

        Module1.FreeBridge(bridge);
        Marshal.FreeHGlobal((IntPtr)keyPath);
        Console.WriteLine("FreeBridge: done");
    }

    /// <summary>
    /// Calls describe twice. With a null buffer it only stores the size, the text length plus one
    /// for the terminator. Then it copies into a buffer of that size and returns the chars copied:
    /// for "Cloud Storage" that is size 14, copied 13.
    /// </summary>
    private static void PrintDescription(string name, Bridge* bridge,
        delegate*<Bridge*, bwk, char*, int*, int> describe) {
        int length = 0;
        describe(bridge, default(bwk), null, &length);

        char* buffer = stackalloc char[length];
        int result = describe(bridge, default(bwk), buffer, &length);
        Console.WriteLine("{0} description: size {1}, copied {2}: {3}",
            name, length, result, new string(buffer));
    }

    private static void PrintUserInfo(Bridge* bridge) {
        char* user = stackalloc char[64];
        char* detail = stackalloc char[64];

        if (Module1.GetUserInfo(bridge, user, 64, detail, 64)) {
            Console.WriteLine("GetUserInfo: True, user {0}, detail {1}",
                new string(user), new string(detail));
        } else {
            // The error text at offset 8 holds the exception message that ReportError copied
            // there.
            Console.WriteLine("GetUserInfo: False, error text: " +
                new string((char*)((byte*)bridge + 8)));
        }
    }
}
