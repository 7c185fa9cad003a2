/*
 * Lets the user swipe a content RectTransform between pages spaced pageDistance apart. OnDrag
 * moves the content by the pointer delta scaled by moveScale and 800 over screen width, recomputes
 * nowPage from the offset, and can clamp to the first and last page. OnEndDrag adds a flick of one
 * page if the press did not already change page. Otherwise Update eases the content toward the
 * current page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class SelectType1 : PageSelect, IDragHandler, IPointerUpHandler, IEndDragHandler, IPointerDownHandler {
    public bool draging = false;
    public RectTransform rectTransfrom;
    public float moveScale = 3f;
    public float moveSpeed = 5f;
    public float movePageByDragSpeed = 50f;
    public bool moveX = true;
    public bool moveY = false;
    public float pageDistance = 1280f;

    public bool fixLimit = false;


    Vector2 oldPosition;
    Vector2 oldAnchoredPosition;
    int oldPage;
    /// <summary>
    /// Last raw drag delta, read by OnEndDrag; the local vec in OnDrag is a separate variable.
    /// </summary>
    Vector2 vec = Vector2.zero;


    float screenScale;

    void Awake() {
        // On a 1600-wide screen this is 0.5, so a 10-pixel delta with moveScale 3 moves the
        // content 15 units.
        screenScale = 800f / Screen.width;
        oldAnchoredPosition = rectTransfrom.anchoredPosition;
        
    }

    public void OnPointerUp(PointerEventData eventData) {

    }

    public void OnPointerDown(PointerEventData eventData) {
        oldPage = nowPage;
    }

    public void OnEndDrag(PointerEventData eventData) {
        draging = false;

        // A drag that already crossed into another page gets no extra flick step.
        if (nowPage != oldPage) return;

        if (moveX) {
            // With a threshold of 50, a last delta of +60 steps back one page and -60 steps
            // forward.
            if (vec.x > movePageByDragSpeed) {
                nowPage--;
            }
            if (vec.x < -movePageByDragSpeed) {
                nowPage++;
            }
        }
        

        if (moveY) {
            if (vec.y > movePageByDragSpeed) {
                nowPage--;
            }
            if (vec.y < -movePageByDragSpeed) {
                nowPage++;
            }
        }

        if (nowPage < 0) {
            nowPage = 0;
        }
        if (nowPage > maxPage - 1) {
            nowPage = maxPage - 1;
        }
    }

    public void OnDrag(PointerEventData eventData) {
        Vector2 vec = rectTransfrom.anchoredPosition - oldAnchoredPosition;
        if (moveX) {
            // An offset of -1900 with pageDistance 1280 gives -1.48, rounded to -1 and negated to
            // page 1.
            nowPage = -Mathf.RoundToInt(vec.x / pageDistance);
        }
        if (moveY) {
            nowPage = -Mathf.RoundToInt(vec.y / pageDistance);
        }
        

        if (nowPage < 0) {
            nowPage = 0;
        }
        if (nowPage > maxPage - 1) {
            nowPage = maxPage - 1;
        }

        vec = eventData.delta * moveScale * screenScale;

        if (!moveX) {
            vec.x = 0;
        }

        if (!moveY) {
            vec.y = 0;
        }

        rectTransfrom.anchoredPosition += vec;

        if (fixLimit) {
            if (moveX) {
                // With fixLimit, content stays between the first page at offset 0 and the last at
                // -(maxPage - 1) * pageDistance.
                if (rectTransfrom.anchoredPosition.x - oldAnchoredPosition.x < -(maxPage - 1) * pageDistance) {
                    vec = rectTransfrom.anchoredPosition;
                    vec.x = -(maxPage - 1) * pageDistance + oldAnchoredPosition.x;
                    rectTransfrom.anchoredPosition = vec;
                }
                if (rectTransfrom.anchoredPosition.x - oldAnchoredPosition.x > 0) {
                    vec = rectTransfrom.anchoredPosition;
                    vec.x = 0 + oldAnchoredPosition.x;
                    rectTransfrom.anchoredPosition = vec;
                }
            }
            

            if (moveY) {
                if (rectTransfrom.anchoredPosition.y - oldAnchoredPosition.y < -(maxPage - 1) * pageDistance) {
                    vec = rectTransfrom.anchoredPosition;
                    vec.y = -(maxPage - 1) * pageDistance + oldAnchoredPosition.y;
                    rectTransfrom.anchoredPosition = vec;
                }
                if (rectTransfrom.anchoredPosition.y - oldAnchoredPosition.y > 0) {
                    vec = rectTransfrom.anchoredPosition;
                    vec.y = 0 + oldAnchoredPosition.y;
                    rectTransfrom.anchoredPosition = vec;
                }
            }
        }
        

        draging = eventData.dragging;
        this.vec = eventData.delta;
    }

    void Update() {
        if (draging == false) {
            if (moveX) {
                // Lerp by moveSpeed * deltaTime closes a share of the gap each frame, e.g. 5 *
                // 0.016 = 0.08.
                rectTransfrom.anchoredPosition = Vector2.Lerp(rectTransfrom.anchoredPosition, new Vector2(-nowPage * pageDistance +oldAnchoredPosition.x, oldAnchoredPosition.y), moveSpeed * Time.deltaTime);
            }
            if (moveY) {
                rectTransfrom.anchoredPosition = Vector2.Lerp(rectTransfrom.anchoredPosition, new Vector2(oldAnchoredPosition.x, -nowPage * pageDistance + oldAnchoredPosition.y), moveSpeed * Time.deltaTime);
            
            }
        }
    }




}
