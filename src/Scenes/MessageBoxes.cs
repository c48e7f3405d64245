/*
 * Builds the prefabs that are loaded by resource path rather than as scenes: each method returns a
 * new, detached GameObject. Only the notice carries a MessageBox script. The confirm box has the
 * same TitleText and ContentText plus a CancelButton, and that button is how the player tells a
 * question from a notice. No button gets an action here.
 */
using UnityEngine;
using static Layout;

/// <summary>The prefabs MessageBox loads: the notice, the question, the wait panel (with its spinner) and the total panel.</summary>
public static class MessageBoxes
{
    [Builds("Prefabs/MessageBox")]
    static GameObject Notice()
    {
        var box = new GameObject("MessageBox");
        box.AddComponent<MessageBox>();
        Label(box, "TitleText");
        Label(box, "ContentText");
        Button(box, "SureButton", null, "确定");
        return box;
    }

    [Builds("Prefabs/ConfirmBox")]
    static GameObject Question()
    {
        var box = new GameObject("ConfirmBox");
        Label(box, "TitleText");
        Label(box, "ContentText");
        Button(box, "SureButton", null, "确定");
        Button(box, "CancelButton", null, "取消");
        return box;
    }

    [Builds("Prefabs/MessageShowWait")]
    static GameObject Wait()
    {
        var box = new GameObject("MessageShowWait");
        Label(box, "Text", "请稍候……");
        Add<Loading>(box, "Loading");
        return box;
    }

    [Builds("Prefabs/MessageTotal")]
    static GameObject Total()
    {
        var box = new GameObject("MessageTotal");
        Show(box, "message");
        return box;
    }
}
