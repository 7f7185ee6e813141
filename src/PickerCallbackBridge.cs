/*
 * Implements the picker callback while holding a native pointer, which stays null until
 * SetNativeTarget runs, and a flag that only MarkDone sets.
 */
using CloudStoragePicker;

internal class PickerCallbackBridge : IPickerCallback {
    private unsafe bwz *nativeTarget;
    private bool done;

    unsafe public PickerCallbackBridge() {
        nativeTarget = null;
        done = false;
    }
    
    unsafe public void SetNativeTarget(bwz* target) {
        nativeTarget = target;
    }

    unsafe public void ClearNativeTarget() {
        nativeTarget = null;
    }

    public void MarkDone() {
        done = true;
    }
}
