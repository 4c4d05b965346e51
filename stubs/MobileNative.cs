// Stand-in for the mobile native popups plugin. Not the device's dialogs: each dialog is an engine
// object with a title, a message and its buttons, so the host's clicks answer it.
using System;
using UnityEngine;
using UnityEngine.UI;

public enum MNDialogResult { RATED, REMIND, DECLINED }

public class MobileNativeMessage
{
    public MobileNativeMessage(string title, string message)
    {
        NativeDialog.Show(title, message, ("Ok", null));
    }
}

public class MobileNativeRateUs
{
    readonly string title, message;
    string appleId, androidAppUrl;
    public event Action<MNDialogResult> OnComplete;

    public MobileNativeRateUs(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    public void SetAppleId(string id) => appleId = id;
    public void SetAndroidAppUrl(string url) => androidAppUrl = url;

    public void Start()
    {
        // Rate only logs the Android store address, unlike the plugin, which opens the store page;
        // the Apple id is stored but never read here.
        NativeDialog.Show(title, message,
            ("Rate", () => { Debug.Log("store page: " + androidAppUrl); OnComplete?.Invoke(MNDialogResult.RATED); }),
            ("Remind", () => OnComplete?.Invoke(MNDialogResult.REMIND)),
            ("Decline", () => OnComplete?.Invoke(MNDialogResult.DECLINED)));
    }
}

static class NativeDialog
{
    internal static void Show(string title, string message, params (string label, Action action)[] buttons)
    {
        var dialog = new GameObject("Dialog");
        Add<Text>(dialog, "Title").text = title;
        Add<Text>(dialog, "Message").text = message;
        foreach (var (label, action) in buttons)
            Add<Button>(dialog, label).onClick.AddListener(() => { UnityEngine.Object.Destroy(dialog); action?.Invoke(); });
    }

    static T Add<T>(GameObject dialog, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.parent = dialog.transform;
        return child.AddComponent<T>();
    }
}
