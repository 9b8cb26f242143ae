/*
 * Gives an agent model weapon meshes chosen by its character class. setup finds both hand bones
 * and picks item ids by class range. buildvukhi instantiates each item prefab, parents it to a
 * hand and applies item shaders. It then resets the weapon's transform.
 */
using UnityEngine;
using MuGlobal;

/// <summary>
/// Agent class.
/// </summary>
public class AgentClass : MonoBehaviour {
	private Transform hand1;
	private Transform hand2;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	}
	/// <summary>
	/// Setup the specified ai.
	/// </summary>
	/// <param name="ai">Ai.</param>
	public void setup(int ai){
		hand1 = this.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/knife_gdf");
		hand2 = this.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/hand_bofdgne01");
		// Class ranges decide the weapons. Class 15 gets two id 17, group 0 weapons, one per hand.
		// Class 5 or 65 gets one id 6, group 5 weapon in the right hand. Any other value, such as
		// 10 or 30, gets id 20 from group 4.
		int cc = World.arr[ai].obj.myOp.cClass;
		if((cc > 10 && cc < 20) || (cc > 40 && cc < 55)){
			buildvukhi(0, 17,0,1,1);
			buildvukhi(1, 17,0,1,1);
		}else if((cc >= 0 && cc < 10) || (cc > 60 && cc < 70)){
			buildvukhi(0, 6,5,1,1);
		}else{
			buildvukhi(0, 20,4,1,1);
		}
	}

	/// <summary>
	/// Buildvukhi the specified slot, id, gr, level and exl.
	/// </summary>
	/// <param name="slot">Slot.</param>
	/// <param name="id">Identifier.</param>
	/// <param name="gr">Gr.</param>
	/// <param name="level">Level.</param>
	/// <param name="exl">Exl.</param>
	GameObject buildvukhi(int slot,int id,int gr,int level,int exl){
		// Returns null without instantiating when no prefab exists for this group and id.
		if(ItemsClass.itemAr[gr].itGr[id].go == null) return null;
		GameObject vukhi = (GameObject) Instantiate(ItemsClass.itemAr[gr].itGr[id].go);
		if(vukhi != null) {
			if(vukhi.animation != null && vukhi.animation["Take 001"]){
				vukhi.animation["Take 001"].wrapMode = WrapMode.Loop;
				vukhi.animation["Take 001"].speed = Config.AnimationSpeedWorldObjectsPlayer;
			}
			if(slot == 0){
				vukhi.transform.SetParent(hand1);
				vukhi.transform.localPosition = Vector3.zero;
			}else if(slot == 1){
				vukhi.transform.SetParent(hand2);
				vukhi.transform.localPosition = Vector3.zero;
			}
			// Slots below 3 get the item shader, built from a temporary arrayMyItems filled with
			// the given level, exl, group and id.
			if(slot <3){
				ItemsClass.arrayMyItems Ductemp;
				Ductemp = new ItemsClass.arrayMyItems();
				Ductemp.level = level;
				Ductemp.exl = exl;
				Ductemp.gr = gr;
				Ductemp.id = id;
				lorvotro.setShaderItems(vukhi, Ductemp);
			}
			// Every slot ends with unit scale, zero local position and a 90 degree X rotation.
			// Slots other than 0 and 1 are left unparented.
			vukhi.transform.localScale = new Vector3(1,1,1);
			vukhi.transform.localPosition = Vector3.zero;
			Vector3 pix = new Vector3(0, 0, 0);
			Vector3 pi1x = new Vector3(90, 0, 0);
			vukhi.transform.localPosition = pix;
			vukhi.transform.localEulerAngles = pi1x;
		}
		return vukhi;
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
	}
}
