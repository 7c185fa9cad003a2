/*
 * Drives the dialog behind InfoWindowsCtrl.AddInfo, with Host.Dialog finding the dialog under a
 * canvas and an Answers component recording what it receives as the message target. The tests
 * check that a new AddInfo replaces the open dialog and how the new one is placed and filled. They
 * also check which of the ok, yes and no buttons show, and which answer each button sends before
 * the dialog closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogTests {
    /// <summary>
    /// Replaced on every Scene call, so each test records into a fresh Answers.
    /// </summary>
    static Answers target;

    static Transform Scene() {
        var canvas = Host.Canvas();
        target = Host.Make("Target").AddComponent<Answers>();
        return canvas;
    }

    static void Click(GameObject button) { button.GetComponent<Button>().onClick.Invoke(); }

    [Fact]
    public void ShowsOneDialogAtATime() {
        var canvas = Scene();
        InfoWindowsCtrl.AddInfo(target.gameObject, "Buy the car?", "Yes", false, "No");
        var first = Host.Dialog(canvas);
        // A no-function with a false flag shows yes and no and hides ok with a zero x scale.
        Assert.Equal(new[] { 0f, 1f, 1f }, new[] { first.ok.transform.localScale.x, first.yes.transform.localScale.x, first.no.transform.localScale.x });
        InfoWindowsCtrl.AddInfo(target.gameObject, "Not enough coins", "Yes", true);
        var tip = Host.Dialog(canvas);
        // Unity's == treats a destroyed object as null: the first dialog is gone and the tip is
        // the canvas's only child.
        Assert.True(first == null);
        Assert.Equal(1, canvas.childCount);
        Assert.Same(canvas, tip.transform.parent);
        Assert.Equal(Vector3.one, tip.transform.localScale);
        Assert.Equal(Vector2.zero, ((RectTransform)tip.transform).anchoredPosition);
        Assert.Equal("Not enough coins", tip.info.text);
        Assert.Same(tip.transform.FindChild("Info").GetComponent<Text>(), tip.info);
        Assert.Same(target.gameObject, tip.messTarget);
        Assert.Equal("Yes", tip.messFunction);
        Assert.Equal("", tip.noFunction);
        // The true flag flips the layout, showing ok alone.
        Assert.Equal(new[] { 1f, 0f, 0f }, new[] { tip.ok.transform.localScale.x, tip.yes.transform.localScale.x, tip.no.transform.localScale.x });
    }

    [Fact]
    public void AnswersReachTheTargetAndCloseTheDialog() {
        var canvas = Scene();
        InfoWindowsCtrl.AddInfo(target.gameObject, "Quit?", "Yes", false, "No");
        Click(Host.Dialog(canvas).yes);
        Assert.Null(Host.Dialog(canvas));
        InfoWindowsCtrl.AddInfo(target.gameObject, "Quit?", "Yes", false, "No");
        Click(Host.Dialog(canvas).no);
        InfoWindowsCtrl.AddInfo(target.gameObject, "Retry?", "Yes");
        // With no no-function given, pressing no on the Retry dialog sends nothing, so received
        // holds Yes, then No, then the ok's Yes.
        Click(Host.Dialog(canvas).no);
        Assert.Null(Host.Dialog(canvas));
        InfoWindowsCtrl.AddInfo(target.gameObject, "Done", "Yes", true);
        Click(Host.Dialog(canvas).ok);
        Assert.Null(Host.Dialog(canvas));
        Assert.Equal("Yes No Yes ", target.received);
    }
}
