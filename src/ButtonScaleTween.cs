/*
 * Scales the object to scaleTarget while pressed and back to oldScale on release or exit, with
 * DOTween tweens that ignore Time.timeScale so they run while paused.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ButtonScaleTween : MonoBehaviour , IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
    public Vector3 scaleTarget = new Vector3(1.1f, 1.1f, 1.1f);
    public float tweenTime = 0.3f;
    public Ease ease = Ease.OutExpo;
    /// <summary>
    /// Not read from the transform, so it must match the object's resting scale.
    /// </summary>
    public Vector3 oldScale = Vector3.one;

	void Start () {
	    
	}

    public void OnPointerDown(PointerEventData eventData) {
        transform.DOScale(scaleTarget, tweenTime).SetEase(ease).SetUpdate(true);
    }

    public void OnPointerUp(PointerEventData eventData) {
        transform.DOScale(oldScale, tweenTime).SetEase(ease).SetUpdate(true);
    }

    public void OnPointerExit(PointerEventData eventData) {
        transform.DOScale(oldScale, tweenTime).SetEase(ease).SetUpdate(true);
    }
}
