/*
 * Checks LevelListMaker, which clones a level template into numbered entries and page backgrounds,
 * places them on a grid or at stored positions and destroys the templates. It also checks the
 * swipe paging of the level-select object from Host.LevelSelect. Layout tests read anchored
 * positions, and context-menu tests save, reorder and reload positions. The swipe test drags with
 * Host.Drag and steps frames to check page changes, flicks, settling and clamping.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class LevelListTests {
    /// <summary>
    /// The cast throws unless the transform is a RectTransform.
    /// </summary>
    static Vector2 At(Transform t) { return ((RectTransform)t).anchoredPosition; }

    [Fact]
    public void AwakeBuildsEntriesAndPagesAndDestroysTheTemplates() {
        var select = Host.LevelSelect(Host.Canvas(), 23);
        var maker = select.GetComponent<LevelListMaker>();
        Assert.Equal(Enumerable.Range(0, 23).Select(i => "Level_" + i), maker.list.Select(g => g.name));
        Assert.All(maker.list, g => Assert.Same(select.transform, g.transform.parent));
        Assert.Equal(new[] { "Page_2", "Page_1", "Page_0", "Level_0" }, Enumerable.Range(0, 4).Select(i => select.transform.GetChild(i).name));
        Assert.Equal(new Vector2(2560f, 0f), At(select.transform.GetChild(0)));
        // Grid trace: 5 columns 200 apart from x -400, 2 rows at y 100 and -100, and pages 1280
        // apart, so entry 12 falls on page 1, column 2: -400 + 2 * 200 + 1280 = 1280.
        Assert.Equal(new Vector2(-400f, 100f), At(maker.list[0].transform));
        Assert.Equal(new Vector2(-400f, -100f), At(maker.list[5].transform));
        Assert.Equal(new Vector2(1280f, 100f), At(maker.list[12].transform));
        Assert.True(maker.copyLevel == null && maker.pagebg == null);
        Assert.Null(GameObject.Find("Level"));
        Assert.Null(GameObject.Find("Page"));
    }

    [Fact]
    public void ByHandPositionsAndPagesAlongY() {
        // Created inactive so the fields below are set before SetActive(true) makes the maker
        // build its entries.
        var content = Host.Make("Content", Host.Canvas(), false);
        var maker = content.AddComponent<LevelListMaker>();
        maker.copyLevel = Host.Make("Level", content.transform);
        maker.pagebg = Host.Make("Page", content.transform);
        maker.copyLevel.transform.localScale = new Vector3(2f, 2f, 1f);
        maker.useYDir = maker.FreashPosition_ByHand = maker.autoMaker = true;
        maker.makeNumber = 11;
        maker.LevelPosition.AddRange(Enumerable.Range(0, 11).Select(i => new Vector3(i, -i, 0f)));
        content.SetActive(true);
        Assert.Equal(new Vector2(10f, -10f), At(maker.list[10].transform));
        Assert.Equal(new Vector3(2f, 2f, 1f), maker.list[10].transform.localScale);
        // By hand, entries go exactly to LevelPosition and keep the template's scale, and pages
        // stack along y; 11 entries need only pages 0 and 1.
        Assert.Equal(new Vector2(0f, 1280f), At(content.transform.FindChild("Page_1")));
        Assert.Null(content.transform.FindChild("Page_2"));
    }

    [Fact]
    public void EntriesPerPageAndPageOfALevel() {
        var maker = Host.LevelSelect(Host.Canvas(), 23).GetComponent<LevelListMaker>();
        Assert.Equal(10, maker.GetPageCountPer());
        // The pages fit (n - 1) / 10 for one-based level numbers: 10 stays on page 0 and 11 starts
        // page 1.
        Assert.Equal(new[] { 0, 0, 1, 2 }, new[] { 1, 10, 11, 23 }.Select(maker.GetLevelPage));
    }

    [Fact]
    public void ContextMenuCommands() {
        var maker = Host.LevelSelect(Host.Canvas(), 23).GetComponent<LevelListMaker>();
        maker.SavePositions();
        Assert.Equal(maker.list.Select(g => (Vector3)At(g.transform)), maker.LevelPosition);
        maker.list[5].transform.SetAsFirstSibling();
        // The list is reordered by sibling index, so moving Level_5 to the front puts it at the
        // head.
        maker.SortListItemByIndex();
        Assert.Equal(new[] { "Level_5", "Level_0" }, maker.list.Take(2).Select(g => g.name));
        maker.GetPositionFromLevel();
        Assert.Equal(new[] { new Vector3(1010f, -20f, 0f), new Vector3(2020f, -40f, 0f) }, maker.LevelPosition);
    }

    [Fact]
    public void UpdateLaysTheGridOutAgainOnlyWithEntries() {
        var canvas = Host.Canvas();
        var maker = Host.LevelSelect(canvas, 23).GetComponent<LevelListMaker>();
        maker.freashPosition = true;
        maker.list[3].transform.localPosition = new Vector3(7f, 7f, 0f);
        Host.Steps(1);
        // Update puts entry 3 back on its grid cell: column 3 gives -400 + 3 * 200 = 200, and row
        // 0 gives 100.
        Assert.Equal(new Vector2(200f, 100f), At(maker.list[3].transform));
        var empty = Host.Make("Empty", canvas).AddComponent<LevelListMaker>();
        empty.freashPosition = true;
        Host.Steps(1);
        // A maker with no entries must get through the same Update without building any.
        Assert.Empty(empty.list);
    }

    [Fact]
    public void SwipeMovesFlicksClampsAndSettles() {
        var select = Host.LevelSelect(Host.Canvas(), 23);
        // 800 / 1600 * moveScale 3: each -80 delta moves the content -120.
        Host.Drag(select, -80f, 6);
        // Six -120 moves give -720, past half of a 1280 page, so nowPage is already 1.
        Assert.Equal(new Vector2(-720f, 0f), select.rectTransfrom.anchoredPosition);
        Assert.Equal(1, select.nowPage);
        Host.Steps(30);
        Assert.Equal(-1280f, select.rectTransfrom.anchoredPosition.x, 0);
        Host.Drag(select, 80f, 1);
        // A single +120 move still leaves the content nearest page 1, yet nowPage drops to 0: a
        // short drag flicks one page in its direction.
        Assert.Equal(0, select.nowPage);
        Host.Steps(30);
        // Four -300 moves: the drag itself reaches page 1, so the end gets no extra flick.
        Host.Drag(select, -200f, 4);
        Assert.Equal(1, select.nowPage);
        // With fixLimit the content stops at the first and last page positions, 0 and -2560,
        // however far the drag goes.
        select.fixLimit = true;
        Host.Drag(select, -200f, 20);
        Assert.Equal(new Vector2(-2560f, 0f), select.rectTransfrom.anchoredPosition);
        Assert.Equal(2, select.nowPage);
        Host.Drag(select, 200f, 20);
        Assert.Equal(Vector2.zero, select.rectTransfrom.anchoredPosition);
        Assert.Equal(0, select.nowPage);
    }
}
