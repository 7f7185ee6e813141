/*
 * xUnit makes a new instance for each test, so each test gets its own bridge, which Dispose frees.
 * The helpers read the error text at offset 8 and copy user info through 64-char buffers. Several
 * tests clear a handle's target to drive a call down its failure path.
 */
using CloudStoragePicker;
using Microsoft.Win32;
using System;
using System.Runtime.CompilerServices;
using Xunit;

// What the host asks of the bridge, each through a bridge that CreateBridge
// makes.
public unsafe class BridgeTests : IDisposable {
    /// <summary>
    /// A null key path is only stored, and no test here reads it.
    /// </summary>
    private readonly Bridge* bridge = Module1.CreateBridge((int)RegistryHive.CurrentUser, null);

    public void Dispose() {
        Module1.FreeBridge(bridge);
    }

    private string ErrorText {
        get { return new string((char*)((byte*)bridge + 8)); }
    }

    private bool GetUserInfo(out string user, out string detail) {
        char* userBuffer = stackalloc char[64];
        char* detailBuffer = stackalloc char[64];
        bool result = Module1.GetUserInfo(bridge, userBuffer, 64, detailBuffer, 64);
        user = new string(userBuffer);
        detail = new string(detailBuffer);
        return result;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DescriptionGivesItsSizeThenItsTextCutToTheBuffer(bool isShort) {
        delegate*<Bridge*, bwk, char*, int*, int> describe = isShort
            ? &Module1.GetShortDescription : &Module1.GetLongDescription;
        string text = isShort ? new Picker().ShortDesc : new Picker().LongDesc;

        int length = 0;
        // A null buffer copies nothing, returns 0 and sets the size to the text length plus one.
        Assert.Equal(0, describe(bridge, default(bwk), null, &length));
        Assert.Equal(text.Length + 1, length);

        char* buffer = stackalloc char[length];
        Assert.Equal(text.Length, describe(bridge, default(bwk), buffer, &length));
        Assert.Equal(text, new string(buffer));

        int shortLength = 6;
        // The seventh char is a sentinel. Told 6, the call writes five letters and the terminator
        // and leaves 'x' at index 6.
        char* shortBuffer = stackalloc char[7];
        shortBuffer[6] = 'x';
        describe(bridge, default(bwk), shortBuffer, &shortLength);
        Assert.Equal(text.Substring(0, 5), new string(shortBuffer));
        Assert.Equal('x', shortBuffer[6]);
    }

    [Fact]
    public void DescriptionOfAnEmptyPickerHandleFailsWithTheErrorInTheBridge() {
        // With no Picker behind the handle, the call returns -1 and the exception message lands in
        // the bridge's error text.
        Module1.SetPickerTarget((PickerHandle*)((byte*)bridge + 4152), null);
        int length = 0;

        Assert.Equal(-1, Module1.GetShortDescription(bridge, default(bwk), null, &length));
        Assert.StartsWith("Object reference not set", ErrorText);
    }

    [Theory]
    [InlineData(2, "<MAIL_HOST_APP_ID>")]
    [InlineData(1, "<HOST_APP_ID>")]
    public void HostKindChoosesTheAppId(int hostKind, string appId) {
        Module1.SetHostAppId(bridge, (HostKind)hostKind);

        Assert.True(GetUserInfo(out string user, out string detail));
        Assert.Equal(appId, detail);
    }

    [Fact]
    public void UserInfoEndsWithLogoutOfTheSignedInAccountOnly() {
        Module1.SetHostAppId(bridge, (HostKind)2);
        Assert.True(GetUserInfo(out string user, out string detail));
        Assert.Equal(Environment.UserName, user);
        Assert.Equal("<MAIL_HOST_APP_ID>", detail);

        // Naming an account that is not signed in fails and keeps the user signed in, so only
        // null, or the signed-in name, logs out.
        fixed (char* other = "not-" + user) {
            Assert.False(Module1.Logout(bridge, other));
        }
        Assert.True(GetUserInfo(out user, out detail));

        Assert.True(Module1.Logout(bridge, null));
        Assert.False(GetUserInfo(out user, out detail));
        Assert.Contains("signed in", ErrorText);
    }

    [Fact]
    public void ListsHoldAManagedListOfTheirKindUntilFreed() {
        WeakReference[] lists = CreateAndFreeLists();

        // Collecting, finishing finalizers and collecting again clears anything that finalization
        // kept reachable.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();

        Assert.All(lists, list => Assert.False(list.IsAlive));
    }

    /// <summary>
    /// In a separate frame, the list references die when this method returns, before the caller
    /// collects.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private WeakReference[] CreateAndFreeLists() {
        DownloadListNative* downloads = Module1.CreateDownloadList(bridge);
        UploadListNative* uploads = Module1.CreateUploadList(bridge);
        SharedListNative* shared = Module1.CreateSharedList(bridge);

        WeakReference[] lists = {
            new WeakReference(Assert.IsType<DownloadList>(
                Module1.GetDownloadListFromNative(downloads))),
            new WeakReference(Assert.IsType<UploadList>(
                Module1.GetUploadListFromNative(uploads))),
            new WeakReference(Assert.IsType<SharedList>(
                Module1.GetSharedHandleTarget((SharedListHandle*)((byte*)shared + 4)))),
        };

        Assert.True(Module1.FreeDownloadList(downloads, 1) == downloads);
        Assert.True(Module1.FreeUploadList(uploads, 1) == uploads);
        Assert.True(Module1.FreeSharedList(shared, 1) == shared);

        return lists;
    }

    [Fact]
    public void DownloadRequestNeedsTheCallbackBridge() {
        DownloadRequest request;
        Assert.True(Module1.RunDownloadRequest(bridge, &request));

        // Without the callback object behind the handle, the request fails.
        Module1.SetCallbackTarget((GcHandleHolder*)((byte*)bridge + 4148), null);
        Assert.False(Module1.RunDownloadRequest(bridge, &request));
    }

    [Fact]
    public void NoWindowGivesZero() {
        Assert.Equal(IntPtr.Zero, Module1.GetHandleOrNull(bridge, null));
    }

    [Fact]
    public void SystemTimeHoldsTheEightFields() {
        short* time = stackalloc short[8];

        // 29 February 2024 is a Thursday, so day of week is 4.
        Module1.WriteSystemTime((SYSTEMTIME*)time,
            new DateTime(2024, 2, 29, 13, 5, 7, 250));

        Assert.Equal(new short[] { 2024, 2, 4, 29, 13, 5, 7, 250 },
            new[] { time[0], time[1], time[2], time[3], time[4], time[5], time[6], time[7] });
    }

    [Fact]
    public void SemicolonListDropsEmptyItems() {
        fixed (char* list = "doc;;pdf;") {
            Assert.Equal(new[] { "doc", "pdf" }, Module1.SplitSemicolonList(list));
        }
        Assert.Null(Module1.SplitSemicolonList(null));
    }
}
