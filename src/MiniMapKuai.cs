/*
 * Puts a fixed sprite tile for this object on the minimap by having MiniMap.single create its
 * Image, and destroys that Image's GameObject when the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapKuai : MonoBehaviour {

    public Image inMiniMapUI;
    public Sprite mapSprite;
    /// <summary>
    /// Side length of the square tile.
    /// </summary>
    public float size = 130f;
    public Color uiColor = Color.white;

    void Start () {
        if (MiniMap.single != null && inMiniMapUI == null) {
            MiniMap.single.AddMapKuai(this);
        }
    }

    void OnEnable() {
        if (MiniMap.single != null) {
            MiniMap.single.AddMapKuai(this);
        }
    }

    void OnDisable() {
        if (MiniMap.single != null) {
            Destroy(inMiniMapUI.gameObject);
            
        }
    }

}
