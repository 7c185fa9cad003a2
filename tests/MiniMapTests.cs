/*
 * Checks MiniMap, which gives each active MiniMapPoint an Image under its map rect and shows tiles
 * from Host.Tile as larger images behind those icons. World x and z become map x and y after scale
 * and offset. Always-show points are held in the frame or on a radius, and the map can follow and
 * turn with the player. Pressing the map opens a larger view with time stopped, which the close
 * button undoes. StillMap turns both follow flags off so icon positions rest on world positions
 * alone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Type = MiniMapPoint.MiniPointType;

public class MiniMapTests {
    static MiniMap StillMap(bool useRange = false) {
        var mini = Host.MiniMap(Host.Canvas(), useRange);
        mini.followPlayer = mini.isAngleFollowPlayer = false;
        return mini;
    }

    [Fact]
    public void IconsFollowWorldObjects() {
        var mini = StillMap();
        mini.scale = 2f;
        mini.centeroffset = new Vector2(5f, 5f);
        var point = Host.Point("Near", Type.Other, new Vector3(10f, 3f, -20f), false);
        point.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        Host.Steps(1);
        var icon = point.inMiniMapUI;
        Assert.Single(mini.points);
        Assert.Equal(1, mini.map.childCount);
        Assert.Same(mini.map, icon.transform.parent);
        Assert.Equal("Near", icon.name);
        Assert.Same(point.pointSptite, icon.sprite);
        Assert.Equal(new Vector2(32f, 32f), icon.rectTransform.sizeDelta);
        // World (10, 3, -20) with scale 2 and offset (5, 5) gives x = 10 * 2 + 5 = 25 and y = -20
        // * 2 + 5 = -35; the height is ignored and yaw 90 becomes z 270.
        Assert.Equal(new Vector2(25f, -35f), icon.rectTransform.anchoredPosition);
        Assert.Equal(270f, icon.transform.localEulerAngles.z);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AlwaysShowIconsStayInTheFrame(bool useRange) {
        var mini = StillMap(useRange);
        var far = Host.Point("Far", Type.Other, new Vector3(900f, 0f, 700f), true);
        Host.Steps(1);
        var at = far.inMiniMapUI.transform.position;
        if (useRange) {
            Assert.Equal(100f, mini.range);
            // In range mode the icon sits 100 from the centre at (500, -300), on the line towards
            // the world direction 900:700.
            Assert.Equal(100f, Vector3.Distance(at, mini.center.position), 3);
            Assert.Equal(700f / 900f, (at.y + 300f) / (at.x - 500f), 3);
        } else {
            // Without range the icon is clamped to the frame's corner at (600, -200).
            Assert.Equal(new Vector3(600f, -200f, 0f), at);
        }
    }

    [Fact]
    public void MapFollowsAndTurnsWithThePlayer() {
        var mini = Host.MiniMap(Host.Canvas(), false);
        var player = Host.Point("Player", Type.Player, new Vector3(30f, 0f, 40f), true);
        player.transform.eulerAngles = new Vector3(0f, 45f, 0f);
        Host.Steps(1);
        // The map moves opposite the player, so (30, 40) becomes (-30, -40) and the player's icon
        // stays at the centre, (500, -300).
        Assert.Equal(new Vector2(-30f, -40f), mini.map.anchoredPosition);
        Assert.Equal(45f, mini.center.localEulerAngles.z, 3);
        Assert.Equal(new Vector3(500f, -300f, 0f), player.inMiniMapUI.transform.position);
    }

    [Fact]
    public void DisabledPointLeavesTheMapAndComesBack() {
        var mini = StillMap();
        var point = Host.Point("Near", Type.Other, new Vector3(10f, 0f, 10f), false);
        var icon = point.inMiniMapUI;
        point.gameObject.SetActive(false);
        Assert.Empty(mini.points);
        // Disabling drops the point from points and destroys its icon; enabling again builds a new
        // one.
        Assert.True(icon == null);
        point.gameObject.SetActive(true);
        Assert.Single(mini.points);
        Assert.NotNull(point.inMiniMapUI.GetComponent<Image>());
    }

    [Fact]
    public void EachEnableOfATileMakesOneTile() {
        var mini = StillMap();
        Host.Point("Near", Type.Other, Vector3.zero, false);
        var tile = Host.Tile("Block", new Vector3(60f, 0f, -40f), 30f);
        Host.Steps(1);
        // The tile is child 0, before the icon, so the icon draws over it; its local position
        // takes world x and z directly.
        Assert.Equal(2, mini.map.childCount);
        var ui = (RectTransform)mini.map.GetChild(0);
        Assert.Same(tile.inMiniMapUI.transform, ui);
        Assert.Same(tile.mapSprite, tile.inMiniMapUI.sprite);
        Assert.Equal(new Vector2(130f, 130f), ui.sizeDelta);
        Assert.Equal(new Vector3(60f, -40f, 0f), ui.localPosition);
        Assert.Equal(330f, ui.localEulerAngles.z, 3);
        tile.gameObject.SetActive(false);
        // Each disable removes the tile image and each enable adds one back, so the count returns
        // to 2 rather than growing.
        Assert.Equal(1, mini.map.childCount);
        tile.gameObject.SetActive(true);
        Host.Steps(1);
        Assert.Equal(2, mini.map.childCount);
    }

    [Fact]
    public void BigMapOpensOnPressAndClosesOnTheCloseButton() {
        var mini = Host.MiniMap(Host.Canvas(), false);
        var rect = (RectTransform)mini.transform;
        mini.OnPointerDown(new PointerEventData());
        Assert.True(mini.closePanel.activeSelf && mini.drager.enabled);
        Assert.False(mini.openButton.activeSelf || mini.closeButton.gameObject.activeSelf);
        // Six steps finish the grow although time scale is now 0, so the animation runs on
        // unscaled time.
        Host.Steps(6);
        Assert.Equal(new Vector2(600f, 350f), rect.sizeDelta);
        Assert.Equal(new Vector2(400f, -240f), rect.anchoredPosition);
        Assert.True(mini.closeButton.gameObject.activeSelf);
        Assert.False(mini.followPlayer);
        Assert.Equal(0f, Time.timeScale);
        mini.map.anchoredPosition = new Vector2(5f, 5f);
        mini.OnPointerDown(new PointerEventData());
        // A second press while open leaves the dragged map where it is.
        Assert.Equal(new Vector2(5f, 5f), mini.map.anchoredPosition);

        mini.closeButton.onClick.Invoke();
        Assert.False(mini.closePanel.activeSelf || mini.drager.enabled || mini.closeButton.gameObject.activeSelf);
        Assert.True(mini.openButton.activeSelf && mini.followPlayer && mini.isAngleFollowPlayer);
        Assert.Equal(1f, Time.timeScale);
        Host.Steps(6);
        Assert.Equal(new Vector2(200f, 200f), rect.sizeDelta);
        Assert.Equal(new Vector2(500f, -300f), rect.anchoredPosition);

        mini.isAngleFollowPlayer = false;
        mini.OnPointerDown(new PointerEventData());
        mini.closeButton.onClick.Invoke();
        // Closing sets followPlayer back to true, while isAngleFollowPlayer keeps the value it had
        // before the press.
        Assert.True(mini.followPlayer);
        Assert.False(mini.isAngleFollowPlayer);
    }
}
