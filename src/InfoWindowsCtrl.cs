/*
 * Shows one dialog at a time. AddInfo destroys any earlier dialog, loads the Dialog prefab from
 * Resources under the object named FWindow, and stores the text, the target and the method names.
 * OnYes and OnNo send the stored name to the target with SendMessage and then destroy the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoWindowsCtrl : MonoBehaviour {

	/// <summary>
	/// The dialog currently shown, replaced on each AddInfo.
	/// </summary>
	private static InfoWindowsCtrl sington;
	public Text info;
	public Transform body;
	public GameObject messTarget;
	public string messFunction;
	public string noFunction;
	public GameObject ok;
	public GameObject yes;
	public GameObject no;
	
	public void OnYes(){
		messTarget.SendMessage(this.messFunction);
		Destroy(this.gameObject);
	}
	public void OnNo(){
		// With no no-function given, No only closes the dialog.
		if (this.noFunction != string.Empty) {
			messTarget.SendMessage(noFunction);
		}
		Destroy(gameObject);
	}
	
	
	public static void AddInfo(GameObject target,string info,string yesFunction = "",bool isTip = false, string nofunction = ""){
		
		if (InfoWindowsCtrl.sington != null) {			
			Destroy(InfoWindowsCtrl.sington.gameObject);
		}
		
		InfoWindowsCtrl.sington = ((GameObject)Instantiate(Resources.Load("Dialog"))).GetComponent<InfoWindowsCtrl>();
        InfoWindowsCtrl.sington.transform.parent = GameObject.Find("FWindow").transform;
	    InfoWindowsCtrl.sington.transform.localScale = Vector3.one;
	    InfoWindowsCtrl.sington.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	    InfoWindowsCtrl.sington.info.text = info;
	    InfoWindowsCtrl.sington.messTarget = target;
	    InfoWindowsCtrl.sington.messFunction = yesFunction;
	    InfoWindowsCtrl.sington.noFunction = nofunction;
        // Buttons are hidden by scaling them to zero: a tip shows only ok, otherwise yes and no.
        if (isTip) {
            InfoWindowsCtrl.sington.ok.transform.localScale = Vector3.one;
            InfoWindowsCtrl.sington.yes.transform.localScale = Vector3.zero;
            InfoWindowsCtrl.sington.no.transform.localScale = Vector3.zero;
        } else {
            InfoWindowsCtrl.sington.ok.transform.localScale = Vector3.zero;
            InfoWindowsCtrl.sington.yes.transform.localScale = Vector3.one;
            InfoWindowsCtrl.sington.no.transform.localScale = Vector3.one;
        }




    }
}
