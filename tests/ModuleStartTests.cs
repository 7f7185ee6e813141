/*
 * Checks the module's start-up count, unload and nested load scopes, whose lock object lives until
 * the outermost scope exits.
 */
using System;
using System.Runtime.CompilerServices;
using Xunit;

// The C++ runtime's start and end of the module, and its lock scope.
public class ModuleStartTests {
    [Fact]
    public void ModuleCountsOnceInUseAndUnloadsOnce() {
        Assert.Equal(1, Module1.domainCount);
        Assert.Equal(1, Module1.initialized);

        Module1.OnUnloadEvent(null, EventArgs.Empty);
        Assert.Equal(0, Module1.domainCount);

        // A second unload leaves the count at 0.
        Module1.OnUnloadEvent(null, EventArgs.Empty);
        Assert.Equal(0, Module1.domainCount);
    }

    [Fact]
    public void LoadScopesNestAndTheLastOneReleasesTheLock() {
        WeakReference lockObject = EnterTwiceAndExitOnce();
        GC.Collect();
        Assert.True(lockObject.IsAlive);

        Module1.ExitLoadScope();
        Assert.Null(Module1.GetLockObject());
        GC.Collect();
        Assert.False(lockObject.IsAlive);
    }

    /// <summary>
    /// Kept out of line so no local reference holds the lock object when the caller collects.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static WeakReference EnterTwiceAndExitOnce() {
        Module1.EnterLoadScope();
        WeakReference lockObject =
            new WeakReference(Assert.IsType<object>(Module1.GetLockObject()));

        Module1.EnterLoadScope();
        // The inner exit keeps the same lock object.
        Module1.ExitLoadScope();
        Assert.Same(lockObject.Target, Module1.GetLockObject());

        return lockObject;
    }
}
