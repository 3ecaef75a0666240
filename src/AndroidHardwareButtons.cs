/*
 * Turns the Escape key, which Unity also reports for the Android back button, into a "BtnBack"
 * OnClick message to the object tagged "Scene". Instance creates the component on first use and
 * keeps it across scene loads.
 */
using UnityEngine;

[System.Serializable]
public class AndroidHardwareButtons : MonoBehaviour {
	
	[System.NonSerialized]
	private static AndroidHardwareButtons instance;
	
	public AndroidHardwareButtons() {
	}
	
	public virtual void  Update(){
		// Back is ignored while any object tagged "Popup" exists or while time is frozen at scale
		// 0.
		if  (Input.GetKeyDown(KeyCode.Escape))
		{
			GameObject controller = null;
			controller = GameObject.FindWithTag("Popup");
			if  (controller)
			{
				return;
			}
			if  ((Time.timeScale == 0))
			{
				return;
			}
			controller = GameObject.FindWithTag("Scene");
			if  (controller)
			{
				// DontRequireReceiver lets a scene without an OnClick method ignore the message
				// without an error.
				controller.SendMessage("OnClick", "BtnBack", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public static AndroidHardwareButtons Instance(){
		if  ((instance == null))
		{
			instance = (AndroidHardwareButtons)new GameObject("AndroidHardwareButtons").AddComponent(typeof(AndroidHardwareButtons));
			DontDestroyOnLoad(instance);
		}
		return instance;
	}
}
