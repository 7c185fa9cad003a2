/*
 * Keeps a UI minimap in step with world objects. Each frame it maps every registered
 * MiniMapPoint's world x and z onto an Image under the map RectTransform and turns it by the
 * object's yaw. Points marked alwaysShow are held inside the edges given by limits, or inside a
 * circle of radius range around center. While followPlayer is set, the map is shifted so the
 * Player point sits at its origin, and isAngleFollowPlayer turns center against the player's
 * heading. Tapping opens a larger draggable view through DOTween size and position tweens, and the
 * close button reverses them and gives back both follow settings as they were before opening.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;

public class MiniMap : MonoBehaviour,IPointerDownHandler {

    /// <summary>
    /// Points updated each frame; AddPoint skips any point already in the list, and RemovePoint
    /// takes it out.
    /// </summary>
    public List<MiniMapPoint> points;
    /// <summary>
    /// Read by index as top edge (0, y), bottom edge (1, y), left edge (2, x) and right edge (3,
    /// x), all in world space of the UI.
    /// </summary>
    public Transform[] limits;
    public RectTransform map;
    public RectTransform center;
    public ScrollRect drager;
    /// <summary>
    /// Multiplier from world units to map units, e.g. world x 50, z -20 with scale 2 and no
    /// centeroffset gives an icon at (100, -40).
    /// </summary>
    public float scale = 1f;
    /// <summary>
    /// Replaced in Start by half the vertical gap between limits[0] and limits[1], e.g. edges at y
    /// 300 and 100 give 100.
    /// </summary>
    public float range = 1f;
    public Vector2 centeroffset = new Vector2();
    public bool followPlayer = false;
    public bool isAngleFollowPlayer = false;
    public bool setTimeScale = false;
    /// <summary>
    /// Set by each MiniMap in Awake; points and tiles call through it and skip registration while
    /// it is null.
    /// </summary>
    public static MiniMap single;

    public bool useRange = false;

    public Button closeButton;

    /// <summary>
    /// Static scratch values reused by FreashPoints, and shared by every MiniMap instance.
    /// </summary>
    static Vector2 positionSave = Vector2.zero;
    static Vector3 vec3Save = Vector3.zero;
    static float angleSave = 0f;
    /// <summary>
    /// Small-map anchored position and size, captured in Awake so CloseBigMap can tween back to
    /// them.
    /// </summary>
    Vector2 oldPos = new Vector2();
    Vector2 oldSize = new Vector2();
    /// <summary>
    /// followPlayer and isAngleFollowPlayer as configured, captured in OpenBigMap so CloseBigMap
    /// can restore them.
    /// </summary>
    bool oldFollowPlayer = false;
    bool oldAngleFollowPlayer = false;
    bool isOpen = false;
    RectTransform rectTransform;
    void Awake() {
        rectTransform = GetComponent<RectTransform>();
        single = this;
        // Dragging stays off until the big map is opened.
        drager.enabled = false;
        closeButton.onClick.AddListener(OnClose);
        closeButton.gameObject.SetActive(false);
        oldPos = GetComponent<RectTransform>().anchoredPosition;
        oldSize = GetComponent<RectTransform>().sizeDelta;
    }

    public GameObject closePanel;

    void Start() {
        range = (limits[0].transform.position.y - limits[1].transform.position.y) / 2f;

        closePanel.SetActive(false);
    }

	void Update() {
        FreashPoints();
    }
    
    public GameObject openButton;
    [ContextMenu("Open")]
    public void OpenBigMap() {
        closePanel.SetActive(true);
        openButton.SetActive(false);
        isOpen = true;
        oldFollowPlayer = followPlayer;
        oldAngleFollowPlayer = isAngleFollowPlayer;
        // Clearing this and zeroing center's rotation keeps the opened map unrotated, since
        // FreashPoints would otherwise turn it with the player again.
        isAngleFollowPlayer = false;

        map.anchoredPosition = Vector2.zero;
        center.anchoredPosition = Vector2.zero;
        center.transform.eulerAngles = Vector3.zero;

        drager.enabled = true;
        GetComponent<RectTransform>().DOSizeDelta(new Vector2(600, 350), 0.5f);


        GetComponent<RectTransform>().DOAnchorPos(new Vector2(400, -240f), 0.5f).OnComplete(OpenOver);
    }

    /// <summary>
    /// followPlayer is only cleared here, so the map stays centred on the player while the open
    /// tween runs; time is paused only when setTimeScale is set.
    /// </summary>
    void OpenOver() {
        followPlayer = false;
        closeButton.gameObject.SetActive(true);
        if (setTimeScale) {
            TimeManager.scale = 0f;
        }
       
    }
    [ContextMenu("Close")]
    public void CloseBigMap() {
        closePanel.SetActive(false);
        openButton.SetActive(true);
        isAngleFollowPlayer = oldAngleFollowPlayer;
        drager.enabled = false;
        isOpen = false;

        GetComponent<RectTransform>().DOSizeDelta(oldSize, 0.5f);
        GetComponent<RectTransform>().DOAnchorPos(oldPos, 0.5f);

        map.anchoredPosition = Vector2.zero;
        center.anchoredPosition = Vector2.zero;
        center.transform.eulerAngles = Vector3.zero;

        followPlayer = oldFollowPlayer;
        closeButton.gameObject.SetActive(false);
        TimeManager.scale = 1f;
    }

    /// <summary>
    /// For each point: place and turn its icon, clamp alwaysShow icons, then let the Player point
    /// drive map offset and rotation.
    /// </summary>
    void FreashPoints() {
        for (int i = 0; i < points.Count; i++) {
            positionSave.x = points[i].transform.position.x;
            // World z becomes map y, so the map is a top-down view.
            positionSave.y = points[i].transform.position.z;
            points[i].inMiniMapUI.rectTransform.anchoredPosition = centeroffset+positionSave  * scale;

            // The world yaw is negated to become the icon's z rotation.
            points[i].inMiniMapUI.transform.localEulerAngles = new Vector3(0, 0, -points[i].transform.eulerAngles.y);

            if (points[i].alwaysShow) {
                // Clamping works on the icon's world position after it has been placed, so the
                // icon sticks to the frame edge while its target is off-map.
                vec3Save = points[i].inMiniMapUI.transform.position;
                if (useRange==false) {
                    if (vec3Save.y > limits[0].position.y) {
                        vec3Save.y = limits[0].position.y;
                    }
                    if (vec3Save.y < limits[1].position.y) {
                        vec3Save.y = limits[1].position.y;
                    }
                    if (vec3Save.x < limits[2].position.x) {
                        vec3Save.x = limits[2].position.x;
                    }
                    if (vec3Save.x >limits[3].position.x) {
                        vec3Save.x = limits[3].position.x;
                    }
                }
                else {
                    if (Vector3.Distance(vec3Save, center.position) > range) {
                        // Pulls the icon back onto the circle along the same direction, e.g. with
                        // range 100 an icon 150 from center ends up 100 from it.
                        vec3Save = center.position + (vec3Save - center.position).normalized * range;
                    }
                }
                
                points[i].inMiniMapUI.transform.position = vec3Save;
            }

            if (followPlayer  && points[i].type == MiniMapPoint.MiniPointType.Player) {
                // Moving the map by the negated player icon position brings the player icon to the
                // map's origin.
                map.anchoredPosition = -points[i].inMiniMapUI.rectTransform.anchoredPosition;
            }


            if (isAngleFollowPlayer && points[i].type == MiniMapPoint.MiniPointType.Player) {
                // center turns opposite to the player icon, so the player's heading points the
                // same way on screen.
                center.transform.localEulerAngles = -points[i].inMiniMapUI.transform.localEulerAngles;
            } 
        }
    }

    public void RemovePoint(MiniMapPoint miniPoint) {
        for (int i=0;i<points.Count;i++) {
            if (points[i] == miniPoint) {
                Destroy(points[i].inMiniMapUI.gameObject);
                points.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Creates a tile Image under map at the object's world x and z, with no scale factor applied,
    /// turned by its yaw; SetAsFirstSibling draws it beneath the point icons.
    /// </summary>
    public void AddMapKuai(MiniMapKuai miniMapKuai) {
        GameObject newObject = new GameObject();
        newObject.name = miniMapKuai.gameObject.name;
        miniMapKuai.inMiniMapUI = newObject.AddComponent<Image>();
        miniMapKuai.inMiniMapUI.sprite = miniMapKuai.mapSprite;
        newObject.transform.SetParent(map);
        miniMapKuai.inMiniMapUI.rectTransform.sizeDelta = new Vector2(miniMapKuai.size,miniMapKuai.size );
        newObject.transform.localScale = Vector3.one;
        newObject.transform.localPosition = new Vector3(miniMapKuai.transform.position.x, miniMapKuai.transform.position.z, 0f);
        newObject.transform.localEulerAngles = new Vector3(0, 0, -miniMapKuai.transform.eulerAngles.y);
        newObject.transform.SetAsFirstSibling();
        miniMapKuai.inMiniMapUI.color = miniMapKuai.uiColor;
    }

    /// <summary>
    /// Creates the icon only; its position is written by FreashPoints on the next Update.
    /// </summary>
    public void AddPoint(MiniMapPoint miniPoint) {
        for (int i=0;i<points.Count;i++) {
            if (points[i] == miniPoint) {
                return;
            }
        }
        GameObject newObject = new GameObject();
        newObject.name = miniPoint.gameObject.name;
        miniPoint.inMiniMapUI = newObject.AddComponent<Image>();
        miniPoint.inMiniMapUI.sprite = miniPoint.pointSptite;
        newObject.transform.SetParent(map);
        miniPoint.inMiniMapUI.rectTransform.sizeDelta = new Vector2(miniPoint.width, miniPoint.height);
        newObject.transform.localScale = Vector3.one;
        miniPoint.inMiniMapUI.color = miniPoint.uiColor;
        points.Add(miniPoint);
    }
    
    /// <summary>
    /// A press only opens the map; closing goes through closeButton.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        if (isOpen==false) {
            OpenBigMap();
        }
    }

    public void OnClose() {
        CloseBigMap();
    }

    
}
