/*
 * Mirrors the Toggle on the same object each frame, showing the on image when it is on and the off
 * image otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ONOFF : MonoBehaviour {
    public Image on;
    public Image off;
    Toggle toggle;

	void Start () {
        toggle = GetComponent<Toggle>();

    }
	
	void Update () {
        if (toggle.isOn) {
            on.enabled = true;
            off.enabled = false;
        }
        else {
            on.enabled = false;
            off.enabled = true;
        }
    }
}
