/*
 * Checks a press-scaled button, an on/off image pair tied to a toggle, and generated tables of
 * scene, sorting-layer and tag names. The shared Host helper builds the objects and advances
 * frames, 0.1 s per step as the easing comment assumes. Each test sets up its own objects and
 * asserts on transforms, enabled flags or table values.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The engine's scene and time are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ButtonToggleTableTests {
    [Theory]
    [InlineData(1f)]
    [InlineData(0f)]
    public void ButtonGrowsWhilePressedAndReturnsOnReleaseOrExit(float timeScale) {
        var button = Host.Button(Host.Canvas());
        // Running at time scale 0 with the same expectations as at 1 means the press tween must
        // advance on unscaled time.
        Time.timeScale = timeScale;
        button.OnPointerDown(new PointerEventData());
        Host.Steps(1);
        // OutExpo over 0.3 s: after 0.1 s, 1 - 2^(-10/3) of the way.
        Assert.Equal(1f + 0.1f * (1f - System.MathF.Pow(2f, -10f / 3f)), button.transform.localScale.x, 4);
        // Four steps, 0.4 s in all, outlast the 0.3 s tween, so the scale must sit exactly on
        // scaleTarget.
        Host.Steps(3);
        Assert.Equal(button.scaleTarget, button.transform.localScale);
        button.OnPointerUp(new PointerEventData());
        Host.Steps(4);
        Assert.Equal(button.oldScale, button.transform.localScale);
        button.OnPointerDown(new PointerEventData());
        Host.Steps(4);
        // Leaving the button while it is still pressed, with no release, must also bring it back
        // to oldScale.
        button.OnPointerExit(new PointerEventData());
        Host.Steps(4);
        Assert.Equal(button.oldScale, button.transform.localScale);
    }

    [Fact]
    public void OnOffImagesMirrorTheToggle() {
        var toggle = Host.Toggle(Host.Canvas());
        var onoff = toggle.GetComponent<ONOFF>();
        Host.Steps(1);
        Assert.True(onoff.on.enabled);
        Assert.False(onoff.off.enabled);
        toggle.isOn = false;
        Host.Steps(1);
        Assert.False(onoff.on.enabled);
        Assert.True(onoff.off.enabled);
    }

    [Fact]
    public void TablesGiveNamesAndIndices() {
        // The counts and values are fixed by the generated tables, so adding a scene, layer or tag
        // means updating them here.
        Assert.Equal(8, SRScenes.All.Count);
        Assert.Equal("LevelSelect", SRScenes.LevelSelect.name);
        Assert.Equal(4, SRScenes.LevelSelect.index);
        Assert.Equal("New Layer", SRSortingLayers.New_Layer.name);
        Assert.Equal(637762035, SRSortingLayers.New_Layer.id);
        Assert.Equal("Car Collider", SRTags.Car_Collider);
        Assert.Equal(14, SRTags.All.Count);
    }
}
