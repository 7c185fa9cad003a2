/*
 * Marks an object for the minimap: it registers with MiniMap.single on Start and OnEnable, where
 * AddPoint ignores repeats, and unregisters on OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapPoint : MonoBehaviour {
    public enum MiniPointType {
        Player,
        Other,
    }

    public Sprite pointSptite;
    public Image inMiniMapUI;
    /// <summary>
    /// Player-type points make the map follow and rotate with them.
    /// </summary>
    public MiniPointType type = MiniPointType.Other;
    public Color uiColor = Color.white;
    /// <summary>
    /// When set, the icon is kept inside the minimap frame.
    /// </summary>
    public bool alwaysShow = true;
    public float width = 32f;
    public float height = 32f;

    void Start () {
        if (MiniMap.single != null) {
            MiniMap.single.AddPoint(this);
        }
    }

    void OnEnable() {
        if (MiniMap.single != null) {
            MiniMap.single.AddPoint(this);
        }
    }

    void OnDisable() {
        if (MiniMap.single!=null) {
            MiniMap.single.RemovePoint(this);
        }
    }
    

}
