/*
 * Places the prefab in Config.effnew[59] at a given local point and turns it toward an actor;
 * Update then fades its SMDImport meshes and deletes the prefab along with this component.
 */
using UnityEngine;

/// <summary>
/// Ground wave of skill 126 on the struck monster, turned toward actor aiai, faded fast and
/// removed after 4 seconds.
/// </summary>
public class Effectskill126 : MonoBehaviour {
    GameObject myItems;
    float al=1,ti;
    public void install(Vector3 objMaster,int aiai) {
        Vector3 target = World.arr[aiai].obj.body.transform.parent.localPosition;
        // Atan2 of the x and z offsets gives the yaw in radians, and dividing by this factor turns
        // it into degrees: 0 faces +z, and a target straight along +x gives 90.
        float getgoc = Mathf.Atan2(target.x - objMaster.x, target.z - objMaster.z)/0.0174532924f;
        lorvotro.effchecker(59);
        myItems = Instantiate(Config.effnew[59]) as GameObject;
        myItems.transform.SetParent(transform);
        myItems.transform.localEulerAngles = new Vector3(0, getgoc, 0);
        myItems.transform.localScale = new Vector3(100, 100, 100);
        myItems.transform.localPosition = objMaster;
	}
	void Update() {
        ti += Time.deltaTime*1000;
        if (ti > 4000) {
            Destroy(myItems);
            Destroy(this);
            return;
        }
        if (al>0) {
        // The fade drops by 0.1 per frame rather than per second, so it reaches zero after about
        // ten frames; only direct children named SMDImport get _alphabase.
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
