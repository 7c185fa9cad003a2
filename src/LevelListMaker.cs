/*
 * Builds a paged grid of level entries by cloning a template, then places the clones on a computed
 * grid or at saved positions. MakeList makes the copies under the template's parent and a
 * background copy per page, runs one layout pass and destroys both templates. Pages run along x,
 * or along y when useYDir is set, pageDistance apart. Context-menu commands save positions,
 * re-sort the list by sibling order, or gather positions from a level hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class LevelListMaker : MonoBehaviour {

    public GameObject copyLevel;
    public GameObject pagebg;
    public int tileX = 5;
    public int tileY = 2;
    public float tileXDistance = 10f;
    public float tileYDistance = 10f;
    public float pageDistance = 1280f;
    public Vector2 positionOffset;
    public bool useYDir;


    public bool autoMaker = false;
    public bool freashPosition = false;
    public bool FreashPosition_ByHand = false;
    public Transform levelRoots;

    public List<GameObject> list = new List<GameObject>();

    public int makeNumber = 30;
    public List<Vector3> LevelPosition;

    void Awake() {
        if (autoMaker) {
            MakeList(makeNumber);
        }
    }

    public int GetPageCountPer() {
        return tileX * tileY;
    }

    /// <summary>
    /// The integer division runs before CeilToInt, so this floors; with 5x2 tiles level 10 gives
    /// 9/10 = 0 and level 11 gives 10/10 = 1.
    /// </summary>
    public int GetLevelPage(int nowlevel) {
        return Mathf.CeilToInt((nowlevel-1) / (GetPageCountPer()));
    }

    public List<GameObject> MakeList(int number) {
        list.Clear();

        int makeIndex = 0;

        int curPage = 0;

        // The bound is only a cap; the loop leaves through the return, and a number of 0 or less
        // still yields one copy because the check follows the first copy.
        for (int i = 0; i < 1000000; i++) {
            GameObject newObject = Instantiate(copyLevel);
            newObject.transform.SetParent(copyLevel.transform.parent);
            newObject.transform.localScale = copyLevel.transform.localScale;
            newObject.name = copyLevel.name + "_" + makeIndex;


            list.Add(newObject);

            makeIndex++;

            if (number <= makeIndex) {
                if (FreashPosition_ByHand) {
                    FreashPosition_Hand();
                }
                if (FreashPosition_ByHand==false) {
                    FreashPosition();
                }
                // Both templates are destroyed here, so a later MakeList call has no template to
                // copy.
                Destroy(copyLevel);
                Destroy(pagebg);

                return list;


            }
            // A background is made for the page the next entry falls on: with 10 per page, i = 0
            // makes page 0 and i = 9 makes page 1; with 20 entries the return at i = 19 comes
            // first, so no page 2 is made.
            if (pagebg != null && ((i+1) / (tileX * tileY)) == curPage) {
                GameObject newbg = Instantiate(pagebg);
                newbg.transform.parent = pagebg.transform.parent;
                newbg.transform.localScale = pagebg.transform.localScale;
                newbg.name = pagebg.name + "_" + curPage;
                if (useYDir) {
                    newbg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, curPage * pageDistance);
                }
                else {
                    newbg.GetComponent<RectTransform>().anchoredPosition = new Vector2(curPage * pageDistance, 0);
                }
                
                // Index 0 draws the background behind the entries.
                newbg.GetComponent<RectTransform>().SetSiblingIndex(0);

                curPage++;
            }
        }

        return list;
    }

    /// <summary>
    /// Walks page i, row j, column k in order; with defaults (5x2, spacing 10, page 1280) entry 12
    /// is page 1, row 0, column 2 at (1300, 0) plus positionOffset.
    /// </summary>
    void FreashPosition() {
        int makeIndex = 0;

        for (int i = 0; i < 1000000; i++) {
            for (int j = 0; j < tileY; j++) {
                for (int k = 0; k < tileX; k++) {
                    if (useYDir) {
                        list[makeIndex].GetComponent<RectTransform>().anchoredPosition = new Vector2(tileXDistance * k, pageDistance * i + tileYDistance * j) + positionOffset;
                    }
                    else {
                        list[makeIndex].GetComponent<RectTransform>().anchoredPosition = new Vector2(pageDistance * i + tileXDistance * k, tileYDistance * j) + positionOffset;
                    }
                    

                    makeIndex++;

                    if (makeIndex >= list.Count) {
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// LevelPosition needs at least as many entries as list; each Vector3 is used as a 2D anchored
    /// position, ignoring z.
    /// </summary>
    void FreashPosition_Hand() {
        int makeIndex = 0;

        for (int i = 0; i < 1000000; i++) {
            list[makeIndex].GetComponent<RectTransform>().anchoredPosition = LevelPosition[makeIndex];

            makeIndex++;

            if (makeIndex >= list.Count) {
                return;
            }

        }
    }

    [ContextMenu("SavePositions")]
    public void SavePositions() {
        LevelPosition.Clear();
        for (int i=0;i<list.Count;i++) {
            LevelPosition.Add(list[i].GetComponent<RectTransform>().anchoredPosition);
        }
    }
    [ContextMenu("SortListItemByIndex")]
    public void SortListItemByIndex() {
        list.Sort(delegate(GameObject a, GameObject b) {
            return a.transform.GetSiblingIndex() - b.transform.GetSiblingIndex();
        });
    }

    [ContextMenu("GetPositionFromLevel")]
    public void GetPositionFromLevel() {
        LevelPosition.Clear();
        if (levelRoots != null) {
            for (int i=0;i<levelRoots.childCount;i++) {
                Transform LoadPoint = levelRoots.GetChild(i).FindChild("(加载点)CarPoint");
                if (LoadPoint != null) {
                    LevelPosition.Add(new Vector3(LoadPoint.position.x, LoadPoint.position.z, 0));
                }
                else {
                    Debug.Log(levelRoots.GetChild(i).name+ " cann't find child: (加载点)CarPoint");
                }
            }
        }
    }

    void Update() {
        // Guards FreashPosition, which reads list[0] before checking the count.
        if (list.Count ==0) {
            return;
        }

        // When set, the grid is laid out again every frame.
        if (freashPosition) {
            FreashPosition();
        }
    }
}
