/*
 * Shows one effect 100 units above a given point, turned toward a world object, then fades it and
 * removes it after four seconds. install places the effect. Update counts elapsed milliseconds in
 * ti and lowers al by 0.1 a frame, so the fade finishes in about 10 frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class Effectskill127 : MonoBehaviour {
    bool isdone;
    GameObject myItems,effx;
    float al=1,ti;
    public void install(Vector3 objMaster,int aiai) {
        Vector3 target = World.arr[aiai].obj.body.transform.parent.localPosition;
        // Atan2 of the x and z differences, divided by the degrees-to-radians factor, gives the
        // yaw in degrees: a target straight along +x gives 90.
        float getgoc = Mathf.Atan2(target.x - objMaster.x, target.z - objMaster.z)/0.0174532924f;
        lorvotro.effchecker(60);
        myItems = Instantiate(Config.effnew[60]) as GameObject;
        myItems.transform.SetParent(transform);
        myItems.transform.localEulerAngles = new Vector3(270, getgoc, 0);
        myItems.transform.localScale = new Vector3(100, 100, 100);
        myItems.transform.localPosition = new Vector3(objMaster.x, objMaster.y + 100, objMaster.z);
        isdone = true;
	}
	void Start() {
	}
	void Update() {
        ti += Time.deltaTime*1000;
        if (ti > 4000) {
            Destroy(myItems);
            Destroy(effx);
            Destroy(this);
            return;
        }
        if (al>0) {
        al -= 0.1f;
                Material[] aoMaterial = null;
                foreach (Transform tk in myItems.transform) {
                    if (tk.name == "SMDImport") {
                        aoMaterial = tk.gameObject.renderer.materials;
                        if (aoMaterial != null) {
                            for (int j = 0; j < aoMaterial.Length; j++) {
                                aoMaterial[j].SetFloat("_alphabase", al);
                            }
                        }
                    }
                }
        }
	}
}
