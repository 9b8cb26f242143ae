/*
 * Lets subclasses cache the "SMDImport" child and its renderer, warning when that child is absent.
 */
using UnityEngine;

public class SMDObject : MonoBehaviour {
	protected Transform SMD;
	protected Renderer SMDrendered;
	
	protected void InitSMD() {
		SMD = gameObject.transform.FindChild("SMDImport");
		if(SMD != null) {
			SMDrendered = SMD.renderer;
		} else {
			Debug.LogWarning("Not found SMD");
		}
	}
}
