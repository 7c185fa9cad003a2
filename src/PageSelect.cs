/*
 * Holds the current page index and page count for page selectors.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PageSelect : MonoBehaviour {
    public int nowPage = 0;
    public int maxPage = 5;
}
