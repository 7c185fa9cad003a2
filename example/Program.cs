/*
 * Plays the engine's part for the scripts: builds the objects a scene would hold, wires them as
 * the inspector would (before they wake), steps frames, delivers pointer events and clicks, and
 * prints what the scripts do. The tests build their scenes through Host too.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the objects each demo and test needs. Scripts are woken by Engine.Refresh: an active
/// object's scripts get Awake and OnEnable as soon as AddComponent runs, and an inactive object's
/// scripts get them when SetActive(true) is called. So the builders that must set fields first
/// create the object inactive and activate it last.
/// </summary>
public static class Host {
    /// <summary>
    /// Seconds per Engine.Step. At timeScale 1, Time.deltaTime is 0.1. At timeScale 0 it is 0,
    /// while Time.unscaledDeltaTime stays 0.1.
    /// </summary>
    public const float Frame = 0.1f;

    /// <summary>
    /// With no parent, the object stays at the scene root. It joins Engine.scene because no
    /// Resources.Load is running.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, bool active = true) {
        var go = new GameObject();
        go.name = name;
        // Set before the parent is attached. A child made with active false is therefore never
        // woken by the SetParent refresh, and the caller can add components and set fields before
        // activating it.
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    /// <summary>A fresh scene holding the canvas named FWindow.</summary>
    public static Transform Canvas() {
        // Destroys every root object, clears pending tweens and puts timeScale back to 1. Each
        // demo therefore starts from an empty scene, even when the one before it left the game
        // paused.
        Engine.Reset();
        Screen.width = 1600;
        return Make("FWindow").transform;
    }

    public static void Steps(int count) {
        for (int i = 0; i < count; i++) Engine.Step(Frame);
    }

    public static ButtonScaleTween Button(Transform canvas) {
        var go = Make("Button", canvas);
        // The Image is added before the script, so it already exists when AddComponent runs the
        // script's Awake and OnEnable on this active object.
        go.AddComponent<Image>();
        return go.AddComponent<ButtonScaleTween>();
    }

    public static Toggle Toggle(Transform canvas) {
        var go = Make("Toggle", canvas);
        var toggle = go.AddComponent<Toggle>();
        // The object is active, so ONOFF's Awake and OnEnable run here, before on and off are
        // assigned below. Only code from its Start on, which runs at the first Step, sees them
        // set.
        var onoff = go.AddComponent<ONOFF>();
        onoff.on = Make("On", go.transform).AddComponent<Image>();
        onoff.off = Make("Off", go.transform).AddComponent<Image>();
        return toggle;
    }

    /// <summary>A content object holding a level template and a page background, paged by SelectType1.</summary>
    public static SelectType1 LevelSelect(Transform canvas, int count) {
        // Created inactive, so LevelListMaker and SelectType1 are both fully wired before
        // SetActive(true) runs their Awake and OnEnable, in the order they were added.
        var content = Make("Content", canvas, false);
        var level = Make("Level", content.transform);
        level.AddComponent<Image>();
        var label = Make("Label", level.transform).AddComponent<Text>();
        label.text = "Level";
        Make("Page", content.transform).AddComponent<Image>();
        var maker = content.AddComponent<LevelListMaker>();
        maker.copyLevel = level;
        // The direct child named Page added just above. The template objects stay under Content
        // with the copies.
        maker.pagebg = content.transform.FindChild("Page").gameObject;
        maker.autoMaker = true;
        maker.makeNumber = count;
        maker.tileXDistance = 200f;
        maker.tileYDistance = -200f;
        maker.positionOffset = new Vector2(-400f, 100f);
        maker.levelRoots = LevelRoots();
        var select = content.AddComponent<SelectType1>();
        select.rectTransfrom = (RectTransform)content.transform;
        // One more than the page GetLevelPage reports for the last level.
        select.maxPage = maker.GetLevelPage(count) + 1;
        content.SetActive(true);
        return select;
    }

    /// <summary>Levels in the world: the first two hold a car point, the third has none.</summary>
    static Transform LevelRoots() {
        // Created at the scene root, outside the canvas, as world objects.
        var roots = Make("LevelRoots").transform;
        for (int i = 1; i <= 3; i++) {
            var level = Make("Level" + i, roots);
            level.transform.position = new Vector3(1000f * i, 0f, 0f);
            // Only Level1 and Level2 get a car point. The parents have no rotation or scale, so
            // the world position is the parent's plus the local offset. For i = 1 that is
            // (1000,0,0) + (10,2,-20) = (1010,2,-20), and for i = 2 it is (2020,2,-40).
            if (i < 3) Make("(加载点)CarPoint", level.transform).transform.localPosition = new Vector3(10f * i, 2f, -20f * i);
        }
        return roots;
    }

    /// <summary>
    /// One press, then a drag event followed by one frame, repeated times times, then the end of
    /// the drag carrying the same delta. Drag(select, -80, 6) moves the pointer 480 to the left
    /// over 0.6 seconds of frames.
    /// </summary>
    public static void Drag(SelectType1 select, float deltaX, int times) {
        select.OnPointerDown(new PointerEventData());
        for (int i = 0; i < times; i++) {
            select.OnDrag(new PointerEventData { delta = new Vector2(deltaX, 0f), dragging = true });
            Engine.Step(Frame);
        }
        select.OnEndDrag(new PointerEventData { delta = new Vector2(deltaX, 0f) });
    }

    /// <summary>The minimap as a scene holds it: frame edges, center holding map, buttons and panels.</summary>
    public static MiniMap MiniMap(Transform canvas, bool useRange) {
        // Inactive until every field below is set, so the script's Awake sees the finished wiring.
        var go = Make("MiniMap", canvas, false);
        var rect = (RectTransform)go.transform;
        rect.anchoredPosition = new Vector2(500f, -300f);
        rect.sizeDelta = new Vector2(200f, 200f);
        var mini = go.AddComponent<MiniMap>();
        mini.drager = go.AddComponent<ScrollRect>();
        mini.center = (RectTransform)Make("Center", go.transform).transform;
        mini.map = (RectTransform)Make("Map", mini.center).transform;
        // The four frame edges sit 100 from the centre on each axis, half of the 200 by 200 size
        // set above.
        mini.limits = new[] { "Top", "Bottom", "Left", "Right" }.Select(n => Make(n, go.transform).transform).ToArray();
        mini.limits[0].localPosition = new Vector3(0f, 100f, 0f);
        mini.limits[1].localPosition = new Vector3(0f, -100f, 0f);
        mini.limits[2].localPosition = new Vector3(-100f, 0f, 0f);
        mini.limits[3].localPosition = new Vector3(100f, 0f, 0f);
        // The buttons and the panel are made under the canvas, not under the minimap.
        mini.closeButton = Make("CloseButton", canvas).AddComponent<Button>();
        mini.closePanel = Make("ClosePanel", canvas);
        mini.openButton = Make("OpenButton", canvas);
        mini.followPlayer = true;
        mini.isAngleFollowPlayer = true;
        mini.setTimeScale = true;
        mini.useRange = useRange;
        go.SetActive(true);
        return mini;
    }

    public static MiniMapPoint Point(string name, MiniMapPoint.MiniPointType type, Vector3 position, bool alwaysShow) {
        // Made at the world root, inactive, so position, sprite, type and alwaysShow are all in
        // place when SetActive(true) wakes the point.
        var go = Make(name, null, false);
        go.transform.position = position;
        var point = go.AddComponent<MiniMapPoint>();
        point.pointSptite = new Sprite();
        point.type = type;
        point.alwaysShow = alwaysShow;
        go.SetActive(true);
        return point;
    }

    public static MiniMapKuai Tile(string name, Vector3 position, float yaw) {
        var go = Make(name, null, false);
        go.transform.position = position;
        // A turn about the y axis only. Without a parent, this sets the local angles directly.
        go.transform.eulerAngles = new Vector3(0f, yaw, 0f);
        var tile = go.AddComponent<MiniMapKuai>();
        tile.mapSprite = new Sprite();
        go.SetActive(true);
        return tile;
    }

    /// <summary>The dialog now under FWindow, or null.</summary>
    public static InfoWindowsCtrl Dialog(Transform canvas) {
        // SetParent appends a child, so the last child with an InfoWindowsCtrl is the most
        // recently added dialog. Returns null when there is none.
        return Enumerable.Range(0, canvas.childCount).Select(i => canvas.GetChild(i).GetComponent<InfoWindowsCtrl>()).LastOrDefault(d => d != null);
    }
}

/// <summary>The example's own dialog target: it records which answer it received.</summary>
public class Answers : MonoBehaviour {
    public string received = "";
    /// <summary>
    /// Yes and No are private. SendMessage reaches them, because MonoBehaviour.Call looks up
    /// non-public methods, but a UnityEvent's persistent call does not, because it looks up public
    /// methods only. received accumulates, for example "Yes No ".
    /// </summary>
    void Yes() { received += "Yes "; Console.WriteLine("  target received Yes"); }
    void No() { received += "No "; Console.WriteLine("  target received No"); }
}

public static class Program {
    public static void Main() {
        // Every section except Tables begins with Host.Canvas, so none of them sees objects or a
        // timeScale left over from the one before.
        Buttons();
        Levels();
        MiniMaps(false);
        MiniMaps(true);
        Dialogs();
        Tables();
    }

    static void Buttons() {
        Console.WriteLine("== Button and on/off toggle");
        var canvas = Host.Canvas();
        var button = Host.Button(canvas);
        var toggle = Host.Toggle(canvas);
        var onoff = toggle.GetComponent<ONOFF>();
        // The whole press sequence runs twice: first at timeScale 1, then at 0. At 0, tweens on
        // game time get a zero deltaTime, and only unscaled ones advance.
        foreach (var paused in new[] { false, true }) {
            Time.timeScale = paused ? 0f : 1f;
            Console.WriteLine("timeScale " + Time.timeScale);
            foreach (var press in new[] { "down", "up", "down", "exit" }) {
                if (press == "down") button.OnPointerDown(new PointerEventData());
                if (press == "up") button.OnPointerUp(new PointerEventData());
                if (press == "exit") button.OnPointerExit(new PointerEventData());
                // The toggle flips with every press. Each press is followed by four frames, so
                // each timeScale produces 16 printed lines.
                toggle.isOn = !toggle.isOn;
                for (int i = 0; i < 4; i++) {
                    Engine.Step(Host.Frame);
                    Console.WriteLine("  " + press + ": scale " + button.transform.localScale.x.ToString("F3") + ", toggle " + (toggle.isOn ? "on" : "off") + ", shown " + (onoff.on.enabled ? "On" : "") + (onoff.off.enabled ? "Off" : ""));
                }
            }
        }
    }

    static void Levels() {
        Console.WriteLine("== Level list");
        var canvas = Host.Canvas();
        var select = Host.LevelSelect(canvas, 23);
        var maker = select.GetComponent<LevelListMaker>();
        var content = select.transform;
        for (int i = 0; i < content.childCount; i++)
            Console.WriteLine("  " + content.GetChild(i).name + " at " + ((RectTransform)content.GetChild(i)).anchoredPosition);
        // GameObject.Find matches only objects in the scene, active in the hierarchy, with exactly
        // this name. This line shows whether the templates can still be found after the maker has
        // run.
        Console.WriteLine("  templates found: " + (GameObject.Find("Level") != null) + ", " + (GameObject.Find("Page") != null));
        Console.WriteLine("  per page " + maker.GetPageCountPer() + "; pages of levels 1, 10, 11, 23: " + string.Join(", ", new[] { 1, 10, 11, 23 }.Select(maker.GetLevelPage)));
        maker.SavePositions();
        Console.WriteLine("  SavePositions: " + maker.LevelPosition.Count + " saved, last " + maker.LevelPosition.Last());
        // After both moves, list[22] is the first sibling and list[0] the second.
        // SortListItemByIndex then works from this shuffled order.
        maker.list[0].transform.SetAsFirstSibling();
        maker.list[22].transform.SetAsFirstSibling();
        maker.SortListItemByIndex();
        Console.WriteLine("  SortListItemByIndex after moving _0 and _22 first: " + string.Join(" ", maker.list.Take(4).Select(g => g.name)));
        maker.GetPositionFromLevel();
        Console.WriteLine("  GetPositionFromLevel: " + string.Join(" ", maker.LevelPosition));

        Console.WriteLine("  drag left 6 x 80 with maxPage " + select.maxPage);
        Host.Drag(select, -80f, 6);
        // Prints the state right after the drag, then lets three seconds of frames pass.
        Settle(select);
        // Set before the second drag, which pushes 20 × -200 = -4000 past the last page.
        select.fixLimit = true;
        Console.WriteLine("  fixLimit, drag left 20 x 200 past the last page");
        Host.Drag(select, -200f, 20);
        Settle(select);
    }

    static void Settle(SelectType1 select) {
        Console.WriteLine("    after drag: nowPage " + select.nowPage + ", content at " + select.rectTransfrom.anchoredPosition);
        // Thirty frames of 0.1 seconds. A line is printed on frames 2, 5, … 29, ten lines in all.
        for (int i = 0; i < 30; i++) {
            Engine.Step(Host.Frame);
            if (i % 3 == 2) Console.WriteLine("    nowPage " + select.nowPage + ", content at " + select.rectTransfrom.anchoredPosition);
        }
    }

    static void MiniMaps(bool useRange) {
        Console.WriteLine("== Minimap" + (useRange ? " with useRange" : ""));
        var canvas = Host.Canvas();
        var mini = Host.MiniMap(canvas, useRange);
        // Player and Far have alwaysShow set, and Near does not. Far lies at (900,0,700), far from
        // the others.
        var player = Host.Point("Player", MiniMapPoint.MiniPointType.Player, new Vector3(0f, 0f, 0f), true);
        var near = Host.Point("Near", MiniMapPoint.MiniPointType.Other, new Vector3(40f, 0f, 30f), false);
        var far = Host.Point("Far", MiniMapPoint.MiniPointType.Other, new Vector3(900f, 0f, 700f), true);
        var tile = Host.Tile("Block", new Vector3(60f, 0f, -40f), 30f);
        for (int i = 0; i < 3; i++) {
            // The move comes before each Step. The player is at (10,0,20), (20,0,40) and (30,0,60)
            // on frames 0 to 2, with yaw 0, 30 and 60.
            player.transform.position = player.transform.position + new Vector3(10f, 0f, 20f);
            player.transform.eulerAngles = new Vector3(0f, 30f * i, 0f);
            Engine.Step(Host.Frame);
            Console.WriteLine("  frame " + i + ": map at " + mini.map.anchoredPosition + ", center z " + mini.center.localEulerAngles.z.ToString("F1"));
            foreach (var p in new[] { player, near, far })
                Console.WriteLine("    " + p.name + " icon at " + p.inMiniMapUI.rectTransform.anchoredPosition + " z " + p.inMiniMapUI.transform.localEulerAngles.z.ToString("F1") + ", world " + p.inMiniMapUI.transform.position);
        }
        PrintMap(mini, "start");
        // SetActive calls OnDisable immediately through Engine.Refresh. PrintMap runs with no Step
        // in between, so it shows only what OnDisable itself changed.
        near.gameObject.SetActive(false);
        tile.gameObject.SetActive(false);
        PrintMap(mini, "Near and Block disabled");
        near.gameObject.SetActive(true);
        tile.gameObject.SetActive(true);
        // OnEnable has already run inside SetActive. This one frame also lets Update and tweens
        // run before the print.
        Engine.Step(Host.Frame);
        PrintMap(mini, "enabled again");

        // A press on the minimap, then six frames of the tweens it may start.
        mini.OnPointerDown(new PointerEventData());
        for (int i = 0; i < 6; i++) {
            Engine.Step(Host.Frame);
            PrintBig(mini, "open");
        }
        mini.OnPointerDown(new PointerEventData());
        Engine.Step(Host.Frame);
        PrintBig(mini, "pressed again");
        // A click is delivered as the stub delivers it: by invoking the Button's onClick, which
        // runs persistent calls and then run-time listeners.
        mini.closeButton.onClick.Invoke();
        for (int i = 0; i < 6; i++) {
            Engine.Step(Host.Frame);
            PrintBig(mini, "close");
        }
    }

    static void PrintMap(MiniMap mini, string when) {
        // Marks any child of map that lacks an Image, and counts mini.points.
        Console.WriteLine("  under map (" + when + "): " + string.Join(", ", Enumerable.Range(0, mini.map.childCount).Select(i => mini.map.GetChild(i))
            .Select(t => t.name + (t.GetComponent<Image>() != null ? "" : " (no Image)"))) + "; points " + mini.points.Count);
    }

    static void PrintBig(MiniMap mini, string when) {
        var rect = (RectTransform)mini.transform;
        Console.WriteLine("  " + when + ": size " + rect.sizeDelta + ", at " + rect.anchoredPosition + ", timeScale " + Time.timeScale
            + ", closeButton " + mini.closeButton.gameObject.activeSelf + ", openButton " + mini.openButton.activeSelf
            + ", closePanel " + mini.closePanel.activeSelf + ", drager " + mini.drager.enabled);
    }

    static void Dialogs() {
        Console.WriteLine("== Dialog");
        var canvas = Host.Canvas();
        var target = Host.Make("Target").AddComponent<Answers>();
        // Each case shows a dialog, prints the dialogs, clicks the button chosen from the newest
        // one, and prints again.
        Ask(canvas, "question, click yes", () => InfoWindowsCtrl.AddInfo(target.gameObject, "Quit the race?", "Yes", false, "No"), d => d.yes);
        Ask(canvas, "question with no-function, click no", () => InfoWindowsCtrl.AddInfo(target.gameObject, "Buy the car?", "Yes", false, "No"), d => d.no);
        Ask(canvas, "question without no-function, click no", () => InfoWindowsCtrl.AddInfo(target.gameObject, "Retry?", "Yes"), d => d.no);
        Ask(canvas, "tip, click ok", () => InfoWindowsCtrl.AddInfo(target.gameObject, "Not enough coins", "Yes", true), d => d.ok);
        // No click here. The two prints show how two consecutive AddInfo calls are left under
        // FWindow.
        Ask(canvas, "two dialogs in a row", () => {
            InfoWindowsCtrl.AddInfo(target.gameObject, "First", "Yes");
            InfoWindowsCtrl.AddInfo(target.gameObject, "Second", "Yes", true);
        }, null);
    }

    static void Ask(Transform canvas, string what, Action show, Func<InfoWindowsCtrl, GameObject> click) {
        Console.WriteLine("  " + what);
        show();
        PrintDialogs(canvas);
        // The selector picks a button GameObject from the newest dialog. Its Button's onClick is
        // invoked, just as the host delivers any click.
        if (click != null) click(Host.Dialog(canvas)).GetComponent<Button>().onClick.Invoke();
        PrintDialogs(canvas);
    }

    static void PrintDialogs(Transform canvas) {
        var dialogs = Enumerable.Range(0, canvas.childCount).Select(i => canvas.GetChild(i).GetComponent<InfoWindowsCtrl>()).Where(d => d != null).ToList();
        // A button counts as shown only while its x scale is above zero, so a button scaled to
        // zero is left out of the list.
        Console.WriteLine("    dialogs under FWindow: " + dialogs.Count + string.Concat(dialogs.Select(d => "; " + d.name + " \"" + d.info.text + "\" shows "
            + string.Join(" ", new[] { d.ok, d.yes, d.no }.Where(b => b.transform.localScale.x > 0f).Select(b => b.name)))));
    }

    static void Tables() {
        Console.WriteLine("== SR tables");
        // Each entry prints with its name and its index or id. Tags are printed as they are.
        Console.WriteLine("  scenes: " + string.Join(", ", SRScenes.All.Select(s => s.name + " " + s.index)));
        Console.WriteLine("  sorting layers: " + string.Join(", ", SRSortingLayers.All.Select(l => l.name + " " + l.id)));
        Console.WriteLine("  tags: " + string.Join(", ", SRTags.All));
    }
}
