/*
 * Parents this object to the player's right hand once it comes within one unit of the player. It
 * then sits at a fixed local offset and rotation.
 */
using UnityEngine;

/// <summary>
/// Wield weapon.
/// </summary>
public class WieldWeapon : MonoBehaviour {
	
	public GameObject player;
	private GameObject hand;
	private float distance = 10F;
	
	// Use this for initialization
	void Start ()
	{
		player = GameObject.FindWithTag("Player");
		hand = GameObject.Find("Player/Malegamerig/Root/Spine1/Spine2/Clavicle_R/UpArm_R/LoArm_R/Hand_R");
	}
	
	// Update is called once per frame
	void Update ()
	{
		distance = Vector3.Distance(this.transform.position, player.transform.position);
		Debug.Log("Distance is " + distance);
		// Distance and logging run every frame. Once held, the object keeps moving with the hand,
		// so the same pose is applied again each frame.
		if(distance < 1F){
			Debug.Log("Time to grab this item!");
			this.transform.parent = hand.transform;
			this.transform.localPosition = new Vector3(0.18F, 0.48F, -0.05F);
			this.transform.localRotation = Quaternion.identity;
			this.transform.localRotation = Quaternion.Euler(0F, 0F, -120F);
		}
	}
}
